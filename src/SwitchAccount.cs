/*
 * Before logging in with another account, sets the first-login flag and clears the saved user ids
 * and daily box values, a subset of what Logout resets, then sends "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System;

[ActionCategory("Login")]
[Tooltip("切換帳號登入前置動作")]
public class SwitchAccount : FsmStateAction
{
	public override void OnEnter()
	{
		Debuger.Log("切換帳號登入前置動作");
		MyQQData.RUN_FRIST_LOGIN = true;
		PlayerPrefs.SetString("USER_ID", String.Empty);
		PlayerPrefs.SetString("QQ_USER_ID", String.Empty);
		PlayerPrefs.SetInt("REPEAT_NO_OPEN_BOX", 0);//判斷 有訊息的情況下 每日寶箱是否要登出後要歸 0
		PlayerPrefs.SetInt("RES_BOX_INFO", 0);//判斷 每日寶箱是否要登出後要歸 0
		Fsm.Event("Yes");
	}
}
