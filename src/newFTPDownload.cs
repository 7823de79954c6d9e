/*
 * Polls the global PlayMaker level number every ten seconds, and when it sits on a checkpoint of
 * the form N09 it builds a key such as "03-09". It then waits until both a download flag and a
 * server-connection flag are set, and no other fetch is running, before fetching the next ten-level pack. downloadMap fetches the
 * pack's levels 00 to 09 one at a time, then level 10. Each fetch goes through ftpDownLoadMap,
 * which blocks on NRMS.Inst.IsDownloadOK. Progress is saved in the PlayerPrefs keys
 * "downloadPoint" and "innerLevel", so Start can resume a fetch that stopped part way.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class newFTPDownload : MonoBehaviour
{
	/// <summary>
	/// Position inside the pack to fetch next, read in Start and cleared when a fetch ends, so only
	/// the resumed downloadMap run starts its loop from that value.
	/// </summary>
	private int j_innerLevel;
	private bool downloadFinish;
	private bool downloading;
 	string currentLevelName;
	//目前到達的關卡點
	public static bool isReachGoal;
	//是否到達十小關史萊姆點
	string wantDownloadLevelPoint;
	int LevelName;
	
	void Start ()
	{
		StartCoroutine(getPointLevel());
		j_innerLevel = PlayerPrefs.GetInt("innerLevel");
		string downloadPoint = PlayerPrefs.GetString("downloadPoint");
		print(downloadPoint);
		// A non-empty "downloadPoint" holds the checkpoint key of a pack whose fetch did not reach
		// its end; the loop resumes at the saved innerLevel.
		if(downloadPoint != string.Empty)
		{
			StartCoroutine(downloadMap(downloadPoint));
			print("沒載完續載大關卡Flag: "+downloadPoint);
		}
	}
	
	IEnumerator getPointLevel()
	{
		while(true)
		{
			LevelName = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value;
			string levelNumber = LevelName.ToString();
			
			// i runs 2 to 9, so only the level numbers 209 through 909 count as checkpoints.
			for(int i = 2; i < 10; i++)
			{
				string comparedNumber = i.ToString() + "09";
				if(levelNumber == comparedNumber)
				{
					isReachGoal = true;
					wantDownloadLevelPoint = LevelDecoding(HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value);
					// Each matching poll starts another startBtn, but only the first to see the
					// button flag consumes it, because it clears the flag before leaving.
					StartCoroutine(startBtn());
					break;
				}	
			}
			
			yield return new WaitForSeconds(10);
		}	
	}
	
	IEnumerator startBtn()
	{
		while(true)
		{
			// Both flags must be true, with no fetch running, in the same frame; until then this checks once per frame.
			if(TenthFtpDownBtn.isStartTenthFTPDownMap&& TALRIVIAProtocol.isConnectServer && !downloading)
			{
				Debuger.Log("到達目標關卡點"+wantDownloadLevelPoint+"開始下載下10關資料");
        	   	StartCoroutine(downloadMap(wantDownloadLevelPoint));
				TenthFtpDownBtn.isStartTenthFTPDownMap = false;
				break;
			}
			
			yield return null;
		}
	}
	
	string convertStringToSTRIntLevel(string level){
				// Drops the dash at index 2, e.g. "02-01" becomes "0201", which parses to 201 and
				// returns "201".
				string latterStr = level.Remove(2, 1); // 02-01 ==>0201
				int level_int = int.Parse(latterStr);
				return level_int.ToString();	
	}
	
	private string LevelDecoding(int level) {
        // Pads to four digits and inserts a dash, e.g. 309 becomes "0309" and then "03-09".
        string newString = level.ToString().PadLeft(4, '0');
        newString = newString.Substring(0, 2) + "-" + newString.Substring(2, 2);
        return newString;
    }
	
	IEnumerator downloadMap(string levelname)
	{	
		downloading = true;
		// Each checkpoint key fetches the following pack, e.g. "03-09" fetches "04-0i" for i from
		// j_innerLevel to 9 and then "04-10"; Append(i) gives single digits, so i = 5 yields
		// "04-05".
		switch(levelname)
		{
			case "02-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("03-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					// Progress is written only after a level finishes, e.g. after "03-04"
					// innerLevel becomes 5, so a resume starts at "03-05".
					PlayerPrefs.SetString("downloadPoint", "02-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("03-10"));
				print("下載 完成 03-10");
			// After level 10 the keys are cleared, so the next Start has nothing to resume.
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
			
			case "03-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("04-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					PlayerPrefs.SetString("downloadPoint", "03-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("04-10"));
				print("下載 完成04-10");
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
			
			case "04-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("05-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					PlayerPrefs.SetString("downloadPoint", "04-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("05-10"));
				print("下載 完成05-10");
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
			
			case "05-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("06-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					PlayerPrefs.SetString("downloadPoint", "05-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("06-10"));
				print("下載 完成06-10");
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
			
			case "06-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("07-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					PlayerPrefs.SetString("downloadPoint", "06-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("07-10"));
				print("下載 完成07-10");
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
			
			case "07-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("08-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					PlayerPrefs.SetString("downloadPoint", "07-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("08-10"));
				print("下載 完成08-10");
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
			
			case "08-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("09-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					PlayerPrefs.SetString("downloadPoint", "08-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("09-10"));
				print("下載 完成09-10");
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
			
			case "09-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("10-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					PlayerPrefs.SetString("downloadPoint", "09-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("10-10"));
				print("下載 完成10-10");
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
			
			case "10-09":
				for(int i = j_innerLevel; i < 10; i++)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("11-0").Append(i);
					string downloadlevelname = sb.ToString();
					yield return StartCoroutine(ftpDownLoadMap(downloadlevelname));
					Debuger.Log("下載 完成 "+ downloadlevelname);
					PlayerPrefs.SetString("downloadPoint", "10-09");
					PlayerPrefs.SetInt("innerLevel", i + 1);
				}
				yield return StartCoroutine(ftpDownLoadMap("11-10"));
				print("下載 完成11-10");
			PlayerPrefs.SetString("downloadPoint", string.Empty);
			PlayerPrefs.SetInt("innerLevel", 0);
			break;
		}
		
		j_innerLevel = 0;
		downloading = false;
	}

	IEnumerator ftpDownLoadMap(string mapName)
	{
		// Cleared before the request, so a true value left from the previous map cannot end the
		// wait at once.
		NRMS.Inst.IsDownloadOK = false;
		
		GameMgr.Inst.CheckDownload(mapName);
		// Polls once a second with no time limit; the coroutine returns only when
		// NRMS.Inst.IsDownloadOK becomes true.
		while(!NRMS.Inst.IsDownloadOK)
		{
			yield return new WaitForSeconds(1.0f);
		}
	}
	
}
