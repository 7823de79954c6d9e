/*
 * Fills parallel PlayMaker array lists with up to three recommended friends. Start registers
 * "requestPromote" and "showNext" with NotificationsManager and loads every texture under
 * Resources/Textures into listTexture, keyed by load order. requestPromote clears the lists after
 * 1.5 s when no friends are offered. showNext waits 2 s, clears the lists, then waits frame by
 * frame until the friend data and photos are flagged ready, appending one entry per friend. Both
 * paths set isFinish1506, and showNext resets the two readiness flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SJoin_1 : MonoBehaviour {
	public PlayMakerArrayListProxy PMAL_OtherID;
	public PlayMakerArrayListProxy PMAL_OtherName;
	public PlayMakerArrayListProxy PMAL_OtherModel;
	public PlayMakerArrayListProxy PMAL_OtherPhoto;
	public PlayMakerArrayListProxy PMAL_OtherMap;
	public PlayMakerArrayListProxy PMAL_OtherOnlineStatus;
	public PlayMakerArrayListProxy PMAL_OtherOfflineStatus;
	public PlayMakerArrayListProxy PMAL_OtherCurrentStatus;
	
	public static bool isFinish1506 = false;	//是否等刷新完再點擊
	public int num = 5;
	/// <summary>
	/// Keys run from 0 to the texture count minus one; the random fallback photo below needs keys 0
	/// to 13.
	/// </summary>
	Dictionary <int, Texture2D> listTexture = new Dictionary <int, Texture2D>();	
	/// <summary>
	/// Only the first num slots, at most three, are written.
	/// </summary>
	int[] sign = new int[10];

	void Start()
	{			  
		//注冊索求列表
		NotificationsManager.Instance.AddListener(this, "requestPromote");
		//注冊索求列表
		NotificationsManager.Instance.AddListener(this, "showNext");

		
		//讀取貼圖
		 Object[] list = Resources.LoadAll("Textures");
		 Texture2D[] textures = new Texture2D[list.Length];  
		for(int i = 0; i < list.Length; i++)
		{
		    textures[i] = (Texture2D)list[i];
		    listTexture.Add(i, textures[i]);
		}		
		
	}
	
	IEnumerator requestPromote()
	{
		yield return new WaitForSeconds(1.5f);
		// When friends are offered, this method leaves the lists for showNext to fill.
		if(TALRIVIAProtocol.promoteFriendNum > 0)
		{
			
		}	
		else
		{			
			Debuger.Log("沒有要推薦的人");	
			PMAL_OtherID.arrayList.Clear();
			PMAL_OtherName.arrayList.Clear();
			PMAL_OtherModel.arrayList.Clear();
			PMAL_OtherPhoto.arrayList.Clear();
			PMAL_OtherMap.arrayList.Clear();
			PMAL_OtherOnlineStatus.arrayList.Clear();
			PMAL_OtherOfflineStatus.arrayList.Clear();
			PMAL_OtherCurrentStatus.arrayList.Clear();							
			isFinish1506 = true;	//回應成功	
		}

	}	
	
	IEnumerator showNext()
	{		
		yield return new WaitForSeconds(2f);	//延遲顯示
		// The count is read once here. Example: promoteFriendNum 5 gives num 3; promoteFriendNum 2
		// gives num 2.
		num = TALRIVIAProtocol.promoteFriendNum;   	//人數	
		Debuger.Log("showNext列表的推薦好友人數是:" + num + "人");
		
		if(num >= 3)
		{			
			num = 3;	//最大值調整為3
		}
		
				
		PMAL_OtherID.arrayList.Clear();
		PMAL_OtherName.arrayList.Clear();
		PMAL_OtherModel.arrayList.Clear();
		PMAL_OtherPhoto.arrayList.Clear();
		PMAL_OtherMap.arrayList.Clear();
		PMAL_OtherOnlineStatus.arrayList.Clear();
        PMAL_OtherOfflineStatus.arrayList.Clear();
		PMAL_OtherCurrentStatus.arrayList.Clear();
		
	
		for(;;)
		{			
			// All three conditions must hold in the same frame; otherwise the loop yields until
			// the next frame.
			if(TALRIVIAProtocol.promoteFriendNum > 0
				&& recommendFriendsList.isOk == true
				 && Load_Pic.isLoadRecommandphotoOk == true)
			{
				for(int i = 0; i < num; i++)
				{								
					PMAL_OtherID.arrayList.Add(FriendsInfo.friendsPromoteData[i].Friend_ID.ToString());	
					PMAL_OtherName.arrayList.Add(FriendsInfo.friendsPromoteData[i].Friend_Name);	
					PMAL_OtherModel.arrayList.Add(FriendsInfo.friendsPromoteData[i].Friend_Model);	
					
				
					Texture2D tx = null;				
					// Login type 1 looks up photos in Load_Pic.myDict and type 4 in
					// MyQQData.QQPic_Dict, both keyed by Friend_FBID. Other login types add no
					// photo entry for the friend.
					if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)	//FB貼圖
					{
						if(Load_Pic.myDict.TryGetValue(FriendsInfo.friendsPromoteData[i].Friend_FBID, out tx))	//有fb图片
						{
							Debuger.Log("指定第" + i +"位");
							PMAL_OtherPhoto.arrayList.Add(Load_Pic.myDict[FriendsInfo.friendsPromoteData[i].Friend_FBID]);
						}
						else
						{
							// Integer Random.Range excludes its upper bound, so this picks one of
							// textures 0 to 13 when no photo is found.
							int rangeNum = Random.Range(0, 14);
							PMAL_OtherPhoto.arrayList.Add(listTexture[rangeNum]);
						}						
					}
					
					if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)	//QQ貼圖
					{
						if(MyQQData.QQPic_Dict.TryGetValue(FriendsInfo.friendsPromoteData[i].Friend_FBID, out tx))
						{
							Debuger.Log("指定第" + i + "位OpenID大寫: " + FriendsInfo.friendsPromoteData[i].Friend_FBID);
							PMAL_OtherPhoto.arrayList.Add(MyQQData.QQPic_Dict[FriendsInfo.friendsPromoteData[i].Friend_FBID]);
						}
						else
						{
							int rangeNum = Random.Range(0, 14);
							PMAL_OtherPhoto.arrayList.Add(listTexture[rangeNum]);
						}						
					}	
					PMAL_OtherMap.arrayList.Add(FriendsInfo.friendsPromoteData[i].Friend_MaxKun);	
					
					Debuger.Log("所在關卡: " + FriendsInfo.friendsPromoteData[i].Friend_MaxKun);
					
					sign[i] = FriendsInfo.friendsPromoteData[i].Friend_OnlineSign;
					Debuger.Log("燈號是: " + sign[i]);
					
					// Adds this friend's online flag and status text at the same index as the
					// entries above.
					showOnline(sign[i]);
				}
				break;
			}
			{
				yield return new WaitForEndOfFrame();	
			}
								
		}
		isFinish1506 = true;	//回應成功
		// Clearing both flags makes the next showNext wait for fresh data instead of reusing this
		// round's.
		recommendFriendsList.isOk = false;
		Load_Pic.isLoadRecommandphotoOk = false;
	}
	/// <summary>
	/// Code 0 adds true with adventuring text, and codes 1 to 3 add false with offline, three-days
	/// or sleeping text. Any other code adds nothing to either list. TW selects traditional
	/// characters, CT simplified, and anything else English.
	/// </summary>
	void showOnline(int i)
	{
		switch(i)
		{
			case 0:
				PMAL_OtherOnlineStatus.arrayList.Add(true);//綠色	
				if(LoadXmlMessage.Language == "TW")
				{
					PMAL_OtherOfflineStatus.arrayList.Add("冒險中");					
				}	
				else if(LoadXmlMessage.Language == "CT")
				{
					PMAL_OtherOfflineStatus.arrayList.Add("冒险中");	
                }
                else
				{
					PMAL_OtherOfflineStatus.arrayList.Add("Venturing");	
                }
				break;
			case 1:
			    PMAL_OtherOnlineStatus.arrayList.Add(false);//灰色
				if(LoadXmlMessage.Language == "TW")
				{
					PMAL_OtherOfflineStatus.arrayList.Add("離線..");					
				}	
				else if(LoadXmlMessage.Language == "CT")
				{
					PMAL_OtherOfflineStatus.arrayList.Add("离线..");	
                }
                else
				{
					PMAL_OtherOfflineStatus.arrayList.Add("Offline");	
                }				
			    break;
			case 2:
				PMAL_OtherOnlineStatus.arrayList.Add(false);//灰色
				if(LoadXmlMessage.Language == "TW" || LoadXmlMessage.Language == "CT")	
				{				
					PMAL_OtherOfflineStatus.arrayList.Add("3天前");	
                }
                else
				{
					PMAL_OtherOfflineStatus.arrayList.Add("3days ago");
                }				
			    break;
			case 3:
				PMAL_OtherOnlineStatus.arrayList.Add(false);//灰色			
				PMAL_OtherOfflineStatus.arrayList.Add("Zzz...");
			    break;
			default:
				return;
		}
	}

}
