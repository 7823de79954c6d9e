/*
 * Sends "Yes" on entry and does nothing else.
 */
using UnityEngine;
using HutongGames.PlayMaker;

// 玩家手動上傳影片
[ActionCategory("LevelEditor")]
[Tooltip("玩家手動上傳影片")]
public class UploadMove : FsmStateAction
{
	public override void OnEnter()
	{
		Fsm.Event("Yes");
	}
}
