/*
 * When a pump number is pending, asks FunMacro.PumpRoleAlternateOperate for its role list. If the
 * list is empty, it shows message box 85, converts that pump through PlayerBounsChangeCoin and
 * saves. The pending number is cleared on every entry before "Yes" fires.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("Role")]
[Tooltip("驗證是否有使用轉蛋卷提供的所有角色")]
public class ToBoBoCoin : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("ToBoBoCoin");
        if (ValueSetting.PUMP_NO != 0)
        {
            List<int> mList = new List<int>();
            mList = FunMacro.PumpRoleAlternateOperate(ValueSetting.PUMP_NO);
            Debuger.Log("count : " + mList.Count);
            if (mList.Count <= 0)
            {
                MessageBox.CreatePumpRoleMessageBox<int>(85, null);
                FunMacro.PlayerBounsChangeCoin(ValueSetting.PUMP_NO);

                FunMacro.UpdateUserData();
            }
        }
        // Cleared outside the check, so a pump number is never handled twice.
        ValueSetting.PUMP_NO = 0;
        Fsm.Event("Yes");
    }
}
