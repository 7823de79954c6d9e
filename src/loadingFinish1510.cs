/*
 * Waits for MJoin.isFinish1510, logs, clears it, and sends equalEvent, so each completion fires
 * once.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("zentarenAction"),Tooltip("判斷s15-10是否完成, 04MJoin ")]
public class loadingFinish1510 : FsmStateAction {
	public FsmEvent equalEvent;
	
	public override void OnUpdate()
	{
		//is equal
		if( MJoin.isFinish1510 && equalEvent != null )
		{
			Debuger.Log(" mjoin 可通過 ");
			MJoin.isFinish1510 = false;
			Fsm.Event(equalEvent);
			return;
		}
	}
}
