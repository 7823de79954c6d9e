/*
 * Keeps the state waiting until SetTurnRole.mTurnFlag is true, polling it each frame, and then
 * sends Yes. Entering the state only writes a log line.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/**
 * @檢查角色更新資料是否完成
 */
[ActionCategory("Role")]
[Tooltip("檢查角色更新資料是否完成")]
public class CheckUpdateComplete : FsmStateAction
{
    public override void OnEnter()
    {
        
        Debuger.Log("CheckUpdateComplete");
    }
    public override void OnUpdate()
    {
        DoStringCompare();
    }
    void DoStringCompare()
    {
        // The flag is only read here and is never reset, so a flag left true sends Yes on the
        // first update.
        if (SetTurnRole.mTurnFlag)
        {
            Fsm.Event("Yes");
        }
    }
}
