using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System.Runtime.Serialization.Formatters.Binary;
using LitJson;

/// <summary>
/// Every member is static, so the whole game shares one copy of each save record and of the scratch
/// fields below, whichever object this component sits on.
/// </summary>
public class FunMacro : MonoBehaviour {
	
	// 檔案物件參考
	public static userData user;
	/// <summary>
	/// These records, together with user above, are replaced wholesale by the Create*, LoadLocal*
	/// and Analyze* methods and written back by the Update* methods, each to its own .dat file.
	/// </summary>
	public static mailData mail;
	public static roleModelData role;
	public static taskData task;
	public static actionData action;
	public static compensatoryData compensatory;
	/// <summary>
	/// Holds the path of whichever .dat file was handled last; every create, load and update method
	/// overwrites it before opening its stream.
	/// </summary>
	private static string file;
    /// <summary>
    /// ReceiveAward sets this to false when an energy refill is refused because energy is already
    /// full; this class never sets it back to true.
    /// </summary>
    public static bool successFlag = true;
	
	// 角色
	private static int id,
					   clientno, rank, itemid,
					   idx, price;
	
	// 關卡物件
	public static int lvindex;
	
	// 時間相關
	public static int inttime;
	/// <summary>
	/// Captured once at the start of GetLocalData and used both for the offline energy calculation
	/// and for today's yyyyMMdd number.
	/// </summary>
	public static DateTime myDate;
	
	// 抽角相關
	private static int boxRoll, btype;
	
	// 製作訊息相關
	private static int makecount = 0,
					   makeindex = 6;
	/// <summary>
	/// Accumulates JSON strings joined by "&amp;&amp;" until makecount reaches makeindex, then
	/// DataToServer sends the whole batch.
	/// </summary>
	private static string serverval = string.Empty;

	// 玩家物件
	private static PlayMakerHashTableProxy[] mA_BagItemList;		// 打包道具的HashTable參考物件
	/// <summary>
	/// The seven proxy arrays are filled only by CreateUserData or LoadLocalUserData; the UI
	/// methods loop over them, so calling those methods first would hit null arrays.
	/// </summary>
	private static PlayMakerHashTableProxy[] mC_BagList;			// 打包玩家Userdata的HashTable參考物件
	private static PlayMakerArrayListProxy[] mI_Bag;				// 打包頭頭禮包獎勵的HashTable參考物件
	private static PlayMakerHashTableProxy[] mRole;					// 打包角色的HashTable參考物件
	private static PlayMakerArrayListProxy[] mH_BagLoginList;		// 打包登入回饋獎勵的ArrayList參考物件
	private static PlayMakerHashTableProxy[] mH_BagLoginHash;		// 打包登入回饋獎紅點
	private static PlayMakerHashTableProxy[] mUT_BagHash;           // 打包指導物件
	
	// 更新伺服器登入資料觸發認定
	public static bool UPDATE_SERVER_DATA = false;	// 原值false

	private static Dictionary<string, int> gn;
	private static Dictionary<string, int> gp;

	// 錯誤訊息區###
	private static bool runFlag = true;

	/// <summary>
	/// Tests for the player save under its relative path; LoadLocalUserData opens that file with
	/// FileMode.Open, so this check should precede it.
	/// </summary>
	public static bool CheckLocalFile()
	{
		return FunctionExtension.CheckFile ("PlayerData/Player.dat");
	}
	
	/// <summary>
	/// Same test for any relative path; the create and load paths use it to decide whether an
	/// existing Compensatory.dat is loaded or a new one is written.
	/// </summary>
	public static bool ChecCustomkLocalFile(string FILE_NAME)
	{
		return FunctionExtension.CheckFile (FILE_NAME);
	}

	//##################################
	//######### 玩家資料建立相關 #########
	//##################################
	
	// 全新創建玩家資料
	public static void CreateUserData()
	{
		// Caches every proxy component found on each bag object; later code picks the one it needs
		// by comparing referenceName, so several proxies may share one object.
		mA_BagItemList = ValueSetting.A_BAG.GetComponents<PlayMakerHashTableProxy> ();
		mC_BagList = ValueSetting.C_BAG.GetComponents<PlayMakerHashTableProxy> ();
		mI_Bag = ValueSetting.I_Bag.GetComponents<PlayMakerArrayListProxy> ();
		mRole = ValueSetting.ROLE_TABLE.GetComponents<PlayMakerHashTableProxy> ();
		mH_BagLoginList = ValueSetting.H_BAG.GetComponents<PlayMakerArrayListProxy> ();
		mH_BagLoginHash = ValueSetting.H_BAG.GetComponents<PlayMakerHashTableProxy> ();
		mUT_BagHash = ValueSetting.UT_Bag.GetComponents<PlayMakerHashTableProxy> ();
		
		string saveFileName = "Player";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		// Builds the absolute path, for example persistentDataPath + "/PlayerData/Player.dat"; the
		// CheckFile calls above use only the part after persistentDataPath.
		file = saveDirectory + saveFileName + ".dat";
		
		user = new userData ();
		user.userId = "1000";
		user.nickName = string.Empty;
		user.account = string.Empty;
		user.password = string.Empty;
		user.bindPlat = 0;
		user.communityCode = string.Empty;
		user.time = 0;
		user.fileTime = 0;
		user.starGold = 0;
		user.diamond = 5;
		user.energy = 5;
		user.limitEnergy = 5;
		user.useRoleId = "1";
		user.useModelId = string.Empty;
		// levelPro is a string holding map * 100 + stage, so "100" means map 1 with no stage
		// cleared; SetLevel_Nub and OperateLevelSuccess convert it back to an int.
		user.levelPro = "100";
		user.pricFlag = false;
		user.newGiftFlag = false;
		user.loginDay = 0;
		user.loginTime = 0;
		user.loginUpdateNo = 1;
		user.firstBuyEnergy = false;
		user.limitBoxNum = 5;
		user.playGameNum = 0;
		user.boxLevel = 0;
		user.boxType = "0";
		user.pumpNumber = 0;
		user.upLvNumber = 0;
		user.serverLevelPro = string.Empty;
		// Only items whose Props string starts with "1" get a key: 1001 to 1006 start at 3, 5001
		// at 1 and every other such item at 0; items without a key read back as null from the
		// Hashtable.
		user.item = new Hashtable ();
		for(int i = 0; i < ReadData.itemarray.Length; i++)
		{
			if(ReadData.itemarray[i].Props.Substring(0,1) == "1")
			{
				switch (ReadData.itemarray[i].ClientNo)
				{
				case 1001:
					user.item[ReadData.itemarray[i].ClientNo.ToString()] = 3;
					break;

				case 1002:
					user.item[ReadData.itemarray[i].ClientNo.ToString()] = 3;
					break;
					
				case 1003:
					user.item[ReadData.itemarray[i].ClientNo.ToString()] = 3;
					break;
					
				case 1004:
					user.item[ReadData.itemarray[i].ClientNo.ToString()] = 3;
					break;
					
				case 1005:
					user.item[ReadData.itemarray[i].ClientNo.ToString()] = 3;
					break;
					
				case 1006:
					user.item[ReadData.itemarray[i].ClientNo.ToString()] = 3;
					break;

				case 5001:
					user.item[ReadData.itemarray[i].ClientNo.ToString()] = 1;
					break;

				default:
					user.item[ReadData.itemarray[i].ClientNo.ToString()] = 0; 
					break;
				}
			}
		}
		
		// FileMode.Create truncates any existing Player.dat, so calling this on an existing player
		// wipes that progress.
		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, user);
		fileStream.Close();
		
		// The other records are created in turn; Compensatory.dat is loaded if it already exists,
		// so creating a fresh player does not reset compensation state.
		CreateMailData ();
		CreateRoleModelData ();
		CreateTaskData ();
		CreateActionData ();
		if (ChecCustomkLocalFile ("PlayerData/Compensatory.dat")) 
		{
			LoadLocalCompensatoryData();
		}else
		{
			CreateCompensatoryData();
		}
	}
	
	// 全新創建彩蛋獎勵的資料
	private static void CreateMailData()
	{
		string saveFileName = "Mail";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		mail = new mailData ();
		
		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, mail);
		fileStream.Close();
	}

	// 全新創建角色商城的資料
	private static void CreateRoleModelData()
	{
		string saveFileName = "Role";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		// isRoleId and isRoleLevel are parallel lists: index i in one gives the level of the role
		// at index i in the other, and every change below adds to or updates both together.
		role = new roleModelData ();
		role.isRoleId.Add (1);
		role.isRoleLevel.Add (1);
		role.SecPumpRole_One = false;
		role.FstPumpRole_One = false;
		
		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, role);
		fileStream.Close();
	}

	// 全新創建每日任務的資料
	private static void CreateTaskData()
	{
		string saveFileName = "Task";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		task = new taskData ();
		task.dayTaskNo = string.Empty;
		task.dayTaskMax = 0;
		task.dayTaskNumber = 0;
		task.dayTaskScore = 0;
		task.dayTaskState = 0;
		task.dayTaskDate = 0;
		task.ContinuousDay = 0;
		task.ContinuousTime = 0;
		// Five zero slots, one per day of the five-day continuous cycle that GetLocalData sums and
		// then clears.
		for (int i = 0; i < 5; i++)
		{
			task.ContinuousScore.Add(0);
		}
		task.ContinuousComplete = 0;
		
		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, task);
		fileStream.Close();
	}

	// 全新創建活動的資料
	private static void CreateActionData()
	{
		string saveFileName = "Action";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		action = new actionData ();
		action.receiveMealsDate = 0;
		
		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, action);
		fileStream.Close();
	}

	public static void CreateCompensatoryData()
	{
		string saveFileName = "Compensatory";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		compensatory = new compensatoryData ();
		compensatory.type02DataString = 0;
		
		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, compensatory);
		fileStream.Close();
	}
	
	// 讀取本地端玩家資料
	public static void LoadLocalUserData()
	{
		// Same proxy caching as CreateUserData; the load path needs it too because the UI methods
		// read these arrays whichever path ran.
		mA_BagItemList = ValueSetting.A_BAG.GetComponents<PlayMakerHashTableProxy> ();
		mC_BagList = ValueSetting.C_BAG.GetComponents<PlayMakerHashTableProxy> ();
		mI_Bag = ValueSetting.I_Bag.GetComponents<PlayMakerArrayListProxy> ();
		mRole = ValueSetting.ROLE_TABLE.GetComponents<PlayMakerHashTableProxy> ();
		mH_BagLoginList = ValueSetting.H_BAG.GetComponents<PlayMakerArrayListProxy> ();
		mH_BagLoginHash = ValueSetting.H_BAG.GetComponents<PlayMakerHashTableProxy> ();
		mUT_BagHash = ValueSetting.UT_Bag.GetComponents<PlayMakerHashTableProxy> ();
		
		string saveFileName = "Player";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		// This object is discarded as soon as Deserialize returns the stored one; FileMode.Open
		// throws if Player.dat is missing, so CheckLocalFile should be true first.
		user = new userData ();
		FileStream fileStream = new FileStream(file, FileMode.Open);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		user = (userData)binaryFormatter.Deserialize(fileStream);
		fileStream.Close();

		// Mail, Role, Task and Action files must all exist or their FileMode.Open throws; only
		// Compensatory falls back to creating a new file.
		LoadLocalMailData ();
		LoadLocalRoleModelData ();
		LoadLocalTaskData ();
		LoadLocalActionData ();
		if (ChecCustomkLocalFile ("PlayerData/Compensatory.dat")) 
		{
			LoadLocalCompensatoryData();
		}else
		{
			CreateCompensatoryData();
		}
	}
	
	// 讀取本地端彩蛋物件
	public static void LoadLocalMailData()
	{
		string saveFileName = "Mail";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";

		// The new object is replaced by the deserialized one; the same pattern repeats in every
		// LoadLocal method below.
		mail = new mailData ();
		FileStream fileStream = new FileStream(file, FileMode.Open);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		mail = (mailData)binaryFormatter.Deserialize(fileStream);
		fileStream.Close();
	}

	// 讀取本地端角色商城資料
	public static void LoadLocalRoleModelData()
	{
		string saveFileName = "Role";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		role = new roleModelData ();
		FileStream fileStream = new FileStream(file, FileMode.Open);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		role = (roleModelData)binaryFormatter.Deserialize(fileStream);
		fileStream.Close();
	}

	// 讀取本地端每日任務
	public static void LoadLocalTaskData()
	{
		string saveFileName = "Task";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		task = new taskData ();
		FileStream fileStream = new FileStream(file, FileMode.Open);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		task = (taskData)binaryFormatter.Deserialize(fileStream);
		fileStream.Close();
	}

	public static void LoadLocalActionData()
	{
		string saveFileName = "Action";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		action = new actionData ();
		FileStream fileStream = new FileStream(file, FileMode.Open);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		action = (actionData)binaryFormatter.Deserialize(fileStream);
		fileStream.Close();
	}

	public static void LoadLocalCompensatoryData()
	{
		string saveFileName = "Compensatory";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		compensatory = new compensatoryData ();
		FileStream fileStream = new FileStream(file, FileMode.Open);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		compensatory = (compensatoryData)binaryFormatter.Deserialize(fileStream);
		fileStream.Close();
	}
	
	//###################################
	//######### 玩家資料儲存相關 #########
	//###################################
	
	// 更新玩家資料
	public static void UpdateUserData()
	{
		// Order matters: energy and level are first copied in from the PlayMaker globals, then the
		// record is written, then the five other records, and finally UpdateGiveUI pushes the
		// saved values back to the UI.
		Debuger.Log ("UpdateUserData");
		
		string saveFileName = "Player";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";
		
		// Energy and its countdown are taken from the globals only while IS_UPDATETIME is set;
		// otherwise the stored values and fileTime stay as they are.
		if (ValueSetting.IS_UPDATETIME) 
		{
			DateTime myNow = DateTime.Now;
			user.energy = FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value;
			// "Full" clears the countdown; a "mm:ss" value becomes seconds, so "03:20" gives 200;
			// any other text leaves user.time unchanged.
			if(FsmVariables.GlobalVariables.GetFsmString("Anima_Time").Value == "Full")
			{
				user.time = 0;
			}else if(FsmVariables.GlobalVariables.GetFsmString("Anima_Time").Value.IndexOf(":") != -1)
			{
				user.time = OperateSec(FsmVariables.GlobalVariables.GetFsmString("Anima_Time").Value.Split(':'));
			}
			// This FILETIME stamp is what opereStartEergy compares against on the next start to
			// grant offline energy.
			user.fileTime = myNow.ToFileTime();
		}

		Debuger.Log("------能量上限 : " + FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value);
		Debuger.Log("------能量 : " + FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value);
		
		// 關卡進度
		int tmpLevel = FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value;
		Debuger.Log("------關卡 : " + tmpLevel);
		// Progress only moves forward: a Level_Nub below the stored levelPro is ignored.
		if(tmpLevel > Convert.ToInt32(user.levelPro))
		{
			user.levelPro = tmpLevel.ToString();
		}

		// 更新玩家資料至伺服器
		if (user.communityCode != string.Empty && FunctionExtension.CheckNet () && UPDATE_SERVER_DATA) 
		{
			UserDataMakeJsonToString (user);
		}

		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, user);
		fileStream.Close();
		
		// Each of these repeats the same server condition, so when it holds all six JSON strings
		// arrive together and fill exactly one batch of makeindex.
		UpdateMailData ();
		UpdateToleModelData ();
		UpdateTaskData ();
		UpdateActionData ();
		UpdateCompensatoryData ();
		UpdateGiveUI ();
	}

	// 計算秒數
	private static int OperateSec(string[] time)
	{
		// Converts a "minutes:seconds" pair into seconds, e.g. ["04","05"] gives 245; it needs at
		// least two numeric parts or Convert throws.
		return Convert.ToInt32(time[0]) * 60 + Convert.ToInt32(time[1]);
	}
	
	// 更新彩蛋獎勵
	private static void UpdateMailData()
	{
		Debuger.Log ("UpdateMailData");
		
		string saveFileName = "Mail";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";

		// 更新玩家獎勵資料至伺服器
		if (user.communityCode != string.Empty && FunctionExtension.CheckNet () && UPDATE_SERVER_DATA) 
		{
			MailDataMakeJsonToString (mail);
		}
		
		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, mail);
		fileStream.Close();
	}

	// 更新角色商城
	private static void UpdateToleModelData()
	{
		Debuger.Log ("UpdateToleModelData");
		
		string saveFileName = "Role";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";

		// 更新玩家角色資料至伺服器
		if (user.communityCode != string.Empty && FunctionExtension.CheckNet () && UPDATE_SERVER_DATA) 
		{
			RoleDataMakeJsonToString (role);
		}

		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, role);
		fileStream.Close();
	}

	// 更新每日任務
	private static void UpdateTaskData()
	{
		Debuger.Log ("UpdateTaskData");
		
		string saveFileName = "Task";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";

		// 更新玩家每日任務資料至伺服器
		if (user.communityCode != string.Empty && FunctionExtension.CheckNet () && UPDATE_SERVER_DATA) 
		{
			TaskDataMakeJsonToString (task);
		}

		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, task);
		fileStream.Close();
	}

	// 更新活動資料
	private static void UpdateActionData()
	{
		Debuger.Log ("UpdateActionData");
		
		string saveFileName = "Action";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";

		// 更新玩家活動資料至伺服器
		if (user.communityCode != string.Empty && FunctionExtension.CheckNet () && UPDATE_SERVER_DATA) 
		{
			ActionDataMakeJsonToString (action);
		}

		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, action);
		fileStream.Close();
	}

	// 更新補償資料
	private static void UpdateCompensatoryData()
	{
		Debuger.Log ("UpdateCompensatoryData");
		
		string saveFileName = "Compensatory";
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		//判断文件夹是否存在，如果不存在，那么创建
		if (!Directory.Exists(saveDirectory))
		    Directory.CreateDirectory(saveDirectory);
		
		file = saveDirectory + saveFileName + ".dat";

		// 更新玩家補償資料至伺服器
		if (user.communityCode != string.Empty && FunctionExtension.CheckNet () && UPDATE_SERVER_DATA) 
		{
			CompensatoryDataMakeJsonToString (compensatory);
		}

		FileStream fileStream = new FileStream(file, FileMode.Create);
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(fileStream, compensatory);
		fileStream.Close();
	}
	
	// 刪除本地端玩家資料
	public static void DeleteLocalFile() {
		// Deletes the whole PlayerData folder recursively, which removes all six .dat files
		// including Compensatory.dat.
		string saveDirectory = Application.persistentDataPath + "/" + "PlayerData/";
		
		if (Directory.Exists(saveDirectory)) {
			DirectoryInfo delDir = new DirectoryInfo(saveDirectory);
			delDir.Delete(true);
		}
	}
	
	//########################################
	//######### 玩家存檔檔案轉移功能區 #########
	//########################################

	// 取得玩家的存檔資料至遊戲中
	public static void GetLocalData()
	{
		Debuger.Log("GetLocalData");
		// Read once so that the energy calculation and today's date below agree even if the clock
		// passes midnight during the method.
		myDate = DateTime.Now;
		// Must run before the login-reward loop further down, which iterates
		// ReadData.localloginawardarray filled here.
		ReadLocalLoginAwardData ();
        //資料轉移到遊戲場景上
        FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value = Convert.ToInt32(user.userId);
        FsmVariables.GlobalVariables.GetFsmString("_UserName").Value = user.nickName;
		FsmVariables.GlobalVariables.GetFsmInt("Money_GNub").Value = user.diamond;
		FsmVariables.GlobalVariables.GetFsmInt("Money_SNub").Value = user.starGold;
		SetLevel_Nub ();
		// Runs before energy is pushed to the globals because it rewrites user.energy and
		// user.time from the offline time.
		opereStartEergy();
		
		Debuger.Log (user.limitEnergy);
		Debuger.Log (user.energy);
		Debuger.Log (user.time);
		// Records the session start in seconds since launch for later play-time measurements.
		TALRIVIAProtocol.PLAY_GAME_TIME = Time.realtimeSinceStartup;
		
		FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value = user.limitEnergy;
		FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value = user.energy;
		FsmVariables.GlobalVariables.GetFsmInt("Anima_TimeInt").Value = user.time;
		
		Debuger.Log("----------能量上限 : " + FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value);
		Debuger.Log("----------能量 : " + FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value);
		
		// 把角色存檔的資料丟給玩家_u
		for (int i = 0; i < mC_BagList.Length; i++) 
		{
			// Only the proxy named "C_Bag" gets the current role's client number; the j assignment
			// and break both leave the search once useRoleId matches a role Id.
			if (mC_BagList [i].referenceName.ToString () == "C_Bag") 
			{
				for (int j = 0; j < ReadData.rolearray.Length; j++) 
				{
					if(Convert.ToInt32(user.useRoleId) == ReadData.rolearray[j].Id)
					{
						mC_BagList [i].hashTable ["NowRole"] = Convert.ToInt32(ReadData.rolearray[j].ClientNo);
						j = ReadData.rolearray.Length;
						break;
					}
				}
				// NowAdorn is set only when a model is selected; an empty useModelId leaves
				// whatever value the table already had.
				if(user.useModelId != string.Empty)
				{
					for (int j = 0; j < ReadData.showmodelarray.Length; j++)
					{
						if(Convert.ToInt32(user.useModelId) == ReadData.showmodelarray[j].Id)
						{
							mC_BagList [i].hashTable ["NowAdorn"] = Convert.ToInt32(ReadData.showmodelarray[j].ClientNo);
							j = ReadData.showmodelarray.Length;
							break;
						}
					}
				}
				break;
			}
		}
		// For each owned role, finds the proxy named after that role's client number and writes
		// its level, capped at 5; roles missing from rolearray or without a proxy are skipped.
		for (int i = 0; i < role.isRoleId.Count; i++) 
		{
			for (int j = 0; j < ReadData.rolearray.Length; j++) {
				if(Convert.ToInt32(role.isRoleId[i]) == ReadData.rolearray[j].Id)
				{
					for (int k = 0; k < mRole.Length; k++) 
					{
						if(ReadData.rolearray[j].ClientNo.ToString() == mRole[k].referenceName)
						{
							if(Convert.ToInt32(role.isRoleLevel[i]) > 5)
							{
								mRole[k].hashTable["LV"] = 5;
							}else
							{
								mRole[k].hashTable["LV"] = Convert.ToInt32(role.isRoleLevel[i]);
							}
							break;
						}
					}
					break;
				}
			}
		}
		// Marks every owned model's client number with 1 in the "AdornHave" table; entries are
		// only set, never cleared here.
		for (int i = 0; i < mRole.Length; i++) 
		{
			if(mRole[i].referenceName == "AdornHave")
			{
				for (int j = 0; j < role.isModelId.Count; j++) 
				{
					for (int k = 0; k < ReadData.showmodelarray.Length; k++) {
						if(Convert.ToInt32(role.isModelId[j].ToString()) == ReadData.showmodelarray[k].Id)
						{
							mRole[i].hashTable[ReadData.showmodelarray[k].ClientNo.ToString()] = 1;
							break;
						}
					}
				}
				break;
			}
		}
		
		// Copies the counts of items 1001 to 1006 into the "A_Bag" table; other items are not
		// shown there.
		for (int i = 0; i < mA_BagItemList.Length; i++) 
		{
			if (mA_BagItemList[i].referenceName == "A_Bag") 
			{
				mA_BagItemList[i].hashTable["1001"] = user.item["1001"];
				mA_BagItemList[i].hashTable["1002"] = user.item["1002"];
				mA_BagItemList[i].hashTable["1003"] = user.item["1003"];
				mA_BagItemList[i].hashTable["1004"] = user.item["1004"];
				mA_BagItemList[i].hashTable["1005"] = user.item["1005"];
				mA_BagItemList[i].hashTable["1006"] = user.item["1006"];
				break;
			}
		}
		
		for (int i = 0; i < mC_BagList.Length; i++) 
		{
			// For each ticket type with a positive count, if PumpRoleAlternateOperate finds no
			// candidate (every role in that pool is owned at level 5), the tickets are converted
			// into currency by PlayerBounsChangeCoin, which also saves, and the UI count becomes
			// 0.
			if (mC_BagList [i].referenceName.ToString () == "ToyTicket") 
			{
				List<int> recheck = new List<int>();
				if(Convert.ToInt32(user.item["5001"].ToString()) > 0)
				{
					recheck = PumpRoleAlternateOperate(5001);
					if(recheck.Count <= 0)
					{
						PlayerBounsChangeCoin(5001);
						mC_BagList[i].hashTable["5001"] = 0;
					}else
					{
						mC_BagList[i].hashTable["5001"] = user.item["5001"];
					}
				}else
				{
					mC_BagList[i].hashTable["5001"] = user.item["5001"];
				}
				
				if(Convert.ToInt32(user.item["5002"].ToString()) > 0)
				{
					recheck = PumpRoleAlternateOperate(5002);
					if(recheck.Count <= 0)
					{
						PlayerBounsChangeCoin(5002);
						mC_BagList[i].hashTable["5002"] = 0;
					}else
					{
						mC_BagList[i].hashTable["5002"] = user.item["5002"];
					}
				}else
				{
					mC_BagList[i].hashTable["5002"] = user.item["5002"];
				}
				break;
			}
		}
		
		// These flags tell other parts of the game to refresh their panels on their next check.
		TALRIVIAProtocol.UPDATE_NEW_GIFT = true;
		TALRIVIAProtocol.UPDATE_BUY_POWER = true;
		TALRIVIAProtocol.EXTENSION_POWER_FLAG = true;
		
		// Every proxy list is cleared; only while pricFlag is false are they refilled from
		// firststorearray, so once it is true the lists stay empty.
		for (int i = 0; i < mI_Bag.Length; i++)
		{
			mI_Bag[i].arrayList.Clear();
			if(user.pricFlag == false)
			{
				for(int j = 0; j < ReadData.firststorearray.Length; j++)
				{
					switch(mI_Bag[i].referenceName)
					{
					// RewardID gets the client number of each item whose ItemId matches the
					// entry's AwardId, and RewardNub gets the matching amount, so the two lists
					// line up by index.
					case "RewardID":
						for(int k = 0; k < ReadData.itemarray.Length; k++)
						{
							if(ReadData.firststorearray[j].AwardId == ReadData.itemarray[k].ItemId)
							{
								mI_Bag[i].arrayList.Add(ReadData.itemarray[k].ClientNo);
							}
						}
						break;
						
					case "RewardNub":
						mI_Bag[i].arrayList.Add(ReadData.firststorearray[j].Nunber);
						break;

					// Any other list name sets j past the end, so the inner loop stops after its
					// first pass and adds nothing.
					default:
						j = ReadData.firststorearray.Length;
						break;
					}
				}
			}
		}
		
		// Copies the box state into the shared box data; UpdateLocalFileBoxLevelAndType changes
		// the user fields, and later saves copy them back through UpdateGiveUI.
		ValueSetting.GET_BOX_DATA.totalNumber = user.limitBoxNum;
		ValueSetting.GET_BOX_DATA.count = user.playGameNum;
		ValueSetting.GET_BOX_DATA.level = user.boxLevel;
		ValueSetting.GET_BOX_DATA.type = user.boxType;
		
		// The four mail lists are parallel; AwardToMail always appends to all four, and this loop
		// relies on kind, number and messageId having at least as many entries as award.
		ValueSetting.GET_MAIL_AWARD_DATA = new GetMailAward ();
		for (int i = 0; i < mail.award.Count; i++) 
		{
			ValueSetting.GET_MAIL_AWARD_DATA.kind.Add(mail.kind[i]);
			ValueSetting.GET_MAIL_AWARD_DATA.award.Add(mail.award[i]);
			ValueSetting.GET_MAIL_AWARD_DATA.awardNumber.Add(mail.number[i]);
			ValueSetting.GET_MAIL_AWARD_DATA.message.Add(mail.messageId[i]);
		}
		
		// Today as an eight-digit number, year * 10000 + month * 100 + day, compared against the
		// stored task and login dates.
		inttime = Convert.ToInt32(myDate.ToString("yyyyMMdd"));
		Debuger.Log("--------------今日時間 : " + inttime);
		Debuger.Log("dayTaskDate : " + task.dayTaskDate);
		Debuger.Log("day : "+task.ContinuousDay);
		// A date different from the stored task date means a new day, which picks a new task,
		// advances the five-day cycle and resets receiveMealsId.
		if(task.dayTaskDate != inttime)
		{
			int taskServerNo;
			// With int arguments Random.Range excludes the upper bound, so custom login, no
			// network or SERVER_TO_LOCAL draw from 1 to Length - 1, and the online case from 1 to
			// Length.
			if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.custom_Type || FunctionExtension.CheckNet() == false || ValueSetting.SERVER_TO_LOCAL == true)
			{
				taskServerNo = UnityEngine.Random.Range(1, ReadData.taskarray.Length);
			}else
			{
				taskServerNo = UnityEngine.Random.Range(1, ReadData.taskarray.Length + 1);
			}
			
			// Below levelPro 301 a draw of 4 is replaced by 1.
			if(Convert.ToInt32(user.levelPro) < 301 && taskServerNo == 4)
			{
				taskServerNo = 1;
			}
			
			Debuger.Log("taskServerNo : " + taskServerNo);
			for (int i = 0; i < ReadData.taskarray.Length; i++) 
			{
				// If no task row has the drawn Id, the task fields and dayTaskDate stay unchanged,
				// so the rollover runs again on the next load that day.
				if(ReadData.taskarray[i].Id == taskServerNo)
				{
					task.dayTaskNo = ReadData.taskarray[i].No.ToString();
					task.dayTaskNumber = 0;
					// The goal is Max plus a random share between -30% and +40%, rounded: Max 10
					// gives 7 to 14; the score is 1, 2 or 3 because the int upper bound is
					// excluded.
					task.dayTaskMax = ReadData.taskarray[i].Max + Mathf.RoundToInt(ReadData.taskarray[i].Max * UnityEngine.Random.Range(-0.3f, 0.4f));
					task.dayTaskScore = UnityEngine.Random.Range(1,4);
					task.dayTaskState = 0;
					task.dayTaskDate = inttime;
				}
			}
			// On day 5 the five daily scores are summed, for example 3+2+1+3+2 = 11, and every
			// award tier whose MinScore..MaxScore range holds the sum is mailed with its own
			// message box; then the cycle restarts at day 1.
			if(task.ContinuousDay == 5)
			{
				task.ContinuousDay = 1;
				int everyScore = 0;
				for (int i = 0; i < task.ContinuousScore.Count; i++) 
				{
					everyScore += task.ContinuousScore[i];
				}
				for (int i = 0; i < ReadData.taskawardarray.Length; i++) 
				{
					if(ReadData.taskawardarray[i].MinScore <= everyScore && everyScore <= ReadData.taskawardarray[i].MaxScore)
					{
						AwardToMail(ReadData.taskawardarray[i].kind,
							            ReadData.taskawardarray[i].Award,
							            ReadData.taskawardarray[i].Number,
						            	"4");
						MessageBox.CreateMessageBox(40, null);
					}
				}
				// Clears a fixed five slots, so ContinuousScore must hold at least five entries;
				// CreateTaskData creates exactly five.
				for (int i = 0; i < 5; i++) 
				{
					task.ContinuousScore[i] = 0;
				}
			}else
			{
				task.ContinuousDay++;
			}
			
			action.receiveMealsId = 0;
		}
		ValueSetting.EVERY_DAY_TASK_DATA.taskNo = task.dayTaskNo;
		ValueSetting.EVERY_DAY_TASK_DATA.number = task.dayTaskNumber;
		ValueSetting.EVERY_DAY_TASK_DATA.max = task.dayTaskMax;
		ValueSetting.EVERY_DAY_TASK_DATA.score = task.dayTaskScore;
		ValueSetting.CONTINOUS_AWARD_DATA.day = task.ContinuousDay;
		// localScore is padded to five slots only on first use; the copy below then needs
		// ContinuousScore to have no more entries than localScore.
		if(ValueSetting.CONTINOUS_AWARD_DATA.localScore.Count == 0)
		{
			for (int i = 0; i < 5; i++) 
			{
				ValueSetting.CONTINOUS_AWARD_DATA.localScore.Add(0);
			}
		}
		for (int i = 0; i < task.ContinuousScore.Count; i++) 
		{
			ValueSetting.CONTINOUS_AWARD_DATA.localScore[i] = task.ContinuousScore[i];
		}
		Debuger.Log("day : "+task.ContinuousDay);
		Debuger.Log("day : "+ValueSetting.CONTINOUS_AWARD_DATA.day);
		ValueSetting.mSetEveryDayDataFlag = true;
		
		// All five login lists are cleared, then refilled only when today's reward is still open
		// (loginTime is not today) and loginDay is not 12; otherwise they stay empty.
		for (int i = 0; i < mH_BagLoginList.Length; i++)
		{
			if(mH_BagLoginList[i].referenceName == "TimeInfo" ||
			   mH_BagLoginList[i].referenceName == "RewardID" ||
			   mH_BagLoginList[i].referenceName == "RewardNub" ||
			   mH_BagLoginList[i].referenceName == "CheckReceive" ||
			   mH_BagLoginList[i].referenceName == "TodayCollection")
			{
				mH_BagLoginList[i].arrayList.Clear();
			}
			// UI_Version "CH" selects the localized day label; any other value uses "Day" followed
			// by the number.
			if(inttime != user.loginTime && user.loginDay != 12)
			{
				string uiver = FsmVariables.GlobalVariables.FindFsmString("UI_Version").Value;
				for(int j = 0; j < ReadData.localloginawardarray.Length; j++)
				{
					switch(mH_BagLoginList[i].referenceName)
					{
					case "TimeInfo":
						if(uiver == "CH")
						{
							mH_BagLoginList[i].arrayList.Add("第"+ (j + 1) + "天");
						}else
						{
							mH_BagLoginList[i].arrayList.Add("Day"+ (j + 1));
						}
						break;
						
					case "RewardID":
						for(int k = 0; k < ReadData.itemarray.Length; k++)
						{
							if(ReadData.localloginawardarray[j].Award == ReadData.itemarray[k].ItemId)
							{
								mH_BagLoginList[i].arrayList.Add(ReadData.itemarray[k].ClientNo);
							}
						}
						break;
						
					case "RewardNub":
						mH_BagLoginList[i].arrayList.Add(ReadData.localloginawardarray[j].Number);
						break;
						
					// With loginDay 3, CheckReceive is 1,1,1,0,0,... and TodayCollection is
					// 0,0,0,1,2,2,...: past days, the day to claim today, and future days.
					case "CheckReceive":
						if(j < user.loginDay)
						{
							mH_BagLoginList[i].arrayList.Add(1);
						}else
						{
							mH_BagLoginList[i].arrayList.Add(0);
						}
						break;
						
					case "TodayCollection":
						if(j < user.loginDay)
						{
							mH_BagLoginList[i].arrayList.Add(0);
						}else if(j == user.loginDay)
						{
							mH_BagLoginList[i].arrayList.Add(1);
						}else
						{
							mH_BagLoginList[i].arrayList.Add(2);
						}
						break;
					}
					
				}
			}
		}

		for (int i = 0; i < mH_BagLoginHash.Length; i++) 
		{
			if(mH_BagLoginHash[i].referenceName == "EverDayReward")
			{
				// TodayReceive is 1 only when the same condition that filled the lists above
				// holds, so the badge and the lists agree.
				if(inttime == user.loginTime || user.loginDay == 12)
				{
					mH_BagLoginHash[i].hashTable["TodayReceive"] = 0;
				}else
				{
					mH_BagLoginHash[i].hashTable["TodayReceive"] = 1;
				}
			}
		}
		
		// Saves the rolled-over task, cycle and converted tickets at once and refreshes the UI
		// through UpdateGiveUI before the analytics call.
		UpdateUserData ();
	//GameAnalytics
		GameAnalytics.UserLoginData();
	}

	/// <summary>
	/// Marks guide keys in the "UT_Value" table as done (1) by progress thresholds; with levelPro
	/// 105 only the 101, 102 and 103 groups are set, and keys are only ever set, never cleared.
	/// </summary>
	public static void SetStudy()
	{
		for (int i = 0; i < mUT_BagHash.Length; i++) 
		{
			if(mUT_BagHash[i].referenceName == "UT_Value")
			{
				int levelPro = System.Convert.ToInt32(user.levelPro);
				if(101 <= levelPro)
				{
					mUT_BagHash[i].hashTable["UT10100"] = 1;
					mUT_BagHash[i].hashTable["UT10200"] = 1;
					mUT_BagHash[i].hashTable["UT10300"] = 1;
					mUT_BagHash[i].hashTable["UT10400"] = 1;
					mUT_BagHash[i].hashTable["UT10500"] = 1;
					mUT_BagHash[i].hashTable["UT10600"] = 1;
				}
				if(102 <= levelPro)
				{
					mUT_BagHash[i].hashTable["UT10700"] = 1;
					mUT_BagHash[i].hashTable["UT10800"] = 1;
				}
				if(103 <= levelPro)
				{
					mUT_BagHash[i].hashTable["UT11300"] = 1;
				}
				if(106 <= levelPro)
				{
					mUT_BagHash[i].hashTable["UT11400"] = 1;
					mUT_BagHash[i].hashTable["UT12900"] = 1;
				}
				if(108 <= levelPro)
				{
					mUT_BagHash[i].hashTable["UT12700"] = 1;
					// The 116xx to 120xx keys need both levelPro 108 or more and a first draw
					// already made from the 5001 pool.
					if(role.SecPumpRole_One == true)
					{
						mUT_BagHash[i].hashTable["UT11600"] = 1;
						mUT_BagHash[i].hashTable["UT11700"] = 1;
						mUT_BagHash[i].hashTable["UT11800"] = 1;
						mUT_BagHash[i].hashTable["UT11900"] = 1;
						mUT_BagHash[i].hashTable["UT12000"] = 1;
					}
				}
				// This threshold is strict, so levelPro 110 does not set these keys while 111
				// does.
				if(levelPro > 110)
				{
					mUT_BagHash[i].hashTable["UT12100"] = 1;
					mUT_BagHash[i].hashTable["UT12200"] = 1;
					mUT_BagHash[i].hashTable["UT12300"] = 1;
				}
				if(203 <= levelPro)
				{
					mUT_BagHash[i].hashTable["UT11500"] = 1;
				}
				if(user.firstBuyEnergy)
				{
					mUT_BagHash[i].hashTable["UT12500"] = 1;
					mUT_BagHash[i].hashTable["UT12600"] = 1;
				}
				if(301 <= levelPro)
				{
					mUT_BagHash[i].hashTable["UT11100"] = 1;
				}
			}
		}
	}

	public static void SetLevel_Nub()
	{
		Debuger.Log ("SetLevel_Nub");
		// The map is the hundreds part of levelPro: 305 gives map 3.
		ValueSetting.StartLevelMap = Mathf.FloorToInt(Convert.ToInt32(user.levelPro) * 0.01f);
		
		// 目前關卡進度Text
		TALRIVIAProtocol.currGoalLevel = Convert.ToUInt16(user.levelPro);
		
		FunctionExtension.SetUserLevel(TALRIVIAProtocol.currGoalLevel);
		FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value = (int)TALRIVIAProtocol.currGoalLevel;
		Debuger.Log(FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value);
	}

	/// <summary>
	/// Grants offline energy: one point per 300 seconds since fileTime, with the leftover seconds
	/// taken off the current countdown; a zero fileTime or already-full energy just sets full
	/// energy and a 300-second countdown.
	/// </summary>
	private static void opereStartEergy()
	{
		Debuger.Log("opereStartEergy------------");
		Debuger.Log(user.limitEnergy);
		Debuger.Log(user.energy);
		Debuger.Log(user.time);
		Debuger.Log(user.fileTime);
		int usertime = user.time; //剩餘時間
		if(user.fileTime != 0 && user.energy != user.limitEnergy) //判斷時間差與回復體力
		{
			long currentTime = myDate.ToFileTime();
			int areaTime, getEnergy, overTime;
			// FILETIME counts 100-nanosecond ticks, so multiplying the difference by 1e-7 gives
			// seconds.
			areaTime = Convert.ToInt32((currentTime - user.fileTime) * 1e-07f);
			getEnergy = areaTime / 300;
			overTime = areaTime % 300;
			// Example with limit 5: 700 s offline, energy 1, countdown 120 gives 2 points and 100
			// s over, so energy 3 and countdown 20; with 150 s over instead, the countdown runs
			// out, one more point is added and the countdown becomes |120 - 150| = 30.
			if(user.energy + getEnergy < user.limitEnergy)
			{
				user.energy += getEnergy;
				if(usertime - overTime > 0)
				{
					user.time -= overTime;
				}else
				{
					// When the extra point reaches the limit, energy is clamped there and the
					// countdown resets to 300.
					if(user.energy + 1 >= user.limitEnergy)
					{
						user.energy = user.limitEnergy;
						user.time = 300;
					}else
					{
						user.energy ++;
						user.time = Mathf.Abs(usertime - overTime);
					}
				}
			}else
			{
				user.time = 300;
				user.energy = user.limitEnergy;
			}
		}else
		{
			user.time = 300;
			user.energy = user.limitEnergy;
		}
	}
	
	/// <summary>
	/// Only the limit is pushed here; current energy and its countdown are left untouched.
	/// </summary>
	public static void SetFocusAppEergy()
	{
		Debuger.Log("SetFocusAppEergy------------");
		FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value = user.limitEnergy;
		Debuger.Log("------------OK : " + FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value);
	}
	
	/// <summary>
	/// pro must look like "MM?SS" with a separator at index 2: "01-05" becomes "0105", i.e. 105,
	/// and "12-03" becomes 1203, the same map * 100 + stage form as levelPro.
	/// </summary>
	public static void OperateLevelSuccess(string pro, int score, int star)
	{		
		int startgold = 0;
		Debuger.Log("pro : " + pro);
		int newlevelpro = Convert.ToInt32 (pro.Substring (0, 2) + pro.Substring (3, 2));
		Debuger.Log("newlevelpro : " + newlevelpro);
		// Only a newer level raises levelPro, asks the server for map bonus data and updates the
		// analytics level.
		if (newlevelpro > Convert.ToInt32 (user.levelPro)) 
		{
			user.levelPro = newlevelpro.ToString ();
			GetServerMapBunsData();

			//GameAnalytics
			//更新玩家等級參數
			FunctionExtension.SetUserLevel(Convert.ToInt32(user.levelPro));
			GameAnalytics.SetLevel();
		}
		// lvindex is (map - 1) * 10 + (stage - 1): 105 gives 0 * 10 + 4 = 4 and 1203 gives 11 * 10
		// + 2 = 112; the stage digits sit at index 1 or 2 depending on the digit count.
		if(newlevelpro.ToString().Length == 3)
		{
			lvindex = ((Convert.ToInt32(newlevelpro * 0.01f)-1) * 10) + (Convert.ToInt32(newlevelpro.ToString().Substring(1,2))-1);
		}else
		{
			lvindex = ((Convert.ToInt32(newlevelpro * 0.01f)-1) * 10) + (Convert.ToInt32(newlevelpro.ToString().Substring(2,2))-1);
		}
		Debuger.Log("lvindex : " + lvindex);
		// With role "2" in use, star gold is (level of the "3002" role proxy + 1) * star, so level
		// 2 and 3 stars give 9; otherwise it is just the star count.
		if(user.useRoleId == "2")
		{
			for (int i = 0; i < mRole.Length; i++)
			{
				if("3002" == mRole[i].referenceName)
				{
					startgold = (Convert.ToInt32(mRole[i].hashTable["LV"]) + 1)*star;
					break;
				}
			}
		}else
		{
			startgold = star;
		}
		// levelscore and levelStar are parallel lists indexed by lvindex: a level at the end is
		// appended, a level past the end is reached by padding zeros first, and an existing one is
		// kept unless the new score is higher.
		if (user.levelscore.Count == lvindex) {
			user.levelscore.Add(score);
			user.levelStar.Add(star);

			//sever-關卡
			LevelDataServer(newlevelpro, score, star);

		} else if (user.levelscore.Count < lvindex) {
			// Example: Count 3 and lvindex 5 add two zero entries at 3 and 4, then the new result
			// at 5.
			int idx = lvindex - user.levelscore.Count;
			Debuger.Log ("idx = " + idx);
			for (int i = 0; i < idx; i++) {
				user.levelscore.Add (0);
				user.levelStar.Add(0);
			}
			user.levelscore.Add (score);
			user.levelStar.Add(star);

			//sever-關卡
			LevelDataServer(newlevelpro, score, star);

		} else if (user.levelscore.Count > lvindex) {
			if (score > user.levelscore [lvindex]) {
				user.levelscore [lvindex] = score;

				//sever-關卡
				LevelDataServer(newlevelpro, score, star);
			}else 
			{
				// A replay that does not beat the score still reports the level number to the
				// server when logged in.
				if(CheckLoginServer())
				{
					MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)newlevelpro);
					MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 1);
				}
			}
			// Stars are kept at their best independently of the score, but only in this branch;
			// the new-entry branches store the given stars directly.
			if(star > user.levelStar [lvindex])
			{
				user.levelStar [lvindex] = star;
			}
		}

		// Star gold is added after the score bookkeeping, saved, and pushed to the global.
		user.starGold += startgold;
		UpdateUserData();
		FsmVariables.GlobalVariables.GetFsmInt("Money_SNub").Value = user.starGold;
	}

	/// <summary>
	/// Online, a stage part of 10 or more (for example levelPro 210) sends the map number 2 to the
	/// server; offline, entering a new map one above StartLevelMap at stage 0 or 1 clears
	/// stageBunNum and raises SET_LOCAL_BUNS02.
	/// </summary>
	private static void GetServerMapBunsData()
	{
		if(CheckLoginServer())
		{
			if(Convert.ToInt32(user.levelPro) % 100 > 9)
			{
				int map = Mathf.FloorToInt(Convert.ToInt32(user.levelPro) * 0.01f);
				Debuger.Log("m = " + map);
				MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)map);
				MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 5);
			}
		}else if(user.stageBunNum.Count > 0)
		{
			int map = Mathf.FloorToInt(Convert.ToInt32(user.levelPro) * 0.01f);
			if((map - ValueSetting.StartLevelMap) == 1
			   && Convert.ToInt32(user.levelPro) % 100 < 2)
			{
				user.stageBunNum = new List<int>();
				ValueSetting.SET_LOCAL_BUNS02 = true;
			}
		}
	}
	
	// 抽角相關
	public static List<int> PumpRoleAlternateOperate(int typeValue)
	{
		// Lists the pool's role Ids that are not owned or are below level 5; an empty list means
		// every role in that pool is owned at level 5, and any typeValue other than 5001 or 5002
		// also returns an empty list.
		List<int> candidates = new List<int>();
		switch(typeValue)
		{
		case 5001:
			Debuger.Log("寒酸梅子");
			for(int i = 0; i < ReadData.secondpumprolearray.Length; i++)
			{
				int roleIndex = SearchRoleList(ReadData.secondpumprolearray[i].Id);
				if(roleIndex == -1)
				{
					candidates.Add(ReadData.secondpumprolearray[i].Id);
				}else 
				{
					if(role.isRoleLevel[roleIndex] < 5)
					{
						candidates.Add(ReadData.secondpumprolearray[i].Id);
					}
				}
			}
			break;
			
		case 5002:
			Debuger.Log("特級商務");
			for(int i = 0; i < ReadData.firstpumprolearray.Length; i++)
			{
				int roleIndex = SearchRoleList(ReadData.firstpumprolearray[i].Id);
				if(roleIndex == -1)
				{
					candidates.Add(ReadData.firstpumprolearray[i].Id);
				}else 
				{
					if(role.isRoleLevel[roleIndex] < 5)
					{
						candidates.Add(ReadData.firstpumprolearray[i].Id);
					}
				}
			}
			break;
		}
		return candidates;
	}
	
	/// <summary>
	/// Weighted draw: Values are added row by row until the total reaches ceil(pumpValue); with
	/// values 10, 30, 60 and pumpValue 35.2 the target is 36 and the second row wins at a total of
	/// 40.
	/// </summary>
	public static void PumpRole(int typeValue, float pumpValue, int alternateRole)
	{
		int rtmp;
		int valueCount = 0;
		ValueSetting.PUMP = true;
		user.pumpNumber++;
		Debuger.Log ("1.PumpRole : " + pumpValue);

		switch(typeValue)
		{
		case 5001:
			// The first draw from each pool uses its _one table and sets the flag, so every later
			// draw uses the regular table; the flag is saved with the role record.
			if(role.SecPumpRole_One == false)
			{
				Debuger.Log("寒酸梅子首抽");
				role.SecPumpRole_One = true;
				for(int i = 0; i < ReadData.secondpumprole_onearray.Length; i++)
				{
					valueCount += ReadData.secondpumprole_onearray[i].Value;
					if(valueCount >= Mathf.CeilToInt(pumpValue))
					{
						id = ReadData.secondpumprole_onearray[i].Id;
						i = ReadData.secondpumprole_onearray.Length;
						break;
					}
				}
			}else
			{
				Debuger.Log("寒酸梅子抽");
				for(int i = 0; i < ReadData.secondpumprolearray.Length; i++)
				{
					valueCount += ReadData.secondpumprolearray[i].Value;
					if(valueCount >= Mathf.CeilToInt(pumpValue))
					{
						id = ReadData.secondpumprolearray[i].Id;
						i = ReadData.secondpumprolearray.Length;
						break;
					}
				}
			}
			break;
			
		case 5002:
			if(role.FstPumpRole_One == false)
			{
				Debuger.Log("特級商務首抽");
				role.FstPumpRole_One = true;
				for(int i = 0; i < ReadData.firstpumprole_onearray.Length; i++)
				{
					valueCount += ReadData.firstpumprole_onearray[i].Value;
					if(valueCount >= Mathf.CeilToInt(pumpValue))
					{
						id = ReadData.firstpumprole_onearray[i].Id;
						i = ReadData.firstpumprole_onearray.Length;
						break;
					}
				}
			}else
			{
				Debuger.Log("特級商務抽");
				for(int i = 0; i < ReadData.firstpumprolearray.Length; i++)
				{
					valueCount += ReadData.firstpumprolearray[i].Value;
					if(valueCount >= Mathf.CeilToInt(pumpValue))
					{
						id = ReadData.firstpumprolearray[i].Id;
						i = ReadData.firstpumprolearray.Length;
						break;
					}
				}
			}
			break;
		}

		int level;
		// A new role is added at level 1; an owned role below 5 gains a level; one already at 5 is
		// swapped for alternateRole, which is added at 1 or raised by one from its current level.
		int roleIndex = SearchRoleList(id);
		if(roleIndex == -1)
		{
			role.isRoleId.Add(id);
			role.isRoleLevel.Add(1);
			level = 1;
		}else
		{
			if(role.isRoleLevel[roleIndex] >= 5)
			{
				id = alternateRole;
				int alternateIndex = SearchRoleList(id);
				if(alternateIndex == -1)
				{
					role.isRoleId.Add(id);
					role.isRoleLevel.Add(1);
					level = 1;
				}else
				{
					role.isRoleLevel[alternateIndex] = role.isRoleLevel[alternateIndex] + 1;
					level = role.isRoleLevel[alternateIndex];
				}
			}else
			{
				role.isRoleLevel[roleIndex] = role.isRoleLevel[roleIndex] + 1;
				level = role.isRoleLevel[roleIndex];
			}
		}

		// clientno is static, so if no row matches id it keeps the value from the previous draw.
		for (rtmp = 0; rtmp < ReadData.rolearray.Length; rtmp++) 
		{
			if(id == ReadData.rolearray[rtmp].Id)
			{
				clientno = ReadData.rolearray[rtmp].ClientNo;
				break;
			}
		}
		// Draws always report a price of 0; the result is published through GET_ROLED_DATA and
		// UPDATE_ROLE_FLAG for the UI to pick up.
		price = 0;
		ValueSetting.GET_ROLED_DATA.clientNo = clientno.ToString();
		ValueSetting.GET_ROLED_DATA.level = level;
		ValueSetting.GET_ROLED_DATA.rolePrice = price;
		TALRIVIAProtocol.UPDATE_ROLE_FLAG = true;
	}

	// 取得玩家補償資料至遊戲中
	private static void UpdateGiveUI()
	{
		// Runs after every save to mirror the saved values back into the globals and proxies;
		// unlike GetLocalData it copies ticket counts without converting exhausted pools.
		Debuger.Log ("UpdateGiveUI");
		
		FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value = Convert.ToInt32(user.levelPro);
		FsmVariables.GlobalVariables.GetFsmInt("Money_GNub").Value = user.diamond;
		FsmVariables.GlobalVariables.GetFsmInt("Money_SNub").Value = user.starGold;
		
		for (int i = 0; i < mA_BagItemList.Length; i++) 
		{
			if (mA_BagItemList[i].referenceName == "A_Bag") 
			{
				mA_BagItemList[i].hashTable["1001"] = user.item["1001"];
				mA_BagItemList[i].hashTable["1002"] = user.item["1002"];
				mA_BagItemList[i].hashTable["1003"] = user.item["1003"];
				mA_BagItemList[i].hashTable["1004"] = user.item["1004"];
				mA_BagItemList[i].hashTable["1005"] = user.item["1005"];
				mA_BagItemList[i].hashTable["1006"] = user.item["1006"];
				break;
			}
		}
		
		for (int i = 0; i < mC_BagList.Length; i++) 
		{
			if (mC_BagList [i].referenceName.ToString () == "ToyTicket") 
			{
				Debuger.Log("5001 : " + user.item["5001"]);
				Debuger.Log("5002 : " + user.item["5002"]);
				mC_BagList[i].hashTable["5001"] = user.item["5001"];
				Debuger.Log(mC_BagList[i].hashTable["5001"]);
				mC_BagList[i].hashTable["5002"] = user.item["5002"];
				Debuger.Log(mC_BagList[i].hashTable["5002"]);
				break;
			}
		}
		
		// 把角色存檔的資料丟給玩家_u
		for (int i = 0; i < mC_BagList.Length; i++) 
		{
			if (mC_BagList [i].referenceName.ToString () == "C_Bag") 
			{
				for (int j = 0; j < ReadData.rolearray.Length; j++) 
				{
					if(Convert.ToInt32(user.useRoleId) == ReadData.rolearray[j].Id)
					{
						mC_BagList [i].hashTable ["NowRole"] = Convert.ToInt32(ReadData.rolearray[j].ClientNo);
						j = ReadData.rolearray.Length;
						break;
					}
				}
				if(user.useModelId != string.Empty)
				{
					for (int j = 0; j < ReadData.showmodelarray.Length; j++)
					{
						if(Convert.ToInt32(user.useModelId) == ReadData.showmodelarray[j].Id)
						{
							mC_BagList [i].hashTable ["NowAdorn"] = Convert.ToInt32(ReadData.showmodelarray[j].ClientNo);
							j = ReadData.showmodelarray.Length;
							break;
						}
					}
				}
				break;
			}
		}
		
		// totalNumber is not copied here, only count, level and type, which change during play.
		ValueSetting.GET_BOX_DATA.count = user.playGameNum;
		ValueSetting.GET_BOX_DATA.level = user.boxLevel;
		ValueSetting.GET_BOX_DATA.type = user.boxType;

		UpdateUIRole ();
	}

	/// <summary>
	/// Same role-level and owned-model refresh as in GetLocalData, public so other screens can call
	/// it after a draw or reward.
	/// </summary>
	public static void UpdateUIRole()
	{
		for (int i = 0; i < role.isRoleId.Count; i++) 
		{
			for (int j = 0; j < ReadData.rolearray.Length; j++) {
				if(Convert.ToInt32(role.isRoleId[i]) == ReadData.rolearray[j].Id)
				{
					for (int k = 0; k < mRole.Length; k++) 
					{
						if(ReadData.rolearray[j].ClientNo.ToString() == mRole[k].referenceName)
						{
							if(Convert.ToInt32(role.isRoleLevel[i]) > 5)
							{
								mRole[k].hashTable["LV"] = 5;
							}else
							{
								mRole[k].hashTable["LV"] = Convert.ToInt32(role.isRoleLevel[i]);
							}
							break;
						}
					}
					break;
				}
			}
		}
		for (int i = 0; i < mRole.Length; i++) 
		{
			if(mRole[i].referenceName == "AdornHave")
			{
				for (int j = 0; j < role.isModelId.Count; j++) 
				{
					for (int k = 0; k < ReadData.showmodelarray.Length; k++) {
						if(Convert.ToInt32(role.isModelId[j].ToString()) == ReadData.showmodelarray[k].Id)
						{
							mRole[i].hashTable[ReadData.showmodelarray[k].ClientNo.ToString()] = 1;
							break;
						}
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// runFlag alternates on each call: a call made while it is true counts one game (capped at 5)
	/// and sets it false; the next call only sets it true again, so two calls in a row count once.
	/// </summary>
	public static void UpdateLocalFilePlayGameNum()
	{
		Debuger.Log("UpdateLocalFilePlayGameNum");
		Debuger.Log ("before : " + user.playGameNum);
		Debuger.Log("runFlag : " + runFlag);

		if(runFlag == true)
		{
			runFlag = false;
			if (user.playGameNum < 5)
			{
				runFlag = false;
				Debuger.Log("Go");
				user.playGameNum++;
				Debuger.Log ("after : " + user.playGameNum);
			}
		}else
		{
			runFlag = true;
		}
	}
	
	public static void UpdateLocalFileBoxLevelAndType()
	{
		Debuger.Log("UpdateLocalFileBoxLevelAndType");
		// The box is rolled only right after a counting call (runFlag false) and only while
		// boxType is "0", so an assigned box is not rolled again here.
		if(runFlag == false)
		{
			if(user.boxType == "0")
			{
				Debuger.Log("Go");
				// boxRoll 0 to 25 gives type 2, 26 to 89 type 1, 90 and above type 3, stored as
				// "2001" to "2003".
				boxRoll = Mathf.FloorToInt(UnityEngine.Random.Range(0f, 100f));
				Debuger.Log ("ve : " + boxRoll);
				if(boxRoll <= 25)
				{
					btype = 2;
				}else if(26 <= boxRoll && boxRoll <= 89)
				{
					btype = 1;
				}else if(boxRoll >= 90)
				{
					btype = 3;
				}
				Debuger.Log ("before : " + user.boxType);
				Debuger.Log ("type : " + btype);
				user.boxType = (btype + 2000).ToString();
				Debuger.Log ("after : " + user.boxType);

				Debuger.Log(PlayerPrefs.GetInt("USER_LEVEL") - 1);
				// Draws a stage index from 0 up to USER_LEVEL - 2 (the int upper bound is
				// excluded) and turns it into a level number: "7" gives 108 and "23" gives (2 + 1)
				// * 100 + 3 + 1 = 304.
				string stagelv = UnityEngine.Random.Range(0 , PlayerPrefs.GetInt("USER_LEVEL") - 1).ToString();
				Debuger.Log("stagelv : " + stagelv);
				
				int levelidx;
				if(stagelv.Length == 1)
				{
					levelidx = 100 + (Convert.ToInt32(stagelv) + 1);
				}else
				{
					int m = (Convert.ToInt32(stagelv.Substring(0, stagelv.Length - 1)) + 1) * 100;
					int n = Convert.ToInt32(stagelv.Substring(stagelv.Length - 1, 1)) + 1;
					levelidx = m + n;
				}
				
				Debuger.Log ("before : " + user.boxLevel);
				user.boxLevel = levelidx;
				Debuger.Log ("before : " + user.boxLevel);
			}
		}
	}

	/// <summary>
	/// Dispatches on the first two digits of no, so no needs at least two digits: "32" grants a
	/// model, "30" a role, and anything else is matched by value; models and roles are granted once
	/// whatever number says.
	/// </summary>
	public static void ReceiveAward(int no, int number)
	{
		Debuger.Log ("ReceiveAward : " + no);
		Debuger.Log ("ReceiveAward : " + number);
		if(no.ToString().Substring(0,2) == "32")
		{
			for (int j = 0; j < ReadData.showmodelarray.Length; j++)
			{
				if(ReadData.showmodelarray[j].ClientNo == no)
				{
					int modelId = ReadData.showmodelarray[j].Id;
					// A model already owned is paid out instead, using the shop row whose ItemId
					// is 200 + modelId for both currencies.
					if(SearchModelList(modelId) == -1)
					{
						role.isModelId.Add(modelId);
					}else
					{
						// 把元寶與銀幣 的動作拿來計算
						for(int k = 0; k < ReadData.shoparray.Length; k++)
						{
							if(200 + modelId == ReadData.shoparray[k].ItemId)
							{
								user.diamond += ReadData.shoparray[k].Price01;
								user.starGold += ReadData.shoparray[k].Price02;
								MessageBox.CreateMessageBox(FunctionExtension.GetStringMessage(84), null);
								k = ReadData.shoparray.Length;
							}
						}
					}
					j = ReadData.showmodelarray.Length;
					break;
				}
			}
		}else if(no.ToString().Substring(0,2) == "30")
		{
			for (int j = 0; j < ReadData.rolearray.Length; j++)
			{
				if(ReadData.rolearray[j].ClientNo == no)
				{
					int roleId = ReadData.rolearray[j].Id;
					int roleIndex = SearchRoleList(roleId);
					if(roleIndex == -1)
					{
						role.isRoleId.Add(roleId);
						role.isRoleLevel.Add(1);
					}else
					{
						// A role below level 5 gains a level; one already at 5 pays diamonds from
						// row 5 of roleuparray according to the role's Color 0 to 3.
						if(role.isRoleLevel[roleIndex] < 5)
						{
							role.isRoleLevel[roleIndex] = role.isRoleLevel[roleIndex] + 1;
						}else
						{
							// 把重複的角色頭頭轉換成幣(紅中)
							for (int k = 0; k < ReadData.rolearray.Length; k++) 
							{
								if(no == ReadData.rolearray[k].ClientNo)
								{
									rank = ReadData.rolearray[k].Color;
									k = ReadData.rolearray.Length;
									break;
								}
							}
							switch(rank)
							{
							case 0:
								user.diamond += ReadData.roleuparray[5].copper;
								break;
							case 1:
								user.diamond += ReadData.roleuparray[5].silver;
								break;
							case 2:
								user.diamond += ReadData.roleuparray[5].gold;
								break;
							case 3:
								user.diamond += ReadData.roleuparray[5].diamond;
								break;
							}
						}
					}
					j = ReadData.rolearray.Length;
					break;
				}
			}
		}else
		{
			switch(no)
			{
			case 4001:
				user.diamond += number;
				break;
				
			case 4002:
				user.starGold += number;
				break;
				
			// A refill when energy is already full is refused with a message and successFlag
			// false; otherwise energy is filled, the countdown reset to 300 and the globals
			// updated.
			case 4006:
				if(FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value == user.limitEnergy)
				{
					successFlag = false;
					MessageBox.CreateMessageBox(79, null);
				}else
				{
					user.energy = user.limitEnergy;
					user.time = 300;
					FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value = user.limitEnergy;
					FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value = user.energy;
					FsmVariables.GlobalVariables.GetFsmInt("Anima_TimeInt").Value = user.time;
				}
				break;

			default:
				// Tickets for a pool with no candidates are paid out at once through shop item 6
				// (5001) or 7 (5002), multiplied by number, instead of being stored.
				if(no == 5001 || no == 5002)
				{
					List<int> recheck = PumpRoleAlternateOperate(no);
					if(recheck.Count <= 0)
					{
						int itemkind = no == 5001 ? 6 : 7;
						Debuger.Log("itemid : " + itemkind);
						for(int i = 0; i < ReadData.shoparray.Length; i++)
						{
							if(itemkind == ReadData.shoparray[i].ItemId)
							{
								user.diamond += ReadData.shoparray[i].Price01 * number;
								user.starGold += ReadData.shoparray[i].Price02 * number;
								MessageBox.CreateMessageBox(FunctionExtension.GetStringMessage(83), null);
								i = ReadData.shoparray.Length;
							}
						}
					}else
					{
						user.item[no.ToString()] = System.Convert.ToInt32(user.item[no.ToString()]) + number;
					}
				}else
				{
					// Other items add number to their count; a missing key reads as null, which
					// Convert.ToInt32 turns into 0, so the first grant creates the entry.
					user.item[no.ToString()] = System.Convert.ToInt32(user.item[no.ToString()]) + number;
				}
				break;
			}
		}
	}
	
	// 指定角色ID搜索IsRoleList。
	public static int SearchRoleList(int roleId)
	{
		// Linear search returning the index into isRoleId, or -1 when the list is empty or the Id
		// is absent; the index is also usable in the parallel isRoleLevel list.
		Debuger.Log("SearchRoleList : " + roleId);
		bool found = false;
		if(role.isRoleId.Count > 0)
		{
			idx = 0;
			while(idx < role.isRoleId.Count)
			{
				if(role.isRoleId[idx] == roleId)
				{
					found = true;
					break;
				}else
				{
					idx++;
				}
			}
		}
		if(found == true)
		{
			return idx;
		}else
		{
			return -1;
		}
	}
	
	/// <summary>
	/// Same search over isModelId; both searches share the static idx field as their cursor.
	/// </summary>
	public static int SearchModelList(int modelId)
	{
		Debuger.Log("SearchModelList : " + modelId);
		bool found = false;
		if(role.isModelId.Count > 0)
		{
			idx = 0;
			while(idx < role.isModelId.Count)
			{
				if(role.isModelId[idx] == modelId)
				{
					found = true;
					break;
				}else
				{
					idx++;
				}
			}
		}
		if(found == true)
		{
			return idx;
		}else
		{
			return -1;
		}
	}

	// 資料塞入彩蛋獎勵
	public static void AwardToMail(int kind, int award, int number, string message)
	{
		// Appends to both the persistent mail lists and the shared UI list so they stay parallel;
		// the mail file is written only on the next UpdateUserData.
		Debuger.Log("AwardToMail------------- : " + kind + "_" + award + "_" + number + "_" + message);
		mail.kind.Add (kind);
		mail.award.Add (award);
		mail.number.Add (number);
		mail.messageId.Add (message);
		ValueSetting.GET_MAIL_AWARD_DATA.kind.Add(kind);
		ValueSetting.GET_MAIL_AWARD_DATA.award.Add(award);
		ValueSetting.GET_MAIL_AWARD_DATA.awardNumber.Add(number);
		ValueSetting.GET_MAIL_AWARD_DATA.message.Add(message);
	}

	// 讀取本地端登入獎勵
	public static void ReadLocalLoginAwardData()
	{
		// Loads the resource named after loginUpdateNo, e.g. 1 gives "LoginAward01"; the resource
		// must exist, since a failed load leaves bytes null and reading bytes.bytes then throws.
		Debuger.Log ("ReadLocalLoginAwardData");
		Debuger.Log("LoginAward0" + user.loginUpdateNo);
		TextAsset bytes = Resources.Load("file/byte/LoginAward0" + user.loginUpdateNo) as TextAsset;
		byte[] infile = bytes.bytes;
		Debuger.Log(infile.Length);
		// The first four bytes give the record count; the rest is handed to each element by ref so
		// each parse can continue where the previous one stopped.
		ReadData.localloginawardarray = new LocalLoginAwardData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(infile, 4))];
		infile = FunctionExtension.CaptureByteArray(infile, 4);
		Debuger.Log(ReadData.localloginawardarray.Length);
		for(int x = 0; x < ReadData.localloginawardarray.Length; x++)
		{
			ReadData.localloginawardarray[x].ParsingLocalLoginAwardDataData(ref infile);
		}
	}

	/// <summary>
	/// Converts all tickets of one type into currency at shop item 6 (5001) or 7 (otherwise): 3
	/// tickets at Price01 10 give 30 diamonds; the count is zeroed inside the loop, so a second
	/// matching row adds nothing.
	/// </summary>
	public static void PlayerBounsChangeCoin(int no)
	{
		int itemkind = no == 5001 ? 6 : 7;
		for(int i = 0; i < ReadData.shoparray.Length; i++)
		{
			if(itemkind == ReadData.shoparray[i].ItemId)
			{
				user.diamond += System.Convert.ToInt32(user.item[no.ToString()]) * ReadData.shoparray[i].Price01;
				user.starGold += System.Convert.ToInt32(user.item[no.ToString()]) * ReadData.shoparray[i].Price02;
				user.item[no.ToString()] = 0;

			}
		}
		UpdateUserData ();
	}

	//################################################
	//######### 更新紀錄資料-玩家(伺服器比對用) #########
	//################################################

	// 玩家轉換成Json格式String
	public static string UserDataMakeJsonToString(userData data)
	{
		// Flattens the user record into a JSON string whose list fields are comma-joined text,
		// e.g. levelStar [3,2,0] becomes "3,2,0"; AnalyzeUserData reads this format back.
		string levelStarString = string.Empty, 
				levelScoreString = string.Empty, 
				stageBunNumstr = string.Empty,
				itemInt = string.Empty,
				stringUpdateServerLevel = string.Empty;
		
		for (int i = 0; i < data.levelStar.Count; i++) {
			if(i == 0)
			{
				levelStarString = data.levelStar[i].ToString();
			}else
			{
				levelStarString = levelStarString + "," + data.levelStar[i].ToString();
			}
		}
		for (int i = 0; i < data.levelscore.Count; i++) {
			if(i == 0)
			{
				levelScoreString = data.levelscore[i].ToString();
			}else
			{
				levelScoreString = levelScoreString + "," + data.levelscore[i].ToString();
			}
		}
		for (int i = 0; i < data.stageBunNum.Count; i++) {
			if(i == 0)
			{
				stageBunNumstr = data.stageBunNum[i].ToString();
			}else
			{
				stageBunNumstr = stageBunNumstr + "," + data.stageBunNum[i].ToString();
			}
		}
		// Items are written as "id||count" pairs for these eight keys only; a missing key
		// concatenates as nothing, leaving "id||" with no count.
		itemInt = "1001||" + data.item["1001"] +
				  ",1002||" + data.item["1002"] +
				  ",1003||" + data.item["1003"] +
				  ",1004||" + data.item["1004"] +
				  ",1005||" + data.item["1005"] +
				  ",1006||" + data.item["1006"] +
				  ",5001||" + data.item["5001"] +
				  ",5002||" + data.item["5002"];

		for (int i = 0; i < data.updateServerLevel.Count; i++) {
			if(i == 0)
			{
				stringUpdateServerLevel = data.updateServerLevel[i].ToString();
			}else
			{
				stringUpdateServerLevel = stringUpdateServerLevel + "," + data.updateServerLevel[i].ToString();
			}
		}
		JsonData tmpData = new JsonData();
		// userId is taken from the _UserID global rather than from data.userId.
		tmpData["userId"] = FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value.ToString();
		tmpData["nickName"] = data.nickName;
		tmpData["account"] = data.account;
		tmpData["password"] = data.password;
		tmpData["bindPlat"] = data.bindPlat;
		tmpData["communityCode"] = data.communityCode;
		tmpData["time"] = data.time;
		tmpData["fileTime"] = data.fileTime;
		tmpData["starGold"] = data.starGold;
		tmpData["diamond"] = data.diamond;
		tmpData["energy"] = data.energy;
		tmpData["limitEnergy"] = data.limitEnergy;
		tmpData["useRoleId"] = data.useRoleId;
		tmpData["useModelId"] = data.useModelId;
		tmpData["levelPro"] = data.levelPro;
		tmpData["levelStar"] = levelStarString;
		tmpData["levelscore"] = levelScoreString;
		tmpData["stageBunNum"] = stageBunNumstr;
		tmpData["item"] = itemInt;
		tmpData["pricFlag"] = data.pricFlag;
		tmpData["newGiftFlag"] = data.newGiftFlag;
		tmpData["loginDay"] = data.loginDay;
		tmpData["loginTime"] = data.loginTime;
		tmpData["loginUpdateNo"] = data.loginUpdateNo;
		tmpData["firstBuyEnergy"] = data.firstBuyEnergy;
		tmpData["limitBoxNum"] = data.limitBoxNum;
		tmpData["playGameNum"] = data.playGameNum;
		tmpData["boxLevel"] = data.boxLevel;
		tmpData["boxType"] = data.boxType;
		tmpData["pumpNumber"] = data.pumpNumber;
		tmpData["upLvNumber"] = data.upLvNumber;
		tmpData["serverLevelPro"] = data.serverLevelPro;
		tmpData["updateServerLevel"] = stringUpdateServerLevel;
		string outStr = tmpData.ToJson();
		// The string is both returned and, when server updates are on, added to the pending batch.
		if (UPDATE_SERVER_DATA) {
			MakeServerString(outStr);
		}
		return outStr;
	}
	// json格式的話
	public static void AnalyzeUserData(string data)
	{
		// Rebuilds user from the JSON written by UserDataMakeJsonToString; every key written there
		// must be present, and numeric and boolean fields must parse.
		JsonData dataInfo = JsonMapper.ToObject(data);
		string levelStarString = dataInfo["levelStar"].ToString ();
		string levelScoreString = dataInfo["levelscore"].ToString ();
		string stageBunNumstr = dataInfo["stageBunNum"].ToString ();
		string itemInt = dataInfo["item"].ToString ();
		string updateArray = dataInfo["updateServerLevel"].ToString ();

		user = new userData();
		user.userId = dataInfo["userId"].ToString ();
		user.nickName = dataInfo["nickName"].ToString ();
		user.account = dataInfo["account"].ToString ();
		user.password = dataInfo["password"].ToString ();
		user.bindPlat = System.Convert.ToInt32(dataInfo["bindPlat"].ToString ());
		user.communityCode = dataInfo["communityCode"].ToString ();
		user.time = System.Convert.ToInt32(dataInfo["time"].ToString ());
		user.fileTime = System.Convert.ToInt64(dataInfo["fileTime"].ToString ());
		user.starGold = System.Convert.ToInt32(dataInfo["starGold"].ToString ());
		user.diamond = System.Convert.ToInt32(dataInfo["diamond"].ToString ());
		user.energy = System.Convert.ToInt32(dataInfo["energy"].ToString ());
		user.limitEnergy = System.Convert.ToInt32(dataInfo["limitEnergy"].ToString ());
		user.useRoleId = dataInfo["useRoleId"].ToString ();
		user.useModelId = dataInfo["useModelId"].ToString ();
		user.levelPro = dataInfo["levelPro"].ToString ();
		if(levelStarString != string.Empty)
		{
			string[] tmpStr = levelStarString.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				user.levelStar.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		if(levelScoreString != string.Empty)
		{
			string[] tmpStr = levelScoreString.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				user.levelscore.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		if(stageBunNumstr != string.Empty)
		{
			string[] tmpStr = stageBunNumstr.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				user.stageBunNum.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		user.item = new Hashtable();
		// Each comma part is split on "||"; an entry without a count leaves one part and reading
		// parItem[1] throws.
		string[] tmpitem = itemInt.Split(',');
		for (int i = 0; i <tmpitem.Length; i++) {
			string[] parItem = tmpitem[i].Split(new string[] {"||"}, StringSplitOptions.RemoveEmptyEntries);
			user.item[parItem[0]] = System.Convert.ToInt32(parItem[1]);
		}
		user.pricFlag = System.Convert.ToBoolean(dataInfo["pricFlag"].ToString ());
		user.newGiftFlag = System.Convert.ToBoolean(dataInfo["newGiftFlag"].ToString ());
		user.loginDay = System.Convert.ToInt32(dataInfo["loginDay"].ToString ());
		user.loginTime = System.Convert.ToInt32(dataInfo["loginTime"].ToString ());
		user.loginUpdateNo = System.Convert.ToInt32(dataInfo["loginUpdateNo"].ToString ());
		user.firstBuyEnergy = System.Convert.ToBoolean(dataInfo["firstBuyEnergy"].ToString ());
		user.limitBoxNum = System.Convert.ToInt32(dataInfo["limitBoxNum"].ToString ());
		user.playGameNum = System.Convert.ToInt32(dataInfo["playGameNum"].ToString ());
		user.boxLevel = System.Convert.ToInt32(dataInfo["boxLevel"].ToString ());
		user.boxType = dataInfo["boxType"].ToString ();
		user.pumpNumber = System.Convert.ToInt32(dataInfo["pumpNumber"].ToString ());
		user.upLvNumber = System.Convert.ToInt32(dataInfo["upLvNumber"].ToString ());
		user.serverLevelPro = dataInfo["serverLevelPro"].ToString ();
		if(updateArray != string.Empty)
		{
			string[] tmpserver = updateArray.Split(',');
			for (int i = 0; i <tmpserver.Length; i++) {
				user.updateServerLevel.Add(tmpserver[i]);
			}
		}
	}

	// 彩蛋資料轉換成Json格式String
	public static string MailDataMakeJsonToString(mailData data)
	{
		// Four parallel mail lists are written as comma-joined strings; AnalyzeUserMail splits
		// them back, keeping messageId as strings.
		string mailKindString = string.Empty,
		mailAwardString = string.Empty,
		mailNumberString = string.Empty,
		mailMesasgeIDString = string.Empty;

		for (int i = 0; i < data.kind.Count; i++) {
			if(i == 0)
			{
				mailKindString = data.kind[i].ToString();
			}else
			{
				mailKindString = mailKindString + "," + data.kind[i].ToString();
			}
		}
		for (int i = 0; i < data.award.Count; i++) {
			if(i == 0)
			{
				mailAwardString = data.award[i].ToString();
			}else
			{
				mailAwardString = mailAwardString + "," + data.award[i].ToString();
			}
		}
		for (int i = 0; i < data.number.Count; i++) {
			if(i == 0)
			{
				mailNumberString = data.number[i].ToString();
			}else
			{
				mailNumberString = mailNumberString + "," + data.number[i].ToString();
			}
		}
		for (int i = 0; i < data.messageId.Count; i++) {
			if(i == 0)
			{
				mailMesasgeIDString = data.messageId[i].ToString();
			}else
			{
				mailMesasgeIDString = mailMesasgeIDString + "," + data.messageId[i].ToString();
			}
		}

		JsonData tmpData = new JsonData();
		tmpData["kind"] = mailKindString;
		tmpData["award"] = mailAwardString;
		tmpData["number"] = mailNumberString;
		tmpData["messageId"] = mailMesasgeIDString;
		string outStr = tmpData.ToJson();
		if (UPDATE_SERVER_DATA) {
			MakeServerString(outStr);
		}
		return outStr;
	}
	// json格式的話
	public static void AnalyzeUserMail(string data)
	{
		// An empty string for a list leaves that list empty, because Split on empty text would
		// yield one empty part that Convert cannot read.
		JsonData dataInfo = JsonMapper.ToObject(data);
		string kind = dataInfo["kind"].ToString ();
		string award = dataInfo["award"].ToString ();
		string number = dataInfo["number"].ToString ();
		string messageID = dataInfo["messageId"].ToString ();
		
		mail = new mailData();
		if(kind != string.Empty)
		{
			string[] tmpStr = kind.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				mail.kind.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		if(award != string.Empty)
		{
			string[] tmpStr = award.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				mail.award.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		if(number != string.Empty)
		{
			string[] tmpStr = number.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				mail.number.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		if(messageID != string.Empty)
		{
			string[] tmpStr = messageID.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				mail.messageId.Add(tmpStr[i]);
			}
		}
	}

	// 角色與商城轉換成Json格式String
	public static string RoleDataMakeJsonToString(roleModelData data)
	{
		// Role Ids, levels and model Ids go out as comma-joined text; AnalyzeUserRole relies on
		// the Id and level strings keeping the same order to rebuild the parallel lists.
		string roleid = string.Empty, 
			   rolelevel = string.Empty, 
			   adornid = string.Empty;

		for (int i = 0; i < data.isRoleId.Count; i++) {
			if(i == 0)
			{
				roleid = data.isRoleId[i].ToString();
			}else
			{
				roleid = roleid + "," + data.isRoleId[i].ToString();
			}
		}
		for (int i = 0; i < data.isRoleLevel.Count; i++) {
			if(i == 0)
			{
				rolelevel = data.isRoleLevel[i].ToString();
			}else
			{
				rolelevel = rolelevel + "," + data.isRoleLevel[i].ToString();
			}
		}
		for (int i = 0; i < data.isModelId.Count; i++) {
			if(i == 0)
			{
				adornid = data.isModelId[i].ToString();
			}else
			{
				adornid = adornid + "," + data.isModelId[i].ToString();
			}
		}

		JsonData tmpData = new JsonData();
		tmpData["isRoleId"] = roleid;
		tmpData["isRoleLevel"] = rolelevel;
		tmpData["isModelId"] = adornid;
		tmpData["SecPumpRole_One"] = data.SecPumpRole_One;
		tmpData["FstPumpRole_One"] = data.FstPumpRole_One;
		string outStr = tmpData.ToJson();
		if (UPDATE_SERVER_DATA) {
			MakeServerString(outStr);
		}
		return outStr;
	}
	// json格式的話
	public static void AnalyzeUserRole(string data)
	{
		JsonData dataInfo = JsonMapper.ToObject(data);
		string isRoleId = dataInfo["isRoleId"].ToString ();
		string isRoleLevel = dataInfo["isRoleLevel"].ToString ();
		string isModelId = dataInfo["isModelId"].ToString ();

		role = new roleModelData();
		if(isRoleId != string.Empty)
		{
			string[] tmpStr = isRoleId.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				role.isRoleId.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		if(isRoleLevel != string.Empty)
		{
			string[] tmpStr = isRoleLevel.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				role.isRoleLevel.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		if(isModelId != string.Empty)
		{
			string[] tmpStr = isModelId.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				role.isModelId.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		role.SecPumpRole_One = System.Convert.ToBoolean(dataInfo["SecPumpRole_One"].ToString ());
		role.FstPumpRole_One = System.Convert.ToBoolean(dataInfo["FstPumpRole_One"].ToString ());
	}
	
	// 每日任務轉換成Json格式String
	public static string TaskDataMakeJsonToString(taskData data)
	{
		// Only ContinuousScore needs joining; the other task fields are written as plain values.
		string taskScore = string.Empty;
		
		for (int i = 0; i < data.ContinuousScore.Count; i++) {
			if(i == 0)
			{
				taskScore = data.ContinuousScore[i].ToString();
			}else
			{
				taskScore = taskScore + "," + data.ContinuousScore[i].ToString();
			}
		}
		
		JsonData tmpData = new JsonData();
		tmpData["dayTaskNo"] = data.dayTaskNo;
		tmpData["dayTaskMax"] = data.dayTaskMax;
		tmpData["dayTaskNumber"] = data.dayTaskNumber;
		tmpData["dayTaskScore"] = data.dayTaskScore;
		tmpData["dayTaskState"] = data.dayTaskState;
		tmpData["dayTaskDate"] = data.dayTaskDate;
		tmpData["ContinuousDay"] = data.ContinuousDay;
		tmpData["ContinuousTime"] = data.ContinuousTime;
		tmpData["ContinuousScore"] = taskScore;
		tmpData["ContinuousComplete"] = data.ContinuousComplete;
		string outStr = tmpData.ToJson();
		if (UPDATE_SERVER_DATA) {
			MakeServerString(outStr);
		}
		return outStr;
	}
	// json格式的話
	public static void AnalyzeUserTask(string data)
	{
		// ContinuousScore gets as many entries as the string holds, which GetLocalData expects to
		// be at least five.
		JsonData dataInfo = JsonMapper.ToObject(data);
		
		string task_Continuous_Score = dataInfo["ContinuousScore"].ToString ();
		
		task = new taskData();
		if(task_Continuous_Score != string.Empty)
		{
			string[] tmpStr = task_Continuous_Score.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				task.ContinuousScore.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		task.dayTaskNo = dataInfo["dayTaskNo"].ToString ();
		task.dayTaskMax = System.Convert.ToInt32(dataInfo["dayTaskMax"].ToString ());
		task.dayTaskNumber = System.Convert.ToInt32(dataInfo["dayTaskNumber"].ToString ());
		task.dayTaskScore = System.Convert.ToInt32(dataInfo["dayTaskScore"].ToString ());
		task.dayTaskState = System.Convert.ToInt32(dataInfo["dayTaskState"].ToString ());
		task.dayTaskDate = System.Convert.ToInt32(dataInfo["dayTaskDate"].ToString ());
		task.ContinuousDay = System.Convert.ToInt32(dataInfo["ContinuousDay"].ToString ());
		task.ContinuousTime = System.Convert.ToInt32(dataInfo["ContinuousTime"].ToString ());
		task.ContinuousComplete = System.Convert.ToInt32(dataInfo["ContinuousComplete"].ToString ());
	}

	// 活動資料轉換成Json格式String
	public static string ActionDataMakeJsonToString(actionData data)
	{
		// Both finished lists are comma-joined; the meal fields are written as plain numbers.
		string actionReceiveFinish = string.Empty, 
			achievementsReceiveFinish = string.Empty;
		
		for (int i = 0; i < data.actionReceiveFinish.Count; i++) {
			if(i == 0)
			{
				actionReceiveFinish = data.actionReceiveFinish[i].ToString();
			}else
			{
				actionReceiveFinish = actionReceiveFinish + "," + data.actionReceiveFinish[i].ToString();
			}
		}
		for (int i = 0; i < data.achievementsReceiveFinish.Count; i++) {
			if(i == 0)
			{
				achievementsReceiveFinish = data.achievementsReceiveFinish[i].ToString();
			}else
			{
				achievementsReceiveFinish = achievementsReceiveFinish + "," + data.achievementsReceiveFinish[i].ToString();
			}
		}
		JsonData tmpData = new JsonData();
		tmpData["actionReceiveFinish"] = actionReceiveFinish;
		tmpData["achievementsReceiveFinish"] = achievementsReceiveFinish;
		tmpData["receiveMealsDate"] = data.receiveMealsDate;
		tmpData["receiveMealsId"] = data.receiveMealsId;
		string outStr = tmpData.ToJson();
		if (UPDATE_SERVER_DATA) {
			MakeServerString(outStr);
		}
		return outStr;
	}
	// json格式的話
	public static void AnalyzeUserAction(string data)
	{
		// data is already a string, so ToString returns it unchanged.
		JsonData dataInfo = JsonMapper.ToObject(data.ToString());

		string actionReceiveFinish = dataInfo["actionReceiveFinish"].ToString ();
		string achievementsReceiveFinish = dataInfo["achievementsReceiveFinish"].ToString ();

		action = new actionData ();
		if(actionReceiveFinish != string.Empty)
		{
			string[] tmpStr = actionReceiveFinish.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				action.actionReceiveFinish.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		if(achievementsReceiveFinish != string.Empty)
		{
			string[] tmpStr = achievementsReceiveFinish.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				action.achievementsReceiveFinish.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		action.receiveMealsDate = System.Convert.ToInt32(dataInfo["receiveMealsDate"].ToString ());
		action.receiveMealsId = System.Convert.ToInt32(dataInfo["receiveMealsId"].ToString ());
	}

	/// <summary>
	/// Same flattening for the compensatory record: the list as comma-joined text and
	/// type02DataString as a number.
	/// </summary>
	public static string CompensatoryDataMakeJsonToString(compensatoryData data)
	{
		string type01curryoutno = string.Empty;

		for (int i = 0; i < data.type01CurryOutNo.Count; i++) 
		{
			if(i == 0)
			{
				type01curryoutno = data.type01CurryOutNo[i].ToString();
			}else
			{
				type01curryoutno = type01curryoutno + "," + data.type01CurryOutNo[i].ToString();
			}
		}

		JsonData tmpData = new JsonData();
		tmpData["type01CurryOutNo"] = type01curryoutno;
		tmpData["type02DataString"] = data.type02DataString;
		string outStr = tmpData.ToJson();
		Debuger.Log (UPDATE_SERVER_DATA);
		if (UPDATE_SERVER_DATA) {
			MakeServerString(outStr);
		}
		return outStr;
	}

	// json格式的話
	public static void AnalyzeUserCompensatory(string data)
	{
		JsonData dataInfo = JsonMapper.ToObject(data.ToString());

		string type01curryout = dataInfo["type01CurryOutNo"].ToString ();
		Debuger.Log("type01curryout : -------------- " + type01curryout);
		compensatory = new compensatoryData ();
		if(type01curryout != string.Empty)
		{
			string[] tmpStr = type01curryout.Split(',');
			for (int i = 0; i <tmpStr.Length; i++) {
				compensatory.type01CurryOutNo.Add(System.Convert.ToInt32(tmpStr[i]));
			}
		}
		compensatory.type02DataString = System.Convert.ToInt32(dataInfo["type02DataString"].ToString ());
	}

	//########################################
	//######### 更新伺服器端相關API #########
	//########################################

	// 打包玩家2015資料塞入伺服器api(本地端轉範用)
	private static void MakeServerString(string val)
	{
		// Joins incoming strings with "&&" until makeindex (6) have arrived, then resets the count
		// and sends; a batch that DataToServer could not send is replaced by the first string of
		// the next batch because makecount is back at 0.
		Debuger.Log("MakeServerString");
		if (makecount == 0) {
			serverval = val;
		}else{
			serverval = serverval + "&&" + val;
		}
		makecount ++;
		if(makecount == makeindex)
		{
			makecount = 0;
			Debuger.Log(serverval.Length);
			DataToServer();
		}
	}
	/// <summary>
	/// Sends a zero byte, the byte length of the batch as a ushort, then the bytes themselves, as
	/// message (2, 10); the ushort cast keeps only the low 16 bits of a length above 65535.
	/// </summary>
	private static void DataToServer()
	{
		Debuger.Log("DataToServer");
		if(CheckLoginServer())
		{
			MonoSingleton<TALRIVIASocket>.Inst.Push((byte)0);
			MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)FunctionExtension.StringToByteArray(serverval).Length);
			MonoSingleton<TALRIVIASocket>.Inst.PushByteArray(FunctionExtension.StringToByteArray(serverval));
			MonoSingleton<TALRIVIASocket>.Inst.SendMsg(2, 10);
			serverval = string.Empty;
		}
	}

	/// <summary>
	/// Sends one level result packed as 10 * score + star, e.g. score 87 with 3 stars gives 873;
	/// offline players with a community code queue the level number instead, at most once.
	/// </summary>
	private static void LevelDataServer(int newlevelpro, int score, int star)
	{
		Debuger.Log ("LevelDataServer");
		if(CheckLoginServer())
		{
			int levelscore = 10 * score + star;
			MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)newlevelpro);
			MonoSingleton<TALRIVIASocket>.Inst.Push((uint)levelscore);
			MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 3);
			
			if(user.levelPro == newlevelpro.ToString())
			{
				// Same index formula as OperateLevelSuccess: 305 gives (3 - 1) * 10 + 4 = 24,
				// stored as the last level the server holds when it is the current progress.
				int levelIndex = ((Convert.ToInt32(newlevelpro * 0.01f)-1) * 10) + (newlevelpro % 100 - 1);
				user.serverLevelPro = levelIndex.ToString();
			}
			
			// A sent level is removed from the pending queue so UpdateLevelToServer does not send
			// it again.
			int checkLvID = user.updateServerLevel.IndexOf(newlevelpro.ToString());
			if(checkLvID != -1)
			{
				user.updateServerLevel.RemoveAt(checkLvID);
			}
			
		}else
		{
			if(user.communityCode != string.Empty && user.updateServerLevel.IndexOf(newlevelpro.ToString()) == -1)
			{
				user.updateServerLevel.Add(newlevelpro.ToString());
			}
		}
	}
	
	// 檢查玩家是否有連線至伺服器
	public static bool CheckLoginServer()
	{
		// True only with a community code, a network and an open server connection; every server
		// send in this class is gated on it.
		Debuger.Log("CheckLoginServer");
		if(user.communityCode != string.Empty && FunctionExtension.CheckNet() && TALRIVIAProtocol.isConnectServer)
		{
			Debuger.Log("true");
			return true;
		}else
		{
			Debuger.Log("false");
			return false;
		}
	}
	
	// 確認是否關卡序列有誤或關卡KEY缺失。
	public static void UpdateLevelToServer()
	{
		// Resends each queued level using its stored score and stars; levelscore must have an
		// entry at the computed index, and the shared lvindex field is overwritten.
		Debuger.Log ("UpdateLevelToServer");
		if(CheckLoginServer())
		{
			for(int x = 0; x < user.updateServerLevel.Count; x++)
			{
				int newlevelpro = System.Convert.ToInt32(user.updateServerLevel[x]);
				lvindex = ((Convert.ToInt32(newlevelpro * 0.01f)-1) * 10) + (newlevelpro % 100 - 1);
				int score = 10 * user.levelscore[lvindex] + user.levelStar[lvindex];
				MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)newlevelpro);
				MonoSingleton<TALRIVIASocket>.Inst.Push((uint)score);
				MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 3);
				
				int checkLvID = user.updateServerLevel.IndexOf(newlevelpro.ToString());
				if(checkLvID != -1)
				{
					user.updateServerLevel.RemoveAt(checkLvID);
					// RemoveAt shifts the next level into slot x, so x is stepped back to read
					// that slot on the next pass.
					x--;
				}
			}
		}
	}

	// 確認 levelPro 是否進度超伺服器
	public static bool CheckUserLevelPro(string data)
	{
		// True when the server copy's levelPro is strictly ahead of the local one; equal progress
		// returns false.
		JsonData dataInfo = JsonMapper.ToObject(data);
		
		if(Convert.ToInt32(dataInfo["levelPro"].ToString ()) > Convert.ToInt32(user.levelPro))
		{
			return true;
		}else
		{
			return false;
		}
	}

	// 確認是否需要更新關卡進度
	public static void CheckUpdateLevelPro()
	{
		// serverLevelPro holds either a level index set by LevelDataServer or the list count set
		// by MendUpdateLevelScore; an empty value means nothing was recorded, so every result is
		// sent from index 0.
		Debuger.Log ("CheckUpdateLevelPro");
		if(user.serverLevelPro == string.Empty)
		{
			//從1開始一直到現在為補償區
			MendUpdateLevelScore(0);
		}else
		{
			if(Convert.ToInt32(user.serverLevelPro) < user.levelscore.Count)
			{
				int serverIndex = Convert.ToInt32(user.serverLevelPro);
				// Index to level number: 0 to 9 give 101 to 110, and from 10 up the tens digit
				// picks the map, so 24 gives (2 + 1) * 100 + 5 = 305; if that is below levelPro,
				// sending resumes at the next index.
				int level = serverIndex < 10
					? 100 + (serverIndex + 1)
						: (Mathf.FloorToInt(serverIndex * 0.1f) + 1) * 100 + (serverIndex % 10 + 1);
				Debuger.Log("level : " + level);
				if(level < Convert.ToInt32(user.levelPro))
				{
					MendUpdateLevelScore(serverIndex + 1);
				}
			}
		}
	}

	// 補償區
	public static void MendUpdateLevelScore(int startIndex)
	{
		Debuger.Log ("MendUpdateLevelScore");
		// Each result from startIndex goes through LevelDataServer, which sends it when logged in
		// or queues it otherwise.
		for (int i = startIndex; i < user.levelscore.Count; i++) 
		{
			int level = i < 10
						? 100 + (i + 1)
						  : (Mathf.FloorToInt(i * 0.1f) + 1) * 100 + (i % 10 + 1);
			Debuger.Log("level : " + level);
			LevelDataServer(level, user.levelscore[i], user.levelStar[i]);
		}
		// The count is recorded whether or not the sends went out; offline results stay in the
		// queue for UpdateLevelToServer.
		user.serverLevelPro = user.levelscore.Count.ToString ();
	}
}
