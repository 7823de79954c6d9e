/*
 * Clears LOCAL_GAME_FLAG and sets CHECK_VERSION, so LoadXmlMessage uses bare file names. This
 * action sends no event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Other")]
[Tooltip("呼叫版本驗證PC_Test = 0觸發")]
public class Version : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("Version");
        ValueSetting.LOCAL_GAME_FLAG = false;
        ValueSetting.CHECK_VERSION = true;
    }
}
