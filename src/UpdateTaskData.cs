/*
 * PlayMaker action that logs on entry and immediately fires the "Yes" event.
 */
using UnityEngine;
using HutongGames.PlayMaker;
[ActionCategory("Task")]
[Tooltip("更新每日任務進度")]
public class UpdateTaskData : FsmStateAction
{
    [HideInInspector]
    [RequiredField]
    public FsmOwnerDefault gameObject;


    public override void OnEnter()
    {
        Debuger.Log("UpdateTaskData");
        Fsm.Event("Yes");
    }
}
