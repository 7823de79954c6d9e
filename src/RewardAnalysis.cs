/*
 * Reports a virtual currency reward of mNumber, from the source named in mCause, to GameAnalytics.
 * Any exception is swallowed, and "Yes" is always sent.
 */
using System;
using HutongGames.PlayMaker;

[ActionCategory("GameAnalytics")]
[Tooltip("統計分析穫得虛擬幣")]
public class RewardAnalysis : FsmStateAction
{

    public FsmInt mNumber;  //虛擬幣數額 
    public FsmString mCause; //系統、機關名

    public RewardAnalysis()
    {
    }

    public override void OnEnter()
    {
        try
        {
            Debuger.Log("RewardAnalysis");
            GameAnalytics.Reward(mNumber.Value, mCause.Value);
        }
        catch (Exception)
        {
        }
        finally
        {
            Fsm.Event("Yes");
        }
    }
}
