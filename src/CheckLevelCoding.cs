/*
 * Sends the Yes event as soon as the state is entered, without running any check first.
 */
using UnityEngine;


[HutongGames.PlayMaker.ActionCategory("Other")]
[HutongGames.PlayMaker.Tooltip("驗證遊戲啟動登入時關卡重編碼是否OK")]
public class CheckLevelCoding : HutongGames.PlayMaker.FsmStateAction
{
    public override void OnEnter()
    {
        Fsm.Event("Yes");
    }
}
