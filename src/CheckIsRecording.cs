/*
 * Sends the "Yes" event as soon as the state is entered, so the recording-support check always
 * passes.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;

[ActionCategory("LevelEditor")]
[HutongGames.PlayMaker.Tooltip("判斷是否支援EVERYPLAY錄影")]
public class CheckIsRecording : FsmStateAction
{
    public override void OnEnter()
    {
        Fsm.Event("Yes");

    }

}
