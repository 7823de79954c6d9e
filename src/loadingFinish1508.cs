using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("判斷s15-8是否完成, 03AJoin ")]
public class loadingFinish1508 : FsmStateAction {
	public FsmEvent equalEvent;
	
	public override void OnUpdate()
	{
		bool resusltbool = AJoin .isFinish1508;
		
		//is equal
		if( resusltbool && equalEvent != null )
		{
			AJoin.isFinish1508 = false;
			Fsm.Event(equalEvent);
			return;
		}
	}
}
