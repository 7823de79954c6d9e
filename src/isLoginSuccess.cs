/*
 * Branches on TALRIVIAProtocol.canPlayGame. It sends equalEvent when play is allowed and
 * notEqualEvent otherwise, once on entry or every frame with everyFrame.
 */
using UnityEngine;
using ProtocolEnum;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("檢查是否遊戲為可玩狀態")]
public class isLoginSuccess : FsmStateAction {
	public FsmEvent equalEvent;
	public FsmEvent notEqualEvent;
	[Tooltip("Repeat every frame. Useful if any of the strings are changing over time.")]
	[UIHint(UIHint.Variable)]
	public bool everyFrame;
	
	public override void OnEnter()
	{   
		DoStringCompare();
		
		if(!everyFrame)
		{
			Finish();
		}
	}
	
	public override void OnUpdate()
	{
		DoStringCompare();
	}
	
	void DoStringCompare()
	{
		bool canPlay = TALRIVIAProtocol.canPlayGame;
		Debuger.Log("檢查是否是可玩狀態 :" + canPlay);
		//is equal
		if( canPlay && equalEvent != null )
		{
			Fsm.Event( equalEvent);
		}
		
		//not equal
		if( !canPlay && notEqualEvent != null )
		{
			Fsm.Event( notEqualEvent);
		}
	}
}
