/*
 * Logs a Google Analytics event from the category, action and value fields, with the value parsed
 * from its text. Failures are swallowed, and "Yes" is always sent afterwards.
 */
using System;

using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("GoogleAnalytics")]
[Tooltip("統計分析Event")]
public class AnalysisEvent : FsmStateAction
{
	[Tooltip("群組")]
	public FsmString mCategory;
	
	[Tooltip("事件")]
	public FsmString mAction;
	
	[Tooltip("值")]
	public FsmInt mValue;
	
	public AnalysisEvent()
	{
	}
	
	public override void OnEnter()
	{
		try
		{
			Debuger.Log("AnalysisEvent");

			if( GoogleAnalytics.instance != null )
			{
				GoogleAnalytics.instance.LogEvent(mCategory.ToString(), mAction.ToString(), Convert.ToInt32(mValue.ToString()));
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
