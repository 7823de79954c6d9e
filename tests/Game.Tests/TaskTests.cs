/*
 * These tests boot a fresh game world, change the static FunMacro, ValueSetting and
 * TALRIVIAProtocol state directly, run one FSM action or reload local data, and then check what
 * the screens' PlayMaker list and hash proxies hold. Run and TestGame.RunAction host one action
 * and report the event it fired. List and Hash look up a proxy by its reference name, Boxes reads
 * the on-screen label texts, and Mail formats one entry of the mail lists. Every test depends on
 * TestGame resetting the statics and giving it a new server. Server replies arrive over several
 * frames, so the server-backed checks poll with UnityPlayer.RunUntil.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// T1-T4: daily task, login awards, events, achievements and tutorial flags.
public class TaskTests
{
	/// <summary>
	/// The date as a yyyyMMdd integer, the same form as task.dayTaskDate and user.loginTime; for
	/// example 5 March 2024 gives 20240305. It is recomputed on each read, so a test that crosses
	/// midnight sees it change.
	/// </summary>
	public static int Today { get { return Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")); } }

	// Runs an action in an FSM on the given owner (its proxies are the action's); returns the event it fired.
	public static string Run(GameObject owner, FsmStateAction action)
	{
		PlayMakerFSM fsm = TestGame.StartAction(owner, action);
		// The result of RunUntil is ignored. If the action fires nothing within 2 s, the active
		// state is still "Run", that name is returned, and the caller's assertion then fails.
		UnityPlayer.RunUntil(delegate { return fsm.Fsm.ActiveStateName != "Run"; }, 2f);
		return fsm.Fsm.ActiveStateName;
	}

	public static ArrayList List(GameObject go, string name)
	{
		// Single throws when no proxy or more than one proxy has the name, so a screen must carry
		// exactly one proxy per reference name.
		return go.GetComponents<PlayMakerArrayListProxy>().Single(p => p.referenceName == name).arrayList;
	}

	public static Hashtable Hash(GameObject go, string name)
	{
		return go.GetComponents<PlayMakerHashTableProxy>().Single(p => p.referenceName == name).hashTable;
	}

	// The texts of the message boxes on screen.
	public static string[] Boxes()
	{
		// GetComponentsInChildren without includeInactive skips labels on inactive objects, so
		// only boxes that are showing are returned; if the anchor path does not exist, Find
		// returns null and this throws.
		return GameObject.Find("UI Root (2D)/Camera/Anchor").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
	}

	public static string Mail(int i)
	{
		// The four mail lists are parallel and index i is read from each one. For example,
		// "1/1/2/3" means kind 1, award 1, number 2 and message id 3.
		return FunMacro.mail.kind[i] + "/" + FunMacro.mail.award[i] + "/" + FunMacro.mail.number[i] + "/" + FunMacro.mail.messageId[i];
	}

	// The boot, then the FSM's Facebook login (FBLoginAction, Checkclient) to the server stand-in, into the game.
	public static GameServer.Account FbLogin()
	{
		Assert.True(TestGame.Boot());
		// The id is "1" followed by 9 hex characters of a new Guid, so each call makes a new
		// account name (id + "@fb") and the Single lookup in FacebookLogin finds exactly one
		// match.
		return TestGame.FacebookLogin("1" + Guid.NewGuid().ToString("N").Substring(0, 9), "Ann");
	}

	// The daily task screen: SetEveryDayTask with the lists and hashes it shows.
	static GameObject TaskScreen()
	{
		GameObject go = new GameObject("DayTask");
		SetEveryDayTask t = go.AddComponent<SetEveryDayTask>();
		// Each field gets its own proxy with a distinct reference name, so that List and Hash can
		// find it later.
		t.mF_Bag = AddList(go, "F_Bag");
		t.mF_Limit = AddList(go, "F_Limit");
		t.mF_Number = AddList(go, "F_Number");
		t.mID_Value = go.AddComponent<PlayMakerHashTableProxy>();
		t.mID_Value.referenceName = "ID_Value";
		t.mRowRewardNumber = go.AddComponent<PlayMakerHashTableProxy>();
		t.mRowRewardNumber.referenceName = "RowRewardNumber";
		// This one frame lets SetEveryDayTask fill its lists before the caller reads index 0.
		UnityPlayer.Step();
		return go;
	}

	static PlayMakerArrayListProxy AddList(GameObject go, string name)
	{
		PlayMakerArrayListProxy p = go.AddComponent<PlayMakerArrayListProxy>();
		p.referenceName = name;
		return p;
	}

	[Fact]
	public void T1_DailyTaskIsRolledShownAndCompletedWithItsAwardMailed()
	{
		Assert.True(TestGame.Boot());
		taskData task = FunMacro.task;
		// The boot has already rolled a task for today, with a one-day streak and a count of 0 on
		// the panel.
		Assert.Equal(Today, task.dayTaskDate);
		Assert.Contains(task.dayTaskNo, new[] { "6001", "6002", "6003" });   // a guest below level 301: tasks 1-3
		Assert.Equal(1, task.ContinuousDay);
		GameObject screen = TaskScreen();
		Assert.Equal(task.dayTaskNo, List(screen, "F_Bag")[0]);
		Assert.Equal(task.dayTaskMax, List(screen, "F_Limit")[0]);
		Assert.Equal(0, List(screen, "F_Number")[0]);
		Assert.Equal("Yes", TestGame.RunAction(new CheckTaskComplete()));

		FunMacro.user.levelPro = "105";
		GameObject level = new GameObject("LevelEnd");
		PlayMakerHashTableProxy counts = level.AddComponent<PlayMakerHashTableProxy>();
		counts.referenceName = "ID_Number";
		// The count for the task is set to its maximum in the ID_Number hash. Run puts the FSM on
		// this object, so the owner-default gameObject of SendTaskToServer reads this hash.
		counts.hashTable[task.dayTaskNo] = task.dayTaskMax;
		SendTaskToServer send = new SendTaskToServer();
		send.gameObject = new FsmOwnerDefault();
		Assert.Equal("Yes", Run(level, send));
		Assert.Equal(1, task.dayTaskState);
		// The award mail is appended, so it is the last entry; the task's score is stored as the
		// first day's entry in ContinuousScore.
		Assert.Equal("1/1/2/3", Mail(FunMacro.mail.kind.Count - 1));
		Assert.Contains(FunctionExtension.GetStringMessage(39), Boxes());
		Assert.Equal(task.dayTaskScore, task.ContinuousScore[0]);
		// One more frame lets the task screen pick up the new count.
		UnityPlayer.Step();
		Assert.Equal(task.dayTaskMax, List(screen, "F_Number")[0]);
		Assert.Equal("Yes", TestGame.RunAction(new UpdateTaskData()));

		// Reloading from local storage still gives state 1, which shows that the completion was
		// saved.
		FunMacro.LoadLocalTaskData();
		Assert.Equal(1, FunMacro.task.dayTaskState);
	}

	[Fact]
	public void T1_TheTaskIsRolledOncePerDayAndTheDayAfterTheFifthMailsTheFiveDayAward()
	{
		Assert.True(TestGame.Boot());
		taskData task = FunMacro.task;
		int yesterday = Convert.ToInt32(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		// A reload on the same day keeps the number, so the task is rolled at most once per day.
		task.dayTaskNumber = 2;
		FunMacro.GetLocalData();
		Assert.Equal(2, task.dayTaskNumber);
		Assert.Equal(1, task.ContinuousDay);

		// With yesterday's date, the reload stamps today, clears the number and the state, and
		// raises the streak from 1 to 2.
		task.dayTaskDate = yesterday;
		task.dayTaskState = 1;
		FunMacro.GetLocalData();
		Assert.Equal(Today, task.dayTaskDate);
		Assert.Equal(0, task.dayTaskNumber);
		Assert.Equal(0, task.dayTaskState);
		Assert.Equal(2, task.ContinuousDay);

		int mails = FunMacro.mail.kind.Count;
		task.dayTaskDate = yesterday;
		task.ContinuousDay = 5;
		// The five day scores add up to 10 (3+3+3+1+0). After the reload the streak restarts at 1,
		// every score is zeroed and the award is the first new mail, at index mails.
		task.ContinuousScore = new System.Collections.Generic.List<int> { 3, 3, 3, 1, 0 };
		FunMacro.GetLocalData();
		Assert.Equal(1, task.ContinuousDay);
		Assert.Equal("1/7/1/4", Mail(mails));                   // scores 10-15: one premium ticket
		Assert.Contains(FunctionExtension.GetStringMessage(40), Boxes());
		Assert.All(task.ContinuousScore, delegate(int v) { Assert.Equal(0, v); });
	}

	[Fact]
	public void T1_TheServerAssignsTheTaskAndCountsItsProgress()
	{
		GameServer.Account acc = FbLogin();
		GameObject screen = TaskScreen();
		TestGame.Server.AssignTask(acc.Id, 5, 1, 30, 2);
		// The server's assignment reaches the panel over several frames. ArrayList items are
		// boxed, so the code compares with 30.Equals.
		Assert.True(UnityPlayer.RunUntil(delegate { return 30.Equals(List(screen, "F_Limit")[0]); }, 3f));
		Assert.Equal("6006", List(screen, "F_Bag")[0]);
		Assert.Equal(2, Hash(screen, "ID_Value")["FortuneNumber"]);

		// Giving power counts task 6006 (YJoin.UpdatePowerTask): c 6-20 goes and the server's count reaches the panel.
		acc.Tasks[5] = 4;
		FunMacro.user.levelPro = "105";
		// The flag is cleared first so that the wait below passes only when the count is 5 and the
		// flag is clear again.
		TALRIVIAProtocol.UPDATE_TASK_COMP_FLAG = false;
		// UpdatePowerTask is private and is therefore called by reflection, on a YJoin that
		// Proxied gave one proxy per collection field. The server's count for index 5 goes from 4
		// to 5.
		typeof(YJoin).GetMethod("UpdatePowerTask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(TestGame.Proxied<YJoin>(new GameObject("01YJoin")), null);
		Assert.True(UnityPlayer.RunUntil(delegate { return 5.Equals(List(screen, "F_Number")[0]) && !TALRIVIAProtocol.UPDATE_TASK_COMP_FLAG; }, 3f));
		Assert.Equal(5u, acc.Tasks[5]);

		// The next day the server counts the task afresh.
		TestGame.Server.ClockOffset = TimeSpan.FromDays(1);
		TestGame.Server.AssignTask(acc.Id, 5, 1, 30, 2);
		Assert.True(UnityPlayer.RunUntil(delegate { return ValueSetting.EVERY_DAY_TASK_DATA.number == 0; }, 3f));
	}

	[Fact]
	public void T2_LoginAwardIsMailedOnceADayAndAfterTheTwelfthDayTheNextTableFollows()
	{
		Assert.True(TestGame.Boot());
		// H_BAG carries the login award screen: a 12-entry reward table, today's reward and the
		// collection flags.
		GameObject h = ValueSetting.H_BAG;
		userData user = FunMacro.user;
		int yesterday = Convert.ToInt32(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		Assert.Equal(1, Hash(h, "EverDayReward")["TodayReceive"]);
		Assert.Equal(12, List(h, "RewardID").Count);
		Assert.Equal(1, List(h, "TodayCollection")[0]);
		int mails = FunMacro.mail.kind.Count;
		Assert.Equal("Yes", TestGame.RunAction(new LoginReceive()));
		Assert.Equal(1, user.loginDay);
		Assert.Equal("1/1/2/9", Mail(mails));                   // LoginAward01 day 1: 2 gold coins
		Assert.Contains(FunctionExtension.GetStringMessage(53), Boxes());
		// A second claim on the same day still fires Yes but adds no mail: the count stays at
		// mails + 1.
		Assert.Equal("Yes", TestGame.RunAction(new LoginReceive()));
		Assert.Equal(mails + 1, FunMacro.mail.kind.Count);

		user.loginTime = yesterday;
		// With loginDay 11 and a last login yesterday, the claim is for day twelve. It mails the
		// award, wraps loginDay to 0 and moves loginUpdateNo to the next table, 2.
		user.loginDay = 11;
		Assert.Equal("Yes", TestGame.RunAction(new LoginReceive()));
		Assert.Equal("1/7/1/9", Mail(mails + 1));
		Assert.Equal(0, user.loginDay);
		Assert.Equal(2, user.loginUpdateNo);
		// The reload rebuilds the screen from table 2, so the first entry changes.
		user.loginTime = yesterday;
		FunMacro.GetLocalData();
		Assert.Equal(4002, List(h, "RewardID")[0]);            // LoginAward02 day 1: 100 star coins
		Assert.Equal(100, List(h, "RewardNub")[0]);

		user.loginDay = 11;
		// Claiming the twelfth day of table 3 wraps loginUpdateNo back to 1.
		user.loginUpdateNo = 3;
		Assert.Equal("Yes", TestGame.RunAction(new LoginReceive()));
		Assert.Equal(1, user.loginUpdateNo);
	}

	[Fact]
	public void T2_EventLoginAwardIsShownFromTheServerDate()
	{
		DateTime now = DateTime.Now;
		// The server clock is set to the 3rd of January next year at the current time of day, so
		// the login sees a date inside the seven-day event. The finally block clears the offset
		// even if the login fails.
		TestGame.Server.ClockOffset = new DateTime(now.Year + 1, 1, 3, now.Hour, now.Minute, now.Second) - now;
		try
		{
			FbLogin();
		}
		finally
		{
			TestGame.Server.ClockOffset = TimeSpan.Zero;
		}
		GameObject h = ValueSetting.H_BAG;
		// The event rows arrive from the server after the login, so the code polls until all seven
		// are listed.
		Assert.True(UnityPlayer.RunUntil(delegate { return List(h, "TimeInfo").Count == 7; }, 2f));
		Assert.Equal("1/01(四)", List(h, "TimeInfo")[0]);      // the event of 2026-01-01, a Thursday, for 7 days
		Assert.Equal(new object[] { 4001, 4002, 1001, 4001, 5001, 1002, 5002 }, List(h, "RewardID").Cast<object>());
		Assert.Equal(100, List(h, "RewardNub")[1]);
		Assert.Equal(5002, Hash(h, "EverDayReward")["RewardID"]);
		Assert.Equal(1, Hash(h, "EverDayReward")["RewardNub"]);

		TALRIVIAProtocol.TodayMonth = 1;
		TALRIVIAProtocol.TodayDay = 8;
		// The list is cleared before each refresh, so an empty list after the step means the
		// refresh itself left it empty, not that the refresh never ran.
		List(h, "TimeInfo").Clear();
		TALRIVIAProtocol.UPDATE_LOGIN_AWARD = true;
		UnityPlayer.Step();
		Assert.Empty(List(h, "TimeInfo"));                        // the day after the seventh
		TALRIVIAProtocol.TodayDay = 7;
		TALRIVIAProtocol.UPDATE_LOGIN_AWARD = true;
		UnityPlayer.Step();
		Assert.Equal(7, List(h, "TimeInfo").Count);
	}

	[Fact]
	public void T2_NewPlayerGiftIsListedUntilItIsBought()
	{
		Assert.True(TestGame.Boot());
		GameObject j = ValueSetting.J_Bag;
		// The gift is listed on the first frame after SetEveryDayTask's sibling component
		// SetNewGift is added.
		j.AddComponent<SetNewGift>();
		UnityPlayer.Step();
		Assert.Equal(new object[] { 5001, 3002, 3201 }, List(j, "RewardID").Cast<object>());   // 2 tickets, role 2, model 1
		Assert.Equal(new object[] { 2, 1, 1 }, List(j, "RewardNub").Cast<object>());
		// Raising RES_NEW_GIFT empties the list on the next frame.
		TALRIVIAProtocol.RES_NEW_GIFT = true;
		UnityPlayer.Step();
		Assert.Empty(List(j, "RewardID"));

		FunMacro.GetLocalData();
		UnityPlayer.Step();
		Assert.Equal(3, List(j, "RewardID").Count);
		// A reload lists the gift again while newGiftFlag is false and leaves the list empty once
		// it is true.
		FunMacro.user.newGiftFlag = true;
		FunMacro.GetLocalData();
		UnityPlayer.Step();
		Assert.Empty(List(j, "RewardID"));
	}

	[Fact]
	public void T3_EventsAreListedSwitchedOnAndClaimed()
	{
		Assert.True(TestGame.Boot());
		GameObject g = ValueSetting.G_BAG;
		// 12:30 today falls inside the lunch window that the next test measures, from 12:00 to
		// 17:00.
		FunMacro.myDate = DateTime.Today.AddHours(12.5);
		Assert.Equal("Yes", TestGame.RunAction(new ReadAndSetActionData()));
		Assert.Equal(new object[] { 1, 2 }, List(g, "ActID").Cast<object>());
		Assert.Equal("升級活動", List(g, "Name")[0]);
		Assert.Equal("通過第1-5關即可領獎", List(g, "Explain")[0]);
		Assert.Equal(new object[] { 4001, 4006 }, List(g, "RewardID").Cast<object>());
		Assert.Equal("Yes", TestGame.RunAction(new CheckActionCarry()));
		Assert.Equal("Yes", TestGame.RunAction(new UpdateActionState()));
		Assert.Equal(new object[] { 1, 1 }, List(g, "OffOn").Cast<object>());
		Assert.Equal(new object[] { 0, 1 }, List(g, "CarryOut").Cast<object>());   // level 100 has not reached 105

		SendActiveProtocol claim = new SendActiveProtocol();
		claim.ActId = 1;
		// Claiming event 1 mails its reward and sets its ReceiveOut and PlayNub entries to 0.
		Assert.Equal("Yes", TestGame.RunAction(claim));
		Assert.Equal("1/1/5/8", Mail(FunMacro.mail.kind.Count - 1));
		Assert.Equal(0, List(g, "ReceiveOut")[0]);
		Assert.Equal(0, List(g, "PlayNub")[0]);

		claim.ActId = 2;
		Assert.Equal("Not", TestGame.RunAction(claim));                         // the energy is full
		Assert.Contains(FunctionExtension.GetStringMessage(79), Boxes());
		Assert.Equal(1, List(g, "ReceiveOut")[1]);
		// With energy and Anima_Nub lowered to 1, the same claim succeeds and raises Anima_Nub to
		// 5.
		FunMacro.user.energy = 1;
		FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value = 1;
		Assert.Equal("Yes", TestGame.RunAction(claim));
		Assert.Equal(5, FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value);
		Assert.Equal(0, List(g, "ReceiveOut")[1]);

		// After a reload from local storage, the claim is still recorded in receiveMealsId and
		// actionReceiveFinish.
		FunMacro.LoadLocalActionData();
		Assert.Equal(1, FunMacro.action.receiveMealsId);
		Assert.Equal(new[] { 1 }, FunMacro.action.actionReceiveFinish);
	}

	[Fact]
	public void T3_EventWindowsOpenAtTheirStartAndCloseAtTheirEnd()
	{
		Assert.True(TestGame.Boot());
		GameObject g = ValueSetting.G_BAG;
		FunMacro.action.actionReceiveFinish.Add(1);
		// One minute before the events begin, nothing is listed and the claim added above is
		// dropped.
		FunMacro.myDate = new DateTime(2023, 12, 31, 23, 59, 0);
		Assert.Equal("Yes", TestGame.RunAction(new ReadAndSetActionData()));
		Assert.Empty(List(g, "ActID"));
		Assert.Empty(FunMacro.action.actionReceiveFinish);                      // a claim out of its event's time is forgotten
		FunMacro.myDate = new DateTime(2099, 12, 31, 23, 59, 0);
		Assert.Equal("Yes", TestGame.RunAction(new ReadAndSetActionData()));
		Assert.Empty(List(g, "ActID"));
		FunMacro.myDate = new DateTime(2024, 1, 1, 0, 0, 0);
		Assert.Equal("Yes", TestGame.RunAction(new ReadAndSetActionData()));
		Assert.Equal(new object[] { 1 }, List(g, "ActID").Cast<object>());      // the lunch event begins at 12:00

		// lunch energy: from 12:00 for five hours
		foreach (int[] hm in new[] { new[] { 11, 59, 0 }, new[] { 12, 0, 1 }, new[] { 16, 59, 1 }, new[] { 17, 0, 0 } })
		{
			// Each row holds an hour, a minute and the expected OffOn value: 11:59 gives 0, 12:00
			// and 16:59 give 1, and 17:00 gives 0. The window therefore includes its start and
			// excludes its end.
			FunMacro.myDate = DateTime.Today.AddHours(hm[0]).AddMinutes(hm[1]);
			Assert.Equal("Yes", TestGame.RunAction(new UpdateActionState()));
			Assert.Equal(hm[2], List(g, "OffOn")[1]);
		}

		// lunch energy held from 3/1 to 5/10: open on 4/20, closed in July
		int lunch = Array.FindIndex(ReadData.actiondataarray, a => a.ActId == 2);
		// The year is written with two digits (24) and is compared with myDate in 2024. At 12:30
		// the daily window is open, so only the date decides: 4/20 lies between 3/1 and 5/10 and
		// gives 1, while 7/5 and 2/5 give 0.
		ReadData.actiondataarray[lunch].St_YDate = ReadData.actiondataarray[lunch].Ed_YDate = 24;
		ReadData.actiondataarray[lunch].St_MDate = 3;
		ReadData.actiondataarray[lunch].St_DDate = 1;
		ReadData.actiondataarray[lunch].Ed_MDate = 5;
		ReadData.actiondataarray[lunch].Ed_DDate = 10;
		foreach (int[] md in new[] { new[] { 4, 20, 1 }, new[] { 7, 5, 0 }, new[] { 2, 5, 0 } })
		{
			FunMacro.myDate = new DateTime(2024, md[0], md[1], 12, 30, 0);
			Assert.Equal("Yes", TestGame.RunAction(new UpdateActionState()));
			Assert.Equal(md[2], List(g, "OffOn")[1]);
		}
	}

	[Fact]
	public void T3_TheServerTellsWhichEventsAreTakenOrClosed()
	{
		GameServer.Account acc = FbLogin();
		GameObject g = ValueSetting.G_BAG;
		// At level 105, event 1's condition is met, so both events start out as not yet received
		// and switched on.
		FunMacro.user.levelPro = "105";
		FunMacro.myDate = DateTime.Today.AddHours(12.5);
		Assert.Equal("Yes", TestGame.RunAction(new ReadAndSetActionData()));
		Assert.Equal("Yes", TestGame.RunAction(new CheckActionCarry()));
		Assert.Equal("Yes", TestGame.RunAction(new UpdateActionState()));
		Assert.Equal(new object[] { 1, 1 }, List(g, "ReceiveOut").Cast<object>());
		Assert.Equal(new object[] { 1, 1 }, List(g, "OffOn").Cast<object>());

		// Each server push changes one entry over several frames, so every change is awaited
		// separately before the next push is sent.
		TestGame.Server.SendEventState(acc.Id, 1, 1);
		Assert.True(UnityPlayer.RunUntil(delegate { return 0.Equals(List(g, "ReceiveOut")[0]); }, 3f));
		Assert.Equal(0, List(g, "PlayNub")[0]);
		TestGame.Server.SendEventState(acc.Id, 2, 2);
		Assert.True(UnityPlayer.RunUntil(delegate { return 0.Equals(List(g, "OffOn")[1]); }, 3f));
		TestGame.Server.SendLunchTaken(acc.Id, 1);
		Assert.True(UnityPlayer.RunUntil(delegate { return ReadData.actiondataarray.First(a => a.ActId == 2).Receive == 0; }, 3f));
		// The lunch flag from the server only reaches ReceiveOut when UpdateActionState runs
		// again.
		Assert.Equal("Yes", TestGame.RunAction(new UpdateActionState()));
		Assert.Equal(0, List(g, "ReceiveOut")[1]);
	}

	[Fact]
	public void T3_DaysPlayedInARowAndMissionDays()
	{
		TestGame.NewWorld();
		int today = ((int)DateTime.Now.DayOfWeek + 6) % 7 + 1;                // Monday 1 .. Sunday 7
		// (today + 5) % 7 + 1 is the weekday before today. For example, today 1 (Monday) gives 7
		// and today 3 gives 2.
		PlayerPrefs.SetInt("baseDay", (today + 5) % 7 + 1);                     // first played yesterday
		PlayerPrefs.SetInt("measureDay", (today + 5) % 7 + 1);
		GetDaysOfWeek days = new GetDaysOfWeek();
		days.DayNum = new FsmInt("day");
		days.ContinueDaysNum = new FsmInt("row");
		// The fired event is not checked, only the values written into the two FsmInts.
		TestGame.RunAction(days, 0.05f);
		Assert.Equal(today, days.DayNum.Value);
		Assert.Equal(2, days.ContinueDaysNum.Value);
		// (today + 4) % 7 + 1 is two weekdays back, for example 6 when today is 1. The gap resets
		// the run to 1 and stores today as baseDay.
		PlayerPrefs.SetInt("baseDay", (today + 4) % 7 + 1);                     // last played the day before yesterday
		PlayerPrefs.SetInt("measureDay", (today + 4) % 7 + 1);
		days = new GetDaysOfWeek();
		days.DayNum = new FsmInt("day");
		days.ContinueDaysNum = new FsmInt("row");
		TestGame.RunAction(days, 0.05f);
		Assert.Equal(1, days.ContinueDaysNum.Value);
		Assert.Equal(today, PlayerPrefs.GetInt("baseDay"));
		PlayerPrefs.DeleteAll();                                                 // a first play on a Sunday, then on the Monday
		foreach (int[] dr in new[] { new[] { 7, 1 }, new[] { 1, 2 } })
		{
			days = new GetDaysOfWeek();
			days.DayNum = new FsmInt("day");
			days.ContinueDaysNum = new FsmInt("row");
			// dayNum is private, so it is set by reflection to fake the current weekday.
			// PlayerPrefs keep the first run's data, so the Sunday-to-Monday pair counts as 2
			// across the week's wrap.
			typeof(GetDaysOfWeek).GetField("dayNum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(days, dr[0]);
			TestGame.RunAction(days, 0.05f);
			Assert.Equal(dr[1], days.ContinueDaysNum.Value);
		}

		GetMissionDay mission = new GetMissionDay();
		mission.BeginDate = "1/25/2014";
		mission.EndDate = "2/5/2014";
		mission.DurationDay = new FsmInt("days");
		mission.CurrentDayNum = new FsmInt("weekday");
		TestGame.RunAction(mission, 0.05f);
		// The range counts both ends: 25 to 31 January is 7 days and 1 to 5 February is 5 days,
		// which makes 12.
		Assert.Equal(12, mission.DurationDay.Value);
		Assert.Equal(today, mission.CurrentDayNum.Value);
		mission.Reset();                                                        // the default range: all of 2014
		TestGame.RunAction(mission, 0.05f);
		Assert.Equal(365, mission.DurationDay.Value);
		mission.BeginDate = "12/25/2014";
		mission.EndDate = "1/5/2015";
		// The same 7 + 5 days across the turn of the year also gives 12.
		TestGame.RunAction(mission, 0.05f);
		Assert.Equal(12, mission.DurationDay.Value);

		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-GB");   // a day/month phone
		try
		{
			mission.BeginDate = "1/25/2014";
			mission.EndDate = "2/5/2014";
			// The result is reset to 0 so that the 12 left from before cannot pass for a fresh
			// result.
			mission.DurationDay.Value = 0;
			TestGame.RunAction(mission, 0.05f);
			// Under en-GB, "1/25/2014" is still read as month/day, so the count stays 12. The
			// finally block restores the culture for later tests.
			Assert.Equal(12, mission.DurationDay.Value);
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void T4_AchievementsListTheCompletedFirstAndTheLevelSetsTheTutorialFlags()
	{
		Assert.True(TestGame.Boot());
		GameObject k = ValueSetting.K_Bag;
		FunMacro.user.pumpNumber = 1;                                            // drew once: achievement 3
		FunMacro.user.levelStar = Enumerable.Repeat(1, 10).ToList();             // 10 stars in area 1: achievement 4
		Assert.Equal("Yes", TestGame.RunAction(new SetAchievements()));
		// Completed achievements come first: 3 and 4 with CarryOut 1, then 1 and 2 with CarryOut
		// 0.
		Assert.Equal(new object[] { 3, 4, 1, 2 }, List(k, "ActID").Cast<object>());
		Assert.Equal(new object[] { 1, 1, 0, 0 }, List(k, "CarryOut").Cast<object>());
		Assert.Equal(new object[] { 1, 10, 0, 1 }, List(k, "TitleNub").Cast<object>());
		Assert.Equal("試試手氣", List(k, "Name")[0]);
		// Once 3 is in achievementsReceiveFinish, it is no longer listed.
		FunMacro.action.achievementsReceiveFinish.Add(3);
		Assert.Equal("Yes", TestGame.RunAction(new SetAchievements()));
		Assert.Equal(new object[] { 4, 1, 2 }, List(k, "ActID").Cast<object>());

		FunMacro.user.levelPro = "108";
		FunMacro.role.SecPumpRole_One = true;
		Assert.Equal("Yes", TestGame.RunAction(new CheckActionCarry()));
		Hashtable ut = Hash(ValueSetting.UT_Bag, "UT_Value");
		foreach (string f in new[] { "UT10100", "UT10800", "UT11300", "UT11400", "UT12700", "UT11600", "UT12000" })
			Assert.Equal(1, ut[f]);
		// NotEqual<object> is needed because hash values are boxed objects; a flag that was never
		// set reads as null, which also passes.
		foreach (string f in new[] { "UT12100", "UT11500", "UT12500", "UT11100" })
			Assert.NotEqual<object>(1, ut[f]);
	}
}
