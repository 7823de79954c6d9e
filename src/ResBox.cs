/*
 * Clears the box state as NoOpenBox does, but only when boxLevel is above zero and PLAY_BOX_LEVEL
 * is 1; "Yes" always fires.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[Tooltip("清除神秘箱")]
[ActionCategory("Box")]
public class ResBox : FsmStateAction {
	public ResBox(){}
	
	public override void OnEnter(){
		Debuger.Log("ResBox");
		if(FunMacro.user.boxLevel > 0 && PlayerPrefs.GetInt("PLAY_BOX_LEVEL") == 1)
		{
			PlayerPrefs.SetInt("PLAY_BOX_LEVEL",0);
			FunMacro.user.boxType = "0";
			FunMacro.user.boxLevel = 0;
			FunMacro.user.playGameNum = 0;
			FunMacro.UpdateUserData();
		}
		Fsm.Event("Yes");
	}
}
