/*
 * Builds, before any frame runs, the object tree and global PlayMaker variables that the game's
 * actions look up by path and reference name, then wires a boot FSM made of the game's own
 * actions. Build first points UnityPlayer's resource folders and host map at folders under the
 * root that FindRoot finds, then resets the player and recreates the globals. It then adds the
 * Table, UI Root (2D), Managers and GameManager roots, all inactive, and activates them only once
 * the whole tree exists. The boot FSM runs from PCRunLocal through Version or LocalGame,
 * LoadXmlMessage, optionally FBLoginAction and then Checkclient, and stops in BigMap, which
 * AtBigMap checks.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using HutongGames.PlayMaker;
using UnityEngine;

// Builds, in code, the objects that scene "Main" holds and the jobs look up, as the engine would load them.
public static class MainScene
{
	// Settings of a run: set before Build; each Build uses them once and puts the defaults back.
	public static string ApkVersion;               // SetPlayerMakerVersionInfo.ApkVersion (default "1.0.0")
	public static string PatchUrl;                 // where "http://patch.example/bado/file/" points (default: file://<repo>/stubs/patch/)
	public static bool RunLocal;                   // myLevelRecord.RunLocal: boot from the local tables without the version check
	public static bool LocalTestMode;              // LocalTest.mLocalTest
	public static string DeviceLanguage;           // what the Android activity answers to GetLanguage (default "TW")
	public static string UiLanguage;               // the global UI_Version (default "CH")

	/// <summary>
	/// Runs before any member is first used, so a caller that never sets a setting still gets the
	/// default values noted beside each field.
	/// </summary>
	static MainScene() { Defaults(); }

	static void Defaults()
	{
		ApkVersion = "1.0.0";
		PatchUrl = null;
		RunLocal = false;
		LocalTestMode = false;
		DeviceLanguage = "TW";
		UiLanguage = "CH";
	}

	public static GameObject Boot;                 // owner of the boot FSM
	public static PlayMakerFSM BootFsm;

	/// <summary>
	/// Runs the directory search again on every read; nothing is cached.
	/// </summary>
	public static string RepoRoot { get { return FindRoot(); } }

	/// <summary>
	/// Tries three starting folders in turn: the app base directory, the current directory, and the
	/// folder of this source file, which CallerFilePath fills in at the call site. From each it
	/// walks up through the parent folders and returns the first one that holds Game.sln.
	/// </summary>
	static string FindRoot([CallerFilePath] string source = "")
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory, Path.GetDirectoryName(source) })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
		// When no Game.sln sits above any of the starts, the current directory serves as the root,
		// so Resources and StreamingAssets are looked for beneath it.
		return Environment.CurrentDirectory;
	}

	public static void Build()
	{
		string root = FindRoot();
		UnityPlayer.ResourcesPath = Path.Combine(root, "Resources");
		UnityPlayer.StreamingAssetsPath = Path.Combine(root, "StreamingAssets");
		// A null PatchUrl maps the patch prefix to a file URL for stubs/patch under the root. The
		// trailing slash keeps the mapped prefix whole when file names are appended to it.
		UnityPlayer.HostMap["http://patch.example/bado/file/"] = PatchUrl ?? "file://" + Path.Combine(root, "stubs", "patch") + "/";
		// NRMS's map hosts -> the map server stand-in.
		foreach (string host in new[] { "http://bdyupd.patch-cn.example/bdyftp//Android/", "http://203.0.113.58/bdyftp//Android/", "http://badopatch.publisher.example/bado//Android/", "http://badopatch.publisher.example/bado/Android/", "http://203.0.113.153:8080/Bado/4.3/Android/" })
			UnityPlayer.HostMap[host] = "file://" + Path.Combine(root, "stubs", "patch", "maps", "Android") + "/";
		UnityPlayer.AndroidAnswers["GetLanguage"] = DeviceLanguage;
		// Called only after the paths, host map and Android answers are filled, and before Globals
		// and the first object are made.
		UnityPlayer.Reset();
		// The globals must exist before any action or component binds to them by name, and that
		// binding can first happen when the roots are activated at the end.
		Globals();

		// Table: the bags the game's code fills and reads.
		GameObject table = Root("Table");
		GameObject bag = Child(table, "Bag");
		GameObject a = Child(bag, "A_Bag");
		// Proxies are told apart only by referenceName, so one object can carry several of them,
		// as C_Bag does below with six hash tables and one list.
		Hash(a, "A_Bag");
		GameObject b = Child(bag, "B_Bag");
		Hash(b, "ServerReward");
		List(b, "B_Bag");
		GameObject c = Child(bag, "C_Bag");
		PlayMakerHashTableProxy cBag = Hash(c, "C_Bag");
		Hash(c, "ToyTicket");
		Hash(c, "Role");
		Hash(c, "Adorn");
		Hash(c, "RoleLevel");
		PlayMakerHashTableProxy adornPrice = Hash(c, "AdornPrice_R");
		List(c, "AddLevelPrice_S");
		c.AddComponent<SettRoleModelAndRank>();
		c.AddComponent<SetTurnRole>();
		// SetShowModelPrice is handed its two tables as fields instead of finding them by name;
		// cBag and adornPrice are the proxies added just above on the same object.
		SetShowModelPrice showModelPrice = c.AddComponent<SetShowModelPrice>();
		showModelPrice.mC_Bag = cBag;
		showModelPrice.mAdornPrice_R = adornPrice;
		GameObject f = Child(bag, "F_Bag");
		Hash(f, "ID_Value");
		List(f, "F_Number");
		List(f, "ID_Number");
		GameObject g = Child(bag, "G_Bag");
		// Lists adds one list proxy per name to the same object, in the order given.
		Lists(g, "ActID", "Type", "CutAnimaNub", "GoLevelNub", "Rank", "RewardID", "RewardNub", "Name", "Explain", "TimeInfo", "LimitLevelNub", "PlayNub", "OffOn", "CarryOut", "ReceiveOut");
		GameObject h = Child(bag, "H_Bag");
		Lists(h, "TimeInfo", "RewardID", "RewardNub", "CheckReceive", "TodayCollection");
		Hash(h, "EverDayReward");
		h.AddComponent<SetLoginAward>();
		GameObject i = Child(bag, "I_Bag");
		Lists(i, "RewardID", "RewardNub");
		GameObject j = Child(bag, "J_Bag");
		Lists(j, "RewardID", "RewardNub");
		GameObject k = Child(bag, "K_Bag");
		Lists(k, "ActID", "Name", "Explain", "RewardID", "RewardNub", "TitleName", "TitleNub", "CarryOut", "ReceiveOut");
		GameObject ut = Child(bag, "UT_Bag");
		Hash(ut, "UT_Value");
		GameObject roleTable = Child(bag, "RoleTable");
		roleTable.AddComponent<SetRoleData>();
		// E_Server sits one level deeper, so its path is Table/Bag/E_Bag/E_Server.
		GameObject eServer = Child(Child(bag, "E_Bag"), "E_Server");
		Lists(eServer, "CardID", "Number", "Message");

		GameObject shop = Child(table, "Shop");
		PlayMakerHashTableProxy priceG = Hash(shop, "Price_G");
		PlayMakerHashTableProxy priceS = Hash(shop, "Price_S");
		// Each of the nine item numbers starts at price 0 in both the Price_G and Price_S tables
		// before SetItemPrice receives those tables.
		foreach (string no in new[] { "1001", "1002", "1003", "1004", "1005", "1006", "5001", "5002", "4006" })
		{
			priceG.hashTable[no] = 0;
			priceS.hashTable[no] = 0;
		}
		SetItemPrice itemPrice = shop.AddComponent<SetItemPrice>();
		itemPrice.mPrice_G = priceG;
		itemPrice.mPrice_S = priceS;
		GameObject rice = Child(table, "Rice");
		PlayMakerHashTableProxy riceG = Hash(rice, "Price_G");
		PlayMakerHashTableProxy riceS = Hash(rice, "Price_S");
		riceG.hashTable["AnimaNub"] = 0;
		riceS.hashTable["AnimaNub"] = 0;
		SetRicePrice ricePrice = rice.AddComponent<SetRicePrice>();
		ricePrice.mPrice_G = riceG;
		ricePrice.mPrice_S = riceS;
		Child(table, "Money").AddComponent<SetMoneyConfig>();
		GameObject login = Child(table, "Login");
		Hash(login, "LoginSocial");
		login.AddComponent<SetLoginPlatform>();

		GameObject version = Child(table, "UI_Version");
		PlayMakerHashTableProxy language = Hash(version, "Language");
		// Verification starts at 1, and the HashTableWait built by Verified waits for 0. The
		// Version and LocalGame states therefore stay put until other code writes 0 here.
		language.hashTable["Verification"] = 1;
		language.hashTable["DefaultID"] = 1;
		// The CH and EN children are bare objects; CH matches the default UiLanguage that Globals
		// writes into the UI_Version global.
		Child(version, "CH");
		Child(version, "EN");

		// UI Root (2D)/Camera/Anchor: where message boxes are hung.
		GameObject ui = Root("UI Root (2D)");
		Child(Child(ui, "Camera"), "Anchor");

		// The global managers with their inspector values.
		GameObject managers = Root("Managers");
		Child(managers, "machineStyleDetective").AddComponent<machineStyleDetective>();
		Child(managers, "AndoridDetective").AddComponent<AndoridDetective>();
		myLevelRecord record = Child(managers, "myLevelRecord").AddComponent<myLevelRecord>();
		// These four values are what the scene would hold as inspector settings; RunLocal comes
		// from this run's setting.
		record.isEx_TW_IP = true;
		record.UniUseTD = true;
		record.RunLocal = RunLocal;
		record.App_Area_ID = myLevelRecord.App_Version.TaiwanVersion;
		Child(managers, "LocalTest").AddComponent<LocalTest>().mLocalTest = LocalTestMode;
		Child(managers, "ReadData").AddComponent<ReadData>();
		Child(managers, "ReadLocalData").AddComponent<ReadLocalData>();
		Child(managers, "CheckAppPause").AddComponent<CheckAppPause>();
		// The version string is copied into the component here, so changing MainScene.ApkVersion
		// after Build has no effect on it.
		Child(managers, "SetPlayerMakerVersionInfo").AddComponent<SetPlayerMakerVersionInfo>().ApkVersion = ApkVersion;
		Child(managers, "CashFunction").AddComponent<CashFunction>();
		Child(managers, "MessengerHelper").AddComponent<MessengerHelper>();

		// The boot FSM of the game's own actions.
		Boot = Root("GameManager");
		// Added to an object that is still inactive, so the FSM cannot start until Boot is
		// activated at the end of Build.
		BootFsm = Boot.AddComponent<PlayMakerFSM>();
		BootFsm.FsmName = "Boot";
		Fsm fsm = BootFsm.Fsm;
		// PCRunLocal fires Yes to go through the version check or Not to boot from local tables;
		// both paths then converge on LoadXmlMessage.
		fsm.AddState("PCRunLocal", new PCRunLocal()).AddTransition("Yes", "Version").AddTransition("Not", "LocalGame");
		// The second action holds the state open until the Verification value reaches 0, and only
		// then does FINISHED move the FSM on.
		fsm.AddState("Version", new Version(), Verified()).AddTransition("FINISHED", "LoadXmlMessage");
		fsm.AddState("LocalGame", new LocalGame(), Verified()).AddTransition("FINISHED", "LoadXmlMessage");
		// The Facebook path is wired only when Program's --fb option names a file that exists; an
		// unset or missing file falls back to Checkclient directly.
		bool facebook = !string.IsNullOrEmpty(FB.InputFile) && File.Exists(FB.InputFile);
		fsm.AddState("LoadXmlMessage", new LoadXmlMessage()).AddTransition("Yes", facebook ? "FBLoginAction" : "Checkclient");
		Checkclient check = new Checkclient();
		// Bound to the global _UserAccount created in Globals, so Checkclient's account-name write
		// lands in that global.
		check.getAccountName = FsmVariables.GlobalVariables.GetFsmString("_UserAccount");
		check.equalEvent = FsmEvent.GetFsmEvent("Yes");
		check.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		// Yes and Not both lead to BigMap, so the boot reaches BigMap whether the login check
		// succeeds or times out.
		fsm.AddState("Checkclient", check).AddTransition("Yes", "BigMap").AddTransition("Not", "BigMap");
		if (facebook)
		{
			// The tester's Facebook input: the login screen's Facebook button, then Checkclient fills its name label.
			FBLoginAction fb = new FBLoginAction();
			fb.userName = new FsmString("userName");
			fb.myPic = new FsmTexture("myPic");
			fsm.AddState("FBLoginAction", fb).AddTransition("FINISHED", "Checkclient").AddTransition("Not", "Checkclient");
			// The label is made only on the Facebook path; Checkclient writes the user name into
			// it when the FB login succeeds online.
			check.InputName = Child(ui, "InputName").AddComponent<UILabel>();
			// Friends' avatars: <folder of the input file>/<facebook id>/picture...
			UnityPlayer.HostMap["https://graph.facebook.com/"] = "file://" + Path.GetDirectoryName(Path.GetFullPath(FB.InputFile)) + "/";
		}
		// BigMap has no transitions, so the FSM stays in it once reached.
		fsm.AddState("BigMap", new LogState("big map"));
		fsm.StartState = "PCRunLocal";

		// The scene is loaded: its objects wake.
		foreach (GameObject o in new[] { managers, table, ui, Boot }) o.SetActive(true);
		// Putting the defaults back last means Build has already read every setting it needs.
		Defaults();
	}

	/// <summary>
	/// Also false before the first Build, when BootFsm is still null.
	/// </summary>
	public static bool AtBigMap { get { return BootFsm != null && BootFsm.Fsm.ActiveStateName == "BigMap"; } }

	/// <summary>
	/// Builds a fresh wait action for each state that uses it, reading the Language table on
	/// Table/UI_Version until Verification equals 0.
	/// </summary>
	static FsmStateAction Verified()
	{
		HashTableWait wait = new HashTableWait();
		wait.path = "Table/UI_Version";
		wait.reference = "Language";
		wait.key = "Verification";
		wait.value = 0;
		return wait;
	}

	static void Globals()
	{
		// Starts from ResetGlobals, so each Build declares the full set of globals again before
		// adding them.
		FsmVariables.ResetGlobals();
		FsmVariables v = FsmVariables.GlobalVariables;
		foreach (string n in new[] { "Level_Nub", "Money_GNub", "Money_SNub", "Money_RNub", "Anima_Nub", "Anima_Limit", "Anima_TimeInt", "_UserID", "_NumberNub", "StarNub" })
			v.AddVariable(new FsmInt(n));
		foreach (string n in new[] { "LodingMap", "UI_Version", "Anima_Time", "_UserName", "_UserAccount", "_Edition", "LevelName", "EndLevelName", "BigLevelName" })
			v.AddVariable(new FsmString(n));
		foreach (string n in new[] { "LinkServer", "MapOrLevel" })
			v.AddVariable(new FsmBool(n));
		v.AddVariable(new FsmGameObject("LevelPoint"));
		// Set only after the variable has been added, since GetFsmString looks it up by name.
		v.GetFsmString("UI_Version").Value = UiLanguage;
	}

	/// <summary>
	/// Roots start inactive. Children inherit that state, so no component under a root wakes before
	/// the SetActive loop at the end of Build.
	/// </summary>
	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Only reparents the object; the child's active state then follows its root.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static PlayMakerHashTableProxy Hash(GameObject go, string name)
	{
		PlayMakerHashTableProxy p = go.AddComponent<PlayMakerHashTableProxy>();
		p.referenceName = name;
		return p;
	}

	static PlayMakerArrayListProxy List(GameObject go, string name)
	{
		PlayMakerArrayListProxy p = go.AddComponent<PlayMakerArrayListProxy>();
		p.referenceName = name;
		return p;
	}

	static void Lists(GameObject go, params string[] names)
	{
		foreach (string n in names) List(go, n);
	}
}

// Waits until a value in a hash table proxy equals the given one, as PlayMaker's HashTable actions would.
public class HashTableWait : FsmStateAction
{
	public string path;
	public string reference;
	public string key;
	public int value;

	/// <summary>
	/// Looks the object up again on every update and checks each hash proxy whose referenceName
	/// matches. A missing key sends no event. Convert.ToInt32 lets a stored long 0 or the string
	/// "0" match a value of 0.
	/// </summary>
	public override void OnUpdate()
	{
		// Find is given a slash path from a root, here Table/UI_Version.
		GameObject go = GameObject.Find(path);
		foreach (PlayMakerHashTableProxy p in go.GetComponents<PlayMakerHashTableProxy>())
			if (p.referenceName == reference && p.hashTable[key] != null && Convert.ToInt32(p.hashTable[key]) == value)
				Fsm.Event(FsmEvent.Finished);
	}
}

// A state that only says it is reached.
public class LogState : FsmStateAction
{
	string text;
	public LogState(string text) { this.text = text; }
	/// <summary>
	/// Logs once, each time the state is entered.
	/// </summary>
	public override void OnEnter() { Debug.Log("Boot reached: " + text); }
}
