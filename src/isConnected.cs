/*
 * Logs and sends equalEvent on entry, and every frame when everyFrame is set. DoStringCompare
 * sends it unconditionally, whatever the connection state.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("檢查是否與server連線")]
public class isConnected : FsmStateAction {
	public FsmEvent equalEvent;
	public FsmEvent notEqualEvent;
	[UIHint(UIHint.Variable)]
	[Tooltip("Repeat every frame. Useful if any of the strings are changing over time.")]
	public bool everyFrame;
	
	public override void OnEnter()
	{   
		Debuger.Log("isConnected");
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
			Fsm.Event(equalEvent);
	}
}
