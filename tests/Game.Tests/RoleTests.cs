/*
 * Drives the game's PlayMaker actions and QQ plugin message handlers against the simulated game
 * server, then checks role, name, friend and draw state. Each test starts a world through TestGame
 * (Boot, NewWorld or a Facebook login via FbOnline). It runs one FSM action at a time with
 * TestGame.RunAction, which returns the name of the event fired, or null when none fires within
 * the time given. Frames are pumped with UnityPlayer.RunUntil, RunFor or AdvanceTime so that
 * server replies can arrive. State lives in static game fields such as FunMacro, ValueSetting and
 * TALRIVIAProtocol, so a test clears a flag before starting the call it then waits on, and Restart
 * with RunToBigMap shows what survives in the save.
 */
using System;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class RoleTests
{
	// A new Facebook user (unique name) logged in through the FSM's Facebook login and Checkclient.
	static GameServer.Account FbOnline(string name = null)
	{
		Assert.True(TestGame.Boot());
		// The id is "5" plus the first 9 hex digits of a new GUID, so it has 10 characters and
		// differs on each call. The default name "N"+id is therefore never one an earlier test has
		// taken.
		string id = "5" + Guid.NewGuid().ToString("N").Substring(0, 9);
		return TestGame.FacebookLogin(id, name ?? "N" + id);
	}

	static PlayMakerHashTableProxy Hash(string path, string reference)
	{
		// Single throws unless exactly one proxy on the object carries that reference name, so a
		// missing or duplicated table fails here.
		return GameObject.Find(path).GetComponents<PlayMakerHashTableProxy>().Single(p => p.referenceName == reference);
	}

	static int Level(int roleId)
	{
		// Ids and levels are parallel lists, with a role's level at the same index as its id. An
		// id the player lacks gives IndexOf -1, and the list indexer then throws.
		return FunMacro.role.isRoleLevel[FunMacro.role.isRoleId.IndexOf(roleId)];
	}

	// The object the QQ plugin talks to (a scene singleton), awake and started.
	static GameObject QQData()
	{
		// The component is created only when no instance exists, so later tests reuse the one
		// already in the scene. The Step runs a frame so its Start has run before messages are
		// sent.
		if (MyQQData.current == null) new GameObject("MyQQData").AddComponent<MyQQData>();
		UnityPlayer.Step();
		return MyQQData.current.gameObject;
	}

	[Fact]
	public void L3_QQPluginDataFillsTheQQPlayerFriendsAndAvatars()
	{
		TestGame.NewWorld();
		string dir = Path.Combine(UnityPlayer.PersistentDataPath, "..", "qq");
		byte[] png = File.ReadAllBytes(Path.Combine(UnityPlayer.ResourcesPath, "Textures", "I001a.png"));
		// Byte 19 is the low byte of the big-endian width in the PNG header, so the width check
		// below can tell these files apart from any other texture.
		png[19] = 40;   // the avatars the QQ host serves are 40 pixels wide
		foreach (string open in new[] { "ME1", "F1", "F2" })
		{
			Directory.CreateDirectory(Path.Combine(dir, open));
			// Each open id gets its own folder holding a file named 100. The downloads for ME1, F1
			// and F2 are expected to read these files.
			File.WriteAllBytes(Path.Combine(dir, open, "100"), png);
		}
		// Avatar downloads under the plugin's base URL now read the local folder. The mapping is
		// removed in finally so later tests get the default.
		UnityPlayer.HostMap[MyQQData.QQ_Base_URL] = "file://" + dir + "/";
		try
		{
			GameObject go = QQData();
			Assert.Equal("Yes", TestGame.RunAction(new CheckQQAutoLogin()));
			Assert.Equal("Yes", TestGame.RunAction(new QQLogin()));
			// The QQ plugin answers the login with the player's data, then the friends.
			go.SendMessage("ShowMyJsonSt", "{\"nickName\":\"Qi\",\"accessToken\":\"qtok\",\"open_id\":\"ME1\",\"gender\":\"f\",\"picture\":\"p\"}");
			Assert.Equal("Qi", ValueSetting.MyQQ.nickName);
			Assert.Equal("qtok", ValueSetting.MyQQ.accessToken);
			Assert.Equal("ME1", ValueSetting.MyQQ.openId);
			go.SendMessage("ShowFriendJsonSt", "[{\"nickName\":\"Fa\",\"openId\":\"F1\",\"picture\":\"\"},{\"nickName\":\"Fb\",\"openId\":\"F2\",\"picture\":\"\"}]");
			// Downloads finish over later frames; F2 is the last friend sent, so the test waits
			// for its picture.
			Assert.True(UnityPlayer.RunUntil(delegate { return MyQQData.QQPic_Dict.ContainsKey("F2"); }, 2f));
			Assert.Equal(new[] { "F1", "F2" }, MyQQData.QQFriendList);
			Assert.Equal(new[] { "Fa", "Fb" }, MyQQData.QQFriendName);
			Assert.Equal(2, MyQQData.current.QQFriendNum);
			Assert.Equal(1, ValueSetting.LOGIN_QQ_FLAG);
			// All three pictures being 40 wide shows that each one was loaded from its own file.
			Assert.True(new[] { "ME1", "F1", "F2" }.All(o => MyQQData.QQPic_Dict[o].width == 40));

			// No friends: the list is emptied.
			go.SendMessage("ShowFriendJsonSt", "");
			// An empty string is accepted as a friend list and leaves no friends rather than the
			// two sent before.
			Assert.Empty(MyQQData.QQFriendList);
			Assert.Equal(0, MyQQData.current.QQFriendNum);

			// A friend whose picture fails to download gets no one else's picture.
			go.SendMessage("ShowFriendJsonSt", "[{\"nickName\":\"Fc\",\"openId\":\"F3\",\"picture\":\"\"}]");
			UnityPlayer.RunFor(0.5f);
			// F3 has no folder, so its download fails and the dictionary gets no entry for it.
			Assert.False(MyQQData.QQPic_Dict.ContainsKey("F3"));
		}
		finally
		{
			UnityPlayer.HostMap.Remove(MyQQData.QQ_Base_URL);
		}
	}

	[Fact]
	public void L3_QQBindingImportsTheQQFriendsWhoPlayButNotARemovedOne()
	{
		// Without this, the Broadcast further down would also reach handlers left by components of
		// previous worlds.
		Messenger.eventTable.Remove("GetQQFriend");   // listeners of earlier worlds' MyQQData
		GameServer.Account acc = FbOnline();
		GameServer.Account fa = TestGame.Server.AddAccount("qq" + acc.FBID, "pw", "Fa");
		// The friend's FBID is "Q" plus the user's FBID, the same string sent as its openId below,
		// so the server can match that QQ friend to a player. "QX" matches no account.
		fa.FBID = "Q" + acc.FBID;
		GameObject qq = QQData();
		qq.SendMessage("ShowMyJsonSt", "{\"nickName\":\"Qi\",\"accessToken\":\"qtok\",\"open_id\":\"ME1\",\"gender\":\"f\",\"picture\":\"p\"}");
		qq.SendMessage("ShowFriendJsonSt", "[{\"nickName\":\"Gone\",\"openId\":\"QX\",\"picture\":\"\"},{\"nickName\":\"Fa\",\"openId\":\"" + fa.FBID + "\",\"picture\":\"\"}]");
		// QX is written to the file of ids not to import, so Gone must be left out.
		readWrite.Instance.CreateFile<string>(Application.persistentDataPath, TALRIVIAProtocol.DontFBID_File, "QX");

		// Both flags are cleared so the waits and asserts below can only see what this binding
		// does.
		TALRIVIAProtocol.isResponse1505 = false;
		MyQQData.hasOnlyQQFriend = false;
		Assert.Equal("Yes", TestGame.RunAction(new Binding_QQ(), 3f));
		// The binding sets the login type number to 4.
		Assert.Equal(4, myLevelRecord.loginTypeNum);
		UnityPlayer.AdvanceTime(2.5f);
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.isResponse1505; }, 3f));
		// Only the friend who plays arrives: the server gets fa's id and not QX, adds fa as a
		// friend, and the client's friend list holds that one FBID.
		Assert.Equal(new[] { fa.FBID }, acc.PlatformFriends);
		Assert.Contains(fa.Id, acc.Friends);
		Assert.Equal(new[] { fa.FBID }, FriendsInfo.friendsDataList.Select(f => f.Friend_FBID));
		Assert.True(MyQQData.hasOnlyQQFriend);

		// Imported again with two removed ids: each friend is sent once, the removed one not, and the friend count stays.
		readWrite.Instance.CreateFile<string>(Application.persistentDataPath, TALRIVIAProtocol.DontFBID_File, "QY");
		TALRIVIAProtocol.isResponse1505 = false;
		Messenger.Broadcast("GetQQFriend");
		UnityPlayer.AdvanceTime(2.5f);
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.isResponse1505; }, 3f));
		Assert.Equal(new[] { fa.FBID }, acc.PlatformFriends);
		// QQFriendNum still counts both friends sent by the plugin, Gone included, even though
		// only one is imported.
		Assert.Equal(2, MyQQData.current.QQFriendNum);
	}

	[Fact]
	public void L8_NewAccountCreatesItsRoleWithTheFacebookNameAndATakenNameIsRefused()
	{
		GameServer.Account acc = FbOnline();
		string name = "N" + acc.FBID;
		// The wait needs both the server-side name and the BigMap status, because the role is
		// created asynchronously.
		Assert.True(UnityPlayer.RunUntil(delegate { return acc.Name == name && myLevelRecord.Current.nowStatus == myLevelRecord.GameStatus.BigMap; }, 2f));
		Assert.False(TALRIVIAProtocol.isNeedCreateRole);

		Assert.Equal(name, TALRIVIAProtocol.MyName);          // the player data came after the role
		Assert.Equal(name, TALRIVIAProtocol.Rank_Name_Dict[acc.Id]);

		// Another new Facebook user with the same name, at a start with his input: s 2-2 refuses it, no player data follows.
		Assert.True(TestGame.Boot());
		string id = "5" + Guid.NewGuid().ToString("N").Substring(0, 9);
		// The second user's login input is set before Restart so that the new start logs in with
		// it, under the name already taken.
		TestGame.FacebookInput(id, name);
		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.nowStatus == myLevelRecord.GameStatus.InvalidName; }, 2f));
		// The refused account stays on the server with an empty name.
		Assert.Equal("", TestGame.Server.Accounts.Single(a => a.FBID == id).Name);
		Assert.False(TALRIVIAProtocol.canPlayGame);
	}

	[Fact]
	public void L8_GuestSetsItsNickName()
	{
		Assert.True(TestGame.Boot());
		IsNeedCreateRole need = new IsNeedCreateRole();
		need.equalEvent = FsmEvent.GetFsmEvent("Yes");
		need.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		// A fresh guest has no nickname yet, so the check fires Yes.
		Assert.Equal("Yes", TestGame.RunAction(need));

		SetNickName set = new SetNickName();
		set.setNickName = new FsmString("nick") { Value = "Bo" };
		// SetNickName fires no event the test needs; the 0.1 seconds only let it finish.
		TestGame.RunAction(set, 0.1f);
		Assert.Equal("Bo", FunMacro.user.nickName);
		Assert.Equal("Yes", TestGame.RunAction(new CreateNickNameResult()));
		Assert.Equal("Bo", FsmVariables.GlobalVariables.GetFsmString("_UserName").Value);
		// Once a name is set, the same check fires Not.
		Assert.Equal("Not", TestGame.RunAction(need));

		// A second name is recorded on the device but does not replace the player's.
		set.setNickName.Value = "Cy";
		TestGame.RunAction(set, 0.1f);
		Assert.Equal("Bo", FunMacro.user.nickName);
		GetNickName get = new GetNickName();
		get.getNickName = new FsmString("got");
		TestGame.RunAction(get, 0.1f);
		Assert.Equal("Cy", get.getNickName.Value);
	}

	[Fact]
	public void L9_SelectedRoleAndCostumeAreSentAndSaved()
	{
		GameServer.Account acc = FbOnline();
		isAssignRole assigned = new isAssignRole();
		assigned.equalEvent = FsmEvent.GetFsmEvent("Yes");
		Assert.Equal("Yes", TestGame.RunAction(assigned));
		// A second run of the check fires no event within 0.3 seconds.
		Assert.Null(TestGame.RunAction(assigned, 0.3f));

		SelectRole role = new SelectRole();
		// Client number 3002 reaches the server as role 2, and show model 3202 as model 2, as the
		// wait below checks.
		role.mRoleNo = new FsmInt("no") { Value = 3002 };
		Assert.Equal("Yes", TestGame.RunAction(role));
		SelectRoleShowModel model = new SelectRoleShowModel();
		model.mShowModelNo = new FsmInt("no") { Value = 3202 };
		Assert.Equal("Yes", TestGame.RunAction(model));
		Assert.True(UnityPlayer.RunUntil(delegate { return acc.Role == 2 && acc.ShowModel == 2 && TALRIVIAProtocol.SERVER_FLAG == 2; }, 2f));
		Assert.Equal(3002, Hash("Table/Bag/C_Bag", "C_Bag").hashTable["NowRole"]);
		Assert.Equal(3202, Hash("Table/Bag/C_Bag", "C_Bag").hashTable["NowAdorn"]);

		// Started again as a guest: the choice is in the save; a new choice stays on the device.
		FB.InputFile = null;
		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal("2", FunMacro.user.useRoleId);
		Assert.Equal(3002, Hash("Table/Bag/C_Bag", "C_Bag").hashTable["NowRole"]);
		// Counts the requests with main 4 and sub 8 received so far. An equal count after the new
		// choice shows that a guest's choice is not sent.
		int sent = TestGame.Server.Received.Count(r => r.Main == 4 && r.Sub == 8);
		role.mRoleNo.Value = 3003;
		Assert.Equal("Yes", TestGame.RunAction(role));
		Assert.Equal("3", FunMacro.user.useRoleId);
		UnityPlayer.RunFor(0.3f);
		Assert.Equal(sent, TestGame.Server.Received.Count(r => r.Main == 4 && r.Sub == 8));
	}

	/// <summary>
	/// mRoleLv is left empty for the action to fill in. The returned string is the event fired.
	/// </summary>
	static string UpLevel(string clientNo, int price)
	{
		ServerCheckRoleUpLevel up = new ServerCheckRoleUpLevel();
		up.mRoleClientNo = new FsmString("no") { Value = clientNo };
		up.mRoleLv = new FsmInt("lv");
		up.mRoleUpLvPrice = new FsmInt("price") { Value = price };
		return TestGame.RunAction(up);
	}

	[Fact]
	public void L10_RoleUpgradeStopsAtLevelFiveAndSynthesisMergesTwoRoles()
	{
		Assert.True(TestGame.Boot());
		ValueSetting.PUMP = false;   // no draw before this upgrade
		Assert.Equal("Yes", TestGame.RunAction(new SetRoleUpLevelBasePrice()));
		PlayMakerArrayListProxy prices = GameObject.Find("Table/Bag/C_Bag").GetComponents<PlayMakerArrayListProxy>().Single(p => p.referenceName == "AddLevelPrice_S");
		// The price list is read from the table into the AddLevelPrice_S proxy in this order.
		Assert.Equal(new object[] { 100, 200, 300, 500 }, prices.arrayList.ToArray());   // BUpLvPrice row 1 (RoleUpLevelPrice)

		FunMacro.user.starGold = 1000;
		Assert.Equal("Yes", UpLevel("3001", 100));
		Assert.Equal(2, Level(1));
		// 1000 - 100 = 900 star gold, and role 1 goes from level 1 to 2.
		Assert.Equal(900, FunMacro.user.starGold);
		Assert.Equal(2, Hash("Table/Bag/RoleTable", "3001").hashTable["LV"]);
		for (int i = 0; i < 4; i++) UpLevel("3001", 10);
		// Four more upgrades would give 2 + 4 = 6, but the level stops at 5.
		Assert.Equal(5, Level(1));

		FunMacro.role.isRoleId.AddRange(new[] { 2, 3 });
		// Owns role 2 at level 5 and role 3 at level 3, added to the parallel lists at matching
		// indexes.
		FunMacro.role.isRoleLevel.AddRange(new[] { 5, 3 });
		RoleSynthesis merge = new RoleSynthesis();
		merge.mRoleNo = new FsmInt("no") { Value = 3004 };
		merge.mUseRole01 = new FsmInt("a") { Value = 3002 };
		merge.mUseRole02 = new FsmInt("b") { Value = 3003 };
		merge.mPrice = new FsmInt("price") { Value = 500 };
		int stars = FunMacro.user.starGold;
		Assert.Equal("Yes", TestGame.RunAction(merge));
		// Merging 3002 and 3003 into 3004 leaves role 4 at level 1 and drops both sources back to
		// level 1.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Level(4), Level(2), Level(3) });
		Assert.Equal(stars - 500, FunMacro.user.starGold);

		TestGame.Restart();
		Assert.True(TestGame.RunToBigMap());
		// The restart reads all four levels back from the save.
		Assert.Equal(new[] { 5, 1, 1, 1 }, new[] { Level(1), Level(2), Level(3), Level(4) });
	}

	static string Buy(int clientNo)
	{
		BuyItems buy = new BuyItems();
		buy.mClientNo = new FsmInt("no") { Value = clientNo };
		// mBunsPrice keeps FsmInt's default value 0.
		buy.mBunsPrice = new FsmInt("buns");
		return TestGame.RunAction(buy);
	}

	[Fact]
	public void L10_BuyingADrawTicketDrawsARoleShownBySetTurnRole()
	{
		Assert.True(TestGame.Boot());
		FunMacro.user.diamond = 100;
		FunMacro.user.starGold = 100;
		Assert.Equal("Yes", Buy(5001));
		// The ticket costs 10 diamonds, so 100 - 10 = 90.
		Assert.Equal(90, FunMacro.user.diamond);
		Assert.Equal(1, Level(2));   // the first draw of ticket 5001 gives role 2
		Assert.Equal("Yes", TestGame.RunAction(new CheckUpdateComplete()));
		PlayMakerHashTableProxy cBag = Hash("Table/Bag/C_Bag", "C_Bag");
		Assert.Equal(3002, cBag.hashTable["PumpRoleID"]);
		Assert.Equal(1, cBag.hashTable["PumpRoleLv"]);
		Assert.Equal("Yes", UpLevel("3002", 10));   // the draw did the level: no second one, no charge
		Assert.Equal(1, Level(2));
		Assert.Equal(100, FunMacro.user.starGold);
		// ToBoBoCoin pays nothing here because the ticket was used by the draw.
		Assert.Equal("Yes", TestGame.RunAction(new ToBoBoCoin()));
		Assert.Equal(90, FunMacro.user.diamond);

		// Role 2 at the cap: whatever is drawn, role 3 gets the level; then no role is left and tickets become coins.
		FunMacro.role.isRoleLevel[FunMacro.role.isRoleId.IndexOf(2)] = 5;
		FunMacro.role.isRoleId.Add(3);
		FunMacro.role.isRoleLevel.Add(4);
		FunMacro.user.item["5001"] = 2;
		Assert.Equal("Yes", Buy(5001));
		// Role 3 goes from level 4 to 5.
		Assert.Equal(5, Level(3));
		Assert.Equal(5, Level(2));
		UpLevel("3003", 10);
		Assert.Equal("Yes", TestGame.RunAction(new ToBoBoCoin()));
		// Diamonds were 90 - 10 = 80 after the purchase; the two tickets left become 10 each, so
		// 80 + 20 = 100.
		Assert.Equal(80 + 2 * 10, FunMacro.user.diamond);
		Assert.Equal(0, Convert.ToInt32(FunMacro.user.item["5001"]));
		Assert.NotNull(GameObject.Find("UI Root (2D)/Camera/Anchor/23Message(Clone)"));

		// A ticket bought with no role left draws none; ToBoBoCoin turns it into coins.
		FunMacro.user.item["5001"] = 1;
		Assert.Equal("Yes", Buy(5001));
		Assert.Equal("Yes", TestGame.RunAction(new ToBoBoCoin()));
		// 100 - 10 for the ticket, then + 10 when it becomes coins, gives 100.
		Assert.Equal(100, FunMacro.user.diamond);
	}
}
