/*
 * PlayMaker action that logs on entry and immediately fires the "Yes" event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tencent")]
[Tooltip("騰訊QQ登入")]
public class QQLogin : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("QQLogin");

        Fsm.Event("Yes");

    }
}
