/*
 * Unconditionally clears PLAY_BOX_LEVEL and the user's box type, level and play count, calls
 * FunMacro.UpdateUserData, then fires "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;


[Tooltip("放棄開啟神秘箱")]
[ActionCategory("Box")]
public class NoOpenBox : FsmStateAction {
	public NoOpenBox(){}


	public override void OnEnter(){
		Debuger.Log("NoOpenBox");
		PlayerPrefs.SetInt("PLAY_BOX_LEVEL",0);
		FunMacro.user.boxType = "0";
		FunMacro.user.boxLevel = 0;
		FunMacro.user.playGameNum = 0;
		FunMacro.UpdateUserData();
		Fsm.Event("Yes");
	}
}
