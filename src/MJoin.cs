/*
 * Builds the received-gift list for PlayMaker once friend pictures are ready. Each sender in
 * ValueSetting.GET_FRIEND_ID_DATA is matched to friend data and appended as one row across
 * parallel array lists, with a cached or default photo. isFinish1510 tells the visual state
 * machines that the list is done, or that there is nothing to show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MJoin : MonoBehaviour {
	/// <summary>
	/// The PMAL lists are parallel: entry k of each describes the same gift message.
	/// </summary>
	public PlayMakerArrayListProxy PMAL_FriendID;
	public PlayMakerArrayListProxy PMAL_FriendName;
	public PlayMakerArrayListProxy PMAL_FriendPhoto;
	public PlayMakerArrayListProxy PMAL_SendTime;
	public PlayMakerArrayListProxy PMAL_getPowerValue;
	[SerializeField]
	public PlayMakerArrayListProxy PMAL_sendGoods;
	public PlayMakerArrayListProxy PMAL_isGive;
	public static bool isFinish1510;
	/// <summary>
	/// Default avatars keyed 0..n-1. The random picks use keys 0 to 13, so at least 14 are needed.
	/// </summary>
	Dictionary<int,Texture2D> listTexture = new Dictionary<int,Texture2D>();//拿來接讀出來的texture

	void Start(){
		NotificationsManager.Instance.AddListener(this,"requestGetGoodManID");//1510 送禮物流程
		NotificationsManager.Instance.AddListener(this,"showGoodsList");//好友送禮物指定流程
		#region 抓所有預設玩家大頭圖資料
		object[] o = Resources.LoadAll("Textures");
		Texture2D[] tex = new Texture2D[o.Length];
		for (int i =0; i<o.Length; i++){
			tex[i] = (Texture2D)o[i];
			listTexture.Add(i,tex[i]);
		}
		#endregion
	}
	void requestGetGoodManID(){
		#region 調整物品數量
		// With messages pending nothing happens here; the list is filled later by showGoodsList.
		if(TALRIVIAProtocol.messageNum>0){
		}else{//無物品贈與
			Debuger.Log("s回傳無訊息,1510過");
			isFinish1510 = true;
		}
		#endregion
	}
	IEnumerator showGoodsList(){
		Debuger.Log("**** showGoodsList *** *");
		
		int[] year = new int[(int)TALRIVIAProtocol.messageNum];
		byte[] month = new byte[(int)TALRIVIAProtocol.messageNum];
		byte[] date = new byte[(int)TALRIVIAProtocol.messageNum];
		string[] str_year = new string[(int)TALRIVIAProtocol.messageNum];
		string[] str_month = new string[(int)TALRIVIAProtocol.messageNum];
		string[] str_date = new string[(int)TALRIVIAProtocol.messageNum];
		
		while(showFriends.hasFinishYjoin==false&&Load_Pic.isCompleteOtherPic==false) yield return new WaitForEndOfFrame();
		#region 有舊值則磨值
		// Only the ID list is checked, so all lists are taken to be the same length. All seven are
		// cleared together to keep rows aligned.
		if(PMAL_FriendID.arrayList.Count!=0){
			PMAL_FriendID.arrayList.Clear();
			PMAL_FriendName.arrayList.Clear();
			PMAL_FriendPhoto.arrayList.Clear();
			PMAL_SendTime.arrayList.Clear();
			PMAL_getPowerValue.arrayList.Clear();
			PMAL_sendGoods.arrayList.Clear();
			PMAL_isGive.arrayList.Clear();
		}
		#endregion
		while(true){
			// Waits frame by frame until either the friends view or Load_Pic reports its pictures
			// done, so the cache lookups below can find them.
			if(showFriends.hasFinishYjoin==true||Load_Pic.isCompleteOtherPic==true){
				for(int j=0;j<ValueSetting.GET_FRIEND_ID_DATA.userId.Count;j++){//己送過禮的好友數
				Debuger.Log("ValueSetting.GET_FRIEND_ID_DATA.userId.Count"+ValueSetting.GET_FRIEND_ID_DATA.userId.Count);
					for(int i=0;i<FriendsInfo.friendsMessageData.Length;i++){//所有的好友
						// IDs are compared by their string form. Example: senders [7, 9] and
						// friends [9, 3] give one row, for sender 9, using sendDate[1] and
						// messageId[1].
						if(ValueSetting.GET_FRIEND_ID_DATA.userId[j].ToString()==FriendsInfo.friendsMessageData[i].Friend_ID.ToString()){	
							PMAL_FriendID.arrayList.Add(FriendsInfo.friendsMessageData[i].Friend_ID.ToString());
							PMAL_FriendName.arrayList.Add(FriendsInfo.friendsMessageData[i].Friend_Name);
							Texture2D tx = null;
							if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.FB_Type){//FB
								
								Debuger.Log("@@@2FB好友指定第"+i+" "+FriendsInfo.friendsMessageData[i].Friend_ID);
								
								// Facebook lookup order is showFriends.dictPic, then
								// Load_Pic.myDict, then a random default avatar.
								if(showFriends.dictPic.TryGetValue(FriendsInfo.friendsMessageData[i].Friend_FBID, out tx)){
									Debuger.Log("FB好友指定第"+i+"位FBID:"+FriendsInfo.friendsMessageData[i].Friend_FBID);
									PMAL_FriendPhoto.arrayList.Add(showFriends.dictPic[FriendsInfo.friendsMessageData[i].Friend_FBID]);
									if(PMAL_FriendPhoto.arrayList == null){
										int rangeNum = Random.Range(0,14);
										
										PMAL_FriendPhoto.arrayList.Add(listTexture[rangeNum]);
									}
								}else if(Load_Pic.myDict.TryGetValue(FriendsInfo.friendsMessageData[i].Friend_FBID, out tx)){
									Debuger.Log("遊戲好友指定第"+i+"位FBID:"+FriendsInfo.friendsMessageData[i].Friend_FBID);
									PMAL_FriendPhoto.arrayList.Add(Load_Pic.myDict[FriendsInfo.friendsMessageData[i].Friend_FBID]);
									if(PMAL_FriendPhoto.arrayList == null){
										int rangeNum = Random.Range(0,14);
										
										PMAL_FriendPhoto.arrayList.Add(listTexture[rangeNum]);
									}
								}else{
									Debuger.Log("這邊");
									int rangeNum = Random.Range(0,14);
									PMAL_FriendPhoto.arrayList.Add(listTexture[rangeNum]);
								}
							}
							if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.QQ_Type){//QQ
								
								if(MyQQData.QQPic_Dict.TryGetValue(FriendsInfo.friendsMessageData[i].Friend_FBID, out tx)){
									PMAL_FriendPhoto.arrayList.Add(MyQQData.QQPic_Dict[FriendsInfo.friendsMessageData[i].Friend_FBID]);
								}else{
									int rangeNum = Random.Range(0,14);
									PMAL_FriendPhoto.arrayList.Add(listTexture[rangeNum]);
								}
							}
							PMAL_SendTime.arrayList.Add(ValueSetting.GET_FRIEND_ID_DATA.sendDate[j]);
							PMAL_getPowerValue.arrayList.Add(false);
							PMAL_sendGoods.arrayList.Add((int)ValueSetting.GET_FRIEND_ID_DATA.messageId[j]);
							
							Debuger.Log("物品編號"+(int)ValueSetting.GET_FRIEND_ID_DATA.messageId[j]);
							PMAL_isGive.arrayList.Add(false);
							// Only the first matching friend is used for each sender; senders with
							// no match add no row.
							break;
						}
					}
				}
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		// Set only after every row is built, so state machines waiting on it see complete lists.
		isFinish1510 = true;
	}
}
