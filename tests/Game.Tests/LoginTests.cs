using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using GameServer;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class LoginTests
{
	// The server stand-in is up, then the boot as a guest.
	static void Boot()
	{
		Assert.NotNull(TestGame.Server);
		Assert.True(TestGame.Boot());
	}

	// The tester's Facebook input: the user, the token and the Graph answers (profile, picture, friends).
	static string FbUser(string name, string id = null)
	{
		id = id ?? "1" + Guid.NewGuid().ToString("N").Substring(0, 9);
		TestGame.FacebookInput(id, name, ",\"/" + id + "/picture\":\"me.png\",\"/me/friends\":{\"data\":[{\"id\":\"2001\",\"name\":\"Bo\"},{\"id\":\"2002\",\"name\":\"Cy\"}]}");
		return id;
	}

	// The FSM's Facebook login action, until it has the Facebook user.
	static void FbUserAction(string name)
	{
		FBLoginAction fb = new FBLoginAction();
		fb.userName = new FsmString("userName");
		fb.myPic = new FsmTexture("myPic");
		Assert.Equal("FINISHED", TestGame.RunAction(fb, 3f));
		Assert.Same(FBLoginAction.myOwnPic, fb.myPic.Value);   // it ends with this login's own picture (none when there is none)
		Assert.True(UnityPlayer.RunUntil(delegate { return fb.userName.Value == name; }, 2f));
	}

	const string Expired = "{\"error\":{\"message\":\"Session has expired\",\"code\":190}}";

	// The SDK's answer to a Graph request, handed to the game's callback.
	static void Answer(object target, string callback, FBResult result)
	{
		target.GetType().GetMethod(callback, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(target, new object[] { result });
	}

	// The FSM's Facebook login: FBLoginAction, then Checkclient; returns Checkclient's event.
	static string FbLogin(string name, out Checkclient check)
	{
		FbUserAction(name);
		check = new Checkclient();
		check.InputName = new GameObject("InputName").AddComponent<UILabel>();
		check.getAccountName = new FsmString("account");
		check.equalEvent = FsmEvent.GetFsmEvent("Yes");
		check.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		return TestGame.RunAction(check, 6f);
	}

	static GameServer.Account Account(string id)
	{
		return TestGame.Server.Accounts.Single(a => a.AccountName == id + "@fb");
	}

	[Fact]
	public void L2_FacebookLoginConnectsAndLogsInToTheGameServer()
	{
		Boot();
		string id = FbUser("Ann");
		Checkclient check;
		Assert.Equal("Yes", FbLogin("Ann", out check));

		GameServer.Account acc = Account(id);
		Assert.Equal(id, acc.FBID);
		Assert.True(TALRIVIAProtocol.isGameLoginSuccess);
		Assert.Equal(acc.Id, TALRIVIAProtocol.playerID);
		Assert.Equal(id + "@fb", PlayerPrefs.GetString("MyAccountName"));
		Assert.Equal(acc.Password, PlayerPrefs.GetString("MyPassword"));
		Assert.Equal(1, myLevelRecord.loginTypeNum);
		Assert.Equal("Ann", check.InputName.text);
		Assert.Equal("Ann", FunMacro.user.nickName);
		Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.EnterGame; }, 3f));
		Assert.True(TALRIVIAProtocol.canPlayGame);
	}

	[Fact]
	public void L2_FacebookComponentsLoadTheProfileFriendsAndPictures()
	{
		Boot();
		string id = FbUser("Ann");
		string dir = Path.GetDirectoryName(FB.InputFile);
		foreach (string friend in new[] { "2001", "2002" })
		{
			Directory.CreateDirectory(Path.Combine(dir, friend));
			File.Copy(Path.Combine(dir, "me.png"), Path.Combine(dir, friend, "picture?access_token=tok" + id), true);
		}
		UnityPlayer.HostMap["https://graph.facebook.com/"] = "file://" + dir + "/";
		try
		{
			// FbManage wakes holding the game's handler, which loads everything once Facebook is logged in.
			GameObject go = new GameObject("FB");
			go.SetActive(false);
			FbManage manage = go.AddComponent<FbManage>();
			manage.OnLoginGame = delegate { manage.Load_AllInfo(); };
			FBLogin demo = go.AddComponent<FBLogin>();
			demo.myName = go.AddComponent<UILabel>();
			demo.showMyPic = go.AddComponent<UITexture>();
			go.SetActive(true);
			Assert.True(UnityPlayer.RunUntil(delegate
			{
				return manage.FB_SelfInfo.Avatar != null && manage.FB_FriendInfo != null && manage.FB_FriendInfo.All(f => f.Avatar != null);
			}, 3f));
			Assert.Equal(id, manage.FB_SelfInfo.ID);
			Assert.Equal("Ann", manage.FB_SelfInfo.Name);
			Assert.Equal(new[] { "2001:Bo", "2002:Cy" }, manage.FB_FriendInfo.Select(f => f.ID + ":" + f.Name));

			Assert.Equal("FB login", demo.myName.text);
			go.SendMessage("OnClick");
			Assert.True(UnityPlayer.RunUntil(delegate { return demo.myName.text == "Ann" && demo.showMyPic.material.mainTexture != null; }, 3f));
			Assert.Equal(id, FBLogin.fbID);

			// The instance is the one that woke; with none left, one is made on an object of its own.
			Assert.Same(manage, FbManage.Instance);
			UnityEngine.Object.Destroy(go);
			UnityPlayer.Step();
			System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
			UnityPlayer.Log = log.Add;
			FbManage made = FbManage.Instance;   // it wakes without a handler and signs in
			made.FB_RefreshFriends();
			Assert.True(UnityPlayer.RunUntil(delegate { return made.FB_FriendInfo != null && made.FB_FriendInfo.All(f => f.Avatar != null); }, 3f));
			Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
			// Profile and friends requests that fail, without a body or with an error body, keep what was loaded.
			Answer(made, "GetSelfInfo_Callback", new FBResult(null, "timed out"));
			Answer(made, "GetAllFriendsInfo_Callback", new FBResult(null));
			Answer(made, "GetAllFriendsInfo_Callback", new FBResult(Expired, "400 Bad Request"));
			Assert.Equal(new[] { "2001:Bo", "2002:Cy" }, made.FB_FriendInfo.Select(f => f.ID + ":" + f.Name));
		}
		finally
		{
			UnityPlayer.Log = Console.WriteLine;
			UnityPlayer.HostMap.Remove("https://graph.facebook.com/");
		}
	}

	static int Logins()
	{
		return TestGame.Server.Received.Count(r => r.Main == 1 && r.Sub == 1);
	}

	[Fact]
	public void L2_FacebookLoginScreenEndsWithoutAPictureCancelledOrEnteredAgain()
	{
		// Facebook has no picture of the player: the login goes on all the same.
		Boot();
		string id = FbUser("Ann");
		File.Delete(Path.Combine(Path.GetDirectoryName(FB.InputFile), "me.png"));
		Checkclient check;
		Assert.Equal("Yes", FbLogin("Ann", out check));
		Assert.Equal(Account(id).Id, TALRIVIAProtocol.playerID);

		// The player cancels the Facebook login: the screen ends, nobody logs in.
		Boot();
		FbUser("Bo");
		string input = File.ReadAllText(FB.InputFile);
		File.WriteAllText(FB.InputFile, "{\"app_id\":\"77\"}");
		int logins = Logins();
		FBLoginAction fb = new FBLoginAction();
		fb.userName = new FsmString("userName");
		fb.myPic = new FsmTexture("myPic");
		Assert.Equal("FINISHED", TestGame.RunAction(fb, 3f));
		// A profile request without a body, or failed with an error body, logs nobody in.
		Answer(fb, "GetSelfInfo_Callback", new FBResult(null));
		Answer(fb, "GetSelfInfo_Callback", new FBResult(Expired, "400 Bad Request"));
		UnityPlayer.RunFor(1f);
		Assert.Equal(logins, Logins());
		Assert.False(TALRIVIAProtocol.isGameLoginSuccess);

		// The screen entered again: it ends with this login's picture.
		File.WriteAllText(FB.InputFile, input);
		Assert.Equal("FINISHED", TestGame.RunAction(fb, 3f));
		Assert.NotNull(fb.myPic.Value);
	}

	static GameServer.Account FbOnline(string name)
	{
		Boot();
		string id = FbUser(name);
		Checkclient check;
		Assert.Equal("Yes", FbLogin(name, out check));
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.canPlayGame; }, 3f));
		return Account(id);
	}

	// A guest with a server account: connected and logged in with the saved (empty) account.
	static GameServer.Account GuestOnline()
	{
		Boot();
		myLevelRecord.Current.ConnectGS();
		Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.Connected; }, 3f));
		myLevelRecord.Current.SendQuickLogin();
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.canPlayGame; }, 3f));
		return TestGame.Server.Accounts.Single(a => a.Id == TALRIVIAProtocol.playerID);
	}

	[Fact]
	public void L4_GateRedirectLogsInAgainOnTheNewAddress()
	{
		GameServer.Server other = new GameServer.Server(3168) { Bind = System.Net.IPAddress.Parse("127.0.0.2"), Log = delegate(string line) { } };
		other.Start();
		TestGame.Server.RedirectTo = "127.0.0.2";
		try
		{
			Boot();
			string id = FbUser("Ann");
			int logins = Logins();
			Checkclient check;
			Assert.Equal("Yes", FbLogin("Ann", out check));
			Assert.True(Account(id).Redirected);
			Assert.Equal(logins + 1, Logins());
			Assert.Equal("127.0.0.2", TALRIVIAProtocol.ToGS_IP);
			GameServer.Account moved = other.Accounts.Single(a => a.AccountName == id + "@fb");
			Assert.Equal(moved.Password, PlayerPrefs.GetString("MyPassword"));
			Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.EnterGame && other.IsOnline(moved.Id); }, 3f));
			Assert.False(TALRIVIAProtocol.isTransmitOtherGS);
		}
		finally
		{
			TestGame.Server.RedirectTo = null;
			other.Stop();
		}
	}

	static string Status(FsmStateAction a)
	{
		return TestGame.RunAction(a, 0.5f);
	}

	static isLoginSuccess LoginSuccess()
	{
		isLoginSuccess a = new isLoginSuccess();
		a.equalEvent = FsmEvent.GetFsmEvent("Yes");
		a.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		return a;
	}

	[Fact]
	public void L5_HeartbeatEchoWatchdogAndReconnectAfterAForcedDisconnect()
	{
		GameServer.Server server = TestGame.Server;
		GameServer.Account acc = FbOnline("Ann");
		server.HeartbeatSeconds = 0.2;
		try
		{
			int echoes = server.HeartbeatEchoes;
			Assert.True(UnityPlayer.RunUntil(delegate { return server.HeartbeatEchoes > echoes; }, 2f));
			Assert.True(machineStyleDetective.current.WaitT > 30);
			Assert.Equal("Yes", Status(new isNowConnected()));
			Assert.Equal("Yes", Status(LoginSuccess()));

			// The same account logs in from another phone: this session is ended.
			server.HeartbeatSeconds = 0;
			using (TcpClient phone = new TcpClient("127.0.0.1", server.Port))
				phone.GetStream().Write(Frame.Encode(1, 1, new Packet().I32(0).I32(0).Str(acc.AccountName).Str(acc.Password).U8(1).U8(0).U8(0).Str("").ToArray()));
			Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.forceDisconn; }, 2f));
			Assert.Equal("帳號有人使用", TALRIVIAProtocol.disconnInfo);

			// 40 s without a heartbeat: the watchdog drops the line, the game logs in again with the saved account.
			int logins = Logins();
			UnityPlayer.AdvanceTime(41);
			Assert.True(UnityPlayer.RunUntil(delegate { return !TALRIVIAProtocol.canPlayGame; }, 1f));
			Assert.Equal("Not", Status(new isNowConnected()));
			Assert.Equal("Not", Status(LoginSuccess()));
			Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.canPlayGame && server.IsOnline(acc.Id); }, 8f));
			Assert.Equal(logins + 1, Logins());
			Assert.Equal("Yes", Status(new isNowConnected()));
			Assert.Equal("Yes", Status(new hadPlayerID()));
			Assert.Equal(acc.Id, (uint)PlayerPrefs.GetInt("MyPlayID"));
			UnityPlayer.InternetReachable = false;
			Assert.Equal("Not", Status(new CheckNetWork()));
		}
		finally
		{
			server.HeartbeatSeconds = 20;
		}
	}

	[Fact]
	public void L5_ReloginWithAStalePasswordIsRefused()
	{
		GameServer.Account acc = FbOnline("Ann");
		acc.Password = "changed";
		TALRIVIASocket.Inst.DisConnect();
		Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.Failed; }, 8f));
		Assert.False(TALRIVIAProtocol.canPlayGame);
		Assert.False(myLevelRecord.isOnline);
		Assert.False(TestGame.Server.IsOnline(acc.Id));
	}

	[Fact]
	public void L6_GuestBindsToFacebookOnceAndTakesItsName()
	{
		GameServer.Account guest = GuestOnline();
		string id = FbUser("Ann");
		FbUserAction("Ann");
		Assert.Equal("Yes", TestGame.RunAction(new Binding_FB(), 3f));
		Assert.Equal(guest.Id, TALRIVIAProtocol.playerID);
		Assert.Contains("1:tok" + id, guest.Bound);
		Assert.Equal(1, myLevelRecord.loginTypeNum);
		Assert.True(PlayerPrefsX.GetBool("BindingPlatform"));
		Assert.True(UnityPlayer.RunUntil(delegate { return guest.Name == "Ann"; }, 2f));
		// The friend list after the binding, with no QQ data object in the scene.
		TALRIVIAProtocol.isResponse1505 = false;
		TALRIVIASocket.Inst.SendMsg(15, 5);
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.isResponse1505; }, 2f));

		// Another guest: that Facebook user is bound already; then another one binds.
		GameServer.Account other = GuestOnline();
		FbUser("Ann", id);
		FbUserAction("Ann");
		Assert.Equal("Not", TestGame.RunAction(new Binding_FB(), 3f));
		Assert.False(PlayerPrefsX.GetBool("BindingPlatform"));
		string id2 = FbUser("Bo");
		FbUserAction("Bo");
		Assert.Equal("Yes", TestGame.RunAction(new Binding_FB(), 3f));
		Assert.Contains("1:tok" + id2, other.Bound);
	}

	[Fact]
	public void L7_SwitchAccountAndLogoutCloseTheSession()
	{
		GameServer.Account acc = FbOnline("Ann");
		PlayerPrefs.SetString("USER_ID", "7");
		Assert.Equal("Yes", TestGame.RunAction(new SwitchAccount()));
		Assert.Equal("", PlayerPrefs.GetString("USER_ID"));
		Assert.True(MyQQData.RUN_FRIST_LOGIN);

		PlayMakerArrayListProxy reward = GameObject.Find("Table/Bag/J_Bag").GetComponent<PlayMakerArrayListProxy>();
		reward.arrayList.Add(1001);
		float start = Time.realtimeSinceStartup;
		Assert.Equal("Yes", TestGame.RunAction(new Logout(), 2f));
		Assert.True(Time.realtimeSinceStartup - start >= 0.5f);
		Assert.Empty(reward.arrayList);
		Assert.Equal(0, myLevelRecord.loginTypeNum);
		Assert.Equal("", PlayerPrefs.GetString("MyAccountName"));
		Assert.False(TALRIVIAProtocol.isGameLoginSuccess);
		Assert.False(TALRIVIAProtocol.canPlayGame);
		Assert.True(UnityPlayer.RunUntil(delegate { return !TestGame.Server.IsOnline(acc.Id); }, 2f));

		// The next Facebook login starts over.
		string id = FbUser("Bo");
		Checkclient check;
		Assert.Equal("Yes", FbLogin("Bo", out check));
		Assert.Equal(Account(id).Id, TALRIVIAProtocol.playerID);
	}
}
