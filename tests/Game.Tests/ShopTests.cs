/*
 * Runs the shop's PlayMaker actions against a booted guest game: item purchases with diamonds or
 * star gold, the star exchange dialog and store billing. It then reloads the local save to see
 * what was written. BootWithMoney resets the billing fake and the billing-support flag before
 * booting, and Dispose resets the fake again after each test, since xUnit creates and disposes one
 * instance per test. Buy and Pay wrap BuyItems and CallPrice and return the event fired. Shows
 * looks for a message's text among the labels under the UI anchor.
 */
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class ShopTests : System.IDisposable
{
	public void Dispose() { GoogleIAB.Reset(); }

	static FsmInt Global(string name) { return FsmVariables.GlobalVariables.GetFsmInt(name); }

	// The boot as a guest with money to spend; the billing plugin as a new process finds it.
	static void BootWithMoney(int diamond, int starGold)
	{
		GoogleIAB.Reset();
		// Clearing the flag means InitPrice has to detect billing again, which S2 tests assert.
		CashFunction.mIsBillingSupport = false;
		Assert.True(TestGame.Boot());
		FunMacro.user.diamond = diamond;
		FunMacro.user.starGold = starGold;
		Global("Level_Nub").Value = 105;
	}

	static string Buy(int clientNo, int bunsPrice = 0)
	{
		BuyItems buy = new BuyItems();
		buy.mClientNo = new FsmInt("ClientNo") { Value = clientNo };
		buy.mBunsPrice = new FsmInt("BunsPrice") { Value = bunsPrice };
		return TestGame.RunAction(buy);
	}

	static string Pay(string moneyNo)
	{
		CallPrice call = new CallPrice();
		call.ItemID = new FsmString("ItemID") { Value = moneyNo };
		return TestGame.RunAction(call);
	}

	static Transform Anchor { get { return GameObject.Find("UI Root (2D)").transform.Find("Camera/Anchor"); } }

	static bool Shows(int message)
	{
		// Only active labels count, because GetComponentsInChildren without an argument skips
		// inactive objects.
		string text = FunctionExtension.GetStringMessage(message);
		return Anchor.GetComponentsInChildren<UILabel>().Any(l => l.text == text);
	}

	static userData Saved()
	{
		// Reloads the save from disk into FunMacro.user, replacing the values held in memory.
		FunMacro.LoadLocalUserData();
		return FunMacro.user;
	}

	[Fact]
	public void S1_BuyItemsSpendsTheMoneyOfEachKindAndSaves()
	{
		BootWithMoney(200, 300);
		Assert.Equal(10, System.Convert.ToInt32(GameObject.Find("Table/Shop").GetComponents<PlayMakerHashTableProxy>()[0].hashTable["5001"]));
		// 200 - 10 = 190 diamonds, matching the shop table's price for 5001.
		Assert.Equal("Yes", Buy(5001));
		Assert.Equal(190, FunMacro.user.diamond);
		Assert.Equal("Yes", Buy(1001));
		// 1001 is paid in star gold: 300 - 50 = 250.
		Assert.Equal(250, FunMacro.user.starGold);
		Assert.Equal("Yes", Buy(9999));
		Assert.Equal(170, FunMacro.user.diamond);
		// 9999 costs 20 diamonds (190 to 170) and raises the energy limit to 10.
		Assert.Equal(10, Global("Anima_Limit").Value);
		Global("Anima_Nub").Value = 4;
		Assert.Equal("Yes", Buy(4003));
		Assert.Equal(170, FunMacro.user.diamond);
		// The first buy of 4003 costs nothing and fills energy up to the limit of 10.
		Assert.Equal(10, Global("Anima_Nub").Value);
		Global("Anima_Nub").Value = 4;
		Assert.Equal("Yes", Buy(4003));
		// A later buy of 4003 costs 6 diamonds: 170 to 164.
		Assert.Equal(164, FunMacro.user.diamond);
		Assert.Equal("Yes", Buy(4004, 20));
		// The buns price of 20 is taken from star gold: 250 to 230.
		Assert.Equal(230, FunMacro.user.starGold);
		Assert.Equal("Yes", Buy(4999));
		Assert.Equal(159, FunMacro.user.diamond);
		Assert.Equal("Yes", Buy(3201));
		// 4999 costs 5 (164 to 159) and 3201 costs 50 (159 to 109). 3201 also adds model 1, which
		// the check below finds in the saved roles.
		Assert.Equal(109, FunMacro.user.diamond);

		userData saved = Saved();
		Assert.Equal(109, saved.diamond);
		Assert.Equal(230, saved.starGold);
		Assert.Equal(10, saved.limitEnergy);
		Assert.True(saved.firstBuyEnergy);
		Assert.Contains(1, FunMacro.role.isModelId.Cast<object>().Select(System.Convert.ToInt32));
	}

	[Fact]
	public void S1_StarExchangeAsksFirstAndOnlyYesTradesDiamondsForStars()
	{
		BootWithMoney(25, 0);
		Assert.Equal("Yes", Buy(40020));
		Assert.Equal(25, FunMacro.user.diamond);
		Assert.True(Shows(91));
		// Clicking the button named y closes message 91 without any trade.
		Anchor.Find("31Message(Clone)/Message/y").gameObject.SendMessage("OnClick");
		UnityPlayer.Step();
		Assert.False(Shows(91));
		Assert.Equal(25, FunMacro.user.diamond);

		Assert.Equal("Yes", Buy(40021));
		Anchor.Find("31Message(Clone)/Message/B1").gameObject.SendMessage("OnClick");
		UnityPlayer.Step();
		// Clicking B1 trades 20 diamonds for 250 stars (25 to 5). Message 45 appears, and the new
		// star total is saved.
		Assert.Equal(5, FunMacro.user.diamond);
		Assert.Equal(250, FunMacro.user.starGold);
		Assert.True(Shows(45));
		Assert.Equal(250, Saved().starGold);
	}

	[Fact]
	public void S1_FullEnergyCapAndTooFewDiamondsBuyNothing()
	{
		BootWithMoney(100, 0);
		Global("Anima_Limit").Value = 20;
		// With the limit already at 20, 9999 fires Not and charges nothing.
		Assert.Equal("Not", Buy(9999));
		Assert.Equal(100, FunMacro.user.diamond);

		FunMacro.user.diamond = 9;
		Assert.Equal("Yes", Buy(40020));
		// With only 9 diamonds the action still fires Yes, but it shows message 90 instead of the
		// question 91, and both balances stay the same.
		Assert.True(Shows(90));
		Assert.False(Shows(91));
		Assert.Equal(9, FunMacro.user.diamond);
		Assert.Equal(0, FunMacro.user.starGold);
	}

	[Fact]
	public void S2_UnpaidPurchaseFailsAndCreditsNothing()
	{
		BootWithMoney(5, 0);
		GoogleIAB.Prices["coin_60"] = "30.00";
		string other = ReadData.moneychangearray[1].ShowPrice;
		Assert.Equal("Yes", TestGame.RunAction(new InitPrice()));
		// The store price "30.00" for coin_60 is shown as "30".
		Assert.True(UnityPlayer.RunUntil(delegate { return ReadData.moneychangearray[0].ShowPrice == "30"; }, 2f));
		Assert.Equal(other, ReadData.moneychangearray[1].ShowPrice);   // a product the store lacks keeps the table's price
		Assert.True(CashFunction.mIsBillingSupport);
		Assert.Equal("Yes", TestGame.RunAction(new QueryPrice()));

		// TestPaid is not set, so the payment fails: nothing is credited, no flag is set and
		// nothing stays owned.
		Assert.Equal("Yes", Pay("1"));
		Assert.Equal(5, FunMacro.user.diamond);
		Assert.False(FunMacro.user.pricFlag);
		Assert.Empty(GoogleIAB.Owned);
	}

	[Fact]
	public void S2_PaidPurchaseCreditsDiamondsGiftsAndTellsTheServer()
	{
		BootWithMoney(5, 0);
		GameServer.Server server = TestGame.Server;
		myLevelRecord.Current.ConnectGS();
		Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.Connected; }, 3f));
		// The client connects and logs in first so that the purchase report can reach the server.
		myLevelRecord.Current.SendQuickLogin();
		Assert.True(UnityPlayer.RunUntil(delegate { return myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.EnterGame; }, 3f));
		Assert.Equal("Yes", TestGame.RunAction(new InitPrice()));
		Assert.True(UnityPlayer.RunUntil(delegate { return CashFunction.mIsBillingSupport; }, 2f));
		GoogleIAB.TestPaid = true;
		int mails = FunMacro.mail.kind.Count;

		Assert.Equal("Yes", Pay("1"));
		// 5 + 60 = 65 diamonds. The first paid purchase sets pricFlag and adds two mails with id
		// 6.
		Assert.Equal(65, FunMacro.user.diamond);
		Assert.True(FunMacro.user.pricFlag);
		Assert.Equal(new[] { "6", "6" }, FunMacro.mail.messageId.Skip(mails));
		Assert.True(Shows(30));
		Assert.Equal(65, Saved().diamond);
		Assert.True(UnityPlayer.RunUntil(delegate { return server.Purchases.Any(p => p.Price == 99 && p.Points == 60 && p.Type == 2); }, 2f));

		Assert.Equal("Yes", Pay("2"));
		// Diamonds go from 65 to 425, and no new mail with id 6 is added.
		Assert.Equal(425, FunMacro.user.diamond);
		Assert.Equal(2, FunMacro.mail.messageId.Count(m => m == "6"));
		Assert.True(UnityPlayer.RunUntil(delegate { return server.Purchases.Any(p => p.Price == 499 && p.Points == 330); }, 2f));

		// Product 4 adds no diamonds; it sets newGiftFlag and leaves three mails with id 7. Owned
		// being empty shows each purchase was consumed.
		Assert.Equal("Yes", Pay("4"));
		Assert.Equal(425, FunMacro.user.diamond);
		Assert.True(FunMacro.user.newGiftFlag);
		Assert.Equal(3, FunMacro.mail.messageId.Count(m => m == "7"));
		Assert.True(Shows(81));
		Assert.Empty(GoogleIAB.Owned);
	}

	[Fact]
	public void S2_CheckAndResendFileLoadsTheOrdersLeftToResend()
	{
		TestGame.NewWorld();
		// The resend file holds one order, four lines in all.
		File.WriteAllLines(Path.Combine(UnityPlayer.PersistentDataPath, ValueSetting.CASH_RESEND), new[] { "1000", "2", "99", "60" });
		new GameObject("Shop").AddComponent<CheckAndResendFile>();
		// The step runs the new component's Start, which loads the lines into RESEND_CASH_DATA.
		UnityPlayer.Step();
		Assert.Equal(new object[] { "1000", "2", "99", "60" }, ValueSetting.RESEND_CASH_DATA.ToArray());
	}
}
