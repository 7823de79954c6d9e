/*
 * Every two seconds, checks whether the finish-level answer has arrived on a successful
 * connection, and sends "Yes" if so or "Not" otherwise. The answer flag is left set.
 */
using UnityEngine;
using ProtocolEnum;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("確定連線狀態下結算關卡紀錄")]
public class waitResponseFinishLevel : FsmStateAction {
	private float timeout = 0.0f;

	public override void OnUpdate()
	{   
		timeout+=Time.deltaTime;
		if(timeout>2.0f)
		{
			if( TALRIVIAProtocol.isResponse44 && MonoSingleton<TALRIVIASocket>.Inst.ConnectError  == (uint)SocketState .CONNECT_SUCCESS)
			{
				Debuger .Log("確定連線狀態結算關卡");
				DebugManager.Inst.AddDebug("確定s4-4己回傳結算關卡");
				Fsm.Event("Yes");
			}
			else 
			{
				DebugManager.Inst.AddDebug("s4-4尚未回傳");
				Fsm.Event("Not");
			}

			// The count restarts after each check.
			timeout = 0.0f;
		}
	
	}
}
