using UnityEngine;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;


/// <summary>
/// Sends the "Yes" event on entry, so the flow always continues down that transition with no other
/// work.
/// </summary>
[ActionCategory("LevelEditor")]
[Tooltip("停止錄製.上傳")]
public class StopRecordingEditorLevel : FsmStateAction
{
    public override void OnEnter()
    {
        Fsm.Event("Yes");
    }
}
