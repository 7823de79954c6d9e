/*
 * Checks whether the current user's nickname is empty and sends equalEvent if it is, meaning role
 * creation is needed, or notEqualEvent if it is not.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction")]
[HutongGames.PlayMaker.Tooltip("判斷server要求是否需要創角 ")]
public class IsNeedCreateRole : FsmStateAction {

    public FsmEvent equalEvent;
    public FsmEvent notEqualEvent;

    /// <summary>
    /// Runs in OnUpdate, so the check repeats every frame until one of the events moves the state
    /// on.
    /// </summary>
    public override void OnUpdate()
    {
        Debuger.Log("IsNeedCreateRole? nickName: " + FunMacro.user.nickName);

        if (FunMacro.user.nickName == string.Empty)
        {
            Debuger.Log("需要創角");
            Fsm.Event(equalEvent);
        }
        else
        {
            Debuger.Log("不需要創角");
            Fsm.Event(notEqualEvent);

        }
    }

}
