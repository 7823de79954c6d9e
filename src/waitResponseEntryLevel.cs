/*
 * Waits with no time limit until the enter-level answer has arrived and the socket reports
 * CONNECT_SUCCESS, then clears that flag and sends "Yes".
 */
using UnityEngine;
using ProtocolEnum;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("等待server回應進入關卡結果")]
public class waitResponseEntryLevel : FsmStateAction {
	
	public override void OnUpdate()
	{
		if( TALRIVIAProtocol.isResponse42 && MonoSingleton<TALRIVIASocket>.Inst.ConnectError  == (uint)SocketState .CONNECT_SUCCESS)
		{
			Debuger .Log("server己回應是否可進關卡");
			TALRIVIAProtocol.isResponse42 = false;
			Fsm.Event("Yes");
		}
	}
}
