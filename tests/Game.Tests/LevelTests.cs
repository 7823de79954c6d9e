/*
 * Drives the game's level flow end to end against an in-process game server. Each fact boots the
 * game, as a guest or through the game's own Facebook login, then runs the PlayMaker actions a
 * level FSM would run. It then checks the FSM globals, the save in FunMacro.user, PlayerPrefs and
 * what the server account stored. The helpers build those actions with their FSM fields filled,
 * recreate the objects a level scene leaves behind, and drive the simulated clock through
 * UnityPlayer. Most touched state is static (TALRIVIAProtocol, myLevelRecord, ValueSetting), so
 * facts clear the flags they wait on before acting and put some back afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

/// <summary>
/// The class has no fields; every fact reaches the game only through static members and the helpers
/// below.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// Goes through PlayMaker's global event lookup, so the event compared with an action's result
	/// is the one the game itself uses.
	/// </summary>
	static FsmEvent Ev(string name) { return FsmEvent.GetFsmEvent(name); }
	/// <summary>
	/// Reads the current value of a PlayMaker global int, e.g. Level_Nub after a level action has
	/// run.
	/// </summary>
	static int Int(string name) { return FsmVariables.GlobalVariables.GetFsmInt(name).Value; }

	/// <summary>
	/// Counts the messages the server has received with this main/sub pair. Facts take a count
	/// before an action and wait for it to grow, e.g. Sent(1, 1) counts logins in SleepAndResume.
	/// </summary>
	static int Sent(int main, int sub) { return TestGame.Server.Received.Count(r => r.Main == main && r.Sub == sub); }

	static Hashtable Hash(string bag, string reference)
	{
		// Single picks the one hash proxy on the bag whose referenceName matches, and throws,
		// failing the fact, if none or several match.
		return GameObject.Find("Table/Bag/" + bag).GetComponents<PlayMakerHashTableProxy>().Single(p => p.referenceName == reference).hashTable;
	}

	static string[] Boxes()
	{
		// Texts of every UILabel under the 2D UI anchor, used to check that a message box with a
		// given string was shown.
		return GameObject.Find("UI Root (2D)/Camera/Anchor").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
	}

	// A screen of the scene as the engine loads it: the component with a list/hash proxy for each of its proxy fields.
	static T Ui<T>(string name, GameObject parent = null) where T : Component
	{
		// With a parent, the screen is created as that parent's child, so it sits under the level
		// point it belongs to, as the P4 facts need.
		return TestGame.Proxied<T>(parent == null ? new GameObject(name) : Child(parent, name));
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// Setting transform.parent keeps the child's world position.
		go.transform.parent = parent.transform;
		return go;
	}

	static CallServerLevelNub GoTo(string level)
	{
		// Builds the level-jump action with the target level name in its FsmString field. P1 shows
		// "03-05" becoming Level_Nub 305 and levelPro "305".
		CallServerLevelNub call = new CallServerLevelNub();
		call.mGoToLevelNub = new FsmString("to") { Value = level };
		return call;
	}

	static storeSData Store()
	{
		// Gives storeSData fresh FsmInts to write into. unReadLetterNum starts at 9 so a fact can
		// see it reset; the offline fact asserts 0.
		storeSData store = new storeSData();
		store.RoleModel = new FsmInt("RoleModel");
		store.CurrentMaxLevel = new FsmInt("CurrentMaxLevel");
		store.unReadFriendInvitedNum = new FsmInt("unReadFriendInvitedNum");
		store.unReadLetterNum = new FsmInt("unReadLetterNum") { Value = 9 };
		return store;
	}

	static SendKunID Kun(string level, int role)
	{
		// A request to enter a level with a role. P2 sends role 3001 and then expects PlayerPrefs
		// 4_2CurrentRole to read 1.
		SendKunID kun = new SendKunID();
		kun.CurrentPlayLevel = new FsmString("level") { Value = level };
		kun.CurrentRole = new FsmInt("role") { Value = role };
		return kun;
	}

	/// <summary>
	/// Snapshot of a list proxy's contents as object[], for equality asserts against boxed ints and
	/// strings.
	/// </summary>
	static object[] Items(PlayMakerArrayListProxy p) { return p.arrayList.ToArray(); }

	// Boot, then the game's own Facebook login (the tester's FB input, FBLoginAction, Checkclient) to the server stand-in.
	static GameServer.Account FbOnline(string fbId)
	{
		// Boot must succeed first. D4 calls this twice with one fbId and so logs the same account
		// in again.
		Assert.True(TestGame.Boot());
		return TestGame.FacebookLogin(fbId, "P" + fbId);
	}

	/// <summary>
	/// A "7" followed by 9 hex characters of a fresh GUID gives a 10-character id, so each fact
	/// gets its own accounts.
	/// </summary>
	static string NewFbId() { return "7" + Guid.NewGuid().ToString("N").Substring(0, 9); }

	// The phone slept past the heartbeat: on resume the game reconnects and logs in again.
	static void SleepAndResume()
	{
		// Login count before the sleep; the wait below needs a new login, not an earlier one.
		int logins = Sent(1, 1);
		// The clock jumps 41 s and one frame runs before Pause(false), so the resume sees the
		// whole gap.
		UnityPlayer.AdvanceTime(41);
		UnityPlayer.Step();
		UnityPlayer.Pause(false);
		// Needs both a fresh c 1-1 and canPlayGame, within 8 s of simulated time.
		Assert.True(UnityPlayer.RunUntil(delegate { return Sent(1, 1) > logins && TALRIVIAProtocol.canPlayGame; }, 8f));
		UnityPlayer.RunFor(0.3f);
	}

	// The end of a level as the level scene leaves it (the player's "yao" FSM score, the globals), then the FSM's sendResultLevel.
	static string EndLevel(string level, int score, int stars)
	{
		GameObject yao = GameObject.FindWithTag("yao");
		// Reuses the tagged player object if a level scene made one. Otherwise it creates a tagged
		// PlayModule(Clone) carrying only the two FSM variables this helper sets.
		if (yao == null)
		{
			yao = new GameObject("PlayModule(Clone)");
			yao.tag = "yao";
			PlayMakerFSM f = yao.AddComponent<PlayMakerFSM>();
			f.FsmVariables.AddVariable(new FsmString("BigLevelName"));
			f.FsmVariables.AddVariable(new FsmInt("_NumberNub"));
		}
		PlayMakerFSM fsm = yao.GetComponent<PlayMakerFSM>();
		// BigLevelName takes the first two characters, the map part: "01-02" gives "01", "10-05"
		// gives "10".
		fsm.FsmVariables.GetFsmString("BigLevelName").Value = level.Substring(0, 2);
		fsm.FsmVariables.GetFsmInt("_NumberNub").Value = score;
		// The globals as the level scene leaves them: LinkServer on, the full level name and the
		// star count.
		FsmVariables.GlobalVariables.GetFsmBool("LinkServer").Value = true;
		FsmVariables.GlobalVariables.GetFsmString("LevelName").Value = level;
		FsmVariables.GlobalVariables.GetFsmInt("StarNub").Value = stars;
		// Lets 0.3 s of frames run so the game reacts to these values before the action starts.
		UnityPlayer.RunFor(0.3f);
		// Returns the name of the event the action ended in, e.g. "Yes".
		return TestGame.RunAction(new sendResultLevel());
	}

	[Fact]
	public void P1_LevelNumberActionsSetTheProgressAndShowThePlayerId()
	{
		Assert.True(TestGame.Boot());
		// "03-05" is stored as the number 305, both in the global and in the saved levelPro.
		Assert.Equal("Yes", TestGame.RunAction(GoTo("03-05")));
		Assert.Equal(305, Int("Level_Nub"));
		FunMacro.LoadLocalUserData();
		Assert.Equal("305", FunMacro.user.levelPro);

		// With the save forced to "207" and the read flag cleared, isReadLevelNub loads it:
		// Level_Nub 207 and StartLevelMap 2, the map part.
		FunMacro.user.levelPro = "207";
		TALRIVIAProtocol.isReadLevelNub = false;
		isReadLevelNub read = new isReadLevelNub();
		read.equalEvent = Ev("Yes");
		Assert.Equal("Yes", TestGame.RunAction(read));
		Assert.Equal(207, Int("Level_Nub"));
		Assert.Equal(2, ValueSetting.StartLevelMap);
		Assert.True(TALRIVIAProtocol.isReadLevelNub);

		// With the freshly read save, all three check actions pass.
		Assert.Equal("Yes", TestGame.RunAction(new CheckLevelCoding()));
		isMatchNub nub = new isMatchNub();
		nub.equalEvent = Ev("Equal");
		Assert.Equal("Equal", TestGame.RunAction(nub));
		isMatchMoney money = new isMatchMoney();
		money.equalEvent = Ev("Equal");
		Assert.Equal("Equal", TestGame.RunAction(money));

		// While playerID is 0 the label shows the MyPlayID pref; once the id is set, the next
		// frame shows it instead.
		TALRIVIAProtocol.playerID = 0;
		GameObject idLabel = new GameObject("PlayerID");
		UILabel label = idLabel.AddComponent<UILabel>();
		idLabel.AddComponent<showPlayerID>();
		UnityPlayer.Step();
		Assert.Equal(PlayerPrefs.GetInt("MyPlayID").ToString(), label.text);
		TALRIVIAProtocol.playerID = 4321;
		UnityPlayer.Step();
		Assert.Equal("4321", label.text);
		getPlayerIDstring get = new getPlayerIDstring();
		get.playerID_uilable = label;
		get.storeString = new FsmString("id");
		Assert.Equal("FINISHED", TestGame.RunAction(get));
		Assert.Equal("4321", get.storeString.Value);
		// Puts the shared static back to 0 for later facts.
		TALRIVIAProtocol.playerID = 0;
	}

	[Fact]
	public void P6_InLevelHelpersAnswerCollisionsTriggersAndFollowTheirTarget()
	{
		// A new world and the 01-01 scene without a boot, so only the level's helper scripts act.
		TestGame.NewWorld();
		Application.LoadLevel("01-01");
		UnityPlayer.Step();
		GameObject slope = new GameObject("FloorColl_Slope");
		slope.AddComponent<BoxCollider>();
		// The asserts below expect both slope scripts to read a tilt of 10 on x and 350 on z as
		// negative slopes.
		slope.transform.localEulerAngles = new Vector3(10, 0, 350);
		slope.AddComponent<slope_x>();
		slope.AddComponent<slope_z>();
		GameObject zone = new GameObject("SlopeZone");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<slope_x>();
		zone.AddComponent<slope_z>();
		GameObject player = new GameObject("PlayModule(Clone)");
		player.tag = "Player";
		GameObject car = new GameObject("Car");
		car.AddComponent<BoxCollider>();
		car.AddComponent<CarHelper>();
		GameObject platform = new GameObject("Platform");
		GameObject mover = Child(platform, "Mover");
		GameObject attach = Child(mover, "Attach");
		attach.AddComponent<BoxCollider>().isTrigger = true;
		attach.AddComponent<BoxAttach>();
		GameObject box = new GameObject("Box");
		box.tag = "BoxObject";
		// Cleared so only a collision with the Player-tagged object, not the BoxObject box, sets
		// it.
		CarHelper.isCollisionPlayer = false;
		UnityPlayer.Step();

		Assert.True(slope_x.isNegativeSlope_X);
		Assert.False(slope_x.isPositionSlope_X);
		Assert.True(slope_z.isNegativeSlope_Z);
		Assert.False(slope_z.isPositionSlope_Z);
		// UnityPlayer feeds trigger and collision events; a third argument of true sends the exit
		// event instead of the enter event.
		UnityPlayer.Trigger(zone, player);
		Assert.True(slope_x.isSlope_X && slope_z.isSlope_Z);
		UnityPlayer.Trigger(zone, player, true);
		Assert.False(slope_x.isSlope_X || slope_z.isSlope_Z);
		UnityPlayer.Collide(slope, player);
		Assert.False(slope_x.isflat || slope_z.isflat);
		UnityPlayer.Collide(slope, player, true);
		Assert.True(slope_x.isflat && slope_z.isflat);
		UnityPlayer.Collide(car, box);
		Assert.False(CarHelper.isCollisionPlayer);
		UnityPlayer.Collide(car, player);
		Assert.True(CarHelper.isCollisionPlayer);

		// The attach trigger puts a BoxObject under Mover on enter and under Platform, Mover's
		// parent, on exit. Each change needs a Step before it shows.
		UnityPlayer.Trigger(attach, box);
		UnityPlayer.Step();
		Assert.Same(mover.transform, box.transform.parent);
		UnityPlayer.Trigger(attach, box, true);
		UnityPlayer.Step();
		Assert.Same(platform.transform, box.transform.parent);

		// The followers keep their panel over the player / the target.
		Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
		// z 10 puts the player in front of the camera at the origin, and up and to the right of
		// the screen centre.
		player.transform.position = new Vector3(2, 1, 10);
		UIPanel panel = new GameObject("Panel").AddComponent<UIPanel>();
		GameObject control = new GameObject("Control");
		control.tag = "ControlPanel";
		new GameObject("Follow").AddComponent<NewFollowNGUI>();
		new GameObject("FollowTest").AddComponent<NewFollowNGUITest>();
		UnityPlayer.Step();

		Vector3 s = cam.WorldToScreenPoint(player.transform.position);
		// The expected panel position is the screen offset from the centre times the
		// machineStyleDetective ratios, with z 0.
		Vector3 want = new Vector3((s.x - Screen.width / 2) * machineStyleDetective.scaleRatioX, (s.y - Screen.height / 2) * machineStyleDetective.scaleRatioY, 0);
		// Both axes must be off-centre so the equalities below cannot pass with zero.
		Assert.True(want.x > 0 && want.y > 0);
		Assert.Equal(want, panel.transform.localPosition);
		Assert.Equal(want, control.transform.localPosition);

		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(-3, -1, 10);
		UIPanel tip = new GameObject("Tip").AddComponent<UIPanel>();
		// getObjNGUIposition applies the same mapping to a given target and tip panel.
		getObjNGUIposition pos = new getObjNGUIposition();
		pos.uipanel = tip;
		pos.TargetObj = new FsmGameObject("t") { Value = target };
		pos.TargetPosition = new FsmVector3("p");
		Assert.Equal("FINISHED", TestGame.RunAction(pos));
		s = cam.WorldToScreenPoint(target.transform.position);
		Assert.Equal(new Vector3((s.x - Screen.width / 2) * machineStyleDetective.scaleRatioX, (s.y - Screen.height / 2) * machineStyleDetective.scaleRatioY, 0), tip.transform.localPosition);
	}

	[Fact]
	public void P3_ResultAsAGuestKeepsBestScoresStarsAndPaysStarGold()
	{
		Assert.True(TestGame.Boot());
		// Gold measures the star payout; the message count proves a guest result sends nothing.
		int gold = FunMacro.user.starGold;
		int sent = TestGame.Server.Received.Count;
		// The first result of 01-02 with 400 points and 3 stars. levelPro becomes 102, the lists
		// indexed by level order (01-01 at 0) get 400 and 3, and 3 stars pay 3 gold.
		Assert.Equal("Yes", EndLevel("01-02", 400, 3));
		Assert.Equal("102", FunMacro.user.levelPro);
		Assert.Equal(new[] { 0, 400 }, FunMacro.user.levelscore);
		Assert.Equal(new[] { 0, 3 }, FunMacro.user.levelStar);
		Assert.Equal(gold + 3, Int("Money_SNub"));

		// Role 2 (Blue) pays (level + 1) stars per star; a better score replaces the old one, a lower star count does not.
		FunMacro.user.useRoleId = "2";
		// Sets LV of role entry 3002 to 1. With 1 star the payout is (1 + 1) × 1 = 2, for gold + 5
		// in total.
		ValueSetting.ROLE_TABLE.GetComponents<PlayMakerHashTableProxy>().Single(p => p.referenceName == "3002").hashTable["LV"] = 1;
		Assert.Equal("Yes", EndLevel("01-02", 450, 1));
		Assert.Equal(new[] { 0, 450 }, FunMacro.user.levelscore);
		Assert.Equal(new[] { 0, 3 }, FunMacro.user.levelStar);
		Assert.Equal(gold + 5, FunMacro.user.starGold);
		// levelPro stays 102, so replaying a finished level does not move progress.
		Assert.Equal("102", FunMacro.user.levelPro);
		// Reloading proves the better score was written to the local save, with no level queued
		// for upload.
		FunMacro.LoadLocalUserData();
		Assert.Equal(new[] { 0, 450 }, FunMacro.user.levelscore);
		Assert.Empty(FunMacro.user.updateServerLevel);
		Assert.Equal(sent, TestGame.Server.Received.Count);

		myLevelRecord.hasFinishRank = true;
		GameObject next = new GameObject("NextLevel");
		next.AddComponent<nextLevel>();
		// The click on nextLevel clears hasFinishRank.
		next.SendMessage("OnClick");
		Assert.False(myLevelRecord.hasFinishRank);

		// The analysis actions of the level FSM.
		myLevelRecord.TD_FLAG = false;
		TalkingDataGA.Calls.Clear();
		// The mission id is LodingMap without the dash: "02-07" becomes 0207.
		FsmVariables.GlobalVariables.GetFsmString("LodingMap").Value = "02-07";
		Assert.Equal("Yes", TestGame.RunAction(new BeginAnalysis()));
		Assert.Equal("Yes", TestGame.RunAction(new CompletedAnalysis()));
		FailedAnalysis failed = new FailedAnalysis();
		failed.mCause = new FsmString("cause") { Value = "fell" };
		Assert.Equal("Yes", TestGame.RunAction(failed));
		RewardAnalysis reward = new RewardAnalysis();
		reward.mNumber = new FsmInt("n") { Value = 30 };
		reward.mCause = new FsmString("c") { Value = "chest" };
		Assert.Equal("Yes", TestGame.RunAction(reward));
		Assert.Equal(new[] { "TDGAMission.OnBegin 0207", "TDGAMission.OnCompleted 0207", "TDGAMission.OnFailed 0207 fell", "TDGAVirtualCurrency.OnReward 30 chest" }, TalkingDataGA.Calls);
		myLevelRecord.TD_FLAG = true;
	}

	[Fact]
	public void P3_ResultOnlineSendsABetterScoreAndOnlyAsksTheRankForAWorseOne()
	{
		GameServer.Account acc = FbOnline(NewFbId());
		// Cleared so waitResponseFinishLevel below depends on the answer to this fact's own score.
		TALRIVIAProtocol.isResponse44 = false;
		int gold = FunMacro.user.starGold;
		Assert.Equal("Yes", EndLevel("01-01", 500, 2));
		Assert.Equal("101", FunMacro.user.levelPro);
		Assert.Equal(gold + 2, Int("Money_SNub"));
		Assert.True(UnityPlayer.RunUntil(delegate { return acc.Scores.ContainsKey(101); }, 3f));
		// The server stores 5002 for 500 points and 2 stars, the score times 10 plus the stars.
		Assert.Equal(5002u, acc.Scores[101]);

		// A worse result (300 < 500) sends only a rank request, c 4-1, and no new score, c 4-3.
		// The local stars still rise to 3, while the server keeps 5002.
		int asks = Sent(4, 1), scores = Sent(4, 3);
		Assert.Equal("Yes", EndLevel("01-01", 300, 3));
		Assert.True(UnityPlayer.RunUntil(delegate { return Sent(4, 1) > asks; }, 3f));
		Assert.Equal(scores, Sent(4, 3));
		Assert.Equal(new[] { 500 }, FunMacro.user.levelscore);
		Assert.Equal(new[] { 3 }, FunMacro.user.levelStar);
		Assert.Equal(5002u, acc.Scores[101]);

		// The server answers the stored c 4-3 with s 4-4, so the wait ends in Yes after 2 s.
		UnityPlayer.AdvanceTime(2.1f);
		Assert.Equal("Yes", TestGame.RunAction(new waitResponseFinishLevel()));

		// A new level of map 10 (index 94) marks the server's copy up to its own index.
		FunMacro.user.levelPro = "1004";
		// With 94 entries (0 to 93) in the lists, the new result of 10-05 lands at index 94.
		FunMacro.user.levelscore = Enumerable.Range(0, 94).ToList();
		FunMacro.user.levelStar = Enumerable.Repeat(1, 94).ToList();
		Assert.Equal("Yes", EndLevel("10-05", 500, 2));
		Assert.Equal("94", FunMacro.user.serverLevelPro);
	}

	[Fact]
	public void P3_ResultOfflineIsQueuedAndResentAtTheNextLogin()
	{
		GameServer.Account acc = FbOnline(NewFbId());
		// Offline, the result is queued by its level number "101", and nothing reaches the
		// account.
		UnityPlayer.InternetReachable = false;
		Assert.Equal("Yes", EndLevel("01-01", 700, 3));
		Assert.Equal(new[] { "101" }, FunMacro.user.updateServerLevel);
		UnityPlayer.RunFor(0.3f);
		Assert.False(acc.Scores.ContainsKey(101));

		UnityPlayer.InternetReachable = true;
		// Back online, the login on resume resends the queue: 700 points and 3 stars arrive as
		// 7003, and the queue empties.
		SleepAndResume();
		Assert.True(UnityPlayer.RunUntil(delegate { return acc.Scores.ContainsKey(101); }, 3f));
		Assert.Equal(7003u, acc.Scores[101]);
		Assert.Empty(FunMacro.user.updateServerLevel);

		// A queued level of map 10: its own score (index 94) goes up at the next login.
		FunMacro.user.levelscore = Enumerable.Range(0, 95).ToList();
		FunMacro.user.levelStar = Enumerable.Repeat(1, 95).ToList();
		FunMacro.user.serverLevelPro = "95";
		FunMacro.user.updateServerLevel.Add("1005");
		SleepAndResume();
		Assert.True(UnityPlayer.RunUntil(delegate { return acc.Scores.ContainsKey(1005); }, 3f));
		Assert.Equal(941u, acc.Scores[1005]);
		Assert.Empty(FunMacro.user.updateServerLevel);
	}

	[Fact]
	public void P2_StoreSDataOnlineAsksTheChapterForItsTicketGiversAndStars()
	{
		GameServer.Account me = FbOnline(NewFbId());
		GameServer.Account giver = TestGame.Server.AddAccount(NewFbId() + "@fb", "", "Giver");
		me.Scores[101] = 5002;
		me.Scores[102] = 3003;
		me.Tickets[1] = new List<uint> { giver.Id };
		// Cleared so the wait below needs the answer to this storeSData run.
		TALRIVIAProtocol.YES_GET_LEVEL_NUB = false;
		Assert.Equal("Yes", TestGame.RunAction(Store()));
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.YES_GET_LEVEL_NUB; }, 3f));
		Assert.Equal(new[] { (int)giver.Id }, FunMacro.user.stageBunNum);
		Assert.Equal(new uint[] { giver.Id }, TALRIVIAProtocol.FRIENDS_ID);
		// Stars come back per level in order: 5002 and 3003 give 2 and 3, and unplayed levels give
		// 0.
		Assert.Equal(new byte[] { 2, 3, 0, 0 }, TALRIVIAProtocol.myLevelStarAY.Take(4));
		Assert.True(TALRIVIAProtocol.TO_BUNS_FRIEND);
		Assert.Equal("Yes", TestGame.RunAction(new Ticket()));
	}

	[Fact]
	public void P2_StoreSDataOfflineUsesTheSaveAndTheBigMapShowsTheSavedTicketGivers()
	{
		Assert.True(TestGame.Boot());
		// With isConnectServer off, storeSData reads the save: RoleModel 1, no unread letters, and
		// the level number marked as read.
		TALRIVIAProtocol.isConnectServer = false;
		TALRIVIAProtocol.isReadLevelNub = false;
		storeSData store = Store();
		Assert.Equal("Yes", TestGame.RunAction(store));
		Assert.Equal(1, store.RoleModel.Value);
		Assert.Equal(0, store.unReadLetterNum.Value);
		Assert.True(TALRIVIAProtocol.isReadLevelNub);

		GameObject buns = new GameObject("Buns");
		SetBunsFriendsPic pics = buns.AddComponent<SetBunsFriendsPic>();
		// SetBunsFriendsPic fills this list proxy with one texture per saved ticket giver, here 11
		// and 12.
		pics.mBunsFriendsPic = buns.AddComponent<PlayMakerArrayListProxy>();
		FunMacro.user.stageBunNum = new List<int> { 11, 12 };
		// All four flags start false, so the run below must set them itself.
		ValueSetting.SET_LOCAL_BUNS01 = ValueSetting.SET_LOCAL_BUNS02 = TALRIVIAProtocol.SHOW_BUNS_FRIEND = TALRIVIAProtocol.TO_BUNS_FRIEND = false;
		FsmVariables.GlobalVariables.GetFsmBool("LinkServer").Value = true;
		FsmVariables.GlobalVariables.GetFsmBool("MapOrLevel").Value = false;
		Assert.Equal("Yes", TestGame.RunAction(new showbigMapPhoto()));
		// Done once SHOW_BUNS_FRIEND is set and showbigMapPhoto's wait flag has dropped.
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.SHOW_BUNS_FRIEND && !showbigMapPhoto.wantShowBigMapPhoto; }, 2f));
		Assert.Equal(2, pics.mBunsFriendsPic.arrayList.Count);
		Assert.All(Items(pics.mBunsFriendsPic), t => Assert.IsType<Texture2D>(t));
		Assert.Equal("Yes", TestGame.RunAction(new Ticket()));
		Assert.False(TALRIVIAProtocol.SHOW_BUNS_FRIEND);
	}

	[Fact]
	public void P2_StoreSDataGivesUpAfterFiveSecondsWithoutTheGameServer()
	{
		Assert.True(TestGame.Boot());
		// isConnectServer is forced on after a guest boot, with login type 1. StartAction keeps
		// storeSData in a running host FSM so its state can be read.
		myLevelRecord.loginTypeNum = 1;
		TALRIVIAProtocol.isConnectServer = true;
		PlayMakerFSM fsm = TestGame.StartAction(new GameObject("Host"), Store());
		UnityPlayer.Step();
		Assert.Equal("Run", fsm.ActiveStateName);
		// 5.1 s passes the 5 s limit: the state moves to Not and message 35 is shown.
		UnityPlayer.AdvanceTime(5.1f);
		UnityPlayer.Step();
		Assert.Equal("Not", fsm.ActiveStateName);
		Assert.Contains(FunctionExtension.GetStringMessage(35), Boxes());
		// Puts the shared flag back for later facts.
		TALRIVIAProtocol.isConnectServer = false;
	}

	[Fact]
	public void P2_TheServerLetsTheNextLevelBePlayedAndAJumpShowsItsReasonBox()
	{
		FbOnline(NewFbId());
		// Cleared so waitResponseEntryLevel waits for the answer to this Kun request.
		TALRIVIAProtocol.isResponse42 = false;
		Assert.Equal("Yes", TestGame.RunAction(Kun("01-01", 3001)));
		Assert.Equal("Yes", TestGame.RunAction(new waitResponseEntryLevel(), 3f));
		// After a fresh login 01-01 can be played (2), and the request is saved as level 101 and
		// role 1 from 3001.
		Assert.Equal(2, TALRIVIAProtocol.CanBePlayLevel);
		Assert.Equal(myLevelRecord.GameStatus.PlayLevel, myLevelRecord.Current.nowStatus);
		Assert.Equal(101, PlayerPrefs.GetInt("4_2CurrentPlayLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("4_2CurrentRole"));

		// 01-05 jumps past the progress, so the answer is 1 and the OFF_MAP box is shown.
		Assert.Equal("Yes", TestGame.RunAction(Kun("01-05", 3001)));
		Assert.Equal("Yes", TestGame.RunAction(new waitResponseEntryLevel(), 3f));
		Assert.Equal(1, TALRIVIAProtocol.CanBePlayLevel);
		Assert.Contains(FunctionExtension.GetStringMessage((int)MessageBox.Keys.OFF_MAP), Boxes());
	}

	[Fact]
	public void P4_AfterTheLevelTheRankShowsTheScoresTheServerStored()
	{
		GameServer.Account me = FbOnline(NewFbId());
		GameServer.Account friend = TestGame.Server.AddAccount(NewFbId() + "@fb", "", "Bea");
		friend.Scores[101] = 9003;
		me.Friends.Add(friend.Id);
		friend.Friends.Add(me.Id);
		// Supplies the name Bea and the model 3002 that the first rank row shows.
		FriendsInfo.friendsDataList = new List<FriendsData> { new FriendsData(0, 0, (int)friend.Id, friend.FBID, 3002, 101, 1, 0, "Bea") };
		// The rank screen is created and given a frame to start before the level ends.
		TableRank rank = Ui<TableRank>("RankTable");
		UnityPlayer.Step();
		// Cleared so afterRankFinish waits for this result's rank.
		TALRIVIAProtocol.isEntryInfoLevel = false;
		TableRank.isShowRank = false;
		Assert.Equal("Yes", EndLevel("01-01", 500, 2));
		SendfourOne four = new SendfourOne();
		four.currentLevelNum = new FsmInt("level") { Value = 101 };
		// SendfourOne ends in no event within 0.1 s, so the result is null.
		Assert.Null(TestGame.RunAction(four, 0.1f));
		Assert.Equal("Yes", TestGame.RunAction(new afterRankFinish(), 3f));
		// Rows come by score, highest first: Bea's 9003 shows as 900, then my 500. My photo is
		// FBLoginAction's own picture, and no row can claim power yet.
		Assert.Equal(new object[] { 1, 2 }, Items(rank.PMAL_RankNum));
		Assert.Equal(new object[] { (int)friend.Id, (int)me.Id }, Items(rank.PMAL_playID));
		Assert.Equal(new object[] { 900, 500 }, Items(rank.PMAL_scores));
		Assert.Equal(new object[] { "Bea", TALRIVIAProtocol.MyName }, Items(rank.PMAL_Names));
		Assert.Equal(new object[] { 3002, 3001 }, Items(rank.PMAL_Models));
		Assert.Same(FBLoginAction.myOwnPic, rank.PMAL_photos.arrayList[1]);
		Assert.Equal(new object[] { false, false }, Items(rank.PMAL_getPowerValue));

		// The network drops while the rank is awaited: after 8 s the state gives up.
		TableRank.isShowRank = false;
		// Run inside a host FSM so its state after the timeout can be read.
		PlayMakerFSM fsm = TestGame.StartAction(new GameObject("Host"), new afterRankFinish());
		UnityPlayer.Step();
		UnityPlayer.InternetReachable = false;
		// 8.1 s with the network off passes the 8 s limit.
		UnityPlayer.AdvanceTime(8.1f);
		UnityPlayer.Step();
		Assert.Equal("Not", fsm.ActiveStateName);
	}

	[Fact]
	public void P4_BeforeTheLevelTappingItsPointShowsTheTopScoresAndMyBest()
	{
		GameServer.Account me = FbOnline(NewFbId());
		GameServer.Account friend = TestGame.Server.AddAccount(NewFbId() + "@fb", "", "Bea");
		friend.Scores[101] = 9003;
		me.Friends.Add(friend.Id);
		friend.Friends.Add(me.Id);
		Assert.Equal("Yes", EndLevel("01-01", 500, 2));

		// The level point 01-01 owns a Rank child with the request script and the Table screen
		// under it. The LevelPoint global points at this point.
		GameObject point = new GameObject("01-01");
		GameObject holder = Child(point, "Rank");
		holder.AddComponent<requestLevelInfoRecord>();
		Table_Rank before = Ui<Table_Rank>("Table", holder);
		setTable_BestScore best = before.gameObject.AddComponent<setTable_BestScore>();
		best.PMHT_BestScore = before.gameObject.AddComponent<PlayMakerHashTableProxy>();
		FsmVariables.GlobalVariables.GetFsmGameObject("LevelPoint").Value = point;
		TALRIVIAProtocol.isEntryInfoLevel = false;
		Table_Rank.isShowBeforeRank = false;
		// One frame fills the best-score hash from the save: 2 stars and 500.
		UnityPlayer.Step();
		Assert.Equal(2, best.PMHT_BestScore.hashTable["StarNub"]);
		Assert.Equal(500, best.PMHT_BestScore.hashTable["Number"]);

		// Tapping the holder asks the server for the rank; the rows have up to 4 s to arrive.
		holder.SendMessage("OnMouseDown");
		Assert.True(UnityPlayer.RunUntil(delegate { return Table_Rank.isShowBeforeRank; }, 4f));
		Assert.Equal(new object[] { 1, 2 }, Items(before.PMAL_Rank));
		Assert.Equal(new object[] { 900, 500 }, Items(before.PMAL_scores));
		Assert.Equal(TALRIVIAProtocol.MyName, before.PMAL_Names.arrayList[1]);
		Assert.Equal(3001, before.PMAL_Models.arrayList[1]);

		// No answer within 5 s while the rank is asked for: isShowForeRankInfo gives up.
		myLevelRecord.isRanklevel = true;
		PlayMakerFSM fsm = TestGame.StartAction(new GameObject("Host"), new isShowForeRankInfo());
		UnityPlayer.Step();
		// 5.1 s passes the 5 s limit.
		UnityPlayer.AdvanceTime(5.1f);
		UnityPlayer.Step();
		Assert.Equal("Not", fsm.ActiveStateName);
		myLevelRecord.isRanklevel = false;
	}

	[Fact]
	public void P4_NoRankRowsShowTheLocalRankAndResendTheLocalScores()
	{
		GameServer.Account me = FbOnline(NewFbId());
		UnityPlayer.InternetReachable = false;
		// 600 points with 3 stars are kept locally and queued, since the network is off.
		Assert.Equal("Yes", EndLevel("01-01", 600, 3));
		UnityPlayer.InternetReachable = true;
		TableRank rank = Ui<TableRank>("RankTable");
		UnityPlayer.Step();
		TALRIVIAProtocol.isEntryInfoLevel = false;
		TableRank.isShowRank = false;
		// A worse result online while the server holds no score: the rank shows only me at the
		// local 600, and the queued result is resent as 6003.
		Assert.Equal("Yes", EndLevel("01-01", 200, 1));
		Assert.Equal("Yes", TestGame.RunAction(new afterRankFinish(), 3f));
		Assert.Equal(new object[] { 1 }, Items(rank.PMAL_RankNum));
		Assert.Equal(new object[] { (int)me.Id }, Items(rank.PMAL_playID));
		Assert.Equal(new object[] { 600 }, Items(rank.PMAL_scores));
		Assert.Equal(new object[] { FunMacro.user.nickName }, Items(rank.PMAL_Names));
		Assert.True(UnityPlayer.RunUntil(delegate { return me.Scores.ContainsKey(101); }, 3f));
		Assert.Equal(6003u, me.Scores[101]);
		Assert.Empty(FunMacro.user.updateServerLevel);
	}

	[Fact]
	public void P4_BigMapPointsShowTheFriendsThereAndARankRowGivesPower()
	{
		GameServer.Account me = FbOnline(NewFbId());
		GameServer.Account friend = TestGame.Server.AddAccount(NewFbId() + "@fb", "", "Bea");
		me.Friends.Add(friend.Id);
		friend.Friends.Add(me.Id);
		// The friend list as the friend screens got it (s 15-5, s 15-0).
		FriendsInfo.friendsDataList = new List<FriendsData> { new FriendsData(0, 0, (int)friend.Id, friend.FBID, 3002, 103, 1, 0, "Bea") };
		// One friend at level 103 and the join step marked done. SHOW_BUNS_PIC_FLAG is cleared so
		// isShowBigPhoto must set it.
		TALRIVIAProtocol.AllFriendNub = 1;
		YJoin.isFinishYjoin = true;
		TALRIVIAProtocol.SHOW_BUNS_PIC_FLAG = false;
		// Two points, 01-03 where the friend is and 01-04 with nobody, each with a Photo child
		// holding a Table screen.
		GameObject there = new GameObject("01-03"), empty = new GameObject("01-04");
		Table_friendsRank atThere = Ui<Table_friendsRank>("Table", Child(there, "Photo"));
		Table_friendsRank atEmpty = Ui<Table_friendsRank>("Table", Child(empty, "Photo"));
		isShowBigPhoto shown = new isShowBigPhoto();
		shown.TF = atThere;
		// Only the point matching the friend's level 103, 01-03, gets Bea's name and one photo.
		Assert.Equal("Yes", TestGame.RunAction(shown));
		Assert.Equal(new object[] { "Bea" }, Items(atThere.PMAL_RankNames));
		Assert.Single(Items(atThere.PMAL_RankPhoto));
		Assert.Empty(Items(atEmpty.PMAL_RankNames));
		Assert.True(TALRIVIAProtocol.SHOW_BUNS_PIC_FLAG);

		// Back on the big map the friends' progress is asked again (c 15-0 kind 7).
		int asked = Sent(15, 0);
		FsmVariables.GlobalVariables.GetFsmBool("LinkServer").Value = true;
		FsmVariables.GlobalVariables.GetFsmBool("MapOrLevel").Value = false;
		Assert.Equal("Yes", TestGame.RunAction(new showbigMapPhoto()));
		// Waits for a new c 15-0. Afterwards the wait flag is cleared and the status is BigMap.
		Assert.True(UnityPlayer.RunUntil(delegate { return Sent(15, 0) > asked; }, 2f));
		Assert.False(showbigMapPhoto.wantShowBigMapPhoto);
		Assert.Equal(myLevelRecord.GameStatus.BigMap, myLevelRecord.Current.nowStatus);

		// A rank row's power button: the friend gets power from me.
		YJoin yjoin = Ui<YJoin>("01YJoin");
		UnityPlayer.Step();
		NotificationsManager.Instance.PostNotification(yjoin, "showFriendsList");
		yjoin.PMAL_sendPowerValue.arrayList.Add(friend.Id.ToString());
		GameObject button = new GameObject("GetPower");
		button.AddComponent<afterRankgetPower>();
		button.SendMessage("OnClick");
		// The power arrives in the friend's mails as a mail from me with that props id.
		Assert.True(UnityPlayer.RunUntil(delegate { return friend.Mails.Any(m => m.From == me.Id && m.PropsId == 0x7530); }, 3f));
	}

	[Fact]
	public void P5_MysticBoxComesAfterFivePlaysFromChapterThreeAndPaysItsAward()
	{
		Assert.True(TestGame.Boot());
		// Progress 03-05 is read into the game, so the box level can fall anywhere from 101 to
		// 305.
		Assert.Equal("Yes", TestGame.RunAction(GoTo("03-05")));
		isReadLevelNub read = new isReadLevelNub();
		read.equalEvent = Ev("Yes");
		Assert.Equal("Yes", TestGame.RunAction(read));
		// Each BeginAnalysis counts one play. The loop stops at 5 plays, and the cap of 12 makes a
		// miscount fail rather than loop.
		for (int i = 0; i < 12 && FunMacro.user.playGameNum < 5; i++) Assert.Equal("Yes", TestGame.RunAction(new BeginAnalysis()));
		Assert.Equal(5, FunMacro.user.playGameNum);
		// boxType is a string; after the fifth play it holds 2001, 2002 or 2003.
		int type = Convert.ToInt32(FunMacro.user.boxType);
		Assert.InRange(type, 2001, 2003);
		Assert.InRange(FunMacro.user.boxLevel, 101, 305);

		// UpdateBoxData writes the box into the bags: limit and count 5, the chosen level in
		// F_Bag, and the type in B_Bag.
		Assert.Equal("Yes", TestGame.RunAction(new UpdateBoxData()));
		Hashtable chest = Hash("F_Bag", "ID_Value");
		Assert.Equal(5, chest["ChestGetLimit"]);
		Assert.Equal(5, chest["ChestGetOn"]);
		Assert.Equal(FunMacro.user.boxLevel, chest["ChestLevelNub"]);
		Assert.Equal(new object[] { FunMacro.user.boxType }, GameObject.Find("Table/Bag/B_Bag").GetComponent<PlayMakerArrayListProxy>().arrayList.ToArray());
		// PlayBoxLevel marks the box level as played in the PLAY_BOX_LEVEL pref.
		Assert.Equal("Yes", TestGame.RunAction(new PlayBoxLevel()));
		Assert.Equal(1, PlayerPrefs.GetInt("PLAY_BOX_LEVEL"));

		// Both currencies are recorded, since which one grows depends on the award drawn.
		int gold = FunMacro.user.diamond, stars = FunMacro.user.starGold;
		Assert.Equal("Yes", TestGame.RunAction(new YesOpenBox()));
		Assert.Equal("Yes", TestGame.RunAction(new UpdateBoxAwardData()));
		Hashtable reward = Hash("B_Bag", "ServerReward");
		// The award must match a mystic box row of this type (BoxType + 2000) whose item has that
		// client number. The asserts below expect 4001 to pay diamonds and 4002 star gold.
		int award = Convert.ToInt32(reward["ChestID"]), number = Convert.ToInt32(reward["ChestNub"]);
		Assert.Contains(ReadData.mysticboxarray, b => b.BoxType + 2000 == type && b.BoxAwardNum == number
			&& ReadData.itemarray.Any(it => it.ItemId == b.BoxAward && it.ClientNo == award));
		if (award == 4001) Assert.Equal(gold + number, FunMacro.user.diamond);
		if (award == 4002) Assert.Equal(stars + number, FunMacro.user.starGold);
		// Opening the box resets the box type and the play counter.
		Assert.Equal("0", FunMacro.user.boxType);
		Assert.Equal(0, FunMacro.user.playGameNum);

		// A box level left unplayed is kept by ResBox, cleared once played; NoOpenBox and CheckPlayBoxLevel clear it too.
		PlayerPrefs.SetInt("PLAY_BOX_LEVEL", 0);
		FunMacro.user.boxType = "2002";
		FunMacro.user.boxLevel = 204;
		// With the pref at 0, ResBox keeps level 204. After PlayBoxLevel sets the pref, ResBox
		// clears both the level and the pref.
		Assert.Equal("Yes", TestGame.RunAction(new ResBox()));
		Assert.Equal(204, FunMacro.user.boxLevel);
		Assert.Equal("Yes", TestGame.RunAction(new PlayBoxLevel()));
		Assert.Equal("Yes", TestGame.RunAction(new ResBox()));
		Assert.Equal(0, FunMacro.user.boxLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("PLAY_BOX_LEVEL"));
		FunMacro.user.boxType = "2003";
		Assert.Equal("Yes", TestGame.RunAction(new NoOpenBox()));
		Assert.Equal("0", FunMacro.user.boxType);
		FunMacro.user.boxType = "2001";
		FunMacro.user.playGameNum = 5;
		Assert.Equal("Yes", TestGame.RunAction(new PlayBoxLevel()));
		// CheckPlayBoxLevel after a played box resets both the type and the play count.
		Assert.Equal("Yes", TestGame.RunAction(new CheckPlayBoxLevel()));
		Assert.Equal("0", FunMacro.user.boxType);
		Assert.Equal(0, FunMacro.user.playGameNum);
	}

	[Fact]
	public void D4_TheServerCopyOfTheSaveGoesUpAndRestoresAFurtherProgressOnAnotherPhone()
	{
		string fbId = NewFbId();
		GameServer.Account acc = FbOnline(fbId);
		// Progress goes to 02-03, and the login on resume uploads the save.
		Assert.Equal("Yes", TestGame.RunAction(GoTo("02-03")));
		SleepAndResume();
		Assert.True(UnityPlayer.RunUntil(delegate { return acc.Save != null; }, 3f));
		// The uploaded save splits on "&&" into six parts; the first holds the user JSON with
		// levelPro.
		string[] saves = FunctionExtension.ByteArrayToString(acc.Save).Split(new[] { "&&" }, StringSplitOptions.None);
		Assert.Equal(6, saves.Length);
		Assert.Contains("\"levelPro\":\"203\"", saves[0]);

		// Logging in again with the same fbId restores 203 to the global and to the local save.
		FbOnline(fbId);
		Assert.Equal("203", FunMacro.user.levelPro);
		Assert.Equal(203, Int("Level_Nub"));
		FunMacro.LoadLocalUserData();
		Assert.Equal("203", FunMacro.user.levelPro);

		// The further progress 03-01 is uploaded at the next resume and stays 301 locally.
		Assert.Equal("Yes", TestGame.RunAction(GoTo("03-01")));
		SleepAndResume();
		Assert.True(UnityPlayer.RunUntil(delegate { return FunctionExtension.ByteArrayToString(acc.Save).Contains("\"levelPro\":\"301\""); }, 3f));
		Assert.Equal("301", FunMacro.user.levelPro);
	}
}
