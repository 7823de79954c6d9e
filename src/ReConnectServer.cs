/*
 * OnEnter and OnUpdate are both empty, so entering this action sends no event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction")]
[Tooltip("重新連線")]
public class ReConnectServer : FsmStateAction
{
    public override void OnEnter()
    {
    }

    public override void OnUpdate()
    {
    }
}
