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
	public static int Today { get { return Convert.ToInt32(DateTime.Now.ToString("yyyyMMdd")); } }

	// Runs an action in an FSM on the given owner (its proxies are the action's); returns the event it fired.
	public static string Run(GameObject owner, FsmStateAction action)
	{
		PlayMakerFSM fsm = owner.AddComponent<PlayMakerFSM>();
		FsmState state = fsm.Fsm.AddState("Run", action);
		foreach (string e in new[] { "Yes", "Not" })
		{
			fsm.Fsm.AddState(e);
			state.AddTransition(e, e);
		}
		fsm.Fsm.StartState = "Run";
		fsm.Fsm.Start();
		UnityPlayer.RunUntil(delegate { return fsm.Fsm.ActiveStateName != "Run"; }, 2f);
		return fsm.Fsm.ActiveStateName;
	}

	public static ArrayList List(GameObject go, string name)
	{
		return go.GetComponents<PlayMakerArrayListProxy>().Single(p => p.referenceName == name).arrayList;
	}

	public static Hashtable Hash(GameObject go, string name)
	{
		return go.GetComponents<PlayMakerHashTableProxy>().Single(p => p.referenceName == name).hashTable;
	}

	// The texts of the message boxes on screen.
	public static string[] Boxes()
	{
		return GameObject.Find("UI Root (2D)/Camera/Anchor").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
	}

	public static string Mail(int i)
	{
		return FunMacro.mail.kind[i] + "/" + FunMacro.mail.award[i] + "/" + FunMacro.mail.number[i] + "/" + FunMacro.mail.messageId[i];
	}

	// The boot, then the FSM's Facebook login (FBLoginAction, Checkclient) to the server stand-in, into the game.
	public static GameServer.Account FbLogin()
	{
		GameServer.Server server = TestGame.Server;
		Assert.True(TestGame.Boot());
		string id = "1" + Guid.NewGuid().ToString("N").Substring(0, 9);
		FB.InputFile = Path.Combine(UnityPlayer.PersistentDataPath, "fb.json");
		File.WriteAllText(FB.InputFile, "{\"app_id\":\"77\",\"access_token\":\"tok" + id + "\",\"user_id\":\"" + id + "\",\"graph\":{\"/me\":{\"id\":\""
			+ id + "\",\"name\":\"Ann\"},\"/me/friends\":{\"data\":[]}}}");
		FBLoginAction fb = new FBLoginAction();
		fb.userName = new FsmString("userName");
		fb.myPic = new FsmTexture("myPic");
		Assert.Equal("FINISHED", TestGame.RunAction(fb, 3f));
		Checkclient check = new Checkclient();
		check.InputName = new GameObject("InputName").AddComponent<UILabel>();
		check.getAccountName = new FsmString("account");
		check.equalEvent = FsmEvent.GetFsmEvent("Yes");
		check.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		Assert.Equal("Yes", TestGame.RunAction(check, 6f));
		Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.EnterGame; }, 3f));
		return server.Accounts.Single(a => a.AccountName == id + "@fb");
	}

	// The daily task screen: SetEveryDayTask with the lists and hashes it shows.
	static GameObject TaskScreen()
	{
		GameObject go = new GameObject("DayTask");
		SetEveryDayTask t = go.AddComponent<SetEveryDayTask>();
		t.mF_Bag = AddList(go, "F_Bag");
		t.mF_Limit = AddList(go, "F_Limit");
		t.mF_Number = AddList(go, "F_Number");
		t.mID_Value = go.AddComponent<PlayMakerHashTableProxy>();
		t.mID_Value.referenceName = "ID_Value";
		t.mRowRewardNumber = go.AddComponent<PlayMakerHashTableProxy>();
		t.mRowRewardNumber.referenceName = "RowRewardNumber";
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
		counts.hashTable[task.dayTaskNo] = task.dayTaskMax;
		SendTaskToServer send = new SendTaskToServer();
		send.gameObject = new FsmOwnerDefault();
		Assert.Equal("Yes", Run(level, send));
		Assert.Equal(1, task.dayTaskState);
		Assert.Equal("1/1/2/3", Mail(FunMacro.mail.kind.Count - 1));
		Assert.Contains(FunctionExtension.GetStringMessage(39), Boxes());
		Assert.Equal(task.dayTaskScore, task.ContinuousScore[0]);
		UnityPlayer.Step();
		Assert.Equal(task.dayTaskMax, List(screen, "F_Number")[0]);
		Assert.Equal("Yes", TestGame.RunAction(new UpdateTaskData()));

		FunMacro.LoadLocalTaskData();
		Assert.Equal(1, FunMacro.task.dayTaskState);
	}

	[Fact]
	public void T1_TheTaskIsRolledOncePerDayAndTheDayAfterTheFifthMailsTheFiveDayAward()
	{
		Assert.True(TestGame.Boot());
		taskData task = FunMacro.task;
		int yesterday = Convert.ToInt32(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		task.dayTaskNumber = 2;
		FunMacro.GetLocalData();
		Assert.Equal(2, task.dayTaskNumber);
		Assert.Equal(1, task.ContinuousDay);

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
		TestGame.Server.AssignTask(acc.Id, 5, 1, 3, 2);
		Assert.True(UnityPlayer.RunUntil(delegate { return "6006".Equals(List(screen, "F_Bag")[0]); }, 3f));
		Assert.Equal(3, List(screen, "F_Limit")[0]);
		Assert.Equal(2, Hash(screen, "ID_Value")["FortuneNumber"]);

		TALRIVIAProtocol.UPDATE_TASK_COMP_FLAG = false;
		TALRIVIASocket.Inst.Push((ushort)5);
		TALRIVIASocket.Inst.Push(1u);
		TALRIVIASocket.Inst.SendMsg(6, 20);
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.UPDATE_TASK_COMP_FLAG; }, 3f));
		Assert.Equal(1, ValueSetting.EVERY_DAY_TASK_DATA.number);
		Assert.Equal(1u, acc.Tasks[5]);
	}
}
