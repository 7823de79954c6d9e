/*
 * Claims a single mail award chosen by the mMailNo index. It looks up the mail's text and award
 * name, reports it to analytics, grants the award through FunMacro, then removes that mail from
 * the parallel lists in both GET_MAIL_AWARD_DATA and FunMacro.mail before updating user data.
 * Everything runs in OnEnter. The finally block always sends "Yes", even when a lookup or removal
 * throws.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System;

[ActionCategory("Mail")]
[Tooltip("接收信件(單一封)")]
public class ReceiveMail : FsmStateAction 
{
	private int count;
	private float nowtime;
	/// <summary>
	/// Index into the GET_MAIL_AWARD_DATA lists; it is read once on entry.
	/// </summary>
	public FsmInt mMailNo;
	
	private int index;
	
	private int idx;
	private int SN;
	private int clientno;
	
	public override void OnEnter()
	{
		Debuger.Log("ReceiveMail");
		Debuger.Log("mMailNo : " + mMailNo.Value);
		this.count = 0;
		
		index = mMailNo.Value;

		UpDateData();
	}
	
	private void UpDateData()
	{
		Debuger.Log("UpDateData");
		try
		{
			int i, j;
			string dataString = String.Empty;
			string itemName = String.Empty;
			for (i = 0; i < ReadData.systemmessagearray.Length; i++)
				{
				// Every matching system message is processed, so when ids repeat, the last match
				// sets dataString.
				if (ReadData.systemmessagearray[i].Id.ToString() == ValueSetting.GET_MAIL_AWARD_DATA.message[index])
					{
					Debuger.Log("Message : " + ReadData.systemmessagearray[i].Message);
					if (ValueSetting.GET_MAIL_AWARD_DATA.message[index] == "6" || ValueSetting.GET_MAIL_AWARD_DATA.message[index] == "7")
					{
						// kind picks the lookup table: 1 for items, 2 for roles, 3 for show
						// models. Any other kind leaves itemName empty.
						switch (ValueSetting.GET_MAIL_AWARD_DATA.kind[index])
						{
						case 1:
							for (j = 0; j < ReadData.itemarray.Length; j++)
								{
									if(ReadData.itemarray[j].ItemId == ValueSetting.GET_MAIL_AWARD_DATA.award[index])
									{
										itemName = ReadData.itemarray[j].ItemName;
										j = ReadData.itemarray.Length;
									}
								}
							break;
						case 2:
							for (j = 0; j < ReadData.rolearray.Length; j++)
								{
									if(ReadData.rolearray[j].Id == ValueSetting.GET_MAIL_AWARD_DATA.award[index])
									{
										itemName = ReadData.rolearray[j].Name;
										j = ReadData.rolearray.Length;
									}
								}
							break;
						case 3:
							for (j = 0; j < ReadData.showmodelarray.Length; j++)
								{
									if(ReadData.showmodelarray[j].Id == ValueSetting.GET_MAIL_AWARD_DATA.award[index])
									{
										itemName = ReadData.showmodelarray[j].Name;
										j = ReadData.showmodelarray.Length;
									}
								}
							break;
						default:break;
						}
					    dataString = ReadData.systemmessagearray[i].Message + "(" + itemName + ")";
					}
					else
					{
						dataString = ReadData.systemmessagearray[i].Message;
					}
					}
				}
			Debuger.Log("Message : " + dataString);
			GameAnalytics.Reward(ValueSetting.GET_MAIL_AWARD_DATA.awardNumber[index], dataString);//ok
			
			// Must run before the RemoveAt calls, because it reads kind, award and awardNumber at
			// this same index.
			GiveMailAward();
			
			// Removing shifts later mails down one place. After index 2 of 5 is removed, the old
			// index 3 becomes 2, so an index kept from before now points at a different mail.
			ValueSetting.GET_MAIL_AWARD_DATA.kind.RemoveAt(index);
			ValueSetting.GET_MAIL_AWARD_DATA.award.RemoveAt(index);
			ValueSetting.GET_MAIL_AWARD_DATA.awardNumber.RemoveAt(index);
			ValueSetting.GET_MAIL_AWARD_DATA.message.RemoveAt(index);
			
			FunMacro.mail.kind.RemoveAt(index);
			FunMacro.mail.award.RemoveAt(index);
			FunMacro.mail.number.RemoveAt(index);
			FunMacro.mail.messageId.RemoveAt(index);
			FunMacro.UpdateUserData();
			Debuger.Log(FunMacro.user.diamond);
			Debuger.Log(FunMacro.mail.award.Count);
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
	
	/// <summary>
	/// Finds the award's ClientNo in the table chosen by kind, stopping at the first id match. It
	/// then passes that ClientNo and the award count to FunMacro.ReceiveAward.
	/// </summary>
	private void GiveMailAward()
	{
			switch (ValueSetting.GET_MAIL_AWARD_DATA.kind[index])
			{
			case 1:
				for (int i = 0; i < ReadData.itemarray.Length; i++)
					{
						if(ReadData.itemarray[i].ItemId == ValueSetting.GET_MAIL_AWARD_DATA.award[index])
						{
							Debuger.Log("CardID : " + ReadData.itemarray[i].ClientNo);
							clientno = ReadData.itemarray[i].ClientNo;
							break;
						}
					}
				break;
			case 2:
				for (int i = 0; i < ReadData.rolearray.Length; i++)
					{
						if(ReadData.rolearray[i].Id == ValueSetting.GET_MAIL_AWARD_DATA.award[index])
						{
							Debuger.Log("CardID : " + ReadData.rolearray[i].ClientNo);
							clientno = ReadData.rolearray[i].ClientNo;
						     break;
						}
					}
				break;
			case 3:
				for (int i = 0; i < ReadData.showmodelarray.Length; i++)
					{
						if(ReadData.showmodelarray[i].Id == ValueSetting.GET_MAIL_AWARD_DATA.award[index])
						{
							Debuger.Log("CardID : " + ReadData.showmodelarray[i].ClientNo);
							clientno = ReadData.showmodelarray[i].ClientNo;
							break;
						}
					}
				break;
			default:break;
			}
			FunMacro.ReceiveAward(clientno, ValueSetting.GET_MAIL_AWARD_DATA.awardNumber[index]);
	}
}
