/*
 * Reports mission completion to GameAnalytics under the "LodingMap" name, or "Main" when it is
 * empty, after removing its third character. A throw, such as on a name shorter than three
 * characters, is swallowed and "Yes" still fires.
 */
using System;

using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameAnalytics")]
[Tooltip("統計分析完成任務、關卡或副本")]
public class CompletedAnalysis : FsmStateAction
{
    public CompletedAnalysis()
    {
    }

    public override void OnEnter()
    {
        try
        {
            Debuger.Log("CompletedAnalysis");
            string scenename = FsmVariables.GlobalVariables.GetFsmString("LodingMap").ToString();
            if (scenename == string.Empty || scenename == null)  //如果LodingMap內沒有場景名稱
            {
                scenename = "Main";
            }

            scenename = scenename.Remove(2, 1);
            Debuger.Log("scenename :" + scenename);
            GameAnalytics.MissionCompleted(scenename);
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
