/*
 * Waits at least half a second after entry and until TF reports the big-map photo shown, then
 * clears that flag and sends "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("判斷顯示大地圖照片是否完成 ")]
public class isShowBigPhoto : FsmStateAction {
	private const float maxTime = 0.5f;
	public Table_friendsRank TF;
	public FsmEvent equalEvent;
	private float elapseTime;
	
	public override void OnEnter()
	{
		elapseTime = Time.time + maxTime;
	}
	
	public override void OnUpdate()
	{   

		if(TF.isShowBigMapPhoto && elapseTime < Time.time)
		{
			TF.isShowBigMapPhoto = false;
			Fsm.Event( "Yes");
		}
	}
}
