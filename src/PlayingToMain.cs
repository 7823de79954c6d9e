/*
 * Clears IS_LOADING_DATA and IS_UPDATETIME, then sends Yes. With IS_LOADING_DATA clear, SetSysText
 * skips its read and LoadXmlMessage uses bare file names.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Other")]
[Tooltip("遊戲中綁定FB時導回首頁")]
public class PlayingToMain : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("PlayingToMain");
        ValueSetting.IS_LOADING_DATA = false;
        ValueSetting.IS_UPDATETIME = false;
        Fsm.Event("Yes");
    }
}
