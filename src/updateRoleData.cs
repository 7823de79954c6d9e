/*
 * Draws a debug panel of immediate-mode GUI buttons placed around the screen center. Each click
 * edits the shared FunMacro user, role or task data, and most clicks then persist it with
 * FunMacro.UpdateUserData. Mail buttons queue rewards through FunMacro.AwardToMail with a kind, an
 * id, a count and a trailing string. Text fields keep their typed values in string fields between
 * OnGUI calls, which Unity may run several times per frame.
 */
using UnityEngine;

public class updateRoleData : MonoBehaviour
{
    public string currLevelName;

    public myLevelRecord mR;
    public int myCurrLife;
    public int myMaxLife;
    public int myCurrMaxLevel;
    public int myCoinPropKind;

    public int sendMyCurrLife;
    public int sendMyCurrMaxLevel;

    //特殊巴
    int SMoney=0;
    //黃巴
    int GMoney=0;
    //紅巴
    int RMoney=0;

    string str = "請輸入要跨的天數";
    string str2 = "請輸入每日任務要執行數";
    string str3 = "請輸入儲值金額";
    string str4 = "請輸入每日執行次數";
    string str5 = "請輸入要增加巴豆幣";
    string str6 = "請輸入要增加角色編號(後端)";

    void Start()
    {

       // GetComponent looks only on this GameObject and yields null if no myLevelRecord is
       // attached.
       mR = this.GetComponent<myLevelRecord>();
    }

    void OnGUI()
    {
        //gm指令測試信件
        //cashType|awardId|number|已發送

        if (GUI.Button(new Rect(Screen.width / 2 - 165, Screen.height / 2 - 20, 100, 30), "測試信件"))
        {
            //金幣
            FunMacro.AwardToMail(1, 7, 5, "8");
            //角色
            FunMacro.AwardToMail(2, 2, 1, "6");
            //造型
            FunMacro.AwardToMail(3, 2, 1, "7");

            //寫入目前資料
            FunMacro.UpdateUserData();
        }

        //金額測試
        if (GUI.Button(new Rect(Screen.width / 2 + 65, Screen.height / 2 - 20, 100, 30), "測試新增金額S"))
        {
            // Assigns rather than adds, so any click leaves the balance at exactly 99999.
            FunMacro.user.starGold = 99999;
            FunMacro.UpdateUserData();
        }
        if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 20, 100, 30), "測試新增金額G"))
        {
            FunMacro.user.diamond = 99999;
            FunMacro.UpdateUserData();
        }


        // GUI.TextField returns the edited text, capped at 25 characters; it must be stored back,
        // or the edit is lost on the next call.
        str5 = GUI.TextField(new Rect(Screen.width / 2 + 50, Screen.height * 0.5f + 25, 150, 30), str5, 25);
        if (GUI.Button(new Rect(Screen.width / 2 - 55, Screen.height * 0.5f + 25, 100, 30), "增加G幣數量"))
        {
            // Convert.ToInt32 throws a FormatException unless the field holds an integer, so the
            // prompt text must be replaced first.
            FunMacro.user.diamond = FunMacro.user.diamond + System.Convert.ToInt32(str5);
            FunMacro.UpdateUserData();
        }

        //禮包
        if (GUI.Button(new Rect(Screen.width / 2 - 185, Screen.height * 0.5f + 25, 60, 30), "超值"))
        {
            for (int i = 0; i < ReadData.newplayergiftarray.Length; i++)
            {
                // Each gift entry becomes one mail with "7" as the last argument, while the
                // first-store loop below passes "6".
                FunMacro.AwardToMail(ReadData.newplayergiftarray[i].kind, ReadData.newplayergiftarray[i].AwardId, ReadData.newplayergiftarray[i].Nunber, "7");
            }
            FunMacro.UpdateUserData();
        }

        if (GUI.Button(new Rect(Screen.width / 2 - 120, Screen.height * 0.5f + 25, 60, 30), "首儲"))
        {
            for (int i = 0; i < ReadData.firststorearray.Length; i++)
            {
                FunMacro.AwardToMail(ReadData.firststorearray[i].kind, ReadData.firststorearray[i].AwardId, ReadData.firststorearray[i].Nunber, "6");
            }
        }

        str4 = GUI.TextField(new Rect(Screen.width / 2, Screen.height * 0.5f + 65, 150, 30), str4, 25);
        if (GUI.Button(new Rect(Screen.width / 2 - 125, Screen.height * 0.5f + 65, 125, 30), "每日任務執行次數"))
        {
            // The same integer rule applies here; after saving, the count is also copied into
            // ValueSetting.EVERY_DAY_TASK_DATA and TALRIVIAProtocol.UPDATE_TASK_FLAG is raised.
            FunMacro.task.dayTaskNumber = System.Convert.ToInt32(str4);
            //更新常數
            ValueSetting.EVERY_DAY_TASK_DATA.number = FunMacro.task.dayTaskNumber;
            FunMacro.UpdateUserData();
            TALRIVIAProtocol.UPDATE_TASK_FLAG = true;
        }

        //額外功能
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height * 0.5f + 105, 120, 30), "獲得所有角色"))
        {
            // The lists are replaced, not appended, and stay parallel: with 5 roles, ids 1 to 5
            // each get level 4 at the same index.
            FunMacro.role.isRoleId = new System.Collections.Generic.List<int>();
            FunMacro.role.isRoleLevel = new System.Collections.Generic.List<int>();

            for (int i = 1; i <= ReadData.rolearray.Length; i++)
            {
                FunMacro.role.isRoleId.Add(i);
                FunMacro.role.isRoleLevel.Add(4);                
            }
            FunMacro.UpdateUserData();
        }

        if (GUI.Button(new Rect(Screen.width / 2 + 75, Screen.height * 0.5f + 105, 100, 30), "重置角色及造型"))
        {

            // Resets to role "1" at level 1, with no models and an empty model id.
            FunMacro.user.useRoleId = "1";
            FunMacro.user.useModelId = string.Empty;
            FunMacro.role.isRoleId = new System.Collections.Generic.List<int>();
            FunMacro.role.isRoleLevel = new System.Collections.Generic.List<int>();
            FunMacro.role.isModelId = new System.Collections.Generic.List<int>();
            FunMacro.role.isRoleId.Add(1);
            FunMacro.role.isRoleLevel.Add(1);
            
            FunMacro.UpdateUserData();
        }
    }
}
