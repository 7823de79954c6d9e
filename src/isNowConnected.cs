/*
 * Sends "Yes" while TALRIVIAProtocol.canPlayGame holds. Otherwise it logs a disconnect and sends
 * "Not", once on entry or every frame with everyFrame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("檢查是否持續與server連線")]
public class isNowConnected : FsmStateAction {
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
		if (TALRIVIAProtocol.canPlayGame)
		{
			Fsm.Event("Yes");
		}
		else 
		{
			DebugManager.Inst.AddDebug("Action 內 , 此時斷線");
			Fsm.Event("Not");
		}
	}
}
