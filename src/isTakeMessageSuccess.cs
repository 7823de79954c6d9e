/*
 * On entry, reads the server's take-message result. On success it sends equalEvent with a success
 * text. Otherwise it sends notEqualEvent with a failure text chosen by the result code.
 */
using UnityEngine;
using ProtocolEnum;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("檢查是否領取訊息物品成功")]
public class isTakeMessageSuccess : FsmStateAction {
	public FsmEvent equalEvent;
	public FsmEvent notEqualEvent;
	[Tooltip("Repeat every frame. Useful if any of the strings are changing over time.")]
	public bool everyFrame;
	public FsmString message;
	private int messageKind;
	
	public override void OnEnter()
	{ 
		// Finish runs first, but the compare below still happens on this entry.
		if(everyFrame)
		{
			Finish();
		}
		messageKind = TALRIVIAProtocol.messageResult;
		DoCompare();

	}
	
	void DoCompare()
	{
		// If equalEvent is unassigned, even a success takes the failure branch.
		if( TALRIVIAProtocol.isSuccessTakeMessage && equalEvent != null )
		{
			message.Value = "領取訊息成功";
			Fsm.Event(equalEvent);
		}
		
		//not equal
		else  
		{
			switch (messageKind)
			{
			case (int)SocketState .CONNECT_ERROR  :
				message.Value = "領取失敗";
				break;
			case (int)SocketState .CONNECT_BAG_FULL   :
				message.Value = "領取失敗(身上空間不足)";
				break;
			case (int)SocketState.CONNECT_MORE_DAY_OVER:
				message.Value = "今日領取己達上限";
				break;
				
			}
			Fsm.Event( notEqualEvent);
		}
	}
}
