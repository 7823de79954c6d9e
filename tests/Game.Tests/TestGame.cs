using System;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestGame.FreshServer]

// The harness: a fresh scene Main per test, the boot, a server stand-in per test, one action run inside a real FSM.
public static class TestGame
{
	static GameServer.Server server;

	public static GameServer.Server Server { get { return server; } }

	// Each test starts with a server of its own (the same for every phone in the test).
	public class FreshServer : Xunit.Sdk.BeforeAfterTestAttribute
	{
		public override void Before(System.Reflection.MethodInfo test) { StartServer(); }
	}

	static void StartServer()
	{
		if (server != null) server.Stop();
		GameServer.Server s = new GameServer.Server(3168);
		s.Log = delegate(string line) { };
		s.Start();
		server = s;
	}

	// A new process: fresh data folder, engine, PlayerPrefs, globals and the game's statics; then scene Main.
	public static void NewWorld()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "persistent");
		Directory.CreateDirectory(dir);
		UnityPlayer.PersistentDataPath = dir;
		UnityPlayer.InternetReachable = true;
		FB.InputFile = null;
		FB.HoldPictures = false;
		UnityPlayer.Reset();
		PlayerPrefs.DeleteAll();
		Restart();
	}

	// The game started again on the same device: the data folder and PlayerPrefs stay, the rest is new.
	public static void Restart()
	{
		UnityPlayer.Reset();
		FsmVariables.ResetGlobals();
		ResetGameStatics();
		MainScene.Build();
	}

	public static bool RunToBigMap(float timeoutSeconds = 10f)
	{
		return UnityPlayer.RunUntil(delegate { return MainScene.AtBigMap; }, timeoutSeconds);
	}

	static void ResetGameStatics()
	{
		FunMacro.user = null;
		FunMacro.mail = null;
		FunMacro.role = null;
		FunMacro.task = null;
		FunMacro.action = null;
		FunMacro.compensatory = null;
		myLevelRecord.Current = null;
		myLevelRecord.loginTypeNum = 0;
		LocalTest.lt = false;
		ValueSetting.IS_LOADING_DATA = true;
		ValueSetting.CHECK_VERSION = false;
		ValueSetting.RUN_ReadData_Flag = true;
		ValueSetting.LOCAL_GAME_FLAG = false;
		ValueSetting.LOAD_LOCAL = false;
		ValueSetting.SERVER_TO_LOCAL = false;
		ValueSetting.SET_UIData_Flag = true;
		ValueSetting.IS_UPDATETIME = false;
		TALRIVIAProtocol.isGameLoginSuccess = false;
		TALRIVIAProtocol.canPlayGame = false;
		TALRIVIAProtocol.isConnectServer = false;
		TALRIVIAProtocol.UPDATE_NEW_GIFT = false;
		TALRIVIAProtocol.RES_NEW_GIFT = false;
		ValueSetting.MoneyConfig_INDEX = 0;
		CashFunction.mIsBillingSupport = false;
		GoogleIAB.Reset();
		Binding_FB.isEntryBindingFB = false;
		FBLoginAction.myOwnPic = null;
		Binding_QQ.isEntryBinding = false;
	}

	// NewWorld, then frames until the boot reaches the big map as a guest.
	public static bool Boot(float timeoutSeconds = 10f)
	{
		NewWorld();
		return RunToBigMap(timeoutSeconds);
	}

	// The game's own Facebook login: the tester's FB input (user, token, Graph answers), FBLoginAction, then Checkclient.
	public static GameServer.Account FacebookLogin(string id, string name, string graph = ",\"/me/friends\":{\"data\":[]}")
	{
		GameServer.Server server = Server;
		FacebookInput(id, name, graph);
		FBLoginAction fb = new FBLoginAction();
		fb.userName = new FsmString("userName");
		fb.myPic = new FsmTexture("myPic");
		Assert.Equal("FINISHED", RunAction(fb, 3f));
		Checkclient check = new Checkclient();
		check.InputName = new GameObject("InputName").AddComponent<UILabel>();
		check.getAccountName = new FsmString("account");
		check.equalEvent = FsmEvent.GetFsmEvent("Yes");
		check.notEqualEvent = FsmEvent.GetFsmEvent("Not");
		Assert.Equal("Yes", RunAction(check, 6f));
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.canPlayGame; }, 3f));
		return server.Accounts.Single(a => a.AccountName == id + "@fb");
	}

	// The tester's Facebook input file: the user, the token and the Graph answers.
	public static void FacebookInput(string id, string name, string graph = ",\"/me/friends\":{\"data\":[]}")
	{
		string dir = Path.Combine(UnityPlayer.PersistentDataPath, "..", "fb");
		Directory.CreateDirectory(dir);
		File.Copy(Path.Combine(UnityPlayer.ResourcesPath, "Textures", "I001a.png"), Path.Combine(dir, "me.png"), true);
		FB.InputFile = Path.Combine(dir, "fb.json");
		File.WriteAllText(FB.InputFile, "{\"app_id\":\"77\",\"access_token\":\"tok" + id + "\",\"user_id\":\"" + id + "\",\"graph\":{\"/me\":{\"id\":\"" + id
			+ "\",\"name\":\"" + name + "\"},\"/me/picture\":\"me.png\"" + graph + "}}");
	}

	// A screen as its scene holds it: the component on go, with a list/hash proxy named after each of its proxy fields.
	public static T Proxied<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		foreach (System.Reflection.FieldInfo f in typeof(T).GetFields())
			if (typeof(PlayMakerCollectionProxy).IsAssignableFrom(f.FieldType))
			{
				PlayMakerCollectionProxy p = (PlayMakerCollectionProxy)go.AddComponent(f.FieldType);
				p.referenceName = f.Name;
				f.SetValue(c, p);
			}
		return c;
	}

	// Starts one action in a one-state FSM on owner; the FSM's active state then names the event it fired (Yes or Not).
	public static PlayMakerFSM StartAction(GameObject owner, FsmStateAction action)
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
		return fsm;
	}

	// Runs one action in a one-state FSM; returns the event it fired (FINISHED when it finished), or null on time-out.
	public static string RunAction(FsmStateAction action, float seconds = 2f, params string[] events)
	{
		GameObject go = new GameObject("ActionHost");
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		FsmState state = fsm.Fsm.AddState("Run", action);
		string fired = null;
		foreach (string e in new[] { "FINISHED", "Yes", "Not", "Equal", "NotEqual", "Success", "Failed" })
		{
			fsm.Fsm.AddState(e, new Mark(e, delegate(string name) { fired = name; }));
			state.AddTransition(e, e);
		}
		foreach (string e in events)
		{
			fsm.Fsm.AddState(e, new Mark(e, delegate(string name) { fired = name; }));
			state.AddTransition(e, e);
		}
		fsm.Fsm.StartState = "Run";
		fsm.Fsm.Start();
		UnityPlayer.RunUntil(delegate { return fired != null; }, seconds);
		UnityEngine.Object.Destroy(go);
		return fired;
	}

	class Mark : FsmStateAction
	{
		readonly string name;
		readonly Action<string> seen;
		public Mark(string name, Action<string> seen) { this.name = name; this.seen = seen; }
		public override void OnEnter() { seen(name); }
	}
}
