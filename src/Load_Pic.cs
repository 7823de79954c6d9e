/*
 * Downloads friends' profile pictures from Facebook or QQ and caches them by friend ID, in myDict
 * or MyQQData.QQPic_Dict. The network is chosen by myLevelRecord.loginTypeNum: 1 means Facebook
 * and 4 means QQ. Four notification-driven routines each choose which friends to fetch: game
 * friends, promoted, invited or the search result. Each routine starts one download coroutine per
 * friend with its own mode, which decides the target, ready flag
 * and notification the download counts toward when it finishes.
 * count_Coroutine counts downloads in flight and limits how many the friend and promote routines
 * start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Load_Pic : MonoBehaviour{
	/// <summary>
	/// Both limits are tested with "&gt;", so a routine keeps starting downloads until more than
	/// this many are in flight.
	/// </summary>
	private const int max_Coroutine = 5;
	private const int max_promotCoroutine = 3;

	public const string FB_Base_URL = "https://graph.facebook.com/";//Facebook網址
	public const string QQ_Base_URL = "http://q.qlogo.cn/qqapp/YOUR_QQ_APP_ID/";//QQ網址
	#region refresh Pic 相關
	//重新整理指定頭像
	public static bool isCompleteOtherPic;
	//重新整理推薦頭像
	public static bool isLoadRecommandphotoOk;
	//重新整理邀請頭像
	public static bool isLoadApplicationPhotoOk;
	//重新整理搜尋頭像
	public static bool isLoadSearchPhotoOk;
	//暫存圖片的字典
	public static Dictionary<string,Texture2D> myDict = new Dictionary<string,Texture2D>();
	/// <summary>
	/// Built-in default avatars, keyed 0..n-1 in load order. The random fallbacks pick keys 0 to
	/// 13, so the Textures folder needs at least 14 of them.
	/// </summary>
	Dictionary<int,Texture2D> listTexture = new Dictionary<int,Texture2D>();
	public static Load_Pic current;
	public int count_Coroutine;//計數器
	/// <summary>
	/// Number of pictures the game-friend list still expects. Friends whose picture is already held
	/// are subtracted from it.
	/// </summary>
	private int myOtherNeedCount;//target兩圖共須作幾次
	/// <summary>
	/// Index in FriendsInfo.friendsDataList where the next myFriendsList pass resumes. It is kept
	/// between passes and reset when a run starts.
	/// </summary>
	private int nextFriendIndex;
	private Texture2D MyPic;
	/// <summary>
	/// Downloads completed in each mode (indexed by mode). When one reaches that mode's target, the
	/// ready notification is posted and it returns to 0.
	/// </summary>
	public int[] tempCount = new int[5];
	#endregion
	void Awake () {
		// Only the first instance survives: later copies destroy their whole GameObject, and the
		// kept one persists across scene loads as current.
		if (current != null && current != this)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			current = this;
		}
	}
	void Start () {
		// The listener names match the coroutine names below; each notification starts the
		// download pass for one list.
		NotificationsManager.Instance.AddListener(this,"myFriendsList");
		NotificationsManager.Instance.AddListener(this,"promoteDownload");
		NotificationsManager.Instance.AddListener(this,"invitedDownload");
		NotificationsManager.Instance.AddListener(this,"FindFriendDownload");
		#region 抓所有預設玩家大頭圖資料
		object[] o = Resources.LoadAll("Textures");
		Texture2D[] tex = new Texture2D[o.Length];
		for (int i =0; i<o.Length; i++){
			// The cast throws if anything other than a Texture2D sits under Resources/Textures.
			tex[i] = (Texture2D)o[i];
			listTexture.Add(i,tex[i]);
		}
		#endregion
	}
	#region myFriendsList
	IEnumerator myFriendsList(){
		Debuger.Log("解出為:"+TALRIVIAProtocol.AllFriendNub+"  "+FriendsInfo.friendsDataList.Count);
		myOtherNeedCount = TALRIVIAProtocol.AllFriendNub;
		nextFriendIndex = 0;
		// Runs in passes 0.1 s apart until every friend index has been visited. While AllFriendNub
		// is zero or less, nothing advances and the loop keeps polling.
		while(nextFriendIndex<FriendsInfo.friendsDataList.Count){
			if(TALRIVIAProtocol.AllFriendNub>0){
				for(int i=nextFriendIndex;i<FriendsInfo.friendsDataList.Count;i++){
					if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.FB_Type){
						#region FB平台
						if(showFriends.dictName.ContainsKey(FriendsInfo.friendsDataList[i].Friend_FBID)){
							Debuger.Log("己有FB頭像,跳過計算");
							myOtherNeedCount-=1;
						}else{
							// Breaking here leaves nextFriendIndex on this friend, so the next pass retries
							// it. Starting from count_Coroutine at 0, six downloads start (0
							// through 5) before 6 > 5 ends the pass.
							if(count_Coroutine>max_Coroutine){
								break;
							}
							StartCoroutine(TextureCallBack(FriendsInfo.friendsDataList[i].Friend_FBID,1));
							count_Coroutine++;
							Debuger.Log("自動開始計算遊戲好友頭像"+FriendsInfo.friendsDataList[i].Friend_Name);
						}
						#endregion
					}
					if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.QQ_Type){
						#region QQ平台
						if(MyQQData.QQFriendList.Contains(FriendsInfo.friendsDataList[i].Friend_FBID)){
							Debuger.Log("己有QQ頭像,跳過計算"+FriendsInfo.friendsDataList[i].Friend_FBID);
							myOtherNeedCount-=1;
						}else{
							if(count_Coroutine>max_Coroutine){
								break;
							}
							StartCoroutine(QQTextureCallBack(FriendsInfo.friendsDataList[i].Friend_FBID,1));
							count_Coroutine++;
							Debuger.Log("Loadpic計算 遊戲好友頭像"+FriendsInfo.friendsDataList[i].Friend_FBID);
						}
						#endregion
					}
					// nextFriendIndex also advances for login types other than 1 and 4, so the loop still
					// ends for them.
					nextFriendIndex++;
				}
				
			}
			yield return new WaitForSeconds(0.1f);
		}
		// Every friend's picture was already held, so no download will post the list.
		if(myOtherNeedCount<=0){
			isCompleteOtherPic = true;
			NotificationsManager.Instance.PostNotification(this,"showFriendsList");
		}
		yield return null;
	}
	
	#endregion	
	#region FindFriendDownload
	IEnumerator FindFriendDownload(){
		// Polls each frame until the search reply has arrived, then fetches only the first search
		// result's picture and stops.
		while(true){
			if(TALRIVIAProtocol.isSearchSuccess==true){
				if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.FB_Type){
					count_Coroutine+=1;
					StartCoroutine(TextureCallBack(FriendsInfo.friendsSearchData[0].Friend_FBID,4));
					break;
				}else if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.QQ_Type){
					count_Coroutine+=1;
					StartCoroutine(QQTextureCallBack(FriendsInfo.friendsSearchData[0].Friend_FBID,4));
				}
				//調出頭像
				Debuger.Log("搜尋頭像:"+FriendsInfo.friendsSearchData[0].Friend_FBID);//取網址
				break;
			}
			yield return null;
		}
		yield break;
	}
	#endregion
	#region promoteDownload
	IEnumerator promoteDownload(){
		// Caps the promoted list at three by writing back into the shared TALRIVIAProtocol value, which
		// the download completion also uses as its target. Example: 5 promoted friends become 3
		// downloads and a target of 3.
		if(TALRIVIAProtocol.promoteFriendNum>=3){
			TALRIVIAProtocol.promoteFriendNum = 3;
		}
		while(true){
			if(TALRIVIAProtocol.promoteFriendNum>0){
				for(int i=0;i<TALRIVIAProtocol.promoteFriendNum;i++){
					// Up to four downloads may be in flight here; the next friend waits for a free
					// slot.
					while(count_Coroutine>max_promotCoroutine){
						yield return new WaitForSeconds(0.1f);
					}
					if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.FB_Type){
						count_Coroutine++;
						StartCoroutine(TextureCallBack(FriendsInfo.friendsPromoteData[i].Friend_FBID,2));
					}
					if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.QQ_Type){
						count_Coroutine++;
						StartCoroutine(QQTextureCallBack(FriendsInfo.friendsPromoteData[i].Friend_FBID,2));
					}
					Debuger.Log("推薦頭像:"+FriendsInfo.friendsPromoteData[i].Friend_FBID);//取網址
				}
				break;
			}else{
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield break;
	}
	#endregion
	#region invitedDownload
	IEnumerator invitedDownload(){
		while(true){
			// Invitations have no cap: one download starts for every invited friend at once.
			if(TALRIVIAProtocol.inviteFriendNum>0){
				for(int i=0;i<TALRIVIAProtocol.inviteFriendNum;i++){
					if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.FB_Type){
						count_Coroutine+=1;
						StartCoroutine(TextureCallBack(FriendsInfo.friendsInviteData[i].Friend_FBID,3));
					}
					if(myLevelRecord.loginTypeNum==(int)myLevelRecord.LoginType.QQ_Type){
						count_Coroutine+=1;
						StartCoroutine(QQTextureCallBack(FriendsInfo.friendsInviteData[i].Friend_FBID,3));
					}
					Debuger.Log("邀請頭像:"+FriendsInfo.friendsInviteData[i].Friend_FBID);//取網址
				}
				break;
			}else{
				yield return new WaitForSeconds(0.1f);
			}
		}
		yield break;
	}
	#endregion
	//======================================TEXTURECALLBACK 下載
	#region FB
	IEnumerator TextureCallBack(string FB_ID, int mode){
		string post_url = string.Empty;
		Debuger.Log("進入非FB朋友 WWW下載");
		post_url = FB_Base_URL+FB_ID+ "/picture?type=large";
		Debuger.Log("FB post_url:"+post_url);
		WWW WebItem = new WWW(post_url);
		// Waits until the request finishes. count_Coroutine is released right after, whether or
		// not a texture arrived.
		yield return WebItem;
		count_Coroutine-=1;
		if (WebItem != null)
		{
			Texture2D tex = WebItem.texture;
			if (tex != null){ //圖片下載成功
				MyPic = tex;
				tempCount[mode]+=1;
			}else if(tex == null){
				int rangeNum = Random.Range(0,14);
				myDict.Remove(FB_ID);
				myDict.Add(FB_ID,listTexture[rangeNum]);
				MyPic = listTexture[rangeNum];
				tempCount[mode]+=1;
			}
		}
		if (MyPic != null)
		{
			switch (mode)
			{
			case 1:
				// Removing before adding replaces any cached picture for this ID instead of
				// throwing on a duplicate key.
				myDict.Remove(FB_ID);
				myDict.Add(FB_ID,MyPic);
				Debuger.Log("加入字典-己成好友 : " + FB_ID);
				
				// Example: with 10 friends of whom 4 were already cached, myOtherNeedCount is 6,
				// so the sixth completed download sets isCompleteOtherPic and posts
				// showFriendsList.
				if(tempCount[mode]>=myOtherNeedCount){
					Debuger.Log("開始指定FB圖像showFriendtable");
					isCompleteOtherPic = true;
					NotificationsManager.Instance.PostNotification(this,"showFriendsList");
					tempCount[mode] = 0;
				}
				break;
			case 2:
				myDict.Remove(FB_ID);
				myDict.Add(FB_ID, MyPic);
				Debuger.Log("加入字典-推薦 : " + FB_ID);
				
				if(tempCount[mode]>=TALRIVIAProtocol.promoteFriendNum){
					Debuger.Log("開始指定推薦圖像");
					Load_Pic.isLoadRecommandphotoOk = true;
					NotificationsManager.Instance.PostNotification(this,"showNext");
					tempCount[mode] = 0;
				}
				break;
			case 3:
				myDict.Remove(FB_ID);
				myDict.Add(FB_ID, MyPic);
				Debuger.Log("加入字典-邀請 : " + FB_ID);
				
				if(tempCount[mode]>=TALRIVIAProtocol.inviteFriendNum){
					Debuger.Log("開始指定邀請圖像");
					Load_Pic.isLoadApplicationPhotoOk = true;
					NotificationsManager.Instance.PostNotification(this,"showInviteList");
					tempCount[mode] = 0;
				}
				break;
			case 4:
				myDict.Remove(FB_ID);
				myDict.Add(FB_ID, MyPic);
				Debug.Log("加入FB 頭像字典搜尋 :" + FB_ID);
				// The search mode has a single picture, so every completion here posts at once
				// without checking tempCount.
				Load_Pic.isLoadSearchPhotoOk = true;
				NotificationsManager.Instance.PostNotification(this,"showrecommendFriend");
				tempCount[mode] = 0;
				break;
			}
			
			
		}
	}
	#endregion
	#region QQ
	IEnumerator QQTextureCallBack(string QQ_ID, int mode){
		string post_url = string.Empty;
		Debuger.Log("進入非QQ朋友 WWW下載");
		post_url = QQ_Base_URL + QQ_ID + "/100";
		WWW WebItem = new WWW(post_url);
		yield return WebItem;
		if (WebItem != null && WebItem.texture != null)
		{
			Texture2D tex = WebItem.texture;
			// As on the Facebook path, the count rises for any returned texture, before the mode
			// is checked.
			tempCount[mode]+=1;
			if (tex != null) //圖片下載成功
			{
				MyPic = tex;
			}else if(tex == null){
				int rangeNum = Random.Range(0,14);
				MyQQData.QQPic_Dict.Remove(QQ_ID);
				MyQQData.QQPic_Dict.Add(QQ_ID,listTexture[rangeNum]);
			}
		}else{
			// A QQ request that returns no texture stores a random default avatar for this ID.
			int rangeNum = Random.Range(0,14);
			MyQQData.QQPic_Dict.Remove(QQ_ID);
			MyQQData.QQPic_Dict.Add(QQ_ID,listTexture[rangeNum]);
			MyPic = listTexture[rangeNum];
			tempCount[mode]+=1;
		}
		if (MyPic != null)
		{
			switch (mode)
			{
			case 1:
				MyQQData.QQPic_Dict.Remove(QQ_ID);
				MyQQData.QQPic_Dict.Add(QQ_ID,MyPic);
				Debuger.Log("加入QQ 字典-己成好友 : " + QQ_ID);				
				if(tempCount[mode]>=myOtherNeedCount){
					Debuger.Log("開始指定QQ圖像showFriendtable");
					isCompleteOtherPic = true;
					NotificationsManager.Instance.PostNotification(this,"showFriendsList");
					tempCount[mode] = 0;
				}
				break;
			case 2:
				MyQQData.QQPic_Dict.Remove(QQ_ID);
				MyQQData.QQPic_Dict.Add(QQ_ID,MyPic);
				Debug.Log("加入QQ頭像字典推薦 : " + QQ_ID);
				if(tempCount[mode]>=TALRIVIAProtocol.promoteFriendNum){
					Debuger.Log("開始指定推薦 QQ 圖像");
					Load_Pic.isLoadRecommandphotoOk = true;
					NotificationsManager.Instance.PostNotification(this,"showNext");
					tempCount[mode] = 0;
				}
				break;
			case 3:
				MyQQData.QQPic_Dict.Remove(QQ_ID);
				MyQQData.QQPic_Dict.Add(QQ_ID,MyPic);
				Debuger.Log("加入QQ 頭像字典邀請 :" + QQ_ID);
				
				if(tempCount[mode]>=TALRIVIAProtocol.inviteFriendNum){
					Debuger.Log("開始指定邀請 QQ 圖像");
					Load_Pic.isLoadApplicationPhotoOk = true;
					NotificationsManager.Instance.PostNotification(this,"showInviteList");
					tempCount[mode] = 0;
				}
				break;
			case 4:
				MyQQData.QQPic_Dict.Remove(QQ_ID);
				MyQQData.QQPic_Dict.Add(QQ_ID,MyPic);
				Debuger.Log("加入QQ 頭像字典搜尋 :" + QQ_ID);
				DebugManager.Inst.AddDebug("加入QQ 頭像字典搜尋 :" + QQ_ID);
				Load_Pic.isLoadSearchPhotoOk = true;
				NotificationsManager.Instance.PostNotification(this,"showrecommendFriend");
				tempCount[mode] = 0;
				break;
			}
		}
		// The QQ path frees its in-flight slot only after the result is stored and any
		// notification is posted.
		count_Coroutine-=1;
	}
	#endregion
}
