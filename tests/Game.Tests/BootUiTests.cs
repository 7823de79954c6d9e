/*
 * UI and start-up tests build a world with a chosen screen size, or boot it, then check the
 * resolution detectors, the app settings, the tables published to PlayMaker proxies, message texts
 * and boxes, and fonts. Hash, Label, Anchor and Edition read proxies, label texts, the UI anchor
 * and the edition global by path. xUnit makes a new instance for each test and calls Dispose after
 * it. Dispose puts back the 1280x720 screen and the static flags these tests change, so later
 * tests start from the defaults.
 */
using System;
using System.Collections;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class BootUiTests : IDisposable
{
	public void Dispose()
	{
		UnityPlayer.ScreenWidth = 1280;
		UnityPlayer.ScreenHeight = 720;
		MessageBox.HIDE_BUTTON = false;
		myLevelRecord.loginTypeNum = 0;
		TALRIVIAProtocol.isConnectServer = false;
	}

	static PlayMakerHashTableProxy Hash(string path, string name)
	{
		return GameObject.Find(path).GetComponents<PlayMakerHashTableProxy>().First(p => p.referenceName == name);
	}

	static string Edition { get { return FsmVariables.GlobalVariables.GetFsmString("_Edition").Value; } }

	static Transform Anchor { get { return GameObject.Find("UI Root (2D)/Camera/Anchor").transform; } }

	static string Label(GameObject box, string path) { return box.transform.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// The screen size is set before NewWorld because the detectors' values are asserted straight
	/// after it, with no Step in between.
	/// </summary>
	static void World(int width, int height)
	{
		UnityPlayer.ScreenWidth = width;
		UnityPlayer.ScreenHeight = height;
		TestGame.NewWorld();
	}

	[Fact]
	public void B2_DetectorsMapTheScreenToAResolutionStyleAndScale()
	{
		// 480x800 maps to style 1 in both detectors, which also agree on a horizontal scale of
		// 1.33.
		World(480, 800);
		Assert.Equal(1, machineStyleDetective.myResolutionStyle);
		Assert.Equal(1.33f, machineStyleDetective.scaleRatioX);
		Assert.Equal(1.2f, machineStyleDetective.scaleRatioY);
		Assert.Equal(1, AndoridDetective.myResolutionStyle);
		Assert.Equal(1.33f, AndoridDetective.scaleRatio);

		World(1080, 1920);
		Assert.Equal(6, machineStyleDetective.myResolutionStyle);
		Assert.Equal(0.59f, machineStyleDetective.scaleRatioX);
		Assert.Equal(0.5f, machineStyleDetective.scaleRatioY);
		Assert.Equal(0.61f, AndoridDetective.scaleRatio);

		// 720x1280 has scales of its own but keeps the style it had.
		World(720, 1280);
		Assert.Equal(6, machineStyleDetective.myResolutionStyle);
		Assert.Equal(0.92f, machineStyleDetective.scaleRatioX);
		Assert.Equal(0.75f, machineStyleDetective.scaleRatioY);
		// AndoridDetective picks its own style 4 here, so the two detectors can disagree on the
		// same screen.
		Assert.Equal(4, AndoridDetective.myResolutionStyle);

		// Unlisted screens fall back to 1:1; AndoridDetective maps the screen again at Start.
		World(768, 1024);
		Assert.Equal(9, machineStyleDetective.myResolutionStyle);
		Assert.Equal(1f, machineStyleDetective.scaleRatioX);
		Assert.Equal(8, AndoridDetective.myResolutionStyle);
		Assert.Equal(1f, AndoridDetective.scaleRatio);
		// Only the width changes before the Step, and only AndoridDetective follows it. Its Start
		// runs on this world's first Step and maps 600x1024 to style 3 and scale 1.1, while
		// machineStyleDetective keeps style 9. Of the two PlayMakerGUI objects added, one is left
		// after that Step.
		UnityPlayer.ScreenWidth = 600;
		GameObject gui1 = new GameObject("GUI1"), gui2 = new GameObject("GUI2");
		gui1.AddComponent<PlayMakerGUI>();
		gui2.AddComponent<PlayMakerGUI>();
		UnityPlayer.Step();
		Assert.Equal(3, AndoridDetective.myResolutionStyle);
		Assert.Equal(1.1f, AndoridDetective.scaleRatio);
		Assert.Equal(9, machineStyleDetective.myResolutionStyle);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayMakerGUI>());

		// Copies of the detectors remove themselves.
		machineStyleDetective current = machineStyleDetective.current;
		GameObject copy = new GameObject("Copy");
		copy.AddComponent<machineStyleDetective>();
		UnityPlayer.Step();
		Assert.True(copy == null);
		Assert.Same(current, machineStyleDetective.current);
	}

	[Fact]
	public void B3_AppSettingsAtStartFollowTheInspectorAndTheDeviceLanguage()
	{
		TestGame.NewWorld();
		// One Step runs Start for the new world's behaviours, which stores APK_VERSION and sets
		// the record's flags.
		UnityPlayer.Step();
		Assert.Equal("1.0.0", PlayerPrefs.GetString("APK_VERSION"));
		Assert.Equal("_TW", Edition);
		Assert.True(myLevelRecord.TD_FLAG);
		Assert.False(myLevelRecord.LOCAL_FLAG);
		Assert.Equal(10001, myLevelRecord.appVer);
		Assert.NotNull(GameObject.Find("HOTween"));

		// A second record, as a scene load makes, removes itself in Awake and never starts.
		GameObject copy = new GameObject("myLevelRecord");
		// The player loop sees the destroy queued in Awake and skips Start for the copy, so its
		// ChinaVersion setting never changes appVer.
		copy.AddComponent<myLevelRecord>().App_Area_ID = myLevelRecord.App_Version.ChinaVersion;
		UnityPlayer.Step();
		Assert.True(copy == null);
		Assert.Equal(10001, myLevelRecord.appVer);

		MainScene.ApkVersion = "1.2.3";
		MainScene.RunLocal = true;
		MainScene.DeviceLanguage = "HK";
		TestGame.NewWorld();
		// App_Area_ID is changed after NewWorld but before the first Step, so Start reads it.
		// ChinaVersion with RunLocal and device language HK gives appVer 40001 and still the _TW
		// edition.
		myLevelRecord.Current.App_Area_ID = myLevelRecord.App_Version.ChinaVersion;
		UnityPlayer.Step();
		Assert.Equal("1.2.3", PlayerPrefs.GetString("APK_VERSION"));
		Assert.Equal("_TW", Edition);
		Assert.True(myLevelRecord.LOCAL_FLAG);
		Assert.Equal(40001, myLevelRecord.appVer);

		MainScene.DeviceLanguage = "JP";
		TestGame.NewWorld();
		// HongKongVersion on a JP device gives the _EN edition and appVer 1.
		myLevelRecord.Current.App_Area_ID = myLevelRecord.App_Version.HongKongVersion;
		UnityPlayer.Step();
		Assert.Equal("_EN", Edition);
		Assert.Equal(1, myLevelRecord.appVer);
	}

	[Fact]
	public void B6_TheBootPublishesTheTablesToTheUiProxies()
	{
		ValueSetting.MoneyConfig_INDEX = 0;
		Assert.True(TestGame.Boot());
		PlayMakerHashTableProxy blue = Hash("Table/Bag/RoleTable", "3002");
		Assert.Equal(0, blue.hashTable["LV"]);
		// Hashtable keys come in no set order, so they are sorted before comparing with 3201 and
		// 3202.
		Assert.Equal(new[] { "3201", "3202" }, Hash("Table/Bag/RoleTable", "AdornHave").hashTable.Keys.Cast<string>().OrderBy(k => k));
		Assert.Equal("1001", ((GameObject)Hash("Table/Bag/C_Bag", "Role").hashTable["3001"]).name);
		Assert.Equal("2002", ((GameObject)Hash("Table/Bag/C_Bag", "Adorn").hashTable["3202"]).name);
		PlayMakerHashTableProxy cBag = Hash("Table/Bag/C_Bag", "C_Bag");
		Assert.Equal(4, cBag.hashTable["OfOpenRole"]);
		Assert.Equal(2, cBag.hashTable["OfOpenAdorn"]);
		Assert.Equal(2, Hash("Table/Bag/C_Bag", "RoleLevel").hashTable["3004"]);
		Assert.Equal(80, Hash("Table/Bag/C_Bag", "AdornPrice_R").hashTable["3202"]);

		Assert.Equal(10, Hash("Table/Shop", "Price_G").hashTable["5001"]);
		Assert.Equal(5, Hash("Table/Shop", "Price_G").hashTable["4006"]);
		Assert.Equal(50, Hash("Table/Shop", "Price_S").hashTable["1001"]);
		Assert.Equal(1, Hash("Table/Rice", "Price_G").hashTable["AnimaNub"]);
		Assert.Equal(0, Hash("Table/Rice", "Price_G").hashTable["Anima_LvNub"]);
		Assert.Equal(10, Hash("Table/Rice", "Price_S").hashTable["X002"]);

		Assert.Equal("0.99", Hash("Table/Money", "BuyCoins").hashTable["1"]);
		Assert.Equal(330, Hash("Table/Money", "Exchange").hashTable["2"]);
		Assert.Equal(30, Hash("Table/Money", "FeedbackAdd").hashTable["2"]);
		Assert.Equal("HOT", Hash("Table/Money", "Slogan").hashTable["2"]);
		Assert.Equal("USD 9.99", Hash("Table/Money", "BuyCoinsString").hashTable["3"]);
		Assert.Equal("10", Hash("Table/Money", "BuyCoinsString").hashTable["40020"]);

		Hashtable social = Hash("Table/Login", "LoginSocial").hashTable;
		// Reading the four keys in a fixed order gives a comparable sequence, in which only _FB
		// and _QQ are true.
		Assert.Equal(new object[] { true, false, true, false }, new[] { "_FB", "_TWTR", "_QQ", "_WEIBO" }.Select(k => social[k]));

		// The first-purchase and new-player screens read the tables when they open.
		GameObject screen = new GameObject("Gifts");
		// Each of the three list proxies is seeded with "old". The asserts can then show that the
		// screens replace the lists' contents rather than adding to them.
		PlayMakerArrayListProxy[] lists = new[] { "RewardID", "RewardNub", "Other" }.Select(n =>
		{
			PlayMakerArrayListProxy p = screen.AddComponent<PlayMakerArrayListProxy>();
			p.referenceName = n;
			p.arrayList.Add("old");
			return p;
		}).ToArray();
		screen.AddComponent<SetFirstStore>();
		// SetFirstStore starts on this Step. It fills RewardID and RewardNub and leaves Other
		// empty.
		UnityPlayer.Step();
		Assert.Equal(new object[] { 5002, 1001 }, lists[0].arrayList.ToArray());
		Assert.Equal(new object[] { 1, 3 }, lists[1].arrayList.ToArray());
		Assert.Empty(lists[2].arrayList);

		// SetNewGift on the same object overwrites the lists on its first Step. With newGiftFlag
		// and UPDATE_NEW_GIFT set, a later Step empties RewardID.
		screen.AddComponent<SetNewGift>();
		UnityPlayer.Step();
		Assert.Equal(new object[] { 5001, 3002, 3201 }, lists[0].arrayList.ToArray());
		Assert.Equal(new object[] { 2, 1, 1 }, lists[1].arrayList.ToArray());
		FunMacro.user.newGiftFlag = true;
		TALRIVIAProtocol.UPDATE_NEW_GIFT = true;
		UnityPlayer.Step();
		Assert.Empty(lists[0].arrayList);
	}

	[Fact]
	public void B8_MessageTextFollowsTheUiLanguage()
	{
		Assert.True(TestGame.Boot());
		Assert.Equal("CH", PlayerPrefs.GetString("USE_LANG"));
		Assert.Equal("體力已恢復", FunctionExtension.GetStringMessage(1));

		// UI_Version CT loads the simplified-character messages, where the CH language set at boot
		// gave the traditional ones.
		FsmVariables.GlobalVariables.GetFsmString("UI_Version").Value = "CT";
		Assert.Equal("Yes", TestGame.RunAction(new LoadXmlMessage()));
		Assert.Equal("CT", LoadXmlMessage.Language);
		Assert.Equal("体力已恢复", FunctionExtension.GetStringMessage(1));

		FsmVariables.GlobalVariables.GetFsmString("UI_Version").Value = "EN";
		Assert.Equal("Yes", TestGame.RunAction(new LoadXmlMessage()));
		Assert.Equal("messageBaseInf_EN", ValueSetting.XML_MSG_FILE_NAME);
		Assert.Equal("EN", PlayerPrefs.GetString("USE_LANG"));
		Assert.Equal("Energy is full", FunctionExtension.GetStringMessage(1));
		// An id the message table does not hold gives an empty string.
		Assert.Equal("", FunctionExtension.GetStringMessage(9999));

		// From the local tables the message files come from Resources.
		ValueSetting.LOCAL_GAME_FLAG = true;
		FsmVariables.GlobalVariables.GetFsmString("UI_Version").Value = "CT";
		Assert.Equal("Yes", TestGame.RunAction(new LoadXmlMessage()));
		Assert.Equal("file/xml/messageBaseInf_CN", ValueSetting.XML_MSG_FILE_NAME);
		Assert.Equal("体力已恢复", FunctionExtension.GetStringMessage(1));
	}

	[Fact]
	public void B8_MessageBoxesHangUnderTheAnchorAndTheirButtonsAct()
	{
		Assert.True(TestGame.Boot());
		GameObject box = MessageBox.CreateMessageBox(30);
		Assert.Same(Anchor, box.transform.parent);
		Assert.Equal(100, box.GetComponent<UIPanel>().depth);
		Assert.Equal("購買成功，已獲得元寶。", Label(box, "L1"));
		Assert.False(CheckAppPause.SHOW_EXIT_BOX_FLAG);
		// The click queues the box's destroy, and the Step carries it out. After that the box
		// compares equal to null and the exit box flag is set again.
		box.transform.Find("B1").gameObject.SendMessage("OnClick");
		UnityPlayer.Step();
		Assert.True(box == null);
		Assert.True(CheckAppPause.SHOW_EXIT_BOX_FLAG);

		// HIDE_BUTTON hides B1 on the role box; Dispose puts it back to false for later tests.
		MessageBox.HIDE_BUTTON = true;
		GameObject pump = MessageBox.CreatePumpRoleMessageBox("Role 3002");
		UnityPlayer.Step();
		Assert.Equal("Role 3002", Label(pump, "L1"));
		Assert.Equal(-300f, pump.transform.localPosition.y);
		Assert.False(pump.transform.Find("B1").gameObject.activeSelf);

		GameObject quit = MessageBox.CreateMessageBox("Quit?", "YAndNBtnClick");
		quit.transform.Find("B1").gameObject.SendMessage("OnClick");
		Assert.True(UnityPlayer.QuitRequested);

		GameObject check = MessageBox.ShowCheckBoxMsg(1, 40f);
		Assert.Equal("體力已恢復", Label(check, "L1"));
		Assert.Equal(40f, check.transform.localPosition.y);

		MessageBox.CreateExchangeBox();
		// Single throws unless exactly one anchor child starts with 31Message, so a doubled box
		// fails here.
		GameObject exchange = Anchor.Cast<Transform>().Single(t => t.name.StartsWith("31Message")).gameObject;
		Assert.Equal(150, exchange.GetComponent<UIPanel>().depth);
		Assert.Equal(new[] { "確定要用元寶兌換星幣嗎？", "確定", "取消" }, new[] { "Message/L1", "Message/B1/L1", "Message/y/L1" }.Select(p => Label(exchange, p)));
		Assert.NotNull(exchange.transform.Find("Message/y").GetComponent<YAndNExchangeBtn>());

		GameObject ftp = MessageBox.CreateFTP_MessageBox();
		Assert.Same(Anchor, ftp.transform.parent);
		ftp.transform.Find("y").gameObject.SendMessage("OnClick");
		UnityPlayer.Step();
		Assert.True(ftp == null);
	}

	[Fact]
	public void B8_TheExitBoxAndTheInfoPanelButtons()
	{
		Assert.True(TestGame.Boot());
		// Escape is queued once the exit box may open and reaches the game on the following Step.
		Assert.True(UnityPlayer.RunUntil(delegate { return CheckAppPause.SHOW_EXIT_BOX_FLAG; }, 2f));
		UnityPlayer.PressKey(KeyCode.Escape);
		UnityPlayer.Step();
		GameObject exit = Anchor.Cast<Transform>().Single(t => t.name.StartsWith("27Message")).gameObject;
		// The y button removes only the inner Message and leaves the 27Message object under the
		// anchor. The second Escape makes a new box, found by requiring a Message child, and its
		// B1 asks to quit.
		exit.transform.Find("Message/y").gameObject.SendMessage("OnClick");
		UnityPlayer.Step();
		Assert.Null(exit.transform.Find("Message"));
		Assert.True(CheckAppPause.SHOW_EXIT_BOX_FLAG);
		Assert.False(UnityPlayer.QuitRequested);
		UnityPlayer.PressKey(KeyCode.Escape);
		UnityPlayer.Step();
		exit = Anchor.Cast<Transform>().Single(t => t.name.StartsWith("27Message") && t.Find("Message") != null).gameObject;
		exit.transform.Find("Message/B1").gameObject.SendMessage("OnClick");
		Assert.True(UnityPlayer.QuitRequested);

		GameObject quest = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("MessagePrefab/info/Quest"));
		quest.transform.Find("Title").gameObject.SendMessage("OnClick");
		// Each click on Title turns V half a turn. After two clicks the angle is taken mod 360,
		// since a full turn may read back as 360.
		Assert.Equal(180f, quest.transform.Find("V").eulerAngles.z);
		quest.transform.Find("Title").gameObject.SendMessage("OnClick");
		Assert.Equal(0f, quest.transform.Find("V").eulerAngles.z % 360f);

		GameObject panel = new GameObject("InfoPanel");
		GameObject close = new GameObject("Close");
		close.transform.parent = panel.transform;
		// The Close button's InfoBtnClick removes its parent panel once the next Step carries out
		// the destroy.
		close.AddComponent<InfoBtnClick>().SendMessage("OnClick");
		UnityPlayer.Step();
		Assert.True(panel == null);
	}

	[Fact]
	public void B9_UiTextsLanguageAndFonts()
	{
		Assert.True(TestGame.Boot());
		Assert.Equal("點擊畫面跳躍", Hash("Table/UI_Version/CH", "UT").hashTable["UT10100"]);
		Assert.Equal("Tap to jump", Hash("Table/UI_Version/EN", "UT").hashTable["UT10100"]);
		Assert.Equal("Start", Hash("Table/UI_Version/EN", "U1").hashTable["U1001"]);
		Assert.Equal("點擊畫面跳躍", ReadData.uitextarray_t[0].cn);
		Assert.Equal("確定", Hash("Table/UI_Version/CH", "U_Tem").hashTable["UTem001"]);
		Assert.Equal(7, GameObject.Find("Table/UI_Version/CH").GetComponents<PlayMakerHashTableProxy>().Length);

		// Without an answer for GetLanguage, the action gives null and DefaultID is 2. Once
		// AndroidAnswers returns EN for GetLanguage, DefaultID becomes 1.
		Assert.Null(TestGame.RunAction(new SetDefaultLang(), 0.1f));
		Assert.Equal(2, Hash("Table/UI_Version", "Language").hashTable["DefaultID"]);
		UnityPlayer.AndroidAnswers["GetLanguage"] = "EN";
		TestGame.RunAction(new SetDefaultLang(), 0.1f);
		Assert.Equal(1, Hash("Table/UI_Version", "Language").hashTable["DefaultID"]);

		Assert.Equal("Yes", TestGame.RunAction(new SetSysText()));
		Assert.Equal("補償禮物", ReadData.systemmessagearray[9].Message);
		// With login type 1, a server connection and the old array cleared, SetSysText builds the
		// system messages again. Entry 9 is then checked in English.
		myLevelRecord.loginTypeNum = 1;
		TALRIVIAProtocol.isConnectServer = true;
		ReadData.systemmessagearray = null;
		Assert.Equal("Yes", TestGame.RunAction(new SetSysText()));
		Assert.Equal("Compensation gift", ReadData.systemmessagearray[9].Message_en);

		GameObject version = new GameObject("Version");
		version.AddComponent<UILabel>().text = "Bobo";
		version.AddComponent<ShowVersion>();
		UnityPlayer.Step();
		// ShowVersion appends two spaces and "ver:" with the stored APK version to the label's own
		// text.
		Assert.Equal("Bobo  ver:1.0.0", version.GetComponent<UILabel>().text);

		UILabel label = new GameObject("FontLabel").AddComponent<UILabel>();
		UIFont tw = new GameObject("TW").AddComponent<UIFont>();
		tw.spriteName = "TW";
		UIFont en = new GameObject("EN").AddComponent<UIFont>();
		en.dynamicFont = new Font();
		en.dynamicFont.name = "EN";
		// The name is matched against the dynamic font's name and the bitmap font's sprite name.
		// EN picks the dynamic font and writes the name into the label; TW picks the bitmap font.
		SelectFont select = new SelectFont();
		select.MySelectFontName = "EN";
		select.uilabel = label;
		select.uifont = new[] { tw };
		select.uifontDynamic = new[] { en };
		Assert.Equal("FINISHED", TestGame.RunAction(select));
		Assert.Same(en, label.font);
		Assert.Equal("EN", label.text);
		select.MySelectFontName = "TW";
		Assert.Equal("FINISHED", TestGame.RunAction(select));
		Assert.Same(tw, label.font);

		// SetFontTexture starts on the next Step. After it, both the dynamic font and Resources
		// font/CT report the character 遊.
		new GameObject("Fonts").AddComponent<SetFontTexture>();
		UnityPlayer.Step();
		Assert.True(en.dynamicFont.HasCharacter('遊'));
		Assert.True(((Font)Resources.Load("font/CT")).HasCharacter('遊'));
	}
}
