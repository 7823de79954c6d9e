/*
 * Waits for SJoin_2.isFinish1500, clears it, and sends equalEvent, so each completion fires once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("判斷s15-0是否完成, 05SJoin2 ")]
public class loadingFinish1500 : FsmStateAction {
	public FsmEvent equalEvent;
	
	public override void OnUpdate()
	{
		//is equal
		if( SJoin_2.isFinish1500 && equalEvent != null )
		{
			SJoin_2.isFinish1500 = false;
			Fsm.Event(equalEvent);
			return;
		}
	}
}
