/*
 * Reports a mission failure to GameAnalytics with mCause as the reason, naming the mission from
 * "LodingMap" (or "Main") minus its third character. Exceptions are swallowed, and "Yes" is always
 * sent.
 */
using System;

using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameAnalytics")]
[Tooltip("統計分析任務、關卡或副本失敗")]
public class FailedAnalysis : FsmStateAction
{
    public FsmString mCause;

    public FailedAnalysis()
    {
    }

    public override void OnEnter()
    {
        try
        {
            Debuger.Log("FailedAnalysis");
            string scenename = FsmVariables.GlobalVariables.GetFsmString("LodingMap").ToString();
            if (scenename == string.Empty || scenename == null)  //如果LodingMap內沒有場景名稱
            {
                scenename = "Main";
            }
            scenename = scenename.Remove(2, 1);
            Debuger.Log("scenename :" + scenename);
            GameAnalytics.MissionOnFailed(scenename, mCause.Value);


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
