/*
 * A PlayMaker action that, on entering its state, writes today's weekday to CurrentDayNum as 1 for
 * Monday through 7 for Sunday, and writes the inclusive day count from BeginDate to EndDate to
 * DurationDay. The weekday and the other private date fields are computed once, when the action
 * object is constructed, not on each OnEnter. Both date strings are parsed with the invariant
 * culture, so they read as month/day/year, like the Reset defaults.
 */
using HutongGames.PlayMaker;
using System;
using System.Globalization;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("zentarenAction")]
	[Tooltip("設 定 任 務 時 間 相 關 數 字")]
	public class GetMissionDay : FsmStateAction
	{
		[Tooltip("設 定 任 務 時 間 起 始 日 期")]
		public FsmString BeginDate;

		[Tooltip("設 定 任 務 時 間 結 束 日 期")]
		public FsmString EndDate;

		[Tooltip("得 到 任 務 總 天 數")]
		public FsmInt DurationDay;

		private string beginDateString;

		private string endDateString;

		private DateTime myBeginDateValue;

		private DateTime myEndDateValue;

		private string myDate;

		[Tooltip("得 到 目 前 星 期 數 字")]
		public FsmInt CurrentDayNum;

		private int date = DateTime.Now.Day;

		/// <summary>
		/// Maps DayOfWeek, where Sunday is 0, to a Monday-first 1 to 7. Sunday gives (0 + 6) % 7 +
		/// 1 = 7, Monday gives 7 % 7 + 1 = 1 and Saturday gives 12 % 7 + 1 = 6.
		/// </summary>
		private int dayNum = ((int)DateTime.Now.DayOfWeek + 6) % 7 + 1;

		private int daysOfMonth = DateTime.DaysInMonth(2014, 8);

		private DateTime dateValue = new DateTime(2014, 8, 15);

		public GetMissionDay()
		{
		}

		public override void Reset()
		{
			this.BeginDate = "1/1/2014";
			this.EndDate = "12/31/2014";
		}

		public override void OnEnter()
		{
			this.dateValue.ToString("ddd");
			Debuger.Log(string.Concat(new object[]
			{
				"今天星期代表的數字是:",
				this.date,
				"星期字串 : ",
				this.dateValue.ToString("dddd", new CultureInfo("zh-tw"))
			}));
			if (this.dayNum <= 0 || this.dayNum > 7)
			{
				Debuger.Log("不合法日期");
				return;
			}
			this.CurrentDayNum.Value = this.dayNum;
			this.GetDay(this.dayNum);
			this.beginDateString = this.BeginDate.Value;
			this.endDateString = this.EndDate.Value;
			// DateTime.Parse throws FormatException on a string it cannot read, and DurationDay is
			// then left as it was.
			this.myBeginDateValue = DateTime.Parse(this.beginDateString, CultureInfo.InvariantCulture);
			this.myEndDateValue = DateTime.Parse(this.endDateString, CultureInfo.InvariantCulture);
			this.GetDurationDays();
		}

		public override void OnUpdate()
		{
		}

		/// <summary>
		/// When the months are equal, the count is end day minus start day plus one, so 8/3 to 8/15
		/// gives 13. A later end year-and-month then overrides this with the TimeSpan days plus
		/// one, so 1/1/2014 to 12/31/2014 gives 364 + 1 = 365. If the months differ and the end is
		/// earlier, DurationDay keeps its previous value.
		/// </summary>
		private void GetDurationDays()
		{
			if (this.myEndDateValue.Month == this.myBeginDateValue.Month)
			{
				this.DurationDay.Value = this.myEndDateValue.Day - this.myBeginDateValue.Day + 1;
			}
			if (this.myEndDateValue.Year * 12 + this.myEndDateValue.Month > this.myBeginDateValue.Year * 12 + this.myBeginDateValue.Month)
			{
				this.DurationDay.Value = (this.myEndDateValue - this.myBeginDateValue).Days + 1;
			}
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
