/*
 * Loads the logged-in player's Facebook friends, downloads their profile pictures, reports them to
 * the game server over TALRIVIASocket, and feeds pages of invitable friends to PlayMaker array
 * proxies. Update starts the fetch once the game login succeeds. FB_GetAllFriendsInfo then fires
 * two Graph requests; their callbacks fill the static name and picture dictionaries and start
 * throttled avatar coroutines that share CoroutineCount. When the app-friend avatars are in, or
 * the first 100 of a larger list, getFBFriend pushes the importable IDs and sends 15-21, followed
 * by a 15-5 friend list request. Notification listeners drive invite sending, the invitable-list
 * rebuild and its paging through LoadNext.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System.Text;
using System;
using LitJson;

public class showFriends : MonoBehaviour
{
    /// <summary>
    /// Selects how avatars are fetched. Queue downloads one picture after another in a single
    /// coroutine. Multiplex starts one GetAppPic or GetPic coroutine per friend under a cap on
    /// CoroutineCount. Every caller in this class passes Multiplex.
    /// </summary>
    enum DownloadKind  //图片下载方式枚举
    {
        Queue = 0,
        Multiplex = 1
    }
    /// <summary>
    /// Singleton instance set in Awake; any later copy destroys its own GameObject.
    /// </summary>
    private static showFriends current;
    /// <summary>
    /// Filled by GetAppFriendsInfo_Callback from /me/friends; GetAppPic writes each Avatar into it
    /// by index.
    /// </summary>
    TFB_AppFriendInfo[] FB_AppFriendInfo;
    /// <summary>
    /// Filled by GetAllFriendsInfo_Callback. Its ID is the key derived by TurnIDToCustomerID, not
    /// the Graph id.
    /// </summary>
    TFB_FriendInfo[] FB_FriendInfo;

    /// <summary>
    /// Number of picture coroutines in flight, shared by both avatar downloaders. It goes up when a
    /// download starts and down in GetAppPic or GetPic when that download returns.
    /// </summary>
    public int CoroutineCount;
    /// <summary>
    /// The caps are compared with &gt;, so up to 6 downloads run for lists under 100 friends and up
    /// to 13 for larger lists.
    /// </summary>
    const int Max_CoroutineLess = 5, Max_Coroutine = 12;
    /// <summary>
    /// Page size for LoadNext and the pick count of GetRandomFriends.
    /// </summary>
    const int increaseCount = 50;
    /// <summary>
    /// In seconds: the 15-22 reply timeout and the invite counter timeout. Divided by 30 it gives
    /// the 0.1 s pause between download launch rounds.
    /// </summary>
    const float GapTime = 3f;

    public static List<Texture2D> myFriendPic = new List<Texture2D>();
    /// <summary>
    /// Graph ids of app friends. GetAppFriendsInfo_Callback appends them, and getFBFriend and
    /// filterFBID read them.
    /// </summary>
    public static List<string> friendFBID = new List<string>();
    /// <summary>
    /// Invitable-friend avatars, keyed by the derived id from TurnIDToCustomerID; dictNameNjoin
    /// holds their names under the same keys.
    /// </summary>
    public static Dictionary<string, Texture2D> dictPicNjoin = new Dictionary<string, Texture2D>();
    public static Dictionary<string, string> dictNameNjoin = new Dictionary<string, string>();
    /// <summary>
    /// App-friend avatars and names, keyed by Graph id.
    /// </summary>
    public static Dictionary<string, Texture2D> dictPic = new Dictionary<string, Texture2D>();
    public static Dictionary<string, string> dictName = new Dictionary<string, string>();
    /// <summary>
    /// Maps each derived id back to the invitable_friends id from the Graph response.
    /// </summary>
    Dictionary<string, string> RetrieveRealID = new Dictionary<string, string>();
    /// <summary>
    /// Working list of invitable friends that RemoveUnInvitableFBFriends builds and LoadNext pages
    /// through.
    /// </summary>
    List<TFB_FriendInfo> list = new List<TFB_FriendInfo>();
    /// <summary>
    /// isStart makes Update fetch friends only once; isfinish and isRead guard one-off refreshes of
    /// the invite counter.
    /// </summary>
    public static bool isStart = false, isfinish = false, isRead = false;
    //是否走過一次確認好友的流程
    public static bool hasFinishYjoin, hasFirstFriendList;
    int FB_FriendsNum;
    float waitTime;
    public PlayMakerArrayListProxy PMAL_OtherFBID;
    public PlayMakerArrayListProxy PMAL_FriendName;
    public PlayMakerArrayListProxy PMAL_FriendPhoto;
    public PlayMakerArrayListProxy PMAL_HasFriendInvited;
    public string[] myFBFriendSelected;
    public PlayMakerArrayListProxy PMAL_SendOtherFBID;
    public static int num;
    public PlayMakerHashTableProxy PMHT_InviteNub;
    bool isFBAdSettingOk;
    bool checknet;
    int tempNum;
    int tempFeedNum;
    string[] FBfriendSelected;
    public static bool hasOnlyFBFriend;
    /// <summary>
    /// Makes the 100-avatar trigger in GetAppPic fire only once per fetch.
    /// </summary>
    bool isAppRunOne;
    /// <summary>
    /// Next app-friend index to launch a download for. It is reset on each new fetch, so the launch
    /// loops restart at 0.
    /// </summary>
    int nextAppPicIndex;
    public int tempAppCount;

    bool isRunOne;
    /// <summary>
    /// Next invitable-friend index to launch a download for; GetAllFriendsAvatar advances it.
    /// </summary>
    int nextPicIndex;
    /// <summary>
    /// False until RemoveUnInvitableFBFriends has run once; the first run skips the 15-22 server
    /// round.
    /// </summary>
    bool isSecond;

    /// <summary>
    /// Index of the first list entry of the next LoadNext page.
    /// </summary>
    int LoadCount;
    /// <summary>
    /// Set by LoadNext. RemoveUnInvitableFBFriends empties list before rebuilding only when it is
    /// true.
    /// </summary>
    bool isClear;
    float timeout;

    void Awake()
    {
        //確認只有一個
        if (current != null && current != this)// 若有, 而且不是單件本身
        {
            Destroy(gameObject);// 刪除此根 Game Object
        }
        else
        {
            DontDestroyOnLoad(gameObject);// 避免 Scene 轉換時此Game Object 被刪除
            current = this;// 紀錄單件模式中, 唯一的這個 Instance
        }
    }

    void Start()
    {
        Debuger.Log("********showFriend****** SumInvited: " + PlayerPrefs.GetInt("SumInvited"));
        // Registers four notification names, each matching a method of this class:
        // InviteFriToPlayGame, RemoveUnInvitableFBFriends, filterFBID and LoadNext.
        NotificationsManager.Instance.AddListener(this, "InviteFriToPlayGame");
        NotificationsManager.Instance.AddListener(this, "RemoveUnInvitableFBFriends");
        NotificationsManager.Instance.AddListener(this, "filterFBID");
        NotificationsManager.Instance.AddListener(this, "LoadNext");
    }

    void Update()
    {
        // The Facebook bind is started at most once. checknet is set only after a bind has been
        // started, so while offline or already logged in the check repeats every frame.
        if (!checknet)
        {
            if (FunctionExtension.CheckNet())
            {
                if (!FB.IsLoggedIn && FBLoginAction.isPassFB)
                {
                    FbManage.Instance.FB_RunBind();
                    checknet = true;
                }
            }
        }

        // The friend fetch waits for the game server login and then runs once, since isStart is
        // static and this class never resets it.
        if (TALRIVIAProtocol.isGameLoginSuccess && isStart == false)
        {
            Debuger.Log("*********取得FB好友資料******");
            FB_GetAllFriendsInfo();
            isStart = true;
        }
        // After invites are sent, the counter proxy is refreshed from the SumInvited preference
        // once the server reports finish1523. Both flags are then cleared, so this runs once per
        // send.
        if (InviteFBFriend.isSendInvitedFBFris)
        {
            timeout = Time.time + GapTime;
            if (TALRIVIAProtocol.finish1523)
            {
                PMHT_InviteNub.hashTable["InviteNub"] = PlayerPrefs.GetInt("SumInvited");
                InviteFBFriend.isSendInvitedFBFris = false;
                TALRIVIAProtocol.finish1523 = false;
            }

            if (timeout < Time.time && isfinish == false)
            {
                PMHT_InviteNub.hashTable["InviteNub"] = PlayerPrefs.GetInt("SumInvited");
                isfinish = true;
            }

        }

        // Once play is allowed, the invite counter is copied into the proxy one time.
        if (TALRIVIAProtocol.canPlayGame && isRead == false)
        {
            PMHT_InviteNub.hashTable["InviteNub"] = PlayerPrefs.GetInt("SumInvited");
            isRead = true;
        }
    }

    /// <summary>
    /// Takes the selected IDs from PMAL_SendOtherFBID, pushes each one not already in
    /// hadInvitedList onto the socket, and sends them as one 15-23 message. For example, with
    /// selections A, B and C where B was already invited, A and C are pushed and num grows by 2.
    /// The static num keeps growing across calls. A feed post follows after 8 seconds.
    /// </summary>
    IEnumerator InviteFriToPlayGame()
    {
        Debug.Log("InviteFriToPlayGame");
        if (PMAL_SendOtherFBID.arrayList.Count != 0)
        {
            tempNum = PMAL_SendOtherFBID.arrayList.Count;
            myFBFriendSelected = new string[tempNum];
            Debuger.Log("選定發送人數:" + tempNum);
            FBfriendSelected = new string[tempNum];
            for (int i = 0; i < tempNum; i++)
            {
                myFBFriendSelected[i] = PMAL_SendOtherFBID.arrayList[i].ToString();
                if (TALRIVIAProtocol.hadInvitedList.Contains(myFBFriendSelected[i]))
                {
                    //毋須再送邀請
                    continue;
                }
                num++;
                Debuger.Log("可以發送人數:" + num + "發出的好友ID是: " + myFBFriendSelected[i]);
                MonoSingleton<TALRIVIASocket>.Inst.Push(myFBFriendSelected[i]);
                // FBfriendSelected keeps the Graph id for each position whose derived key is
                // known; skipped or unknown positions stay null.
                if (RetrieveRealID.ContainsKey(myFBFriendSelected[i]))
                {
                    FBfriendSelected[i] = RetrieveRealID[myFBFriendSelected[i]];
                }
            }
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 23);
            Debuger.Log("送 c 15-23");

            yield return new WaitForSeconds(8f);
            FB_Feed("http://boboventure.lorletix.net/", "BoBo venture", "Official FB Fan", "Invite you to play BoBo venture!", null);
        }
    }

    /// <summary>
    /// Reports app friends to the server for import as game friends. It pushes the count of IDs not
    /// on the stored don't-add list, then each such ID, then sends 15-21. The count and the pushed
    /// IDs come from the same filter, so they agree.
    /// </summary>
    void getFBFriend()
    {
        string[] dontAddIds = new string[0], inputtingString = new string[0];
        FB_FriendsNum = friendFBID.Count;
        Debuger.Log("FB_FriendsNum: " + FB_FriendsNum);
        Debuger.Log("FB App 好友總人數是:" + FB_FriendsNum);
        // With no app friends, the other-picture load is marked complete here, since there is
        // nothing to download.
        if (FB_FriendsNum == 0)
        {
            Load_Pic.isCompleteOtherPic = true;
        }

        // The don't-add list is read from persistent storage; a missing file leaves it empty, so
        // every friend is pushed.
        if (readWrite.Instance.LoadFile(Application.persistentDataPath, TALRIVIAProtocol.DontFBID_File) != null)
        {
            dontAddIds = (string[])(readWrite.Instance.LoadFile(Application.persistentDataPath, TALRIVIAProtocol.DontFBID_File).ToArray(typeof(string)));

        }
        else
        {
            dontAddIds = new string[0];
        }
        // The cast to ushort keeps only the low 16 bits of the count.
        MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)friendFBID.Count(f => !dontAddIds.Contains(f)));

        for (int j = 0; j < FB_FriendsNum; j++)
        {
            if (dontAddIds.Length > 0)
            {
                // A friend is pushed only when the scan reaches the last don't-add entry without a
                // match. For example, with dontAddIds {A, B}, friend C misses at i=0 and is pushed
                // at i=1, while friend A matches at i=0 and the loop breaks.
                for (int i = 0; i < dontAddIds.Length; i++)
                {
                    if (friendFBID[j] == dontAddIds[i])
                    {
                        Debuger.Log("匹配不自動加FBID為好友是:" + dontAddIds[i]);
                        break;
                    }
                    else if (i == dontAddIds.Length - 1)
                    {
                        MonoSingleton<TALRIVIASocket>.Inst.Push(friendFBID[j]);
                    }
                }
            }
            else
            {
                Debuger.Log("**正常的friendFBID: " + friendFBID[j]);
                MonoSingleton<TALRIVIASocket>.Inst.Push(friendFBID[j]);
            }
        }
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 21);
        Debuger.Log("滙入FB好友 15-21,成為遊戲中的好友");
    }
    void filterFBID()
    {
        // Counts how many of the server's AllFriendNub friends have an FBID in friendFBID, and
        // sets hasOnlyFBFriend when all do. For example, with 3 server friends all found in
        // friendFBID, Confirmed reaches 3 and the flag turns true. A zero count returns early, and
        // nothing here sets the flag back to false.
        int Confirmed = 0;
        if (TALRIVIAProtocol.AllFriendNub == 0) return;
        for (int i = 0; i < TALRIVIAProtocol.AllFriendNub; i++)
        {
            if ((friendFBID.Count((s) => s == FriendsInfo.friendsDataList[i].Friend_FBID)) >= 1)
            {
                Confirmed += 1;
                Debuger.Log("**篩選結果Linq:有單純的FB好友" + Confirmed + "人 " + FriendsInfo.friendsDataList[i].Friend_Name);
            }
        }
        if (TALRIVIAProtocol.AllFriendNub == Confirmed)
        {
            hasOnlyFBFriend = true;
        }
        Debuger.Log("***hasOnlyFBFriend:" + hasOnlyFBFriend);
    }

    public void FB_GetAllFriendsInfo()
    {
        // The two Graph requests below are independent. Each callback replaces its own friend
        // array and starts its own avatar download.
        if (FB.IsLoggedIn)
        {
            // A new login: the friends and download progress of the previous login go.
            friendFBID.Clear();
            dictName.Clear();
            dictPic.Clear();
            dictNameNjoin.Clear();
            dictPicNjoin.Clear();
            RetrieveRealID.Clear();
            nextAppPicIndex = 0;
            tempAppCount = 0;
            isAppRunOne = false;
            nextPicIndex = 0;
            FB.API("/me/friends", Facebook.HttpMethod.GET, GetAppFriendsInfo_Callback);
            // The invitable-friends request asks for a page of up to 150 entries.
            FB.API("/me/invitable_friends?limit=150", Facebook.HttpMethod.GET, GetAllFriendsInfo_Callback);
        }
        else
        {
            Debuger.Log("尚未登入FB");
        }
    }
    private void GetAppFriendsInfo_Callback(FBResult response)
    {
        // Parses the app friends with MiniJSON, records each id and name in FB_AppFriendInfo,
        // friendFBID and dictName, then starts the multiplexed avatar download. An empty response
        // returns before any state changes. dictName.Add throws on a repeated id.
        int i = 0;
        if (response.Text == string.Empty)
        {
            Debuger.Log("取得所有App朋友資訊:失敗");
            return;
        }
        Debuger.Log("****App response.Text****: " + response.Text);
        var dict = Json.Deserialize(response.Text) as IDictionary;
        Debuger.Log("IDictionary: " + dict + " Data:" + (IList)dict["data"]);
        IList imgList = (IList)dict["data"];
        Debuger.Log("App FriendsList count: " + imgList.Count + " 個");
        if (imgList.Count == 0)
        {
            Load_Pic.isCompleteOtherPic = true;
        }
        FB_AppFriendInfo = new TFB_AppFriendInfo[imgList.Count];
        foreach (IDictionary img in imgList)
        {
            FB_AppFriendInfo[i].ID = img["id"].ToString();
            FB_AppFriendInfo[i].Name = img["name"].ToString();
            Debuger.Log("正常朋友名字: " + img["name"].ToString() + "ID: " + FB_AppFriendInfo[i].ID);
            friendFBID.Add(FB_AppFriendInfo[i].ID);
            dictName.Add(FB_AppFriendInfo[i].ID, FB_AppFriendInfo[i].Name);
            i++;
        }
        FB_GetAPPFriendsAvatar(DownloadKind.Multiplex);
    }
    IEnumerator SendRequestFriends()
    {
        // Runs the same sequence the avatar loaders run when done: the 15-21 import, a 1.5 s
        // pause, then the 15-5 friend list request, after which both friend-list flags are set.
        getFBFriend();
        yield return new WaitForSeconds(1.5f);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 5);
        Debuger.Log("####要求好友列表 c 15-5");
        hasFirstFriendList = true;
        hasFinishYjoin = true;
    }

    private void GetAllFriendsInfo_Callback(FBResult response)
    {
        // Parses the response twice: MiniJSON gives each name and id, and LitJson gives the nested
        // picture URL. Both are read at the same index i, so they describe the same friend. The
        // stored ID is the key from TurnIDToCustomerID; the Graph id goes into RetrieveRealID
        // under that key.
        int i = 0;
        if (response.Text == string.Empty)
        {
            Debuger.Log("取得所有朋友資訊:失敗");
            return;
        }
        JsonData mJson = JsonMapper.ToObject<JsonData>(response.Text);
        Debuger.Log("****response.Text****: "+response.Text);
        var dict = Json.Deserialize(response.Text) as IDictionary;
        Debuger.Log("IDictionary: " + dict + " Data:" + (IList)dict["data"]);
        IList imgList = (IList)dict["data"];
        Debuger.Log("@ FriendsList count: " + imgList.Count + " 個");
        FB_FriendInfo = new TFB_FriendInfo[imgList.Count];
        foreach (IDictionary img in imgList)
        {
            FB_FriendInfo[i].Name = img["name"].ToString();
            FB_FriendInfo[i].Url = mJson["data"][i]["picture"]["data"]["url"].ToString();
            // TurnIDToCustomerID reads FB_FriendInfo[i].Name, so Name must be set before this
            // call.
            FB_FriendInfo[i].ID = TurnIDToCustomerID(FB_FriendInfo[i].Url, i);
            dictNameNjoin.Add(FB_FriendInfo[i].ID, FB_FriendInfo[i].Name);
            // The same URL and index give the same key as FB_FriendInfo[i].ID, so RetrieveRealID
            // and dictNameNjoin share keys. Dictionary.Add throws if two friends derive the same
            // key.
            RetrieveRealID.Add(TurnIDToCustomerID(FB_FriendInfo[i].Url, i), img["id"].ToString());
            i++;
        }
        FB_GetAllFriendsAvatar(DownloadKind.Multiplex);
    }

    /// <summary>
    /// Builds a key of at most 32 characters: up to 10 characters of the URL starting at offset 91,
    /// followed by the uppercase hex of the UTF-8 bytes of the name with its second character
    /// removed. For example, "Bob" becomes "Bb", bytes 42 62, hex "4262"; with a 95-character URL
    /// the key is the URL's last 4 characters plus "4262".
    /// </summary>
    private string TurnIDToCustomerID(string url, int index)
    {
        // Math.Min keeps the start inside the string, and Math.Max keeps the length from going
        // negative, so URLs of 91 characters or fewer contribute nothing.
        string s = url.Substring(Math.Min(91, url.Length), Math.Max(0, Math.Min(10, url.Length - 91)));
        string ss = string.Empty, temp = string.Empty;
        // One-character names are used whole, since Remove(1, 1) needs at least two characters.
        ss = FB_FriendInfo[index].Name.Length > 1 ? FB_FriendInfo[index].Name.Remove(1, 1) : FB_FriendInfo[index].Name;
        byte[] bytes = Encoding.UTF8.GetBytes(ss);
        string[] array = BitConverter.ToString(bytes).Split('-');
        foreach (string x in array)
        {
            temp += x;
        }
        s = s + temp;

        // For long names only the leading bytes of the hex survive the cut to 32 characters.
        if (s.Length > 32)
        {
            s = s.Substring(0, 32);
        }
        return s;
    }

    private void FB_GetAPPFriendsAvatar(DownloadKind kind = DownloadKind.Multiplex)
    {
        if (FB.IsLoggedIn)
        {
            StartCoroutine(GetAppFriendsAvatar(kind));
        }
        else
        {
            Debuger.Log("尚未登入FB");
        }
    }

    IEnumerator GetAppFriendsAvatar(DownloadKind kind)
    {
        // Queue fetches each app friend's picture one at a time and stores only the Avatar.
        // Multiplex launches GetAppPic coroutines in rounds 0.1 s apart; each round starts
        // downloads until CoroutineCount passes the cap, so finished downloads make room for the
        // next round. Lists over 100 use the higher cap, first for indices below 100 and then for
        // the rest.
        if (FB_AppFriendInfo != null)
        {
            switch (kind)
            {
                case DownloadKind.Queue:
                    for (int i = 0; i < FB_AppFriendInfo.Length; i++)
                    {
                        string url = "https://graph.facebook.com/" + FB_AppFriendInfo[i].ID + "/picture";
                        url = url + "?access_token=" + FB.AccessToken;

                        WWW www = new WWW(url);

                        yield return www;
                        Debuger.Log((www.texture != null ? i.ToString() + "有朋友個人照" : i.ToString() + "無朋友個人照"));
                        FB_AppFriendInfo[i].Avatar = www.texture;
                    }
                    break;

                case DownloadKind.Multiplex:
                    // Under 100 friends this loop ends once every download has been started, not
                    // finished, and the import below then runs.
                    if (FB_AppFriendInfo.Length < 100)
                    {
                        while (nextAppPicIndex < FB_AppFriendInfo.Length)
                        {
                            for (int a = nextAppPicIndex; a < FB_AppFriendInfo.Length; a++)
                            {
                                if (CoroutineCount > Max_CoroutineLess)
                                {
                                    break;
                                }
                                StartCoroutine(GetAppPic(a));
                                CoroutineCount++;
                                nextAppPicIndex += 1;
                            }
                            yield return new WaitForSeconds(GapTime / 30);
                        }

                        Debuger.Log("***GetAppFriendsAvatar02tempA: " + nextAppPicIndex + " FB_AppFriendInfo.Length: " + FB_AppFriendInfo.Length);
                        if (nextAppPicIndex == FB_AppFriendInfo.Length)
                        {
                            Debuger.Log("***GetAppFriendsAvatar01");
                            Debuger.Log("FB App好友小於100人下載完畢!");
                            getFBFriend();
                            yield return new WaitForSeconds(1.5f);
                            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 5);
                            Debuger.Log("####要求好友列表 c 15-5");
                            hasFirstFriendList = true;
                            hasFinishYjoin = true;
                        }
                    }

                    // For larger lists, the import is triggered from GetAppPic once 100 pictures
                    // have arrived.
                    if (FB_AppFriendInfo.Length > 100)
                    {
                        Debuger.Log("FB App好友總人數大於100是:" + FB_AppFriendInfo.Length);
                        while (nextAppPicIndex < 100)
                        {
                            for (int a = nextAppPicIndex; a < 100; a++)
                            {
                                if (CoroutineCount > Max_Coroutine)
                                {
                                    break;
                                }
                                StartCoroutine(GetAppPic(a));
                                CoroutineCount++;
                                nextAppPicIndex += 1;

                            }
                            yield return new WaitForSeconds(GapTime / 30);
                        }
                        while (nextAppPicIndex >= 100)
                        {
                            for (int a = nextAppPicIndex; a < FB_AppFriendInfo.Length; a++)
                            {
                                if (CoroutineCount > Max_Coroutine)
                                {
                                    break;
                                }
                                StartCoroutine(GetAppPic(a));
                                CoroutineCount++;
                                nextAppPicIndex += 1;
                            }
                            yield return new WaitForSeconds(GapTime / 30);
                        }
                    }
                    break;
            }
        }
        else
        {
            Debuger.Log("尚未取得FB好友List");
        }
        yield return 0;
    }

    IEnumerator GetAppPic(int index)
    {
        // Downloads one app friend's picture from the Graph picture endpoint, stores it in
        // FB_AppFriendInfo and dictPic, and frees a coroutine slot. dictPic.Add throws if the id
        // is already present.
        string url = "https://graph.facebook.com/" + FB_AppFriendInfo[index].ID + "/picture";
        url = url + "?access_token=" + FB.AccessToken;

        WWW www = new WWW(url);

        yield return www;

        FB_AppFriendInfo[index].Avatar = www.texture;

        dictPic.Add(FB_AppFriendInfo[index].ID, FB_AppFriendInfo[index].Avatar);
        CoroutineCount--;
        tempAppCount++;
        // Counted over all finished app-friend downloads. Lists under 100 never reach this count,
        // so per fetch only one path runs the import and the 15-5 request.
        if (tempAppCount >= 100 && isAppRunOne == false)
        {
            Debuger.Log("FB app 好友頭像100名-下載完成,其餘繼續...");
            getFBFriend();
            yield return new WaitForSeconds(1.5f);
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 5);
            Debuger.Log("####要求好友列表 c 15-5");
            hasFirstFriendList = true;
            hasFinishYjoin = true;
            isAppRunOne = true;
        }
        Debuger.Log("@@@@@@@@@2");
    }

    private void FB_GetAllFriendsAvatar(DownloadKind kind = DownloadKind.Multiplex)
    {
        if (FB.IsLoggedIn)
        {
            StartCoroutine(GetAllFriendsAvatar(kind));
        }
        else
        {
            Debuger.Log("尚未登入FB");
        }
    }

    IEnumerator GetAllFriendsAvatar(DownloadKind kind)
    {
        // Uses the same launch scheme as GetAppFriendsAvatar, but for invitable friends. It
        // downloads from the picture URL in the response through GetPic and triggers no server
        // messages.
        if (FB_FriendInfo != null)
        {
            switch (kind)
            {
                case DownloadKind.Queue:
                    for (int i = 0; i < FB_FriendInfo.Length; i++)
                    {
                        string url = FB_FriendInfo[i].Url;

                        WWW www = new WWW(url);

                        yield return www;
                        Debuger.Log((www.texture != null ? i.ToString() + "有朋友個人照" : i.ToString() + "無朋友個人照"));
                        FB_FriendInfo[i].Avatar = www.texture;
                    }
                    break;

                case DownloadKind.Multiplex:
                    DebugManager.Inst.AddDebug("開始下載FB頭像");
                    if (FB_FriendInfo.Length < 100)
                    {
                        while (nextPicIndex < FB_FriendInfo.Length)
                        {

                            for (int a = nextPicIndex; a < FB_FriendInfo.Length; a++)
                            {
                                if (CoroutineCount > Max_CoroutineLess)
                                {
                                    break;
                                }

                                StartCoroutine(GetPic(a));
                                CoroutineCount++;
                                nextPicIndex += 1;
                            }
                            yield return new WaitForSeconds(GapTime / 30);
                        }
                    }

                    if (FB_FriendInfo.Length > 100)
                    {
                        Debuger.Log("FB好友總人數大於100是:" + FB_FriendInfo.Length);
                        while (nextPicIndex < 100)
                        {
                            for (int a = nextPicIndex; a < 100; a++)
                            {
                                if (CoroutineCount > Max_Coroutine)
                                {

                                    break;
                                }
                                StartCoroutine(GetPic(a));
                                CoroutineCount++;
                                nextPicIndex += 1;
                            }
                            yield return new WaitForSeconds(GapTime / 30);
                        }
                        while (nextPicIndex >= 100)
                        {
                            for (int a = nextPicIndex; a < FB_FriendInfo.Length; a++)
                            {
                                if (CoroutineCount > Max_Coroutine)
                                {

                                    break;
                                }

                                StartCoroutine(GetPic(a));
                                CoroutineCount++;
                                nextPicIndex += 1;
                            }
                            yield return new WaitForSeconds(GapTime / 30);
                        }
                    }

                    break;
            }
        }
        else
        {
            Debuger.Log("尚未取得FB好友List");
        }
        yield return 0;
    }

    IEnumerator GetPic(int index)
    {
        // Stores the picture by derived id in dictPicNjoin and frees a slot in the CoroutineCount
        // shared with GetAppPic.
        string url = FB_FriendInfo[index].Url;

        WWW www = new WWW(url);

        yield return www;

        FB_FriendInfo[index].Avatar = www.texture;

        dictPicNjoin.Add(FB_FriendInfo[index].ID, FB_FriendInfo[index].Avatar);
        CoroutineCount--;
    }

    void assignNJoinList(int i)
    {
        // Appends one friend to all three proxies together, so the same index refers to the same
        // friend in each.
        PMAL_OtherFBID.arrayList.Add(FB_FriendInfo[i].ID);
        PMAL_FriendName.arrayList.Add(FB_FriendInfo[i].Name);
        PMAL_FriendPhoto.arrayList.Add(FB_FriendInfo[i].Avatar);
    }

    IEnumerator RemoveUnInvitableFBFriends()
    {
        // Rebuilds list from FB_FriendInfo minus the friends the server reports as paused, then
        // shows the first page. From the second call on, it first sends 15-22 and polls every
        // frame until finish1522 is set or GapTime passes. finish1522 is cleared before the send
        // so a stale reply is not taken.
        if (isSecond)
        {
            TALRIVIAProtocol.finish1522 = false;
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 22);
            Debuger.Log("送好友能量不可再邀請紀錄 15-22");
            timeout = Time.time + GapTime;
            while (true)
            {
                if (TALRIVIAProtocol.finish1522)
                {
                    break;

                }

                if (timeout < Time.time)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            // Cleared again so the next call starts from false.
            TALRIVIAProtocol.finish1522 = false;
        }

        tempNum = 0;
        PMAL_OtherFBID.arrayList.Clear();
        PMAL_FriendName.arrayList.Clear();
        PMAL_FriendPhoto.arrayList.Clear();
        Debuger.Log("RemoveUnInvitableFBFriends 扣除不可邀請人數: " + TALRIVIAProtocol.pauseInvitedFriendNum + "人");
        if (isClear)
        {
            list.Clear();
        }

        for (int j = 0; j < FB_FriendInfo.Length; j++)
        {
            list.Add(FB_FriendInfo[j]);
        }

        if (TALRIVIAProtocol.pauseInvitedFriendNum > 0)
        {
            for (int i = 0; i < TALRIVIAProtocol.pauseInvitedFriendNum; i++)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    if (TALRIVIAProtocol.pauseInvitedFriend_FBID[i].ToString() == list[j].ID)
                    {
                        list.RemoveAt(j);
                    }
                }
            }
        }
        // For example, 120 friends give loopTime 2 full pages of 50 and remainTime 20 for the last
        // page.
        loopTime = list.Count / increaseCount;
        remainTime = list.Count % increaseCount;
        Debuger.Log("loopTime: " + loopTime + " remainTime: " + remainTime);
        LoadNext();
        Debuger.Log("扣除不可邀請人數: " + TALRIVIAProtocol.pauseInvitedFriendNum + "人");
        isSecond = true;
    }
    //存放陣列
    int loopTime, remainTime;
    int filterTime;
    public static bool isFinishF;
    void LoadNext()
    {
        // Fills the proxies with the next page of list. While filterTime is at most loopTime, it
        // shows a full page of increaseCount entries from LoadCount. The following call shows the
        // rest and resets both counters, so paging wraps. With 120 entries, calls 1 and 2 show
        // 0-49 and 50-99, call 3 shows 100-119, and call 4 starts over at 0. With under 50 entries
        // loopTime is 0, so the first call shows them all.
        PMAL_OtherFBID.arrayList.Clear();
        PMAL_FriendName.arrayList.Clear();
        PMAL_FriendPhoto.arrayList.Clear();
        filterTime++;
        if (filterTime <= loopTime)
        {
            int sum = LoadCount + increaseCount;
            // If list has shrunk so that a full page from LoadCount no longer fits, paging
            // restarts with the first 50 entries.
            if (sum > list.Count)
            {
                sum = increaseCount;
                LoadCount = 0;
                Debug.Log("@@@ list count:" + list.Count + "sum: " + sum);
                isClear = false;
            }
            else
            {
                isClear = true;
            }

            for (int i = LoadCount; i < sum; i++)
            {
                PMAL_OtherFBID.arrayList.Add(list[i].ID);
                PMAL_FriendName.arrayList.Add(list[i].Name);
                PMAL_FriendPhoto.arrayList.Add(list[i].Avatar);
                LoadCount++;
            }
            isFinishF = true;
            Debug.Log("sum:" + sum + " list.Count:" + list.Count + " LoadCount: " + LoadCount);

        }
        else
        {
            Debug.Log("*** else loadCount: " + LoadCount);
            isClear = true;
            PMAL_OtherFBID.arrayList.Clear();
            PMAL_FriendName.arrayList.Clear();
            PMAL_FriendPhoto.arrayList.Clear();
            for (int i = LoadCount; i < list.Count; i++)
            {
                PMAL_OtherFBID.arrayList.Add(list[i].ID);
                PMAL_FriendName.arrayList.Add(list[i].Name);
                PMAL_FriendPhoto.arrayList.Add(list[i].Avatar);
                LoadCount++;
            }
            isFinishF = true;
            filterTime = 0;
            LoadCount = 0;
        }

    }


    private void GetRandomFriends()
    {
        // Overwrites the first increaseCount entries of list with random picks, redrawing any pick
        // whose ID equals an earlier pick's. It needs at least 50 entries and at least 50 distinct
        // IDs.
        System.Random random = new System.Random();

        for (int i = 0; i < increaseCount; i++)
        {
            list[i] = list[random.Next(0, list.Count)];

            //we prepare the comparison before picking another random entry.
            for (int j = 0; j < i; j++)
            {
                //check whether the current entry will has the same value as before. Repick if the conddition is true
                while (list[j].ID == list[i].ID)
                {
                    //reset iteration to check the new redrawed value with all the prior entries
                    j = 0;
                    list[i] = list[random.Next(0, list.Count)];
                }
            }
        }
    }

    public void FB_ShareAchievement(string message)
    {
        // Starts the screenshot upload only when logged in.
        if (FB.IsLoggedIn)
        {
            StartCoroutine(ShareAchievement(message));
        }
        else
        {
            Debuger.Log("尚未登入FB");
        }
    }

    IEnumerator ShareAchievement(string message)
    {
        if (FB.IsLoggedIn)
        {
            // ReadPixels must run after rendering, so waiting for the end of the frame captures
            // the finished screen before it is encoded as PNG and posted with the message.
            yield return new WaitForEndOfFrame();//截畫面

            int width = Screen.width;
            int height = Screen.height;

            Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            byte[] screenshot = tex.EncodeToPNG();
            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", screenshot, "GoD.png");
            wwwForm.AddField("message", message);

            FB.API("me/photos", Facebook.HttpMethod.POST, ShareAchievement_Callback, wwwForm);
        }
        else
        {
            Debuger.Log("尚未登入FB");
        }
    }

    void ShareAchievement_Callback(FBResult result)
    {
        // Any non-empty Error counts as a failure.
        if (!String.IsNullOrEmpty(result.Error))
        {
            Debuger.Log("成就發佈:失敗" + result.Error);
        }
        else
        {
            Debuger.Log("成就發佈:成功\n");
        }
    }

    public void FB_InviteFriend(string title, string message, string[] idList = null)
    {
        // Sends an app request with the given title and message; InviteFriend_Callback only logs
        // the response.
        if (FB.IsLoggedIn)
        {
            FB.AppRequest(
                message,
                idList, //只有給定ID的可以收到
                null,
                null,
                null,
                "YOUR_APP_NAMESPACE:bobo_game",//type要與服務器配對Deep Link
                title,
                InviteFriend_Callback);
        }
        else
        {
            Debuger.Log("尚未登入FB");
        }
    }

    void InviteFriend_Callback(FBResult response)
    {
        Debuger.Log("回應文字是:" + response.Text);
    }

    public void FB_Feed(string link, string linkName, string linkCaption, string linkDescription, string picUrl)
    {
        // Opens a feed post with the given link fields. Unused optional fields are passed as empty
        // strings or null, and Feed_Callback only logs the response.
        if (FB.IsLoggedIn)
        {
            FB.Feed(
                toId: "",
                link: link,
                linkName: linkName,
                linkCaption: linkCaption,
                linkDescription: linkDescription,
                picture: picUrl,
                mediaSource: "",
                actionName: "",
                actionLink: "",
                reference: "",
                properties: null,
                callback: Feed_Callback
                );
        }
        else
        {
            Debuger.Log("尚未登入FB");
        }
    }

    void Feed_Callback(FBResult response)
    {
        Debuger.Log("FB_Feed: " + response.Text);
    }
}
