using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using GameServer;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class FriendTests
{
	// The statics of the friend screens and their protocol, back to a fresh process's values.
	static readonly Type[] Fresh = { typeof(TALRIVIAProtocol), typeof(ValueSetting), typeof(FriendsInfo), typeof(showFriends), typeof(Load_Pic),
		typeof(YJoin), typeof(AJoin), typeof(SJoin_1), typeof(SJoin_2), typeof(MJoin), typeof(recommendFriendsList), typeof(requestInviteFriendList),
		typeof(queryPersonInfo), typeof(isAgreePromote), typeof(isAgreeSelectedToBeFriend), typeof(isAgreeToBeFriend), typeof(isDeleInvtieFriend),
		typeof(isDeleAllInvtied), typeof(InviteFBFriend), typeof(FriendsMail), typeof(limitedTime), typeof(GetScreenShots), typeof(FBLoginAction) };

	static string fbDir;
	static YJoin friends;
	static AJoin invites;
	static SJoin_1 promoted;
	static SJoin_2 searched;
	static MJoin gifts;
	static showFriends fbFriends;

	// Boot, then the friend screens of scene Main as the engine would load them, with their list proxies.
	static void Boot()
	{
		foreach (Type t in Fresh)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
			if (t.TypeInitializer == null) continue;   // the type initializer runs again
			DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
			init.GetILGenerator().Emit(OpCodes.Call, t.TypeInitializer);
			init.GetILGenerator().Emit(OpCodes.Ret);
			init.Invoke(null, null);
		}
		Assert.True(TestGame.Boot());
		TestGame.Server.ItemCount = ReadData.itemarray.Length;
		fbDir = Path.Combine(UnityPlayer.PersistentDataPath, "..", "fb");
		Directory.CreateDirectory(Path.Combine(fbDir, "graph"));
		UnityPlayer.HostMap["https://graph.facebook.com/"] = "file://" + Path.GetFullPath(Path.Combine(fbDir, "graph")) + "/";
		UnityPlayer.HostMap["https://fbcdn.example/"] = "file://" + Path.GetFullPath(fbDir) + "/";
		fbFriends = Panel<showFriends>("FbFriends");
		fbFriends.gameObject.AddComponent<Load_Pic>();
		friends = Panel<YJoin>("01YJoin");
		invites = Panel<AJoin>("03AJoin");
		promoted = Panel<SJoin_1>("05SJoin1");
		searched = Panel<SJoin_2>("05SJoin2");
		gifts = Panel<MJoin>("04MJoin");
		friends.PMAL_agreeBeFriendID = friends.PMAL_Del_applicationBeFriendID = invites.PMAL_FriendID;
		friends.PMAL_applicationBeFriendID = promoted.PMAL_OtherID;
		friends.gameObject.AddComponent<limitedTime>();
	}

	static T Panel<T>(string name) where T : Component
	{
		return TestGame.Proxied<T>(new GameObject(name));
	}

	static string NewId()
	{
		return "1" + Guid.NewGuid().ToString("N").Substring(0, 9);
	}

	// A player's server account as its client left it (its Facebook id gives the account name).
	static GameServer.Account Player(string name, string fbId = null)
	{
		return TestGame.Server.AddAccount((fbId ?? NewId()) + "@fb", "", name);
	}

	// The player signs in with Facebook as the game does (the FB stand-in's input, FBLoginAction, Checkclient), until his Facebook friends are imported.
	static GameServer.Account FbLogin(string id, string name, string appFriends = "", string invitable = "")
	{
		GameServer.Account me = TestGame.FacebookLogin(id, name, ",\"/me/friends\":{\"data\":[" + appFriends + "]},\"/me/invitable_friends?limit=150\":{\"data\":["
			+ invitable + "]},\"me/photos\":{\"id\":\"5\"}");
		UnityPlayer.RunFor(0.1f);
		Pass(1.5f);
		Assert.True(UnityPlayer.RunUntil(delegate { return showFriends.hasFinishYjoin; }, 2f));
		return me;
	}

	static string AppFriend(GameServer.Account a)
	{
		return "{\"id\":\"" + a.FBID + "\",\"name\":\"" + a.Name + "\"}";
	}

	// Runs one of the screens' waiting actions; returns the event it fired.
	static string Wait(FsmStateAction action, float seconds = 4f)
	{
		action.GetType().GetField("equalEvent").SetValue(action, FsmEvent.GetFsmEvent("Yes"));
		return TestGame.RunAction(action, seconds);
	}

	// Game time goes by, frame after frame (waits that follow one another elapse too).
	static void Pass(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.25f)
		{
			UnityPlayer.AdvanceTime(0.25f);
			UnityPlayer.Step();
		}
	}

	static void Click(Component c)
	{
		c.SendMessage("OnClick");
	}

	static T Button<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	static List<object> Items(PlayMakerArrayListProxy p)
	{
		return p.arrayList.Cast<object>().ToList();
	}

	// A second player's client on the server stand-in, in the game's frame format: the other side of a friendship.
	class Peer : IDisposable
	{
		readonly TcpClient tcp = new TcpClient("127.0.0.1", TestGame.Server.Port);
		readonly FrameDecoder dec = new FrameDecoder();
		readonly List<(byte Main, byte Sub, byte[] Payload)> got = new List<(byte, byte, byte[])>();
		public Peer(GameServer.Account a)
		{
			tcp.GetStream().ReadTimeout = 5000;
			Send(1, 1, new Packet().I32(0).I32(0).Str(a.AccountName).Str(a.Password).U8(1).U8(0).U8(0).Str(""));
			Wait(2, 3);
		}

		public void Send(byte main, byte sub, Packet p)
		{
			tcp.GetStream().Write(Frame.Encode(main, sub, p.ToArray()));
		}

		public void Wait(byte main, byte sub)
		{
			byte[] buf = new byte[65536];
			while (true)
			{
				int i = got.FindIndex(f => f.Main == main && f.Sub == sub);
				if (i >= 0)
				{
					got.RemoveAt(i);
					return;
				}
				got.AddRange(dec.Feed(buf, tcp.GetStream().Read(buf, 0, buf.Length)));
			}
		}

		public void Dispose()
		{
			tcp.Close();
		}
	}

	// Two players become friends through their clients: one applies (c 15-2), the other accepts (c 15-3).
	static void Befriend(GameServer.Account a, GameServer.Account b)
	{
		using (Peer pa = new Peer(a))
		using (Peer pb = new Peer(b))
		{
			pa.Send(15, 2, new Packet().U32(b.Id));
			pb.Wait(3, 0);
			pb.Send(15, 3, new Packet().U8(1).U32(a.Id));
			pb.Wait(15, 3);
		}
	}

	[Fact]
	public void F1_FacebookFriendsWhoPlayBecomeTheFriendList()
	{
		Boot();
		GameServer.Account bo = Player("Bo"), eve = Player("Eve");
		string id = NewId();
		// The player once removed Eve and someone else: Eve stays out of the import.
		string dontAdd = Player("Ann", id).Id + "DontFBID";
		readWrite.Instance.CreateFile<string>(Application.persistentDataPath, dontAdd, eve.FBID);
		readWrite.Instance.CreateFile<string>(Application.persistentDataPath, dontAdd, NewId());
		// Invitable friends with a one-letter name or a short picture address are read too.
		GameServer.Account me = FbLogin(id, "Ann", AppFriend(bo) + "," + AppFriend(eve), Invitable("Y", "0123456789")
			+ ",{\"id\":\"95\",\"name\":\"Sue\",\"picture\":{\"data\":{\"url\":\"https://fbcdn.example/s.png\"}}}");

		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Contains(bo.Id, me.Friends);
		Assert.DoesNotContain(eve.Id, me.Friends);
		Assert.Contains(bo.FBID, me.PlatformFriends);
		Assert.Equal(new object[] { bo.Id.ToString() }, Items(friends.PMAL_FriendID));
		Assert.Equal(new object[] { "Bo" }, Items(friends.PMAL_FriendName));
		Assert.Equal(new object[] { "離線.." }, Items(friends.PMAL_FriendStatus));
		Assert.Same(showFriends.dictPic[bo.FBID], friends.PMAL_FriendPhoto.arrayList[0]);
		Assert.Equal(new[] { "Sue", "Y" }, showFriends.dictNameNjoin.Values.OrderBy(n => n));

		// Scene Main loaded again: its copy of the screen goes, the first one stays.
		showFriends copy = Panel<showFriends>("FbFriends");
		UnityPlayer.Step();
		Assert.True(copy == null);
		Assert.True(fbFriends != null);
	}

	[Fact]
	public void F1_ALoginAfterALogoutImportsItsOwnFacebookFriends()
	{
		Boot();
		GameServer.Account bo = Player("Bo"), cy = Player("Cy");
		// Over a hundred Facebook friends who play (two of them on this server).
		string id = NewId(), fb = AppFriend(bo) + "," + AppFriend(cy) + string.Concat(Enumerable.Range(100, 99).Select(i => ",{\"id\":\"8" + i + "\",\"name\":\"N" + i + "\"}"));
		File.WriteAllBytes(Path.Combine(fbDir, new string('p', 69) + "0123456789.png"), new Texture2D(7, 5).EncodeToPNG());
		FbLogin(id, "Ann", fb, Invitable("Yo", "0123456789"));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Pass(2f);   // the login's last pictures come

		// The same player again: his friends, and the Facebook friends he may invite with their pictures.
		Assert.Equal("Yes", TestGame.RunAction(new Logout(), 2f));
		FbLogin(id, "Ann", fb, Invitable("Yo", "0123456789"));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Equal(2, friends.PMAL_FriendID.arrayList.Count);
		Assert.True(UnityPlayer.RunUntil(delegate { return showFriends.dictPicNjoin.Count == 1; }, 2f));
		Click(Button<requestInvitedRecord>());
		Assert.Equal(new object[] { "Yo" }, Items(fbFriends.PMAL_FriendName));
		Assert.Equal(7, ((Texture2D)fbFriends.PMAL_FriendPhoto.arrayList[0]).width);
		Assert.Same(fbFriends.PMAL_FriendPhoto.arrayList[0], showFriends.dictPicNjoin.Values.Single());

		// Another player with fewer Facebook friends: only his own become his friends.
		Assert.Equal("Yes", TestGame.RunAction(new Logout(), 2f));
		GameServer.Account dee = FbLogin(NewId(), "Dee", AppFriend(bo));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Equal(new[] { bo.Id }, dee.Friends);
	}

	[Fact]
	public void F5_DeletingAFriendEmptiesTheListAndKeepsHimFromTheImport()
	{
		Boot();
		GameServer.Account bo = Player("Bo");
		GameServer.Account me = FbLogin(NewId(), "Ann", AppFriend(bo));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));

		friends.PMAL_DeleteFriendID.arrayList.Add(bo.Id.ToString());
		Click(Button<deleFriends>());
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.DoesNotContain(bo.Id, me.Friends);
		Assert.DoesNotContain(me.Id, bo.Friends);
		Assert.Empty(friends.PMAL_FriendID.arrayList);
		Assert.Contains(bo.FBID, readWrite.Instance.LoadFile(Application.persistentDataPath, TALRIVIAProtocol.DontFBID_File).Cast<string>());

		// No friends: the list button still shows the (empty) list.
		Click(Button<requestFriendList>());
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Empty(friends.PMAL_FriendName.arrayList);
	}

	static List<string> Excluded()
	{
		return readWrite.Instance.LoadFile(Application.persistentDataPath, TALRIVIAProtocol.DontFBID_File).Cast<string>().ToList();
	}

	[Fact]
	public void F5_TwoDeletesInASessionAFriendWhoDeletesAndOneAddedAgain()
	{
		Boot();
		GameServer.Account bo = Player("Bo"), cy = Player("Cy"), dee = Player("Dee");
		GameServer.Account me = FbLogin(NewId(), "Ann", AppFriend(bo) + "," + AppFriend(cy) + "," + AppFriend(dee));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		foreach (GameServer.Account a in new[] { bo, cy })
		{
			friends.PMAL_sendPowerValue.arrayList.Add(a.Id.ToString());
			Click(Button<givePower>());
			Sent(a, me, 0x7530);
		}

		// Both deleted in one session: neither stays in the day's power list.
		foreach (GameServer.Account a in new[] { bo, cy })
		{
			friends.PMAL_DeleteFriendID.arrayList.Add(a.Id.ToString());
			Click(Button<deleFriends>());
			Assert.Equal("Yes", Wait(new loadingFinish1505()));
		}
		Assert.Null(readWrite.Instance.LoadFile(Application.persistentDataPath, me.Id + "_boolValue"));
		Assert.Equal(new[] { bo.FBID, cy.FBID }, Excluded());

		// Dee deletes the player: she is kept from the import too.
		using (Peer p = new Peer(dee)) p.Send(15, 4, new Packet().U8(0).U32(me.Id));
		Assert.True(UnityPlayer.RunUntil(delegate { return Excluded().Count == 3; }, 2f));
		Assert.Equal(dee.FBID, Excluded()[2]);

		// Bo applies again and is accepted: he leaves the exclusion file.
		using (Peer p = new Peer(bo)) p.Send(15, 2, new Packet().U32(me.Id));
		Assert.Equal("Yes", Wait(new loadingFinish1508()));
		OpenInvites();
		Decide("IconDecide", typeof(isAgreeSelectedToBeFriend));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Contains(bo.Id, me.Friends);
		Assert.True(UnityPlayer.RunUntil(delegate { return Excluded().Count == 2; }, 2f));
		Assert.Equal(new[] { cy.FBID, dee.FBID }, Excluded());
	}

	// The player searches; found tells which answer to wait for.
	static void Search(string text, bool found)
	{
		queryPersonInfo q = Button<queryPersonInfo>();
		q.friendID = q.gameObject.AddComponent<UIInput>();
		q.friendID.text = text;
		UnityPlayer.Step();
		Click(q);
		UnityPlayer.RunUntil(delegate { return found ? queryPersonInfo.isStart : TALRIVIAProtocol.besure; }, 2f);
		Pass(1.5f);
	}

	[Fact]
	public void F2_SearchByPlayerIdShowsThePlayerOrNothing()
	{
		Boot();
		GameServer.Account cy = Player("Cy");
		FbLogin(NewId(), "Ann");

		Search(cy.Id.ToString(), true);
		Assert.Equal("Yes", Wait(new loadingFinish1500()));
		Assert.Equal(new object[] { "Cy" }, Items(searched.PMAL_OtherName));
		Assert.Equal(new object[] { 3000 }, Items(searched.PMAL_OtherModel));
		Assert.Equal(new object[] { "離線.." }, Items(searched.PMAL_OtherOfflineStatus));
		Assert.Single(searched.PMAL_OtherPhoto.arrayList);

		// A miss: the search says so and the lists are emptied.
		Search("999999999", false);
		Assert.Equal("Yes", Wait(new isSearchSuccess()));
		Assert.Equal("Yes", Wait(new loadingFinish1500()));
		Assert.Empty(searched.PMAL_OtherName.arrayList);
		Assert.Empty(searched.PMAL_OtherModel.arrayList);
		Assert.Empty(searched.PMAL_OtherPhoto.arrayList);

		// After a miss, a player who exists is found again.
		Search(cy.Id.ToString(), true);
		Assert.Null(Wait(new isSearchSuccess(), 0.5f));
		Assert.Equal("Yes", Wait(new loadingFinish1500()));
		Assert.Equal(new object[] { "Cy" }, Items(searched.PMAL_OtherName));
	}

	[Fact]
	public void F3_RecommendedPlayersAndApplyingToOne()
	{
		Boot();
		Player("Dee");
		GameServer.Account me = FbLogin(NewId(), "Ann");

		Click(Button<recommendFriendsList>());
		Assert.True(UnityPlayer.RunUntil(delegate { return recommendFriendsList.isOk; }, 2f));
		Pass(2f);
		Assert.Equal("Yes", Wait(new loadingFinish1506()));
		List<uint> ids = Items(promoted.PMAL_OtherID).Select(o => uint.Parse((string)o)).ToList();
		Assert.InRange(ids.Count, 1, 3);
		Assert.Equal(ids.Count, promoted.PMAL_OtherName.arrayList.Count);
		Assert.Equal(ids.Count, promoted.PMAL_OtherPhoto.arrayList.Count);
		GameServer.Account first = TestGame.Server.Accounts.Single(a => a.Id == ids[0]);
		Assert.Equal(first.Name, promoted.PMAL_OtherName.arrayList[0]);

		Click(Button<isAgreePromote>());
		Assert.True(UnityPlayer.RunUntil(delegate { return first.Invites.Contains(me.Id); }, 2f));
	}

	// The invitation screen's buttons: a row's tick (IconDecide) or cross (IconClose), then the box's Confirm.
	static void Decide(string sprite, Type row)
	{
		GameObject pick = new GameObject("Pick");
		new GameObject("Base").transform.parent = pick.transform;
		pick.transform.Find("Base").gameObject.AddComponent<UISprite>().spriteName = sprite;
		pick.AddComponent(row);
		GameObject ok = new GameObject("OK");
		new GameObject("L1").transform.parent = ok.transform;
		ok.transform.Find("L1").gameObject.AddComponent<UILabel>().text = "Confirm";
		ok.AddComponent<isAgreeToBeFriend>();
		UnityPlayer.Step();
		pick.SendMessage("OnClick");
		ok.SendMessage("OnPress");
		Pass(1f);
	}

	static void OpenInvites()
	{
		Click(Button<requestInviteFriendList>());
		Pass(1.5f);
		Assert.Equal("Yes", Wait(new loadingFinish1508()));
	}

	[Fact]
	public void F4_InvitationsAreListedAcceptedAndRefused()
	{
		Boot();
		GameServer.Account cy = Player("Cy"), dee = Player("Dee");
		GameServer.Account me = FbLogin(NewId(), "Ann");
		OpenInvites();
		Assert.Empty(invites.PMAL_FriendID.arrayList);

		// Cy applies: the game hears of it and fetches the invitations; the player opens them.
		using (Peer p = new Peer(cy)) p.Send(15, 2, new Packet().U32(me.Id));
		Assert.Equal("Yes", Wait(new loadingFinish1508()));
		OpenInvites();
		Assert.Equal(new object[] { cy.Id.ToString() }, Items(invites.PMAL_FriendID));
		Assert.Equal(new object[] { "Cy" }, Items(invites.PMAL_FriendName));

		Decide("IconDecide", typeof(isAgreeSelectedToBeFriend));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Contains(cy.Id, me.Friends);
		Assert.Contains(cy.Id.ToString(), Items(friends.PMAL_FriendID));

		using (Peer p = new Peer(dee)) p.Send(15, 2, new Packet().U32(me.Id));
		Assert.Equal("Yes", Wait(new loadingFinish1508()));
		OpenInvites();
		Assert.Equal(new object[] { dee.Id.ToString() }, Items(invites.PMAL_FriendID));
		Decide("IconClose", typeof(isDeleInvtieFriend));
		Assert.True(UnityPlayer.RunUntil(delegate { return me.Invites.Count == 0; }, 2f));
		Assert.DoesNotContain(dee.Id, me.Friends);

		// No invitations left: the refused one leaves the screen.
		Click(Button<requestInviteFriendList>());
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.inviteFriendNum == 0; }, 2f));
		Pass(1.5f);
		Assert.Equal("Yes", Wait(new loadingFinish1508()));
		Assert.Empty(invites.PMAL_FriendID.arrayList);

		// An avatar download that ends with no invitations left posts the list (as Load_Pic does); Eve's invitation still fills it.
		Load_Pic.isLoadApplicationPhotoOk = true;
		NotificationsManager.Instance.PostNotification(fbFriends, "showInviteList");
		GameServer.Account eve = Player("Eve");
		using (Peer p = new Peer(eve)) p.Send(15, 2, new Packet().U32(me.Id));
		Assert.Equal("Yes", Wait(new loadingFinish1508()));
		Assert.Equal(new object[] { eve.Id.ToString() }, Items(invites.PMAL_FriendID));
	}

	static void Sent(GameServer.Account to, GameServer.Account from, int kind, int count = 1)
	{
		Pass(1.5f);
		Assert.True(UnityPlayer.RunUntil(delegate { return to.Mails.Count(m => m.From == from.Id && m.PropsId == kind) == count; }, 2f));
	}

	static List<object> ShowList()
	{
		Click(Button<requestFriendList>());
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		return Items(friends.PMAL_getPowerValue);
	}

	[Fact]
	public void F6_PowerOncePerDayAskingForPowerAndTicketsAndTheBag()
	{
		Boot();
		Assert.True(limitedTime.hasOpen);   // the first day on this device is open
		GameServer.Account bo = Player("Bo");
		string id = NewId();
		Player("Ann", id).Items = Enumerable.Range(0, TestGame.Server.ItemCount).Select(i => (uint)i * 10).ToArray();
		GameServer.Account me = FbLogin(id, "Ann", AppFriend(bo));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Equal(new object[] { false }, Items(friends.PMAL_getPowerValue));

		friends.PMAL_sendPowerValue.arrayList.Add(bo.Id.ToString());
		Click(Button<givePower>());
		Sent(bo, me, 0x7530);
		Assert.Equal(new object[] { true }, ShowList());
		Assert.Equal(new object[] { bo.Id.ToString() }, readWrite.Instance.LoadFile(Application.persistentDataPath, me.Id + "_boolValue").Cast<object>());
		int known = YJoin.playID_True.Count;
		Click(Button<saveGetPowerList>());
		Assert.Equal(known + 1, YJoin.playID_True.Count);

		friends.PMAL_requestPowerValueID.arrayList.Add(bo.Id.ToString());
		Click(Button<AskPower>());
		Sent(bo, me, 0xFFFF);
		friends.PMAL_requestTicketID.arrayList.Add(bo.Id.ToString());
		Click(Button<AskTicket>());
		Sent(bo, me, 0xFFFE);

		// The next day the lists start over; power goes again, from the rank screen.
		PlayerPrefs.SetString("today", "00");
		Assert.True(UnityPlayer.RunUntil(delegate { return readWrite.Instance.LoadFile(Application.persistentDataPath, me.Id + "_boolValue") == null; }, 2f));
		Assert.Equal(new object[] { false }, ShowList());
		friends.PMAL_sendPowerValue.arrayList.Add(bo.Id.ToString());
		Click(Button<afterRankgetPower>());
		Sent(bo, me, 0x7530, 2);
		Assert.Equal(new object[] { bo.Id.ToString() }, readWrite.Instance.LoadFile(Application.persistentDataPath, me.Id + "_boolValue").Cast<object>());

		// Bo asks for a ticket: after the rank screen's power, the give button gives it.
		using (Peer p = new Peer(bo)) p.Send(15, 9, new Packet().U8(0).U32(me.Id).U16(0xFFFE).U16(1));
		Assert.Equal("Yes", Wait(new loadingFinish1510()));
		Pick(0);
		friends.PMAL_sendTicketID.arrayList.Add(bo.Id.ToString());
		Click(Button<givePower>());
		Pass(1.5f);
		Assert.True(UnityPlayer.RunUntil(delegate { return bo.Tickets.ContainsKey(1) && bo.Tickets[1].Contains(me.Id); }, 2f));

		// The bag's items as the server sent them, on request; the order flag is taken once.
		GameObject bag = GameObject.Find("Table/Bag/A_Bag");
		readHashtable_Abag read = bag.AddComponent<readHashtable_Abag>();
		read.proxy = bag.GetComponent<PlayMakerHashTableProxy>();
		Click(Button<loadInitItem>());
		Click(Button<sendIfOrderItem>());
		UnityPlayer.Step();
		Assert.Equal(90, read.proxy.hashTable["1001"]);
		Assert.Equal(140, read.proxy.hashTable["1006"]);
		Assert.False(sendIfOrderItem.hasUpdateA);
	}

	// The mail screen's row: which friend mail the player tapped.
	static void Pick(int index)
	{
		GetFriendMessageIndex pick = new GetFriendMessageIndex();
		pick.mMessageIndex = new FsmInt("index");
		pick.mMessageIndex.Value = index;
		Assert.Equal("Yes", TestGame.RunAction(pick));
	}

	[Fact]
	public void F7_FriendGiftsInTheMailAreTakenAndTicketsGiven()
	{
		Boot();
		GameServer.Account bo = Player("Bo");
		string id = NewId();
		GameServer.Account me = Player("Ann", id);

		// Bo gave power before the player came: the mail is listed once, with Bo as its sender.
		using (Peer p = new Peer(bo)) p.Send(15, 9, new Packet().U8(0).U32(me.Id).U16(0x7530).U16(0));
		Assert.True(UnityPlayer.RunUntil(delegate { return me.Mails.Count == 1; }, 2f));
		FbLogin(id, "Ann", AppFriend(bo));
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		int energy = FunMacro.user.energy;
		Assert.Equal("Yes", Wait(new loadingFinish1510()));
		Assert.Equal(new object[] { bo.Id.ToString() }, Items(gifts.PMAL_FriendID));
		Assert.Equal(new object[] { "Bo" }, Items(gifts.PMAL_FriendName));
		Assert.Equal(new object[] { 0x7530 }, Items(gifts.PMAL_sendGoods));

		Pick(0);
		Assert.Equal("Yes", TestGame.RunAction(new FriendsMail()));
		Pass(2.5f);
		Assert.True(UnityPlayer.RunUntil(delegate { return me.Mails.Count == 0 && TALRIVIAProtocol.GET_MAIL_OBJECT_STATE == 1; }, 2f));
		isTakeMessageSuccess took = new isTakeMessageSuccess();
		took.equalEvent = FsmEvent.GetFsmEvent("Yes");
		took.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		took.message = new FsmString("message");
		Assert.Equal("Yes", TestGame.RunAction(took));
		Assert.Equal(energy + 1, FunMacro.user.energy);

		// Bo asks for a ticket of chapter 1; power given from the rank screen leaves the ask in the mail.
		using (Peer p = new Peer(bo)) p.Send(15, 9, new Packet().U8(0).U32(me.Id).U16(0xFFFE).U16(1));
		Assert.Equal("Yes", Wait(new loadingFinish1510()));
		Assert.Equal(new object[] { 0xFFFE }, Items(gifts.PMAL_sendGoods));
		friends.PMAL_sendPowerValue.arrayList.Add(bo.Id.ToString());
		Click(Button<afterRankgetPower>());
		Sent(bo, me, 0x7530);
		Assert.Single(me.Mails);

		// The player gives the ticket and the request leaves the mail.
		Pick(0);
		friends.PMAL_sendTicketID.arrayList.Add(bo.Id.ToString());
		Click(Button<givePower>());
		Pass(2f);
		Assert.True(UnityPlayer.RunUntil(delegate { return bo.Tickets.ContainsKey(1) && bo.Tickets[1].Contains(me.Id) && me.Mails.Count == 0; }, 2f));

		// Bo gives power again: power given from the rank screen leaves his gift in the mail.
		using (Peer p = new Peer(bo)) p.Send(15, 9, new Packet().U8(0).U32(me.Id).U16(0x7530).U16(0));
		Assert.Equal("Yes", Wait(new loadingFinish1510()));
		friends.PMAL_sendPowerValue.arrayList.Add(bo.Id.ToString());
		Click(Button<afterRankgetPower>());
		Sent(bo, me, 0x7530, 2);
		Assert.Single(me.Mails);
	}

	[Fact]
	public void F8_FriendAvatarsAreFetchedByFacebookId()
	{
		Boot();
		GameServer.Account bo = Player("Bo");
		string id = NewId();
		Befriend(Player("Ann", id), bo);
		Directory.CreateDirectory(Path.Combine(fbDir, "graph", bo.FBID));
		File.WriteAllBytes(Path.Combine(fbDir, "graph", bo.FBID, "picture?type=large"), new Texture2D(7, 5).EncodeToPNG());
		FbLogin(id, "Ann");

		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Texture2D pic = Load_Pic.myDict[bo.FBID];
		Assert.Equal(7, pic.width);
		Assert.Equal(5, pic.height);
		Assert.Same(pic, friends.PMAL_FriendPhoto.arrayList[0]);
		Assert.Equal(new object[] { bo.Id.ToString() }, Items(friends.PMAL_FriendID));

		// Logged out and in again: the list comes again, with the picture fetched anew.
		Assert.Equal("Yes", TestGame.RunAction(new Logout(), 2f));
		FbLogin(id, "Ann");
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.NotSame(pic, Load_Pic.myDict[bo.FBID]);
		Assert.Same(Load_Pic.myDict[bo.FBID], friends.PMAL_FriendPhoto.arrayList[0]);
	}

	[Fact]
	public void F8_ListsLoadingAtOnceEachGetTheirPicturesOrADefault()
	{
		Boot();
		string id = NewId();
		GameServer.Account me = Player("Ann", id), bo = Player("Bo");
		Player("Cy");
		GameServer.Account[] slow = { Player("Di"), Player("Ed"), Player("Flo"), Player("Gus") };
		foreach (GameServer.Account pal in slow.Concat(new[] { bo })) Befriend(me, pal);
		Directory.CreateDirectory(Path.Combine(fbDir, "graph", bo.FBID));
		File.WriteAllBytes(Path.Combine(fbDir, "graph", bo.FBID, "picture?type=large"), new Texture2D(7, 5).EncodeToPNG());
		// Four friends' pictures hang on a host that finally goes down without answering.
		TcpListener host = new TcpListener(IPAddress.Loopback, 0);
		host.Start();
		foreach (GameServer.Account pal in slow)
			UnityPlayer.HostMap["https://graph.facebook.com/" + pal.FBID] = "http://127.0.0.1:" + ((IPEndPoint)host.LocalEndpoint).Port + "/" + pal.FBID;
		FbLogin(id, "Ann");
		Assert.True(UnityPlayer.RunUntil(delegate { return Load_Pic.myDict.ContainsKey(bo.FBID); }, 3f));

		// The recommended players are asked for while those four are still coming.
		Click(Button<recommendFriendsList>());
		Assert.True(UnityPlayer.RunUntil(delegate { return recommendFriendsList.isOk; }, 2f));
		Pass(0.5f);
		host.Stop();
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Equal("Yes", Wait(new loadingFinish1506()));
		Assert.Equal(5, friends.PMAL_FriendPhoto.arrayList.Count);
		Assert.Same(Load_Pic.myDict[bo.FBID], friends.PMAL_FriendPhoto.arrayList[friends.PMAL_FriendID.arrayList.IndexOf(bo.Id.ToString())]);
		foreach (GameServer.Account pal in slow)
		{
			Assert.Contains(Load_Pic.myDict[pal.FBID].name, Resources.LoadAll("Textures").Select(t => t.name));
			UnityPlayer.HostMap.Remove("https://graph.facebook.com/" + pal.FBID);
		}
	}

	[Fact]
	public void F8_AfterBindingQQTheFriendsGetTheirQQPictureOrADefault()
	{
		Boot();
		string id = NewId();
		GameServer.Account me = Player("Ann", id), bo = Player("Bo"), di = Player("Di");
		Befriend(me, bo);
		Befriend(me, di);
		// Bo's QQ picture is there, Di's is not.
		string qq = Path.Combine(fbDir, "qq");
		Directory.CreateDirectory(Path.Combine(qq, bo.FBID));
		File.WriteAllBytes(Path.Combine(qq, bo.FBID, "100"), new Texture2D(7, 5).EncodeToPNG());
		UnityPlayer.HostMap[Load_Pic.QQ_Base_URL] = "file://" + qq + "/";
		FbLogin(id, "Ann");
		Assert.Equal("Yes", Wait(new loadingFinish1505()));

		Messenger.eventTable.Remove("GetQQFriend");   // listeners of earlier worlds' MyQQData
		if (MyQQData.current == null) new GameObject("MyQQData").AddComponent<MyQQData>();
		UnityPlayer.Step();
		MyQQData.current.SendMessage("ShowMyJsonSt", "{\"nickName\":\"Qi\",\"accessToken\":\"qtok\",\"open_id\":\"ME1\",\"gender\":\"f\",\"picture\":\"p\"}");
		MyQQData.current.SendMessage("ShowFriendJsonSt", "[{\"nickName\":\"Qa\",\"openId\":\"QA\",\"picture\":\"\"}]");
		MyQQData.hasOnlyQQFriend = false;   // an earlier world's
		Assert.Equal("Yes", TestGame.RunAction(new Binding_QQ(), 3f));
		Pass(1f);
		Assert.Equal("Yes", Wait(new loadingFinish1505()));
		Assert.Equal(7, MyQQData.QQPic_Dict[bo.FBID].width);
		Assert.Contains(MyQQData.QQPic_Dict[di.FBID].name, Resources.LoadAll("Textures").Select(t => t.name));
		UnityPlayer.HostMap.Remove(Load_Pic.QQ_Base_URL);
	}

	// An invitable Facebook friend; the game keys him by a part of his picture's address and his name.
	static string Invitable(string name, string key)
	{
		return "{\"id\":\"9" + key + "\",\"name\":\"" + name + "\",\"picture\":{\"data\":{\"url\":\"https://fbcdn.example/" + new string('p', 69) + key + ".png\"}}}";
	}

	[Fact]
	public void F9_InvitingFacebookFriendsCountsThemAndWaitsAWeek()
	{
		Boot();
		GameServer.Account me = FbLogin(NewId(), "Ann", "", Invitable("Eve", "E000000001") + "," + Invitable("Fay", "F000000002"));
		Click(Button<requestInvitedRecord>());
		Assert.Equal(new object[] { "E0000000014565", "F0000000024679" }, Items(fbFriends.PMAL_OtherFBID));
		Assert.Equal(new object[] { "Eve", "Fay" }, Items(fbFriends.PMAL_FriendName));

		int diamond = FunMacro.user.diamond, feeds = FB.Feeds.Count;
		fbFriends.PMAL_SendOtherFBID.arrayList.Add("E0000000014565");
		Click(Button<InviteFBFriend>());
		Assert.True(UnityPlayer.RunUntil(delegate { return PlayerPrefs.GetInt("SumInvited") == 1; }, 2f));
		Assert.True(me.InvitedFb.ContainsKey("E0000000014565"));
		Assert.Equal(diamond + 1, FunMacro.user.diamond);
		ShowSumofInvited sum = new ShowSumofInvited();
		sum.SumInvited = new FsmInt("sum");
		Assert.Equal("FINISHED", TestGame.RunAction(sum));
		Assert.Equal(1, sum.SumInvited.Value);
		Pass(8f);
		Assert.Equal(feeds + 1, FB.Feeds.Count);
		Assert.Equal("BoBo venture", FB.Feeds.Last()["linkName"]);
		Assert.Equal(1, fbFriends.PMHT_InviteNub.hashTable["InviteNub"]);

		// Eve was invited: for a week she is no longer offered.
		Click(Button<requestInvitedRecord>());
		Assert.True(UnityPlayer.RunUntil(delegate { return fbFriends.PMAL_OtherFBID.arrayList.Count == 1; }, 2f));
		Assert.Equal(new object[] { "Fay" }, Items(fbFriends.PMAL_FriendName));
	}

	// The player picks these invitable friends (by name) and sends the invitations.
	static void Invite(params string[] names)
	{
		fbFriends.PMAL_SendOtherFBID.arrayList.Clear();
		foreach (string n in names)
			fbFriends.PMAL_SendOtherFBID.arrayList.Add(fbFriends.PMAL_OtherFBID.arrayList[fbFriends.PMAL_FriendName.arrayList.IndexOf(n)]);
		Click(Button<InviteFBFriend>());
	}

	[Fact]
	public void F9_InvitationsSentTogetherAndAfterARefusal()
	{
		Boot();
		FbLogin(NewId(), "Ann", "", Invitable("Eve", "E000000001") + "," + Invitable("Fay", "F000000002") + ","
			+ Invitable("Gus", "G000000003") + "," + Invitable("Hal", "H000000004"));
		Click(Button<requestInvitedRecord>());
		string hal = (string)fbFriends.PMAL_OtherFBID.arrayList[fbFriends.PMAL_FriendName.arrayList.IndexOf("Hal")];

		// Two at once; the count shown waits for the answer that the first frame has not read yet.
		Invite("Eve", "Fay");
		TALRIVIASocket socket = MonoSingleton<TALRIVIASocket>.Inst;
		socket.enabled = false;
		ShowSumofInvited sum = new ShowSumofInvited();
		sum.SumInvited = new FsmInt("sum");
		TestGame.StartAction(new GameObject("Sum"), sum);
		UnityPlayer.Step();
		socket.enabled = true;
		Assert.True(UnityPlayer.RunUntil(delegate { return sum.SumInvited.Value == 2; }, 2f));
		Assert.Equal(new ushort[] { 1, 2 }, TALRIVIAProtocol.reInvitedIndex);

		// Eve again (refused for the week) with Gus, then Hal: each answer is kept at its place in the session's invitations.
		Invite("Eve", "Gus");
		Assert.True(UnityPlayer.RunUntil(delegate { return PlayerPrefs.GetInt("SumInvited") == 3; }, 2f));
		Invite("Hal");
		Assert.True(UnityPlayer.RunUntil(delegate { return PlayerPrefs.GetInt("SumInvited") == 4; }, 2f));
		Assert.Equal(hal, TALRIVIAProtocol.reInvitedFri_FBID[4]);
		Assert.True(TALRIVIAProtocol.canSucessInvited[4]);
	}

	[Fact]
	public void F9_SharingOnFacebookAndTheScreenshot()
	{
		Boot();
		FbLogin(NewId(), "Ann");
		int requests = FB.AppRequests.Count, photos = FB.ApiCalls.Count(c => c == "POST me/photos");

		ShareTofriend share = Button<ShareTofriend>();
		share.FriendSelectorMessage = "Come and play";
		Click(share);
		UnityPlayer.Step();
		Assert.Equal(requests + 1, FB.AppRequests.Count);
		Assert.Equal("Come and play", FB.AppRequests.Last()["message"]);
		Assert.StartsWith("成功回應", share.lastResponse);

		Click(Button<likeButton>());
		Assert.StartsWith("http://www.facebook.com/plugins/like.php?href=", UnityPlayer.OpenedUrls.Last());

		CopyPasteText copy = Button<CopyPasteText>();
		copy.uilabel = copy.gameObject.AddComponent<UILabel>();
		copy.uilabel.text = "1234";
		copy.myPaste = new GameObject("Paste").AddComponent<UILabel>();
		Click(copy);
		Assert.Equal("1234", copy.myPaste.text);
		Assert.Equal("1234", UnityPlayer.Clipboard);

		// The screenshot the player takes, shown by the FSM.
		Click(Button<GetScreenShots>());
		GetMyScreenShot shot = new GetMyScreenShot();
		shot.fsmTexture = new FsmTexture("shot");
		shot.fsmobj = new FsmGameObject("photo");
		shot.fsmobj.Value = new GameObject("Photo");
		UITexture photo = shot.fsmobj.Value.AddComponent<UITexture>();
		TestGame.RunAction(shot, 0.2f);
		Assert.Equal(1280, shot.fsmTexture.Value.width);
		Assert.Same(shot.fsmTexture.Value, photo.mainTexture);

		// Posting a part of the screen (given on the 640x960 layout) with the player's words; the victory and task screens' share buttons.
		List<string> log = new List<string>();
		UnityPlayer.Log = log.Add;
		PostScreenShot post = Button<PostScreenShot>();
		post.rect = new Rect(320, 480, 320, 480);
		post.uiinput = post.gameObject.AddComponent<UIInput>();
		post.uiinput.text = "Look";
		post.button01 = new GameObject("Button01");
		post.button01.SetActive(false);
		post.Panel02 = new GameObject("Panel02");
		Click(post);
		Pass(1f);
		Assert.Equal(photos + 1, FB.ApiCalls.Count(c => c == "POST me/photos"));
		Assert.True(post.button01.activeSelf);
		Assert.False(post.Panel02.activeSelf);

		GameObject victory = new GameObject("10Victory_A");
		ShareUploadFB upload = Button<ShareUploadFB>();
		upload.transform.parent = victory.transform;
		Click(upload);
		Pass(0.5f);
		Assert.Equal(photos + 2, FB.ApiCalls.Count(c => c == "POST me/photos"));
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == FunctionExtension.GetStringMessage(43));

		ShareUploadFB task = Button<ShareUploadFB>();
		task.transform.parent = new GameObject("13Task_A").transform;
		Click(task);
		Pass(0.5f);
		Assert.Equal(photos + 3, FB.ApiCalls.Count(c => c == "POST me/photos"));
		UnityPlayer.Log = Console.WriteLine;
		Assert.DoesNotContain(log, l => l.Contains("out of bounds"));   // each capture lies inside the screen
	}
}
