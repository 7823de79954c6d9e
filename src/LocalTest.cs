/*
 * When mLocalTest is on, sets up a local run of the game. Awake publishes the toggle into the
 * static lt, and Start then does the rest: it finds the bag and version objects under Table and
 * loads count-prefixed binary tables from Resources into the static ReadData arrays. It then
 * raises the ValueSetting ready flags and writes 0 to Verification in the Language table. Each
 * Read method loads one asset and walks its records through a byte buffer passed by ref, so
 * sections must be read in the order the asset stores them.
 */
using UnityEngine;

public class LocalTest : MonoBehaviour {   //區域測試

    /// <summary>
    /// Set in the Inspector and read only once, in Awake, where it is copied into lt.
    /// </summary>
    public bool mLocalTest;

    /// <summary>
    /// Static copy of mLocalTest, so other code can test for a local run without a reference to
    /// this component; with several instances, whichever wakes last decides the value.
    /// </summary>
    public static bool lt;

    // Use this for initialization
    void Awake()
    {
        // Copied in Awake rather than Start so lt is already set before any Start method,
        // including this one, reads it.
        lt = mLocalTest;
    }

    // Use this for initialization
    void Start () {

        // With lt false, Start does nothing: no objects are looked up and no tables are loaded.
        if (lt)
        {
            Debuger.Log("LocalTest");

            // GameObject.Find returns null for a missing path, so this line throws if the scene
            // lacks Table/Bag; every child lookup below depends on BAG being assigned first.
            ValueSetting.BAG = GameObject.Find("Table/Bag").gameObject;
            ValueSetting.A_BAG = ValueSetting.BAG.transform.Find("A_Bag").gameObject;
            ValueSetting.B_BAG = ValueSetting.BAG.transform.Find("B_Bag").gameObject;
            ValueSetting.C_BAG = ValueSetting.BAG.transform.Find("C_Bag").gameObject;
            ValueSetting.F_BAG = ValueSetting.BAG.transform.Find("F_Bag").gameObject;
            ValueSetting.G_BAG = ValueSetting.BAG.transform.Find("G_Bag").gameObject;
            ValueSetting.H_BAG = ValueSetting.BAG.transform.Find("H_Bag").gameObject;
            ValueSetting.I_Bag = ValueSetting.BAG.transform.Find("I_Bag").gameObject;
            ValueSetting.J_Bag = ValueSetting.BAG.transform.Find("J_Bag").gameObject;
            ValueSetting.ROLE_TABLE = ValueSetting.BAG.transform.Find("RoleTable").gameObject;
            // E_Server sits one level deeper, under E_Bag, rather than directly under Bag.
            ValueSetting.E_SERVER = ValueSetting.BAG.transform.Find("E_Bag/E_Server").gameObject;
            ValueSetting.UI_VERSION = GameObject.Find("Table/UI_Version").gameObject;

            ValueSetting.LOCAL_GAME_FLAG = true;

            // Passing each ReadData field by ref lets ReadUITextData store the newly built array
            // straight into it.
            ReadUITextData(ref ReadData.uitextarray01, "file/byte/U1");
            ReadUITextData(ref ReadData.uitextarray02, "file/byte/U2");
            ReadUITextData(ref ReadData.uitextarray03, "file/byte/U3");
            ReadUITextData(ref ReadData.uitextarray04, "file/byte/U4");
            ReadUITextData(ref ReadData.uitextarray06, "file/byte/U6");
            ReadUITextData(ref ReadData.uitextarray_team, "file/byte/U_Tem");
            ReadUITextData(ref ReadData.uitextarray_t, "file/byte/UT");
            ReadUI_CN.Init_CN();


            ReadStoreData();
            ReadRoleData();
            ReadTasksData();
            ReadRoleUpLevelPriceData();
            ReadMoneyChangeData();
            ReadLoginFormData();
            ReadActionData();

            // These flags are raised only after every load above has finished, so code that checks
            // them later finds the ReadData arrays already filled.
            ValueSetting.SET_RicePrice_Flag = true;
            ValueSetting.SET_RoleModelAndRank_Flag = true;
            ValueSetting.SET_ModelPrice_Flag = true;
            ValueSetting.SET_LoginPlatform_Flag = true;
            ValueSetting.SET_RoleData_Flag = true;
            ValueSetting.SET_MoneyConfig_Flag = true;
            ValueSetting.SET_ITEMPRICE_Flag = true;


            PlayMakerHashTableProxy[] temUIVersionPHTPArray;
            temUIVersionPHTPArray = ValueSetting.UI_VERSION.GetComponents<PlayMakerHashTableProxy>();   //取得一陣列
            for (int i = 0; i < temUIVersionPHTPArray.Length; i++)
            {
                if (temUIVersionPHTPArray[i].referenceName == "Language")
                {
                    temUIVersionPHTPArray[i].hashTable["Verification"] = 0;   //驗證通過
                    // Setting i to Length ends the loop at the first proxy named Language, so any
                    // later proxy with that name keeps its old Verification value.
                    i = temUIVersionPHTPArray.Length;
                }
            }

        }

    }

    /// <summary>
    /// Resources.Load gives null for a missing asset, and the as cast gives null for a non-text
    /// asset, so tAs.bytes throws in either case; a count of 0 yields an empty array and no
    /// parsing.
    /// </summary>
    static void ReadStoreData()//讀取商城資料
    {
        Debuger.Log("ReadStoreData");

        TextAsset tAs;
        tAs = Resources.Load("file/byte/Shop1") as TextAsset;

        byte[] bytes = tAs.bytes;
        Debuger.Log(bytes.Length);

        byte[] lengthByte;
        lengthByte = FunctionExtension.SubByteArray(bytes, 4);

        // The record count comes from the first four bytes through ByteToInt and fixes the array
        // length before any record is read.
        ReadData.shoparray = new ShopData[lengthByte.ByteToInt()];

        // The buffer is cut with CaptureByteArray before parsing, so records are read from what
        // follows the count header.
        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.shoparray.Length);

        for (int i = 0; i < ReadData.shoparray.Length; i++)
        {
            // Each parse takes bytes by ref and can replace it, so record i+1 starts from whatever
            // buffer record i leaves behind.
            ReadData.shoparray[i].ParsingShopData(ref bytes);
        }

    }

    /// <summary>
    /// One asset holds three count-prefixed sections back to back: items, then roles, then show
    /// models; changing the read order would misparse all three.
    /// </summary>
    static void ReadRoleData()//讀取角色資料
    {
        Debuger.Log("ReadRoleData");

        TextAsset tAs;
        tAs = Resources.Load("file/byte/PlayerPro_C") as TextAsset;

        byte[] bytes = tAs.bytes;
        Debuger.Log(bytes.Length);



        // Count read and array allocation are folded into one line, with the same header handling
        // as ReadStoreData.
        ReadData.itemarray = new ItemData[FunctionExtension.SubByteArray(bytes, 4).ByteToInt()];
        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.itemarray.Length);
        for (int i = 0; i < ReadData.itemarray.Length; i++)
        {
            ReadData.itemarray[i].ParsingItemData(ref bytes);
        }

        // The role count is taken from the buffer as left by the last item record, not from the
        // start of the file.
        ReadData.rolearray = new RoleData[FunctionExtension.SubByteArray(bytes, 4).ByteToInt()];
        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.rolearray.Length);
        for (int i = 0; i < ReadData.rolearray.Length; i++)
        {
            ReadData.rolearray[i].ParsingRoleData(ref bytes);
        }

        ReadData.showmodelarray = new ShowModelData[FunctionExtension.SubByteArray(bytes, 4).ByteToInt()];
        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.showmodelarray.Length);
        for (int i = 0; i < ReadData.showmodelarray.Length; i++)
        {
            ReadData.showmodelarray[i].ParsingShowModelData(ref bytes);
        }

    }

    /// <summary>
    /// Same single-section layout as ReadStoreData, filling taskarray.
    /// </summary>
    static void ReadTasksData()//讀取每日任務資料
    {
        Debuger.Log("ReadTasksData");

        TextAsset tAs;
        tAs = Resources.Load("file/byte/BDailyTasks_C") as TextAsset;

        byte[] bytes = tAs.bytes;
        Debuger.Log(bytes.Length);

        byte[] lengthByte;
        lengthByte = FunctionExtension.SubByteArray(bytes, 4);

        ReadData.taskarray = new TaskData[lengthByte.ByteToInt()];

        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.taskarray.Length);

        for (int i = 0; i < ReadData.taskarray.Length; i++)
        {
            ReadData.taskarray[i].ParsingTaskData(ref bytes);
        }

    }

    /// <summary>
    /// Same single-section layout, filling roleuparray.
    /// </summary>
    static void ReadRoleUpLevelPriceData()//讀取每次升級所需之價格
    {
        Debuger.Log("ReadRoleUpLevelPriceData");

        TextAsset tAs;
        tAs = Resources.Load("file/byte/BUpLvPrice") as TextAsset;

        byte[] bytes = tAs.bytes;
        Debuger.Log(bytes.Length);

        byte[] lengthByte;
        lengthByte = FunctionExtension.SubByteArray(bytes, 4);

        ReadData.roleuparray = new RoleUpLevelPrice[lengthByte.ByteToInt()];

        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.roleuparray.Length);

        for (int i = 0; i < ReadData.roleuparray.Length; i++)
        {
            ReadData.roleuparray[i].ParsingRoleUpLevelPriceData(ref bytes);
        }

    }

    /// <summary>
    /// Shared by all UI text tables: it builds the array locally and hands it back through the ref
    /// parameter.
    /// </summary>
    static void ReadUITextData(ref GetUIText[] aUiTextArray, string aPath)//讀取UI文字(U1~U6)
    {
        Debuger.Log("ReadUITextData");

        TextAsset tAs;
        tAs = Resources.Load(aPath) as TextAsset;

        byte[] bytes = tAs.bytes;
        Debuger.Log(bytes.Length);

        byte[] lengthByte;
        lengthByte = FunctionExtension.SubByteArray(bytes, 4);

        // Assigning to aUiTextArray replaces the caller's field, discarding any array that was
        // there before.
        aUiTextArray = new GetUIText[lengthByte.ByteToInt()];

        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(aUiTextArray.Length);

        for (int i = 0; i < aUiTextArray.Length; i++)
        {
            aUiTextArray[i].ParsingUITextData(ref bytes);
        }

    }

    /// <summary>
    /// Same single-section layout, filling moneychangearray.
    /// </summary>
    static void ReadMoneyChangeData()//讀取升級所需金額
    {
        Debuger.Log("ReadMoneyChangeData");

        TextAsset tAs;
        tAs = Resources.Load("file/byte/Money_CN_C") as TextAsset;

        byte[] bytes = tAs.bytes;
        Debuger.Log(bytes.Length);

        byte[] lengthByte;
        lengthByte = FunctionExtension.SubByteArray(bytes, 4);

        ReadData.moneychangearray = new MoneyChangeData[lengthByte.ByteToInt()];

        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.moneychangearray.Length);

        for (int i = 0; i < ReadData.moneychangearray.Length; i++)
        {
            ReadData.moneychangearray[i].ParsingMoneyData(ref bytes);
        }

    }

    /// <summary>
    /// Same single-section layout, filling loginplatformarray.
    /// </summary>
    static void ReadLoginFormData()//讀取登入方式
    {
        Debuger.Log("ReadLoginFormData");

        TextAsset tAs;
        tAs = Resources.Load("file/byte/Login_Platform") as TextAsset;

        byte[] bytes = tAs.bytes;
        Debuger.Log(bytes.Length);

        byte[] lengthByte;
        lengthByte = FunctionExtension.SubByteArray(bytes, 4);

        ReadData.loginplatformarray = new GetLogin_Platform[lengthByte.ByteToInt()];

        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.loginplatformarray.Length);

        for (int i = 0; i < ReadData.loginplatformarray.Length; i++)
        {
            ReadData.loginplatformarray[i].ParsingGeLogin_PlatformData(ref bytes);
        }

    }

    /// <summary>
    /// Actions_C carries several sections in sequence: actions, first-store entries, login award
    /// days, awards and extras, then new-player gifts.
    /// </summary>
    static void ReadActionData()//讀取Action
    {
        Debuger.Log("ReadActionData");

        TextAsset tAs;
        tAs = Resources.Load("file/byte/Actions_C") as TextAsset;

        byte[] bytes = tAs.bytes;
        Debuger.Log(bytes.Length);

        byte[] lengthByte;
        lengthByte = FunctionExtension.SubByteArray(bytes, 4);

        ReadData.actiondataarray = new ActionData[lengthByte.ByteToInt()];

        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.actiondataarray.Length);

        for (int i = 0; i < ReadData.actiondataarray.Length; i++)
        {
            ReadData.actiondataarray[i].ParsingActionData(ref bytes);
        }

        // Four bytes are dropped here without being read, before the first-store count is taken.
        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

      

        ReadData.firststorearray = new FirstStoreData[FunctionExtension.SubByteArray(bytes, 4).ByteToInt()];

        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.firststorearray.Length);

        for (int i = 0; i < ReadData.firststorearray.Length; i++)
        {
            ReadData.firststorearray[i].ParsingFirstStoreData(ref bytes);
        }

        // A fresh LoginAwardData replaces any previous one each time this runs.
        ReadData.loginaward = new LoginAwardData();

        // Called without the buffer, so it cannot move the read position in bytes.
        ReadData.loginaward.ParsingLogin_DayData();

        int 天數;
        // The day count is read here and handed to ParsingLogin_AwardData together with the
        // buffer.
        天數 = FunctionExtension.SubByteArray(bytes, 4).ByteToInt();
        bytes = FunctionExtension.CaptureByteArray(bytes, 4);
        ReadData.loginaward.ParsingLogin_AwardData(ref bytes, 天數);

        // Another four bytes are dropped unread between the award and extra sections.
        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        ReadData.loginaward.ParsingLogin_ExtraData(ref bytes);


        // Last section read; any bytes after the gifts are left unread.
        ReadData.newplayergiftarray = new NewPlayerGift[FunctionExtension.SubByteArray(bytes, 4).ByteToInt()];

        bytes = FunctionExtension.CaptureByteArray(bytes, 4);

        Debuger.Log(ReadData.newplayergiftarray.Length);

        for (int i = 0; i < ReadData.newplayergiftarray.Length; i++)
        {
            ReadData.newplayergiftarray[i].ParsingNewPlayerGiftData(ref bytes);
        }

    }


    

}
