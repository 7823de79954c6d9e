/*
 * Computes today's weekday number, Monday 1 to Sunday 7, and a count of consecutive play days,
 * writing both into FSM ints. The streak lives in PlayerPrefs as "baseDay", the weekday it
 * started, and "measureDay", the last weekday counted. OnEnter loads them, and GetContinueDay
 * advances or restarts the streak and saves both back. A stored 0 is read as unset.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("zentarenAction")]
	[Tooltip("取 得 目 前 星 期 數 字 及 連 續 天 數")]
	public class GetDaysOfWeek : FsmStateAction
	{
		[Tooltip("今天日期")]
		public FsmInt DayNum;

		[Tooltip("連續遊戲天數")]
		public FsmInt ContinueDaysNum;

		private int continueDaysNum;

		[Tooltip("計算基準日期")]
		public int startDateNum;

		/// <summary>
		/// Evaluated when the action object is built. DayOfWeek runs from Sunday 0 to Saturday 6,
		/// so Sunday gives (0+6)%7+1 = 7 and Monday gives (1+6)%7+1 = 1.
		/// </summary>
		private int dayNum = ((int)DateTime.Now.DayOfWeek + 6) % 7 + 1;

		private int tempNum;

		public GetDaysOfWeek()
		{
		}

		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			if (PlayerPrefs.GetInt("baseDay") != 0)
			{
				this.startDateNum = PlayerPrefs.GetInt("baseDay");
			}
			if (this.startDateNum == 0)
			{
				this.startDateNum = this.dayNum;
			}
			this.tempNum = this.startDateNum;
			Debuger.Log("test1:" + this.tempNum);
			// A measureDay of 0 means no day has been counted yet, so tempNum stays at the start
			// day.
			if (PlayerPrefs.GetInt("measureDay") != 0)
			{
				this.tempNum = PlayerPrefs.GetInt("measureDay");
			}
			Debuger.Log("test2:" + this.tempNum);
			if (this.dayNum <= 0 || this.dayNum > 7)
			{
				Debuger.Log("不合法日期");
				return;
			}
			this.DayNum.Value = this.dayNum;
			this.GetDay(this.dayNum);
			this.ContinueDaysNum.Value = this.GetContinueDay(this.dayNum);
		}

		public override void OnUpdate()
		{
		}

		private int GetContinueDay(int today)
		{
			// Today equal to the start day saves a count of 1; tempNum then equals today, so the
			// check below falls to the restart branch.
			if (today == this.startDateNum)
			{
				Debuger.Log("進入一");
				this.continueDaysNum = 1;
				this.tempNum = this.startDateNum;
				Debuger.Log(string.Concat(new object[]
				{
					"startDateNum:",
					this.startDateNum,
					" tempNum:",
					this.tempNum
				}));
				PlayerPrefs.SetInt("baseDay", this.startDateNum);
				PlayerPrefs.SetInt("measureDay", this.tempNum);
			}
			// After a week boundary, today is shifted past 7 so it can follow the last day: with
			// baseDay 5 and measureDay 7, Monday 1 becomes 8, matches 7+1, and gives 8-5+1 = 4
			// days.
			if (this.tempNum >= 7 && today != this.startDateNum)
			{
				Debuger.Log("進入二");
				today += 7;
			}
			if (today == this.tempNum + 1)
			{
				Debuger.Log("進入三");
				this.continueDaysNum = today - this.startDateNum + 1;
				this.tempNum++;
				PlayerPrefs.SetInt("baseDay", this.startDateNum);
				PlayerPrefs.SetInt("measureDay", this.tempNum);
			}
			else
			{
				Debuger.Log("進入四");
				this.startDateNum = today;
				this.tempNum = 0;
				this.continueDaysNum = 1;
				Debuger.Log(string.Concat(new object[]
				{
					"startDateNum:",
					this.startDateNum,
					" tempNum:",
					this.tempNum
				}));
				PlayerPrefs.SetInt("baseDay", this.startDateNum);
				PlayerPrefs.SetInt("measureDay", this.tempNum);
			}
			// Counts under 8 pass unchanged; 8 or more wrap by 7, so 9 becomes 2.
			if (this.continueDaysNum < 8)
			{
				this.continueDaysNum %= 8;
			}
			if (this.continueDaysNum >= 8)
			{
				this.continueDaysNum %= 7;
			}
			return this.continueDaysNum;
		}

		private void GetDay(int day)
		{
			switch (day)
			{
			case 0:
				Debuger.Log("星期日");
				break;
			case 1:
				Debuger.Log("星期一");
				break;
			case 2:
				Debuger.Log("星期二");
				break;
			case 3:
				Debuger.Log("星期三");
				break;
			case 4:
				Debuger.Log("星期四");
				break;
			case 5:
				Debuger.Log("星期五");
				break;
			case 6:
				Debuger.Log("星期六");
				break;
			}
		}

		private enum Days
		{
			Sun = 0,
			Mon = 1,
			Tue = 2,
			Wed = 3,
			Thu = 4,
			Fri = 5,
			Sat = 6
		}
	}
}
