/*
 * Sends the FSM's current level number to the server as a ushort in message 4,1 and logs the
 * ranking request. It neither finishes nor fires an event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// 判斷顯示是否第一人 
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("判斷顯示是否第一人 ")]
public class SendfourOne : FsmStateAction
{
    public FsmInt currentLevelNum;
    private int levelNum;


    public override void OnEnter()
    {

        levelNum = currentLevelNum.Value;
        MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)levelNum);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 1);
        Debuger.Log("Action要求 " + levelNum + " 關卡紀錄");
        DebugManager.Inst.AddDebug("c4-1 " + levelNum + "前排名要求:");
    }
}
