/*
 * Waits for the ranking shown after a level to finish, with an 8-second limit. On entry it fires
 * "Yes" at once for a custom-type login, no network or no server connection. Otherwise it checks
 * each frame and fires "Yes" once a rank is shown with no socket error. After 8 seconds it fires
 * "Not". Both outcomes clear the shared rank flags.
 */
using UnityEngine;
using HutongGames.PlayMaker;
[ActionCategory("zentarenAction")]
[Tooltip("判斷每關後顯示排名是否完成 ")]
public class afterRankFinish : FsmStateAction
{
    const float waitTime = 8f;
    float timeout;

    public override void OnEnter()
    {
        timeout = Time.time + waitTime;
        Debuger.Log("afterRank OnEnter01");
        if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.custom_Type || !FunctionExtension.CheckNet() || !TALRIVIAProtocol.isConnectServer)
        {
            Debuger.Log("afterRank OnEnter");
            TableRank.isShowRank = false;
            Fsm.Event("Yes");
        }


    }

    public override void OnUpdate()
    {
        // && binds tighter than ||, so once the timeout has passed the block is entered even
        // without an FB login or a network connection.
        if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type && FunctionExtension.CheckNet() || timeout < Time.time)
        {
            if (TableRank.isShowRank && MonoSingleton<TALRIVIASocket>.Inst.ConnectError == (int)EConnectError.None)
            {
                TableRank.isShowRank = false;
                TALRIVIAProtocol.isEntryInfoLevel = false;
                Fsm.Event("Yes");
                Debuger.Log("每關後顯示排名完成");
            }
            // On the frame the deadline passes, a shown rank can fire "Yes" and then "Not" as
            // well.
            if (timeout < Time.time)
            {
                TableRank.isShowRank = false;
                TALRIVIAProtocol.isEntryInfoLevel = false;
                Fsm.Event("Not");
                Debuger.Log("超過8秒無顯示後排名");
            }
        }
    }
}
