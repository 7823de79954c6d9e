/*
 * Decodes the game server's messages and keeps their results for the rest of the client. Each
 * NetMsg method reads its fields in a fixed order with TALRIVIASocket.Get<T>(ref aMsg), so every
 * read must match the sender's type and order, or all later fields shift. Results go to static
 * fields and flags here, such as BUY_STATE, isResponse42 and UPDATE_TASK_FLAG, and to
 * ValueSetting, FunMacro and FriendsInfo, where other code polls them. Replies and follow-up
 * requests are Push calls followed by SendMsg(main, sub). The 15-0 requests start with a kind byte
 * that picks the NetMsg_015_000 branch that fills each FriendsInfo table.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MyProtobuff;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Text;
using Facebook.MiniJSON;

public   class TALRIVIAProtocol  : MonoBehaviour
{

    /// <summary>
    /// PlayerPrefs key under which a successful 1-0 login stores TALRIVIASocket.ConnectIp.
    /// </summary>
    public const string KEY_GSIP = "LAST_GS_IP";
    /// <summary>
    /// Set by both login results of 1-0. It is cast to int for "_UserID" and "MyPlayID", so an ID
    /// above int.MaxValue becomes negative there. It is also the key for this player's own name in
    /// Rank_Name_Dict.
    /// </summary>
    public static uint playerID;
    public ushort serverDataVer;
    public ushort serverGroupID;
    public ushort serverGSID;
    public uint checkcode;
    public string accountName;
    public string password;
    public byte myswitch;
    public ushort receiveCode;
    public static string ToGS_IP;
    private bool IsFirst = true;
    public static bool isOtherServer,isGameLoginSuccess;
    public static bool isConnectServer = false;
    public static bool hadRepeatConnect = false;
    public static bool isNeedCreateRole = false;
    public static bool canPlayGame = false;
    public static bool CROSS_FLAG = false;
    public static bool isReadLevelNub = false;
    public static bool UPDATE_LOGIN_AWARD = false;
    public static bool UPDATE_NEW_GIFT = false;
    public static bool UPDATE_BUY_POWER = false;
    public static int myConnectCount = 0;
    public static bool hasScoreData;
    public static bool forceDisconn;
    public static string disconnInfo;
    public static int aChkvalue;
    public static long TODAYDATE;
    public static DateTime thisDate;
    public static float PLAY_GAME_TIME;
    public static int BUY_STATE = 0;
    public static int USE_STATE = 0;
    public static bool RES_NEW_GIFT = false;
    /// <summary>
    /// Star counts for each rank entry from 4-1. The array only ever grows, so after a short list
    /// the entries past AllManBestScore keep older values.
    /// </summary>
    public static uint[] starNum = new uint[20];  
    public static bool isStartGetQQFriend = false;
    public static int isBindingSuccess;
    /// <summary>
    /// Filled in the 1-0 success branch from ValueSetting.H_BAG and G_BAG. NetMsg_016_001 indexes
    /// loginAwardLists and actionLists, so it needs that login to have happened first.
    /// </summary>
    PlayMakerArrayListProxy[] loginAwardLists, actionLists;
    PlayMakerHashTableProxy[] itemTables, loginAwardTables;
    public static bool isEntryInfoLevel;
    public static bool isResponse42 = false;
    public static int CanBePlayLevel = 0;
    public static int SERVER_FLAG = 0;
    public static bool mToS = false;
    public static bool codingFlag = false;
    public static bool isTransmitOtherGS = false;
    public static string DontFBID_File;
    public static ushort[] badoRole;
    public static byte[] LV;
    public static string Del_FBID;
    public static bool isResponse44 = false;
    public static bool isNameOk = false;  
    public static bool TASK_NOT_SEND = false;
    ushort headPic;
    public static int START_MODEL;
    public static int START_SHOW_MODEL;
    public static string MyName;
    public static ushort recoverResTime;
    public static byte unReadfriendInvite;
    public static ushort unReadLetter;
    public static string InviteCode;
    public static string FBID;
    public static byte receiveFriPower;
    public static byte DelFriNum;
    public static byte invitedFriNum;
    public static byte totalFriNum;
    public static bool besure = false;
    public static bool UPDATE_ROLE_MODEL;
    public static string BIT_STRING;
    public static char[] NEW_BIT_CHAR;
    public static bool UPDATE_SHOW_MODEL = false;
    public static string changeNickName;
    public static byte maxPowerValue;
    public static ushort currGoalLevel;
    public static ushort mySN;
    public static uint myCount;
    public static bool isUseSuccess;
    public static bool isBuySuccess;
    public static byte roleOfLevel;
    public static bool EXTENSION_POWER_FLAG;
    public static bool UPDATE_ITEM_COUNT;
    public static Hashtable ITEM_NUMBER;
    public static byte unReadInvitedNum;
    public static Dictionary<ushort, ushort> moneyKindDict = new Dictionary<ushort, ushort>();
    public static Dictionary<ushort, uint> propMoneyDict = new Dictionary<ushort, uint>();
    /// <summary>
    /// Maps player IDs to display names. Handlers update it with Remove followed by Add, because
    /// Dictionary.Add throws on a key that is already present.
    /// </summary>
    public static Dictionary<uint, string> Rank_Name_Dict = new Dictionary<uint, string>();
    public static List<string> FBIDString = new List<string>();
    /// <summary>
    /// Handles the login result, where the leading result byte decides which fields follow. When
    /// ValueSetting.IS_LOADING_DATA is set, system messages are reloaded before the switch. Result
    /// values outside 0 to 3 read nothing more. The USER_ID file names at the end are set whatever
    /// the result.
    /// </summary>
    void NetMsg_001_000(TByteArray aMsg)
    {      
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);

        if (ValueSetting.IS_LOADING_DATA)
        {
            SetSysText.ReadSystemMessageData();
        }
           switch (Res)
        {
            case (int)Error.ENPLAYER_ERROR_PASSWD:
                    {
                    myLevelRecord.Current.loginStatus = myLevelRecord.LoginStatus.Failed;
                    Debuger.Log("登入失敗 : 密碼錯誤");               
                        break;
                    }
            case (int)Error.ENPLAYER_JOIN_OK:
                    {
                    // With this key cleared, 15-8's GetInt falls back to the current
                    // oldInvitedFriendNum until a nonzero invitation count is saved again.
                    PlayerPrefs.DeleteKey("oldInviteFriNum");
                    myLevelRecord.Current.loginStatus = myLevelRecord.LoginStatus.Success;
                    // Counts logins on this server. The redirect result below resets it to 0, and
                    // 1-1 only logs it.
                    myConnectCount++;

                    // Wire order for this result: uint player ID; ushort data version, group ID
                    // and GS ID; uint check code; account and password strings; a switch byte. The
                    // server time follows as a ushort year and then bytes for month, day, hour,
                    // minute and second.
                    playerID = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                    serverDataVer = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    serverGroupID = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    serverGSID = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    checkcode = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                    accountName = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                    password = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                    myswitch = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);

                    int Year = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg));
                    int Month = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg));
                    int Day = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg));
                    int Hour = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg));
                    int Minute = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg));
                    int Sec = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg));
                    TodayYear = Year;
                    TodayMonth = Month;
                    TodayDay = Day;
                    TodayHour = Hour;
                    TodayMinute = Minute;
                    TodaySec = Sec;
                    // These PlayerPrefs values outlive the session. 2-3's save-data branch reads
                    // "MyPlayID" back into FunMacro.user.userId.
                    PlayerPrefs.SetInt("MyPlayID", (int)playerID);
                    PlayerPrefs.SetString("MyAccountName", accountName);
                    PlayerPrefs.SetString("MyPassword", password);
                    PlayerPrefs.SetString(KEY_GSIP, MonoSingleton<TALRIVIASocket>.Inst.ConnectIp);
                        
                    // Per-player name of the removed-FBID file that 15-2 and 15-4 maintain; player
                    // 12345 gives "12345DontFBID".
                    DontFBID_File = playerID.ToString()+"DontFBID";
                    myLevelRecord.isOnline = true;
                    DebugManager.Inst.AddDebug("playerID : " + playerID);
                    Debuger.Log("登入成功\nplayerID : " + playerID + "\t 伺服器版本 : " + serverDataVer + "伺服器編號" + serverGroupID + " 伺服器ID:(玩家分流編號)" + serverGSID + "\t 檢查碼 : " + checkcode + "\t\t 玩家帳號" + accountName + "\t 玩家密碼: " + "******" + " 虛寶碼開關: " + myswitch + "\t 年: " + Year + " 月: " + Month + " 日: " + Day + " 時: " + Hour + " 分: " + Minute+"秒: "+Sec);
                    FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value = (int)playerID;
                    // Builds the date from server time, not device time. The DateTime constructor
                    // throws ArgumentOutOfRangeException for fields that form no valid date, such
                    // as month 0, and the handler stops there.
                    thisDate = new DateTime(Year, Month, Day, Hour, Minute, Sec);
                    Debuger.Log((thisDate.ToFileTime() * 1e-7).ToString());
                    // Stores yyyyMMddHHmm as a number, so 2014-08-15 09:30 becomes 201408150930.
                    TODAYDATE = Convert.ToInt64(thisDate.ToString("yyyyMMddHHmm"));
                    // Records the time since startup at login; 1-11 resets it at each day change.
                    PLAY_GAME_TIME = Time.realtimeSinceStartup;
                    UPDATE_LOGIN_AWARD = true;
                    Debuger.Log(PLAY_GAME_TIME);
                    Debuger.Log(TODAYDATE);
                    Debuger.Log("1_0.openId : " + ValueSetting.MyQQ.openId);
                    // Caches the PlayMaker list and table proxies found on the bag objects. 16-1
                    // later writes into their CheckReceive, ReceiveOut, PlayNub and OffOn lists.
                    loginAwardLists = ValueSetting.H_BAG.GetComponents<PlayMakerArrayListProxy>();
                    actionLists = ValueSetting.G_BAG.gameObject.GetComponents<PlayMakerArrayListProxy>();
                    itemTables = ValueSetting.A_BAG.GetComponents<PlayMakerHashTableProxy>();
                    loginAwardTables = ValueSetting.H_BAG.GetComponents<PlayMakerHashTableProxy>();
                    MyQQData.RUN_FRIST_LOGIN = false;
                    // Records in PlayerPrefsX that the current login type has been used.
                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.custom_Type)
                    {
                        PlayerPrefsX.SetBool("firstTry", true);
                    }
                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)
                    {
                        PlayerPrefsX.SetBool("firstQQ", true);
                    }
                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)
                    {
                        PlayerPrefsX.SetBool("firstFB", true);
                    }                   
                    PlayerPrefsX.SetBool("CreateRoleName", true);
                    FsmVariables.GlobalVariables.GetFsmString("_UserAccount").Value = accountName;
                    // Set last, so code that polls isGameLoginSuccess finds the IDs, dates and
                    // proxies above already in place.
                    isGameLoginSuccess = true;
                    Debuger.Log("talrivia isGameLoginSuccess:"+isGameLoginSuccess);
                    break;
                }
            // Redirect to another game server. The fields are a uint player ID, a ushort GS ID,
            // account and password strings, and the target IP. isTransmitOtherGS stays set until
            // 2-3 result 0 clears it. ChangeGS is called once the fields are stored.
            case (int)Error.ENPLAYER_JOIN_Offset:
                    {
                        Debuger.Log("另一台server");
                        isTransmitOtherGS = true;
                        //連到另一台GS
                        PlayerPrefs.DeleteKey("oldInviteFriNum");
                        playerID = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                        serverGSID = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                        accountName = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                        password = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                        ToGS_IP = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                        isOtherServer = true;
                        FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value = (int)playerID;
                        PlayerPrefs.SetString("MyAccountName", accountName);
                        PlayerPrefs.SetString("MyPassword", password);
                        DebugManager.Inst.AddDebug("登入成功 playerID :" + playerID);
                        Debuger.Log("登入另一台GS\nplayerID : " + playerID + "\t 伺服器ID:(玩家分流編號)" + serverGSID + "\t\t 玩家帳號" +accountName + "\t 玩家密碼: " + "******" + "\t GSIP : " + ToGS_IP);
                        DebugManager.Inst.AddDebug("登入另一台GS成功");
                        myConnectCount = 0;
                        myLevelRecord.Current.ChangeGS();
                    break;       
                }
            // Result 3 has no Error constant and is handled like a wrong password: the status
            // becomes Failed and no more fields are read.
            case 3:
                {                    
                    myLevelRecord.Current.loginStatus = myLevelRecord.LoginStatus.Failed;
                    
                    Debuger.Log("自定義帳號或密碼不合法");
                    break;
                }
        }


        // Runs after every result. A stored USER_ID of "abc" names the files "abc_boolValue",
        // "abc_resquestPower" and "abc_resquestGift", which 15-4 rewrites when a friend is
        // removed.
        if (PlayerPrefs.GetString("USER_ID") != string.Empty && PlayerPrefs.GetString("USER_ID") != null)
        {
            YJoin.SEND_POWER_FILE = PlayerPrefs.GetString("USER_ID") + "_boolValue";
            YJoin.RESQUEST_POWER_FILE = PlayerPrefs.GetString("USER_ID") + "_resquestPower";
            YJoin.RESQUEST_GIFT_FILE = PlayerPrefs.GetString("USER_ID") + "_resquestGift";    
        }
    }

    void CheckFile()
    {
        Debuger.Log("CheckAndResendFile Start");
        // RESEND_CASH_DATA is loaded only when the CASH_RESEND file exists; otherwise it keeps its
        // current value.
        if (FunctionExtension.CheckFile(ValueSetting.CASH_RESEND))
        {
            ValueSetting.RESEND_CASH_DATA = FunctionExtension.LoadTxtFile(ValueSetting.CASH_RESEND);
        }
    }

    void Resend()
    {
        Debuger.Log("CheckAndResendFile Resend");
    }




    /// <summary>
    /// Connection acknowledgement. The flags and the Connected status are set whatever the result
    /// byte holds, and the byte is only logged.
    /// </summary>
    void NetMsg_001_001(TByteArray aMsg)
    {
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        isConnectServer = true;
        hadRepeatConnect = true;
     
        myLevelRecord.Current.loginStatus = myLevelRecord.LoginStatus.Connected;

            Debuger.Log("連線成功  : " + Res + isConnectServer+ "可送訊息給server !" + myConnectCount);
    }

    /// <summary>
    /// Reads an int check value and sends it straight back as 1-9. Before that, it resets the
    /// machineStyleDetective timers to 40 and 1. Afterwards, it records the time in
    /// myLevelRecord.heartBeatTime. The value is pushed before SendMsg, the same order every reply
    /// in this class uses.
    /// </summary>
    void NetMsg_001_009(TByteArray aMsg)
    {
        aChkvalue = MonoSingleton<TALRIVIASocket>.Inst.Get<int>(ref aMsg);
        
        machineStyleDetective.current.WaitT = 40;
        machineStyleDetective.current.CheckT = 1;

        if (aChkvalue == 0)
        {
            Debuger.Log("server1-9  " + aChkvalue);
        }
        MonoSingleton<TALRIVIASocket>.Inst.Push<int>(aChkvalue);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(1, 9);
        myLevelRecord.heartBeatTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Forced disconnect: forceDisconn is set for every reason byte. Reason 1 also opens the
    /// ONLY_OK box. For reasons other than 0 and 1, disconnInfo keeps its previous text.
    /// </summary>
    void NetMsg_001_010(TByteArray aMsg)
    {
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        forceDisconn = true;
        switch (Res)
        {
            case (int)Error.EN_SOCKET_DISCONNECT_CLIENT_HANDUP:
                {
                    disconnInfo = "操作問題";
                    break;
                }
            case (int)Error.EN_SOCKET_DISCONNECT_SOMEONEELSELOGIN:
                {
                    disconnInfo = "帳號有人使用";
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.ONLY_OK, null);
                    break;
                }
        }
        Debug.Log("斷線原因是: " + Res + ": " + disconnInfo);
    }

    void NetMsg_001_011(TByteArray aMsg)
    {
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        
        Debuger.Log("跨天:"+Res);
        // Moves thisDate to midnight of the next day, so 2014-08-15 22:10 becomes 2014-08-16
        // 00:00. With the time fields at zero, the yyyyMMddmmss format yields the same digits as
        // 1-0's yyyyMMddHHmm: 201408160000.
        thisDate=thisDate.AddDays(1);
        thisDate = new DateTime(thisDate.Year, thisDate.Month, thisDate.Day,0, 0, 0);        
        TODAYDATE = Convert.ToInt64(thisDate.ToString("yyyyMMddmmss"));
        Debuger.Log("TODAYDATE : " + TODAYDATE);

        PLAY_GAME_TIME = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// The server asks for a new role, so isNeedCreateRole and the CreateRole status are set. The
    /// result byte is only logged.
    /// </summary>
    void NetMsg_002_001(TByteArray aMsg)
    {
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        isNeedCreateRole = true;
        myLevelRecord.Current.nowStatus = myLevelRecord.GameStatus.CreateRole;
        
        Debuger.Log("要求玩家創角^^^^^^^^^要求玩家創角: " + Res);

    }
    /// <summary>
    /// Role creation result: 0 gives CreateError, 1 gives BigMap and 2 gives InvalidName. Any other
    /// value leaves nowStatus as it was.
    /// </summary>
    void NetMsg_002_002(TByteArray aMsg)
    {
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);

        switch (Res)
        {
            case 0:
                {
                    Debuger.Log("創角失敗");
                    myLevelRecord.Current.nowStatus = myLevelRecord.GameStatus.CreateError;
                    break;
                }
            case 1:
                {
                    Debuger.Log("創角成功***********************創角成功");
                    myLevelRecord.Current.nowStatus = myLevelRecord.GameStatus.BigMap;                    
                    break;
                }
            case 2:
                {
                    Debuger.Log("創角名字不合法");
                    myLevelRecord.Current.nowStatus = myLevelRecord.GameStatus.InvalidName;
                    break;
                }
        }

    }

    /// <summary>
    /// Role data arrives in several messages, each identified by its leading byte. 0 ends the
    /// transfer, 1 is the profile, 2 is the saved game data and 3 is the owned roles. Values 4, 6,
    /// 7, 8 and any unknown value read nothing more.
    /// </summary>
    void NetMsg_002_003(TByteArray aMsg)
    {
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);

        switch (Res)
        {
            case 0:

                // A player who is already in a level or on the results screen keeps that status;
                // anyone else is moved to BigMap.
                if (myLevelRecord.Current.nowStatus != myLevelRecord.GameStatus.PlayLevel && myLevelRecord.Current.nowStatus != myLevelRecord.GameStatus.ResultScores)
                {
                    myLevelRecord.Current.nowStatus = myLevelRecord.GameStatus.BigMap;
                }

                                                               
                myLevelRecord.Current.loginStatus = myLevelRecord.LoginStatus.EnterGame;

                isTransmitOtherGS = false;
                
                
                Debuger.Log("角色資料傳送完畢, 可以成功進入遊戲-3");
                Debuger.Log("印出來 0 代表有連線: " + MonoSingleton<TALRIVIASocket>.Inst.ConnectError);
                // ConnectError is set to None just before it is tested, so canPlayGame is set on
                // every result 0.
                MonoSingleton<TALRIVIASocket>.Inst.ConnectError = (int)EConnectError.None;
                ValueSetting.SERVER_TO_LOCAL = false;
                if (MonoSingleton<TALRIVIASocket>.Inst.ConnectError == (int)EConnectError.None )
                {                    
                    canPlayGame = true;
                    Debuger.Log("目前狀態: " + canPlayGame);
                }
                // FB logins also request 15-22, whose reply rebuilds hadInvitedList.
                if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)
                {
                    MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 22);
                    Debuger.Log("送好友能量不可再邀請紀錄 15-22");
                }
                isStartGetQQFriend = true;
                // isStartGetQQFriend is set on every result 0, but GetQQFriend is broadcast only
                // when client_Login_QQ.needFriendList is true.
                if (client_Login_QQ.needFriendList)
                {
                    MonoBehaviour.print("***************GetQQFriend***");
                    Messenger.Broadcast("GetQQFriend");
                }
                break;
            case 1:
                {
                    // Profile wire order: ushort role look, ushort head picture, name, ushort
                    // level, ushort recovery seconds, byte max power, byte unread invites, ushort
                    // unread letters, ushort unread messages and invite code. These are followed
                    // by one uint per local item, then FBID, four friend-count bytes and a
                    // first-store byte.
                    ushort rolePic = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    Debuger.Log("角色造型:" + rolePic);

                    headPic = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    MyName = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                    Rank_Name_Dict.Remove(playerID);
                    Rank_Name_Dict.Add(playerID, MyName);

                    currGoalLevel = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value = (int)currGoalLevel;
                    recoverResTime = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    maxPowerValue = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);                    
                    unReadfriendInvite = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    unReadLetter = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    ushort unReadMessageNum = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    InviteCode = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);

                    // 15-8 and 15-10 are sent in the middle of the parse with nothing pushed.
                    // Their replies are handled by NetMsg_015_008 and NetMsg_015_010.
                    MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 8);
                    Debuger.Log("2-3要求 邀請名單列表 15-8");

                    MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 10);
                    Debuger.Log("2-3未讀的好友訊息數量:" + unReadLetter);
                    
                    FsmVariables.GlobalVariables.GetFsmString("_UserName").Value = MyName;                  
                    FsmVariables.GlobalVariables.GetFsmString("_UserAccount").Value = accountName;           
                 

                    // The number of uint counts read comes from the local ReadData.itemarray, so
                    // that table must have as many entries as the server sends. propSN[i] is i +
                    // 1, so the first count belongs to item kind 1.
                    propSN = new int[ReadData.itemarray.Length];
                    propNum = new uint[ReadData.itemarray.Length];

                    Debuger.Log("總共有:" + ReadData.itemarray.Length + "個");
                    for (int i = 0; i < ReadData.itemarray.Length; i++)
                    {
                        propSN[i] = i + 1;                        
                        propNum[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                        Debuger.Log(string.Format("種類-{0},貨幣道具數量:{1}", propSN[i], propNum[i]));
                    }

                    FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                    receiveFriPower = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    DelFriNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte> (ref aMsg);
                    invitedFriNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    totalFriNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    // Stored as the starting total that 15-23 adds its successful invitations to.
                    PlayerPrefs.SetInt("SumInvited", (int)totalFriNum);
                    // Only a byte value of 1 sets FristStoreFlag; any other value clears it.
                    int fristStore = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg));

                    Debuger.Log("ftiststore------------------------------- : " + fristStore);
                    if (fristStore == 1)
                    {
                        FristStoreFlag = true;
                    }
                    else
                    {
                        FristStoreFlag = false;
                    }
                    // Both model numbers default to 0 and stay 0 when no table entry matches.
                    START_MODEL = 0;
                    START_SHOW_MODEL = 0;
                    // headPic is matched against role Ids to get the client model number, and the
                    // first match wins.
                    for (int k = 0; k < ReadData.rolearray.Length; k++)
                    {
                        if (Convert.ToInt32(headPic) == ReadData.rolearray[k].Id)
                        {
                            START_MODEL = ReadData.rolearray[k].ClientNo;                            
                            break;
                        }
                    }

                    // The role look is offset by 200 from the showmodel Ids, so 203 looks up Id 3.
                    // The loop has no break, so the last matching entry wins.
                    int showModelId = Convert.ToInt32(rolePic) - 200;
                    for (int i = 0; i < ReadData.showmodelarray.Length; i++)
                    {
                        if (showModelId == ReadData.showmodelarray[i].Id)
                        {
                            START_SHOW_MODEL = ReadData.showmodelarray[i].ClientNo;
                        }
                    }
                    Debuger.Log("***START_MODEL:" + START_MODEL);
                    Debuger.Log("***START_SHOW_MODEL:" + START_SHOW_MODEL);
                    Debuger.Log("角色造型:" + rolePic);
                    Debuger.Log("角色模型:" + headPic);
                    Debuger.Log("玩家名字:" + MyName);
                    Debuger.Log("目前己過最高關卡:" + currGoalLevel);
                    Debuger.Log("能量回復剩餘秒數:" + recoverResTime);
                    Debuger.Log("最高行動能量:" + maxPowerValue);
                    Debuger.Log("未讀好友邀請:" + unReadfriendInvite);
                    Debuger.Log("未讀好友訊息:" + unReadLetter);
                    Debuger.Log("未讀系統訊息:" + unReadMessageNum);
                    Debuger.Log("招待碼:" + InviteCode);
                    Debuger.Log("FBID是:" + FBID);
                    Debuger.Log("今日己收到好友能量: " + receiveFriPower);
                    Debuger.Log("今日己刪好友數量:" + DelFriNum);
                    Debuger.Log("今日己邀FB好友數量:" + invitedFriNum);
                    Debuger.Log("累計己邀請FB好友數量:" + totalFriNum);

                    // A level of 0 is passed to SetUserLevel as 100; any other level is passed as
                    // it is.
                    if (currGoalLevel == 0)
                    {
                        FunctionExtension.SetUserLevel(100);
                    }
                    else
                    {
                        FunctionExtension.SetUserLevel(currGoalLevel);
                    }
                    for (int k = 0; k < ReadData.rolearray.Length; k++)
                    {
                        if (Convert.ToInt32(headPic) == ReadData.rolearray[k].Id)
                        {
                            START_MODEL = ReadData.rolearray[k].ClientNo;                            
                            Debuger.Log("***START_MODEL:" + START_MODEL);
                            break;
                        }
                    }
                    Debuger.Log("@@@@ START_MODEL:" + START_MODEL);

                    // Set only after every profile field has been read.
                    isReadLevelNub = true;
                break;
                }
            case 2:
                {
                    // Save data: a ushort length followed by that many bytes, turned into a string
                    // that holds up to six parts joined by "&&".
                    ushort callLength = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);

                    Debuger.Log("資料長度" + callLength);

                    byte[] tempary = new byte[callLength];

                    for (int i = 0; i < tempary.Length; i++)
                    {
                        tempary[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    }

                    string serverdata = FunctionExtension.ByteArrayToString(tempary);
                    Debuger.Log("-----------------s---------------" + serverdata);

                    if (serverdata.IndexOf("&&") != -1)
                    {                        
                        // RemoveEmptyEntries drops empty parts, so "U&&&&M" yields two parts and M
                        // is handled as index 1, mail. Parts past index 5 are ignored.
                        string[] ary = serverdata.Split(new string[]{"&&"},StringSplitOptions.RemoveEmptyEntries);
                        // If FunMacro.CheckUserLevelPro accepts the user part, the server copy is
                        // loaded into the local records. Otherwise the local records are
                        // serialized again, with FunMacro.UPDATE_SERVER_DATA raised before the six
                        // calls and lowered after them.
                        if (FunMacro.CheckUserLevelPro(ary[0]))
                        {
                            for (int i = 0; i < ary.Length; i++)
                            {
                                switch (i)
                                {

                                    case 0://user
                                        FunMacro.AnalyzeUserData(ary[i]);
                                        break;
                                    case 1://mail
                                        FunMacro.AnalyzeUserMail(ary[i]);
                                        break;
                                    case 2://role
                                        FunMacro.AnalyzeUserRole(ary[i]);
                                        break;
                                    case 3://task
                                        FunMacro.AnalyzeUserTask(ary[i]);
                                        break;
                                    case 4://action
                                        FunMacro.AnalyzeUserAction(ary[i]);
                                        break;
                                    case 5://compensatory
                                        FunMacro.AnalyzeUserCompensatory(ary[i]);
                                        break;
                                }
                            }
                            
                            // UpdateUserData and then GetLocalData run only after every part has
                            // been analyzed.
                            FunMacro.UpdateUserData();
                            FunMacro.GetLocalData();
                        }
                        else
                        { 
                            FunMacro.UPDATE_SERVER_DATA = true;
                            FunMacro.UserDataMakeJsonToString(FunMacro.user);
                            FunMacro.MailDataMakeJsonToString(FunMacro.mail);
                            FunMacro.RoleDataMakeJsonToString(FunMacro.role);
                            FunMacro.TaskDataMakeJsonToString(FunMacro.task);
                            FunMacro.ActionDataMakeJsonToString(FunMacro.action);
                            FunMacro.CompensatoryDataMakeJsonToString(FunMacro.compensatory);
                            FunMacro.UPDATE_SERVER_DATA = false;
                        }

                        FunMacro.CheckUpdateLevelPro();
                    }
                    else
                    {
                        // A reply with no "&&" at all, including an empty one, first calls
                        // MendUpdateLevelScore(0) and then serializes the local records in the
                        // same bracketed way.
                        FunMacro.MendUpdateLevelScore(0); 
                        FunMacro.UPDATE_SERVER_DATA = true;
                        FunMacro.UserDataMakeJsonToString(FunMacro.user);
                        FunMacro.MailDataMakeJsonToString(FunMacro.mail);
                        FunMacro.RoleDataMakeJsonToString(FunMacro.role);
                        FunMacro.TaskDataMakeJsonToString(FunMacro.task);
                        FunMacro.ActionDataMakeJsonToString(FunMacro.action);
                        FunMacro.CompensatoryDataMakeJsonToString(FunMacro.compensatory);
                        FunMacro.UPDATE_SERVER_DATA = false;
                    }
                    Debuger.Log("-----------Count---------------- : " + FunMacro.user.updateServerLevel.Count);
                    // Levels that any branch above queued in updateServerLevel are sent to the
                    // server here.
                    if (FunMacro.user.updateServerLevel.Count > 0)
                    {
                        FunMacro.UpdateLevelToServer();
                    }
                    // PlayerPrefs.GetInt returns 0 when 1-0 has not stored MyPlayID, which gives a
                    // userId of "0".
                    FunMacro.user.userId = PlayerPrefs.GetInt("MyPlayID").ToString();
                    FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value =PlayerPrefs.GetInt("MyPlayID");
                    Debuger.Log("發15-10");
                    MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 10);

                    break;
                }
            case 3:
                {
                    // Owned roles: a ushort count followed by that many pairs of ushort role
                    // number and byte level, read alternately into badoRole and LV.
                    ushort callLength = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    badoRole = new ushort[callLength];
                    LV= new byte[callLength];
                    SetTurnRole.mGetRoleFlag = true;
                    for (int i = 0; i < callLength; i++)
                    {
                        badoRole[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                        LV[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                        Debuger.Log("資料長度:"+ callLength+"擁有的巴豆妖角色編號:" + badoRole[i]);
                        Debuger.Log("角色等級:"+ LV[i]);
                    }
                    break;
                }
            case 4:
                {
                    break;
                }
            case 6:
                {
                    break;
                }
            case 7:
                {
                    break;
                }
            case 8:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Result of 2-4: 1 sets SERVER_FLAG to 2, results 0, 2 and 3 set it to 1, and other values
    /// leave it unchanged. 4-8 writes the same flag.
    /// </summary>
    void NetMsg_002_004(TByteArray aMsg)
    {
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        switch (Res)
        {
            case 0:
                {
                    Debuger.Log("失敗");
                    SERVER_FLAG = 1;
                    break;
                }
            case 1:
                {
                    Debuger.Log("成功");
                    SERVER_FLAG = 2;
                    break;
                }
            case 2:
                {
                    Debuger.Log("未擁有此造型");
                    SERVER_FLAG = 1;
                    break;
                }
            case 3:
                {
                    Debuger.Log("未定義此造型");
                    SERVER_FLAG = 1;
                    break;
                }
        }



    }

    /// <summary>
    /// Platform binding result: a ushort followed by the result byte. Result 0 records the binding,
    /// switches loginTypeNum to the platform being bound and sends that platform's name with 2-9.
    /// Results 1 and 2 both store ALREADYBINGING, but only result 1 shows a box.
    /// </summary>
    void NetMsg_002_008(TByteArray aMsg)
    {
        Debuger.Log("**********接到2-8**********");
        DebugManager.Inst.AddDebug("***接到2-8***");
        ushort openId = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        byte conse = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        switch (conse)
        {
            case 0:
                {
                    Debuger.Log("綁定FB QQ 成功 !!" + openId);
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.ENTER, null);
                    // A status of SUCCESS also lets 15-0 and 15-5 take their QQ friend paths for
                    // logins that are not of the QQ type.
                    isBindingSuccess = (int)PLATFORM_BIND_STATUS.PLATFORM_BIND_STATUS_SUCCESS;
                    PlayerPrefsX.SetBool("BindingPlatform", true);
                    if (Binding_FB.isEntryBindingFB)
                    {
                        myLevelRecord.loginTypeNum = (int)myLevelRecord.LoginType.FB_Type;
                    }
                    // This check runs after the FB flag, so when both entry flags are set the
                    // login type ends up as QQ.
                    if (Binding_QQ.isEntryBinding)
                    {                        
                        myLevelRecord.loginTypeNum = (int)myLevelRecord.LoginType.QQ_Type;
                        MonoBehaviour.print("******綁定FB QQ 成功***GetQQFriend***");
                        Messenger.Broadcast("GetQQFriend");
                    }
                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)
                    {
                        MyName = FBLoginAction.UserName;
                        FsmVariables.GlobalVariables.GetFsmString("_UserName").Value = MyName;
                        Rank_Name_Dict.Remove(playerID);
                        Rank_Name_Dict.Add(playerID, MyName);
                        // The name is pushed before SendMsg(2, 9). On success, the reply in
                        // NetMsg_002_009 sets _UserName again from the server's copy.
                        MonoSingleton<TALRIVIASocket>.Inst.Push<string>(FBLoginAction.UserName);
                        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(2, 9);       
                        Debuger.Log("綁定成功更改玩家暱稱:" + FBLoginAction.UserName);
                    }

                    if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)//綁定QQ 
                    {
                        MyName = ValueSetting.MyQQ.nickName;
                        FsmVariables.GlobalVariables.GetFsmString("_UserName").Value = MyName;                        
                        Rank_Name_Dict.Remove(playerID);
                        Rank_Name_Dict.Add(playerID, MyName);
                        MonoSingleton<TALRIVIASocket>.Inst.Push<string>(ValueSetting.MyQQ.nickName);
                        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(2, 9);        
                        Debuger.Log("綁定成功更改玩家暱稱:" + ValueSetting.MyQQ.nickName);
                    }
                    break;
                }
            case 1:
                {
                    PlayerPrefsX.SetBool("BindingPlatform", false);
                    isBindingSuccess = (int)PLATFORM_BIND_STATUS.PLATFORM_BIND_STATUS_ALREADYBINGING;
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.BONUS, null);
                    Debuger.Log("平台帳號己經綁過其他ID");
                    break;
                }
            case 2:
                {
                    PlayerPrefsX.SetBool("BindingPlatform", false);
                   
                    isBindingSuccess = (int)PLATFORM_BIND_STATUS.PLATFORM_BIND_STATUS_ALREADYBINGING;
                    Debuger.Log("平台帳號未登入,驗證失敗");
                    break;
                }
        }
    }

    /// <summary>
    /// Both the result byte and the name string are read before the switch, so the name is consumed
    /// even on failure. Only result 1 updates _UserName.
    /// </summary>
    void NetMsg_002_009(TByteArray aMsg)
    {   
        Debuger.Log("s 2-9 更改暱稱");
        byte  conse=MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        changeNickName=MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
        switch(conse)
        {
            case 0:
                Debuger.Log("更改暱稱失敗"+changeNickName);
                break;
            case 1:
                FsmVariables.GlobalVariables.GetFsmString("_UserName").Value = changeNickName;
                Debuger.Log("更改暱稱成功"+changeNickName);
                break;
        }
    }


    void NetMsg_002_010(TByteArray aMsg)
    {
         byte ret = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
    }
    /// <summary>
    /// Counter notices, where a ushort kind decides the payload. Kinds 44 and 45 request 15-8 and
    /// 15-10 again so those lists refresh. Kind 46 carries nothing, and the other kinds store or
    /// log a single value.
    /// </summary>
    void NetMsg_003_000(TByteArray aMsg)
    {         
        ushort kind = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        switch (kind)
        {
            case 44:
                {
                     unReadInvitedNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    Debuger.Log("未讀的好友邀請紀錄數量:" + unReadInvitedNum);
                    myCount++;
                    MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 8);
                    Debuger.Log("要求 邀請名單列表 15-8");
                    break;
                }
            case 45:
                {
                    ushort unReadMessageNum1 = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 10);
                    Debuger.Log("未讀的好友訊息數量:" + unReadMessageNum1);

                    break;
                }
            case 46:
                {
                    Debuger.Log("3-0 46");
                    break;
                }
            case 48:
                {
                    byte getPower = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    Debuger.Log("今日己收到好友能量:" + getPower);
                    break;
                }
            case 49:
                {
                    // Unlike in 2-3, an unknown role Id here leaves START_MODEL at its previous
                    // value.
                    ushort restRoleIndex = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    for (int j = 0; j < ReadData.rolearray.Length; j++)
					{
						if (Convert.ToInt32(restRoleIndex) == ReadData.rolearray [j].Id)
						{
							START_MODEL = ReadData.rolearray [j].ClientNo;
							Debuger.Log ("***START_MODEL:" + START_MODEL);
							break;
						}
					}
                    Debuger.Log("選擇換新的角色:" + START_MODEL);
                    break;
                }
            case 50:
                {
                    DelFriNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    Debuger.Log("今日己刪好友數量:" + DelFriNum);
                    
                    break;
                }
            case 51:
                {
                    // Only logged; invitedFriNum is not updated here.
                    byte inviteFriNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    Debuger.Log("今日己邀FB好友數量" + inviteFriNum);
                    break;
                }
        }



    }
    /// <summary>
    /// Both are set by 3-1. subtractCount belongs to the instance, while remainderCount is static.
    /// </summary>
    public uint subtractCount;
    public static uint remainderCount;
    /// <summary>
    /// Item use result: ushort item, uint amount taken, uint amount left, then the result byte.
    /// Result 1 gives USE_STATE 1 and isUseSuccess true. Results 0, 2, 3 and 4 give 2 and false.
    /// Other values leave both unchanged, while the two counts are stored in every case.
    /// </summary>
    void NetMsg_003_001(TByteArray aMsg)
    {
       //道具編號      
        ushort itemNo = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        Debuger.Log("道具編號=" + itemNo);
        subtractCount = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        Debuger.Log("扣除使用道具數量 =" + subtractCount);
        remainderCount = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        Debuger.Log("剩餘道具數量 =" + remainderCount);
        byte fail = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        switch (fail)
        {
            case 0:
                {
                    USE_STATE = 2;
                    Debuger.Log("扣除使用道具失敗");
                    isUseSuccess = false;
                    break;

                }
            case 1:
                {
                    USE_STATE = 1;
                    Debuger.Log("扣除使用道具成功");
                    isUseSuccess = true;
                    break;
                }
            case 2:
                {
                    USE_STATE = 2;
                    Debuger.Log("扣除失敗 原數值與 client不符");
                    isUseSuccess = false;
                    break;
                }
            case 3:
                {
                    USE_STATE = 2;
                    Debuger.Log("扣除失敗 不足");
                    isUseSuccess = false;
                    break;
                }
            case 4:
                {
                    USE_STATE = 2;
                    Debuger.Log("扣除失敗 不能使用貨幣");
                    isUseSuccess = false;
                    break;
                }
        }
    }

    /// <summary>
    /// The caller sets this before a star-money purchase, and 3-2 clears it at the end whatever the
    /// result.
    /// </summary>
    public static bool BUY_STAR_MONEY = false;
    public static bool NOT_BOX_MESSAGE;
    void NetMsg_003_002(TByteArray aMsg)
    {
        byte fail = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        // A failed star-money purchase gets STAR_BUY_FAILED here. For results 0, 2, 3, 4 and 5 it
        // also gets the BUY_FAILED box from the switch.
        if (Convert.ToInt32(fail) != (int)Error.EN_PURCHASE_SUCCESS)
        {
            if (BUY_STAR_MONEY)
            {
                MessageBox.CreateMessageBox((int)MessageBox.Keys.STAR_BUY_FAILED, null);
            }
        }
        // BUY_STATE is 1 on success, 3 when there is not enough and 2 for other failures. Unknown
        // results leave it and isBuySuccess unchanged.
        switch (fail)
        {
            case 0:
                {
                    Debuger.Log("使用貨幣購買商品失敗");
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.BUY_FAILED, null);
                    BUY_STATE = 2;
                    isBuySuccess = false;                    
                    break;

                }
            case 1:
                {
                    Debuger.Log("使用貨幣購買商品成功");

                    // Only result 1 carries this uint. The local variable hides the instance field
                    // subtractCount, which keeps the value that 3-1 stored.
                    uint subtractCount = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);


                    // NOT_BOX_MESSAGE is cleared when anything was deducted; nothing in this class
                    // sets it.
                    if (subtractCount > 0)
                    {
                        NOT_BOX_MESSAGE = false;
                    }
                    if (BUY_STAR_MONEY)
                    {
                        MessageBox.CreateMessageBox((int)MessageBox.Keys.STAR_BUY_OK, null);
                    }
                    Debuger.Log("server回傳的扣除商品數量是" + subtractCount);
                    BUY_STATE = 1;
                    isBuySuccess = true;
                    break;
                }
            case 2:
                {
                    Debuger.Log("購買失敗 原數值與 client不符");
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.BUY_FAILED, null);
                    BUY_STATE = 2;
                    isBuySuccess = false;
                    break;
                }
            case 3:
                {
                    Debuger.Log("購買失敗 不足");
                    BUY_STATE = 3;
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.BUY_FAILED, null);
                    isBuySuccess = false;
                    break;
                }
            case 4:
                {
                    Debuger.Log("失敗 不能使用道具購買");
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.BUY_FAILED, null);
                    BUY_STATE = 2;
                    isBuySuccess = false;
                    break;
                }
            case 5:
                {
                    Debuger.Log("失敗 client data 與server不符");
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.BUY_FAILED, null);
                    BUY_STATE = 2;
                    isBuySuccess = false;
                    break;
                }
        }
        BUY_STAR_MONEY = false;
    }

    public static bool UPDATE_ROLE_FLAG;
    /// <summary>
    /// New role: ushort role Id, byte level, uint price. USE_STATE and canUseRole are set before
    /// the reads. clientNo keeps its previous value when no role Id matches.
    /// </summary>
    void NetMsg_003_003(TByteArray aMsg)
    {
        
        USE_STATE = 1;
        SetTurnRole.canUseRole = false;
        ushort role = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        byte roleLevel = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        uint rolePrice = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        Debuger.Log(role);
        Debuger.Log(roleLevel);
        Debuger.Log(rolePrice);
        for (int i = 0; i < ReadData.rolearray.Length; i++)
        {
            if ((role.ToString()) == (ReadData.rolearray[i].Id.ToString()))
            {
                ValueSetting.GET_ROLED_DATA.clientNo = ReadData.rolearray[i].ClientNo.ToString();
                break;
            }
        }
        ValueSetting.GET_ROLED_DATA.level = Convert.ToInt32(roleLevel);
        ValueSetting.GET_ROLED_DATA.rolePrice = Convert.ToInt32(rolePrice);
        UPDATE_ROLE_FLAG = true;
    }
    public static int ROLE_UP_LV_STATE = 0;
    private int[] propSN;
    /// <summary>
    /// Per-kind counts from 2-3 result 1, where index i is item kind i + 1.
    /// </summary>
    public static uint[] propNum;

    /// <summary>
    /// Role level-up result: 1 sets ROLE_UP_LV_STATE to 1 and isBuySuccess to true; 0, 2, 3 and 4
    /// set the state to 2.
    /// </summary>
    void NetMsg_003_004(TByteArray aMsg)
    {
        Debuger.Log("NetMsg_003_004");
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        Debuger.Log("Res =  " + Res);
        switch (Res)
        {
            case 0:
                Debuger.Log("失敗");
                ROLE_UP_LV_STATE = 2;
                break;
            case 1:
                Debuger.Log("成功");
                isBuySuccess = true;
                ROLE_UP_LV_STATE = 1;
                break;
            case 2:
                Debuger.Log("原數值 與client 不符 ");
                ROLE_UP_LV_STATE = 2;
                break;
            case 3:
                Debuger.Log("星星幣不足 ");
                ROLE_UP_LV_STATE = 2;
                break;
            case 4:
                Debuger.Log("client data 與 server 不符 ");
                ROLE_UP_LV_STATE = 2;
                break;
        }
    }
    
    void NetMsg_004_000(TByteArray aMsg)
    {
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        switch (Res)
        {
            case 0:
                {
                    Debuger.Log("場景資料傳送完畢, 可以移動");
                    break;
                }
            case 1:
                {
                    Debuger.Log("未定義");
                    break;
                }
        }
    }

    public static ushort scene;
    public static byte AllManBestScore;
    public static uint[] Other_playerID;
    public static uint[] Other_BestScore;
    public static uint myKunStarNum;
    public static uint myKunBestScore;
    public static ushort KunID;
    public static int CloseSuccessNum;
    /// <summary>
    /// Level record reply: ushort level, the player's packed score, a byte count, then that many
    /// pairs of uint player ID and packed score. isEntryInfoLevel is set last in both branches.
    /// </summary>
    void NetMsg_004_001(TByteArray aMsg)
    {
        scene = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);

        // score=1510 (score/10)(分數) (score%10)(星數)
        uint score = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        // The score is packed as score times 10 plus stars, so 1513 gives a best score of 151 and
        // 3 stars.
        myKunBestScore = score / 10;
        myKunStarNum = score % 10;

        //server所有回傳的玩家個數
        AllManBestScore = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        //關卡紀錄人數
        Other_playerID = new uint[AllManBestScore];
        Other_BestScore = new uint[AllManBestScore];
        Debuger.Log("server回應此關卡紀錄資訊是:" + scene + "我的分數是:" + myKunBestScore + "我的星星數:" + myKunStarNum + "所有玩家有:" + AllManBestScore + "人在排行榜");

        // With no entries, the local rank is used and MendUpdateLevelScore starts 10 before the
        // end of levelscore. For example, 14 scores give 4, and 10 or fewer give 0.
        if (AllManBestScore == 0)
        {
            ValueSetting.RUN_LOCAL_RANK = true;
            if (FunMacro.user.levelscore.Count - 10 > 0)
            {
                FunMacro.MendUpdateLevelScore(FunMacro.user.levelscore.Count - 10);
            }
            else
            {
                FunMacro.MendUpdateLevelScore(0);
            }
        }
        else
        {
            ValueSetting.RUN_LOCAL_RANK = false;
            if (starNum.Length < AllManBestScore)
            {
                starNum = new uint[AllManBestScore];
            }
            uint[] starScore = new uint[0];
            // Each entry is read as ID then packed score and split the same way. starNum has
            // already been grown so that index i fits.
            for (int i = 0; i < AllManBestScore; i++)
            {
                starScore = new uint[AllManBestScore];
            //server 所有回傳的玩家分數
                    Other_playerID[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                    starScore[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                    Other_BestScore[i] = starScore[i] / 10;
                    starNum[i] = starScore[i] % 10;


                Debuger.Log("server回應最佳幾筆成績 " + AllManBestScore + "個人ID " + Other_playerID[i] + "個人分數: " + Other_BestScore[i] + "星星數 " + starNum[i]);
            }
        }
        isEntryInfoLevel = true;
        bool temhg = FsmVariables.GlobalVariables.GetFsmBool("MapOrLevel").Value;
    }

    /// <summary>
    /// Start-level result. The response flags are set before any read, so every result sets them.
    /// The result byte and a ushort level id follow. CanBePlayLevel becomes 2 on success and 1 on
    /// each listed failure; an unknown result leaves it unchanged.
    /// </summary>
    void NetMsg_004_002(TByteArray aMsg)
    {
        isResponse42 = true;
        mToS = true;
        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        KunID = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        switch (Res)
        {
            // Each failure opens its own box (NETWORK_NOT, OFF_MAP, POWER or BUN_PIC), while
            // ROLE_FAIL opens none.
            case (int)Error.EN_GRADE_ANSWER_FAIL:
                {
                    //進行關卡結果失敗
                    Debuger.Log("s回傳進行關卡結果失敗");
                    DebugManager.Inst.AddDebug("s回傳進行關卡結果失敗");
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.NETWORK_NOT, null);
                    CanBePlayLevel = 1;
                    break;
                }
            case (int)Error.EN_GRADE_ANSWER_SUCCESS:
                {
                    //進行關卡結果成功
                    Debuger.Log("s回傳進行關卡結果成功,可以開始玩" + KunID);
                    DebugManager.Inst.AddDebug("s回傳進行關卡結果成功,可以開始玩");
                    CanBePlayLevel = 2;
                    myLevelRecord.Current.nowStatus = myLevelRecord.GameStatus.PlayLevel;               
                    break;
                }
            case (int)Error.EN_GRADE_COULD_NOT_JUMP:
                {
                    //不可以跳關卡
                    Debuger.Log("s不可以跳關卡");
                    DebugManager.Inst.AddDebug("s不可以跳關卡");
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.OFF_MAP, null);
                    CanBePlayLevel = 1;
                    break;
                }
            case (int)Error.EN_GRADE_POWER_NOT_ENOUGH:
                {
                    //行動能量不足
                    Debuger.Log("s行動能量不足");
                    DebugManager.Inst.AddDebug("s行動能量不足");
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.POWER, null);
                    CanBePlayLevel = 1;
                    break;
                }
            case (int)Error.EN_GRADE_LEAK_TICKET:
                {
                    Debuger.Log("s缺少門票(包子)");
                    DebugManager.Inst.AddDebug("s缺少門票(包子)");
                    MessageBox.CreateMessageBox((int)MessageBox.Keys.BUN_PIC, null);
                    CanBePlayLevel = 1;
                    break;

                }
            case (int)Error.EN_GRADE_ROLE_FAIL:
                {
                    Debuger.Log("s無此巴豆妖角色");
                    DebugManager.Inst.AddDebug("s無此巴豆妖角色");
                    CanBePlayLevel = 1;
                    break;
                }
        }
    }


    void NetMsg_004_003(TByteArray aMsg)
    {
    }

    /// <summary>
    /// Has no payload; it only records that 4-4 arrived.
    /// </summary>
    void NetMsg_004_004(TByteArray aMsg)
    {
        isResponse44 = true;
    }

    /// <summary>
    /// Fixed at 10 entries and filled by 4-5.
    /// </summary>
    public static byte[] myLevelStarAY = new byte[10];
    /// <summary>
    /// Ticket data: a ushort id, then a byte count and that many uint player IDs. These IDs replace
    /// both FRIENDS_ID and FunMacro.user.stageBunNum. A byte level count and up to 10 star bytes
    /// follow.
    /// </summary>
    void NetMsg_004_005(TByteArray aMsg)
    {
        Debuger.Log("包子門票");
        FRIENDS_ID = new List<uint>();
        ushort CHID = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        Debuger.Log("CHID是:" + CHID);
        byte StageNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        uint[] friendID = new uint[StageNum];
        Debuger.Log("共有:" + StageNum + "個玩家");
        FunMacro.user.stageBunNum = new List<int>();
        for (int i = 0; i < StageNum; i++)
        {
            friendID[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
            FRIENDS_ID.Add(friendID[i]);
            Debuger.Log("給予關卡門票PlayerID" + friendID[i]);
            FunMacro.user.stageBunNum.Add((int)friendID[i]);

        }
        byte GetLevel = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        Debuger.Log("關卡數:" + GetLevel);
        // Reads min(GetLevel, 10) bytes and zeroes the rest, so GetLevel 3 gives [a, b, c, 0, ...,
        // 0]. When GetLevel is above 10, the extra bytes stay unread.
        for (int i = 0; i <10; i++)
        {

            if (i < GetLevel)
            {
                myLevelStarAY[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                Debuger.Log("關卡星星數:" + myLevelStarAY[i]);
            }
            else
            {
                myLevelStarAY[i] = 0;
            }
            
            
        }
        IsFirst = false;
        codingFlag = true;
        YES_GET_LEVEL_NUB = true;
        TO_BUNS_FRIEND = true;
        // SHOW_BUNS_FRIEND is set to true only when no friend IDs arrived, and it is not cleared
        // here.
        if (FRIENDS_ID.Count == 0)
        {
            SHOW_BUNS_FRIEND = true;
        }
    }



    /// <summary>
    /// Role use result: 0 sets SERVER_FLAG to 1; 1 sets it to 2 and reads a ushort role Id that is
    /// only logged. 2-4 shares the same flag.
    /// </summary>
    void NetMsg_004_008(TByteArray aMsg)
    {

        byte Res = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        switch (Res)
        {
            case 0:
                SERVER_FLAG = 1;
                break;
            case 1:
                {
                    SERVER_FLAG = 2;
                    ushort roleID = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    for (int i = 0; i < ReadData.rolearray.Length; i++)
                    {
                        if (roleID == ReadData.rolearray[i].Id)
                        {
                            Debuger.Log("使用角色" + ReadData.rolearray[i].ClientNo);
                            break;
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Box data: a ushort type kept as a string and a uint level. Convert.ToInt32 throws
    /// OverflowException for a level above int.MaxValue.
    /// </summary>
    void NetMsg_004_009(TByteArray aMsg)
    {
        Debuger.Log("NetMsg_004_009 ------------------------------");
        ValueSetting.GET_BOX_DATA.type = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg).ToString();
        ValueSetting.GET_BOX_DATA.level = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg));
        Debuger.Log(ValueSetting.GET_BOX_DATA.type);
        Debuger.Log(ValueSetting.GET_BOX_DATA.level);
    }

    /// <summary>
    /// Box award: byte type, uint item Id and uint count. The Id is matched as text against
    /// itemarray to get ClientNo; with no match, award keeps its last value. The GET_BOX_DATA
    /// filled by 4-9 is then reset and SET_BOX_AWARD raised.
    /// </summary>
    void NetMsg_004_010(TByteArray aMsg)
    {
        Debuger.Log("NetMsg_004_010 ------------------------------");
        ValueSetting.GET_BOX_AWARD_DATA.awardType = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg));
        string itemID = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg).ToString();
        Debuger.Log("itemid = " + itemID);
        ValueSetting.GET_BOX_AWARD_DATA.awardNumber = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg));
        for (int i = 0; i < ReadData.itemarray.Length; i++)
        {
            if (ReadData.itemarray[i].ItemId.ToString() == itemID)
            {
                ValueSetting.GET_BOX_AWARD_DATA.award = ReadData.itemarray[i].ClientNo;
                break;
            }
        }

        Debuger.Log(ValueSetting.GET_BOX_AWARD_DATA.awardType);
        Debuger.Log(ValueSetting.GET_BOX_AWARD_DATA.award);
        Debuger.Log(ValueSetting.GET_BOX_AWARD_DATA.awardNumber);

        ValueSetting.GET_BOX_DATA.type = "0";
        ValueSetting.GET_BOX_DATA.level = 0;
        ValueSetting.GET_BOX_DATA.count = 0;
        SET_BOX_AWARD = true;
    }


    /// <summary>
    /// 4-5 raises YES_GET_LEVEL_NUB, TO_BUNS_FRIEND and SHOW_BUNS_FRIEND, and 4-10 raises
    /// SET_BOX_AWARD.
    /// </summary>
    public static bool YES_GET_LEVEL_NUB;

    public static List<uint> FRIENDS_ID;

    public static bool TO_BUNS_FRIEND=false;

    public static bool SHOW_BUNS_FRIEND = false;

    public static bool SET_BOX_AWARD = false;

    public static bool UPDATE_TASK_COMP_FLAG;
    public static bool UPDATE_TASK_FLAG;
    public static bool UPDATE_CONTINOUS_FLAG;
    /// <summary>
    /// Daily task update. Kind 0 has no payload. Kind 1 carries ushort id, byte type, uint max,
    /// uint progress, byte score, byte state and ushort date. Other kinds read nothing.
    /// </summary>
    void NetMsg_006_019(TByteArray aMsg)
    {
        Debuger.Log("更新每日任務 : " + aMsg);
        byte kind = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);

        switch (kind)
        {
            case 0:
                break;
            case 1:
                {
                    ushort taskID = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
                    byte type = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    uint max = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                    uint complete = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                    byte score = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    byte state = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                    ushort count = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);

                    Debuger.Log("id = " + taskID);
                    Debuger.Log("type = " + type);
                    Debuger.Log("number = " + max);
                    Debuger.Log("complete = " + complete);
                    Debuger.Log("score = " + score);
                    Debuger.Log("state = " + state);
                    Debuger.Log("date = " + count);

                    // When no local task matches, id and taskNo keep their previous values while
                    // the other fields are still overwritten.
                    for (int i = 0; i < ReadData.taskarray.Length; i++)
                    {
                        if (ReadData.taskarray[i].Id.ToString() == taskID.ToString())
                        {
                            ValueSetting.EVERY_DAY_TASK_DATA.id = Convert.ToInt32(taskID);
                            ValueSetting.EVERY_DAY_TASK_DATA.taskNo = ReadData.taskarray[i].No.ToString();
                            break;
                        }
                    }
                    ValueSetting.EVERY_DAY_TASK_DATA.type = type.ToString();
                    ValueSetting.EVERY_DAY_TASK_DATA.max = Convert.ToInt32(max);
                    ValueSetting.EVERY_DAY_TASK_DATA.number = Convert.ToInt32(complete);
                    ValueSetting.EVERY_DAY_TASK_DATA.score = Convert.ToInt32(score);
                    ValueSetting.EVERY_DAY_TASK_DATA.state = state.ToString();
                    ValueSetting.EVERY_DAY_TASK_DATA.date = count.ToString();


                    Debuger.Log("--------------------------------------------------------");
                    Debuger.Log("id = " + ValueSetting.EVERY_DAY_TASK_DATA.id);
                    Debuger.Log("taskNo = " + ValueSetting.EVERY_DAY_TASK_DATA.taskNo);
                    Debuger.Log("type = " + ValueSetting.EVERY_DAY_TASK_DATA.type);
                    Debuger.Log("number = " + ValueSetting.EVERY_DAY_TASK_DATA.max);
                    Debuger.Log("complete = " + ValueSetting.EVERY_DAY_TASK_DATA.number);
                    Debuger.Log("score = " + ValueSetting.EVERY_DAY_TASK_DATA.score);
                    Debuger.Log("state = " + ValueSetting.EVERY_DAY_TASK_DATA.state);
                    Debuger.Log("date = " + ValueSetting.EVERY_DAY_TASK_DATA.date);
                    UPDATE_TASK_FLAG = true;
                    break;
                }
        }
    }

    /// <summary>
    /// Progress update: the ushort task id is read but only logged. The uint progress goes to
    /// EVERY_DAY_TASK_DATA.number whichever task it names.
    /// </summary>
    void NetMsg_006_020(TByteArray aMsg)
    {
        Debuger.Log("每日任務完成進度 : " + aMsg);
        ushort id = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        uint complete = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);

        Debuger.Log("id = " + id);
        Debuger.Log("complete = " + complete);
        ValueSetting.EVERY_DAY_TASK_DATA.number = Convert.ToInt32(complete);
        Debuger.Log("------------------------------");
        Debuger.Log("complete = " + ValueSetting.EVERY_DAY_TASK_DATA.number);
        UPDATE_TASK_COMP_FLAG = true;
    }

    void NetMsg_006_021(TByteArray aMsg)
    {
    }

    void NetMsg_006_022(TByteArray aMsg)
    {

    }

    /// <summary>
    /// Only kind 0 carries a uint, and it is only logged; other kinds read nothing.
    /// </summary>
    void NetMsg_014_020(TByteArray aMsg)
    {
        Debuger.Log("NetMsg_014_020------------------------");
        byte kind = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        Debuger.Log(kind);
        //賣出的貨幣種類
        switch (kind)
        {
            case 0:
                uint sellMoneyKindValue = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
                Debuger.Log("number : " + sellMoneyKindValue.ToString());
                break;
            case 1:

                break;
            case 2:
                break;
            case 3:


                break;
            case 4:

                break;
            case 5:

                break;
        }

    }


    /// <summary>
    /// RECEIVE_FLAG and RECEIVE_STATE are set by 16-0 and 16-1.
    /// </summary>
    public static bool RECEIVE_FLAG = false;
    public static int RECEIVE_STATE = 0;
    public static bool isResponse1505 = false;
    /// <summary>
    /// Friend details answering a 15-0 request, where the kind byte echoes the request: 1 from
    /// 15-5, 2 from 15-1, 3 from 15-6, 4 from 15-8, 6 from 15-10 and 8 from 15-2. Records repeat
    /// until the message is used up, with no count field. Each is uint ID, ushort model plus 3000
    /// (5 becomes 3005), ushort level, name and FBID. With no records, the method returns before
    /// any flag or notification.
    /// </summary>
    void NetMsg_015_000(TByteArray aMsg)
    {
        int sum = 0;
        int f1 = 0;
        byte kind = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        switch (kind)
        {
            case 1://自動查詢資料

                while (aMsg.Index < aMsg.Size)
                {
                    
                    sum++;
				   // Records are written by position into storage that must already have the
				   // slots; here that is friendsDataList from 15-5. The entry is copied out and
				   // assigned back, which keeps the change if FriendsData is a struct, since a
				   // List indexer returns a copy.
				   FriendsData fd = FriendsInfo.friendsDataList[f1];
				        fd.Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
						fd.Friend_Model = (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg) + 3000);
						fd.Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
						fd.Friend_Name = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                        fd.Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
						FriendsInfo.friendsDataList [f1] = fd;
					Debuger.Log("成為遊戲好友ID" + f1+" "+FriendsInfo.friendsDataList[f1].Friend_ID + "此人頭像" + FriendsInfo.friendsDataList[f1].Friend_Model + "被查詢者目前可玩關卡" + FriendsInfo.friendsDataList[f1].Friend_MaxKun + "此人名字" + FriendsInfo.friendsDataList[f1].Friend_Name + "此人FBID" + FriendsInfo.friendsDataList[f1].Friend_FBID);
                    f1++;
                }

                if (sum == 0 )
                {
                    return;
                }
                isNameOk = true;
                AllFriendNub = (byte)sum;
                Debuger.Log("@@@@@@1sum" + sum);
                // The FB and QQ paths are separate checks, so an FB login with a successful
                // binding runs both and can post two notifications.
                if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)//FB
                {
                        if (showFriends.hasOnlyFBFriend)//單純FB好友
                        {
                            Load_Pic.isCompleteOtherPic = true;
                            NotificationsManager.Instance.PostNotification(this, "showFriendsList");
                            Debuger.Log("**單純FB好友 發送showFriendsList**");
                        }
                        else
                        {
                            //有查詢FB 好友 與 推薦好友
                            NotificationsManager.Instance.PostNotification(this, "myFriendsList");
                        }
                }

                if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type || isBindingSuccess == (int)PLATFORM_BIND_STATUS.PLATFORM_BIND_STATUS_SUCCESS)
                {                    
                    if (MyQQData.hasOnlyQQFriend)//單純QQ好友
                    {
                        NotificationsManager.Instance.PostNotification(this, "showFriendsList");
                        Debuger.Log("**單純QQ好友 送 showFriendsList**");
                    }
                    else
                    {
                        //有查詢QQ 好友 與 推薦好友
                        NotificationsManager.Instance.PostNotification(this, "myFriendsList");
                    }
                    MyQQData.hasFinishYjoin = true;               
                }
                break;
            // friendsSearchData has the single slot that 15-1 created. FindFriendDownload is
            // posted only after a successful search.
            case 2://搜尋

                while (aMsg.Index < aMsg.Size)
                {
                    sum++;
					FriendsInfo.friendsSearchData[f1].Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
					FriendsInfo.friendsSearchData[f1].Friend_Model = (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg) + 3000);
					FriendsInfo.friendsSearchData[f1].Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
					FriendsInfo.friendsSearchData[f1].Friend_Name = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                    FriendsInfo.friendsSearchData[f1].Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);

                    Debuger.Log("被搜尋人ID" + f1 + " " + FriendsInfo.friendsSearchData[f1].Friend_ID + "此人頭像" + FriendsInfo.friendsSearchData[f1].Friend_Model + "被查詢者目前可玩關卡" + FriendsInfo.friendsSearchData[f1].Friend_MaxKun + "此人名字" + FriendsInfo.friendsSearchData[f1].Friend_Name + "此人FBID" + FriendsInfo.friendsSearchData[f1].Friend_FBID);
                    f1++;
                }

                if (sum == 0)
                {
                    return;
                }
                Debuger.Log("@@@@@@2sum" + sum);
                if (isSearchSuccess)
                {
                    NotificationsManager.Instance.PostNotification(this, "FindFriendDownload");
                }
                queryPersonInfo.isStart = true;
                break;
            // 15-6 sized friendsPromoteData to the server's full count but requested at most 3
            // entries.
            case 3://推薦MY FB好友
                while (aMsg.Index < aMsg.Size)
                {
                    sum++;                    
                    FriendsInfo.friendsPromoteData[f1].Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
					FriendsInfo.friendsPromoteData[f1].Friend_Model = (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg) + 3000);
					FriendsInfo.friendsPromoteData[f1].Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
					FriendsInfo.friendsPromoteData[f1].Friend_Name = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
                    FriendsInfo.friendsPromoteData[f1].Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);

                    Debuger.Log("s被推薦人ID" + f1 + " " + FriendsInfo.friendsPromoteData[f1].Friend_ID + "此人頭像" + FriendsInfo.friendsPromoteData[f1].Friend_Model + "被查詢者目前可玩關卡" + FriendsInfo.friendsPromoteData[f1].Friend_MaxKun + "此人名字" + FriendsInfo.friendsPromoteData[f1].Friend_Name + "此人FBID" + FriendsInfo.friendsPromoteData[f1].Friend_FBID);
                    f1++;

                }

                if (sum == 0)
                {
                    return;
                }
                if (sum > 0)
                {
                    promoteFriendNum = (byte)sum;
                    Debuger.Log("s推薦查詢回報" + sum + "人");
                    Debuger.Log("@@@@@@3sum" + sum);
                    NotificationsManager.Instance.PostNotification(this, "promoteDownload");
                    recommendFriendsList.isOk = true;
                }

                break;
            // Sets invitedFriNum to the number of records received. The notification depends on
            // inviteFriendNum from 15-8 instead.
            case 4:
                {//邀請FBID的名單簡易資料
                    while (aMsg.Index < aMsg.Size)
                    {
                        sum++;

					FriendsInfo.friendsInviteData[f1].Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
					FriendsInfo.friendsInviteData[f1].Friend_Model = (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg) + 3000);
					FriendsInfo.friendsInviteData[f1].Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
					FriendsInfo.friendsInviteData[f1].Friend_Name = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
					FriendsInfo.friendsInviteData[f1].Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);

					Debuger.Log("s被邀請人ID" + f1 + " " + FriendsInfo.friendsInviteData[f1].Friend_ID + "此人頭像" + FriendsInfo.friendsInviteData[f1].Friend_Model + "被查詢者目前可玩關卡" + FriendsInfo.friendsInviteData[f1].Friend_MaxKun + "此人名字" + FriendsInfo.friendsInviteData[f1].Friend_Name + "此人FBID" + FriendsInfo.friendsInviteData[f1].Friend_FBID);
                        f1++;
                    }

                    if (sum == 0)
                    {
                        return;
                    }
                    invitedFriNum =(byte) sum;
                    Debuger.Log("@@@@@@4sum"+sum);
                    if (inviteFriendNum > 0)
                    {
                        Debuger.Log("s邀請查詢回報" + inviteFriendNum + "人");
                        NotificationsManager.Instance.PostNotification(this, "invitedDownload");
                    }
                    requestInviteFriendList.isOk = true;
                  break;  
				}
            case 5://自動查詢遊戲好友簡易資料
                break;
            // 15-10 sized friendsMessageData to all messages, but requested only senders other
            // than 0, so the first sum slots are filled.
            case 6:
                {//Mymessage

                    while (aMsg.Index < aMsg.Size)
                    {
                        sum++;
					FriendsInfo.friendsMessageData [f1].Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
					FriendsInfo.friendsMessageData [f1].Friend_Model = (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg) + 3000);
					FriendsInfo.friendsMessageData [f1].Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
					FriendsInfo.friendsMessageData [f1].Friend_Name = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
					FriendsInfo.friendsMessageData [f1].Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);

                     Debuger.Log("s訊息好友ID" + f1 + " " + FriendsInfo.friendsMessageData[f1].Friend_ID + "此人頭像" + FriendsInfo.friendsMessageData[f1].Friend_Model + "被查詢者目前可玩關卡" + FriendsInfo.friendsMessageData[f1].Friend_MaxKun + "此人名字" + FriendsInfo.friendsMessageData[f1].Friend_Name + "此人FBID" + FriendsInfo.friendsMessageData[f1].Friend_FBID);
                        f1++;
                    }

                    if (sum == 0)
                    {
                        return;
                    }
                    Debuger.Log("@@@@@@6sum"+sum);
                    // Replaces the count of nonzero senders that 15-10 made with the number of
                    // records returned.
                    NeedCountmessageNum = sum;                    
                    if (NeedCountmessageNum > 0)
                    {
                        Debuger.Log("s15-0訊息筆數" + NeedCountmessageNum);
                        NotificationsManager.Instance.PostNotification(this, "showGoodsList");
                    }
                    
               break;
                }
            case 7://查詢全部遊戲好友
                {
                    while (aMsg.Index < aMsg.Size)
                    {
                        sum++;
					FriendsData fd = FriendsInfo.friendsDataList [f1];
					fd.Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
					fd.Friend_Model = (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg) + 3000);
					fd.Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
					fd.Friend_Name = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
					fd.Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
					FriendsInfo.friendsDataList [f1] = fd;
                    	Debuger.Log("遊戲好友ID" + f1 + " " + FriendsInfo.friendsDataList[f1].Friend_ID + "此人頭像" + FriendsInfo.friendsDataList[f1].Friend_Model + "被查詢者目前可玩關卡" + FriendsInfo.friendsDataList[f1].Friend_MaxKun + "此人名字" + FriendsInfo.friendsDataList[f1].Friend_Name + "此人FBID" + FriendsInfo.friendsDataList[f1].Friend_FBID);
                        f1++;
                    }

                    if (sum == 0)
                    {
                        return;
                    }
                    Debuger.Log("@@@@@@7sum"+sum);
                    AllFriendNub = (byte)sum;

                    break;
                }
            // Every record is written into the last slot, AllFriendNub - 1, which 15-2 has just
            // appended. With AllFriendNub at 0 the index is -1 and the List indexer throws.
            case 8://查詢新增
                {
                    while (aMsg.Index < aMsg.Size)
                    {
                        sum++;
					FriendsData fd = FriendsInfo.friendsDataList [AllFriendNub - 1];
					fd.Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
					fd.Friend_Model = (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg) + 3000);
					fd.Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
					fd.Friend_Name = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
					fd.Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
					FriendsInfo.friendsDataList [AllFriendNub - 1] = fd;
                    Debuger.Log("新增遊戲好友ID " + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_ID + "此人頭像" + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_Model + "被查詢者目前可玩關卡" + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_MaxKun + "此人名字" + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_Name + "此人FBID" + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_FBID);
                    }

                    if (sum == 0)
                    {
                        return;
                    }
                    Debuger.Log("@@@@@@8sum"+sum);
                    NotificationsManager.Instance.PostNotification(this, "showFriendsList");
                    break;
                }
        }
    }
    public static bool isSearchSuccess;
    /// <summary>
    /// Search result: 0 fails and sets besure. 1 replaces friendsSearchData with one entry read as
    /// uint ID, FBID, ushort model plus 3000, ushort level and an online byte, an order unlike the
    /// 15-0 records. It then asks 15-0 kind 2 for the name.
    /// </summary>
    void NetMsg_015_001(TByteArray aMsg)
    {       
        byte conse = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        switch (conse)
        {
            case 0://搜尋失敗
                Debuger.Log("s搜尋此好友ID失敗:");
                isSearchSuccess = false;
                besure = true;
                break;
            case 1://搜尋成功
                Debuger.Log("s搜尋此好友ID成功");
                FriendsInfo.friendsSearchData = new FriendsSearchData[1];
			FriendsInfo.friendsSearchData[0].Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);            
			FriendsInfo.friendsSearchData[0].Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
			FriendsInfo.friendsSearchData[0].Friend_Model = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);				
			FriendsInfo.friendsSearchData[0].Friend_Model += 3000;
			FriendsInfo.friendsSearchData[0].Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
			FriendsInfo.friendsSearchData[0].Friend_OnlineSign = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                Debuger.Log("s搜尋此ID是:" + FriendsInfo.friendsSearchData[0].Friend_ID + "FBID是:" + FriendsInfo.friendsSearchData[0].Friend_FBID + "頭圖是:" + FriendsInfo.friendsSearchData[0].Friend_Model + "所在關卡是:"
                + FriendsInfo.friendsSearchData[0].Friend_MaxKun + "燈號是:" + FriendsInfo.friendsSearchData[0].Friend_OnlineSign);
                MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)2);
			MonoSingleton<TALRIVIASocket>.Inst.Push<uint>((uint)FriendsInfo.friendsSearchData[0].Friend_ID);
                MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 0);
                Debuger.Log("查詢搜尋人物簡易資料 15-0 " + FriendsInfo.friendsSearchData[0].Friend_ID);
                isSearchSuccess = true;
                besure = false;
                break;
        }
    }
    uint addFriendID;
    string addFriend_FBID;    
    void NetMsg_015_002(TByteArray aMsg)
    {
			// C# evaluates arguments left to right, so the wire order is byte, uint, string,
			// ushort model plus 3000, ushort, byte. The 0 and string.Empty are not read from the
			// message.
			FriendsInfo.friendsDataList.Add(new FriendsData((int)MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg),
			                                                0,
			                                                (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg),
			                                                MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg),
			                                                (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg)+3000),
			                                                MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg),
			MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg),
			0,
			string.Empty)
			                               );
		// The byte cast wraps past 255, so a list of 256 gives 0.
		AllFriendNub = (byte)FriendsInfo.friendsDataList.Count;

        Debuger.Log("s新增好友索引" + FriendsInfo.friendsDataList[AllFriendNub-1].Friend_Index + " 新增好友的ID" + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_ID + "好友的FBID:" + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_FBID + "好友的頭像" + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_Model + "好友所在關卡" + FriendsInfo.friendsDataList[AllFriendNub -1].Friend_MaxKun + "上線燈號" + FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_OnlineSign);
        addFriendID = (uint)FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_ID;
        addFriend_FBID = FriendsInfo.friendsDataList[AllFriendNub - 1].Friend_FBID;
        // Asks 15-0 kind 8 for the new friend's details, which its reply writes into this last
        // slot.
        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)8);
        MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(addFriendID);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 0);

        // A friend who is added back is taken off the removed-FBID list. The file is read and
        // deleted, and every other entry is written back one by one.
        if ((readWrite.Instance.LoadFile(Application.persistentDataPath, DontFBID_File)) != null)
        {
            string[] dontFBIDs = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, DontFBID_File).ToArray(typeof(string));
            readWrite.Instance.deleteFile(Application.persistentDataPath, DontFBID_File);
            for (int i = 0; i < dontFBIDs.Length; i++)
            {
                if(dontFBIDs[i]!=addFriend_FBID)
                {
                readWrite.Instance.CreateFile<string>(Application.persistentDataPath, DontFBID_File, dontFBIDs[i]);
                }
                else
                {
                    Debuger.Log("刪除的FBID中,後來又新增進來"+addFriend_FBID);
                }
            }
        }
    }

    
    byte AgreeResult;
    byte agreeResult;
    uint OtherInviteID;
    public static int AddInvitedSuccessNum = 0;
    /// <summary>
    /// Invitation answer: a result byte and the inviter's ID. Only result 0 counts toward
    /// AddInvitedSuccessNum; the others are only logged.
    /// </summary>
    void NetMsg_015_003(TByteArray aMsg)
    {
        AgreeResult = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        Debuger.Log("AgreeResult" + AgreeResult);
        OtherInviteID = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        switch (AgreeResult)
        {
            case 0://加入好友成功
                AddInvitedSuccessNum++;
                Debuger.Log("s邀請成功" + AddInvitedSuccessNum);
                break;
            case 1://邀請無效
                Debuger.Log("無此邀請");
                break;
            case 2://對方人數己達上限
                Debuger.Log("對方人數己滿");
                break;
            case 3://自己人數己達上限
                Debuger.Log("自己人數己滿");
                break;
        }
    }
    int delCount=0;
    int selfDelCount=0;
    byte DeleResult;
    byte DelIndexNum;
    uint DelFriendID;
    public static byte AllFriendNub;
    public static bool SHOW_BUNS_PIC_FLAG;
    List<uint> tempPlayID_True = new List<uint>();
    List<uint> tempPlayID_True_requestPower = new List<uint>();
    List<uint> tempPlayID_True_requestGift = new List<uint>();
    /// <summary>
    /// Friend removal: byte index, uint ID, result byte. Results 0 and 1 remove the friend from
    /// friendsDataList, add its FBID to the removed-FBID file and drop its ID from the three YJoin
    /// files. Result 2 only logs. showFriendsList is posted after the switch.
    /// </summary>
    void NetMsg_015_004(TByteArray aMsg)
    {
        string removedFBID=string.Empty;
        DelIndexNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        DelFriendID = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        DeleResult = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        switch (DeleResult)
        {
            case 0://自己刪除成功
                selfDelCount++;
                // removedFBID takes the FBID of the last match. With no match, an empty string is
                // written to the file.
                for (int i = 0; i < FriendsInfo.friendsDataList.Count; i++)
                {
                 if(FriendsInfo.friendsDataList[i].Friend_ID==DelFriendID)
                 {
                     removedFBID = FriendsInfo.friendsDataList[i].Friend_FBID;
                     FriendsInfo.friendsDataList.RemoveAt(i);
                 }
                }
                // From the fourth self-removal in this component's lifetime, the list is still
                // updated but the files are not. The method then returns before the
                // showFriendsList post.
                if (selfDelCount > 3)
                {
                    return;
                }
                readWrite.Instance.CreateFile<string>(Application.persistentDataPath, DontFBID_File, removedFBID);

                // Each YJoin file is rebuilt. Its entries are parsed with uint.Parse, which throws
                // on anything that is not a number. The first occurrence of the ID is removed, the
                // file deleted and the remaining entries written back.
                if ((readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE)) != null)
                {
                    string[] ary = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE).ToArray(typeof(string));
                    tempPlayID_True.Clear();
                    for (int i = 0; i < ary.Length; i++)
                    {
                        tempPlayID_True.Add(uint.Parse(ary[i]));
                    }
                    tempPlayID_True.Remove(DelFriendID);
                    readWrite.Instance.deleteFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE);
                    for (int i = 0; i < tempPlayID_True.Count; i++)
                    {
                        readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, YJoin.SEND_POWER_FILE, tempPlayID_True[i]);                    
                    }
                }
                if ((readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.RESQUEST_POWER_FILE)) != null)
                {
                    string[] ary = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.RESQUEST_POWER_FILE).ToArray(typeof(string));
                    tempPlayID_True_requestPower.Clear();
                    for (int i = 0; i < ary.Length; i++)
                    {
                        tempPlayID_True_requestPower.Add(uint.Parse(ary[i]));
                    }
                    tempPlayID_True_requestPower.Remove(DelFriendID);
                    readWrite.Instance.deleteFile(Application.persistentDataPath, YJoin.RESQUEST_POWER_FILE);
                    for (int i = 0; i < tempPlayID_True_requestPower.Count; i++)
                    {
                        readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, YJoin.RESQUEST_POWER_FILE, tempPlayID_True_requestPower[i]);
                    }
                }
                if ((readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.RESQUEST_GIFT_FILE)) != null)
                {
                    string[] ary = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.RESQUEST_GIFT_FILE).ToArray(typeof(string));
                    tempPlayID_True_requestGift.Clear();
                    for (int i = 0; i < ary.Length; i++)
                    {
                        tempPlayID_True_requestGift.Add(uint.Parse(ary[i]));
                    }
                    tempPlayID_True_requestGift.Remove(DelFriendID);
                    readWrite.Instance.deleteFile(Application.persistentDataPath, YJoin.RESQUEST_GIFT_FILE);
                    for (int i = 0; i < tempPlayID_True_requestGift.Count; i++)
                    {
                        readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, YJoin.RESQUEST_GIFT_FILE, tempPlayID_True_requestGift[i]);
                    }
                }

                Debuger.Log("自己刪除好友: " + DelFriendID);
                break;
            // Removal by the other side runs the same cleanup without the limit and counts it in
            // delCount.
            case 1://對方刪除自己
                    for (int i = 0; i < FriendsInfo.friendsDataList.Count; i++)
                    {
                        if (FriendsInfo.friendsDataList[i].Friend_ID == DelFriendID)
                        {
                            removedFBID = FriendsInfo.friendsDataList[i].Friend_FBID;
                            FriendsInfo.friendsDataList.RemoveAt(i);
                        }
                    }

                readWrite.Instance.CreateFile<string>(Application.persistentDataPath, DontFBID_File, removedFBID);
                if ((readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE)) != null)
                {
                    string[] ary = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE).ToArray(typeof(string));
                    tempPlayID_True.Clear();
                    for (int i = 0; i < ary.Length; i++)
                    {
                        tempPlayID_True.Add(uint.Parse(ary[i]));
                    }
                    tempPlayID_True.Remove(DelFriendID);
                    readWrite.Instance.deleteFile(Application.persistentDataPath, YJoin.SEND_POWER_FILE);
                    for (int i = 0; i < tempPlayID_True.Count; i++)
                    {
                        readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, YJoin.SEND_POWER_FILE, tempPlayID_True[i]);
                    }
                }
                if ((readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.RESQUEST_POWER_FILE)) != null)
                {
                    string[] ary = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.RESQUEST_POWER_FILE).ToArray(typeof(string));
                    tempPlayID_True_requestPower.Clear();
                    for (int i = 0; i < ary.Length; i++)
                    {
                        tempPlayID_True_requestPower.Add(uint.Parse(ary[i]));
                    }
                    tempPlayID_True_requestPower.Remove(DelFriendID);
                    readWrite.Instance.deleteFile(Application.persistentDataPath, YJoin.RESQUEST_POWER_FILE);
                    for (int i = 0; i < tempPlayID_True_requestPower.Count; i++)
                    {
                        readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, YJoin.RESQUEST_POWER_FILE, tempPlayID_True_requestPower[i]);
                    }
                }
                if ((readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.RESQUEST_GIFT_FILE)) != null)
                {
                    string[] ary = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, YJoin.RESQUEST_GIFT_FILE).ToArray(typeof(string));
                    tempPlayID_True_requestGift.Clear();
                    for (int i = 0; i < ary.Length; i++)
                    {
                        tempPlayID_True_requestGift.Add(uint.Parse(ary[i]));
                    }
                    tempPlayID_True_requestGift.Remove(DelFriendID);
                    readWrite.Instance.deleteFile(Application.persistentDataPath, YJoin.RESQUEST_GIFT_FILE);
                    for (int i = 0; i < tempPlayID_True_requestGift.Count; i++)
                    {
                        readWrite.Instance.CreateFile<uint>(Application.persistentDataPath, YJoin.RESQUEST_GIFT_FILE, tempPlayID_True_requestGift[i]);
                    }
                }

                Debuger.Log("對方好友刪除自己:");
                delCount++;
                break;
            case 2://今日刪除己達上限
                Debuger.Log("今日刪除己達上限");
                break;
        }
        NotificationsManager.Instance.PostNotification(this, "showFriendsList");              
        Debuger.Log("刪除好友索引值:" + DelIndexNum + "刪除好友的ID:" + DelFriendID);
    }
    /// <summary>
    /// Full friend list: a byte count, then for each friend the constructor arguments read left to
    /// right (byte, uint, string, ushort model plus 3000, ushort, byte, byte). The list is replaced
    /// and every ID is sent in one 15-0 kind 1 request. The FB or QQ filter then runs before
    /// isResponse1505 is set.
    /// </summary>
    void NetMsg_015_005(TByteArray aMsg)
    {
        AllFriendNub = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);        
        FriendsInfo.friendsDataList = new List<FriendsData>();
        Debuger.Log("s目前好友有" + AllFriendNub + "位");
        DebugManager.Inst.AddDebug("s15-5目前好友有" + AllFriendNub + "位");
        for (int i = 0; i < AllFriendNub; i++)
        {		
			FriendsInfo.friendsDataList.Add(new FriendsData((int)MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg),
			                                                0,
			                                                (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg),
			                                                MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg),
			                                                (ushort)(MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg)+3000),
			                                                MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg),
			                                MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg),
			MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg),
			string.Empty)
			                               );
			Debuger.Log("s好友索引號:" + FriendsInfo.friendsDataList[i].Friend_Index + " 好友ID:" + FriendsInfo.friendsDataList[i].Friend_ID +"好友FBID:"+FriendsInfo.friendsDataList[i].Friend_FBID+ "好友頭像" + FriendsInfo.friendsDataList[i].Friend_Model + "好友所在關卡" + FriendsInfo.friendsDataList[i].Friend_MaxKun + "好友燈號:" + FriendsInfo.friendsDataList[i].Friend_OnlineSign+"今天己打招呼:"+FriendsInfo.friendsDataList[i].Friend_TodayHasGreet);
		}

        Debuger.Log("自動查詢遊戲好友簡易資料 15-0 ");
        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)1);
        for (int i = 0; i < AllFriendNub; i++)
        {
            MonoSingleton<TALRIVIASocket>.Inst.Push<uint>((uint)FriendsInfo.friendsDataList[i].Friend_ID);                   
        }

        

        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 0);
        if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)//FB  
        {
            NotificationsManager.Instance.PostNotification(this, "filterFBID");
        }
        if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type || isBindingSuccess == (int)PLATFORM_BIND_STATUS.PLATFORM_BIND_STATUS_SUCCESS)
        {
            // While MyQQData.current is null, the QQ filter is skipped and only a log line is
            // written.
            if (MyQQData.current == null)
            {
                Debuger.Log("current null*****");
            }
            else
                MyQQData.current.filterQQID();                            
        }
        isResponse1505 = true;
    }
    public static byte promoteFriendNum = 0;
    public static byte inviteFriendNum;
    /// <summary>
    /// Recommended friends: the array takes the server's count, but at most 3 records are read and
    /// requested. A count of 5 gives 5 slots, 3 of them filled, with promoteFriendNum 3 and the
    /// last two records unread. Each record is uint ID, FBID, ushort model plus 3000, ushort level
    /// and an online byte.
    /// </summary>
    void NetMsg_015_006(TByteArray aMsg)
    {                              
        promoteFriendNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        FriendsInfo.friendsPromoteData = new FriendsPromoteData[promoteFriendNum];
        Debuger.Log("s推薦好友人數是:" + promoteFriendNum + "人");
        if (promoteFriendNum >= 3)
        {
            promoteFriendNum = 3;
        }
        for (int i = 0; i < promoteFriendNum; i++)
        {                        
            FriendsInfo.friendsPromoteData[i].Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
            FriendsInfo.friendsPromoteData[i].Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
            FriendsInfo.friendsPromoteData[i].Friend_Model = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
            FriendsInfo.friendsPromoteData[i].Friend_Model += 3000;
            FriendsInfo.friendsPromoteData[i].Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
            FriendsInfo.friendsPromoteData[i].Friend_OnlineSign = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);

            Debuger.Log("推薦好友ID:" + FriendsInfo.friendsPromoteData[i].Friend_ID + "推薦好友FBID:" + FriendsInfo.friendsPromoteData[i].Friend_FBID + "推薦好友頭像" + FriendsInfo.friendsPromoteData[i].Friend_Model + "推薦好友所在關卡" + FriendsInfo.friendsPromoteData[i].Friend_MaxKun + "推薦好友燈號:" + FriendsInfo.friendsPromoteData[i].Friend_OnlineSign);

        }

        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)3);
        for (int i = 0; i < promoteFriendNum; i++)
        {

            MonoSingleton<TALRIVIASocket>.Inst.Push<uint>((uint)FriendsInfo.friendsPromoteData[i].Friend_ID);
            Debuger.Log("查詢推薦人物簡易資料 15-0 " + FriendsInfo.friendsPromoteData[i].Friend_ID);
        }
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 0);
    }


    public static int oldInvitedFriendNum = 0;
    public static int oldDelInvitedFriendNum = 0;
    public static int NeedCountmessageNum=0;
    public static bool isPass1508=false;
    /// <summary>
    /// Invitations: a byte count followed by records laid out like 15-6's. 15-0 kind 4 is sent even
    /// for a count of 0, then carrying only the kind byte. oldInviteFriNum is saved only for a
    /// nonzero count.
    /// </summary>
    void NetMsg_015_008(TByteArray aMsg)
    {
        // GetInt's default is the current static value, so a missing key leaves
        // oldInvitedFriendNum unchanged.
        oldInvitedFriendNum = PlayerPrefs.GetInt("oldInviteFriNum", oldInvitedFriendNum);
        oldDelInvitedFriendNum = PlayerPrefs.GetInt("oldDelInvitedFriendNum", oldDelInvitedFriendNum);
        Debuger.Log("取出舊的s15-8人數是:" + oldInvitedFriendNum + " " + oldDelInvitedFriendNum);

        inviteFriendNum = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        Debuger.Log("邀請人數: " + inviteFriendNum);
        FriendsInfo.friendsInviteData = new FriendsInviteData[inviteFriendNum];
        for (int i = 0; i < inviteFriendNum; i++)
        {          
            FriendsInfo.friendsInviteData[i].Friend_ID = (int)MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
            FriendsInfo.friendsInviteData[i].Friend_FBID = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
            FriendsInfo.friendsInviteData[i].Friend_Model = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
            FriendsInfo.friendsInviteData[i].Friend_Model += 3000;
            FriendsInfo.friendsInviteData[i].Friend_MaxKun = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
            FriendsInfo.friendsInviteData[i].Friend_OnlineSign = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);

            Debuger.Log("s邀請好友ID:" + FriendsInfo.friendsInviteData[i].Friend_ID + "邀請好友FBID:" + FriendsInfo.friendsInviteData[i].Friend_FBID + "邀請好友頭像" + FriendsInfo.friendsInviteData[i].Friend_Model + "邀請好友所在關卡" + FriendsInfo.friendsInviteData[i].Friend_MaxKun + "邀請好友燈號:" + FriendsInfo.friendsInviteData[i].Friend_OnlineSign);
        }

        MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)4);
        for (int i = 0; i < inviteFriendNum; i++)
        {
            MonoSingleton<TALRIVIASocket>.Inst.Push<uint>((uint)FriendsInfo.friendsInviteData[i].Friend_ID);
            Debuger.Log("查詢邀請人物簡易資料 15-0 " + FriendsInfo.friendsInviteData[i].Friend_ID);
        }
      
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 0);

        if (inviteFriendNum > 0)
        {
            PlayerPrefs.SetInt("oldInviteFriNum", (int)inviteFriendNum);
            Debuger.Log("儲存的s15-8人數是:" + inviteFriendNum);
        }
        isPass1508 = true;


    }

    public static bool isSuccessTakeMessage=false;
    public static byte messageResult;
    public static ushort messageNum;
    public static ushort[] messageIndex;
    public static uint[] messageSN;
    public static uint[] messageID;
    public static ushort[] TitleID;
    public static byte[] rewardKind;
    public static uint[] propsID;
    public static uint[] rewardnumber;
    public static byte[] month;
    public static byte[] date;
    byte[] year;
    public static int[] WesternYear;
    public static bool CALL_MAIL;
    public bool FristStoreFlag;
    public static Dictionary<uint, ushort> MJidx_Dict = new Dictionary<uint, ushort>();
    public static Dictionary<uint, uint> MJSN_Dict = new Dictionary<uint, uint>();
    /// <summary>
    /// Mail list: a ushort count, then for each message ushort index, uint serial, uint sender ID,
    /// ushort title, byte reward kind, uint item ID, uint amount, and year, month and day bytes.
    /// Sender 0 marks a system award, which goes to FunMacro.AwardToMail. Other senders fill the
    /// parallel lists of GET_FRIEND_ID_DATA.
    /// </summary>
    void NetMsg_015_010(TByteArray aMsg)
    {     
        DebugManager.Inst.AddDebug("s15-10");
        NeedCountmessageNum = 0;
        Debuger.Log("CALL_MAIL : " + CALL_MAIL);
        ValueSetting.GET_FRIEND_ID_DATA = new GetFriendId();
        messageNum = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        Debuger.Log("server回傳好友訊息筆數" + messageNum);

        
        messageIndex = new ushort[messageNum];
        messageSN = new uint[messageNum];
        messageID = new uint[messageNum];
        TitleID = new ushort[messageNum];
        rewardKind = new byte[messageNum];
        propsID = new uint[messageNum];
        rewardnumber = new uint[messageNum];

        year = new byte[messageNum];
        month = new byte[messageNum];
        date = new byte[messageNum];
        WesternYear=new int[messageNum];
        for (int i = 0; i < messageNum; i++)
        {
            
            messageIndex[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
            messageSN[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
            messageID[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
            TitleID[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
            rewardKind[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
            propsID[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
            rewardnumber[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);

            year[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
            month[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
            date[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
            Debuger.Log(year[i]+"年"+month[i]+"月"+date[i]+"日");
            // The year byte counts from 2000, so 14 gives 2014. sendDate below keeps the short
            // form, as in "14/8/15".
            WesternYear[i] = year[i]+2000;
            Debuger.Log("idx:" + messageIndex[i] + " SN: " + messageSN[i] + " 玩家ID: " + messageID[i] + "訊息標題ID:" + TitleID[i] + " Kind: " + rewardKind[i] + " 貨幣道具ID: " + propsID[i] + " 參數: " + rewardnumber[i] + " 年:" + WesternYear[i] + "月:" + month[i] + "日" + date[i]);

            if (messageID[i] > 0)
            {
                NeedCountmessageNum++;
            }
            // The dictionaries are cleared only when a first message exists, so an empty list
            // leaves the previous entries in place. The keys are sender IDs, so of several
            // messages from one sender the last one wins, and all system messages share key 0.
            if (i == 0)
            {
                MJidx_Dict.Clear();
                MJSN_Dict.Clear();
            }
            MJidx_Dict[messageID[i]] = messageIndex[i];
            MJSN_Dict[messageID[i]] = messageSN[i];
            if (Convert.ToInt32(messageID[i]) == 0)//判断服务器是不是为0表示系统给的奖励
            {

                FunMacro.AwardToMail(Convert.ToInt32(rewardKind[i]), Convert.ToInt32(propsID[i]), Convert.ToInt32(rewardnumber[i]), TitleID[i].ToString());
                // The GET_MAIL_AWARD_DATA lists are appended to and not reset here, unlike
                // GET_FRIEND_ID_DATA, which was replaced at the start.
                ValueSetting.GET_MAIL_AWARD_DATA.idx.Add(Convert.ToInt32(messageIndex[i]));
                ValueSetting.GET_MAIL_AWARD_DATA.sn.Add(Convert.ToInt32(messageSN[i]));
            }
            else//服务器id为玩家
            {
                ValueSetting.GET_FRIEND_ID_DATA.idx.Add(Convert.ToInt32(messageIndex[i]));
                ValueSetting.GET_FRIEND_ID_DATA.sn.Add(Convert.ToInt32(messageSN[i]));
                ValueSetting.GET_FRIEND_ID_DATA.userId.Add(messageID[i]);
                // For mail from a player, the item ID field is kept as messageId and the amount as
                // mapNo.
                ValueSetting.GET_FRIEND_ID_DATA.messageId.Add(propsID[i]);
                ValueSetting.GET_FRIEND_ID_DATA.sendDate.Add(year[i] + "/" + month[i] + "/" + date[i]);
                ValueSetting.GET_FRIEND_ID_DATA.mapNo.Add(Convert.ToInt32(rewardnumber[i]));
            }

        }
        FriendsInfo.friendsMessageData = new FriendsMessageData[messageNum];
        // With at least one message, 15-0 kind 6 is sent with the player sender IDs. If every
        // message was system mail, only the kind byte is sent.
        if (messageNum > 0)
        {
            MonoSingleton<TALRIVIASocket>.Inst.Push<byte>((byte)6);
            for (int i = 0; i < ValueSetting.GET_FRIEND_ID_DATA.userId.Count; i++)
            {
                MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(ValueSetting.GET_FRIEND_ID_DATA.userId[i]);
                Debuger.Log("查詢領取物品人ID 資料 15-0 " + ValueSetting.GET_FRIEND_ID_DATA.userId[i]);                
            }
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 0);
        }

        ValueSetting.REMOVE_NUMBER = new List<int>();
        Debuger.Log("需要計算有玩家ID的個數是:" + NeedCountmessageNum);


        // A pending CALL_MAIL is turned into UPDATE_MAIL_FLAG once the list is in place.
        if (true == CALL_MAIL)
        {
            Debuger.Log("CALL_MAIL : " + CALL_MAIL);
            CALL_MAIL = false;
            UPDATE_MAIL_FLAG = true;
        }
    }

    public static bool UPDATE_MAIL_FLAG;
    public static bool CRECIVE_MAIL_FLAG;
    public static int GET_MAIL_OBJECT_STATE = 0;
    /// <summary>
    /// Mail claim result: GET_MAIL_OBJECT_STATE is 1 only for result 1 and 2 otherwise, and
    /// CRECIVE_MAIL_FLAG is cleared for every result. An unknown result leaves isSuccessTakeMessage
    /// as it was.
    /// </summary>
    void NetMsg_015_011(TByteArray aMsg)
    { 
        DebugManager.Inst.AddDebug("s15-11");
        messageResult = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        GET_MAIL_OBJECT_STATE = 2;
        switch (messageResult)
        {
            case 0://领取失败
                Debuger.Log("s領取失敗");
                isSuccessTakeMessage = false;
                DebugManager.Inst.AddDebug("s領取失敗");
                break;
            case 1://领取成功
                Debuger.Log("s領取成功");
                DebugManager.Inst.AddDebug("s領取成功");
                isSuccessTakeMessage = true;
                GET_MAIL_OBJECT_STATE = 1;
                break;
            case 2:
                Debuger.Log("s領取失敗(身上空間不足)");
                DebugManager.Inst.AddDebug("s領取失敗(身上空間不足)");
                isSuccessTakeMessage = false;
                break;
            case 3:
                Debuger.Log("s今日領取己達上限");
                DebugManager.Inst.AddDebug("s今日領取己達上限");
                isSuccessTakeMessage = false;
                break;
        }
        CRECIVE_MAIL_FLAG = false;
    }

    void NetMsg_015_013(TByteArray aMsg)
    {
        ushort strmessageIndex = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        uint strmessageSN=MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        Debuger.Log("s刪除的idx:" + strmessageIndex + "刪除的SN:" + strmessageSN);
    }
    public static ushort pauseInvitedFriendNum;
    public static string[] pauseInvitedFriend_FBID;
    byte[] remainDay;
    public static List<string> hadInvitedList = new List<string>();
    /// <summary>
    /// A ushort count, then for each entry an FBID and a remaining-days byte. hadInvitedList is
    /// rebuilt from scratch, and finish1522 is set afterwards.
    /// </summary>
    void NetMsg_015_022(TByteArray aMsg)
    {
        pauseInvitedFriendNum = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg);
        pauseInvitedFriend_FBID = new string[pauseInvitedFriendNum];
        remainDay = new byte[pauseInvitedFriendNum];
        hadInvitedList.Clear();
		for (int i = 0; i < pauseInvitedFriendNum; i++)
        {
            pauseInvitedFriend_FBID[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
            remainDay[i] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);

            Debuger.Log("s不可邀請的人數:" + pauseInvitedFriendNum + " 不可邀請的FB好友FBID:" + pauseInvitedFriend_FBID[i] + " 剩餘天數:" + remainDay[i]);
            hadInvitedList.Add(pauseInvitedFriend_FBID[i]);
        }

        finish1522 = true;
    }


    public static string[] reInvitedFri_FBID;
    public static byte[] myRes;
    public static ushort[] reInvitedIndex;
    int tempInt;
    int sumInvited;
    /// <summary>
    /// Invitation results for showFriends' list. The arrays are reallocated to showFriends.num, but
    /// reading starts at tempInt, which is kept from the previous call. For example, num 5 reads
    /// entries 0 to 4 and leaves tempInt at 5; a later num 8 reads only 5 to 7, and slots below
    /// tempInt stay at their defaults. Each entry is an FBID and a result byte, plus a ushort index
    /// only for result 1.
    /// </summary>
    void NetMsg_015_023(TByteArray aMsg)
    {
		int i=0;
        sumInvited = PlayerPrefs.GetInt("SumInvited");
        reInvitedFri_FBID = new string[showFriends.num];
        myRes = new byte[showFriends.num];
        canSucessInvited = new bool[showFriends.num];
        reInvitedIndex = new ushort[showFriends.num];
        for (int j = tempInt; j < showFriends.num; j++)
        {
            reInvitedFri_FBID[j] = MonoSingleton<TALRIVIASocket>.Inst.Get<string>(ref aMsg);
            Debuger.Log("s邀請玩此APP的ID: " + reInvitedFri_FBID[j]);
            myRes[j] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);


            switch (myRes[j])
            {
                case 0:
                    Debuger.Log("s發出邀請失敗");
                    break;
                case 1:
						reInvitedIndex [j] = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort> (ref aMsg);
                    canSucessInvited[j] = true;
                    tempInt++;
                    i++;
                    // Each success adds one to FunMacro.user.diamond and one to the count i that
                    // is added to SumInvited.
                    FunMacro.user.diamond++;
                    Debuger.Log("s發出邀請成功,它的Index是:" + reInvitedIndex[j] + " 目前巴豆幣數: " + FunMacro.user.diamond);
                    break;
                case 2:
                        
                        canSucessInvited[j] = false;
                        MessageBox.CreateMessageBox((int)MessageBox.Keys.NOT_TODAY, null);
                        Debuger.Log("s發出邀請失敗,己達今日邀請上限");
                    break;
                case 3:
                     
                        canSucessInvited[j] = false;
                        Debuger.Log("s發出邀請失敗,此人" + reInvitedFri_FBID[j] + "需隔7日才能再度邀請");
                    break;

            }



        }
        tempInt = showFriends.num;
        // SumInvited starts from 2-3's totalFriNum, so 3 successes on a stored 10 save 13.
        sumInvited += i;
        PlayerPrefs.SetInt("SumInvited", sumInvited);
        Debuger.Log("目前總邀請人數: " + PlayerPrefs.GetInt("SumInvited"));
        finish1523 = true;
    }
    public static bool[] canSucessInvited;
    public static bool finish1522 = false;
    public static bool finish1523 = false;
    public static byte getNums;
    byte getRewardKind;
    uint getPropsID;
    public static uint getRewardnumber;

    /// <summary>
    /// Reward summary: byte count, byte kind, uint item ID and uint amount, stored as they arrive.
    /// </summary>
    void NetMsg_015_024(TByteArray aMsg)
    {
        getNums = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        getRewardKind = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        getPropsID = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        getRewardnumber = MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg);
        Debuger.Log("s人數:" + getNums + " 貨幣道具種類:" + getRewardKind + " 貨幣道具ID:" + getPropsID + " 奬勵巴豆幣數量:" + getRewardnumber);
    }

    public static int TodayYear;
    public static int TodayMonth;
    public static int TodayDay;
    public static int TodayHour;
    public static int TodayMinute;
    public static int TodaySec;
    string LoginBitString;
    int Timing = 0;
    int ActionTiming = 0;
    public string GetPowerId;

    public static string Act_Id_C;
    public string Act_Id_S;
    int StartDay;
    int Index;
    int D = 0;
    int d_s = 0;

    /// <summary>
    /// Activity state: RECEIVE_FLAG and a RECEIVE_STATE of 1 are set first for every info value.
    /// Info 3 carries one byte, info 4 four bytes, and any other value 16 uints.
    /// </summary>
    void NetMsg_016_000(TByteArray aMsg)
    {
        RECEIVE_FLAG = true;
        RECEIVE_STATE = 1;
        Debuger.Log("NetMsg_016_000------------------------");
        byte info = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        Debuger.Log(info);
        switch (info)
        {
            case 3:
                GetPowerId = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg).ToString();
                Debuger.Log("GetPowerId = " + GetPowerId);
                // A byte of 0 clears nothing. Otherwise, Type 3 entries whose ActionField matches
                // as text get Receive and ActionNumber set to 0.
                if (GetPowerId != "0")
                {
                    for (int i = 0; i < ReadData.actiondataarray.Length; i++)
                    {
                        if (ReadData.actiondataarray[i].Type != 4 && ReadData.actiondataarray[i].Type == 3 && ReadData.actiondataarray[i].ActionField.ToString() == GetPowerId)
                        {

                            ReadData.actiondataarray[i].Receive = 0;
                            ReadData.actiondataarray[i].ActionNumber = 0;
                        }
                    }
                }
                break;
            case 4:
                byte[] nowLogin = new byte[4];
                nowLogin[0] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                Debuger.Log("0: " + nowLogin[0]);
                nowLogin[1] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                Debuger.Log("1 :" + nowLogin[1]);
                nowLogin[2] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                Debuger.Log("2 : " + nowLogin[2]);
                nowLogin[3] = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
                Debuger.Log("3 : " + nowLogin[3]);
                // The four bytes become a bit string through ByteToBit. The reversed character
                // array stays local, and D takes the award count.
                LoginBitString = FunctionExtension.ByteToBit(nowLogin, 8);
                Debuger.Log("LoginBitString = " + LoginBitString);
                char[] charArray = LoginBitString.ToCharArray();
                Debuger.Log(charArray.Length);
                Array.Reverse(charArray);
                D = ReadData.loginaward.Award.Count;
                Debuger.Log("D = " + D);
                break;
            default:
                // An entry is cleared when its ActionNo equals Complete[ActionField - 1]. Because
                // entries of Type 3 or 4 are skipped first, only the other types need an
                // ActionField from 1 to 16, or the index throws.
                int[] Complete = new int[16];
                for (int i = 0; i < Complete.Length; i++)
                {
                    Complete[i] = Convert.ToInt32(MonoSingleton<TALRIVIASocket>.Inst.Get<uint>(ref aMsg));
                }
                for (int i = 0; i < ReadData.actiondataarray.Length; i++)
                {
                    if ((ReadData.actiondataarray[i].Type != 4) && (ReadData.actiondataarray[i].Type != 3) && ReadData.actiondataarray[i].ActionNo == Convert.ToInt32(Complete[ReadData.actiondataarray[i].ActionField - 1].ToString()))
                    {
                        ReadData.actiondataarray[i].Receive = 0;
                        ReadData.actiondataarray[i].ActionNumber = 0;
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Claim result: an info byte, then a ushort activity Id kept as text, and RECEIVE_STATE takes
    /// the info value. It uses the list proxies cached at login.
    /// </summary>
    void NetMsg_016_001(TByteArray aMsg)
    { 
        RECEIVE_FLAG = true;
        byte info = MonoSingleton<TALRIVIASocket>.Inst.Get<byte>(ref aMsg);
        Act_Id_S = MonoSingleton<TALRIVIASocket>.Inst.Get<ushort>(ref aMsg).ToString();
        Debuger.Log("info : " + info);
        Debuger.Log("Act_Id_S : " + Act_Id_S);
        RECEIVE_STATE = Convert.ToInt32(info.ToString());
        int actionTiming = 0;
        switch (info)
        {
            case 0://读取成功

                break;
            case 1://领取成功
                // When Act_Id_C, which this class never sets, equals the received Id, CheckReceive
                // gets 1 at the day offset from the award start. For example, a start of
                // 2014-08-10 and a thisDate of 2014-08-15 give index 5.
                if (Act_Id_C == Act_Id_S)
                {
                    DateTime thisday = new DateTime(2000 + ReadData.loginaward.Year, ReadData.loginaward.Month, ReadData.loginaward.Day);
                    TimeSpan ts1 = thisDate.Subtract(thisday);
                    for (int i = 0; i < loginAwardLists.Length; i++)
                    {
                        if (loginAwardLists[i].referenceName == "CheckReceive")
                        {
                            loginAwardLists[i].arrayList[ts1.Days] = 1;
                        }
                    }
                }
                else
                {
                    // actionTiming counts the entries that are not Type 4, up to and including the
                    // match, so actionTiming - 1 is the match's position among them. For example,
                    // types 1, 4, 2 with the third matching give index 1. Setting i to Length ends
                    // the scan.
                    for (int i = 0; i < ReadData.actiondataarray.Length; i++)
                    {
                        if (ReadData.actiondataarray[i].Type != 4)
                        {
                            actionTiming++;
                            if (Act_Id_S == ReadData.actiondataarray[i].ActId.ToString())
                            {
                                for (int j = 0; j < actionLists.Length; j++)
                                {
                                    if (actionLists[j].referenceName == "ReceiveOut")
                                    {
                                        actionLists[j].arrayList[actionTiming - 1] = 0;
                                    }
                                    if (actionLists[j].referenceName == "PlayNub")
                                    {
                                        actionLists[j].arrayList[actionTiming - 1] = 0;
                                    }
                                }
                                i = ReadData.actiondataarray.Length;
                            }
                        }
                    }

                }
                break;
            case 2://返回true表示领取了
                // Uses the same search, but clears only the first OffOn list it finds.
                for (int i = 0; i < ReadData.actiondataarray.Length; i++)
                {
                    if (ReadData.actiondataarray[i].Type != 4)
                    {
                        actionTiming++;
                        if (Act_Id_S == ReadData.actiondataarray[i].ActId.ToString())
                        {
                            for (int j = 0; j < actionLists.Length; j++)
                            {
                                if (actionLists[j].referenceName == "OffOn")
                                {
                                    actionLists[j].arrayList[actionTiming - 1] = 0;
                                    j = actionLists.Length;
                                }
                            }
                            i = ReadData.actiondataarray.Length;
                        }
                    }
                }
                break;
            case 3://行动力奖励已经领取了
                // Clears ReceiveOut and PlayNub the same way as the non-login branch of info 1.
                for (int i = 0; i < ReadData.actiondataarray.Length; i++)
                {
                    if (ReadData.actiondataarray[i].Type != 4)
                    {
                        actionTiming++;
                        if (Act_Id_S == ReadData.actiondataarray[i].ActId.ToString())
                        {
                            for (int j = 0; j < actionLists.Length; j++)
                            {
                                if (actionLists[j].referenceName == "ReceiveOut")
                                {
                                    actionLists[j].arrayList[actionTiming - 1] = 0;
                                }
                                if (actionLists[j].referenceName == "PlayNub")
                                {
                                    actionLists[j].arrayList[actionTiming - 1] = 0;
                                }
                            }
                            i = ReadData.actiondataarray.Length;
                        }
                    }
                }
                break;
        }
    }

}
