/*
 * Claims every pending mail award in one batch. On entry it sends one 15-11 request for each entry
 * of the idx and sn lists, then polls in OnUpdate. While CRECIVE_MAIL_FLAG stays set, it resends
 * the whole batch once after 10 seconds and gives up after another 10. Once the flag is cleared,
 * GET_MAIL_OBJECT_STATE decides between recording the awards and sending "Not".
 * GET_MAIL_AWARD_DATA is shared state whose parallel lists are read by the same index, and they
 * are cleared after a successful claim.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System;

[ActionCategory("Mail")]
[Tooltip("接收信件(全部---沒有用了)")]
public class ReceiveAllMail : FsmStateAction 
{
	private int count;//接收後 等待時間結束有完成才count＋1  完成後 出提示訊息
	private float nowtime;
	private int i;
	
	public override void OnEnter()
	{
		Debuger.Log("ReceiveAllMail");
		this.count = 0;
		
		// The flag is set before any request goes out, so OnUpdate treats the batch as unanswered
		// until other code clears it.
		TALRIVIAProtocol.CRECIVE_MAIL_FLAG = true;
		TALRIVIAProtocol.GET_MAIL_OBJECT_STATE = 0;
		
		DoStringCompare();
	}
	private void DoStringCompare()
	{
		Debuger.Log("DoStringCompare");
		nowtime = Time.realtimeSinceStartup;
		for (i = 0; i < ValueSetting.GET_MAIL_AWARD_DATA.idx.Count; i++)
		{
			int id = ValueSetting.GET_MAIL_AWARD_DATA.idx[i];
			int sn = ValueSetting.GET_MAIL_AWARD_DATA.sn[i];
			
			// Each request carries the mail's idx as a ushort, then its sn as a uint, before
			// SendMsg sends message 15, 11. An idx above 65535 is cut down by the cast.
			MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>((ushort)id);
			MonoSingleton<TALRIVIASocket>.Inst.Push<uint>((uint)sn);
			MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 11);
			
			Debuger.Log("idx:" + id + " SN:" + sn + "從YJoin TakeAnimaID 送出 c 15-11");
		}
	}
	public override void OnUpdate()
	{
		if (TALRIVIAProtocol.CRECIVE_MAIL_FLAG)
			{
				// With count starting at 0: if the state is entered at 0 s, the batch is resent at
				// 10 s and count becomes 1; at 20 s a message box is shown and "Not" is sent.
				if (Time.realtimeSinceStartup - nowtime >= 10.0f)
					{
					if (count < 1)
						{
						count++;
						nowtime = Time.realtimeSinceStartup;
						for (i = 0; i < ValueSetting.GET_MAIL_AWARD_DATA.idx.Count; i++)
							{
							int id = ValueSetting.GET_MAIL_AWARD_DATA.idx[i];
							int sn = ValueSetting.GET_MAIL_AWARD_DATA.sn[i];
				
							MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>((ushort)id);
							MonoSingleton<TALRIVIASocket>.Inst.Push<uint>((uint)sn);
							MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 11);
							}
						
						} else
						{
						MessageBox.CreateMessageBox<int>(35, null);
						Fsm.Event("Not");
						}
					}
			} else
			{
			Check();
			}
	}
	private void Check()
	{
		Debuger.Log("Check : " + TALRIVIAProtocol.GET_MAIL_OBJECT_STATE);
		// Only state 1 leads to recording the awards; 0, which is set on entry, or any other value
		// ends with "Not".
		switch(TALRIVIAProtocol.GET_MAIL_OBJECT_STATE)
			{
			case 1:
				UpDateData();
				break;
			default:
				Fsm.Event("Not");
				break;
			}
	}
	
	private void UpDateData()
	{
		Debuger.Log("UpDateData");
		
		try
		{
			int i, j, k;
			string dataString = String.Empty;
			string itemName = String.Empty;
			for (i = 0; i < ValueSetting.GET_MAIL_AWARD_DATA.idx.Count; i++)
				{
				for (j = 0; j < ReadData.systemmessagearray.Length; j++)
					{
					if (ReadData.systemmessagearray[j].Id.ToString() == ValueSetting.GET_MAIL_AWARD_DATA.message[i])
						{
						Debuger.Log("Message : " + ReadData.systemmessagearray[j].Message);
						if (ValueSetting.GET_MAIL_AWARD_DATA.message[i] == "6" || ValueSetting.GET_MAIL_AWARD_DATA.message[i] == "7")
						{
							if (FsmVariables.GlobalVariables.GetFsmString("UI_Version").ToString() == "CT")
							{

								// CN_ITEM_LIST_ARRAY is read as id and name pairs. For
								// {"101","A","102","B"} and award 102, k=2 matches and itemName
								// becomes "B". Setting k to the length ends the loop, and k+1 <
								// Length keeps an odd last entry from being read.
								for (k = 0; k + 1 < ValueSetting.CN_ITEM_LIST_ARRAY.Length; k+=2)
									{
									if(ValueSetting.CN_ITEM_LIST_ARRAY[k] == ValueSetting.GET_MAIL_AWARD_DATA.award[i].ToString())
										{
										itemName = ValueSetting.CN_ITEM_LIST_ARRAY[k + 1];
										k = ValueSetting.CN_ITEM_LIST_ARRAY.Length;
										}
									}
							}
							else
							{
								for (k = 0; k < ReadData.itemarray.Length; k++)
									{
										if(ReadData.itemarray[k].ItemId == ValueSetting.GET_MAIL_AWARD_DATA.award[i])
										{
											itemName = ReadData.itemarray[k].ItemName;
											k = ReadData.itemarray.Length;
										}
									}
						    	}
							dataString = ReadData.systemmessagearray[j].Message + "(" + itemName + ")";
						 }
						 else
						 {
							dataString = ReadData.systemmessagearray[j].Message;
						 }
					   }
				  	}
				Debuger.Log("Message : " + dataString);
				// One analytics reward is reported per mail, with its award count and text.
				GameAnalytics.Reward(ValueSetting.GET_MAIL_AWARD_DATA.awardNumber[i], dataString);//ok
				}
			// The lists are cleared only after every mail has been reported. An exception skips
			// the clearing, but finally still sends "Yes".
			ValueSetting.GET_MAIL_AWARD_DATA.idx.Clear();
			ValueSetting.GET_MAIL_AWARD_DATA.sn.Clear();
			ValueSetting.GET_MAIL_AWARD_DATA.award.Clear();
			ValueSetting.GET_MAIL_AWARD_DATA.awardNumber.Clear();
			ValueSetting.GET_MAIL_AWARD_DATA.message.Clear();
		}
		catch(Exception)
		{
			
		}
		finally
		{
			Debuger.Log("mail Yes");
			Fsm.Event("Yes");
		}
		
	}
}
