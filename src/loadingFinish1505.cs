/*
 * Waits for YJoin.isFinish1505, clears it, and sends equalEvent, so each completion fires once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("判斷s15-5是否完成, 01YJoin ")]
public class loadingFinish1505 : FsmStateAction {
	public FsmEvent equalEvent;
	
	public override void OnUpdate()
	{
		//is equal
		if( YJoin.isFinish1505 && equalEvent != null )
		{
			YJoin.isFinish1505 = false;
			Fsm.Event(equalEvent);
			return;
		}
	}
}
