/*
 * OnEnter is empty; entering this action does nothing and sends no event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction")]
[Tooltip("要 求 某 關 卡 紀 錄")]
public class RequestKunIDRecord : FsmStateAction
{
    public override void OnEnter()
    {
    }

}
