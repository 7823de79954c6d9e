/*
 * These tests cover the map path from download to scene. DownloadAction and GameMgr.CheckDownload
 * fetch a map bundle from the map server, whose URL UnityPlayer.HostMap points at a local folder.
 * The bundle is saved under the persistent data path and its name is added to the local
 * ResMagData.txt. LoadMapAction then puts the downloaded map into the scene. Other tests cover the
 * retry on a missing bundle, the pack fetch that newFTPDownload starts at a checkpoint, the RMS
 * loader reading from Resources and from bundles, and the two preload screens.
 */
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class MapTests
{
	/// <summary>
	/// Maps holds the bundles and table that the map server serves by default; downloads are
	/// compared against it, and files are copied from it into the test servers.
	/// </summary>
	static string Maps { get { return Path.Combine(MainScene.RepoRoot, "stubs", "patch", "maps", "Android"); } }
	/// <summary>
	/// Local is where downloaded bundles and the local ResMagData.txt are written.
	/// </summary>
	static string Local(string file) { return Path.Combine(UnityPlayer.PersistentDataPath, file); }

	// Frames with the game clock moved on, so the once-a-second polls need not be waited for.
	static bool Until(System.Func<bool> done)
	{
		// Runs up to 300 rounds of half a second each, so at most 150 s of game clock; it returns
		// the last check, so a timeout yields false.
		for (int i = 0; i < 300 && !done(); i++)
		{
			UnityPlayer.AdvanceTime(0.5f);
			UnityPlayer.Step();
		}
		return done();
	}

	static string Download(string map, float seconds = 2f)
	{
		DownloadAction a = new DownloadAction();
		a.storeResult = new FsmString("map") { Value = map };
		// Returns the event the action ended with, or null when it has not ended within the given
		// seconds, which the retry test relies on.
		return TestGame.RunAction(a, seconds);
	}

	[Fact]
	public void M1_DownloadsTheMapFromTheMapServerAndLoadsItsPlaceholder()
	{
		TestGame.NewWorld();
		Assert.Equal("FINISHED", Download("01-00"));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Maps, "01-00.unity3d")), File.ReadAllBytes(Local("01-00.unity3d")));
		Assert.Contains("01-00", File.ReadAllText(Local("ResMagData.txt")));
		Assert.True(NRMS.Inst.isNeedDownload);

		LoadMapAction load = new LoadMapAction();
		load.storeResult = new FsmString("map") { Value = "01-00" };
		Assert.Equal("FINISHED", TestGame.RunAction(load));
		Assert.True(NRMS.Inst.IsLoadMapOK);
		Assert.NotNull(GameObject.Find("01-00(Clone)"));
	}

	[Fact]
	public void M1_SameMd5IsNotFetchedAgainAndAMapTheServerLacksEndsAtOnce()
	{
		TestGame.NewWorld();
		Assert.Equal("FINISHED", Download("01-00"));
		// Only the bundle is deleted and its table entry stays, so the second download does not
		// fetch it again, judged by the table and not by the file on disk.
		File.Delete(Local("01-00.unity3d"));
		Assert.Equal("FINISHED", Download("01-00"));
		Assert.False(File.Exists(Local("01-00.unity3d")));

		// 09-09 is not on the server: the action still finishes, with no file and no table entry.
		Assert.Equal("FINISHED", Download("09-09"));
		Assert.False(File.Exists(Local("09-09.unity3d")));
		Assert.DoesNotContain("09-09", File.ReadAllText(Local("ResMagData.txt")));
	}

	[Fact]
	public void M1_AFailedDownloadIsRetriedUntilTheBundleIsThere()
	{
		TestGame.NewWorld();
		// The test server gets only the table at first, so 04-00 is listed but its bundle is
		// missing.
		string server = Path.Combine(UnityPlayer.PersistentDataPath, "..", "mapserver");
		Directory.CreateDirectory(server);
		File.Copy(Path.Combine(Maps, "ResMagData.txt"), Path.Combine(server, "ResMagData.txt"));
		UnityPlayer.HostMap["http://203.0.113.153:8080/Bado/4.3/Android/"] = "file://" + Path.GetFullPath(server) + "/";

		// Within half a second the action has not ended and IsDownloadOK stays false; copying the
		// bundle lets the running retries finish without a new action.
		Assert.Null(Download("04-00", 0.5f));
		Assert.False(NRMS.Inst.IsDownloadOK);
		File.Copy(Path.Combine(Maps, "04-00.unity3d"), Path.Combine(server, "04-00.unity3d"));
		Assert.True(UnityPlayer.RunUntil(delegate { return NRMS.Inst.IsDownloadOK; }, 2f));
		Assert.True(File.Exists(Local("04-00.unity3d")));

		// A map that stays missing: the check ends after its tries and leaves the map for the next check.
		NRMS.Inst.IsDownloadOK = false;
		// CheckDownload ends by setting IsDownloadOK even though 04-10 never arrives, and it
		// leaves the map out of the table so a later Download fetches it.
		GameMgr.Inst.CheckDownload("04-10");
		Assert.True(Until(delegate { return NRMS.Inst.IsDownloadOK; }));
		Assert.False(File.Exists(Local("04-10.unity3d")));
		Assert.DoesNotContain("04-10", File.ReadAllText(Local("ResMagData.txt")));
		File.Copy(Path.Combine(Maps, "04-10.unity3d"), Path.Combine(server, "04-10.unity3d"));
		Assert.Equal("FINISHED", Download("04-10"));
		Assert.True(File.Exists(Local("04-10.unity3d")));
	}

	[Fact]
	public void M1_AtACheckpointTheTenthButtonFetchesTheNextPack()
	{
		Assert.True(TestGame.Boot());
		GameServer.Server server = TestGame.Server;
		myLevelRecord.Current.ConnectGS();
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.isConnectServer; }, 3f));
		// With Level_Nub at 309, the first frame of newFTPDownload marks the goal as reached.
		FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value = 309;
		new GameObject("BigMap").AddComponent<newFTPDownload>();
		UnityPlayer.Step();
		Assert.True(newFTPDownload.isReachGoal);

		GameObject box = MessageBox.CreateFTP_MessageBox();
		box.transform.Find("B1").gameObject.SendMessage("OnClick");
		Assert.Equal(2, PlayerPrefs.GetInt("RUN_FPT_Down"));
		// During the pack fetch downloadPoint reaches "03-09". At the end both maps are present,
		// innerLevel is back to 0, downloadPoint is cleared and the tenth-button flag is off.
		Assert.True(Until(delegate { return PlayerPrefs.GetString("downloadPoint") == "03-09"; }));
		Assert.True(File.Exists(Local("04-00.unity3d")));
		Assert.True(Until(delegate { return File.Exists(Local("04-10.unity3d")) && PlayerPrefs.GetInt("innerLevel") == 0; }));
		Assert.Equal("", PlayerPrefs.GetString("downloadPoint"));
		Assert.False(TenthFtpDownBtn.isStartTenthFTPDownMap);
	}

	[Fact]
	public void M1_AResumedFetchEndsBeforeTheNextPackIsFetchedFromItsFirstLevel()
	{
		Assert.True(TestGame.Boot());
		string server = Path.Combine(UnityPlayer.PersistentDataPath, "..", "mapserver");
		Directory.CreateDirectory(server);
		RMSData table = new RMSData();
		// Range(5, 6) gives 04-05 to 04-10 and Range(0, 11) gives 05-00 to 05-10, so the server
		// lists 17 maps, each a copy of the 04-00 bundle.
		foreach (string map in Enumerable.Range(5, 6).Select(i => "04-" + i.ToString("00")).Concat(Enumerable.Range(0, 11).Select(i => "05-" + i.ToString("00"))))
		{
			File.Copy(Path.Combine(Maps, "04-00.unity3d"), Path.Combine(server, map + ".unity3d"));
			table.AddData(map, new ResData(map, "", map, 1, "", ""));
		}
		table.Save(Path.Combine(server, "ResMagData.txt"));
		UnityPlayer.HostMap["http://203.0.113.153:8080/Bado/4.3/Android/"] = "file://" + Path.GetFullPath(server) + "/";
		myLevelRecord.Current.ConnectGS();
		Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIAProtocol.isConnectServer; }, 3f));

		PlayerPrefs.SetString("downloadPoint", "03-09");                // pack 04 stopped after 04-04
		// Together with downloadPoint, innerLevel 5 makes the fetch resume inside pack 04 before
		// going on to pack 05.
		PlayerPrefs.SetInt("innerLevel", 5);
		FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value = 409;
		new GameObject("BigMap").AddComponent<newFTPDownload>();
		UnityPlayer.Step();
		MessageBox.CreateFTP_MessageBox().transform.Find("B1").gameObject.SendMessage("OnClick");
		Assert.True(Until(delegate { return File.Exists(Local("05-10.unity3d")) && PlayerPrefs.GetString("downloadPoint") == ""; }));
		string local = File.ReadAllText(Local("ResMagData.txt"));
		// Maps from the resumed pack and from the whole next pack must be saved and listed in the
		// local table.
		foreach (string map in new[] { "04-05", "04-09", "04-10", "05-00", "05-04", "05-09" })
		{
			Assert.True(File.Exists(Local(map + ".unity3d")), map);
			Assert.Contains(map, local);
		}
	}

	/// <summary>
	/// done[0] flips only once the Load coroutine has ended; an array is used because iterator
	/// methods cannot take ref or out parameters.
	/// </summary>
	static System.Collections.IEnumerator LoadAndMark(MonoBehaviour mono, string name, bool[] done)
	{
		yield return RMS.Inst.Load(mono, name, new ResObj());
		done[0] = true;
	}

	[Fact]
	public void M2_RmsLoadsByTheNameTableFromResourcesAndFromBundles()
	{
		TestGame.NewWorld();
		MonoBehaviour mono = RMS.Inst;
		int error = 0;
		// A name found in the table loads from Resources as "2001(Clone)", while an unknown name
		// reports NoBundleName through the callback.
		mono.StartCoroutine(RMS.Inst.Load(mono, "2001"));
		RMS.Inst.Load("Nope", null, delegate(int kind) { error = kind; });
		Assert.True(UnityPlayer.RunUntil(delegate { return RMS.Inst.mTempGameObj != null && error != 0; }, 2f));
		Assert.Equal("2001(Clone)", RMS.Inst.mTempGameObj.name);
		Assert.Equal(ErrorType.NoBundleName, error);

		string streaming = UnityPlayer.StreamingAssetsPath;
		RuntimePlatform platform = UnityPlayer.Platform;
		// The streaming assets table lists both 04-10 and 04-00, but only 04-10 has a bundle
		// there, and RDReload reads that table.
		UnityPlayer.StreamingAssetsPath = Path.GetFullPath(Path.Combine(UnityPlayer.PersistentDataPath, "..", "StreamingAssets"));
		Directory.CreateDirectory(Path.Combine(UnityPlayer.StreamingAssetsPath, "Bundle"));
		RMSData table = new RMSData();
		table.AddData("04-10", new ResData("04-10", "", "04-10", 1, "", ""));
		table.AddData("04-00", new ResData("04-00", "", "04-00", 1, "", ""));
		table.Save(Path.Combine(UnityPlayer.StreamingAssetsPath, "ResMagData.txt"));
		File.Copy(Path.Combine(Maps, "04-10.unity3d"), Path.Combine(UnityPlayer.StreamingAssetsPath, "Bundle", "04-10.unity3d"));
		mono.StartCoroutine(RMS.Inst.RDReload());
		try
		{
			UnityPlayer.Platform = RuntimePlatform.LinuxPlayer;
			ResObj obj = new ResObj();
			RMS.Inst.Load(mono, "04-10", obj);
			Assert.True(UnityPlayer.RunUntil(delegate { return obj.Obj != null; }, 2f));
			Assert.Equal("04-10", obj.Obj.name);
			Assert.True(RMS.Inst.ChkLoadEnd("04-10"));

			// A bundle the server lacks: both loads end, and a later load fetches it once it is there.
			string rms = Path.GetFullPath(Path.Combine(UnityPlayer.PersistentDataPath, "..", "rms"));
			// The second 04-00 load is wrapped in LoadAndMark so that the wait ends when it does.
			// ChkLoadEnd stays false, and a later Load succeeds once the bundle is copied into the
			// mapped folder.
			UnityPlayer.HostMap["http://203.0.113.20/PuzzleHero/"] = "file://" + rms + "/";
			ResObj missing = new ResObj();
			bool[] waited = { false };
			RMS.Inst.Load(mono, "04-00", missing);
			mono.StartCoroutine(LoadAndMark(mono, "04-00", waited));
			Assert.True(UnityPlayer.RunUntil(delegate { return waited[0]; }, 2f));
			Assert.False(RMS.Inst.ChkLoadEnd("04-00"));
			Directory.CreateDirectory(Path.Combine(rms, "Android", "Resources", "Bundle"));
			File.Copy(Path.Combine(Maps, "04-00.unity3d"), Path.Combine(rms, "Android", "Resources", "Bundle", "04-00.unity3d"));
			RMS.Inst.Load(mono, "04-00", missing);
			Assert.True(UnityPlayer.RunUntil(delegate { return missing.Obj != null; }, 2f));
		}
		finally
		{
			// The platform and the streaming path are restored so later tests see their original
			// values.
			UnityPlayer.Platform = platform;
			UnityPlayer.StreamingAssetsPath = streaming;
		}
	}

	[Fact]
	public void B7_PreloadHoldsTheLevelAt90PercentUntilTheToggleIsClicked()
	{
		TestGame.NewWorld();
		GameObject go = new GameObject("Preload");
		go.SetActive(false);
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM>();
		fsm.Fsm.Variables.AddVariable(new FsmString("LevelMap_name") { Value = "BigMap" });
		main_preload p = go.AddComponent<main_preload>();
		p.playmakerFsm = fsm;
		p.UISprite = new GameObject("Fill").AddComponent<UISprite>();
		p.uilabel = new GameObject("Percent").AddComponent<UILabel>();
		p.uicheckbox = new GameObject("Toggle").AddComponent<UIToggle>();
		go.SetActive(true);

		UnityPlayer.Step();
		// The label reads 0 on the first frame and 33 on the second. After that the level is held,
		// with no load, until the toggle is clicked.
		Assert.Equal("0", p.uilabel.text);
		UnityPlayer.Step();
		Assert.Equal("33", p.uilabel.text);
		UnityPlayer.RunFor(0.1f);
		Assert.Equal(Vector3.one, p.uicheckbox.transform.localScale);
		Assert.Null(UnityPlayer.LoadedLevel);

		go.SendMessage("OnClick");
		UnityPlayer.Step();
		Assert.True(p.uicheckbox.value);
		Assert.Equal("BigMap", UnityPlayer.LoadedLevel);

		go = new GameObject("Preload");
		go.SetActive(false);
		fsm = go.AddComponent<PlayMakerFSM>();
		// preload takes the level name from the FSM variable named by getFsmString and loads it
		// without a click.
		fsm.Fsm.Variables.AddVariable(new FsmString("Next") { Value = "L1" });
		preload q = go.AddComponent<preload>();
		q.playmakerFsm = fsm;
		q.getFsmString = "Next";
		q.UISprite = new GameObject("Fill").AddComponent<UISprite>();
		q.uilabel = new GameObject("Percent").AddComponent<UILabel>();
		go.SetActive(true);
		Assert.True(UnityPlayer.RunUntil(delegate { return UnityPlayer.LoadedLevel == "L1"; }, 1f));
	}
}
