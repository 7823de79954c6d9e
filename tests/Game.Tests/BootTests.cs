using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

public class BootTests
{
	static GameObject Box(string name)
	{
		Transform anchor = GameObject.Find("UI Root (2D)/Camera/Anchor").transform;
		return anchor.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name.StartsWith(name));
	}

	[Fact]
	public void B1_BootReachesTheBigMapAsAGuestWithTheRemoteTables()
	{
		Assert.True(TestGame.Boot());
		Assert.False(ValueSetting.LOCAL_GAME_FLAG);
		Assert.Equal("messageBaseInf_TW", ValueSetting.XML_MSG_FILE_NAME);
		Assert.Equal("127.0.0.1", PlayerPrefs.GetString("serverip"));
		Assert.Equal(1000, FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value);
		Assert.Equal("_TW", FsmVariables.GlobalVariables.GetFsmString("_Edition").Value);
	}

	[Fact]
	public void B4_RunLocalReadsTheTablesFromResources()
	{
		MainScene.RunLocal = true;
		Assert.True(TestGame.Boot());
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);
		Assert.Equal("file/xml/messageBaseInf_TW", ValueSetting.XML_MSG_FILE_NAME);
		Assert.Equal(15, ReadData.itemarray.Length);
		Assert.Equal("", PlayerPrefs.GetString("serverip"));
	}

	[Fact]
	public void B4_LocalTestReadsTheTablesAtStart()
	{
		MainScene.LocalTestMode = true;
		MainScene.RunLocal = true;
		TestGame.NewWorld();
		UnityPlayer.Step();
		UnityPlayer.Step();
		Assert.True(LocalTest.lt);
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);
		Assert.Equal(4, ReadData.rolearray.Length);
		Assert.Equal(0, GameObject.Find("Table/UI_Version").GetComponent<PlayMakerHashTableProxy>().hashTable["Verification"]);
		Assert.Equal(5, GameObject.Find("Table/Bag/RoleTable").GetComponents<PlayMakerHashTableProxy>().Length);
	}

	[Fact]
	public void B5_UnreachablePatchServerFallsBackToLocalTables()
	{
		MainScene.PatchUrl = "http://127.0.0.1:9/";
		TestGame.NewWorld();
		Assert.False(TestGame.RunToBigMap(1f));
		UnityPlayer.AdvanceTime(15f);
		Assert.True(TestGame.RunToBigMap());
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);
		Assert.Equal(15, ReadData.itemarray.Length);
	}

	[Fact]
	public void B5_OlderApkShowsTheUpdateBox()
	{
		MainScene.ApkVersion = "0.9.9";
		TestGame.NewWorld();
		Assert.False(TestGame.RunToBigMap(3f));
		GameObject box = Box("28Message");
		Assert.NotNull(box);
		box.transform.Find("B1").gameObject.SendMessage("OnClick");
		Assert.Contains("market://details?id=com.lorletix.boboventure", UnityPlayer.OpenedUrls);
		Assert.True(UnityPlayer.QuitRequested);
	}

	[Fact]
	public void B5_NoNetworkReadsLocalTablesAndTheRetryChecksTheVersionAgain()
	{
		TestGame.NewWorld();
		UnityPlayer.InternetReachable = false;
		Assert.True(TestGame.RunToBigMap());
		Assert.True(ValueSetting.LOCAL_GAME_FLAG);

		UnityPlayer.InternetReachable = true;
		GameObject box = new GameObject("NotNet");
		GameObject button = new GameObject("B1");
		button.transform.parent = box.transform;
		button.AddComponent<NotNetBtnClick>();
		button.SendMessage("OnClick");
		Assert.Equal(1, GameObject.Find("Table/UI_Version").GetComponent<PlayMakerHashTableProxy>().hashTable["Verification"]);
		Assert.Equal("", PlayerPrefs.GetString("serverip"));
		TestGame.RunAction(new Version(), 1.5f);
		Assert.Equal(0, GameObject.Find("Table/UI_Version").GetComponent<PlayMakerHashTableProxy>().hashTable["Verification"]);
		Assert.Equal("127.0.0.1", PlayerPrefs.GetString("serverip"));
		Assert.True(box == null);
	}
}
