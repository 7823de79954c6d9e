/*
 * Fills the static tables in ReadData from binary assets under Resources and a set of ValueSetting
 * lists from one XML asset, then raises the ValueSetting flags that mark the data as ready. Start
 * publishes the instance in ReadLocalDataObj, and Read does the work when called later. Each
 * binary reader loads one asset and sizes a ReadData array with
 * FunctionExtension.ByteToInt(SubByteArray(buffer, 4)). It then trims the buffer with
 * CaptureByteArray(buffer, 4) and passes it by ref to each record's parser, so each parser starts
 * from whatever the previous one left. Several readers take more than one table from one asset, so
 * their blocks must keep the order in which the asset is laid out.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using HutongGames.PlayMaker;

public class ReadLocalData : MonoBehaviour
{
	/// <summary>
	/// Set by Start, so it stays null until this component has started.
	/// </summary>
	public static ReadLocalData ReadLocalDataObj;
	/// <summary>
	/// Language code taken from the stored USE_LANG preference, or from the Android activity when
	/// that is empty; it only chooses the text of the loading box.
	/// </summary>
	string lang;


	void Start()
	{
		ReadLocalDataObj = this;
	}
	
	/// <summary>
	/// Three cases: with LocalTest.lt false and IS_LOADING_DATA true, every table is loaded; with
	/// IS_LOADING_DATA false, only the Language proxy's Verification entry is reset; with both
	/// LocalTest.lt and IS_LOADING_DATA true, nothing happens.
	/// </summary>
	public void Read()
	{
		Debuger.Log("--------------ReadLocalData IS_LOADING_DATA : " + ValueSetting.IS_LOADING_DATA);
		if(!LocalTest.lt && ValueSetting.IS_LOADING_DATA)
		{
			Debuger.Log("LocalGame");
			// Marks the session as local before any reading; ReadUI_CN's XML loader checks
			// LOCAL_GAME_FLAG to choose Resources over the asset bundle.
			ValueSetting.LOCAL_GAME_FLAG = true;
			ValueSetting.LOAD_LOCAL = true;
            // A stored USE_LANG of CH shows the Chinese loading message, and any other stored
            // value shows the English one.
            if (PlayerPrefs.GetString("USE_LANG") != string.Empty)
            {
                lang = PlayerPrefs.GetString("USE_LANG");
                switch (lang)
                {
                    case "CH":
                        ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg("資料加載中...", 0.0f);
                        break;
                    default:
                        ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg("Loading data…", 0.0f);
                        break;
                }
            }
            else
            {
                // With no stored preference, the code calls GetLanguage on the current Android
                // activity; TW and HK get the Chinese message, and anything else gets English.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                lang = jo.Call<string>("GetLanguage");
                switch (lang)
                {
                    case "TW":
                        ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg("資料加載中...", 0.0f);
                        break;
                    case "HK":
                        ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg("資料加載中...", 0.0f);
                        break;
                    default:
                        ValueSetting.CheckBoxMsg = MessageBox.ShowCheckBoxMsg("Loading data…", 0.0f);
                        break;
                }
            }
			// These must run before Init_CN, which hands these seven arrays to SetUIData.SetUi;
			// each call replaces a ReadData field through the ref parameter.
			ReadUITextData (ref ReadData.uitextarray01, "file/byte/U1");
			ReadUITextData (ref ReadData.uitextarray02, "file/byte/U2");
			ReadUITextData (ref ReadData.uitextarray03, "file/byte/U3");
			ReadUITextData (ref ReadData.uitextarray04, "file/byte/U4");
			ReadUITextData (ref ReadData.uitextarray06, "file/byte/U6");
			ReadUITextData (ref ReadData.uitextarray_team, "file/byte/U_Tem");
			ReadUITextData (ref ReadData.uitextarray_t, "file/byte/UT");
			
			ReadUI_CN.Init_CN();
			
			ReadStoreData();
			ReadRoleData();
			ReadTasksData();
			ReadRoleUpLevelPriceData();
			ReadMoneyChangeData();
			ReadLoginFormData();
			ReadActionData();
			ReadAchievementData();
			ReadQuitRole();
			ReadInfoXml();

			// Raised only after every reader has returned, so code watching these flags sees
			// filled tables; an exception in any reader leaves them all unset.
			ValueSetting.SET_RicePrice_Flag = true;
			ValueSetting.SET_RoleModelAndRank_Flag = true;
			ValueSetting.SET_ModelPrice_Flag = true;
			ValueSetting.SET_LoginPlatform_Flag = true;
			ValueSetting.SET_RoleData_Flag = true;
			ValueSetting.SET_MoneyConfig_Flag = true;
			ValueSetting.SET_ITEMPRICE_Flag = true;
		}
		else if(!ValueSetting.IS_LOADING_DATA)
		{
			// Searches the HashTable proxies on the UI_VERSION object for the one whose
			// referenceName is Language.
			PlayMakerHashTableProxy[] proxy = ValueSetting.UI_VERSION.GetComponents<PlayMakerHashTableProxy>();
			for (int i = 0; i < proxy.Length; ++i)
			{
				if(proxy[i].referenceName == "Language")
				{
					
					proxy[i].hashTable["Verification"] = 0;
					// Setting i past the end stops the loop after the first match, so at most one
					// proxy is changed.
					i = proxy.Length;
				}
			}
		}
    }
	
	/// <summary>
	/// Single-table layout shared by most readers below: the array is sized, the buffer is trimmed,
	/// and then each ShopData parses itself in index order. A size of zero leaves an empty array
	/// and skips the loop.
	/// </summary>
	static void ReadStoreData()
	{
		Debuger.Log ("ReadStoreData");
		TextAsset staData = Resources.Load ("file/byte/Shop1") as TextAsset;
		byte[] shopData = staData.bytes;
		Debuger.Log(shopData.Length);
		
		ReadData.shoparray = new ShopData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(shopData,4))];
		shopData = FunctionExtension.CaptureByteArray(shopData,4);
		Debuger.Log(ReadData.shoparray.Length);
		
		for(int i = 0; i < ReadData.shoparray.Length; ++i)
		{
			ReadData.shoparray[i].ParsingShopData(ref shopData);
		}
	}
	
	/// <summary>
	/// PlayerPro_C holds three tables back to back: items, roles and show models. All three read
	/// from one buffer, so the blocks must keep this order for each table's size to be found where
	/// the previous table ended.
	/// </summary>
	static void ReadRoleData()
	{
		Debuger.Log ("ReadRoleData");
		TextAsset roleData = Resources.Load ("file/byte/PlayerPro_C") as TextAsset;
		byte[] roleDataArray = roleData.bytes;
		Debuger.Log(roleDataArray.Length);
		
		ReadData.itemarray = new ItemData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(roleDataArray,4))];
		roleDataArray = FunctionExtension.CaptureByteArray(roleDataArray,4);
		Debuger.Log(ReadData.itemarray.Length);
		
		for(int i = 0; i < ReadData.itemarray.Length; ++i)
		{
			ReadData.itemarray[i].ParsingItemData(ref roleDataArray);
		}
		
		ReadData.rolearray = new RoleData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(roleDataArray,4))];
		roleDataArray = FunctionExtension.CaptureByteArray(roleDataArray,4);
		Debuger.Log(ReadData.rolearray.Length);
		
		for(int i = 0; i < ReadData.rolearray.Length; ++i)
		{
			ReadData.rolearray[i].ParsingRoleData(ref roleDataArray);
		}
		
		ReadData.showmodelarray = new ShowModelData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(roleDataArray,4))];
		roleDataArray = FunctionExtension.CaptureByteArray(roleDataArray,4);
		Debuger.Log(ReadData.showmodelarray.Length);
		
		for(int i = 0; i < ReadData.showmodelarray.Length; ++i)
		{
			ReadData.showmodelarray[i].ParsingShowModelData(ref roleDataArray);
		}
	}
	
	/// <summary>
	/// BDailyTasks_C holds tasks, task awards and mystic boxes in that order in one buffer, under
	/// the same ordering rule as ReadRoleData.
	/// </summary>
	static void ReadTasksData()
	{
		Debuger.Log ("ReadTasksData");
		TextAsset tasksData = Resources.Load ("file/byte/BDailyTasks_C") as TextAsset;
		byte[] tasksDataArray = tasksData.bytes;
		Debuger.Log(tasksDataArray.Length);
		
		ReadData.taskarray = new TaskData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(tasksDataArray,4))];
		tasksDataArray = FunctionExtension.CaptureByteArray(tasksDataArray,4);
		Debuger.Log(ReadData.taskarray.Length);
		
		for(int i = 0; i < ReadData.taskarray.Length; ++i)
		{
			ReadData.taskarray[i].ParsingTaskData(ref tasksDataArray);
		}
		
		ReadData.taskawardarray = new TaskAwardData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(tasksDataArray,4))];
		tasksDataArray = FunctionExtension.CaptureByteArray(tasksDataArray,4);
		Debuger.Log(ReadData.taskawardarray.Length);
		
		for(int i = 0; i < ReadData.taskawardarray.Length; ++i)
		{
			ReadData.taskawardarray[i].ParsingTaskAwardData(ref tasksDataArray);
		}
		
		ReadData.mysticboxarray = new MysticBoxData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(tasksDataArray,4))];
		tasksDataArray = FunctionExtension.CaptureByteArray(tasksDataArray,4);
		Debuger.Log(ReadData.mysticboxarray.Length);
		
		for(int i = 0; i < ReadData.mysticboxarray.Length; ++i)
		{
			ReadData.mysticboxarray[i].ParsingMysticBoxData(ref tasksDataArray);
		}
	}
	
	/// <summary>
	/// Single-table reader for BUpLvPrice, with the same layout as ReadStoreData.
	/// </summary>
	static void ReadRoleUpLevelPriceData()
	{
		Debuger.Log("ReadRoleUpLevelPriceData");
		TextAsset priceData = Resources.Load ("file/byte/BUpLvPrice") as TextAsset;
		byte[] priceDataArray = priceData.bytes;
		Debuger.Log(priceDataArray.Length);
		
		ReadData.roleuparray = new RoleUpLevelPrice[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(priceDataArray,4))];
		priceDataArray = FunctionExtension.CaptureByteArray(priceDataArray,4);
		Debuger.Log(ReadData.roleuparray.Length);
		
		for(int i = 0; i < ReadData.roleuparray.Length; ++i)
		{
			ReadData.roleuparray[i].ParsingRoleUpLevelPriceData(ref priceDataArray);
		}
	}
	
	/// <summary>
	/// Shared by the seven UI text assets. aUiTextArray is ref so the new array lands in the
	/// caller's ReadData field, which a plain parameter would not update.
	/// </summary>
	static void ReadUITextData (ref GetUIText[] aUiTextArray, string aPath)
	{
		Debuger.Log ("ReadUITextData");
		TextAsset uiData = Resources.Load (aPath) as TextAsset;
		byte[] uiDataArray = uiData.bytes;
		Debuger.Log(uiDataArray.Length);
		
		aUiTextArray = new GetUIText[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(uiDataArray,4))];
		uiDataArray = FunctionExtension.CaptureByteArray(uiDataArray,4);
		Debuger.Log(aUiTextArray.Length);
		
		for(int i = 0; i < aUiTextArray.Length; ++i)
		{
			aUiTextArray[i].ParsingUITextData(ref uiDataArray);
		}
	}
	
	/// <summary>
	/// Single-table reader for the Money asset into moneychangearray.
	/// </summary>
	static void ReadMoneyChangeData()
	{
		Debuger.Log ("ReadMoneyChangeData");
		TextAsset mcData = Resources.Load ("file/byte/Money") as TextAsset;
		byte[] mcDataArray = mcData.bytes;
		Debuger.Log(mcDataArray.Length);
		
		ReadData.moneychangearray = new MoneyChangeData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mcDataArray,4))];
		mcDataArray = FunctionExtension.CaptureByteArray(mcDataArray,4);
		Debuger.Log(ReadData.moneychangearray.Length);
		
		for(int i = 0; i < ReadData.moneychangearray.Length;++i)
		{
			ReadData.moneychangearray[i].ParsingMoneyData(ref mcDataArray);
		}
    }
	
	/// <summary>
	/// Single-table reader for Login_Platform into loginplatformarray.
	/// </summary>
	static void ReadLoginFormData()
	{
		Debuger.Log ("ReadLoginFormData");
		TextAsset loginData = Resources.Load ("file/byte/Login_Platform") as TextAsset;
		byte[] loginDataArray = loginData.bytes;
		Debuger.Log(loginDataArray.Length);
		
		ReadData.loginplatformarray = new GetLogin_Platform[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(loginDataArray,4))];
		loginDataArray = FunctionExtension.CaptureByteArray(loginDataArray,4);
		Debuger.Log(ReadData.loginplatformarray.Length);
		
		for(int i = 0; i < ReadData.loginplatformarray.Length;++i)
		{
			ReadData.loginplatformarray[i].ParsingGeLogin_PlatformData(ref loginDataArray);
		}
    }
	
	/// <summary>
	/// Actions_C holds, in this order in one buffer: action records, four dropped bytes,
	/// first-store records, login award data with more dropped bytes, and then new player gifts.
	/// </summary>
	static void ReadActionData()
	{
		Debuger.Log ("ReadActionData");
		TextAsset actionData = Resources.Load ("file/byte/Actions_C") as TextAsset;
		byte[] actionDataArray = actionData.bytes;
		Debuger.Log(actionDataArray.Length);
		
		ReadData.actiondataarray = new ActionData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(actionDataArray,4))];
		actionDataArray = FunctionExtension.CaptureByteArray(actionDataArray,4);
		Debuger.Log(ReadData.actiondataarray.Length);
		
		for(int i = 0; i < ReadData.actiondataarray.Length;++i)
		{
			ReadData.actiondataarray[i].ParsingActionData(ref actionDataArray);
		}
		
		Debuger.Log("---------------------");
		
		// Drops four bytes without reading them before the first-store table's size.
		actionDataArray = FunctionExtension.CaptureByteArray(actionDataArray,4);
		
		ReadData.firststorearray = new FirstStoreData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(actionDataArray,4))];
		actionDataArray = FunctionExtension.CaptureByteArray(actionDataArray,4);
		Debuger.Log(ReadData.firststorearray.Length);
		
		for(int i = 0; i < ReadData.firststorearray.Length;++i)
		{
			ReadData.firststorearray[i].ParsingFirstStoreData(ref actionDataArray);
		}
		
		// A fresh LoginAwardData replaces any earlier one. ParsingLogin_DayData takes no buffer,
		// so it does not move the read position.
		ReadData.loginaward = new LoginAwardData();
		ReadData.loginaward.ParsingLogin_DayData();
		
		// This value does not size an array here; it is handed to ParsingLogin_AwardData together
		// with the buffer.
		int awardCount = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(actionDataArray,4));
		actionDataArray = FunctionExtension.CaptureByteArray(actionDataArray,4);

		ReadData.loginaward.ParsingLogin_AwardData(ref actionDataArray,awardCount);
		
		// Another four bytes are dropped before the extra login data is parsed.
		actionDataArray = FunctionExtension.CaptureByteArray(actionDataArray,4);
		ReadData.loginaward.ParsingLogin_ExtraData(ref actionDataArray);
		
		ReadData.newplayergiftarray = new NewPlayerGift[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(actionDataArray,4))];
		actionDataArray = FunctionExtension.CaptureByteArray(actionDataArray,4);
		Debuger.Log(ReadData.newplayergiftarray.Length);
		
		for(int i = 0; i < ReadData.newplayergiftarray.Length;++i)
		{
			ReadData.newplayergiftarray[i].ParsingNewPlayerGiftData(ref actionDataArray);
		}
	}
	
	/// <summary>
	/// Builds flat ValueSetting lists from an InfoData root whose children are sections with a
	/// title attribute; each section's entries hold img and text elements. For example, sections
	/// with 3 and 2 entries give part 2 and number [3, 2], while img and text collect every
	/// section's values in document order. A missing Info asset leaves everything untouched.
	/// </summary>
	void ReadInfoXml()
	{
		Debuger.Log ("ReadInfoXml");
		TextAsset xmlData = Resources.Load ("file/xml/Info") as TextAsset;
		if (xmlData != null)
		{
			XmlDocument _xmlDocument = new XmlDocument();
			// A null resolver keeps LoadXml from fetching external DTDs or entities.
			_xmlDocument.XmlResolver = null;
			_xmlDocument.LoadXml(xmlData.text);
			XmlNodeList BetNodes=_xmlDocument.SelectSingleNode("InfoData").ChildNodes;
			ValueSetting.part = BetNodes.Count;
			foreach (XmlElement xe in BetNodes)
			{
				
				Debuger.Log (xe.GetAttribute("title"));
				ValueSetting.title.Add(xe.GetAttribute("title"));
				// Counts this section's child entries, not its img or text elements, so the two
				// counts differ when an entry has several of them or none.
				ValueSetting.number.Add (xe.ChildNodes.Count);
				
				foreach (XmlElement Child in xe.ChildNodes)
				{
					foreach (XmlElement child in Child.ChildNodes)
					{
						// Children named anything other than img or text are ignored.
						switch (child.Name)
						{
						case "img":
						{
							ValueSetting.img.Add (child.InnerText);
							break;
						}
						case "text":
						{
							Debuger.Log ("text :" + child.InnerText);
							ValueSetting.text.Add (child.InnerText);
							break;
						}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// BRate holds four tables in one buffer: second pump, first pump, then their _One forms. The
	/// blocks must keep this order.
	/// </summary>
	void ReadQuitRole()
	{
		Debuger.Log ("ReadQuitRole");
		TextAsset firstRoleData = Resources.Load ("file/byte/BRate") as TextAsset;
		byte[] frd = firstRoleData.bytes;
		Debuger.Log(frd.Length);
		
		ReadData.secondpumprolearray = new SecondPumpRoleData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(frd,4))];
		frd = FunctionExtension.CaptureByteArray(frd,4);
		Debuger.Log(ReadData.secondpumprolearray.Length);
		
		for(int i = 0; i < ReadData.secondpumprolearray.Length; ++i)
		{
			ReadData.secondpumprolearray[i].ParsingSecondPumpRoleData(ref frd);
		}
		
		ReadData.firstpumprolearray = new FirstPumpRoleData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(frd,4))];
		frd = FunctionExtension.CaptureByteArray(frd,4);
		Debuger.Log(ReadData.firstpumprolearray.Length);
		
		for(int i = 0; i < ReadData.firstpumprolearray.Length; ++i)
		{
			ReadData.firstpumprolearray[i].ParsingFirstPumpRoleData(ref frd);
		}
		
		
		ReadData.secondpumprole_onearray = new SecondPumpRoleData_One[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(frd,4))];
		frd = FunctionExtension.CaptureByteArray(frd,4);
		Debuger.Log(ReadData.secondpumprole_onearray.Length);
		
		for(int i = 0; i < ReadData.secondpumprole_onearray.Length; ++i)
		{
			ReadData.secondpumprole_onearray[i].ParsingSecondPumpRoleData_One(ref frd);
		}
		
		ReadData.firstpumprole_onearray = new FirstPumpRoleData_One[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(frd,4))];
		frd = FunctionExtension.CaptureByteArray(frd,4);
		Debuger.Log(ReadData.firstpumprole_onearray.Length);
		
		for(int i = 0; i < ReadData.firstpumprole_onearray.Length; ++i)
		{
			ReadData.firstpumprole_onearray[i].ParsingFirstPumpRoleData_One(ref frd);
		}
	}
	
	/// <summary>
	/// Single-table reader for Achievements_C into achievementsarray.
	/// </summary>
	void ReadAchievementData()
	{
		Debuger.Log ("ReadAchievementData");
		TextAsset achievementData = Resources.Load ("file/byte/Achievements_C") as TextAsset;
		byte[] achievementDataArray = achievementData.bytes;
		Debuger.Log(achievementDataArray.Length);
		
		ReadData.achievementsarray = new AchievementsData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(achievementDataArray,4))];
		achievementDataArray = FunctionExtension.CaptureByteArray(achievementDataArray,4);
		Debuger.Log(ReadData.achievementsarray.Length);
		
		for(int i = 0; i < ReadData.achievementsarray.Length; ++i)
		{
			ReadData.achievementsarray[i].ParsingAchievementsData(ref achievementDataArray);
		}
	}
	
}
