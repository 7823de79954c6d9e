/*
 * Builds the after-level ranking table into seven PlayMaker array lists (rank, player ID, name,
 * score, model, photo and a gift flag), then sets the static isShowRank. OnEnable subscribes
 * checkConnected to sendResultLevel.MyOnClick. When offline, checkConnected builds a single local
 * row at once. Otherwise it polls showLevelRank every second until the socket reports no connect
 * error and login has succeeded. Start loads the Resources "Textures" assets as fallback photos
 * and reads stored player IDs from SEND_POWER_FILE; these IDs decide each ranked player's gift
 * flag. Rows are appended player by player in rank order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TableRank : MonoBehaviour
{
	public PlayMakerArrayListProxy PMAL_RankNum;

	public PlayMakerArrayListProxy PMAL_playID;

	public PlayMakerArrayListProxy PMAL_Names;

	public PlayMakerArrayListProxy PMAL_scores;

	public PlayMakerArrayListProxy PMAL_Models;

	public PlayMakerArrayListProxy PMAL_photos;

	public PlayMakerArrayListProxy PMAL_getPowerValue;

	/// <summary>
	/// Fallback photos keyed 0..n-1 in the order Resources.LoadAll returns them; the random picks
	/// below use keys 0 to 13.
	/// </summary>
	private Dictionary<int, Texture2D> listTexture = new Dictionary<int, Texture2D>();

	/// <summary>
	/// Gift flags by rank position. Each server build reallocates this with length AllManBestScore
	/// but fills only the first min(6, count) entries; entries not set stay false.
	/// </summary>
	private bool[] playerPowerValue;

	public static bool isShowRank;

	private ushort givePower = 30000;

	private bool canShowRank;

	/// <summary>
	/// Player IDs parsed from the send-power file at Start. A ranked player whose ID appears here
	/// exactly once gets the flag true.
	/// </summary>
	private List<uint> rankReadBoolFromLocal = new List<uint>();

	private bool isWaitTimeEnough;

	private void Start()
	{
		UnityEngine.Object[] objects = Resources.LoadAll("Textures");
		Texture2D[] textures = new Texture2D[objects.Length];
		for (int i = 0; i < objects.Length; i++)
		{
			// The cast throws InvalidCastException if the Textures folder holds any asset that is
			// not a Texture2D.
			textures[i] = (Texture2D)objects[i];
			listTexture.Add(i, textures[i]);
		}
		// The file is read only once, so changes made to it later are not seen here until Start
		// runs again.
		loadBoolFromLocalData();
	}

	private void OnEnable()
	{
		sendResultLevel.MyOnClick += checkConnected;
	}

	private void OnDisable()
	{
		sendResultLevel.MyOnClick -= checkConnected;
	}

	private void showLevelRank()
	{
		// The this != null check makes a repeating invoke on a destroyed component do nothing.
		if (this != null && MonoSingleton<TALRIVIASocket>.Inst.ConnectError == (int)EConnectError.None && TALRIVIAProtocol.isGameLoginSuccess)
		{
			StartCoroutine(showLevelRankExcute());
			Debuger.Log("**showLevelRank**");
			// Stops the one-second polling after the first pass that succeeds, so only one build
			// coroutine starts from polling.
			CancelInvoke("showLevelRank");
		}
	}

	private void checkConnected()
	{
		Debuger.Log("------------checkConnected");
		// Any of three offline conditions (custom login, no network, no server connection) builds
		// the local table right away.
		if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.custom_Type || !FunctionExtension.CheckNet() || !TALRIVIAProtocol.isConnectServer)
		{
			Debuger.Log("1.if");
			StartCoroutine(showLevelRankExcute());
		}
		else
		{
			Debuger.Log("1.else");
			// The first attempt comes after 0.2 s, then one attempt every second until the
			// conditions in showLevelRank hold.
			InvokeRepeating("showLevelRank", 0.2f, 1f);
		}
	}

	private IEnumerator showLevelRankExcute()
	{
		// Clearing first keeps repeated builds from piling rows onto the previous table.
		PMAL_RankNum.arrayList.Clear();
		PMAL_playID.arrayList.Clear();
		PMAL_Names.arrayList.Clear();
		PMAL_scores.arrayList.Clear();
		PMAL_Models.arrayList.Clear();
		PMAL_photos.arrayList.Clear();
		PMAL_getPowerValue.arrayList.Clear();
		if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.custom_Type || !FunctionExtension.CheckNet() || !TALRIVIAProtocol.isConnectServer)
		{
			Debuger.Log("2.if");
			ValueSetting.RUN_LOCAL_RANK = false;
			yield return null;
			// The local table is one row: rank 1 with the user's own ID, nickname and score at
			// level index lvindex.
			PMAL_RankNum.arrayList.Add(1);
			PMAL_playID.arrayList.Add(Convert.ToInt32(FunMacro.user.userId.ToString()));
			PMAL_Names.arrayList.Add(FunMacro.user.nickName);
			PMAL_scores.arrayList.Add(Convert.ToInt32(FunMacro.user.levelscore[FunMacro.lvindex].ToString()));
			// A linear search for the role whose Id equals useRoleId; if no role matches, no model
			// is added.
			for (int i = 0; i < ReadData.rolearray.Length; i++)
			{
				if (Convert.ToInt32(FunMacro.user.useRoleId) == ReadData.rolearray[i].Id)
				{
					PMAL_Models.arrayList.Add(ReadData.rolearray[i].ClientNo);
					break;
				}
			}
			// Random.Range with int arguments excludes the upper bound, so the key is 0 to 13.
			int rangeNum = UnityEngine.Random.Range(0, 14);
			PMAL_photos.arrayList.Add(listTexture[rangeNum]);
			PMAL_getPowerValue.arrayList.Add(false);
		}
		else
		{
			Debuger.Log("2.else");
			// Checks once per frame until both the login flag and the level-entry flag are true.
			while (true)
			{
				if (TALRIVIAProtocol.isGameLoginSuccess && TALRIVIAProtocol.isEntryInfoLevel)
				{
					// This branch does not leave the loop. After the frame wait, the next pass
					// sees RUN_LOCAL_RANK false and, if both flags still hold, appends the server
					// rows after this row.
					if (ValueSetting.RUN_LOCAL_RANK)
					{
						Debuger.Log("有連網, 沒半人排名");
						ValueSetting.RUN_LOCAL_RANK = false;
						yield return null;
						PMAL_RankNum.arrayList.Add(1);
						PMAL_playID.arrayList.Add(Convert.ToInt32(FunMacro.user.userId.ToString()));
						PMAL_Names.arrayList.Add(FunMacro.user.nickName);
						PMAL_scores.arrayList.Add(Convert.ToInt32(FunMacro.user.levelscore[FunMacro.lvindex].ToString()));
						for (int i = 0; i < ReadData.rolearray.Length; i++)
						{
							if (Convert.ToInt32(FunMacro.user.useRoleId) == ReadData.rolearray[i].Id)
							{
								PMAL_Models.arrayList.Add(ReadData.rolearray[i].ClientNo);
								break;
							}
						}
						int rangeNum = UnityEngine.Random.Range(0, 14);
						PMAL_photos.arrayList.Add(listTexture[rangeNum]);
						PMAL_getPowerValue.arrayList.Add(false);
					}
					else
					{
						// Example: with AllManBestScore 9, the array gets length 9 and only rows k
						// = 0 to 5 are built.
						playerPowerValue = new bool[TALRIVIAProtocol.AllManBestScore];
						int allManBestScore = TALRIVIAProtocol.AllManBestScore;
						if (allManBestScore >= 6)
						{
							allManBestScore = 6;
						}
						Debuger.Log("關卡後排名吧..." + allManBestScore + "人");
						int k = 0;
						while (k < allManBestScore)
						{
							// FirstOrDefault runs at once, so the lambda reads the current k.
							FriendsData FD = FriendsInfo.friendsDataList.FirstOrDefault((FriendsData a) => a.Friend_ID == TALRIVIAProtocol.Other_playerID[k]);
							PMAL_RankNum.arrayList.Add(k + 1);
							PMAL_playID.arrayList.Add((int)TALRIVIAProtocol.Other_playerID[k]);
							// For the user's own row the name comes from MyName, not from a friend
							// record.
							if (TALRIVIAProtocol.Other_playerID[k] == TALRIVIAProtocol.playerID)
							{
								PMAL_Names.arrayList.Add(TALRIVIAProtocol.MyName);
							}
							else
							{
								PMAL_Names.arrayList.Add(FD.Friend_Name);
							}
							PMAL_scores.arrayList.Add((int)TALRIVIAProtocol.Other_BestScore[k]);
							if (TALRIVIAProtocol.playerID == TALRIVIAProtocol.Other_playerID[k])
							{
								for (int i = 0; i < ReadData.rolearray.Length; i++)
								{
									if (Convert.ToInt32(FunMacro.user.useRoleId) == ReadData.rolearray[i].Id)
									{
										PMAL_Models.arrayList.Add(ReadData.rolearray[i].ClientNo);
										Debuger.Log("自己模型是:" + ReadData.rolearray[i].ClientNo);
										break;
									}
								}
							}
							else
							{
								PMAL_Models.arrayList.Add(FD.Friend_Model);
								Debuger.Log("好友模型 :" + FD.Friend_Model);
							}
							if (TALRIVIAProtocol.Other_playerID[k] == TALRIVIAProtocol.playerID)
							{
								Debuger.Log("PlayerID:" + TALRIVIAProtocol.playerID);
								// The photo source for the user's own row depends on the login
								// type: Facebook picture, random fallback, or the QQ picture keyed
								// by openId.
								if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)
								{
									PMAL_photos.arrayList.Add(FBLoginAction.myOwnPic);
								}
								if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.custom_Type)
								{
									int rangeNum = UnityEngine.Random.Range(0, 14);
									PMAL_photos.arrayList.Add(listTexture[rangeNum]);
								}
								if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)
								{
									PMAL_photos.arrayList.Add(MyQQData.QQPic_Dict[ValueSetting.MyQQ.openId]);
								}
							}
							else
							{
								Texture2D tx = null;
								if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)
								{
									// For Facebook friends, showFriends.dictPic is tried first,
									// then Load_Pic.myDict, then a random fallback.
									if (showFriends.dictPic.TryGetValue(FD.Friend_FBID, out tx))
									{
										Debuger.Log("dictPic:" + FD.Friend_FBID);
										PMAL_photos.arrayList.Add(showFriends.dictPic[FD.Friend_FBID]);
									}
									else if (Load_Pic.myDict.TryGetValue(FD.Friend_FBID, out tx))
									{
										Debuger.Log("Load_Pic:" + FD.Friend_FBID);
										PMAL_photos.arrayList.Add(Load_Pic.myDict[FD.Friend_FBID]);
									}
									else
									{
										int rangeNum = UnityEngine.Random.Range(0, 14);
										PMAL_photos.arrayList.Add(listTexture[rangeNum]);
									}
								}
								if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)
								{
									Debuger.Log("得到的QQID號碼 = " + FD.Friend_FBID);
									if (MyQQData.QQPic_Dict.TryGetValue(FD.Friend_FBID, out tx))
									{
										PMAL_photos.arrayList.Add(MyQQData.QQPic_Dict[FD.Friend_FBID]);
									}
									else
									{
										int rangeNum = UnityEngine.Random.Range(0, 14);
										PMAL_photos.arrayList.Add(listTexture[rangeNum]);
									}
								}
							}
							if (readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE) != null)
							{
								// Example: with stored IDs {12, 40}, the row for ID 40 gets true
								// and the row for ID 7 keeps false.
								if (rankReadBoolFromLocal.Count((uint element) => element == TALRIVIAProtocol.Other_playerID[k]) == 1)
								{
									playerPowerValue[k] = true;
									PMAL_getPowerValue.arrayList.Add(playerPowerValue[k]);
								}
								else
								{
									PMAL_getPowerValue.arrayList.Add(playerPowerValue[k]);
								}
							}
							else
							{
								playerPowerValue[k] = false;
								PMAL_getPowerValue.arrayList.Add(playerPowerValue[k]);
							}
							k++;
						}
						// Leaves the polling loop after one server build.
						break;
					}
				}
				yield return new WaitForEndOfFrame();
			}
		}
		Debuger.Log("排名完成");
		isShowRank = true;
	}

	/// <summary>
	/// Each stored entry goes through uint.Parse, which throws on text that is not numeric or is
	/// out of range. Duplicate IDs are kept, and a duplicated ID then fails the exactly-once count,
	/// so that player's flag stays false.
	/// </summary>
	private void loadBoolFromLocalData()
	{
		if (readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE) == null)
		{
			return;
		}
		string[] ids = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE).ToArray(typeof(string));
		for (int i = 0; i < ids.Length; i++)
		{
			uint id = uint.Parse(ids[i]);
			rankReadBoolFromLocal.Add(id);
			Debuger.Log("******從本地讀出送好友能量資料有:" + ids.Length + " 筆" + id);
		}
	}
}
