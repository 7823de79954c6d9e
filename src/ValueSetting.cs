/*
 * Holds app-wide state in static fields: flags that other code reads and sets during loading and
 * login, shared scene object references, data objects created when the class is first used, and
 * fixed resource and file names. The class has three kinds of method. ProductID builds the list of
 * store product ids from ReadData.moneychangearray. GetIABKey and GetCheckStoreUrl return fixed
 * strings. GetGoogleAnalyticsData reads an XML text asset from Resources into a Hashtable keyed by
 * the PROPERTY_ID, APP_NAME, BUNDLE_ID, APP_VERSION and APP_LANGUAGE strings.
 */
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public static class ValueSetting {
    /// <summary>
    /// POWER_INPUT_TYPE holds one of these values and starts at Normal.
    /// </summary>
    public enum SEND_POWER_TYPE {
        Normal,
        Message,
    }


    public static int MESSAGE_INDEX = 0;
    public static int LOGIN_QQ_FLAG = 0;
    /// <summary>
    /// Nothing in this class initializes it, so it stays null until some other code assigns it.
    /// </summary>
    public static System.Collections.ArrayList RESEND_CASH_DATA;    
    /// <summary>
    /// Both are rebuilt on every ProductID call, and sk keeps the array returned by the most recent
    /// call.
    /// </summary>
    static List<string> skus;
    static string[] sk;
    public static string COST_NUMBER;
    public static string[] CN_STORE_LIST_ARRAY;
    public static string[] CN_ITEM_LIST_ARRAY;
    public static string QQ_FRIEND_JSON;


	public static int StartLevelMap = 0;
	public static int StarExchangeItemId = 0;
	public static int ExchangeMoney = 0;
	public static SEND_POWER_TYPE POWER_INPUT_TYPE = SEND_POWER_TYPE.Normal;
	public static int part = 0;

	public static GameObject BAG;
	public static GameObject A_BAG;
	public static GameObject B_BAG;
	public static GameObject C_BAG;
	public static GameObject F_BAG;
	public static GameObject G_BAG;
	public static GameObject H_BAG;
	public static GameObject I_Bag;
	public static GameObject J_Bag;
	public static GameObject K_Bag;
	public static GameObject UT_Bag;

	public static GameObject ROLE_TABLE;
	public static GameObject UI_VERSION;

	public static GameObject E_SERVER;

	public static GameObject mTw;
	public static GameObject mCt;
	public static GameObject mJp;
	public static GameObject mEn;
	public static GameObject CheckBoxMsg;

	/// <summary>
	/// These objects are created once, when the class is first touched, and are then shared by
	/// every reader.
	/// </summary>
	public static EveryDayTaskData EVERY_DAY_TASK_DATA = new EveryDayTaskData();
	public static ContinuousAwardData CONTINOUS_AWARD_DATA = new ContinuousAwardData();
	public static GetRole GET_ROLED_DATA = new GetRole();

	public static GetBox GET_BOX_DATA = new GetBox();
	public static GetBoxAward GET_BOX_AWARD_DATA = new GetBoxAward();
	public static GetMailAward GET_MAIL_AWARD_DATA = new GetMailAward();
	public static GetFriendId GET_FRIEND_ID_DATA = new GetFriendId();
	public static ShowAchievementsData SHOW_ACH_DATA = new ShowAchievementsData();

	public static MyQQLoginData MyQQ = new MyQQLoginData();


	public static bool IS_EVERYPLAY = false;
	public static bool IS_UPDATETIME = false;

	public static bool IS_LOADING_DATA = true;
	public static bool RUN_LOCAL_RANK = false;
	public static bool SET_LOCAL_BUNS01 = false;
	public static bool SET_LOCAL_BUNS02 = false;

	public static int PUMP_NO = 0;
	public static bool SERVER_TO_LOCAL = false;
	public static readonly string CASH_RECORD = "CashRecord.txt";
	public static readonly string CASH_RESEND = "CashResend.txt";
	public static List<int> REMOVE_NUMBER = new List<int>();

	public static string TD_ORDER;
	public static readonly string PathURL = "http://patch.example/bado/file/";
	public static readonly string VERSION_FILE = "Android/VERSION/VERSION.unity3d";
	public static readonly string BYTE_FILE = "Android/BYTE/BYTE.unity3d";
	public static readonly string XML_FILE = "Android/XML/XML.unity3d";
	public static readonly string SERVER_IP_FILE = "Android/SERVERIP/SERVERIP.unity3d";
	public static string XML_MSG_FILE_NAME;

	public static WWW BUNDLE_SERVERIP;
	public static WWW BUNDLE_BYTE;
	public static WWW BUNDLE_XML;
	public static WWW BUNDLE_LOGIN;
	public static WWW BUNDLE_VERSION;

	public static List<string> title = new List<string>();
	public static List<int> number = new List<int>();
	public static List<string> img = new List<string>();
	public static List<string> text = new List<string>();


	public static bool PUMP = false;
	public static bool LOAD_LOCAL = false;
	public static float WAIT_SERVER_OPEN_BOX_AWARD = 10;

	/// <summary>
	/// A Resources path given without a file extension, which is the form Resources.Load expects;
	/// GetGoogleAnalyticsData loads it.
	/// </summary>
	public static readonly string mFilePath = "file/xml/TW/GoogleAnalytics_TW";
	/// <summary>
	/// These five strings are the keys of the Hashtable that GetGoogleAnalyticsData returns.
	/// </summary>
	public static readonly string PROPERTY_ID = "propertyID";
	public static readonly string BUNDLE_ID = "bundleID";
	public static readonly string APP_NAME = "appName";
	public static readonly string APP_VERSION = "appVersion";
	public static readonly string APP_LANGUAGE = "appLanguage";

	public static readonly string INMOBI_APPID = string.Empty;
	public static readonly string ENABLE_LOGGING_ANDROID = "enable_logging";

	public static readonly string TOPJOY_APPID = string.Empty;
	public static readonly string TOPJOY_SCERETKEY = string.Empty;
            
	public static readonly string STORE_KEY = "YOUR_STORE_KEY";

	public static readonly string SHOP_FILE_NAME = "Shop1";
	public static readonly string ROLE_FILE_NAME = "PlayerPro_C";
	public static readonly string TASK_FILE_NAME = "BDailyTasks_C";
	public static readonly string ROLE_UP_PRICE_FILE_NAME = "BUpLvPrice";
	public static readonly string SYSTEM_MESSAGE_FILE_NAME = "MailboxStr_C";
	public static readonly string SYSTEM_MESSAGE_CN_FILE_NAME = "SysText";
	public static readonly string LOGIN_PLATFORM_FILE_NAME = "Login_Platform";
	public static readonly string ACTION_FILE_NAME = "Actions_C";
	public static readonly string ACTION_INFO_FILE_NAME = "ActionsInfo";
	public static readonly string ACTION_INFO_CN_FILE_NAME = "ACTION_INFO_CN";
	public static readonly string QUIT_ROLE_FILE_NAME = "BRate";
	public static readonly string INFO = "Info";
	public static readonly string LOGIN_AWARD_FILE_NAME = "LoginAward";
	public static readonly string MONEY_CONFIG_FILE_NAME = "Money";
	public static readonly string UI01_TEXT_FILE_NAME = "U1";
	public static readonly string UI02_TEXT_FILE_NAME = "U2";
	public static readonly string UI03_TEXT_FILE_NAME = "U3";
	public static readonly string UI04_TEXT_FILE_NAME = "U4";
	public static readonly string UI06_TEXT_FILE_NAME = "U6";
	public static readonly string UI_TEAM_TEXT_FILE_NAME = "U_Tem";
	public static readonly string UIT_TEXT_FILE_NAME = "UT";
	public static readonly string CN_UI01_TEXT_FILE_NAME = "U1_CN";
	public static readonly string CN_UI02_TEXT_FILE_NAME = "U2_CN";
	public static readonly string CN_UI03_TEXT_FILE_NAME = "U3_CN";
	public static readonly string CN_UI04_TEXT_FILE_NAME = "U4_CN";
	public static readonly string CN_UI06_TEXT_FILE_NAME = "U6_CN";
	public static readonly string CN_UT_TEXT_FILE_NAME = "UT_CN";
	public static readonly string CN_UTEAM_TEXT_FILE_NAME = "UTeam_CN";
	public static readonly string CN_STORE_ITEM_LIST = "StoreItemName_CN";
	public static readonly string CN_ITEM_LIST = "Item_CN";
	/// <summary>
	/// Loading-stage switches: RUN_ReadData_Flag and SET_UIData_Flag start true, and every other
	/// switch in this group starts false.
	/// </summary>
	public static bool RUN_ReadData_Flag = true;
	public static bool SET_UIData_Flag = true;
	public static bool SET_RoleData_Flag = false;
	public static bool SET_LoginPlatform_Flag = false;
	public static bool SET_ModelPrice_Flag = false;
	public static bool SET_RoleModelAndRank_Flag = false;
	public static bool SET_RicePrice_Flag = false;
	public static bool SET_MoneyConfig_Flag = false;
	public static bool UPDATE_MoneyConfig_Flag = false;
	public static bool SET_ITEMPRICE_Flag = false;

	public static bool CHECK_VERSION = false;
	public static bool LOCAL_GAME_FLAG = false;
	public static bool CREATE_INFO_FLAG = false;
	public static bool mSetEveryDayDataFlag = false;
	public static int MoneyConfig_INDEX = 0;
	public static int C4_4Index = 0;



	/// <summary>
	/// ReadData.moneychangearray must already be filled. Order is kept, and any entry whose ItemId
	/// is "none", or whose No is 4999, is skipped. For example, entries with ItemId "a", "none" and
	/// "b" (where the "b" entry has No 4999) give just ["a"].
	/// </summary>
	public static string[] ProductID() {
		skus = new List<string>();

		for (int i = 0; i < ReadData.moneychangearray.Length; i++) {
			if (ReadData.moneychangearray [i].ItemId != "none" && ReadData.moneychangearray [i].No != 4999) {
				skus.Add (ReadData.moneychangearray [i].ItemId);
			}
		}
		sk = skus.ToArray ();
		return sk;
	}


	public static string GetIABKey () {
		return "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	}

	public static string GetCheckStoreUrl () {
		return "http://money.example/QQ/AddPoint.aspx";
	}

	/// <summary>
	/// A missing resource leaves text null, and a missing GoogleAnalytics root makes
	/// SelectSingleNode return null; either way the method throws instead of returning an empty
	/// table.
	/// </summary>
	public static Hashtable GetGoogleAnalyticsData () {

		Debuger.Log ("GetGoogleAnalyticsData");
		Hashtable hashTable = new Hashtable ();
		XmlDocument xmlDoc = new XmlDocument ();
		// A null resolver stops the parser from loading any external resource that the XML refers
		// to, such as a DTD.
		xmlDoc.XmlResolver = null;

		TextAsset text = Resources.Load (mFilePath) as TextAsset;
		Debuger.Log (text.text);
		xmlDoc.LoadXml (text.text);
		XmlNodeList nodeList = xmlDoc.SelectSingleNode ("GoogleAnalytics").ChildNodes;
		// Every child and grandchild must be an element. The foreach casts each node to
		// XmlElement, so a comment or text node here throws InvalidCastException.
		foreach (XmlElement xe in nodeList) {
			foreach (XmlElement xe2 in xe.ChildNodes) {
				Debuger.Log ("VALUE :" + xe2.InnerText);
				// Only the grandchild names count; the middle level's names are ignored. For
				// example, <GoogleAnalytics><x><android>P</android></x></GoogleAnalytics> yields {
				// propertyID: P }. A repeated name overwrites the earlier value, and a name that
				// never appears leaves its key out.
				switch (xe2.Name) {
				case "android":
					hashTable [PROPERTY_ID] = xe2.InnerText;
					break;
				// The value under "ios" is logged but never stored.
				case "ios":
					break;
				case "product":
					hashTable [APP_NAME] = xe2.InnerText;
					break;
				case "id":
					hashTable [BUNDLE_ID] = xe2.InnerText;
					break;
				case "version":
					hashTable [APP_VERSION] = xe2.InnerText;
					break;
				case "language":
					hashTable [APP_LANGUAGE] = xe2.InnerText;
					break;
				default:
					break;
				}
			}
		}
		return hashTable;
	}
}
