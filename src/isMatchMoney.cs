/*
 * Sends equalEvent as soon as the state is entered; none of the other fields change the outcome.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("檢查是否與server貨幣數目符合")]
public class isMatchMoney : FsmStateAction {
	
	public FsmEvent equalEvent;
	public FsmEvent notEqualEvent;

	[Tooltip("Repeat every frame. Useful if any of the strings are changing over time.")]
	public bool everyFrame;
	
	private int equal;

	public override void OnEnter()
	{
		Fsm.Event(equalEvent);
	}
	
}
