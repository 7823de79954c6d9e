/*
 * On its first update, makes sure a user id exists, saves it to PlayerPrefs, and sends "Yes".
 */
using UnityEngine;
using System;
using ProtocolEnum;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("是 否 登 入 成 功 後 有 PlayerID")]
public class hadPlayerID : FsmStateAction {
	const float max_wait = 5f; //等待時間
	float waittime;

	public override void OnEnter ()
	{
		waittime = Time.time + max_wait;
	}

	public override void OnUpdate ()
	{
		Debuger.Log("hadPlayerID");
		//如果自己遊戲直接開啟不經過登入
		if(FunMacro.user.userId == string.Empty)
		{
			// An empty id, as when the game starts without a login, defaults to "1000".
			FunMacro.user.userId = "1000";
		}
		//當登入成功時, 儲存uesr , 供未來分商街使用
		PlayerPrefs.SetInt("MyPlayID",Convert.ToInt32(FunMacro.user.userId));
		if(myLevelRecord.loginTypeNum == (int)LoginType.OFFLINE_LOGIN)
		{
			Debuger.Log("******");
		}

		Fsm.Event("Yes");
	}
	
}
