/*
 * Waits for AJoin.isFinish1508, clears it, and sends equalEvent, so each completion fires once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("判斷s15-8是否完成, 03AJoin ")]
public class loadingFinish1508 : FsmStateAction {
	public FsmEvent equalEvent;
	
	public override void OnUpdate()
	{
		//is equal
		if( AJoin.isFinish1508 && equalEvent != null )
		{
			AJoin.isFinish1508 = false;
			Fsm.Event(equalEvent);
			return;
		}
	}
}
