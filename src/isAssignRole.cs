/*
 * Waits for SetTurnRole.canUseRole, clears it, and sends equalEvent, so each setting of the flag
 * fires once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("判斷是否有角色 ")]
public class isAssignRole : FsmStateAction
{
	public FsmEvent equalEvent;

	public override void OnUpdate()
	{
		//is equal
		if( SetTurnRole.canUseRole && equalEvent != null )
		{
			SetTurnRole.canUseRole = false;
			Fsm.Event(equalEvent);
			return;
		}
	}
}
