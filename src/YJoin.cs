/*
 * Keeps the friend screen and the friend-gift and mail traffic in step with the game server.
 * Static decision flags set elsewhere are polled by DetectButtons, which turns them into agree,
 * apply and delete requests. Notification-driven coroutines send power, tickets and requests as
 * socket messages, then save the friend IDs already handled to per-player files so they survive a
 * restart. showFriendsList fills parallel PlayMaker array lists from a copy of
 * FriendsInfo.friendsDataList sorted by Friend_MaxKun. That sorted copy (FrisListSort) must exist
 * before DeleteFriend, RequestPower, SendPower, AskTicket or GiftTicket run, because each of them
 * looks up the server index there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class YJoin : MonoBehaviour {

    //若要送出給好友需要用在狀態值 處理"送出及邀請的Mail"
    public static Dictionary<int, bool> dict = new Dictionary<int, bool>();
    /// <summary>
    /// Polled by DetectButtons: 1 deletes the next single friend application and 2 deletes all
    /// pending ones; it is reset to 0 once handled, and any other value is ignored.
    /// </summary>
    public static int myDelDecision = 0;
    /// <summary>
    /// Polled by DetectButtons: 4 agrees to the next single invitation and 3 agrees to all of them;
    /// it is reset to 0 once handled, and any other value is ignored.
    /// </summary>
    public static int myDecision = 0;
    /// <summary>
    /// Picks the branch in GiftChangeState: when true, the current mail message is checked for
    /// received power and the flag is cleared; when false, the outgoing gift lists are checked for
    /// growth.
    /// </summary>
    public static bool MAIL_Flag = false;
    int FriendNum;
    /// <summary>
    /// Counts agreed invitations, one per ID pushed by AgreeToJoin or AgreeAllToJoin; nothing in
    /// this class resets it.
    /// </summary>
    public static int addAgreeNum;

    /// <summary>
    /// Output lists filled by showFriendsList, one entry per friend with a non-zero ID, in
    /// Friend_MaxKun order; name and photo entries are added only for FB or QQ logins.
    /// </summary>
    public PlayMakerArrayListProxy PMAL_FriendID, PMAL_FriendName, PMAL_FriendModel, PMAL_FriendPhoto,
                                   PMAL_getPowerValue, PMAL_requestPowerValue, PMAL_requestTicket;

    public PlayMakerArrayListProxy PMAL_FriendMap, PMAL_FriendNowPlay, PMAL_FriendStatus;

    /// <summary>
    /// Input lists read by the coroutines below, each through its own running index
    /// (list_sendPower_Index, list_GiftTicket_Index and so on) that only ever moves forward.
    /// </summary>
    public PlayMakerArrayListProxy PMAL_sendPowerValue, PMAL_sendTicketID, PMAL_requestPowerValueID, PMAL_requestTicketID,
                                   PMAL_getPowerValueID, PMAL_getTickertID;

    /// <summary>
    /// ID lists for agree, apply, delete-application and delete-friend actions, read at tempIndex
    /// or a loop index, appliIndex, tempDeleAppliIndex and tempdelePlayer_Index respectively.
    /// </summary>
    public PlayMakerArrayListProxy PMAL_agreeBeFriendID, PMAL_applicationBeFriendID, PMAL_Del_applicationBeFriendID, PMAL_DeleteFriendID;

    ushort levelNum;
    int myvalue;
    int mGiftPower, mGiftTicket, mCheckPower, mCheckTicket;

    /// <summary>
    /// Both set to true at the end of showFriendsList once the lists are filled; nothing in this
    /// class sets them back to false.
    /// </summary>
    public static bool isFinish1505;
    public static bool isFinishYjoin;

    #region 初始值設定：圖片的初始化設定
    /// <summary>
    /// File names under Application.persistentDataPath; Start reads them from PlayerPrefs, and
    /// Update rebuilds them from MyPlayID once the game can be played.
    /// </summary>
    public static string SEND_POWER_FILE;
    /// <summary>
    /// Indexed by a friend's position in the sorted list, so the screen can hold at most 250
    /// friends; true entries are kept until the arrays are reallocated.
    /// </summary>
    bool[] hadSendPower;

    public static string RESQUEST_POWER_FILE;
    bool[] hadRequestPower;

    public static string RESQUEST_GIFT_FILE;
    bool[] hadRequestGift;


    string[] str;
    /// <summary>
    /// Fallback avatars keyed 0..n-1 in load order; random picks use keys 0 to 13, so at least 14
    /// textures must be loaded.
    /// </summary>
    Dictionary<int, Texture2D> listTexture = new Dictionary<int, Texture2D>();
    List<bool> listValue = new List<bool>();

    /// <summary>
    /// Item codes pushed as the third field of message 15-9: the two request codes by RequestPower
    /// and AskTicket, the two give codes by SendPower and GiftTicket.
    /// </summary>
    ushort requestPower = 0xffff;
    ushort requestFood = 0xfffe;
    ushort givePower = 0x7530;
    ushort giveFood = 0x752f;
    #endregion

    #region 12/13初始化設定，近端好友登入時要比對伺服器的好友
    /// <summary>
    /// When true, every DetectButtons tick checks limitedTime.hasOpen; once that is open, all saved
    /// send and request records are wiped and the flag goes back to false.
    /// </summary>
    public static bool isUpdate = false;

    /// <summary>
    /// Friend IDs already sent power, asked for power, and asked for gifts; each is loaded from its
    /// file, appended to by the matching coroutine, and rewritten to disk after each append.
    /// </summary>
    public static List<uint> playID_True = new List<uint>();
    public static List<uint> playID_True_requestPower = new List<uint>();
    public static List<uint> playID_True_requestGift = new List<uint>();
    #endregion

    /// <summary>
    /// Running entry number for application deletions; starts at 1, grows by one per entry across
    /// single and bulk deletes, and as a byte wraps from 255 to 0.
    /// </summary>
    byte Delidx = 1;
    byte Deleindex;
    /// <summary>
    /// Each listener name matches a method on this class, which lets the notification system reach
    /// those handlers.
    /// </summary>
    void Awake() {
        NotificationsManager.Instance.AddListener(this, "readBoolValueFromLocal");
        NotificationsManager.Instance.AddListener(this, "showFriendsList");
        NotificationsManager.Instance.AddListener(this, "SendPower");
        NotificationsManager.Instance.AddListener(this, "DeleteFriend");
        NotificationsManager.Instance.AddListener(this, "AskTicket");
        NotificationsManager.Instance.AddListener(this, "GiftTicket");
        NotificationsManager.Instance.AddListener(this, "RequestPower");
        NotificationsManager.Instance.AddListener(this, "GiftChangeState");
    }

    /// <summary>
    /// Runs forever from Start, checking the static flags every 0.2 s. Each handled branch first
    /// waits 0.5 s, performs one request, advances its list index and clears its flag, so a flag
    /// set again during the wait is still consumed only once.
    /// </summary>
    IEnumerator DetectButtons() { // 判斷 Top的DecisionPromt結果
        while (true) {
            //送出行動值按鈕
            if (isUpdate == true) {
                // The reset waits for limitedTime.hasOpen, so isUpdate can stay true for many
                // ticks before the records are cleared; fresh 250-slot arrays drop every true
                // mark.
                if (limitedTime.hasOpen) {
                    readWrite.Instance.deleteFile(Application.persistentDataPath, SEND_POWER_FILE);
                    readWrite.Instance.deleteFile(Application.persistentDataPath, RESQUEST_POWER_FILE);
                    readWrite.Instance.deleteFile(Application.persistentDataPath, RESQUEST_GIFT_FILE);
                    playID_True.Clear(); playID_True_requestPower.Clear(); playID_True_requestGift.Clear();
                    hadSendPower = new bool[250]; hadRequestPower = new bool[250]; hadRequestGift = new bool[250];
                    isUpdate = false;
                    Debuger.Log("次日後全部歸零");
                }
            }

            //如果按確定要同意
            if (myDecision == 4) {
                Debuger.Log("進入第一個指令");
                Debuger.Log("同意此人的index:" + agree_index);
                yield return new WaitForSeconds(0.5f);
                AgreeToJoin();
                // tempIndex picks the next ID in PMAL_agreeBeFriendID, and agree_index is the
                // 1-based entry number sent with it; both advance together after each single
                // agree.
                tempIndex++;
                agree_index++;
                myDecision = 0;
            }

            //全部同意
            if (myDecision == 3) {
                yield return new WaitForSeconds(0.5f);
                // The count is read after the wait, so the total of pending invitations at that
                // moment decides how many entries AgreeAllToJoin pushes.
                allInvitedNum = TALRIVIAProtocol.inviteFriendNum;
                Debuger.Log("同意全部邀請" + allInvitedNum + "人");
                AgreeAllToJoin(allInvitedNum);
                myDecision = 0;
            }

            //要求交交好按鈕
            if (isAgreePromote.isAgreePromt == true) {
                yield return new WaitForSeconds(0.5f);
                Debug.Log("申請**********");
                ApplicationToJoin();
                appliIndex++;
                isAgreePromote.isAgreePromt = false;
            }

            //執行刪除按鈕
            if (myDelDecision == 1) {
                Debuger.Log("執行刪除申請按鈕");
                yield return new WaitForSeconds(0.5f);
                DelApplicationToJoin();
                // The next single deletion then reads the following entry of
                // PMAL_Del_applicationBeFriendID.
                tempDeleAppliIndex++;
                myDelDecision = 0;
            }

            //刪除全部
            if (myDelDecision == 2) {
                Debuger.Log("執行刪除全部申請按鈕");
                yield return new WaitForSeconds(0.5f);
                allInvitedNum = TALRIVIAProtocol.inviteFriendNum;
                Debuger.Log("刪除全部邀請" + allInvitedNum + "人");
                DeleAllToJoin(allInvitedNum);
                myDelDecision = 0;
            }
            // Pause between polls; without a yield here the loop would never return control to
            // Unity.
            yield return new WaitForSeconds(0.2f);
        }
    }

    void Start() {
        // Reuses the file names saved by an earlier session, so the reset in DetectButtons can
        // delete the right files before Update rebuilds them.
        SEND_POWER_FILE = PlayerPrefs.GetString("sendpower");
        RESQUEST_POWER_FILE = PlayerPrefs.GetString("requestpower");
        RESQUEST_GIFT_FILE = PlayerPrefs.GetString("requestgift");

        readFlag = true;

        // The coroutine starts before the textures and flag arrays are set up, but its first wait
        // happens before any branch can use them.
        StartCoroutine(DetectButtons());
        {//讀取圖片
            // Every asset in the Resources "Textures" folder is cast to Texture2D, so the folder
            // must hold only textures or the cast throws.
            UnityEngine.Object[] resources = Resources.LoadAll("Textures");

            Texture2D[] texs = new Texture2D[resources.Length];
            for (int i = 0; i < resources.Length; i++) {
                texs[i] = (Texture2D)resources[i];
                listTexture.Add(i, texs[i]);
            }
        }

        hadSendPower = new bool[250];
        hadRequestPower = new bool[250];
        hadRequestGift = new bool[250];


        // Entry numbers for single agrees start at 1, matching the i + 1 numbering used by
        // AgreeAllToJoin.
        agree_index = 1;
    }

    #region 讀取本地端FBID的動作
    bool readFlag = true;
    /// <summary>
    /// Runs two one-shot checks: a raised FriendsMail flag is cleared and hands off to
    /// GiftChangeState, and the first frame in which the game can be played loads the saved
    /// records.
    /// </summary>
    void Update() {
        if (FriendsMail.FRIENDS_MAIL_FLAG == true) {
            FriendsMail.FRIENDS_MAIL_FLAG = false;
            StartCoroutine(GiftChangeState());
        }
        
        if (TALRIVIAProtocol.canPlayGame) {
            // readFlag is cleared before MyPlayID is checked, so a player ID of 0 skips loading
            // for the rest of this component's life.
            if (readFlag) {
                Debuger.Log("ReadBool");
                readFlag = false;
                if (PlayerPrefs.GetInt("MyPlayID") != 0) {
                    // For MyPlayID 1234 the names become "1234_boolValue", "1234_resquestPower"
                    // and "1234_resquestGift", so each player keeps separate records.
                    SEND_POWER_FILE = PlayerPrefs.GetInt("MyPlayID").ToString() + "_boolValue";
                    Debuger.Log("SEND_POWER_FILE: " + SEND_POWER_FILE);
                    RESQUEST_POWER_FILE = PlayerPrefs.GetInt("MyPlayID").ToString() + "_resquestPower";
                    RESQUEST_GIFT_FILE = PlayerPrefs.GetInt("MyPlayID").ToString() + "_resquestGift";

                    // Saving the names lets the next Start know which files to delete if the daily
                    // reset runs before a login.
                    PlayerPrefs.SetString("sendpower", SEND_POWER_FILE);
                    PlayerPrefs.SetString("requestpower", RESQUEST_POWER_FILE);
                    PlayerPrefs.SetString("requestgift", RESQUEST_GIFT_FILE);

                    // The three loads only append to the static ID lists, so the IDs end up in
                    // memory in addition to whatever those lists already held.
                    readBoolValueFromLocal();
                    readRESQUEST_POWER_FILEFromLocal();
                    readRESQUEST_GIFT_FILEFromLocal();
                }
            }
        }
    }
    #endregion

    #region 把本地端的資料繫結到Yjoin當中的資料區
    //complete   
    void readBoolValueFromLocal() {//讀取Send_power按鈕的記錄


        // Loads the saved send-power IDs. Each line must be a plain unsigned number, because
        // uint.Parse throws on anything else. IDs are appended to playID_True, which is not
        // cleared first.
        string path = Application.persistentDataPath;
        if (readWrite.Instance.LoadFile(path, SEND_POWER_FILE) != null) {
            // LoadFile is called a second time here to get the contents; its result is converted
            // to a string array, so every stored entry must be a string.
            str = (string[])readWrite.Instance.LoadFile(path, SEND_POWER_FILE).ToArray(typeof(string));
            for (int i = 0; i < str.Length; i++) {
                Debuger.Log("str:" + str[i]);
                uint id = uint.Parse(str[i]);
                playID_True.Add(id);
                Debuger.Log("******從本地讀出送好友能量資料有:" + str.Length + " 筆好友ID:" + id);
                DebugManager.Inst.AddDebug("從本地讀出送好友能量資料 :" + id);
            }
        }
    }

    //complete
    void readRESQUEST_POWER_FILEFromLocal() {//要求能量按鈕
        // Same load pattern as the send-power file, filling playID_True_requestPower from the
        // request-power file.
        string path = Application.persistentDataPath;
        if (readWrite.Instance.LoadFile(path, RESQUEST_POWER_FILE) != null) {
            str = (string[])readWrite.Instance.LoadFile(path, RESQUEST_POWER_FILE).ToArray(typeof(string));
            for (int i = 0; i < str.Length; i++) {

                uint id = uint.Parse(str[i]);
                playID_True_requestPower.Add(id);
                Debuger.Log("******從本地讀出請求能量資料有:" + str.Length + " 筆好友ID:" + id);
            }
        }
    }

    //complete
    void readRESQUEST_GIFT_FILEFromLocal() {//要求禮物按鈕
        // Same load pattern again, filling playID_True_requestGift from the request-gift file.
        string path = Application.persistentDataPath;
        if (readWrite.Instance.LoadFile(path, RESQUEST_GIFT_FILE) != null) {
            str = (string[])readWrite.Instance.LoadFile(path, RESQUEST_GIFT_FILE).ToArray(typeof(string));
            for (int i = 0; i < str.Length; i++) {

                uint id = uint.Parse(str[i]);
                playID_True_requestGift.Add(id);
                Debuger.Log("******從本地讀出請求包子資料有:" + str.Length + " 筆好友ID:" + id);
            }
        }
    }

    #endregion
    //誰點了按鈕boolValue存到記憶卡
    void storeBoolValueToLocal() {
        //當成有點擊了
        int a = playID_True.Count;

        // Reads the last entry, so the list must not be empty; SendPower adds an ID just before
        // calling this.
        Debuger.Log("開始寫入本機boolValue 列表是: " + playID_True[a - 1]);

        // The file is deleted and then rebuilt entry by entry through CreateFile in list order, so
        // it always mirrors the whole in-memory list.
        readWrite.Instance.deleteFile(Application.persistentDataPath, SEND_POWER_FILE);
        for (int i = 0; i < playID_True.Count; i++) {
            readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, SEND_POWER_FILE, playID_True[i]);
        }

        DebugManager.Inst.AddDebug("資料是:" + playID_True[a - 1]);
    }
    //誰點了按鈕RESQUEST_POWER_FILE存到記憶卡
    void storeRESQUEST_POWER_FILEToLocal() {
        // Reads the last entry, so the list must not be empty; RequestPower adds an ID before
        // calling this.
        int a = playID_True_requestPower.Count;

        Debuger.Log("開始寫入本機RESQUEST_POWER_FILE 列表是: " + playID_True_requestPower[a - 1]);

        // Rewrites the request-power file from the full list in the same delete-then-write way.
        readWrite.Instance.deleteFile(Application.persistentDataPath, RESQUEST_POWER_FILE);
        for (int i = 0; i < playID_True_requestPower.Count; i++) {
            readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, RESQUEST_POWER_FILE, playID_True_requestPower[i]);
        }
    }

    //誰點了按鈕RESQUEST_GIFT_FILE存到記憶卡
    void storeRESQUEST_GIFT_FILEToLocal() {
        // Reads the last entry, so the list must not be empty; AskTicket adds an ID before calling
        // this.
        int a = playID_True_requestGift.Count;

        Debuger.Log("開始寫入本機RESQUEST_GIFT_FILE列表是: " + playID_True_requestGift[a - 1]);

        // Rewrites the request-gift file from the full list in the same delete-then-write way.
        readWrite.Instance.deleteFile(Application.persistentDataPath, RESQUEST_GIFT_FILE);
        for (int i = 0; i < playID_True_requestGift.Count; i++) {
            readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, RESQUEST_GIFT_FILE, playID_True_requestGift[i]);
        }
    }

    /// <summary>
    /// Sorted copy of the friend data; the send, request and delete coroutines look up Friend_Index
    /// here, so it must be built by showFriendsList first.
    /// </summary>
    List<FriendsData> FrisListSort;

    #region 大頭貼
    /// <summary>
    /// Rebuilds FrisListSort with the highest Friend_MaxKun first. OrderByDescending is stable, so
    /// friends with equal values keep their order from FriendsInfo.friendsDataList.
    /// </summary>
    void SortFriendList() {
        FrisListSort = new List<FriendsData>();
        var sorted = FriendsInfo.friendsDataList.OrderByDescending(item => item.Friend_MaxKun);
        foreach (var item in sorted) {
            FrisListSort.Add(item);
            Debuger.Log("Friend_MaxKun: " + item.Friend_MaxKun);
        }
    }

    int num;
    /// <summary>
    /// Clears and refills the ten output lists, one entry per friend with a non-zero ID, then
    /// raises the finish flags. The while loop always ends on its first pass with yield break, so
    /// the coroutine completes in one frame.
    /// </summary>
    IEnumerator showFriendsList() {
        #region 命令1505---Main界面進入YJoin時所呼叫的
        Debuger.Log("c showFriendsList");
        num = TALRIVIAProtocol.AllFriendNub;

        // All ten lists are cleared together, judged by the ID list alone, so they start a new
        // fill at the same length.
        if (PMAL_FriendID.arrayList.Count != 0) {
            PMAL_FriendID.arrayList.Clear();
            PMAL_FriendName.arrayList.Clear();
            PMAL_FriendModel.arrayList.Clear();
            PMAL_FriendPhoto.arrayList.Clear();
            PMAL_getPowerValue.arrayList.Clear();
            PMAL_requestPowerValue.arrayList.Clear();
            PMAL_requestTicket.arrayList.Clear();
            PMAL_FriendMap.arrayList.Clear();
            PMAL_FriendNowPlay.arrayList.Clear();
            PMAL_FriendStatus.arrayList.Clear();
        }

        while (true) {
            SortFriendList();
            int index = 0;
            #region 圖片的傳入
            // The loop bound comes from the source list while the indexing is into the sorted
            // copy; SortFriendList builds that copy from the same list, so both have the same
            // count.
            for (index = 0; index < FriendsInfo.friendsDataList.Count; index++) {
                Debuger.Log("FriendID:" + FrisListSort[index].Friend_ID);
                // Entries with ID 0 are skipped in every list, so a list position matches a
                // friend's place among non-zero IDs, while the had* arrays still use the raw
                // sorted index.
                if (FrisListSort[index].Friend_ID != 0) {
                    Debuger.Log("跑showfriendlist:" + index);
                    PMAL_FriendID.arrayList.Add(FrisListSort[index].Friend_ID.ToString());

                    // Names are added only for FB and QQ logins; for any other login type no name
                    // or photo is added, and those two lists end up shorter than the ID list.
                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type) {
                        Debuger.Log("YJoin 朋友名字: " + FrisListSort[index].Friend_Name);
                        PMAL_FriendName.arrayList.Add(FrisListSort[index].Friend_Name);
                    }
                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type) {
                        Debuger.Log("YJoin 朋友名字: " + FrisListSort[index].Friend_Name);
                        PMAL_FriendName.arrayList.Add(FrisListSort[index].Friend_Name);
                    }

                    PMAL_FriendModel.arrayList.Add(FrisListSort[index].Friend_Model);

                    Texture2D pic = null;

                    // FB photos are looked up first in showFriends.dictPic, then in
                    // Load_Pic.myDict, and only then replaced by a random built-in texture.
                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type) {
                        if (showFriends.dictPic.TryGetValue(FrisListSort[index].Friend_FBID, out pic)) {
                            PMAL_FriendPhoto.arrayList.Add(showFriends.dictPic[FrisListSort[index].Friend_FBID]);
                        } else if (Load_Pic.myDict.TryGetValue(FrisListSort[index].Friend_FBID, out pic)) {
                            PMAL_FriendPhoto.arrayList.Add(Load_Pic.myDict[FrisListSort[index].Friend_FBID]);
                        } else {
                            // Random.Range with int arguments excludes the upper bound, so pn is 0
                            // to 13.
                            int pn = UnityEngine.Random.Range(0, 14);
                            PMAL_FriendPhoto.arrayList.Add(listTexture[pn]);
                        }
                    }

                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type) {
                        if (MyQQData.QQPic_Dict.TryGetValue(FrisListSort[index].Friend_FBID, out pic)) {
                            PMAL_FriendPhoto.arrayList.Add(MyQQData.QQPic_Dict[FrisListSort[index].Friend_FBID]);
                        } else {
                            int pn = UnityEngine.Random.Range(0, 14);
                            PMAL_FriendPhoto.arrayList.Add(listTexture[pn]);
                        }
                    }

                    // A mark is set only when the save file exists and contains the friend's ID;
                    // otherwise the array's current value is used, which may be true from an
                    // earlier pass.
                    if (readWrite.Instance.LoadFile(Application.persistentDataPath, SEND_POWER_FILE) != null) {
                        // Example: with playID_True holding 1001 and 2002, the friend with ID 2002
                        // at sorted index 3 sets hadSendPower[3] and a true entry is added.
                        if (playID_True.Where(element => element == FrisListSort[index].Friend_ID).Count() >= 1) {
                            hadSendPower[index] = true;
                            PMAL_getPowerValue.arrayList.Add(hadSendPower[index]);
                            Debuger.Log("yes");
                        } else {
                            PMAL_getPowerValue.arrayList.Add(hadSendPower[index]);
                            Debuger.Log("no");
                        }
                    } else {
                        PMAL_getPowerValue.arrayList.Add(hadSendPower[index]);
                    }

                    if (readWrite.Instance.LoadFile(Application.persistentDataPath, RESQUEST_POWER_FILE) != null) {
                        if (playID_True_requestPower.Where(element => element == FrisListSort[index].Friend_ID).Count() >= 1) {
                            hadRequestPower[index] = true;
                            PMAL_requestPowerValue.arrayList.Add(hadRequestPower[index]);
                            Debuger.Log("yes");
                        } else {
                            PMAL_requestPowerValue.arrayList.Add(hadRequestPower[index]);
                            Debuger.Log("no");
                        }
                    } else {
                        PMAL_requestPowerValue.arrayList.Add(hadRequestPower[index]);
                    }

                    if (readWrite.Instance.LoadFile(Application.persistentDataPath, RESQUEST_GIFT_FILE) != null) {
                        if (playID_True_requestGift.Where(element => element == FrisListSort[index].Friend_ID).Count() >= 1) {
                            hadRequestGift[index] = true;
                            PMAL_requestTicket.arrayList.Add(hadRequestGift[index]);
                            Debuger.Log("yes");
                        } else {
                            PMAL_requestTicket.arrayList.Add(hadRequestGift[index]);
                            Debuger.Log("no");
                        }
                    } else {
                        PMAL_requestTicket.arrayList.Add(hadRequestGift[index]);
                    }

                    // Friend_MaxKun is the same value the list is sorted by, so the map list is in
                    // descending order.
                    PMAL_FriendMap.arrayList.Add(FrisListSort[index].Friend_MaxKun);

                    // Signs 0 to 3 each add one play flag and one status text; any other value
                    // adds neither, leaving these two lists shorter than the rest.
                    switch (FrisListSort[index].Friend_OnlineSign) {
                        case 0:
                            PMAL_FriendNowPlay.arrayList.Add(true);
                            if (LoadXmlMessage.Language == "TW") {
                                PMAL_FriendStatus.arrayList.Add("冒險中");
                            } else if (LoadXmlMessage.Language == "CT") {
                                PMAL_FriendStatus.arrayList.Add("冒险中");
                            } else {
                                PMAL_FriendStatus.arrayList.Add("Venturing");
                            }
                            break;
                        case 1:
                            PMAL_FriendNowPlay.arrayList.Add(false);
                            if (LoadXmlMessage.Language == "TW") {
                                PMAL_FriendStatus.arrayList.Add("離線..");
                            } else if (LoadXmlMessage.Language == "CT") {
                                PMAL_FriendStatus.arrayList.Add("离线..");
                            } else {
                                PMAL_FriendStatus.arrayList.Add("Offline");
                            }
                            break;
                        case 2:
                            PMAL_FriendNowPlay.arrayList.Add(false);
                            if (LoadXmlMessage.Language == "TW" || LoadXmlMessage.Language == "CT") {
                                PMAL_FriendStatus.arrayList.Add("3天前");
                            } else {
                                PMAL_FriendStatus.arrayList.Add("3days ago");
                            }
                            break;
                        case 3:
                            PMAL_FriendNowPlay.arrayList.Add(false);
                            PMAL_FriendStatus.arrayList.Add("Zzz...");
                            break;
                    }
                }
            }
            #endregion

            // Raised only after every list is filled, so a reader waiting on these flags sees
            // complete lists.
            isFinish1505 = true;
            isFinishYjoin = true;
            yield break;
        }
        #endregion
    }
	#endregion

    /// <summary>
    /// Set true after each agree request is sent; nothing in this class reads it or clears it.
    /// </summary>
    bool isSuccessedAddFriend;
    /// <summary>
    /// Sends one agree request (message 15, 3) carrying the entry number agree_index and the ID at
    /// tempIndex. The caller, DetectButtons, advances both counters afterwards. A non-numeric ID
    /// leaves agreeIDNum at 0, because TryParse writes 0 on failure.
    /// </summary>
    void AgreeToJoin() { // 同意加入為好友
        bool isNumeric = false;
        Debuger.Log("列表index:" + tempIndex);
        agreeID = PMAL_agreeBeFriendID.arrayList[tempIndex].ToString();
        isNumeric = uint.TryParse(agreeID, out agreeIDNum);
        //調整成送出名單order暨同意的ID
        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)agree_index);
        // The byte cast keeps only the low 8 bits, so an agree_index of 256 is sent as 0.
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(agreeIDNum);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 3);
        Debuger.Log(" 同意者ID" + agreeIDNum + "從YJoin 送出 好友c 15-3");
        addAgreeNum++;
        isSuccessedAddFriend = true;
    }

    int tempIndex;
    int allInvitedNum;
    /// <summary>
    /// Pushes one entry per pending invitation and then sends them all in a single message 15, 3.
    /// Each entry is its 1-based position (i + 1) and its ID, and tempIndex and addAgreeNum go up
    /// by one per entry.
    /// </summary>
    void AgreeAllToJoin(int number) { // 全部同意成為好友請求
        bool isNumeric = false;


        // Keeps the first invitation count seen, so a later difference from inviteFriendNum shows
        // that new invitations arrived after it.
        if (TALRIVIAProtocol.oldInvitedFriendNum == 0) {
            TALRIVIAProtocol.oldInvitedFriendNum = TALRIVIAProtocol.inviteFriendNum;
        }
		
		// A non-zero mySingleCount means that many invitations were already agreed one by one, so
		// the loop starts after them.
		if (isAgreeSelectedToBeFriend.mySingleCount != 0)
		{			
			if (TALRIVIAProtocol.oldInvitedFriendNum == TALRIVIAProtocol.inviteFriendNum)
			{
				Debuger.Log("aaaaaaaaaaaaaa:" + TALRIVIAProtocol.oldInvitedFriendNum);
				// Example: mySingleCount 2 and number 5 push positions 3, 4 and 5 from list
				// indices 2 to 4; if mySingleCount is not below the bound, nothing is pushed but
				// the message is still sent.
				for (int i = isAgreeSelectedToBeFriend.mySingleCount; i < number; i++)
				{
					agreeID = PMAL_agreeBeFriendID.arrayList[i].ToString();
					isNumeric = uint.TryParse(agreeID, out agreeIDNum);
					MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)(i + 1));
					MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(agreeIDNum);
					Debuger.Log(" 同意者ID" + agreeIDNum + "從YJoin 送出單次後接續送出所有的好友c 15-3");
					tempIndex++;
					addAgreeNum++;
				}
			}
			else
			{
				Debuger.Log("bbbbbbbbbbb:" + TALRIVIAProtocol.oldInvitedFriendNum);

				// When the count has changed, the upper bound is widened by AddInvitedSuccessNum;
				// each index up to that bound must exist in PMAL_agreeBeFriendID.
				for (int i = isAgreeSelectedToBeFriend.mySingleCount; i < number + TALRIVIAProtocol.AddInvitedSuccessNum; i++)
				{
					agreeID = PMAL_agreeBeFriendID.arrayList[i].ToString();
					isNumeric = uint.TryParse(agreeID, out agreeIDNum);
					MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)(i + 1));
					MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(agreeIDNum);
					Debuger.Log(" 同意者ID" + agreeIDNum + "從YJoin 送出單次後不連續送出所有的好友c 15-3");
					tempIndex++;
					addAgreeNum++;
				}
			}
			// All entries are pushed before this single send, so the server receives them
			// together.
			MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 3);
			isSuccessedAddFriend = true;
		}
		else
		{
			// With no earlier single agrees, every invitation from index 0 to number - 1 is
			// pushed, numbered 1 to number.
			for (int i = 0; i < number; i++)
			{
				agreeID = PMAL_agreeBeFriendID.arrayList[i].ToString();
				isNumeric = uint.TryParse(agreeID, out agreeIDNum);
				MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)(i + 1));
				MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(agreeIDNum);
				Debuger.Log(" 同意者ID" + agreeIDNum + "從YJoin 送出所有的好友邀請 c 15-3");
                tempIndex++;
                addAgreeNum++;
            }
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 3);
            isSuccessedAddFriend = true;
        }        
    }

    /// <summary>
    /// Entry number for single agrees; starts at 1 in Start and grows by one per single agree.
    /// </summary>
    int agree_index;
    uint agreeIDNum;
    string agreeID;

    int tempDeleAppliIndex;
    /// <summary>
    /// Sends one delete-application request (message 15, 12) for the ID at tempDeleAppliIndex,
    /// numbered with the shared Delidx counter rather than with the list position. DetectButtons
    /// advances tempDeleAppliIndex afterwards.
    /// </summary>
    void DelApplicationToJoin() { // 刪除申請
        Debuger.Log("列表刪除的順序index: " + tempDeleAppliIndex);
        bool isNumeric = false;
        Del_applicationID = PMAL_Del_applicationBeFriendID.arrayList[tempDeleAppliIndex].ToString();
		
        isNumeric = uint.TryParse(Del_applicationID, out Del_otherPlayerIDNum);
        //調整成送出要刪除申請的好友ID
        Debuger.Log("Delidx" + Delidx + "要刪除的ID 是:" + Del_otherPlayerIDNum);
        // Delidx is pushed before it is incremented, so the first deletion carries 1.
        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>(Delidx);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(Del_otherPlayerIDNum);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 12);
        Debuger.Log("送出 c 15-12");
        Delidx++;
    }

    /// <summary>
    /// Bulk version of DelApplicationToJoin with the same start and bound rules as AgreeAllToJoin.
    /// Every entry takes the next Delidx value, and all entries go out in one message 15, 12.
    /// </summary>
    void DeleAllToJoin(int number) {
        bool isNumeric = false;

        // Latches the first invitation count, shared with AgreeAllToJoin, so whichever bulk action
        // runs first sets the baseline.
        if (TALRIVIAProtocol.oldInvitedFriendNum == 0) {
            TALRIVIAProtocol.oldInvitedFriendNum = TALRIVIAProtocol.inviteFriendNum;
        }

        // Skips the entries already deleted one by one, counted by
        // isDeleInvtieFriend.myDelSingleCount.
        if (isDeleInvtieFriend.myDelSingleCount != 0) {
            if (TALRIVIAProtocol.oldInvitedFriendNum == TALRIVIAProtocol.inviteFriendNum) {
                Debuger.Log("GGGGGG:" + TALRIVIAProtocol.oldInvitedFriendNum);
                for (int i = isDeleInvtieFriend.myDelSingleCount; i < number; i++) {
                    Del_applicationID = PMAL_Del_applicationBeFriendID.arrayList[i].ToString();
                    isNumeric = uint.TryParse(Del_applicationID, out Del_otherPlayerIDNum);
                    MonoSingleton<TALRIVIASocket>.Inst.Push<byte>(Delidx);
                    MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(Del_otherPlayerIDNum);
                    Debuger.Log(" 要刪除的ID" + Del_otherPlayerIDNum + "從YJoin 送出單次後接續送出所有的刪除好友申請c 15-12");
                    tempDeleAppliIndex++;
                    Delidx++;
                }
            } else {
                Debuger.Log("PPPPP:" + TALRIVIAProtocol.oldInvitedFriendNum);
                // Same widened bound as in AgreeAllToJoin when the invitation count has changed
                // since the baseline.
                for (int i = isDeleInvtieFriend.myDelSingleCount; i < number + TALRIVIAProtocol.AddInvitedSuccessNum; i++) {
                    Del_applicationID = PMAL_Del_applicationBeFriendID.arrayList[i].ToString();
                    isNumeric = uint.TryParse(Del_applicationID, out Del_otherPlayerIDNum);
                    //調整成送出要刪除的好友ID
                    MonoSingleton<TALRIVIASocket>.Inst.Push<byte>(Delidx);
                    MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(Del_otherPlayerIDNum);
                    Debuger.Log(" 要刪除的ID" + Del_otherPlayerIDNum + "從YJoin 送出單次後接續送出所有的剛除好友申請c 15-12");
                    tempDeleAppliIndex++;
                    Delidx++;
                }
            }
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 12);
            Debuger.Log("送出 c 15-12");
        } else {
            // Example: number 3 with Delidx at 1 pushes entries 1, 2 and 3 for list indices 0 to 2
            // and leaves Delidx at 4.
            for (int i = 0; i < number; i++) {
                Del_applicationID = PMAL_Del_applicationBeFriendID.arrayList[i].ToString();
                isNumeric = uint.TryParse(Del_applicationID, out Del_otherPlayerIDNum);
                //調整成送出要刪除的好友ID
                MonoSingleton<TALRIVIASocket>.Inst.Push<byte>(Delidx);
                MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(Del_otherPlayerIDNum);
                Debuger.Log("Delidx:" + Delidx + " 刪除者ID" + Del_otherPlayerIDNum + "從YJoin 送出所有刪除的申請 15-12");
                tempDeleAppliIndex++;
                Delidx++;
            }
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 12);
            Debuger.Log("一次送出 c 15-12");
        }
    }

    int appliIndex;
    string applicationID;
    uint otherPlayerIDNum;
    uint Del_otherPlayerIDNum;
    string Del_applicationID;
    /// <summary>
    /// Sends a friend application (message 15, 2) carrying only the ID at appliIndex. The caller
    /// advances appliIndex.
    /// </summary>
    void ApplicationToJoin() { // 加入好友請求
        Debuger.Log("申請的index:" + appliIndex);
        bool isNumeric = false;
        applicationID = PMAL_applicationBeFriendID.arrayList[appliIndex].ToString();
        isNumeric = uint.TryParse(applicationID, out otherPlayerIDNum);
        //調整成送出好友的ID 要求成為好友
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(otherPlayerIDNum);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 2);
        Debuger.Log("從YJoin 送出c 15-2 要申請為好友的人是: " + otherPlayerIDNum);
        // An ID that parses to 0, including any non-numeric text, still gets sent first; only
        // after that is message box 56 shown.
        if (otherPlayerIDNum == 0) {
            MessageBox.CreateMessageBox<int>(56, null);
        }
    }

    uint delePlayerIDNum;
    string delePlayerID;
    int tempdelePlayer_Index;



    /// <summary>
    /// After a 0.5 s delay, sends a delete-friend request (message 15, 4) with the friend's server
    /// index and ID, then moves to the next entry of PMAL_DeleteFriendID.
    /// </summary>
    IEnumerator DeleteFriend() {
        bool isNumeric = false;
        yield return new WaitForSeconds(0.5f);
        delePlayerID = PMAL_DeleteFriendID.arrayList[tempdelePlayer_Index].ToString();
        Debuger.Log("從表中得到的ID:" + delePlayerID);


        isNumeric = uint.TryParse(delePlayerID, out delePlayerIDNum);
        // The ID must be present in FrisListSort, because the result is used without a null check;
        // showFriendsList must have run so the list exists.
        FriendsData FD = FrisListSort.FirstOrDefault(a => a.Friend_ID == (int)delePlayerIDNum);
        // The server index is cut to a byte, so indices above 255 wrap.
        Deleindex = (byte)FD.Friend_Index;
        Debuger.Log("在server當中的唯一索引:" + Deleindex);

        //調整成送出要刪除的好友ID

        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>(Deleindex);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(delePlayerIDNum);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 4);
        Debuger.Log("從YJoin 刪除的Index :" + Deleindex + "刪除的ID :" + delePlayerIDNum);
        tempdelePlayer_Index++;
    }

    int list_RequestPower_Index, list_sendPower_Index, list_AskTicket_Index, list_GiftTicket_Index;

    uint friendIDNum;
    string friendID;

    /// <summary>
    /// After a 0.5 s delay, sends a power request (message 15, 9) to the next friend in
    /// PMAL_requestPowerValueID, records the ID, and saves the request-power file.
    /// </summary>
    IEnumerator RequestPower() { //請求能量，不送出，不顯示
        Debuger.Log("2.RequestPower");
        bool isNumeric = false;
        yield return new WaitForSeconds(0.5f);
        Debuger.Log("Count : " + PMAL_requestPowerValueID.arrayList.Count);
        Debuger.Log("list_RequestPower_Index : " + list_RequestPower_Index);
        friendID = PMAL_requestPowerValueID.arrayList[list_RequestPower_Index].ToString();
        Debuger.Log("friendID : " + friendID);

        isNumeric = uint.TryParse(friendID, out friendIDNum);

        Debuger.Log("好友的ID確認:" + friendIDNum);


        // If several friends share the ID, the last match wins; if none matches,
        // mRequestPower_index keeps its previous value.
        var valueToKey = FrisListSort.Where(p => p.Friend_ID == (int)friendIDNum).Select(p => p.Friend_Index);
        foreach (var UniqueIndex in valueToKey) {
            mRequestPower_index = UniqueIndex;
        }
        Debuger.Log("要求 行動能量 唯一索引值:" + mRequestPower_index);
        // Payload order is server index byte, friend ID, item code, then a ushort that is 0 for
        // power requests.
        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)mRequestPower_index);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(friendIDNum);
        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(requestPower);
        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(0);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 9);

        // The ID is added before the save, which satisfies the non-empty rule in
        // storeRESQUEST_POWER_FILEToLocal.
        playID_True_requestPower.Add(friendIDNum);
        Debuger.Log("送出 c 15-9" + "索引值:" + mRequestPower_index + "好友ID:" + friendIDNum + "行動值ID" + requestPower);
        list_RequestPower_Index++;
        storeRESQUEST_POWER_FILEToLocal();
    }
    int mRequestPower_index;

    /// <summary>
    /// Sends power to the next friend in PMAL_sendPowerValue through message 15, 9, records and
    /// saves the ID, and counts the send toward the daily task. When the send came from a mail
    /// message, that mail is removed first.
    /// </summary>
    IEnumerator SendPower() {  // 贈送能量		
        bool isNumeric = false;
        yield return new WaitForSeconds(0.5f);
        Debuger.Log("Count : " + PMAL_sendPowerValue.arrayList.Count);
        Debuger.Log("list_sendPower_Index : " + list_sendPower_Index);
        friendID = PMAL_sendPowerValue.arrayList[list_sendPower_Index].ToString();
        Debuger.Log("friendID : " + friendID);

        //解析ID是否有數值
        isNumeric = uint.TryParse(friendID, out friendIDNum);

        Debuger.Log("好友的ID確認:" + friendIDNum);

        // The input type is reset before SendDelMail, so a later SendPower call with no mail
        // source does not remove another message.
        if (ValueSetting.POWER_INPUT_TYPE == ValueSetting.SEND_POWER_TYPE.Message) {
            ValueSetting.POWER_INPUT_TYPE = ValueSetting.SEND_POWER_TYPE.Normal;
            SendDelMail(); //流程無誤，就可以弄掉Mail
        }

        // Same last-match lookup as RequestPower; a missing ID reuses the previous
        // sendPower_index.
        var valueToKey = FrisListSort.Where(p => p.Friend_ID == friendIDNum).Select(p => p.Friend_Index);
        foreach (var UniqueIndex in valueToKey) {
            sendPower_index = UniqueIndex;
        }
        Debuger.Log("贈送能量 唯一索引值:" + sendPower_index);
        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)sendPower_index);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(friendIDNum);
        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(givePower);
        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(0);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 9);

        // Adding before storeBoolValueToLocal matters because that method reads the last entry of
        // playID_True.
        playID_True.Add(friendIDNum);
        Debuger.Log("送出 c 15-9" + "索引值:" + sendPower_index + "好友ID:" + friendIDNum + "行動值ID" + givePower);

        //當成有點擊了
        storeBoolValueToLocal();

        list_sendPower_Index++;
        // Setting mGiftPower to the number of sends made keeps GiftChangeState from starting
        // SendPower again until PMAL_sendPowerValue grows beyond it.
        mGiftPower = list_sendPower_Index;

        UpdatePowerTask();
    }
    int sendPower_index;

    /// <summary>
    /// Reports one unit of progress (message 6, 20 with the task id and the value 1) only while the
    /// current daily task number is "6006".
    /// </summary>
    void Send6_20ToServer() {
        if (ValueSetting.EVERY_DAY_TASK_DATA.taskNo == "6006") {
            int localID = ValueSetting.EVERY_DAY_TASK_DATA.id;
            MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>((ushort)localID);
            MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(1u);
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(6, 20);
        }
    }

    /// <summary>
    /// Runs only when all four conditions hold, then adds one to the day's count and reports it. On
    /// reaching the maximum, the task is marked done, the day's score is stored, and on day 5 every
    /// matching score-band award is mailed. Every path that gets past the conditions saves the user
    /// data and mirrors the task fields into ValueSetting.
    /// </summary>
    private void UpdatePowerTask() {
        if (ValueSetting.EVERY_DAY_TASK_DATA.taskNo == "6006"
            && FunMacro.task.dayTaskNumber < FunMacro.task.dayTaskMax
            && Convert.ToInt32(FunMacro.user.levelPro) >= 103
            && FunMacro.task.dayTaskState == 0) {
            FunMacro.task.dayTaskNumber++;
            Send6_20ToServer();
            TALRIVIAProtocol.TASK_NOT_SEND = true;

            // The count is clamped to the maximum and dayTaskState becomes 1, which fails the
            // entry check on every later call.
            if (FunMacro.task.dayTaskNumber >= FunMacro.task.dayTaskMax) {
                FunMacro.task.dayTaskNumber = FunMacro.task.dayTaskMax;
                FunMacro.task.dayTaskState = 1;
                FunMacro.AwardToMail(1, 1, 2, "3");
                MessageBox.CreateMessageBox<int>(39, null);

                Debuger.Log((FunMacro.task.ContinuousDay) - 1);
                // ContinuousDay is 1-based here, so it must be at least 1 and within
                // ContinuousScore.
                FunMacro.task.ContinuousScore[FunMacro.task.ContinuousDay - 1] = FunMacro.task.dayTaskScore;
                Debuger.Log(FunMacro.task.ContinuousScore[FunMacro.task.ContinuousDay - 1]);

                int i = 0;
                // localScore must be at least as long as ContinuousScore, because every score is
                // copied by the same index.
                for (int a = 0; a < FunMacro.task.ContinuousScore.Count; a++) {
                    ValueSetting.CONTINOUS_AWARD_DATA.localScore[a] = FunMacro.task.ContinuousScore[a];
                    Debuger.Log("-------------------------------------");
                    Debuger.Log(FunMacro.task.ContinuousScore[a]);
                    Debuger.Log(ValueSetting.CONTINOUS_AWARD_DATA.localScore[a]);
                }

                //確認是否發獎與發獎內容
                if (FunMacro.task.ContinuousDay == 5) {
                    // Example: day scores 10, 20, 30, 0 and 40 sum to 100, and every award row
                    // whose MinScore <= 100 <= MaxScore is mailed; both bounds are inclusive and
                    // overlapping rows each pay out.
                    int tempScore = 0;
                    for (i = 0; i < FunMacro.task.ContinuousScore.Count; i++) {
                        tempScore += FunMacro.task.ContinuousScore[i];
                    }
                    for (i = 0; i < ReadData.taskawardarray.Length; i++) {
                        if (ReadData.taskawardarray[i].MinScore <= tempScore && tempScore <= ReadData.taskawardarray[i].MaxScore) {
                            FunMacro.AwardToMail(ReadData.taskawardarray[i].kind, ReadData.taskawardarray[i].Award, ReadData.taskawardarray[i].Number, "4");
                        }
                    }
                    MessageBox.CreateMessageBox<int>(40, null);
                }
                TALRIVIAProtocol.UPDATE_CONTINOUS_FLAG = true;
            }
            Debuger.Log(FunMacro.task.dayTaskNumber);
            // Runs whether or not the task finished, so each counted send is saved and shown.
            FunMacro.UpdateUserData();
            ValueSetting.EVERY_DAY_TASK_DATA.taskNo = FunMacro.task.dayTaskNo;
            ValueSetting.EVERY_DAY_TASK_DATA.number = FunMacro.task.dayTaskNumber;
            ValueSetting.EVERY_DAY_TASK_DATA.max = FunMacro.task.dayTaskMax;
            ValueSetting.EVERY_DAY_TASK_DATA.score = FunMacro.task.dayTaskScore;
            TALRIVIAProtocol.UPDATE_TASK_FLAG = true;
            Debuger.Log(ValueSetting.EVERY_DAY_TASK_DATA.number);
        }
    }

    /// <summary>
    /// After a 0.5 s delay, asks the next friend in PMAL_requestTicketID for food through message
    /// 15, 9, sending the current goal level scaled down, then records and saves the ID.
    /// </summary>
    IEnumerator AskTicket() { //詢問包子，不送出，不顯示
        Debuger.Log("2.AskTicket");
        bool isNumeric = false;
        yield return new WaitForSeconds(0.5f);
        Debuger.Log("Count : " + PMAL_requestTicketID.arrayList.Count);
        Debuger.Log("list_AskTicket_Index : " + list_AskTicket_Index);
		
        friendID = PMAL_requestTicketID.arrayList[list_AskTicket_Index].ToString();
        Debuger.Log("friendID : " + friendID);

        isNumeric = uint.TryParse(friendID, out friendIDNum);

        Debuger.Log("好友的ID確認:" + friendIDNum);
        var valueToKey = FrisListSort.Where(p => p.Friend_ID == friendIDNum).Select(p => p.Friend_Index);
        foreach (var UniqueIndex in valueToKey) {
            mAskTicket_index = UniqueIndex;
        }
        Debuger.Log("邀請包子門票 唯一索引值:" + mAskTicket_index);
        // Convert.ToInt32 rounds to the nearest integer instead of truncating: 1234 becomes 12 and
        // 1260 becomes 13.
        int mLastGoal = Convert.ToInt32(TALRIVIAProtocol.currGoalLevel * 0.01f);
        Debuger.Log("m = " + mLastGoal);

        //要求包子
        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)mAskTicket_index);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(friendIDNum);
        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(requestFood);
        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>((ushort)mLastGoal);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 9);

        // Added before the save so storeRESQUEST_GIFT_FILEToLocal finds a last entry.
        playID_True_requestGift.Add(friendIDNum);
        Debuger.Log("送出 c 15-9" + "索引值:" + mAskTicket_index + "好友ID:" + friendIDNum + "行動值ID" + requestFood + "關卡" + mLastGoal);

        list_AskTicket_Index++;
        storeRESQUEST_GIFT_FILEToLocal();
    }
    int mAskTicket_index;

    /// <summary>
    /// After a 0.5 s delay, removes the current mail through SendDelMail and gives food to the next
    /// friend in PMAL_sendTicketID, tagged with the map number from that mail. Unlike the other
    /// sends, the ID is not recorded in any saved list.
    /// </summary>
    IEnumerator GiftTicket() {  // 送門票，並移除MailBox中的門票訊息
        Debuger.Log("2.GiftTicket");
        bool isNumeric = false;
        yield return new WaitForSeconds(0.5f);

        Debuger.Log("Count : " + PMAL_sendTicketID.arrayList.Count);
        Debuger.Log("list_GiftTicket_Index : " + list_GiftTicket_Index);
        friendID = PMAL_sendTicketID.arrayList[list_GiftTicket_Index].ToString();
        Debuger.Log("friendID : " + friendID);

        //解析ID是否有數值
        isNumeric = uint.TryParse(friendID, out friendIDNum);

        Debuger.Log("送包子門票 好友的ID確認:" + friendIDNum);

        // Both the mail removal and the map lookup read ValueSetting.MESSAGE_INDEX, so it must
        // point at the ticket mail being answered.
        SendDelMail();
        ValueSetting.POWER_INPUT_TYPE = ValueSetting.SEND_POWER_TYPE.Normal;

        var valueToKey = FrisListSort.Where(p => p.Friend_ID == friendIDNum).Select(p => p.Friend_Index);
        foreach (var UniqueIndex in valueToKey) {
            mGiftTicket_index = UniqueIndex;
        }
        Debuger.Log("送包子門票 唯一索引值:" + mGiftTicket_index);
        // The map number is cut to a ushort before it is pushed as the fourth field.
        int mNowMap = (ushort)ValueSetting.GET_FRIEND_ID_DATA.mapNo[ValueSetting.MESSAGE_INDEX];// 取得名單中的關卡編號
        Debuger.Log(mNowMap);
        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)mGiftTicket_index);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(friendIDNum);
        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(giveFood);
        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>((ushort)mNowMap);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 9);
        Debuger.Log("送出 c 15-9" + "索引值:" + mGiftTicket_index + "好友ID:" + friendIDNum + "行動值ID" + giveFood + "關卡" + mNowMap);

        // mGiftTicket is set by GiftChangeState, not here, so this index and that count advance
        // separately.
        list_GiftTicket_Index++;
    }
    int mGiftTicket_index;

    #region 門票相關
    /// <summary>
    /// After one second, handles at most one pending action. Without MAIL_Flag, it checks in order
    /// whether the send-power, send-ticket or received-ticket list has grown past its last-seen
    /// count, and starts only the first that has. With MAIL_Flag, it clears the flag and, for a
    /// power message, starts the receive animation.
    /// </summary>
    IEnumerator GiftChangeState() {
        yield return new WaitForSeconds(1f);
        Debuger.Log("GiftChangeState");
        // Only one branch fires per call, so if several lists grew at once, the others wait for a
        // later call.
        if (!MAIL_Flag) {
            if (PMAL_sendPowerValue.arrayList.Count > mGiftPower) {
                Debuger.Log("要求行動能量");
                // The last-seen count is set to the full list length before the coroutine starts,
                // so repeated calls do not start it twice for the same growth.
                mGiftPower = PMAL_sendPowerValue.arrayList.Count;
                StartCoroutine("SendPower");
            } else if (PMAL_sendTicketID.arrayList.Count > mGiftTicket) {
                Debuger.Log("要求門票");
                mGiftTicket = PMAL_sendTicketID.arrayList.Count;
                StartCoroutine("GiftTicket");
            } else if (PMAL_getTickertID.arrayList.Count > mCheckTicket) {
                Debuger.Log("接收門票");
                mCheckTicket = PMAL_getTickertID.arrayList.Count;
                ITEM = GET_ITEMS.Ticket;
                StartCoroutine("TakeAnimaID");
            }
        } else {
            MAIL_Flag = false;
            // The message list must have an entry at MESSAGE_INDEX; only a non-empty list is
            // checked.
            if (ValueSetting.GET_FRIEND_ID_DATA.messageId.Count > 0) {
                if (ValueSetting.GET_FRIEND_ID_DATA.messageId[ValueSetting.MESSAGE_INDEX] == 30000) { //30000是體力的值 是會有一些按鈕的
                    Debuger.Log("接收行動能量");
                    ITEM = GET_ITEMS.Power;
                    StartCoroutine("TakeAnimaID");
                }
            }
        }
    }

    string messageID_str;
    /// <summary>
    /// Selects the branch in TakeAnimaID; GiftChangeState sets it just before starting that
    /// coroutine by name.
    /// </summary>
    public enum GET_ITEMS {
        Power = 0,
        Ticket = 1,
    }
    public static GET_ITEMS ITEM;
    uint messageID;
    ushort idx;
    uint SN;
    int list_takePower_Index, list_takeTicket_Index;
    /// <summary>
    /// After one second, acknowledges the received item through SendDelMailInfo; for power it also
    /// adds one energy, and in both cases it sets the input type back to Normal. The Ticket branch
    /// reads PMAL_getTickertID at list_takeTicket_Index, which must still be in range.
    /// </summary>
    IEnumerator TakeAnimaID() {//對方點了答案之後取動畫演出
        Debuger.Log("TakeAnimaID");
        bool isNumeric = false;
        yield return new WaitForSeconds(1f);
        Debuger.Log("ITEM = " + ITEM);
        switch (ITEM) {
            case GET_ITEMS.Power:
                Debuger.Log("Power");
                Debuger.Log("好友ID : " + ValueSetting.GET_FRIEND_ID_DATA.userId[ValueSetting.MESSAGE_INDEX]);
                messageID_str = ValueSetting.GET_FRIEND_ID_DATA.userId[ValueSetting.MESSAGE_INDEX].ToString();
                Debuger.Log("得到的messageID文字串是:" + messageID_str);
                isNumeric = uint.TryParse(messageID_str, out messageID);

                // The acknowledged mail comes from MESSAGE_INDEX, not from the parsed messageID.
                SendDelMailInfo();
                FunMacro.user.energy++;
                list_takePower_Index++;
                break;
            case GET_ITEMS.Ticket:
                Debuger.Log("Ticket");
                // Unlike the Power branch, the string comes from the received-ticket list at its
                // own running index.
                messageID_str = PMAL_getTickertID.arrayList[list_takeTicket_Index].ToString();
                Debuger.Log("得到的messageID文字串是:" + messageID_str);
                isNumeric = uint.TryParse(messageID_str, out messageID);
                SendDelMailInfo();
                list_takeTicket_Index++;
                break;
        }
        ValueSetting.POWER_INPUT_TYPE = ValueSetting.SEND_POWER_TYPE.Normal;
    }

    /// <summary>
    /// Acknowledges the mail at MESSAGE_INDEX with message 15, 11, sending its idx and serial
    /// number, and records the idx in REMOVE_NUMBER. It builds the same payload as SendDelMail and
    /// differs only in its sub-code and in raising SHOW_BUNS_PIC_FLAG.
    /// </summary>
    void SendDelMailInfo() {
        Debuger.Log("SendDelMailInfo");
        Debuger.Log("MESSAGE_INDEX :" + ValueSetting.MESSAGE_INDEX);
        Debuger.Log(ValueSetting.GET_FRIEND_ID_DATA.idx[ValueSetting.MESSAGE_INDEX]);
        Debuger.Log(ValueSetting.GET_FRIEND_ID_DATA.sn[ValueSetting.MESSAGE_INDEX]);
        idx = (ushort)ValueSetting.GET_FRIEND_ID_DATA.idx[ValueSetting.MESSAGE_INDEX];
        SN = (uint)ValueSetting.GET_FRIEND_ID_DATA.sn[ValueSetting.MESSAGE_INDEX];

        // idx is cut to a ushort above, so the value stored here is the truncated one that is also
        // sent.
        ValueSetting.REMOVE_NUMBER.Add(Convert.ToInt32(idx));

        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(idx);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(SN);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 11);
        Debuger.Log("idx:" + idx + " SN:" + SN + "從YJoin TakeAnimaID 送出 c 15-11");
        DebugManager.Inst.AddDebug("idx:" + idx + " SN:" + SN + "從YJoin TakeAnimaID 送出 c 15-11");

        TALRIVIAProtocol.SHOW_BUNS_PIC_FLAG = true;
    }

    /// <summary>
    /// Removes the mail at MESSAGE_INDEX with message 15, 13, using the same idx and serial number
    /// payload as SendDelMailInfo, and records the idx in REMOVE_NUMBER; SendPower and GiftTicket
    /// call it before their gift goes out.
    /// </summary>
    void SendDelMail() {
        Debuger.Log("SendDelMail");
        Debuger.Log("MESSAGE_INDEX :" + ValueSetting.MESSAGE_INDEX);
        Debuger.Log(ValueSetting.GET_FRIEND_ID_DATA.idx[ValueSetting.MESSAGE_INDEX]);
        Debuger.Log(ValueSetting.GET_FRIEND_ID_DATA.sn[ValueSetting.MESSAGE_INDEX]);
        idx = (ushort)ValueSetting.GET_FRIEND_ID_DATA.idx[ValueSetting.MESSAGE_INDEX];
        SN = (uint)ValueSetting.GET_FRIEND_ID_DATA.sn[ValueSetting.MESSAGE_INDEX];

        ValueSetting.REMOVE_NUMBER.Add(Convert.ToInt32(idx));

        MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(idx);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(SN);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 13);
        Debuger.Log("idx:" + idx + " SN:" + SN + "從YJoin TakeTicketID 送出 c 15-13");
    }
    #endregion
}
