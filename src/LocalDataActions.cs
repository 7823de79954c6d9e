/*
 * Holds small start-up actions that mostly route the FSM with Yes or Not, plus static readers for
 * the binary tables packed in Resources. Every reader uses the same layout: a 4-byte record count,
 * then that many records. Each record parses itself from a shared buffer passed by ref and
 * consumes its own bytes from the front. Files that hold several tables place the blocks one after
 * another, each starting with its own count. The read order must therefore match the order the
 * blocks were written in, or every later block is misread.
 */
using UnityEngine;
using HutongGames.PlayMaker;

using fun = FunctionExtension;

/// <summary>
/// On entry this only sends Yes; nothing else runs.
/// </summary>
[ActionCategory("Other")]
[Tooltip("強制垃圾收集器立即釋放記憶體")]
public class GC : FsmStateAction
{
    public override void OnEnter()
    {
        Fsm.Event("Yes");
    }
}

/// <summary>
/// Sends Yes when FunctionExtension.CheckNet passes and Not otherwise.
/// </summary>
[ActionCategory("Other")]
[Tooltip("檢查網路")]
public class CheckNetWork : FsmStateAction
{
    public override void OnEnter()
    {
        if (fun.CheckNet())
        {
            Fsm.Event("Yes");
        }
        else
        {
            Fsm.Event("Not");
        }
    }
}

/// <summary>
/// OnEnter is empty, so this action sends no event and does not move the state on.
/// </summary>
[ActionCategory("Other")]
[Tooltip("清接收能量/包子")]
public class ListClear : FsmStateAction
{
    public override void OnEnter()
    {
    }
}

/// <summary>
/// Writes a log line and sends Yes; no network check is made here.
/// </summary>
[ActionCategory("Other")]
[Tooltip("判斷是否有網路有的話送4-4(關卡結算)")]
public class OpateFinishLevel : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("OpateFinishLevel");
        Fsm.Event("Yes");
    }
}

/// <summary>
/// The flag maps the opposite way to what its name suggests: LOCAL_FLAG true sends Not, and false
/// sends Yes.
/// </summary>
[ActionCategory("Other")]
[Tooltip("驗證PC版是否讀本機檔案(byte.xml)")]
public class PCRunLocal : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("PCRunLocal");
        if (myLevelRecord.LOCAL_FLAG)
        {
            Fsm.Event("Not");
        }
        else
        {
            Fsm.Event("Yes");
        }
    }
}

[ActionCategory("Other")]
[Tooltip("單機讀檔PC_Test=1觸發(不經版本驗證)")]
public class LocalGame : FsmStateAction
{
    /// <summary>
    /// Passes all reading to ReadLocalData.Read and sends no event of its own.
    /// </summary>
    public override void OnEnter()
    {
        ReadLocalData.ReadLocalDataObj.Read();
    }

    /// <summary>
    /// Loads the Shop1 TextAsset, builds the count from the first 4 bytes with SubByteArray and
    /// ByteToInt, and cuts those bytes off with CaptureByteArray. Each ShopData entry then parses
    /// its own bytes. For example, a count of 3 gives a three-entry array and three ParsingShopData
    /// calls on the shrinking buffer. If the resource is missing, the as cast gives null and
    /// reading .bytes throws.
    /// </summary>
    static void ReadStoreData()
    {
        Debuger.Log("ReadStoreData");

        TextAsset tempFile = Resources.Load("file/byte/Shop1") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        // A count of zero gives an empty array, and the loop below does not run.
        ReadData.shoparray = new ShopData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.shoparray.Length);
        for (int i = 0; i < ReadData.shoparray.Length; ++i)
        {
            ReadData.shoparray[i].ParsingShopData(ref fileBytes);
        }
    }

    /// <summary>
    /// PlayerPro_C holds three blocks in a row: items, then roles, then show models. Each count is
    /// read from whatever bytes the previous block's records left behind.
    /// </summary>
    static void ReadRoleData()
    {
        Debuger.Log("ReadRoleData");

        TextAsset tempFile = Resources.Load("file/byte/PlayerPro_C") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        ReadData.itemarray = new ItemData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.itemarray.Length);
        for (int i = 0; i < ReadData.itemarray.Length; ++i)
        {
            ReadData.itemarray[i].ParsingItemData(ref fileBytes);
        }

        //角色讀檔 ****************************
        ReadData.rolearray = new RoleData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.rolearray.Length);
        for (int i = 0; i < ReadData.rolearray.Length; ++i)
        {
            ReadData.rolearray[i].ParsingRoleData(ref fileBytes);
        }

        //模型站立圖讀檔
        ReadData.showmodelarray = new ShowModelData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.showmodelarray.Length);
        for (int i = 0; i < ReadData.showmodelarray.Length; ++i)
        {
            ReadData.showmodelarray[i].ParsingShowModelData(ref fileBytes);
        }
    }
    //做任務
    static void ReadTasksData()
    {
        // BDailyTasks_C chains three blocks: daily tasks, then task awards, then mystic boxes.
        // Each block starts with its own count.
        Debuger.Log("ReadTasksData");

        TextAsset tempFile = Resources.Load("file/byte/BDailyTasks_C") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        ReadData.taskarray = new TaskData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.taskarray.Length);
        for (int i = 0; i < ReadData.taskarray.Length; ++i)
        {
            ReadData.taskarray[i].ParsingTaskData(ref fileBytes);
        }

        ReadData.taskawardarray = new TaskAwardData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.taskawardarray.Length);
        for (int i = 0; i < ReadData.taskawardarray.Length; ++i)
        {
            ReadData.taskawardarray[i].ParsingTaskAwardData(ref fileBytes);
        }

        //神秘任務
        ReadData.mysticboxarray = new MysticBoxData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.mysticboxarray.Length);
        for (int i = 0; i < ReadData.mysticboxarray.Length; ++i)
        {
            ReadData.mysticboxarray[i].ParsingMysticBoxData(ref fileBytes);
        }
    }

    // RoleUP
    static void ReadRoleUpLevelPriceData()
    {
        // BUpLvPrice holds a single block of RoleUpLevelPrice records.
        Debuger.Log("ReadRoleUpLevelPriceData");

        TextAsset tempFile = Resources.Load("file/byte/BUpLvPrice") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        ReadData.roleuparray = new RoleUpLevelPrice[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.roleuparray.Length);
        for (int i = 0; i < ReadData.roleuparray.Length; ++i)
        {
            ReadData.roleuparray[i].ParsingRoleUpLevelPriceData(ref fileBytes);
        }
    }

    /// <summary>
    /// Uses the same layout, but the resource path comes from the caller. The new array goes back
    /// through the ref parameter and replaces the array the caller passed in.
    /// </summary>
    static void ReadUITextData(ref GetUIText[] aUiTextArray, string aPath)
    {
        Debuger.Log("ReadUITextData");

        TextAsset tempFile = Resources.Load(aPath) as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        aUiTextArray = new GetUIText[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(aUiTextArray.Length);
        for (int i = 0; i < aUiTextArray.Length; ++i)
        {
            aUiTextArray[i].ParsingUITextData(ref fileBytes);
        }
    }

    

    

    //讀錢
    static void ReadMoneyChangeData()
    {
        // Money holds a single block of MoneyChangeData records.
        Debuger.Log("ReadMoneyChangeData");

        TextAsset tempFile = Resources.Load("file/byte/Money") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        ReadData.moneychangearray = new MoneyChangeData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.moneychangearray.Length);
        for (int i = 0; i < ReadData.moneychangearray.Length; ++i)
        {
            ReadData.moneychangearray[i].ParsingMoneyData(ref fileBytes);
        }
    }

    //讀Login_旅社 (登入表單)
    static void ReadLoginFormData()
    {
        // Login_Platform holds a single block of GetLogin_Platform records.
        Debuger.Log("ReadLoginFormData");

        TextAsset tempFile = Resources.Load("file/byte/Login_Platform") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        ReadData.loginplatformarray = new GetLogin_Platform[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.loginplatformarray.Length);
        for (int i = 0; i < ReadData.loginplatformarray.Length; ++i)
        {
            ReadData.loginplatformarray[i].ParsingGeLogin_PlatformData(ref fileBytes);
        }
    }


    //action轉動作讀檔
    static void ReadActionData()
    {
        // Actions_C is read in this order: action records, 4 unused bytes, first-store records,
        // login award data, and last the new-player gifts.
        Debuger.Log("ReadActionData");

        TextAsset tempFile = Resources.Load("file/byte/Actions_C") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        ReadData.actiondataarray = new ActionData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.actiondataarray.Length);
        for (int i = 0; i < ReadData.actiondataarray.Length; ++i)
        {
            ReadData.actiondataarray[i].ParsingActionData(ref fileBytes);
        }
        Debuger.Log("---------------------");

        // These 4 bytes are dropped without being read, so the first-store count comes from the 4
        // bytes after them.
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        ReadData.firststorearray = new FirstStoreData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.firststorearray.Length);
        for (int i = 0; i < ReadData.firststorearray.Length; ++i)
        {
            ReadData.firststorearray[i].ParsingFirstStoreData(ref fileBytes);
        }

        // ParsingLogin_DayData gets no buffer, so it takes no bytes from this file.
        ReadData.loginaward = new LoginAwardData();
        ReadData.loginaward.ParsingLogin_DayData();

        // The award count is read here and passed in, so ParsingLogin_AwardData starts on a buffer
        // that is already past the count.
        int itemAwardCount = fun.ByteToInt(fun.SubByteArray(fileBytes, 4));
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        ReadData.loginaward.ParsingLogin_AwardData(ref fileBytes, itemAwardCount);

        // Another 4 bytes are dropped unread before the extra login data.
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        ReadData.loginaward.ParsingLogin_ExtraData(ref fileBytes);  

        // The new-player gift block comes last, starting from whatever bytes the extra data left
        // behind.
        ReadData.newplayergiftarray = new NewPlayerGift[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.newplayergiftarray.Length);
        for (int i = 0; i < ReadData.newplayergiftarray.Length; ++i)
        {
            ReadData.newplayergiftarray[i].ParsingNewPlayerGiftData(ref fileBytes);
        }
    }

    /// <summary>
    /// BRate holds four pump tables in this order: second, first, second_one, first_one. This
    /// reader is an instance method, not static like most of the others.
    /// </summary>
    void ReadQuitRole()
    {
        Debuger.Log("ReadQuitRole");

        TextAsset tempFile = Resources.Load("file/byte/BRate") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        ReadData.secondpumprolearray = new SecondPumpRoleData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.secondpumprolearray.Length);
        for (int i = 0; i < ReadData.secondpumprolearray.Length; ++i)
        {
            ReadData.secondpumprolearray[i].ParsingSecondPumpRoleData(ref fileBytes);
        }

        ReadData.firstpumprolearray = new FirstPumpRoleData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.firstpumprolearray.Length);
        for (int i = 0; i < ReadData.firstpumprolearray.Length; ++i)
        {
            ReadData.firstpumprolearray[i].ParsingFirstPumpRoleData(ref fileBytes);
        }

        ReadData.secondpumprole_onearray = new SecondPumpRoleData_One[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.secondpumprole_onearray.Length);
        for (int i = 0; i < ReadData.secondpumprole_onearray.Length; ++i)
        {
            ReadData.secondpumprole_onearray[i].ParsingSecondPumpRoleData_One(ref fileBytes);
        }

        ReadData.firstpumprole_onearray = new FirstPumpRoleData_One[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.firstpumprole_onearray.Length);
        for (int i = 0; i < ReadData.firstpumprole_onearray.Length; ++i)
        {
            ReadData.firstpumprole_onearray[i].ParsingFirstPumpRoleData_One(ref fileBytes);
        }
    }

    /// <summary>
    /// Achievements_C holds a single block of AchievementsData records.
    /// </summary>
    void ReadAchievementData()
    {
        Debuger.Log("ReadAchievementData");

        TextAsset tempFile = Resources.Load("file/byte/Achievements_C") as TextAsset;
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        ReadData.achievementsarray = new AchievementsData[fun.ByteToInt(fun.SubByteArray(fileBytes, 4))];
        fileBytes = fun.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.achievementsarray.Length);
        for (int i = 0; i < ReadData.achievementsarray.Length; ++i)
        {
            ReadData.achievementsarray[i].ParsingAchievementsData(ref fileBytes);
        }
    }


}
