/*
 * The player's saved data (FunMacro keeps one of each and saves it to PlayerData/*.dat with
 * BinaryFormatter, and turns it to and from JSON for the server). Lists and the item table start
 * empty so that a new record can be filled with Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class userData
{
	/// <summary>
	/// After the save-data branch of 2-3 runs, userId holds the "MyPlayID" PlayerPrefs int as
	/// decimal text, which 1-0 stored from the server's player ID.
	/// </summary>
	public string userId;
	public string nickName;
	public string account;
	public string password;
	public int bindPlat;
	public string communityCode;
	public int time;
	public long fileTime;
	public int starGold;
	/// <summary>
	/// Each successful invitation result in 15-23 adds one to diamond.
	/// </summary>
	public int diamond;
	public int energy;
	public int limitEnergy;
	public string useRoleId;
	public string useModelId;
	public string levelPro;
	public List<int> levelStar = new List<int>();
	/// <summary>
	/// When 4-1 returns no rank entries, its count decides where MendUpdateLevelScore starts: 25
	/// scores give 15, and 10 or fewer give 0.
	/// </summary>
	public List<int> levelscore = new List<int>();
	/// <summary>
	/// Each 4-5 message replaces this list with a new one holding the friend player IDs cast to
	/// int.
	/// </summary>
	public List<int> stageBunNum = new List<int>();
	public Hashtable item = new Hashtable();
	public bool pricFlag;
	public bool newGiftFlag;
	public int loginDay;
	public int loginTime;
	public int loginUpdateNo;
	public bool firstBuyEnergy;
	public int limitBoxNum;
	public int playGameNum;
	public int boxLevel;
	public string boxType;
	public int pumpNumber;
	public int upLvNumber;
	public string serverLevelPro;
	/// <summary>
	/// If this list is not empty after 2-3's save-data branch, FunMacro.UpdateLevelToServer is
	/// called.
	/// </summary>
	public List<string> updateServerLevel = new List<string>();
}

[Serializable]
public class mailData
{
	public List<int> kind = new List<int>();
	public List<int> award = new List<int>();
	public List<int> number = new List<int>();
	public List<string> messageId = new List<string>();
}

[Serializable]
public class roleModelData
{
	public List<int> isRoleId = new List<int>();
	public List<int> isRoleLevel = new List<int>();
	public List<int> isModelId = new List<int>();
	public bool SecPumpRole_One;
	public bool FstPumpRole_One;
}

[Serializable]
public class taskData
{
	public string dayTaskNo;
	public int dayTaskMax;
	public int dayTaskNumber;
	public int dayTaskScore;
	public int dayTaskState;
	public int dayTaskDate;
	public int ContinuousDay;
	public int ContinuousTime;
	public List<int> ContinuousScore = new List<int>();
	public int ContinuousComplete;
}

[Serializable]
public class actionData
{
	public List<int> actionReceiveFinish = new List<int>();
	public List<int> achievementsReceiveFinish = new List<int>();
	public int receiveMealsDate;
	public int receiveMealsId;
}

[Serializable]
public class compensatoryData
{
	public List<int> type01CurryOutNo = new List<int>();
	public int type02DataString;
}
