/*
 * PlayMaker action that logs its entry and immediately fires the "Yes" event, with no other step.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tencent")]
[Tooltip("自動登入騰訊QQ")]
public class CheckQQAutoLogin : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("CheckQQAutoLogin");
        Fsm.Event("Yes");
    }
   


   
}
