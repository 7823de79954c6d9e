/*
 * Sends the "Yes" event as soon as the state is entered, so the flow always follows that
 * transition with no other work.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;


[ActionCategory("LevelEditor")]
[Tooltip("開始錄製")]
public class StartRecordingEditorLevel : FsmStateAction
{
    public override void OnEnter()
    {
        Fsm.Event("Yes");
    }
}
