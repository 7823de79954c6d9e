/*
 * Each test runs the mail FSM actions through TestGame.RunAction and reads the columns they fill
 * in the E_SERVER list. The first test covers the local compensation mail: it is listed and taken,
 * its star gold is saved, and after a restart it is not listed again. The second test logs in with
 * Facebook and has the test server send mail. That mail is listed ahead of the compensation and is
 * taken from the server. A second take fails with a text for each result code, and the sender
 * index and serial tables are filled for a list of two mails.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// T5: the mailbox (local awards, compensation, the server's mail) and taking its items.
public class MailTests
{
	/// <summary>
	/// Boxes each value of the named column as an object, so it compares equal to object[] literals
	/// such as { 4002 } whatever element type the list holds.
	/// </summary>
	static object[] Listed(string name)
	{
		return TaskTests.List(ValueSetting.E_SERVER, name).Cast<object>().ToArray();
	}

	[Fact]
	public void T5_ShowMailListsTheCompensationOnceAndReceiveMailAppliesIt()
	{
		Assert.True(TestGame.Boot());
		Assert.Equal("Yes", TestGame.RunAction(new SetSysText()));
		Assert.Equal("Yes", TestGame.RunAction(new ShowMail()));
		// Message 60 appears among the open boxes only while the compensation is listed; the
		// second check of the test expects it gone.
		Assert.Contains(FunctionExtension.GetStringMessage(60), TaskTests.Boxes());
		Assert.Equal(new object[] { 4002 }, Listed("CardID"));
		Assert.Equal(new object[] { 100 }, Listed("Number"));
		Assert.Equal(new object[] { "補償禮物\n星幣" }, Listed("Message"));

		ReceiveMail take = new ReceiveMail();
		take.mMailNo = 0;
		Assert.Equal("Yes", TestGame.RunAction(take));
		Assert.Equal(100, FunMacro.user.starGold);
		// Reloading the local user data shows that the 100 star gold was saved and not just held
		// in memory, and that the award list was emptied.
		FunMacro.LoadLocalUserData();
		Assert.Equal(100, FunMacro.user.starGold);
		Assert.Empty(FunMacro.mail.award);

		TestGame.Restart();                                   // the next start: the one-time compensation is not given again
		Assert.True(TestGame.RunToBigMap());
		Assert.Equal("Yes", TestGame.RunAction(new SetSysText()));
		Assert.Equal("Yes", TestGame.RunAction(new ShowMail()));
		Assert.Empty(Listed("CardID"));
		Assert.DoesNotContain(FunctionExtension.GetStringMessage(60), TaskTests.Boxes());
	}

	static string Take(string expected)
	{
		// Take runs the check action and asserts the event it picks, then returns the message it
		// wrote, so each caller checks the branch and the text together.
		isTakeMessageSuccess check = new isTakeMessageSuccess();
		check.equalEvent = FsmEvent.GetFsmEvent("Yes");
		check.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		check.message = new FsmString("message");
		Assert.Equal(expected, TestGame.RunAction(check));
		return check.message.Value;
	}

	[Fact]
	public void T5_ServerMailIsListedAndTakenFromTheServer()
	{
		GameServer.Account acc = TaskTests.FbLogin();
		// The count is taken first so the wait only passes on an award that arrives after
		// SendMail, not on one already there.
		int before = ValueSetting.GET_MAIL_AWARD_DATA.award.Count;
		TestGame.Server.SendMail(acc.Id, 1, 7, 1, 8);
		Assert.True(UnityPlayer.RunUntil(delegate { return ValueSetting.GET_MAIL_AWARD_DATA.award.Count > before; }, 3f));
		Assert.Equal("Yes", TestGame.RunAction(new SetSysText()));
		Assert.Equal("Yes", TestGame.RunAction(new ShowMail()));
		Assert.Equal(new object[] { 5002, 4002 }, Listed("CardID"));            // the server's mail, then the compensation
		Assert.Equal("活動獎勵\n高級扭蛋券", Listed("Message")[0]);

		// The flag is cleared first, so the "Yes" read by Take can only come from this
		// ReceiveAllMail.
		TALRIVIAProtocol.isSuccessTakeMessage = false;
		Assert.Equal("Yes", TestGame.RunAction(new ReceiveAllMail(), 3f));
		Assert.Empty(acc.Mails);
		Assert.Equal("領取訊息成功", Take("Yes"));

		TALRIVIASocket.Inst.Push((ushort)0);                  // taken again, as YJoin asks: the server has it no more
		TALRIVIASocket.Inst.Push(1u);
		TALRIVIASocket.Inst.SendMsg(15, 11);
		Assert.True(UnityPlayer.RunUntil(delegate { return !TALRIVIAProtocol.isSuccessTakeMessage; }, 3f));
		Assert.Equal("領取失敗", Take("Not"));
		// Setting messageResult directly shows that each failure code picks its own text without a
		// round trip to the server.
		TALRIVIAProtocol.messageResult = 2;
		Assert.Equal("領取失敗(身上空間不足)", Take("Not"));
		TALRIVIAProtocol.messageResult = 3;
		Assert.Equal("今日領取己達上限", Take("Not"));

		// A list of two mails: the index and serial number of each sender are kept.
		GameServer.Account bea = TestGame.Server.AddAccount("b" + acc.Id + "@fb", "", "Bea");
		acc.Mails.Add(new GameServer.Mail { Sn = 901, From = bea.Id, PropsId = 30000, Number = 101, Date = System.DateTime.Now });
		// The dictionary is cleared so that the wait on key 0 sees entries from this answer alone.
		TALRIVIAProtocol.MJidx_Dict.Clear();
		TestGame.Server.SendMail(acc.Id, 1, 7, 1, 8);
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.MJidx_Dict.ContainsKey(0); }, 3f));
		Assert.Equal(2, TALRIVIAProtocol.MJidx_Dict.Count);
		// Keys are sender ids: Bea's mail is at index 0 with serial 901, and key 0, which belongs
		// to the mail from SendMail, is at index 1.
		Assert.Equal(0, TALRIVIAProtocol.MJidx_Dict[bea.Id]);
		Assert.Equal(901u, TALRIVIAProtocol.MJSN_Dict[bea.Id]);
		Assert.Equal(1, TALRIVIAProtocol.MJidx_Dict[0]);
	}
}
