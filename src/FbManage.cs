/*
 * Signs the player in to Facebook through the Unity SDK, then loads the player's profile, picture
 * and friend list into the public FB_SelfInfo and FB_FriendInfo fields. FB_Run or FB_RunBind
 * starts the flow: without a session, FB.Init runs first and the login is issued from its
 * callback, and a successful login hands control back to the game through OnLoginGame.
 * Load_AllInfo fires independent Graph requests whose callbacks fill the shared fields as they
 * arrive; the friend-list callback rebuilds FB_FriendInfo and only then starts the picture
 * coroutines, which share CoroutineCount to throttle downloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FbManage : MonoBehaviour
{

    /// <summary>
    /// Selects how friend pictures are fetched: Queue waits for each download before starting the
    /// next, while Multiplex starts several GetPic coroutines at once and throttles them with
    /// CoroutineCount.
    /// </summary>
    private enum DownloadKind
    {
        Queue,
        Multiplex,
    }

    #region 單執行緒設定控制

    private const int Max_Coroutine = 5;// 最大的Coroutine同時執行數量
    /// <summary>
    /// GetAllFriendsAvatar increments this for every GetPic it starts, and GetPic decrements it
    /// when its download returns, so it counts downloads still in flight.
    /// </summary>
    private int CoroutineCount;         // Coroutine執行數量

    #endregion

	#region singleton 子類別
	private static FbManage s_Instance ;

	public static FbManage Instance { 

		get{ 
			if(s_Instance == null){

				s_Instance = new GameObject("FbManage").AddComponent<FbManage>() ;
		
			}
		
			return s_Instance ;
		}
	}
	#endregion


    #region Delegate 回呼

    public TFB_SelfInfo FB_SelfInfo;
    public TFB_FriendInfo[] FB_FriendInfo;

    public OnLoginGameDelegate OnLoginGame;
    
    public enum eLoginType : byte
    { 
        LoginType_None = 0,
        LoginType_FB,
    }


    public delegate void InitDelegate();

    public delegate void OnLoginGameDelegate(eLoginType aLoginType);


    /// <summary>
    /// Starts the sign-in flow as soon as the component wakes, passing the delegate already held in
    /// OnLoginGame, so FB_Run stores it back unchanged.
    /// </summary>
    void Awake()
    {
        s_Instance = this;
        FB_Run(OnLoginGame);
    }



    /// <summary>
    /// The delegate is stored before any SDK call because Login_Callback invokes it later, when the
    /// asynchronous login returns. If the SDK already reports a session, the login is repeated
    /// directly; otherwise FB.Init runs first and OnInitComplete_Callback issues the same login.
    /// </summary>
    public void FB_Run(OnLoginGameDelegate aOnLoginGame)
    {
        OnLoginGame = aOnLoginGame;
        // Initialize the Facebook SDK. FB.Init() must be called first.
        if (FB.IsLoggedIn)
            FB.Login("public_profile,user_friends,email,publish_actions", Login_Callback);
        else
            FB.Init(OnInitComplete_Callback, OnHideUnity_Callback);
    }




    /// <summary>
    /// Same init-then-login sequence and permission list as FB_Run, but the login ends in
    /// LoginBindFB_Callback, which only logs and never calls OnLoginGame.
    /// </summary>
    public void FB_RunBind()
    {
        // Initialize the Facebook SDK. FB.Init() must be called first.
        if (FB.IsLoggedIn)
            FB.Login("public_profile,user_friends,email,publish_actions", LoginBindFB_Callback);
        else
            FB.Init(OnInitCompleteBindFB_Callback, OnHideUnity_Callback);
    }


    private void OnInitCompleteBindFB_Callback()
    {
        FB.Login("public_profile,user_friends,email,publish_actions", LoginBindFB_Callback);
    }

	private void LoginBindFB_Callback(FBResult result){
		Debug.Log ("FB.Init 完成: 綁定FB....") ;

	}

    public void FB_RefreshFriends()
    {
        FB_GetAllFriendsInfo();
    }


    /// <summary>
    /// The three requests run concurrently and complete in any order; friend pictures are not
    /// requested here but are started by GetAllFriendsInfo_Callback once the friend list has been
    /// parsed.
    /// </summary>
    public void Load_AllInfo()
    {
        FB_GetSelfAvatar();
        FB_GetSelfInfo();
        FB_GetAllFriendsInfo();
    }
    #endregion


    #region 登入

    private void OnInitComplete_Callback()
    {
		Debug.Log("FB.Init 完成: 準備登入FB....");
        FB.Login("public_profile,user_friends,email,publish_actions", Login_Callback);
    }

    /// <summary>
    /// An error, or a login that returns without a session (treated as a cancel), stops here
    /// without calling OnLoginGame; only a logged-in result reports LoginType_FB to the game.
    /// </summary>
    private void Login_Callback(FBResult result)
    {
        if (result.Error != null)
        {
			Debug.Log("Login Error!!   登入錯誤:\n" + result.Error);
            return;
        }

        if (!FB.IsLoggedIn)
        {
			Debug.Log("User cancle LoginFB!!  使用者取消登入FB");
            return;
        }
		Debug.Log("FB Login success!!   FB登入成功!");

        if (OnLoginGame != null)
            OnLoginGame.Invoke(eLoginType.LoginType_FB);
    }

    private void OnHideUnity_Callback(bool isGameShown)
    {
		Debug.Log("遊戲顯示中? " + isGameShown);
    }
    #endregion













    #region 個人與好友資訊

    /// <summary>
    /// 取得App資訊
    /// </summary>
    public void FB_GetAppInfo()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/" + FB.AppId, HttpMethod.GET, GetAppInfo_Callback);
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }

    void GetAppInfo_Callback(FBResult response)
    {
        if (response.Text == null)
        {
			Debug.Log("取得App資訊:失敗");
            return;
        }

		Debug.Log(response.Text);
        // MiniJSON turns a JSON object into a dictionary; through the non-generic IDictionary
        // indexer an absent key yields null, so fields the response lacks print as empty slots in
        // the format string.
        IDictionary users = (IDictionary)Json.Deserialize(response.Text);
		Debug.Log(string.Format("AppInfo: {0} : {1} : {2} : {3} : {4} : {5} : {6} : {7} : {8} : {9} : {10} : {11} : {12}",
                                                                    users["id"],
                                                                    users["name"],
                                                                    users["category"],
                                                                    users["subcategory"],
                                                                    users["link"],
                                                                    users["namespace"],
                                                                    users["icon_url"],
                                                                    users["logo_url"],
                                                                    users["daily_active_users"],
                                                                    users["weekly_active_users"],
                                                                    users["monthly_active_users"],
                                                                    users["daily_active_users_rank"],
                                                                    users["monthly_active_users_rank"]));
    }

    /// <summary>
    /// 取得個人頭像
    /// </summary>
    public void FB_GetSelfAvatar()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/" + FB.UserId + "/picture", HttpMethod.GET, GetSelfAvatar_Callback);
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }

    void GetSelfAvatar_Callback(FBResult response)
    {
        if (response.Texture != null)
        {
			Debug.Log ("GetSelfAvatar:有個人照");
        }
        else
        {
			Debug.Log ("GetSelfAvatar:無個人照");
        }

        // Stored even when null, so a failed download clears any avatar held from an earlier call.
        FB_SelfInfo.Avatar = response.Texture;
    }

    /// <summary>
    /// 取得個人全部資訊
    /// </summary>
    public void FB_GetSelfInfo()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/me", HttpMethod.GET, GetSelfInfo_Callback);
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }

    void GetSelfInfo_Callback(FBResult response)
    {
        // Only a missing or empty body counts as failure here; anything else is parsed as a JSON
        // object of profile fields.
        if (string.IsNullOrEmpty(response.Text))
        {
			Debug.Log("取得個人資訊:失敗");
            return;
        }

		Debug.Log("取得我的個人資料:" + response.Text);
        IDictionary users = (IDictionary)Json.Deserialize(response.Text);


		Debug.Log(string.Format("SelfInfo: {0} : {1} : {2} : {3} : {4} : {5} : {6} : {7} : {8} : {9} : {10} : {11}",
                                                                    users["id"],
                                                                    users["name"],
                                                                    users["first_name"],
                                                                    users["last_name"],
                                                                    users["link"],
                                                                    users["birthday"],
                                                                    users["gender"],
                                                                    users["email"],
                                                                    users["timezone"],
                                                                    users["locale"],
                                                                    users["verified"],
                                                                    users["updated_time"]));


        // Each field is copied only when its key is present, because calling ToString on the null
        // returned for a missing key would throw; fields absent from the response keep their
        // earlier values.
        if (users.Contains ("id")) {
			FB_SelfInfo.ID = users ["id"].ToString ();
		
		}

		if (users.Contains ("name")) {
			FB_SelfInfo.Name = users ["name"].ToString ();
		
		}

		if (users.Contains ("first_name")) {
			FB_SelfInfo.FirstName = users ["first_name"].ToString ();
		}

		if (users.Contains ("last_name")) {
			FB_SelfInfo.LastName = users ["last_name"].ToString ();
		
		}

		if (users.Contains ("link")) {
			FB_SelfInfo.Link = users ["link"].ToString ();
		
		}

		if (users.Contains ("birthday")) {
			FB_SelfInfo.Birthday = users ["birthday"].ToString ();
		
		}

		if (users.Contains ("gender")) {
			FB_SelfInfo.Gender = users ["gender"].ToString ();
		
		}

		if (users.Contains ("email")) {
			FB_SelfInfo.Email = users ["email"].ToString ();
		
		}

		if (users.Contains ("timezone")) {
			FB_SelfInfo.Timezone = users ["timezone"].ToString ();
		
		}

		if (users.Contains ("locale")) {
			FB_SelfInfo.Locale = users ["locale"].ToString ();
			
		}

		if (users.Contains ("verified")) {
			FB_SelfInfo.Verified = users ["verified"].ToString ();
		
		}

		if (users.Contains ("updated_time")) {
			FB_SelfInfo.UpdatedTime = users ["updated_time"].ToString ();
		
		}
    }

    /// <summary>
    /// 取得全部好友資訊
    /// </summary>
    private void FB_GetAllFriendsInfo()
    {
        // The callback expects the friend list under a data array whose objects carry id and name.
        if (FB.IsLoggedIn)
        {
            FB.API("/me/friends", HttpMethod.GET, GetAllFriendsInfo_Callback);
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }

    void GetAllFriendsInfo_Callback(FBResult response)
    {
        if (!string.IsNullOrEmpty(response.Error) || string.IsNullOrEmpty(response.Text))
        {
			Debug.Log("取得所有朋友資訊:失敗");
            return;
        }

		Debug.Log (response.Text);


        // For example, a body of {"data":[{"id":"1","name":"A"},{"id":"2","name":"B"}]} yields a
        // two-entry array filled in order at indices 0 and 1.
        IDictionary users = (IDictionary)Json.Deserialize(response.Text);
        IList friendsData = (IList)users["data"];

        int index = 0;
        // A new array sized to the list replaces the previous one on every refresh, so pictures
        // already downloaded are discarded and fetched again by the call below.
        FB_FriendInfo = new TFB_FriendInfo[friendsData.Count];
        foreach (IDictionary friendsInfo in friendsData)
        {
			Debug.Log (string.Format ("FriendsList: {0} : {1}", friendsInfo ["name"], friendsInfo ["id"]));

			FB_FriendInfo [index].ID = friendsInfo ["id"].ToString ();
			FB_FriendInfo [index].Name = friendsInfo ["name"].ToString ();
            ++index;
        }

        // 取回後，開始下載好友照片
		FB_GetAllFriendsAvatar(DownloadKind.Multiplex);
    }

    /// <summary>
    /// 取得全部好友個人照片
    /// </summary>
	private void FB_GetAllFriendsAvatar(DownloadKind kind= DownloadKind.Multiplex)
    {
        if (FB.IsLoggedIn)
        {
            StartCoroutine(GetAllFriendsAvatar(kind));
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }

    /// <summary>
    /// 取得一個個人照
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator GetPic(int index)
    {
        string url = "https://graph.facebook.com/" + FB_FriendInfo[index].ID + "/picture";
        url += "?access_token=" + FB.AccessToken;

        WWW www = new WWW(url);
		Debug.Log ("ID:"+FB_FriendInfo[index].ID +", Name:"+FB_FriendInfo[index].Name +"-頭像下載成功");
        yield return www;

		
        // Decrementing only after the yield keeps the slot counted for the whole download, which
        // is what lets the Multiplex loop limit how many run together.
        FB_FriendInfo[index].Avatar = www.texture;
        CoroutineCount--;
    }




    /// <summary>
    /// 取得全部好友個人照
    /// </summary>
    /// <returns></returns>
    IEnumerator GetAllFriendsAvatar(DownloadKind kind)
    {
        if (FB_FriendInfo != null)
        {
            switch (kind)
            {
                // Each iteration yields on its own request, so only one picture downloads at a
                // time and entries fill strictly in index order.
                case DownloadKind.Queue:
                    //依次下載照片
                    for (int num = 0; num < FB_FriendInfo.Length; num++)
                    {
                        string url = "https://graph.facebook.com/" + FB_FriendInfo[num].ID + "/picture";
                        url += "?access_token=" + FB.AccessToken;

                        WWW www = new WWW(url);

                        yield return www;
                        
						if (www.texture != null)
                        {
							Debug.Log(num.ToString() + "有個人照");
                        }
                        else
                        {
							Debug.Log(num.ToString() + "無個人照");
                        }
                        FB_FriendInfo[num].Avatar = www.texture;
                    }
                    break;
                case DownloadKind.Multiplex:

                    // num marks the first friend not yet started and advances only inside the
                    // inner loop, so a pass that starts nothing simply waits and retries.
                    for (int num = 0; num < FB_FriendInfo.Length;)
                    {

                        for (int i = num; i < FB_FriendInfo.Length; i++)
                        {
                            // The check runs before each start, so starts continue while the count
                            // is at most Max_Coroutine. With 10 friends and none in flight,
                            // indices 0 to 5 start, the count reaches 6, num becomes 6, and the
                            // rest wait for GetPic to release slots.
                            if (CoroutineCount > Max_Coroutine)
                                break;

                            StartCoroutine(GetPic(i));
                            CoroutineCount++;
                            num = i+1;
                        }

                        // Polls every 0.1 seconds for freed slots; the loop ends once every index
                        // has been started, not when all downloads finish, so the completion log
                        // below can appear while pictures are still arriving.
                        yield return new WaitForSeconds(0.1f);
                    }


                    break;
                default:
                    break;
            }

			Debug.Log ("FB好友頭像-下載完成");
        }
        else
        {

			Debug.Log ("尚未取得FB好友List");
        }

        yield return 0;
    }

    #endregion















    #region 登出

    /// <summary>
    /// 登出
    /// </summary>
    public void FB_Logout()
    {
        if (FB.IsLoggedIn)
        {
            StopCoroutine("GetAllFriendsAvatar");
            FB.Logout();
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }
    #endregion















    #region 功能

    /// <summary>
    /// 發佈訊息
    /// </summary>
    public void FB_ShareAchievement(string message)
    {
        if (FB.IsLoggedIn)
        {
            StartCoroutine(ShareAchievement(message));
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }

    IEnumerator ShareAchievement(string message)
    {
        if (FB.IsLoggedIn)
        {
            // ReadPixels must run after the frame has been rendered, so the capture waits for the
            // end of the frame; earlier, the buffer may hold an incomplete image.
            yield return new WaitForEndOfFrame();

            int width = Screen.width;
            int height = Screen.height;

            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();



            byte[] screenshot = tex.EncodeToPNG();
            // The PNG bytes and the message go out as the image and message fields of a multipart
            // POST to me/photos; the outcome only reaches the log through
            // ShareAchievement_Callback.
            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", screenshot, "GoD.png");
            wwwForm.AddField("message", message);
            FB.API("me/photos", HttpMethod.POST, ShareAchievement_Callback, wwwForm);
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }



    /// <summary>
    /// 發佈訊息回呼
    /// </summary>
    /// <param name="result"></param>
    void ShareAchievement_Callback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
			Debug.Log("成就發佈:失敗" + result.Error);
        }
        else
        {
			Debug.Log("成就發佈:成功\n");
        }
    }


    /// <summary>
    /// 邀請玩家
    /// </summary>
    public void FB_InviteFriend(string title,string message, string[] idList=null)
    {
        if (FB.IsLoggedIn)
        {
            // A null idList leaves the choice of recipients to the SDK's request dialog; filters,
            // excluded ids and the maximum count are unset, and the data payload is empty.
            FB.AppRequest(message, idList, null, null, null, string.Empty, title, InviteFriend_Callback);
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }

    /// <summary>
    /// 邀請玩家回呼
    /// </summary>
    /// <param name="response"></param>
    private void InviteFriend_Callback(FBResult response)
    {
		Debug.Log(response.Text);
    }


    /// <summary>
    /// 分享
    /// </summary>
    public void FB_Feed(string link,string linkName,string linkCaption,string linkDescription,string picUrl)
    {
        if (FB.IsLoggedIn)
        {
            // The caller's link is the second argument, after an empty first string, followed by
            // the link name, caption, description and picture URL; the remaining string options
            // are empty and properties are null.
            FB.Feed(string.Empty, link, linkName, linkCaption, linkDescription, picUrl, string.Empty, string.Empty, string.Empty, string.Empty, null, Feed_Callback);
        }
        else
        {
			Debug.Log("尚未登入FB");
        }
    }

    /// <summary>
    /// 分享回呼
    /// </summary>
    /// <param name="response"></param>
    private void Feed_Callback(FBResult response)
    {
		Debug.Log(response.Text);
    }



    #endregion

	public string FB_GetAccessToken()
	{
		return FB.AccessToken;
	}

}
