/*
 * Marks the start of a mission in GameAnalytics, named from the global "LodingMap" string with its
 * third character removed, so "Main" becomes "Man". Before that, a level progress of 301 or more
 * bumps the local play count and saves the user data. Exceptions are swallowed, and "Yes" always
 * fires.
 */
using System;

using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("GameAnalytics")]
[Tooltip("統計分析開始任務、關卡或副本")]
public class BeginAnalysis : FsmStateAction
{
    string scenename;

    public BeginAnalysis()
    {
    }

    public override void OnEnter()
    {
        Debuger.Log("BeginAnalysis");
        try
        {
            int levelNumber = Convert.ToInt32(FunMacro.user.levelPro);
            Debuger.Log("levelnub = " + levelNumber);
            if (levelNumber >= 301)
            {
                FunMacro.UpdateLocalFilePlayGameNum();
                // The box level and type update runs only when the count is exactly 5.
                if (FunMacro.user.playGameNum == 5)
                {
                    FunMacro.UpdateLocalFileBoxLevelAndType();
                }
                FunMacro.UpdateUserData();

            }

            scenename = FsmVariables.GlobalVariables.GetFsmString("LodingMap").ToString();
            if (scenename == string.Empty || scenename == null)  //如果LodingMap內沒有場景名稱
            {
                scenename = "Main";
            }

            scenename = scenename.Remove(2, 1);

            Debuger.Log("scenename :" + scenename);
            GameAnalytics.Mission(scenename);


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
