/*
 * Sends equalEvent as soon as the state is entered; notEqualEvent and everyFrame do not affect it.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("檢查是否與server商品數目符合")]
public class isMatchNub : FsmStateAction
{
	public FsmEvent equalEvent;
	public FsmEvent notEqualEvent;
	
	[Tooltip("Repeat every frame. Useful if any of the strings are changing over time.")]
	public bool everyFrame;

	public override void OnEnter()
	{
		Fsm.Event(equalEvent);
	}
}
