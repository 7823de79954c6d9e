/*
 * Loads the game's configuration tables at startup. When LocalTest.lt is off and
 * ValueSetting.IS_LOADING_DATA is on, Start caches scene objects into ValueSetting and parses a
 * table from Resources, and Update waits for ValueSetting.CHECK_VERSION to start a one-time
 * version check. CheckVersion downloads a version bundle and a server-IP bundle. If the installed
 * version is new enough, it also downloads an XML bundle and a byte bundle, and each byte table is
 * parsed into a public static array for other code to read. No network, an empty download or the
 * 15-second TimeOut falls back to ReadLocalData, and an outdated version shows an update prompt.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;

using LitJson;

/// <summary>
/// Nearly all state is kept in static fields, so the parsed tables are read elsewhere as ReadData
/// members, not through this component's instance.
/// </summary>
public class ReadData : MonoBehaviour
{  
	void Start() 
	{
		Debuger.Log ("--------------ReadData IS_LOADING_DATA : "+ValueSetting.IS_LOADING_DATA)	;
		
		// Every lookup below reads .gameObject on the result of Find, so a missing child under
		// Table/Bag or Table stops Start with a NullReferenceException before
		// ReadLocalLoginToAwardData runs.
		if(!LocalTest.lt&&ValueSetting.IS_LOADING_DATA)
		{
			Debuger.Log ("ReadData");
			ValueSetting.BAG=GameObject.Find ("Table/Bag").gameObject;			
			
			ValueSetting.A_BAG=ValueSetting.BAG.transform.Find ("A_Bag").gameObject;
			ValueSetting.B_BAG=ValueSetting.BAG.transform.Find ("B_Bag").gameObject;
			ValueSetting.C_BAG=ValueSetting.BAG.transform.Find ("C_Bag").gameObject;
			ValueSetting.F_BAG=ValueSetting.BAG.transform.Find ("F_Bag").gameObject;
			ValueSetting.G_BAG=ValueSetting.BAG.transform.Find ("G_Bag").gameObject;
			ValueSetting.H_BAG=ValueSetting.BAG.transform.Find ("H_Bag").gameObject;
			ValueSetting.I_Bag=ValueSetting.BAG.transform.Find ("I_Bag").gameObject;
			ValueSetting.J_Bag=ValueSetting.BAG.transform.Find ("J_Bag").gameObject;
			ValueSetting.K_Bag=ValueSetting.BAG.transform.Find ("K_Bag").gameObject;
			ValueSetting.UT_Bag=ValueSetting.BAG.transform.Find ("UT_Bag").gameObject;
			ValueSetting.ROLE_TABLE=ValueSetting.BAG.transform.Find ("RoleTable").gameObject;
			ValueSetting.E_SERVER=ValueSetting.BAG.transform.Find ("E_Bag/E_Server").gameObject;
			
			ValueSetting.UI_VERSION=GameObject.Find ("Table/UI_Version").gameObject;
			
			// This table comes from Resources, not from the downloaded bundle, so it is parsed
			// before any version check and whether or not the download succeeds.
			ReadLocalLoginToAwardData();
		}
	}
	
	private void ReadLocalLoginToAwardData()
	{
		Debuger.Log ("ReadLocalLoginToAwardData");	
		TextAsset tas = Resources.Load("file/byte/LocalLoginToAward_C") as TextAsset;
		
		byte[] ba=tas.bytes;			
		
		Debuger.Log (ba.Length);
		
		// Each block in these byte tables starts with a four-byte count that sizes the array. ba
		// is then replaced by CaptureByteArray(ba, 4), so the parser sees the data that follows.
		// Each Parsing call takes ba by ref and leaves it where the next record starts, so the
		// read order must match the file layout.
		compensatory_array = new CompensatoryData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (compensatory_array.Length);
		for (int i = 0; i < compensatory_array.Length; i++) 
		{
			compensatory_array[i].ParsingCompensatoryData(ref ba);			
		}
		
		logincontinuousawarddata = new LoginContinuousAwardData ();
		// The continuous-award block is read only when at least one compensatory record exists.
		// Its four-byte prefix is passed to the parser as a length instead of sizing an array.
		if(compensatory_array.Length>0)
		{
			int length = (FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)));
			ba=FunctionExtension.CaptureByteArray(ba, 4);
			logincontinuousawarddata.ParsingLoginContinuousAwardData(ref ba,length);
		}
	}

	void Update() 
	{
		if(!LocalTest.lt&&ValueSetting.IS_LOADING_DATA)
		{
			// CHECK_VERSION is cleared at once, so each raise is handled on one frame only.
			// RUN_ReadData_Flag then decides whether this raise downloads the data or only resets
			// Verification.
			if(ValueSetting.CHECK_VERSION)
			{
				ValueSetting.CHECK_VERSION = false;
				if(ValueSetting.RUN_ReadData_Flag)
				{
					ValueSetting.RUN_ReadData_Flag = false;
					CheckVersion();
				}	
				else
				{
					PlayMakerHashTableProxy[] aVerTip = ValueSetting.UI_VERSION.GetComponents<PlayMakerHashTableProxy>();
					for (int i = 0;i < aVerTip.Length;i ++) 
					{
						if(aVerTip[i].referenceName=="Language")
						{
							aVerTip[i].hashTable["Verification"] = 0;

							// Setting i to the array length ends the loop right after the first
							// proxy whose referenceName is Language, so only that proxy's
							// Verification entry is written.
							i = aVerTip.Length;
						}
					}
				}
			}	
		}
		else if(!ValueSetting.IS_LOADING_DATA)
		{
			PlayMakerHashTableProxy[] aVerTip = ValueSetting.UI_VERSION.GetComponents<PlayMakerHashTableProxy>();
			for (int i = 0;i < aVerTip.Length;i ++) 
			{
				if(aVerTip[i].referenceName=="Language")
				{
					aVerTip[i].hashTable["Verification"] = 0;

					i = aVerTip.Length;
				}
			}
		}

		// LOAD_LOCAL is a one-shot request: it is cleared here, and WaitTime runs one second
		// later.
		if(ValueSetting.LOAD_LOCAL)
		{
			ValueSetting.LOAD_LOCAL = false;
			Invoke("WaitTime",1f);
		}
	}
	
	/// <summary>
	/// Removes the checking message and sets Verification to 0 on the first Language proxy of
	/// UI_VERSION, the same step that ends the other paths in this class.
	/// </summary>
	private void WaitTime()
	{
		MessageBox.DestroyCheckBoxMsg();
		PlayMakerHashTableProxy[] aVerTip = ValueSetting.UI_VERSION.GetComponents<PlayMakerHashTableProxy>();
		for (int i = 0;i < aVerTip.Length;i ++) 
		{
			if(aVerTip[i].referenceName=="Language")
			{
				aVerTip[i].hashTable["Verification"] = 0;
	
				i = aVerTip.Length;
			}
		}
	}
	
	private void CheckVersion()
	{
		Debuger.Log ("CheckVersion");
		// With a network, TimeOut is scheduled for 15 seconds before the downloads start. The
		// success path and ToReadLocalData both call CancelInvoke, so whichever finishes first
		// keeps the other from running.
		if(FunctionExtension.CheckNet ())
		{
			Invoke("TimeOut",15);
			StartCoroutine(LoadByte(ValueSetting.VERSION_FILE,ValueSetting.BYTE_FILE));		
		}
		else
		{
			ToReadLocalData ();
		}
	}
	
	private void TimeOut()
	{
		Debuger.Log ("TimeOut");
		// StopAllCoroutines halts LoadByte wherever it is waiting, so no further bundle is parsed
		// before the local fallback takes over.
		StopAllCoroutines();
		ToReadLocalData ();
	}
	
	private IEnumerator LoadByte(string path01,string path02)
	{
		Debuger.Log ("LoadByte");
		
		// A saved USE_LANG of CH picks the Chinese message, and any other saved value picks
		// English. With nothing saved, the language comes from GetLanguage on the current Android
		// activity, and TW or HK picks Chinese. lang is static and is read again after loading.
		if(PlayerPrefs.GetString("USE_LANG") != string.Empty)
		{
			lang=PlayerPrefs.GetString("USE_LANG");
			switch(lang)
			{
			case "CH":				
				ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("版本驗證中...",0);			
				break;
			default:					
				ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("Checking version...",0);
				break;
			}
		}
		else
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			lang=jo.Call<string>("GetLanguage");
			switch(lang)
			{
			case "TW":
			case "HK":
				ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("版本驗證中...",0);
				break;
			default:
				ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("Checking version...",0);
				break;
			}
		}
	
		
		Debuger.Log ("LoadXML");
		// Each WWW is stored in ValueSetting before it is yielded, so other code can reach the
		// downloaded bundles. The yield resumes this coroutine only when that download has
		// finished.
		ValueSetting.BUNDLE_VERSION = new WWW (ValueSetting.PathURL+path01);
		Debuger.Log ("版本驗證路徑 : "+ValueSetting.PathURL+path01);
		yield return ValueSetting.BUNDLE_VERSION;
		
		ValueSetting.BUNDLE_SERVERIP = new WWW (ValueSetting.PathURL+ValueSetting.SERVER_IP_FILE);
		Debuger.Log ("Server IP 路徑: "+ValueSetting.PathURL+ValueSetting.SERVER_IP_FILE);
		yield return ValueSetting.BUNDLE_SERVERIP;			
		if(ValueSetting.BUNDLE_SERVERIP != null)
		{
			GetServerIP();		
		}
														
		// A zero-size version download means the check cannot be made, so local data is read
		// instead.
		if(ValueSetting.BUNDLE_VERSION.size==0)
		{
			Debuger.Log ("X");
			ToReadLocalData ();			
		}
		else
		{
			Debuger.Log ("O");
			
			// Only when Version confirms the installed build is current are the XML and byte
			// bundles fetched. Otherwise the update prompt is shown and nothing else loads.
			if(Version()==true)
			{
				Debuger.Log ("XML");
				ValueSetting.BUNDLE_XML = new WWW (ValueSetting.PathURL+ValueSetting.XML_FILE);
				Debuger.Log ("XML路徑 : "+ ValueSetting.PathURL+ValueSetting.XML_FILE);
				yield return ValueSetting.BUNDLE_XML;			
				
				Debuger.Log ("LoadByte");
				ValueSetting.BUNDLE_BYTE = new WWW (ValueSetting.PathURL+path02);
				Debuger.Log ("BYTE路徑 : "+ValueSetting.PathURL+path02);
				yield return ValueSetting.BUNDLE_BYTE;	

				// An empty byte bundle also falls back to local data, even though the XML bundle
				// was already downloaded.
				if(ValueSetting.BUNDLE_BYTE.size==0)
				{
					ToReadLocalData ();
				}
				else
				{									
					// CancelInvoke clears the pending TimeOut before parsing starts. All the
					// ReadUITextData calls and most table readers load from BUNDLE_BYTE, so they
					// must come after its download completes.
					CancelInvoke();					
					ReadUITextData(ref uitextarray01,ValueSetting.UI01_TEXT_FILE_NAME);
					ReadUITextData(ref uitextarray02,ValueSetting.UI02_TEXT_FILE_NAME);
					ReadUITextData(ref uitextarray03,ValueSetting.UI03_TEXT_FILE_NAME);
					ReadUITextData(ref uitextarray04,ValueSetting.UI04_TEXT_FILE_NAME);
					ReadUITextData(ref uitextarray06,ValueSetting.UI06_TEXT_FILE_NAME);
					ReadUITextData(ref uitextarray_team,ValueSetting.UI_TEAM_TEXT_FILE_NAME);
					ReadUITextData(ref uitextarray_t,ValueSetting.UIT_TEXT_FILE_NAME);
					
					ReadUI_CN.Init_CN();				
									
					ReadStoreData();			
					ReadRoleData ();
					ReadTasksData ();
					ReadRoleUpLevelPriceData();
					ReadMoneyChangeData();
					ReadLoginFormData();
					ReadActionData();
					ReadAchievementData ();
					ReadQuitRole();
					ReadInfoXml();
					
					// These flags tell other code that fresh tables are ready to be applied. They
					// are raised only after every reader above has returned.
					ValueSetting.SET_RicePrice_Flag = true;
					ValueSetting.SET_RoleModelAndRank_Flag = true;
					ValueSetting.SET_ModelPrice_Flag = true;
					ValueSetting.SET_LoginPlatform_Flag = true;
					ValueSetting.SET_RoleData_Flag = true;
					ValueSetting.SET_MoneyConfig_Flag = true;			
					ValueSetting.SET_ITEMPRICE_Flag = true;
										
					// The short wait lets the checking message stay on screen before it is
					// replaced by the loading message, which is removed after one more second.
					yield return new WaitForSeconds(0.25f);			
					
					MessageBox.DestroyCheckBoxMsg();
					
					PlayMakerHashTableProxy[] aVerTip = ValueSetting.UI_VERSION.GetComponents<PlayMakerHashTableProxy>();
					for (int i = 0;i < aVerTip.Length;i ++) 
					{
						if(aVerTip[i].referenceName=="Language")
						{
							aVerTip[i].hashTable["Verification"] = 0;
				
							i = aVerTip.Length;
						}
					}
					
		            if(PlayerPrefs.GetString("USE_LANG") != string.Empty)
		            {
		                lang=PlayerPrefs.GetString("USE_LANG");
		                switch(lang)
		                {
		                case "CH":
		                    ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("資料加載中...",0); 
		                    break;
		                default:
		                    ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("Loading data…",0); 
		                    break;
		                }
		            }
		            else
		            {
						// In this branch lang still holds the value from the device query at the
						// top of LoadByte, so TW and HK choose the Chinese text.
						switch(lang)
						{
						case "TW":
							ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("資料加載中...",0);	
							break;
						case "HK":
							ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("資料加載中...",0);	
							break;
						default:
							ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg<string>("Loading data…",0);	
							break;
						}
					}
					yield return new WaitForSeconds(1);
					MessageBox.DestroyCheckBoxMsg();
				}
			}
			else
			{
				ShowUpdateApkBox ();
			}
		}
	}
	
	private void DestroyCheckVerBox()
	{
		// Destroys whatever object ValueSetting.CheckBoxMsg currently refers to.
		Destroy (ValueSetting.CheckBoxMsg);
	}
	
	/// <summary>
	/// Common fallback: cancels every pending Invoke on this component (including TimeOut and
	/// WaitTime), removes the checking message and hands loading to ReadLocalData.ReadLocalDataObj.
	/// </summary>
	private void ToReadLocalData()
	{
		Debuger.Log ("ToReadLocalData");
		CancelInvoke();		
		DestroyCheckVerBox ();
		ReadLocalData.ReadLocalDataObj.Read ();
	}
	
	/// <summary>
	/// Builds the outdated-version dialog from the 28Message prefab under the 2D UI anchor. Panel
	/// depth 100 puts it above panels with lower depth.
	/// </summary>
	private void ShowUpdateApkBox()
	{
		CancelInvoke();	
		DestroyCheckVerBox ();		
		string aTip01 = "";
		string aTip02 = "";
		
		GameObject go = Resources.Load("MessagePrefab/28Message") as GameObject;
		GameObject obj = Instantiate(go) as GameObject;
		obj.transform.parent = GameObject.Find("UI Root (2D)").transform.Find("Camera/Anchor").gameObject.transform;	
		obj.transform.localScale = Vector3.one;	
		obj.transform.localPosition = new Vector3(0,0,0);			
		obj.GetComponent<UIPanel>().depth = 100;
		// The component is added by type name, so the UpdateApkBtnClick class must exist under
		// exactly that name for the button to respond.
		obj.transform.Find("B1").gameObject.AddComponent("UpdateApkBtnClick");
		
        // Same language choice as in LoadByte: a saved USE_LANG of CH, or a device lang of TW or
        // HK, gives the Chinese prompt and button text. Anything else gives English.
        if(PlayerPrefs.GetString("USE_LANG") != string.Empty)
        {
            lang=PlayerPrefs.GetString("USE_LANG");
            switch(lang)
            {
            case "CH":
		        aTip01 = "請更新至最新版本並安裝重新啟動";
		        aTip02 = "確定";                
                break;
            default:
		        aTip01 = "Please update to the latest version and restart";
		        aTip02 = "Confirm";                
                break;
            }
        }
        else
        {
			switch(lang)
			{
			case "TW":
		        aTip01 = "請更新至最新版本並安裝重新啟動";
		        aTip02 = "確定";
				break;
			case "HK":
		        aTip01 = "請更新至最新版本並安裝重新啟動";
		        aTip02 = "確定";
				break;
			default:
		        aTip01 = "Please update to the latest version and restart";
		        aTip02 = "Confirm";
				break;
			}
		}
		

		
		obj.transform.Find("L1").gameObject.GetComponentInChildren<UILabel>().text=aTip01;
		obj.transform.Find("B1/L1").gameObject.GetComponentInChildren<UILabel>().text=aTip02;					
			
	}
			
	//-----------------------version-------------------------
	static string apkVersion;
	/// <summary>
	/// Set by Version from the downloaded version asset. It keeps the last value read there between
	/// calls.
	/// </summary>
	static string nowVersion;
	static string[] player_v;
	static string[] apk_v;
	
	public static GameObject CheckVerBoxObj;
	static string lang;
	
	/// <summary>
	/// Returns true when the APK_VERSION saved in PlayerPrefs is equal to or newer than the version
	/// in the Version asset of BUNDLE_VERSION. System.Version compares each part as a number, so
	/// 1.2.10 against 1.2.9 returns true, where a string compare would not. An empty or single-part
	/// APK_VERSION makes the System.Version constructor throw.
	/// </summary>
	bool Version()
	{
		Debuger.Log ("version");
		int j = 0; 
		//當前版本		
		apkVersion=PlayerPrefs.GetString ("APK_VERSION");
		Debuger.Log ("apkVersion : "+apkVersion);
		player_v = apkVersion.Split ('.');
		
		TextAsset versionXml = ValueSetting.BUNDLE_VERSION.assetBundle.Load("Version") as TextAsset;
		if(versionXml!=null)
		{
			XmlDocument xmlDoc = new XmlDocument();			
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(new MemoryStream(versionXml.bytes));					 		
			// FirstChild is used as the container element, so the document has to begin with that
			// element. A leading XML declaration would become FirstChild instead.
			XmlNode node = xmlDoc.FirstChild;
			
			//資料結構
			int cN = node.ChildNodes.Count;
			// The attribute count of the first child is used for every child. Each attribute value
			// overwrites nowVersion, so the last attribute of the last child is the version that
			// gets compared.
			int aN = node.ChildNodes[0].Attributes.Count;

			for (int childs = 0; childs < cN; childs++) 
			{	
				for (int dex = 0; dex < aN; dex++) 
				{
					XmlAttribute att = node.ChildNodes[childs].Attributes[dex];
					//伺服器版本
					nowVersion=att.Value;
					Debuger.Log ("nowVersion : "+nowVersion);
					apk_v = nowVersion.Split ('.');
				
					j++;
				}
			}
		}
		
		Debuger.Log (string.Join("", player_v));
		Debuger.Log (string.Join("", apk_v));
		// If the Version asset is missing, nowVersion keeps its earlier value, which is null on a
		// first run and makes this constructor throw.
		if(new System.Version(apkVersion) >= new System.Version(nowVersion))
		{
			Debuger.Log ("版本驗證OK");
			return true;			
		}
		else
		{
			return false;
		}
	}
	
	public static string ServerIP_str;
	//-----------------------GetIP-------------------------
	void GetServerIP()
	{
		// The IP asset is expected as key=value. The text is split on '=' with empty pieces
		// dropped, and the second piece is kept and saved to PlayerPrefs as serverip, so
		// "key=value" yields "value". Text without a second piece throws on index 1. A missing
		// asset reuses whatever ServerIP_str already held.
		TextAsset ip = ValueSetting.BUNDLE_SERVERIP.assetBundle.Load("IP") as TextAsset;
		if(ip!=null)
		{
			ServerIP_str=ip.text;
		}
		
		string[] ipKey_Value=ServerIP_str.Split(new string[]{"="},System.StringSplitOptions.RemoveEmptyEntries);
		ServerIP_str=ipKey_Value[1];
		PlayerPrefs.SetString("serverip",ServerIP_str);
		
		Debug.Log("GetServer IP:" + ServerIP_str);
	}
	
	/// <summary>
	/// These tables stay null until the matching reader below, or the local fallback, fills them.
	/// </summary>
	public static ItemData[] itemarray;
	public static RoleData[] rolearray;
	public static ShowModelData[] showmodelarray;
	public static ShopData[] shoparray=null;
	public static TaskData[] taskarray;
	public static TaskAwardData[] taskawardarray;
	public static MysticBoxData[] mysticboxarray;
	public static RoleUpLevelPrice[] roleuparray;
	public static SystemMessageData[] systemmessagearray;
	public static GetUIText[] uitextarray01;
	public static GetUIText[] uitextarray02;
	public static GetUIText[] uitextarray03;
	public static GetUIText[] uitextarray04;
	public static GetUIText[] uitextarray06;
	public static GetUIText[] uitextarray_team;
	public static GetUIText[] uitextarray_t;
	public static MoneyChangeData[] moneychangearray;
	public static GetLogin_Platform[] loginplatformarray;
	public static ActionInfoData[] actiondinfoataarray;
	public static ActionData[] actiondataarray;
	public static FirstStoreData[] firststorearray;
	public static LoginAwardData loginaward;
	public static NewPlayerGift[] newplayergiftarray;
	public static LocalLoginAwardData[] localloginawardarray;
	
	public static AchievementsData[] achievementsarray;
	
	public static SecondPumpRoleData[] secondpumprolearray;
	public static SecondPumpRoleData_One[] secondpumprole_onearray;
	public static FirstPumpRoleData[] firstpumprolearray;
	public static FirstPumpRoleData_One[] firstpumprole_onearray;
	
	public static CompensatoryData[] compensatory_array;
	public static LoginContinuousAwardData logincontinuousawarddata;
		

	/// <summary>
	/// The shop asset holds a single counted block of shop records.
	/// </summary>
	private void ReadStoreData()
	{
		Debuger.Log ("ReadStoreData");

		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.SHOP_FILE_NAME) as TextAsset;
		
		byte[] ba=tas.bytes;			
		
		Debuger.Log (ba.Length);
		
		shoparray = new ShopData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (shoparray.Length);

		for (int i = 0; i < shoparray.Length; i++) 
		{
			shoparray[i].ParsingShopData(ref ba);			
		}
	}
	
	/// <summary>
	/// One asset holds three counted blocks back to back: items, roles, then show models.
	/// Reordering these reads would parse each block with the wrong record layout.
	/// </summary>
	private void ReadRoleData()
	{
		Debuger.Log ("ReadRoleData");
		
		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.ROLE_FILE_NAME) as TextAsset;
		
		byte[] ba=tas.bytes;			

		Debuger.Log (ba.Length);
		
		itemarray= new ItemData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (itemarray.Length);
		for (int i = 0; i < itemarray.Length; i++) 
		{
			itemarray[i].ParsingItemData(ref ba);			
		}

		rolearray = new RoleData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (rolearray.Length);
		for (int i = 0; i < rolearray.Length; i++) 
		{
			rolearray[i].ParsingRoleData(ref ba);
		}
		
		showmodelarray= new ShowModelData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (showmodelarray.Length);
		for (int i = 0; i < showmodelarray.Length; i++) 
		{
			showmodelarray[i].ParsingShowModelData(ref ba);			
		}
	}
	
	/// <summary>
	/// Three counted blocks in one asset: tasks, task awards, then mystic boxes. Each count is read
	/// only after the previous block's records have moved ba past them.
	/// </summary>
	private void ReadTasksData()
	{
		Debuger.Log ("ReadTasksData");
		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.TASK_FILE_NAME) as TextAsset;
		
		byte[] ba=tas.bytes;			

		
		Debuger.Log (ba.Length);
		
		taskarray = new TaskData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (taskarray.Length);
		for (int i = 0; i < taskarray.Length; i++) 
		{
			taskarray[i].ParsingTaskData(ref ba);
			
		}

		taskawardarray = new TaskAwardData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (taskawardarray.Length);
		for (int i = 0; i < taskawardarray.Length; i++) 
		{
			taskawardarray[i].ParsingTaskAwardData(ref ba);			
		}
		
		mysticboxarray = new MysticBoxData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (mysticboxarray.Length);
		for (int i = 0; i < mysticboxarray.Length; i++) 
		{
			mysticboxarray[i].ParsingMysticBoxData(ref ba);
		}
	}
	
	/// <summary>
	/// A single counted block of role level-up prices.
	/// </summary>
	private void ReadRoleUpLevelPriceData()
	{
		Debuger.Log ("ReadRoleUpLevelPriceData");
		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.ROLE_UP_PRICE_FILE_NAME) as TextAsset;
		
		byte[] ba=tas.bytes;			

		Debuger.Log (ba.Length);
		
		roleuparray = new RoleUpLevelPrice[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (roleuparray.Length);
		for (int i = 0; i < roleuparray.Length; i++) 
		{
			roleuparray[i].ParsingRoleUpLevelPriceData(ref ba);			
		}
	}
		
	/// <summary>
	/// aUiTextArray is passed by ref, so the static array the caller names is replaced by the new
	/// array and not just filled in place. aPath is the asset name inside BUNDLE_BYTE.
	/// </summary>
	private void ReadUITextData(ref GetUIText[] aUiTextArray,string aPath)
	{
		Debuger.Log ("ReadUITextData");		
		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(aPath) as TextAsset;
		
		byte[] ba=tas.bytes;			

		Debuger.Log (ba.Length);
		
		aUiTextArray = new GetUIText[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (aUiTextArray.Length);
		for (int i = 0; i < aUiTextArray.Length; i++) 
		{
			aUiTextArray[i].ParsingUITextData(ref ba);			
		}
	}
	
	/// <summary>
	/// A single counted block of money conversion records.
	/// </summary>
	private void ReadMoneyChangeData()
	{
		Debuger.Log ("ReadMoneyChangeData");
		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.MONEY_CONFIG_FILE_NAME) as TextAsset;
		
		byte[] ba=tas.bytes;			

		Debuger.Log (ba.Length);
		
		moneychangearray = new MoneyChangeData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (moneychangearray.Length);
		for (int i = 0; i < moneychangearray.Length; i++) 
		{
			moneychangearray[i].ParsingMoneyData(ref ba);			
		}
	}
	
	/// <summary>
	/// A single counted block of login platform records.
	/// </summary>
	private void ReadLoginFormData()
	{
		Debuger.Log ("ReadLoginFormData");
		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.LOGIN_PLATFORM_FILE_NAME) as TextAsset;
		
		byte[] ba=tas.bytes;			

		Debuger.Log (ba.Length);
		
		loginplatformarray = new GetLogin_Platform[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (loginplatformarray.Length);
		for (int i = 0; i < loginplatformarray.Length; i++) 
		{
			loginplatformarray[i].ParsingGeLogin_PlatformData(ref ba);			
		}
	}
	
	private void ReadActionData()
	{
		Debuger.Log ("ReadActionData");
		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.ACTION_FILE_NAME) as TextAsset;
		
		byte[] ba=tas.bytes;			

		Debuger.Log (ba.Length);
		
		actiondataarray = new ActionData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (actiondataarray.Length);
		for (int i = 0; i < actiondataarray.Length; i++) 
		{
			actiondataarray[i].ParsingActionData(ref ba);			
		}
		
		// Four bytes after the action records are skipped without being read, and only then is the
		// first-store count taken.
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		firststorearray = new FirstStoreData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (firststorearray.Length);
		for (int i = 0; i < firststorearray.Length; i++) 
		{
			firststorearray[i].ParsingFirstStoreData(ref ba);			
		}
		
		loginaward = new LoginAwardData();
		
		// ParsingLogin_DayData takes no bytes. The award block carries a four-byte length that
		// goes to its parser. Four more bytes are skipped before the extra data, and the
		// new-player gift block follows.
		loginaward.ParsingLogin_DayData();
		int length = (FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)));
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		loginaward.ParsingLogin_AwardData(ref ba, length);
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		loginaward.ParsingLogin_ExtraData(ref ba);
		
		newplayergiftarray = new NewPlayerGift[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (newplayergiftarray.Length);
		for (int i = 0; i < newplayergiftarray.Length; i++) 
		{
			newplayergiftarray[i].ParsingNewPlayerGiftData(ref ba);			
		}
	}
	
	/// <summary>
	/// Reads the Info XML from Resources, not from the bundle. Its root must be InfoData. For each
	/// top element, part counts the elements, and the element's title and child count are appended.
	/// Every img or text grandchild's inner text is appended too, and other element names are
	/// ignored.
	/// </summary>
	private void ReadInfoXml()
	{		
		Debuger.Log ("ReadInfoXml");
		TextAsset tas =  Resources.Load("file/xml/Info") as TextAsset;
		if(tas!=null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(tas.text);
			
			XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("InfoData").ChildNodes;
		
			ValueSetting.part=xmlNodeList.Count;//最外層標籤數量
			
			// Each child is cast to XmlElement in the foreach, so a comment node among these
			// children would throw InvalidCastException.
			foreach(XmlElement level01 in xmlNodeList)
			{ 
				Debuger.Log(level01.GetAttribute("title"));
				ValueSetting.title.Add(level01.GetAttribute("title"));	
				ValueSetting.number.Add((level01).ChildNodes.Count);
				
				foreach(XmlElement level02 in (level01).ChildNodes)
				{
					foreach(XmlElement level03 in (level02).ChildNodes)
					{
						switch(level03.Name)
						{
						case "img":
							ValueSetting.img.Add(level03.InnerText);
						break;
						case "text":
							ValueSetting.text.Add(level03.InnerText);
						break;
						}
					}
				}
			}	
		}
	
	}
	
	/// <summary>
	/// Four counted blocks follow each other in this asset: second pump roles, first pump roles,
	/// then the single-role versions of each, in that order.
	/// </summary>
	private void ReadQuitRole()
	{	
		Debuger.Log("ReadQuitRole");		
		TextAsset tas = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.QUIT_ROLE_FILE_NAME) as TextAsset;
		
		byte[] ba=tas.bytes;			

		Debuger.Log (ba.Length);
		
		secondpumprolearray = new SecondPumpRoleData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (secondpumprolearray.Length);
		for (int i = 0; i < secondpumprolearray.Length; i++) 
		{
			secondpumprolearray[i].ParsingSecondPumpRoleData(ref ba);	
		}
		
		firstpumprolearray = new FirstPumpRoleData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (firstpumprolearray.Length);
		for (int i = 0; i < firstpumprolearray.Length; i++) 
		{
			firstpumprolearray[i].ParsingFirstPumpRoleData(ref ba);	
		}
		
		secondpumprole_onearray = new SecondPumpRoleData_One[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (secondpumprole_onearray.Length);
		for (int i = 0; i < secondpumprole_onearray.Length; i++) 
		{
			secondpumprole_onearray[i].ParsingSecondPumpRoleData_One(ref ba);	
		}
		
		firstpumprole_onearray = new FirstPumpRoleData_One[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (firstpumprole_onearray.Length);
		for (int i = 0; i < firstpumprole_onearray.Length; i++) 
		{
			firstpumprole_onearray[i].ParsingFirstPumpRoleData_One(ref ba);	
		}	
	}
	
	/// <summary>
	/// Achievements come from Resources rather than the downloaded bundle, so this table does not
	/// change with a server update.
	/// </summary>
	private void ReadAchievementData()
	{
		Debuger.Log ("ReadAchievementData");
		TextAsset tas = Resources.Load("file/byte/Achievements_C") as TextAsset;
		
		byte[] ba=tas.bytes;
		
		Debuger.Log (ba.Length);
		
		achievementsarray = new AchievementsData[(FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(ba, 4)))];
		ba=FunctionExtension.CaptureByteArray(ba, 4);
		Debuger.Log (achievementsarray.Length);
		
		for (int i = 0;i < achievementsarray.Length; i++) 
		{
			achievementsarray[i].ParsingAchievementsData(ref ba);
			
		}		
	}
}
