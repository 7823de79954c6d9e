/*
 * Copies an NGUI label's text into storeString and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("get playerID's string")]
public class getPlayerIDstring : FsmStateAction {
	public UILabel playerID_uilable;
	public FsmString storeString;
	private string getuilableString;

	public override void OnEnter()
	{
		// With no label assigned, nothing is stored and the action never finishes.
		if(playerID_uilable!=null)
		{
			getuilableString = playerID_uilable.text;
			storeString.Value = getuilableString;
			Finish();
		}

	}
}
