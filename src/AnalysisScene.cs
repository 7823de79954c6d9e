/*
 * Logs a Google Analytics screen view named after the global "LodingMap" string, or "Main" when
 * that string is empty. Exceptions are swallowed, and "Yes" always fires.
 */
using System;

using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("GoogleAnalytics")]
[Tooltip("統計分析Scene")]
public class AnalysisScene : FsmStateAction
{	
	public AnalysisScene()
	{
	}

	public override void OnEnter()
	{
		try
		{
			string scenename;
			
			Debuger.Log("AnalysisScene :" + FsmVariables.GlobalVariables.GetFsmString("LodingMap"));

			scenename = FsmVariables.GlobalVariables.GetFsmString("LodingMap").ToString();
			
			if (scenename == string.Empty || scenename == null)	//如果LodingMap內沒有場景名稱
			{
				scenename = "Main";
			}

			// Drops the third character, so "Main" is logged as "Man".
			scenename = scenename.Remove(2,1);
			Debuger.Log("scenename :" + scenename);

			if( GoogleAnalytics.instance != null )
			{
				GoogleAnalytics.instance.LogScreen(scenename);
			}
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
