/*
 * Prepares the mailbox. On entry it first puts any due compensation awards into mail when
 * ValueSetting.IS_LOADING_DATA is set, then clears that flag so the grant runs once per load. It
 * then rebuilds the CardID, Number and Message array list proxies on the E_SERVER object from the
 * parallel lists of GET_MAIL_AWARD_DATA. Award ids become ClientNo values, and message ids become
 * display text in Chinese or English. ReadData supplies the lookup tables and FunMacro the player
 * state, and "Yes" is sent once the lists are filled.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

[ActionCategory("Mail")]
[Tooltip("信箱")]
public class ShowMail : FsmStateAction
{
	private string itemName;
	private float nowtime;
    private bool flag;
	
	private string message;

	/// <summary>
	/// The start value and window length of the compensation rule being checked. Both are zeroed
	/// for each rule, so a rule for another platform stays at 0 and is skipped.
	/// </summary>
	private int ActStTime;
	private int ContinueDay;

	public override void OnEnter()
	{
		Debuger.Log("ShowMail");
		flag = true;
		nowtime = 0;
		// Runs only right after a data load; the flag is cleared afterwards whatever its value
		// was.
		if (ValueSetting.IS_LOADING_DATA)
			{
			LocalLoginToAward();
			}
		
		ValueSetting.IS_LOADING_DATA = false;
		
		DoStringCompare();
	}
	
	private void LocalLoginToAward()
	{
		Debuger.Log("LocalLoginToAward----------------");
		//補償條件
        if (ReadData.compensatory_array.Length == 0)
        {
			// With no compensation rules, the record of past one-time and daily grants is reset.
			FunMacro.compensatory.type01CurryOutNo = new List<int>();
            FunMacro.compensatory.type02DataString = 0;
        }
        else
        {
            for (int i = 0; i < FunMacro.compensatory.type01CurryOutNo.Count; i++)
            {
                    Debuger.Log(FunMacro.compensatory.type01CurryOutNo[i]);
                    Debuger.Log("---------------------------");

            }
            Debuger.Log(FunMacro.compensatory.type02DataString);

            for (int i = 0; i < ReadData.compensatory_array.Length; i++)
            {
                ActStTime = 0;
                ContinueDay = 0;
                // Rules for other platforms leave ActStTime at 0, and the check below treats that
                // as not applicable.
                if (ReadData.compensatory_array[i].platfrom == 1)// 補償platform = 1 只有 一般
                {
                    ActStTime = ReadData.compensatory_array[i].stDate;
                    ContinueDay = ReadData.compensatory_array[i].day;
                }

                if (ActStTime != 0)
                {
                    // A type 1 rule pays once per rule number. With stDate 100, day 7 and inttime
                    // 103: 103 >= 100 and 3 <= 7, so it pays and its no is stored. At inttime 108
                    // the gap of 8 exceeds 7, so nothing is given.
                    if (ReadData.compensatory_array[i].type == 1)// 補償條例單次補償就記錄他，不重複給
                    {
                        if (FunMacro.inttime >= ActStTime && (FunMacro.inttime - ActStTime) <= ContinueDay && FunMacro.compensatory.type01CurryOutNo.IndexOf(ReadData.compensatory_array[i].no) == -1)
                        {
                            FunMacro.compensatory.type01CurryOutNo.Add(ReadData.compensatory_array[i].no);
                            if (ReadData.compensatory_array[i].messageId01 != 0)
                            {
                                MessageBox.CreateMessageBox<int>(ReadData.compensatory_array[i].messageId01, null);
                            }
                            //把補償發到包包
                            FunMacro.AwardToMail(ReadData.compensatory_array[i].awardType, ReadData.compensatory_array[i].award, ReadData.compensatory_array[i].number, ReadData.compensatory_array[i].messageId02.ToString());
                        }

                    }
                    else if (ReadData.compensatory_array[i].type == 2)// 補償條例一天給一次
                    {
						// A type 2 rule pays at most once per inttime value. With type02DataString
						// at 103, a second check at 103 gives nothing, and one at 104 pays again.
						// The field is shared, so once one type 2 rule pays, every later type 2
						// rule in the same pass fails the < test.
						if (FunMacro.inttime >= ActStTime && (FunMacro.inttime - ActStTime) <= ContinueDay && FunMacro.compensatory.type02DataString < FunMacro.inttime)
                        {
                            FunMacro.compensatory.type02DataString = FunMacro.inttime;
                            if (ReadData.compensatory_array[i].messageId01 != 0)
                            {
                                MessageBox.CreateMessageBox<int>(ReadData.compensatory_array[i].messageId01, null);
                            }
                            //階段式連續登入獎勵內容在以此提示訊息'6'告知
                            for (int j = 0; j < ReadData.logincontinuousawarddata.awardType.Count; j++)
                            {
                                // Every entry of the continuous-login award table is mailed with
                                // the rule's messageId02 as its message.
                                FunMacro.AwardToMail(ReadData.logincontinuousawarddata.awardType[j], ReadData.logincontinuousawarddata.award[j], ReadData.logincontinuousawarddata.number[j], ReadData.compensatory_array[i].messageId02.ToString());
                            }
                        }
                    }
                }
            }
        }

		// Runs once after all rules are checked, even when none of them paid.
		FunMacro.UpdateUserData();
	}
	
	private void DoStringCompare()
	{
		Debuger.Log("DoStringCompare");
		Debuger.Log(ValueSetting.GET_MAIL_AWARD_DATA.idx.Count);

		itemName = String.Empty;
		// Only "CH" selects the Chinese fields; any other value uses the _en fields.
		string uiversion = FsmVariables.GlobalVariables.FindFsmString("UI_Version").Value;

		GameObject go = ValueSetting.E_SERVER;
		PlayMakerArrayListProxy[] arr = go.GetComponents<PlayMakerArrayListProxy>();
		// Proxies are matched by referenceName. Each named list is cleared and refilled, so
		// entering the state again does not add duplicate entries.
		for (int i = 0; i < arr.Length; i++)
		{
			switch (arr[i].referenceName)
			{
			case "CardID":
				arr[i].arrayList.Clear();
				if (ValueSetting.GET_MAIL_AWARD_DATA.award.Count > 0)
				{
					for (int j = 0; j < ValueSetting.GET_MAIL_AWARD_DATA.award.Count; j++)
					{
						// Each lookup stops at the first table entry whose id matches. An award
						// with no match, or with a kind outside 1 to 3, adds no ClientNo for that
						// mail.
						switch (ValueSetting.GET_MAIL_AWARD_DATA.kind[j])
						{
						case 1:
							for (int k = 0; k < ReadData.itemarray.Length; k++)
								{
									if(ReadData.itemarray[k].ItemId == ValueSetting.GET_MAIL_AWARD_DATA.award[j])
									{
										Debuger.Log("CardID : " + ReadData.itemarray[k].ClientNo);
										arr[i].arrayList.Add(ReadData.itemarray[k].ClientNo);
										break;
									}
								}
							break;
						case 2:
							for (int k = 0; k < ReadData.rolearray.Length; k++)
								{
									if(ReadData.rolearray[k].Id == ValueSetting.GET_MAIL_AWARD_DATA.award[j])
									{
										Debuger.Log("CardID : " + ReadData.rolearray[k].ClientNo);
										arr[i].arrayList.Add(ReadData.rolearray[k].ClientNo);
										break;
									}
								}
						    break;
						case 3:
							for (int k = 0; k < ReadData.showmodelarray.Length; k++)
								{
									if(ReadData.showmodelarray[k].Id == ValueSetting.GET_MAIL_AWARD_DATA.award[j])
									{
										Debuger.Log("CardID : " + ReadData.showmodelarray[k].ClientNo);
										arr[i].arrayList.Add(ReadData.showmodelarray[k].ClientNo);
										break;
									}
								}
							break;
						default:
								break;
						}
					}
				}
				break;
				
			case "Number":
				arr[i].arrayList.Clear();
				if (ValueSetting.GET_MAIL_AWARD_DATA.awardNumber.Count > 0)
				{
					// Award counts are copied unchanged, one per mail, in list order.
					for (int j = 0; j < ValueSetting.GET_MAIL_AWARD_DATA.awardNumber.Count; j++)
						{
					  		Debuger.Log("Number : " + ValueSetting.GET_MAIL_AWARD_DATA.awardNumber[j]);
							arr[i].arrayList.Add(ValueSetting.GET_MAIL_AWARD_DATA.awardNumber[j]);
						}
				}
				break;
				
			case "Message":
				arr[i].arrayList.Clear();

                if (ValueSetting.GET_MAIL_AWARD_DATA.message.Count > 0)
				{
                    Debuger.Log(ValueSetting.GET_MAIL_AWARD_DATA.message.Count);
                    for (int j = 0; j < ValueSetting.GET_MAIL_AWARD_DATA.message.Count; j++)
                    {
                            Debuger.Log(ValueSetting.GET_MAIL_AWARD_DATA.message[j]);
                            // Only the first system message whose id matches is used, because of
                            // the break after its text is added. A mail with no matching id adds
                            // no text.
                            for (int k = 0; k < ReadData.systemmessagearray.Length; k++)
                            {
                                if (ReadData.systemmessagearray[k].Id.ToString() == ValueSetting.GET_MAIL_AWARD_DATA.message[j])
                                {
                                    Debuger.Log("Message : " + ReadData.systemmessagearray[k].Message);
                                    // Message ids of 6 and above get the award name on a new line,
                                    // with a label for roles and fittings chosen by kind; lower
                                    // ids show only the message text. For example, id "7" with
                                    // kind 2 and role name X gives the message text, a newline,
                                    // the role label, then X.
                                    if (Convert.ToInt32(ValueSetting.GET_MAIL_AWARD_DATA.message[j]) >= 6)
                                    {
                                        switch (ValueSetting.GET_MAIL_AWARD_DATA.kind[j])
                                        {
                                            case 1:

                                                for (int l = 0; l < ReadData.itemarray.Length; l++)
                                                {
                                                    if (ReadData.itemarray[l].ItemId == ValueSetting.GET_MAIL_AWARD_DATA.award[j])
														{
															if(uiversion == "CH"){
	                                                        	itemName = ReadData.itemarray[l].ItemName;
														}else{
															itemName = ReadData.itemarray[l].ItemName_en;
														}
                                                        // Setting l to the length ends the search at the
                                                        // first match; the role and fitting loops below do
                                                        // the same.
                                                        l = ReadData.itemarray.Length;
                                                    }
                                                }
												if(uiversion == "CH"){
													message = ReadData.systemmessagearray[k].Message + "\n" + itemName;
												}else{
													message = ReadData.systemmessagearray[k].Message_en + "\n" + itemName;
												}
                                                break;
                                            case 2:
                                                for (int l = 0; l < ReadData.rolearray.Length; l++)
                                                {
                                                    if (ReadData.rolearray[l].Id == ValueSetting.GET_MAIL_AWARD_DATA.award[j])
														{
															if(uiversion == "CH"){
	                                                        	itemName = ReadData.rolearray[l].Name;
														}else{
															itemName = ReadData.rolearray[l].Name_en;
														}
                                                        l = ReadData.rolearray.Length;
                                                    }
                                                }
												if(uiversion == "CH"){
													message = ReadData.systemmessagearray[k].Message + "\n角色 - " + itemName;
												}else{
													message = ReadData.systemmessagearray[k].Message_en + "\nRole - " + itemName;
												}
                                                break;
                                            case 3:
                                                for (int l = 0; l < ReadData.showmodelarray.Length; l++)
                                                {
                                                    if (ReadData.showmodelarray[l].Id == ValueSetting.GET_MAIL_AWARD_DATA.award[j])
														{
															if(uiversion == "CH"){
	                                                        	itemName = ReadData.showmodelarray[l].Name;
														}else{
															itemName = ReadData.showmodelarray[l].Name_en;
														}
                                                        l = ReadData.showmodelarray.Length;
                                                    }
                                                }
												if(uiversion == "CH"){
													message = ReadData.systemmessagearray[k].Message + "\n造型 - " + itemName;
												}else{
													message = ReadData.systemmessagearray[k].Message_en + "\nFitting - " + itemName;
												}
                                                break;
                                            default:
                                                break;
                                        }
                                       
                                    }
                                    else
									{
			                             if(uiversion == "CH"){
											message = ReadData.systemmessagearray[k].Message;
			                             }
			                             else
			                             {
											message = ReadData.systemmessagearray[k].Message_en;
			                             }
                                    }
                                     Debuger.Log("Message : " + message);
                                     arr[i].arrayList.Add(message);
                                    break;
                                }
                            }
                    }
				}
				break;
			default:break;
			}
		}
		Fsm.Event("Yes");
	}
}
