/*
 * Logs SJoin_1.isFinish1506 every frame; once it is set, clears it and sends equalEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("zentarenAction"),Tooltip("判斷s15-6是否完成,05SJoin1 ")]
public class loadingFinish1506 : FsmStateAction {
	public FsmEvent equalEvent;
	
	public override void OnUpdate()
	{
		bool finished = SJoin_1.isFinish1506;
		Debuger.Log("1506是:" + finished);
		//is equal
		if( finished && equalEvent != null )
		{
			SJoin_1.isFinish1506 = false;
			Fsm.Event(equalEvent);
			return;
		}
		
	}
}
