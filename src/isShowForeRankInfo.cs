/*
 * While myLevelRecord.isRanklevel holds, counts time. After more than five seconds without
 * TALRIVIAProtocol.isEntryInfoLevel it sends "Not" and restarts the count.
 */
using UnityEngine;
using ProtocolEnum;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("判斷是否server有回應前排名人數")]
public class isShowForeRankInfo : FsmStateAction {
	/// <summary>
	/// Nothing here resets this on entry, so time counted during an earlier entry carries over.
	/// </summary>
	float timeout = 0.0f;

	public override void OnUpdate()
	{
		if(myLevelRecord.isRanklevel)
		{
			timeout+=Time.deltaTime;

			if((timeout > 5.0f) && !TALRIVIAProtocol.isEntryInfoLevel)
			{
				timeout = 0.0f;
				Fsm.Event("Not");
			}
		}
		
		
		
	}
}
