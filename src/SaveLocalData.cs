/*
 * Saves the user data through FunMacro.UpdateUserData, then sends Yes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Other")]
[Tooltip("儲存本地資料")]
public class SaveLocalData : FsmStateAction
{
    public override void OnEnter()
    {
        FunMacro.UpdateUserData();
        Fsm.Event("Yes");
    }
}
