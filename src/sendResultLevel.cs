/*
 * Acts only when something subscribes to the static MyOnClick. Then entering advances
 * ValueSetting.C4_4Index, clears TALRIVIAProtocol.CloseSuccessNum, raises the event, and sends
 * "Yes".
 */
using UnityEngine;
using StructInfo;
using HutongGames.PlayMaker;


[ActionCategory("zentarenAction"),
 Tooltip("結算關卡紀錄")]
public class sendResultLevel : FsmStateAction
{
    public delegate void ClickAction();
    public static event ClickAction MyOnClick;
    public override void OnEnter()
	{
        if (MyOnClick != null)
        {
        	ValueSetting.C4_4Index++;
			TALRIVIAProtocol.CloseSuccessNum = 0;
            MyOnClick();
            Debuger.Log("按了.............");
            Fsm.Event("Yes");
        }
	}
}
