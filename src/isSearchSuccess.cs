/*
 * Each frame, fires equalEvent while TALRIVIAProtocol.besure is true and an event is assigned.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("zentarenAction"),Tooltip("判斷s搜尋好友失敗為yes ")]
public class isSearchSuccess : FsmStateAction {
	public FsmEvent equalEvent;
	
	public override void OnUpdate()
	{
		//is equal
		if( TALRIVIAProtocol.besure && equalEvent != null )
		{
			Fsm.Event(equalEvent);
		}
	}
}
