/*
 * Starts Unity's unloading of unreferenced assets and sends Yes right away, without waiting for
 * the returned operation to finish.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Other")]
[Tooltip("釋放所有沒有引用的Asset物件")]
public class UnloadUnusedAssets : FsmStateAction
{
    public override void OnEnter()
    {
        Resources.UnloadUnusedAssets();
        Fsm.Event("Yes");
    }
}
