/*
 * Rebuilds the achievement list shown to the player from ReadData.achievementsarray and the user's
 * progress, and fills the PlayMakerArrayListProxy lists on ValueSetting.K_Bag. A first pass visits
 * each proxy, reruns the same row filter and appends that proxy's column to
 * ValueSetting.SHOW_ACH_DATA. The filter skips received achievements and keeps one row per type.
 * The TitleNub column also writes Carry and Receive back into each achievement. A second pass
 * copies the columns into the proxies with completed rows first, and then "Yes" fires.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("Active")]
[Tooltip("設定成就資料")]
public class SetAchievements : FsmStateAction {
	/// <summary>
	/// Types that have already been given a row during the current proxy's scan. SetData renews
	/// this list for each proxy, so every column picks the same rows.
	/// </summary>
	List<int> listedTypes;
	
	public SetAchievements(){}
	public override void OnEnter(){
		Debuger.Log("------------------SetAchievements");
		listedTypes = new List<int>();
		SetData();
	}
	/// <summary>
	/// 更新資料
	/// </summary>
	void SetData(){
		// This is a global PlayMaker string. Only "CH" selects the Chinese title and description
		// fields; any other value selects the _en fields.
		string myUI = FsmVariables.GlobalVariables.FindFsmString("UI_Version").Value;
		// A fresh object on each run, so the columns start empty and no row from an earlier run
		// carries over.
		ValueSetting.SHOW_ACH_DATA = new ShowAchievementsData();

		// There is one proxy per column, told apart by referenceName. Each scan appends only to
		// the SHOW_ACH_DATA list that matches that name, and the filter picks the same rows for
		// every proxy.
		foreach(PlayMakerArrayListProxy var in ValueSetting.K_Bag.gameObject.GetComponents<PlayMakerArrayListProxy>()) {
			string name = var.referenceName.ToString ();
			// Emptied here, but filled again only in the second pass below.
			var.arrayList.Clear();

			listedTypes = new List<int>();

			for(int j = 0 ; j < ReadData.achievementsarray.Length ; j++)
			{
				bool isAdd = true;
				// An achievement whose ActId is already in achievementsReceiveFinish is left out
				// of every column.
				if(FunMacro.action.achievementsReceiveFinish.Count > 0)
				{
					for(int a = 0 ; a < FunMacro.action.achievementsReceiveFinish.Count; a++)
					{
						if(FunMacro.action.achievementsReceiveFinish[a] == ReadData.achievementsarray[j].ActId)
						{
							isAdd = false;
							break;
						}
					}
				}
				
				if(isAdd)
				{
					// Only the first unreceived achievement of each type, in array order, gets a
					// row. For example, when two type-2 entries are unreceived, only the earlier
					// one is shown.
					if(listedTypes.Count > 0)
					{
						for(int b = 0 ; b < listedTypes.Count; b++)
						{
							if(listedTypes[b] == ReadData.achievementsarray[j].Type)
							{
								isAdd = false;
								break;
							}
						}
					}
					
					if(isAdd)
					{
						// Type 8 is never recorded, so every unreceived type-8 entry gets its own
						// row.
						if(ReadData.achievementsarray[j].Type != 8)
						{
							listedTypes.Add(ReadData.achievementsarray[j].Type);
						}

						switch(name){
						case "ActID":
							ValueSetting.SHOW_ACH_DATA.ActId.Add(ReadData.achievementsarray[j].ActId);
							break;
						case "Name":
							if(myUI == "CH")
							{
								ValueSetting.SHOW_ACH_DATA.Name.Add(ReadData.achievementsarray[j].Title);
							}
							else
							{
								ValueSetting.SHOW_ACH_DATA.Name.Add(ReadData.achievementsarray[j].Title_en);
							}
							break;
						case "Explain":
							if(myUI == "CH")
							{
								ValueSetting.SHOW_ACH_DATA.Explain.Add(ReadData.achievementsarray[j].Des);
							}
							else
							{
								ValueSetting.SHOW_ACH_DATA.Explain.Add(ReadData.achievementsarray[j].Des_en);
							}
							break;
						// Appends the ClientNo of the first item whose ItemId equals AwardId.
						// Nothing is appended when no item matches.
						case "RewardID":
	                        for (int i = 0; i < ReadData.itemarray.Length; i++)
	                        {
								if(ReadData.achievementsarray[j].AwardId == ReadData.itemarray[i].ItemId)
                                {
									ValueSetting.SHOW_ACH_DATA.RewardID.Add(ReadData.itemarray[i].ClientNo);
                                    break;
                                }
	                        }
							break;
						case "RewardNub":
							ValueSetting.SHOW_ACH_DATA.RewardNub.Add(ReadData.achievementsarray[j].AwardNumber);
							break;
						// Uses the same Des/Des_en text as the Explain column.
						case "TitleName":
							if(myUI == "CH")
							{
								ValueSetting.SHOW_ACH_DATA.TitleName.Add(ReadData.achievementsarray[j].Des);
							}
							else
							{
								ValueSetting.SHOW_ACH_DATA.TitleName.Add(ReadData.achievementsarray[j].Des_en);
							}
							break;
						case "TitleNub":
							//等級
							int nowLevel;
							// TitleNub holds the progress shown toward the goal. Carry and Receive
							// are set to 1 when the goal is met and to 0 otherwise. Types other
							// than 1, 2, 3, 6, 7, 8 and 9 append nothing here.
							switch(ReadData.achievementsarray[j].Type){
							case 1:
								// levelPro is a numeric string that is compared as an int with
								// limitNo01. When the goal is met, TitleNub gets the limit's last
								// two digits: 205 gives 5 and 1203 gives 3.
								if( System.Convert.ToInt32(FunMacro.user.levelPro) >= ReadData.achievementsarray[j].limitNo01)
								{
									ReadData.achievementsarray[j].Carry = 1;
									ReadData.achievementsarray[j].Receive = 1;

									if(ReadData.achievementsarray[j].limitNo01.ToString().Length == 3)
									{
										ValueSetting.SHOW_ACH_DATA.TitleNub.Add(System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01.ToString().Substring(1,2)));
									}
									else
									{
										ValueSetting.SHOW_ACH_DATA.TitleNub.Add(System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01.ToString().Substring(2,2)));
									}
								}
								else
								{
									ReadData.achievementsarray[j].Carry = 0;
									ReadData.achievementsarray[j].Receive = 0;
									// A levelPro that ends in "00" shows 0 progress.
									if(FunMacro.user.levelPro.Substring(FunMacro.user.levelPro.Length-2,2) != "00")
									{
										if(FunMacro.user.levelPro.Length == 3)
										{
											int userLevel = System.Convert.ToInt32(FunMacro.user.levelPro);
											// Maps a level to a running index: the rounded
											// hundreds part minus 1, times 10, plus the last two
											// digits minus 1. For level 205, 205*0.01f rounds to
											// 2, giving (2-1)*10 + (5-1) = 14. A goal of 207 gives
											// 16, so TitleNub is 10-(16-14) = 8.
											int userEnd = (System.Convert.ToInt32(userLevel * 0.01f)-1) *10 + (System.Convert.ToInt32(userLevel.ToString().Substring(1,2))-1);
											int needLevel = ReadData.achievementsarray[j].limitNo01;
											int NeedEnd = (System.Convert.ToInt32(needLevel * 0.01f)-1) *10 + (System.Convert.ToInt32(needLevel.ToString().Substring(1,2))-1);
											ValueSetting.SHOW_ACH_DATA.TitleNub.Add(10-(NeedEnd-userEnd));
										}
										else
										{
											int userLevel = System.Convert.ToInt32(FunMacro.user.levelPro);
											int userEnd = (System.Convert.ToInt32(userLevel * 0.01f)-1) *10 + (System.Convert.ToInt32(userLevel.ToString().Substring(2,2))-1);
											int needLevel = ReadData.achievementsarray[j].limitNo01;
											int NeedEnd = (System.Convert.ToInt32(needLevel * 0.01f)-1) *10 + (System.Convert.ToInt32(needLevel.ToString().Substring(2,2))-1);
											ValueSetting.SHOW_ACH_DATA.TitleNub.Add(10-(NeedEnd-userEnd));
										}
									}
									else
									{
										ValueSetting.SHOW_ACH_DATA.TitleNub.Add(0);
									}
								}
								break;
							//治療次數
							case 2:
								// Types 2, 3, 6 and 7 follow one pattern. A count (isModelId,
								// isRoleId, upLvNumber or pumpNumber) is compared with limitNo02,
								// and TitleNub is the goal once it is reached and the current
								// count before that.
								if(FunMacro.role.isModelId.Count >= ReadData.achievementsarray[j].limitNo02)
								{
									ReadData.achievementsarray[j].Carry = 1;
									ReadData.achievementsarray[j].Receive = 1;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
								}
								else
								{
									ReadData.achievementsarray[j].Carry = 0;
									ReadData.achievementsarray[j].Receive = 0;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(FunMacro.role.isModelId.Count);
								}
								break;
							//獲得人數
							case 3:
								if(FunMacro.role.isRoleId.Count >= ReadData.achievementsarray[j].limitNo02)
								{
									ReadData.achievementsarray[j].Carry = 1;
									ReadData.achievementsarray[j].Receive = 1;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
								}
								else
								{
									ReadData.achievementsarray[j].Carry = 0;
									ReadData.achievementsarray[j].Receive = 0;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(FunMacro.role.isRoleId.Count);
								}
								break;
							//超重靈體升級次數
							case 6:
								if(FunMacro.user.upLvNumber >= ReadData.achievementsarray[j].limitNo02)
								{
									ReadData.achievementsarray[j].Carry = 1;
									ReadData.achievementsarray[j].Receive = 1;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
								}
								else
								{
									ReadData.achievementsarray[j].Carry = 0;
									ReadData.achievementsarray[j].Receive = 0;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(FunMacro.user.upLvNumber);
								}
								break;
							//超重靈體進化次數
							case 7:
								if(FunMacro.user.pumpNumber >= ReadData.achievementsarray[j].limitNo02)
								{
									ReadData.achievementsarray[j].Carry = 1;
									ReadData.achievementsarray[j].Receive = 1;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
								}
								else
								{
									ReadData.achievementsarray[j].Carry = 0;
									ReadData.achievementsarray[j].Receive = 0;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(FunMacro.user.pumpNumber);
								}
								break;
							case 8:
								// limitNo01 is joined as text with "01" and with "10", so a
								// limitNo01 of 2 gives Stage 201 and endStage 210.
								int Stage = System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01 + "01");
								int endStage = System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01 + "10");
								int StageStart,StageEnd;


								if(Stage.ToString().Length == 3)
								{
									// Uses the same index mapping as type 1. 201 gives (2-1)*10 +
									// 0 = 10 and 210 gives (2-1)*10 + 9 = 19, so the stars at
									// levelStar indices 10 through 19 are summed.
									StageStart = (System.Convert.ToInt32(Stage * 0.01f)-1) *10 + (System.Convert.ToInt32(Stage.ToString().Substring(1,2))-1);
									StageEnd = (System.Convert.ToInt32(endStage * 0.01f)-1) *10 + (System.Convert.ToInt32(endStage.ToString().Substring(1,2))-1);
								}
								else
								{
									StageStart = (System.Convert.ToInt32(Stage * 0.01f)-1) *10 + (System.Convert.ToInt32(Stage.ToString().Substring(2,2))-1);
									StageEnd = (System.Convert.ToInt32(endStage * 0.01f)-1) *10 + (System.Convert.ToInt32(endStage.ToString().Substring(2,2))-1);
								}
								nowLevel = 0;
								int findLevel;
								// findLevel stops the sum at StageEnd or at the end of levelStar,
								// whichever comes first. When levelStar does not reach StageStart,
								// the sum stays 0.
								if(FunMacro.user.levelStar.Count > StageEnd+1)
								{
									findLevel = StageEnd + 1;
								}
								else
								{
									findLevel = FunMacro.user.levelStar.Count;
								}
								
								if(FunMacro.user.levelStar.Count >= StageStart+1)
								{
									for(int i = StageStart ; i < findLevel ; i++)
									{
										nowLevel+=FunMacro.user.levelStar[i];
									}
								}

								if(nowLevel >= ReadData.achievementsarray[j].limitNo02)
								{
									ReadData.achievementsarray[j].Carry = 1;
									ReadData.achievementsarray[j].Receive = 1;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
								}
								else
								{
									ReadData.achievementsarray[j].Carry = 0;
									ReadData.achievementsarray[j].Receive = 0;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(nowLevel);
								}
								break;
							case 9:

								nowLevel = 0;
								// Type 9 sums the stars across the whole of levelStar.
								for(int i = 0 ; i < FunMacro.user.levelStar.Count ; i++)
								{
									nowLevel+=FunMacro.user.levelStar[i];
								}
								
								if(nowLevel >= ReadData.achievementsarray[j].limitNo02)
								{
									ReadData.achievementsarray[j].Carry = 1;
									ReadData.achievementsarray[j].Receive = 1;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
								}
								else
								{
									ReadData.achievementsarray[j].Carry = 0;
									ReadData.achievementsarray[j].Receive = 0;
									ValueSetting.SHOW_ACH_DATA.TitleNub.Add(nowLevel);
								}
								break;
							}
							break;
						// The case label includes a trailing space, so the proxy's referenceName
						// must include it too. Type 1 stores the last two digits of limitNo01;
						// every other type stores limitNo02.
						case "TitleLimit ":
							if(ReadData.achievementsarray[j].Type == 1)
							{
								if(ReadData.achievementsarray[j].limitNo01.ToString().Length == 3)
								{
									ValueSetting.SHOW_ACH_DATA.TitleLimit.Add(System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01.ToString().Substring(1,2)));
								}
								else
								{
									ValueSetting.SHOW_ACH_DATA.TitleLimit.Add(System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01.ToString().Substring(2,2)));
								}
							}
							else
							{
								ValueSetting.SHOW_ACH_DATA.TitleLimit.Add(ReadData.achievementsarray[j].limitNo02);
							}
							break;
						// CarryOut and ReceiveOut read Carry and Receive as the TitleNub branch
						// last set them. They hold this run's values only if the TitleNub proxy
						// comes earlier in GetComponents order; otherwise they show values left
						// from before this run.
						case "CarryOut":
							ValueSetting.SHOW_ACH_DATA.CarryOut.Add(ReadData.achievementsarray[j].Carry);
							break;
						case "ReceiveOut":
							ValueSetting.SHOW_ACH_DATA.ReceiveOut.Add(ReadData.achievementsarray[j].Receive);
							break;
						}
					}
				}
			}
		}

		// In the second pass, each proxy gets its column copied from SHOW_ACH_DATA. Completed rows
		// (CarryOut 1) come first and the rest follow, and each group keeps array order.
		foreach(PlayMakerArrayListProxy var in ValueSetting.K_Bag.gameObject.GetComponents<PlayMakerArrayListProxy>()) {
			string name = var.referenceName.ToString ();
			var.arrayList.Clear();

			// Every list is indexed up to ActId's count, so CarryOut and the list being read need
			// at least that many entries; otherwise the List indexer throws.
			for(int j = 0 ; j < ValueSetting.SHOW_ACH_DATA.ActId.Count ; j++)
			{
				if(ValueSetting.SHOW_ACH_DATA.CarryOut[j] == 1)
				{
					switch(name){
					case "ActID":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.ActId[j]);
						break;
					case "Name":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.Name[j]);
						break;
					case "Explain":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.Explain[j]);
						break;
					case "RewardID":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.RewardID[j]);
						break;
					case "RewardNub":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.RewardNub[j]);
						break;
					case "TitleName":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleName[j]);
						break;
					case "TitleNub":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleNub[j]);
						break;
					case "TitleLimit ":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleLimit[j]);
						break;
					case "CarryOut":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.CarryOut[j]);
						break;
					case "ReceiveOut":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.ReceiveOut[j]);
						break;
					}
				}
			}
			// Rows with CarryOut 0 follow. Rows with any other CarryOut value are not copied.
			for(int j = 0 ; j < ValueSetting.SHOW_ACH_DATA.ActId.Count ; j++)
			{
				if(ValueSetting.SHOW_ACH_DATA.CarryOut[j] == 0)
				{
					switch(name){
					case "ActID":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.ActId[j]);
						break;
					case "Name":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.Name[j]);
						break;
					case "Explain":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.Explain[j]);
						break;
					case "RewardID":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.RewardID[j]);
						break;
					case "RewardNub":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.RewardNub[j]);
						break;
					case "TitleName":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleName[j]);
						break;
					case "TitleNub":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleNub[j]);
						break;
					case "TitleLimit ":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleLimit[j]);
						break;
					case "CarryOut":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.CarryOut[j]);
						break;
					case "ReceiveOut":
						var.arrayList.Add(ValueSetting.SHOW_ACH_DATA.ReceiveOut[j]);
						break;
					}
				}
			}
		}

		Fsm.Event("Yes");
	}
}
