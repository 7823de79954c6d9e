/*
 * When the stored PLAY_BOX_LEVEL flag is 1, clears it, zeroes the user's box fields and calls
 * FunMacro.UpdateUserData; "Yes" fires either way.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("Box")]
[Tooltip("判斷遊玩擁有神祕相關卡")]
public class CheckPlayBoxLevel : FsmStateAction {
	public CheckPlayBoxLevel(){}
	
	
	public override void OnEnter(){
		Debuger.Log("CheckPlayBoxLevel");
		if(PlayerPrefs.GetInt("PLAY_BOX_LEVEL") == 1)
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
