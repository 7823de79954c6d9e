/*
 * Does no work on entry and sends "Yes" at once to continue.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

[ActionCategory("Login")]
[Tooltip("登入前置動作")]
public class FrontLogin : FsmStateAction
{
	public override void OnEnter()
	{
			Fsm.Event("Yes");
	}
}
