/*
 * PlayMaker action that only logs on entry; it neither finishes nor sends an event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Tencent")]
[Tooltip("騰訊QQ登入並將登入資料傳入TD(統計分析)")]
public class LoginDataToTD : FsmStateAction
{
    public override void OnEnter()
    {

        Debuger.Log("LoginDataToTD");
    }
}
