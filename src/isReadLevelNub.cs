/*
 * On entry, runs FunMacro.SetLevel_Nub, marks the level record as read, and sends equalEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),
 Tooltip("讀取初始server回傳關卡紀錄")]
public class isReadLevelNub : FsmStateAction
{
    public FsmEvent equalEvent;
    public FsmEvent notEqualEvent;

    public override void OnEnter()
    {
        FunMacro.SetLevel_Nub();
        TALRIVIAProtocol.isReadLevelNub = true;
        Fsm.Event(equalEvent);
    }
}
