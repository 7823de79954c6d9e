/*
 * Marks friend mail as pending by raising two static flags, then moves the state machine on with
 * "Yes" in the same call.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

/// <summary>
/// 得到好友信件狀態
/// </summary>
[ActionCategory("Mail")]
[Tooltip("好友信件處理")]
public class FriendsMail : FsmStateAction
{
	public static bool FRIENDS_MAIL_FLAG = false;

	public override void OnEnter()
	{
		Debuger.Log("FriendsMail GiftChangeState");
		FRIENDS_MAIL_FLAG = true;
		YJoin.MAIL_Flag = true;

		Fsm.Event("Yes");
	}
}
