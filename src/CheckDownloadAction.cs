/*
 * Only logs the state's string variable on entering; it starts nothing, waits for nothing and
 * never finishes the state by itself.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("JalranoAction")]
[Tooltip("檢查下載檔案用Action")]
public class CheckDownloadAction : FsmStateAction
{
    public FsmString storeResult;

    public CheckDownloadAction()
    { 
    
    }

    public override void OnEnter()
    {
        base.OnEnter();
        
        Debug.Log("Stage:" + storeResult);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
