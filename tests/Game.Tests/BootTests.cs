/*
 * Boot, login and save tests drive the game through the stubbed player loop. Each test builds a
 * world or boots to the big map through TestGame, steers time, input and the network with
 * UnityPlayer, then checks globals, PlayerPrefs, save files and the PlayMaker table proxies. Box,
 * Hash, List and Global look up UI boxes, proxies and global ints by path and name. Tests that
 * change saved data call Restart so that a second start reads it back. A false from RunUntil or
 * from RunToBigMap with a short limit shows that the boot stopped short.
 */
using System;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class BootTests
{
	/// <summary>
	/// Only direct children of the anchor are searched, because a Transform enumerates its
	/// children. The first child whose name starts with the prefix wins, and null comes back when
	/// none matches.
	/// </summary>
	static GameObject Box(string name)
	{
		Transform anchor = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
		return anchor.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name.StartsWith(name));
	}

	[Fact]
	public void B1_BootReachesTheBigMapAsAGuestWithTheRemoteTables()
	{
		Assert.True(TestGame.Boot());
		Assert.False(ValueSetting.LOCAL_GAME_FLAG);
		Assert.Equal("messageBaseInf_TW", ValueSetting.XML_MSG_FILE_NAME);
		Assert.Equal("127.0.0.1", PlayerPrefs.GetString("serverip"));
		Assert.Equal(1000, FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value);

		// A fresh start on a new phone with the tester's Facebook input: the Facebook button's path, logged in to the
		// server, which holds a system mail for the player. The login's answers come before the picture.
		GameServer.Server server = TestGame.Server;
		// The id is "1" followed by nine hex digits of a fresh GUID. Each run therefore registers
		// a new ten-character account id that never starts with zero.
		string id = "1" + Guid.NewGuid().ToString("N").Substring(0, 9);
		GameServer.Account acc = server.AddAccount(id + "@fb", "", "Ann");
		server.SendMail(acc.Id, 1, 2, 300, 8);
		TestGame.NewWorld();
		TestGame.FacebookInput(id, "Ann");
		// With pictures held, the Facebook step stops after the login answers arrive. The RunUntil
		// below can then catch the boot FSM in FBLoginAction with the mail already loaded.
		// Releasing the pictures lets RunToBigMap finish the boot.
		FB.HoldPictures = true;
		TestGame.Restart();
		Assert.True(UnityPlayer.RunUntil(delegate { return FunMacro.mail != null && FunMacro.mail.number.Contains(300); }, 5f));
		Assert.Equal("FBLoginAction", MainScene.BootFsm.Fsm.ActiveStateName);
		FB.HoldPictures = false;
		Assert.True(TestGame.RunToBigMap());
		Assert.True(TALRIVIAProtocol.isGameLoginSuccess);
		Assert.Equal(1, FunMacro.user.bindPlat);
		Assert.Equal(acc.Id.ToString(), FunMacro.user.userId);
		Assert.Contains(300, FunMacro.mail.number);
	}

	[Fact]
	public void B4_RunLocalReadsTheTablesFromResources()
	{
		// RunLocal is set before Boot, so the tables come from Resources: 15 items and no server
		// ip stored.
		MainScene.RunLocal = true;
		Assert.True(TestGame.Boot());
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);
		Assert.Equal("file/xml/messageBaseInf_TW", ValueSetting.XML_MSG_FILE_NAME);
		Assert.Equal(15, ReadData.itemarray.Length);
		Assert.Equal("", PlayerPrefs.GetString("serverip"));
	}

	[Fact]
	public void B4_LocalTestReadsTheTablesAtStart()
	{
		MainScene.LocalTestMode = true;
		MainScene.RunLocal = true;
		TestGame.NewWorld();
		UnityPlayer.Step();
		UnityPlayer.Step();
		Assert.True(LocalTest.lt);
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);
		Assert.Equal(4, ReadData.rolearray.Length);
		Assert.Equal(0, Hash("Table/UI_Version", "Language").hashTable["Verification"]);
		Assert.Equal(5, GameObject.Find("Table/Bag/RoleTable").GetComponents<PlayMakerHashTableProxy>().Length);
	}

	[Fact]
	public void B5_UnreachablePatchServerFallsBackToLocalTables()
	{
		MainScene.PatchUrl = "http://127.0.0.1:9/";
		TestGame.NewWorld();
		// One second of frames does not reach the big map. AdvanceTime then adds 15 seconds to the
		// player clock, so the next Step sees Now and deltaTime jump past any time-out counted in
		// player time. The boot then goes on with the local tables.
		Assert.False(TestGame.RunToBigMap(1f));
		UnityPlayer.AdvanceTime(15f);
		Assert.True(TestGame.RunToBigMap());
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);
		Assert.Equal(15, ReadData.itemarray.Length);
	}

	[Fact]
	public void B5_DownloadsThatEndAfterTheTimeOutLeaveTheLocalTables()
	{
		TestGame.NewWorld();
		// The test first waits until the server ip is stored, then jumps 15 seconds so the
		// time-out falls in one Step. Assert.Same then checks that the text table in use at that
		// moment is still the same array after the big map and half a second more.
		Assert.True(UnityPlayer.RunUntil(delegate { return PlayerPrefs.GetString("serverip") != ""; }, 2f));
		UnityPlayer.AdvanceTime(15f);
		UnityPlayer.Step();
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);
		GetUIText[] local = ReadData.uitextarray01;
		Assert.True(TestGame.RunToBigMap());
		UnityPlayer.RunFor(0.5f);
		Assert.Same(local, ReadData.uitextarray01);
	}

	[Fact]
	public void B5_OlderApkShowsTheUpdateBox()
	{
		MainScene.ApkVersion = "0.9.9";
		TestGame.NewWorld();
		// 1.5 seconds of frames does not get past the version check. Clicking B1 on the
		// "28Message" box is recorded by UnityPlayer as an opened store URL and a quit request,
		// not acted on.
		Assert.False(TestGame.RunToBigMap(1.5f));
		GameObject box = Box("28Message");
		Assert.NotNull(box);
		box.transform.Find("B1").gameObject.SendMessage("OnClick");
		Assert.Contains("market://details?id=com.lorletix.boboventure", UnityPlayer.OpenedUrls);
		Assert.True(UnityPlayer.QuitRequested);

		MainScene.ApkVersion = "0.10.0";                      // older than 1.0.0 though its joined digits are as many
		TestGame.NewWorld();
		Assert.False(TestGame.RunToBigMap(1.5f));
		Assert.NotNull(Box("28Message"));
	}

	[Fact]
	public void B5_NoNetworkReadsLocalTablesAndTheRetryChecksTheVersionAgain()
	{
		TestGame.NewWorld();
		UnityPlayer.InternetReachable = false;
		Assert.True(TestGame.RunToBigMap());
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);

		UnityPlayer.InternetReachable = true;
		// A NotNet box with a single B1 child is built by hand, and OnClick is sent straight to
		// the button. The click sets Verification to 1. Running Version afterwards sets it back to
		// 0, stores the server ip and removes the box.
		GameObject box = new GameObject("NotNet");
		GameObject button = new GameObject("B1");
		button.transform.parent = box.transform;
		button.AddComponent<NotNetBtnClick>();
		button.SendMessage("OnClick");
		Assert.Equal(1, Hash("Table/UI_Version", "Language").hashTable["Verification"]);
		Assert.Equal("", PlayerPrefs.GetString("serverip"));
		TestGame.RunAction(new Version(), 1.5f);
		Assert.Equal(0, Hash("Table/UI_Version", "Language").hashTable["Verification"]);
		Assert.Equal("127.0.0.1", PlayerPrefs.GetString("serverip"));
		Assert.True(box == null);
	}

	static int Global(string name) { return FsmVariables.GlobalVariables.GetFsmInt(name).Value; }

	/// <summary>
	/// First throws when no proxy has that reference name, and Find yields null for a missing path.
	/// Either way, a missing table fails the test at the lookup.
	/// </summary>
	static PlayMakerHashTableProxy Hash(string path, string name)
	{
		return GameObject.Find(path).GetComponents<PlayMakerHashTableProxy>().First(p => p.referenceName == name);
	}

	static PlayMakerArrayListProxy List(string path, string name)
	{
		return GameObject.Find(path).GetComponents<PlayMakerArrayListProxy>().First(p => p.referenceName == name);
	}

	[Fact]
	public void L1_GuestCheckclientWritesTheGuestAndAnUnconfirmedLoginGoesOnOffline()
	{
		Assert.True(TestGame.Boot());
		Assert.Equal(1000, PlayerPrefs.GetInt("MyPlayID"));
		Assert.Equal("000001", FunMacro.user.account);
		Assert.Equal(0, FunMacro.user.bindPlat);

		myLevelRecord.loginTypeNum = 1;
		Checkclient check = new Checkclient();
		check.getAccountName = new FsmString();
		check.equalEvent = FsmEvent.GetFsmEvent("Yes");
		check.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		// The clock is moved six seconds ahead before Checkclient runs. With login type 1 the
		// action answers Not, and the game stays playable with SERVER_TO_LOCAL set.
		UnityPlayer.AdvanceTime(6f);
		Assert.Equal("Not", TestGame.RunAction(check));
		Assert.True(TALRIVIAProtocol.canPlayGame);
		Assert.True(ValueSetting.SERVER_TO_LOCAL);
	}

	[Fact]
	public void D1_FirstRunCreatesTheSaveFilesAndTheNextRunLoadsThem()
	{
		Assert.True(TestGame.Boot());
		string dir = Path.Combine(Application.persistentDataPath, "PlayerData");
		// The file name is passed as the assert message, so a failure names the missing save file.
		foreach (string f in new[] { "Player", "Mail", "Role", "Task", "Action", "Compensatory" })
			Assert.True(File.Exists(Path.Combine(dir, f + ".dat")), f);
		FunMacro.user.diamond = 42;
		FunMacro.UpdateUserData();

		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal(42, Global("Money_GNub"));
	}

	[Fact]
	public void D2_GetLocalDataFillsTheGlobalsAndBags()
	{
		Assert.True(TestGame.Boot());
		Assert.Equal(5, Global("Money_GNub"));
		Assert.Equal(0, Global("Money_SNub"));
		Assert.Equal(100, Global("Level_Nub"));
		Assert.Equal(5, Global("Anima_Nub"));
		Assert.Equal(5, Global("Anima_Limit"));
		Assert.Equal(3001, Hash("Table/Bag/C_Bag", "C_Bag").hashTable["NowRole"]);
		Assert.Equal(3, Hash("Table/Bag/A_Bag", "A_Bag").hashTable["1001"]);
		Assert.Equal(1, Hash("Table/Bag/C_Bag", "ToyTicket").hashTable["5001"]);
		Assert.Equal(1, Hash("Table/Bag/RoleTable", "3001").hashTable["LV"]);
		Assert.Equal(12, List("Table/Bag/H_Bag", "RewardID").arrayList.Count);
		Assert.Equal(1, Hash("Table/Bag/H_Bag", "EverDayReward").hashTable["TodayReceive"]);
		Assert.Equal(2, List("Table/Bag/I_Bag", "RewardID").arrayList.Count);
		Assert.False(string.IsNullOrEmpty(ValueSetting.EVERY_DAY_TASK_DATA.taskNo));
	}

	[Fact]
	public void D3_LeavingALevelSavesAndTheEscapeBoxAsks()
	{
		Assert.True(TestGame.Boot());
		ValueSetting.IS_UPDATETIME = true;
		FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value = 3;
		FsmVariables.GlobalVariables.GetFsmString("Anima_Time").Value = "2:30";
		// Focus(false) sends OnApplicationFocus(false) to every awake, undestroyed behaviour on a
		// live object. With no map loading, the save leaves energy at 5. Once LodingMap names a
		// map, the same call saves Anima_Nub 3 and turns Anima_Time "2:30" into 150 seconds (2 ×
		// 60 + 30).
		UnityPlayer.Focus(false);
		Assert.Equal(5, FunMacro.user.energy);

		FsmVariables.GlobalVariables.GetFsmString("LodingMap").Value = "Map01";
		UnityPlayer.Focus(false);
		Assert.Equal(3, FunMacro.user.energy);
		Assert.Equal(150, FunMacro.user.time);

		FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value = 105;
		Assert.True(UnityPlayer.RunUntil(delegate { return CheckAppPause.SHOW_EXIT_BOX_FLAG; }, 2f));
		// The key is queued and reaches the game only in the next Step, whose OnGUI gets a KeyDown
		// event for Escape.
		UnityPlayer.PressKey(KeyCode.Escape);
		UnityPlayer.Step();
		Assert.Equal("是否退出遊戲?", Box("27Message").transform.Find("Message/L1").GetComponent<UILabel>().text);

		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal(105, Global("Level_Nub"));
		Assert.Equal(3, Global("Anima_Nub"));
	}

	[Fact]
	public void D3_PlayingToMainStopsTakingEnergyFromTheGlobals()
	{
		Assert.True(TestGame.Boot());
		ValueSetting.IS_UPDATETIME = true;
		Assert.Equal("Yes", TestGame.RunAction(new PlayingToMain()));
		Assert.False(ValueSetting.IS_LOADING_DATA);
		FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value = 1;
		Assert.Equal("Yes", TestGame.RunAction(new SaveLocalData()));
		Assert.Equal(5, FunMacro.user.energy);
	}

	[Fact]
	public void D3_ClearingTheComputerSaveStartsAFreshPlayer()
	{
		Assert.True(TestGame.Boot());
		FunMacro.user.diamond = 42;
		FunMacro.UpdateUserData();
		new GameObject("Debug").AddComponent<deleteplayerprefStore>();
		UnityPlayer.ClickGui("清除電腦存檔");
		UnityPlayer.Step();
		UnityPlayer.Step();
		Assert.False(PlayerPrefs.HasKey("MyPlayID"));
		Assert.False(FunMacro.CheckLocalFile());

		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal(5, Global("Money_GNub"));
	}

	[Fact]
	public void D5_EnergyComesBackFromTheSavedTimeAndTheRefillFillsIt()
	{
		Assert.True(TestGame.Boot());
		FunMacro.user.energy = 1;
		FunMacro.user.time = 250;
		// The asserted numbers fit 300 seconds per energy point. Of the 700 seconds since the
		// save, 250 finish the running timer (energy 2) and 300 more give energy 3. The 150 left
		// bring the timer to 150, or a little less for the time the restart takes.
		FunMacro.user.fileTime = DateTime.Now.AddSeconds(-700).ToFileTime();
		FunMacro.UpdateUserData();

		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal(3, Global("Anima_Nub"));
		Assert.InRange(Global("Anima_TimeInt"), 148, 150);

		ValueSetting.IS_UPDATETIME = true;   // on the big map the save takes energy from the globals
		Assert.Equal("Yes", TestGame.RunAction(new CallServerAllAction()));
		Assert.Equal(5, Global("Anima_Nub"));
		Assert.Equal(300, Global("Anima_TimeInt"));
		FunMacro.LoadLocalUserData();
		Assert.Equal(5, FunMacro.user.energy);

		FunMacro.user.energy = 4;
		// 2000 seconds from energy 4 is far more than one point needs, so energy stops at the cap
		// of 5.
		FunMacro.user.fileTime = DateTime.Now.AddSeconds(-2000).ToFileTime();
		FunMacro.UpdateUserData();
		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal(5, Global("Anima_Nub"));
	}
}
