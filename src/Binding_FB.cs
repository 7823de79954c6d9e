/*
 * PlayMaker state action that sends a binding request with the Facebook access token and then
 * waits for the reply. OnEnter pushes a ushort and the token into the socket buffer and sends
 * message 2-8. OnUpdate polls the shared TALRIVIAProtocol.isBindingSuccess flag every frame and
 * fires "Yes" on 1 or "Not" on 2.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Application login.
/// 這個方法主要是讓玩家直接登入游戲,第一次進來的客人用方法,
/// 第二次進來的玩家可以直接藉此和平台做帳號綁定
/// </summary>

[ActionCategory("zentarenAction")]
[Tooltip("直 接 登 入 轉  FB 綁 定")]
public class Binding_FB : FsmStateAction {
	
	//帳號綁定回應訊息, 可能等於0, 1, 2
	//0 :代表未傳送到後台回應
	//1 :綁定成功
	//2 :綁定失敗
	int bindNum;
	public static bool isEntryBindingFB;
	
	public Binding_FB()
	{
		
	}
	public override void OnEnter ()
	{
		Debuger.Log("直接登入轉FB平台帳號綁定");
		MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(Convert.ToUInt16(1));

		MonoSingleton<TALRIVIASocket>.Inst.Push<string>(FB.AccessToken);

		MonoSingleton<TALRIVIASocket>.Inst.SendMsg(2, 8);
		Debuger.Log("送FB 2-8");
		isEntryBindingFB = true;
		// The flag is cleared so OnUpdate waits for this request's result and not a value left
		// from an earlier one.
		TALRIVIAProtocol.isBindingSuccess = 0;
	}
	
	public override void OnUpdate ()
	{
		bindNum = TALRIVIAProtocol.isBindingSuccess;
		
		if(bindNum == 1)
		{
			DebugManager.Inst.AddDebug ("綁定成功");
			Fsm.Event("Yes");
		}
		
		if(bindNum == 2)
		{
			DebugManager.Inst.AddDebug ("綁定失敗 ,送 Not");
			Fsm.Event("Not");
		}
	}
}
