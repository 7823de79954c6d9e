/*
 * Fills the before-level ranking (rank, name, score, model) into four PlayMaker lists when the
 * "show01" message arrives. Only an instance whose grandparent's name equals the PlayMaker global
 * "LevelName" builds the table. Up to six players come from TALRIVIAProtocol. Afterwards the code
 * sets isShowBeforeRank and clears isEntryInfoLevel, the flag TableRank's server build also waits
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Table_Rank : MonoBehaviour
{
	public PlayMakerArrayListProxy PMAL_Rank;

	public PlayMakerArrayListProxy PMAL_Names;

	public PlayMakerArrayListProxy PMAL_scores;

	public PlayMakerArrayListProxy PMAL_Models;

	private string parentName;

	public static bool isShowBeforeRank;

	/// <summary>
	/// Holds the instance whose Start ran last.
	/// </summary>
	public static Table_Rank Current;

	private void Start()
	{
		Current = this;
		Messenger.AddListener("show01", show);
	}

	public void show()
	{
		// Messenger may call this on a destroyed component, and the this != null check turns that
		// call into a no-op.
		if (this != null)
		{
			StartCoroutine(showBeforeRank());
		}
	}

	private IEnumerator showBeforeRank()
	{
		// Example: LevelName "01-03" matches only the object whose grandparent is named "01-03".
		string levelpoint = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmString("LevelName").ToString();
		parentName = transform.parent.parent.name;
		if (levelpoint == parentName)
		{
			// Both branches break, so the loop makes at most one pass. The coroutine never yields,
			// so it finishes inside StartCoroutine.
			while (true)
			{
				if (TALRIVIAProtocol.AllManBestScore > 0 && TALRIVIAProtocol.isEntryInfoLevel)
				{
					// Caps the row count: 4 players give 4 rows, and 10 players give 6.
					int limitNum = TALRIVIAProtocol.AllManBestScore;
					if (limitNum >= 6)
					{
						limitNum = 6;
					}
					DebugManager.Inst.AddDebug("前排名" + limitNum + " 人");
					Debuger.Log("前排名吧..." + limitNum + " 人");
					PMAL_Rank.arrayList.Clear();
					PMAL_Names.arrayList.Clear();
					PMAL_scores.arrayList.Clear();
					PMAL_Models.arrayList.Clear();
					int i = 0;
					while (i < limitNum)
					{
						// The protocol ID is cast to int to compare it with Friend_ID.
						FriendsData FD = FriendsInfo.friendsDataList.FirstOrDefault((FriendsData a) => a.Friend_ID == (int)TALRIVIAProtocol.Other_playerID[i]);
						PMAL_Rank.arrayList.Add(i + 1);
						if (TALRIVIAProtocol.Other_playerID[i] == TALRIVIAProtocol.playerID)
						{
							PMAL_Names.arrayList.Add(TALRIVIAProtocol.MyName);
						}
						else
						{
							Debuger.Log("朋友名字:" + FD.Friend_Name);
							PMAL_Names.arrayList.Add(FD.Friend_Name);
						}
						PMAL_scores.arrayList.Add((int)TALRIVIAProtocol.Other_BestScore[i]);
						if (TALRIVIAProtocol.Other_playerID[i] == TALRIVIAProtocol.playerID)
						{
							for (int j = 0; j < ReadData.rolearray.Length; j++)
							{
								if (Convert.ToInt32(FunMacro.user.useRoleId) == ReadData.rolearray[j].Id)
								{
									PMAL_Models.arrayList.Add(ReadData.rolearray[j].ClientNo);
									Debuger.Log("自己模型是:" + ReadData.rolearray[j].ClientNo);
									break;
								}
							}
						}
						else
						{
							int friendModel = FD.Friend_Model;
							PMAL_Models.arrayList.Add(friendModel);
							Debuger.Log("朋友模型編號 " + friendModel);
							DebugManager.Inst.AddDebug("模型編號 " + friendModel);
						}
						i++;
					}
					break;
				}
				// Reached when there are no players or the entry info is not ready; the table is
				// left empty.
				Debuger.Log("零人");
				PMAL_Rank.arrayList.Clear();
				PMAL_Names.arrayList.Clear();
				PMAL_scores.arrayList.Clear();
				PMAL_Models.arrayList.Clear();
				break;
			}
			Debuger.Log("前排名完成**********");
			isShowBeforeRank = true;
			TALRIVIAProtocol.isEntryInfoLevel = false;
		}
		yield break;
	}
}
