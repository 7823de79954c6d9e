/*
 * Sends the level to be played and the role to the server. OnEnter pushes the level number, parsed
 * from the level string, and the server role number as ushorts, sends message 4,2, presets
 * CanBePlayLevel to 2 and fires "Yes" at once. OnUpdate waits for TALRIVIAProtocol.mToS. When it
 * arrives, pending treasure-box records are sent first, then "Yes" or "Not" follows from
 * CanBePlayLevel. Without it, "Not" fires after a time limit. Both conversions also store their
 * results in PlayerPrefs.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// 送主角編號 與 關卡編號.
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("送 目 前 進 行 的 關 卡")]
public class SendKunID : FsmStateAction
{
    public FsmString CurrentPlayLevel;
    public FsmInt CurrentRole;
    private float mTempTime;
    private float mTime;



    public override void OnEnter()
    {
        Debuger.Log("SendKunID");
        MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)ConvertStringToInt(CurrentPlayLevel));
        MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)ConvertRoleNumToServerNum(CurrentRole));
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 2);
        // Presetting 2 means DoStringCompare takes the "Yes" branch unless CanBePlayLevel is
        // changed elsewhere before mToS is seen.
        TALRIVIAProtocol.CanBePlayLevel = 2;
        Fsm.Event("Yes");
    }

    public override void OnUpdate()
    {
        // The flag is cleared before it is handled, so each server signal is processed once.
        if (TALRIVIAProtocol.mToS)
        {
            TALRIVIAProtocol.mToS = false;
            DoStringCompare();
        }
        else
        {
            mTempTime = Time.realtimeSinceStartup;
            // The limit is 0.5 × 40 = 20 seconds of real time measured from mTime.
            if (mTempTime - mTime >= 0.5f * 40)
            {
                Debuger.Log("---------------");
                Fsm.Event("Not");
            }
        }
    }
    private void DoStringCompare()
    {
        CheckSendServerBoxData();//為了先送宝箱的紀錄
        Debuger.Log(TALRIVIAProtocol.CanBePlayLevel);
        if (TALRIVIAProtocol.CanBePlayLevel == 2)
        {
            Debuger.Log("Yes-----------------------------------------");
            Fsm.Event("Yes");
        }
        else
        {
            Debuger.Log("Not-----------------------------------------");
            Fsm.Event("Not");
        }
    }

    /// <summary>
    /// 如果 是傳關卡編號要把 字串轉Int  ConvertStringToInt
    /// </summary>
    /// <returns>The string to int.</returns>
    /// <param name="CurrentLevelName">Current level name.</param>
    int ConvertStringToInt(FsmString CurrentLevelName)
    {
        int levelNum = 0;
        // Remove(2, 1) drops the character at index 2 before parsing; for example "01-05" becomes
        // "0105" and gives 105. A failed parse leaves 0, and a string shorter than three
        // characters makes Remove throw.
        int.TryParse(CurrentLevelName.Value.Remove(2, 1), out levelNum);


        // The parsed number is kept under a fixed PlayerPrefs key as well as being returned.
        PlayerPrefs.SetInt("4_2CurrentPlayLevel", levelNum);

        return levelNum;

    }
    /// <param name="currentRole">Current role.</param>
    int ConvertRoleNumToServerNum(FsmInt currentRole)
    {
        // For example, role 3005 becomes server number 5. A role below 3000 gives a negative
        // number, which the unchecked ushort cast in OnEnter wraps (−1 becomes 65535).
        int serverRoleNo = currentRole.Value - 3000;
        PlayerPrefs.SetInt("4_2CurrentRole", serverRoleNo);
        return serverRoleNo;
    }

    /// <summary>
    /// 有沒有要先送Server 宝箱紀錄
    /// </summary>
    private void CheckSendServerBoxData()
    {

        // Each flag is cleared before its message is sent, and the two checks are independent, so
        // both 4,6 (with a zero byte) and 4,7 (with no payload) can go out in one call.
        if (PlayerPrefs.GetInt("REPEAT_NO_OPEN_BOX") == 1)
        {
            PlayerPrefs.SetInt("PLAY_BOX_LEVEL", 0);
            PlayerPrefs.SetInt("REPEAT_NO_OPEN_BOX", 0);

            MonoSingleton<TALRIVIASocket>.Inst.Push((byte)0);
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 6);
        }
        if (PlayerPrefs.GetInt("RES_BOX_INFO") == 1)//確認遊戲結束了
        {
            PlayerPrefs.SetInt("PLAY_BOX_LEVEL", 0);
            PlayerPrefs.SetInt("RES_BOX_INFO", 0);
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 7);
        }
    }
}
