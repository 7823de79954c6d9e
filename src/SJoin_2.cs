/*
 * Fills parallel PlayMaker array lists with the one friend found by a search. Start registers
 * "requestMyFriend" and "showrecommendFriend" with NotificationsManager and loads every texture
 * under Resources/Textures for fallback photos. requestMyFriend clears the lists after 1.5 s when
 * the search failed. showrecommendFriend waits 1.5 s, clears all lists, waits frame by frame for
 * search, query and photo flags, then writes entry 0 of friendsSearchData. Both paths set
 * isFinish1500; showrecommendFriend also resets all three flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SJoin_2 : MonoBehaviour {
	public PlayMakerArrayListProxy PMAL_OtherName;
	public PlayMakerArrayListProxy PMAL_OtherModel;
	public PlayMakerArrayListProxy PMAL_OtherPhoto;
	public PlayMakerArrayListProxy PMAL_OtherMap;	
	public PlayMakerArrayListProxy PMAL_OtherOnlineStatus;
	public PlayMakerArrayListProxy PMAL_OtherOfflineStatus;
	public PlayMakerArrayListProxy PMAL_OtherCurrentStatus;
	
	int sign;
	
	public static bool isFinish1500 = false;	//是否等刷新完再搜尋
	
	/// <summary>
	/// Keys follow load order; the random fallback below needs keys 0 to 13.
	/// </summary>
	Dictionary <int, Texture2D> listTexture = new Dictionary <int, Texture2D>();
	
	void Start()
	{		
		//注冊索求列表(下一關)
		NotificationsManager.Instance.AddListener(this, "requestMyFriend");
		//注冊索求列表(推薦列表)
		NotificationsManager.Instance.AddListener(this, "showrecommendFriend");
        
	
		//讀取貼圖
		 Object[] list = Resources.LoadAll("Textures");
		 Texture2D[] textures = new Texture2D[list.Length];  
		for(int i = 0; i < list.Length; i++)
		{
		    textures[i] = (Texture2D)list[i];
		    listTexture.Add(i, textures[i]);
		}		
	}
	
	IEnumerator requestMyFriend()
	{
		DebugManager.Inst.AddDebug("requestMyFriend");
		yield return new WaitForSeconds(1.5f);		
		// On a successful search the lists are left for showrecommendFriend to fill.
		if(TALRIVIAProtocol.isSearchSuccess == true)
		{
			
		}
		else
		{
			PMAL_OtherName.arrayList.Clear();
			PMAL_OtherModel.arrayList.Clear();			
			PMAL_OtherPhoto.arrayList.Clear();
			PMAL_OtherMap.arrayList.Clear();
			PMAL_OtherOnlineStatus.arrayList.Clear();
			PMAL_OtherOfflineStatus.arrayList.Clear();
			PMAL_OtherCurrentStatus.arrayList.Clear();
			isFinish1500 = true;	//回應成功
		}
	}	
    IEnumerator showrecommendFriend()
    {
		yield return new WaitForSeconds(1.5f);
		
		PMAL_OtherName.arrayList.Clear();	
		PMAL_OtherModel.arrayList.Clear();	
		PMAL_OtherPhoto.arrayList.Clear();
        PMAL_OtherMap.arrayList.Clear();	
		PMAL_OtherOnlineStatus.arrayList.Clear();
        PMAL_OtherOfflineStatus.arrayList.Clear();
		PMAL_OtherCurrentStatus.arrayList.Clear();


        for(;;)
        {
			// Yields one frame per pass until all three flags are true together.
			if(TALRIVIAProtocol.isSearchSuccess == true
				&& queryPersonInfo.isStart == true
				    && Load_Pic.isLoadSearchPhotoOk == true)
            {
				PMAL_OtherName.arrayList.Add(FriendsInfo.friendsSearchData[0].Friend_Name);	
				// The model is stored as an int here, while the recommended list stores
				// Friend_Model unchanged.
				PMAL_OtherModel.arrayList.Add(System.Convert.ToInt32(FriendsInfo.friendsSearchData[0].Friend_Model));	
				
				Texture2D tx = null;	
								
				// Only login types 1 and 4 add a photo: the stored picture when Friend_FBID has
				// one, otherwise a random texture 0 to 13.
				if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)	//FB
				{			
					if(Load_Pic.myDict.TryGetValue(FriendsInfo.friendsSearchData[0].Friend_FBID, out tx))	//有fb图片
					{
						PMAL_OtherPhoto.arrayList.Add(Load_Pic.myDict[FriendsInfo.friendsSearchData[0].Friend_FBID]);				
					}
					else
					{
						int rangeNum = Random.Range(0, 14);
						PMAL_OtherPhoto.arrayList.Add(listTexture[rangeNum]);
					}
				}
				
				if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)	//QQ
				{
					if(MyQQData.QQPic_Dict.TryGetValue(FriendsInfo.friendsSearchData[0].Friend_FBID, out tx))
					{
						Debuger.Log("指定OpenID大寫: " + FriendsInfo.friendsSearchData[0].Friend_FBID);
						PMAL_OtherPhoto.arrayList.Add(MyQQData.QQPic_Dict[FriendsInfo.friendsSearchData[0].Friend_FBID]);
					}
					else
					{
						int rangeNum = Random.Range(0, 14);
						PMAL_OtherPhoto.arrayList.Add(listTexture[rangeNum]);
					}
				}					
					
				
				PMAL_OtherMap.arrayList.Add(FriendsInfo.friendsSearchData[0].Friend_MaxKun);	
				Debuger.Log("搜尋列表所在關卡: " + FriendsInfo.friendsSearchData[0].Friend_MaxKun);
				
				sign = FriendsInfo.friendsSearchData[0].Friend_OnlineSign;
				Debuger.Log("搜尋列表燈號是: " + sign);
				// Adds the online flag and status text; an unknown code adds neither.
				showOnline(sign);
				
				Debuger.Log("搜尋列表通過 ");
                break;
			}
            {
                yield return new WaitForEndOfFrame();
            }
        }
		isFinish1500 = true;	//回應成功
		// Resetting all three flags makes the next search wait for new results.
		TALRIVIAProtocol.isSearchSuccess = false;
		queryPersonInfo.isStart = false;
        Load_Pic.isLoadSearchPhotoOk = false;
    }
	/// <summary>
	/// Same mapping as the recommended list: 0 online, 1 offline, 2 three days, 3 sleeping. TW uses
	/// traditional characters, CT simplified, and other languages English.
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
