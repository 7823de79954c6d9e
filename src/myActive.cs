/*
 * Holds three PlayMaker actions. Each copies values between FunMacro.user and PlayMaker globals
 * and then sends "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;

#region TALRIVIAProtocol.cs 創角、封封包actions
[Tooltip("通知SERVER填滿能量")]
[ActionCategory("Extension")]
public class CallServerAllAction : FsmStateAction
{

	// Code that runs on entering the state.
	public override void OnEnter()
	{
		Debuger.Log("CallServerAllAction");
		// Energy is filled to its limit and the timer is set to 300. Both are mirrored into
		// globals before UpdateUserData sends them.
		FunMacro.user.energy = FunMacro.user.limitEnergy;
		FunMacro.user.time = 300;
		FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value = FunMacro.user.energy;
		FsmVariables.GlobalVariables.GetFsmInt("Anima_TimeInt").Value = FunMacro.user.time;
		FunMacro.UpdateUserData();
		Fsm.Event("Yes");
	}
}

[Tooltip("通知SERVER更改進度")]
[ActionCategory("Extension")]
public class CallServerLevelNub : FsmStateAction
{
	public FsmString mGoToLevelNub;
	private int currentLevelNub;
	private string CurrentLevelName;
	
	// Code that runs on entering the state.
	public override void OnEnter()
	{
		Debuger.Log("CallServerLevelNub");
		CurrentLevelName = mGoToLevelNub.Value.ToString();
		ConvertStringToInt();
		Debuger.Log("currentLevelNub = " + currentLevelNub);
		FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value = currentLevelNub;
		FunMacro.user.levelPro = currentLevelNub.ToString();
		FunMacro.UpdateUserData();
		Fsm.Event("Yes");
	}
	
	public void ConvertStringToInt (){
		// Drops the character at index 2 and parses the rest: "12_34" becomes "1234" and then
		// 1234. A failed parse leaves currentLevelNub at 0. A name shorter than three characters
		// makes Remove throw ArgumentOutOfRangeException.
		string currentName =  CurrentLevelName.Remove(2,1);
		int.TryParse(currentName,out currentLevelNub);
	}
}

[ActionCategory("zentarenAction")]
[Tooltip("創 角 結 果")]
public class CreateNickNameResult : FsmStateAction
{
	public override void OnEnter()
	{
		Debuger.Log(" ********創 角 結 果********");
		// The nickname is copied into _UserName before GetLocalData runs.
		FsmVariables.GlobalVariables.GetFsmString("_UserName").Value = FunMacro.user.nickName;
		FunMacro.GetLocalData();
		Debuger.Log("創 角 結 果");
		Fsm.Event("Yes");
	}
}
#endregion
