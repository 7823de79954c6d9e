/*
 * Handles app lifecycle and the Android back key for the game. Awake sets the PlayMaker global
 * LodingMap to "Main". Each handler below reads that global, treats empty or null as "Main", and
 * uses it to decide whether in-game user data must be saved. Update opens one localized quit box
 * per Escape press, gated by the static SHOW_EXIT_BOX_FLAG, which DeleteMessageBox sets back to
 * true when the box closes. OnApplicationFocus refreshes analytics, energy, level sync and billing
 * when the app returns; when it leaves, it saves data and schedules a local notification through
 * ExitNotification.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HutongGames.PlayMaker;
using Facebook;

public class CheckAppPause : MonoBehaviour 
{
    /// <summary>
    /// Static, so it is shared by every instance and persists across scenes; it is false while a
    /// quit box is open, so repeated Escape presses do not stack boxes.
    /// </summary>
    public static bool SHOW_EXIT_BOX_FLAG = true;
    private string lang;
    private static Dictionary<string, int> gl;
    private static Dictionary<string, int> gm;

    /// <summary>
    /// Awake runs before Start, so the global already reads "Main" when the first Update or focus
    /// event checks it.
    /// </summary>
    void Awake()
    {
        //讓防跳關的判斷在主頁面可以判斷為true
        FsmVariables.GlobalVariables.GetFsmString("LodingMap").Value = "Main";
    }

	// Use this for initialization
	void Start () 
	{
        //GA初始化前的設定
        GameAnalytics.Init();

        //確認App啟動狀態
        CheckAppPause.SHOW_EXIT_BOX_FLAG = true;
        // Clears the saved user id and resets the start and immediacy flags each time this
        // component starts.
        PlayerPrefs.SetString("USER_ID", string.Empty);
        PlayerPrefs.SetInt("APP_START", 0);
        PlayerPrefs.SetInt("immediacy",0);//(0=false,1=true)
        FunctionExtension.NotificationInit();
	}
	
	// Update is called once per frame
	void Update () 
    {
        #region Android退出偵測
        if (Input.GetKeyDown(KeyCode.Escape) && SHOW_EXIT_BOX_FLAG)
        {
            Debuger.Log("escape");
            // Cleared before the box is built, so further Escape presses are ignored until the
            // box's close button resets it.
            SHOW_EXIT_BOX_FLAG = false;

            string scenename = FsmVariables.GlobalVariables.GetFsmString("LodingMap").Value;
            Debuger.Log("scenename :" + scenename);

            if (scenename == string.Empty || scenename == null) scenename = "Main";
            // Outside the main page, user data is saved as soon as the quit box opens.
            if (scenename != "Main")
            {
                FunMacro.UpdateUserData();
            }

            GameObject messageBoxPrefab = Resources.Load("MessagePrefab/27Message") as GameObject;
            GameObject MessageBoxObj = Instantiate(messageBoxPrefab) as GameObject;
            // Parents the box under the NGUI camera anchor, then resets scale and position so it
            // sits centered at its prefab size; depth 150 draws it above lower panels.
            MessageBoxObj.transform.parent = GameObject.Find("UI Root (2D)").transform.Find("Camera/Anchor").gameObject.transform;
            MessageBoxObj.transform.localScale = Vector3.one;
            MessageBoxObj.transform.localPosition = new Vector3(0, 0, 0);
            MessageBoxObj.GetComponent<UIPanel>().depth = 150;

            // PlayerPrefs.GetString returns an empty string for a missing key, so the Android
            // lookup below runs only when no language was saved.
            if (PlayerPrefs.GetString("USE_LANG") != string.Empty)
            {
                this.lang = PlayerPrefs.GetString("USE_LANG");
                switch (this.lang)
                {
                    case "CH":
                        MessageBoxObj.transform.FindChild("Message/L1").gameObject.GetComponentInChildren<UILabel>().text = "是否退出遊戲?";
                        MessageBoxObj.transform.FindChild("Message/B1/L1").gameObject.GetComponentInChildren<UILabel>().text = "確定";
                        MessageBoxObj.transform.FindChild("Message/y/L1").gameObject.GetComponentInChildren<UILabel>().text = "取消";
                        break;
                    default:
                        MessageBoxObj.transform.FindChild("Message/L1").gameObject.GetComponentInChildren<UILabel>().text = "Are you sure you want to quit the game?";
                        MessageBoxObj.transform.FindChild("Message/B1/L1").gameObject.GetComponentInChildren<UILabel>().text = "Yes";
                        MessageBoxObj.transform.FindChild("Message/y/L1").gameObject.GetComponentInChildren<UILabel>().text = "Cancel";
                        break;
                }
                // Returning here skips the Android language query, which would otherwise overwrite
                // the labels.
                return;
            }
            // Calls GetLanguage on the current Unity Android activity, so this path needs an
            // Android player that exposes that method; TW and HK both map to Chinese, and every
            // other code maps to English.
            AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jclass.GetStatic<AndroidJavaObject>("currentActivity");
            this.lang = jo.Call<string>("GetLanguage");
            switch (this.lang)
            {
                case "TW":
                    MessageBoxObj.transform.FindChild("Message/L1").gameObject.GetComponentInChildren<UILabel>().text = "是否退出遊戲?";
                    MessageBoxObj.transform.FindChild("Message/B1/L1").gameObject.GetComponentInChildren<UILabel>().text = "確定";
                    MessageBoxObj.transform.FindChild("Message/y/L1").gameObject.GetComponentInChildren<UILabel>().text = "取消";
                    break;
                case "HK":
                    MessageBoxObj.transform.FindChild("Message/L1").gameObject.GetComponentInChildren<UILabel>().text = "是否退出遊戲?";
                    MessageBoxObj.transform.FindChild("Message/B1/L1").gameObject.GetComponentInChildren<UILabel>().text = "確定";
                    MessageBoxObj.transform.FindChild("Message/y/L1").gameObject.GetComponentInChildren<UILabel>().text = "取消";
                    break;
                default:
                    MessageBoxObj.transform.FindChild("Message/L1").gameObject.GetComponentInChildren<UILabel>().text = "Are you sure you want to quit the game?";
                    MessageBoxObj.transform.FindChild("Message/B1/L1").gameObject.GetComponentInChildren<UILabel>().text = "Yes";
                    MessageBoxObj.transform.FindChild("Message/y/L1").gameObject.GetComponentInChildren<UILabel>().text = "Cancel";
                    break;
            }
        }

        #endregion
	}

    void OnApplicationFocus(bool focusStatus) 
    {
        Debuger.Log("OnApplicationFocus focusStatus : " + focusStatus);
        Debuger.Log("NotificationFlag = " + PlayerPrefs.GetInt("NotificationFlag"));
        string scenename = FsmVariables.GlobalVariables.GetFsmString("LodingMap").Value;
        Debuger.Log("scenename :" + scenename);

        if (scenename == string.Empty || scenename == null) scenename = "Main";
        //game started running & focus
        if (focusStatus)
        {
            Debuger.Log("回來");
            GameAnalytics.Init();
            if (scenename != "Main")
            {
                FunMacro.SetFocusAppEergy();
                GameAnalytics.UserLoginData();
            }
            //有等級記錄在線同步塞回去FPX+2
            if(myLevelRecord.Current.loginStatus == myLevelRecord.LoginStatus.Success && FunMacro.user.updateServerLevel.Count > 0)
            {
                FunMacro.UpdateLevelToServer();
            }
            FunctionExtension.cancelNotification();

            //巴豆幣Init
            if (scenename != "Main" && CashFunction.mIsBillingSupport == false && FunctionExtension.CheckNet())
            {
                // Billing is initialized on return only outside the main page, only while it is
                // not yet supported, and only when the network is up.
                CashFunction.CashFunctionObj.primeInit();
            }
        }
        else//離開
        {
            Debuger.Log("離開");
            if (scenename != "Main")
            {
                FunMacro.UpdateUserData();
            }
            // PlayerPrefs.GetInt returns 0 for a missing key, so a notification is scheduled
            // unless NotificationFlag was set to a non-zero value.
            if (PlayerPrefs.GetInt("NotificationFlag") == 0 && focusStatus == false)
            {
                ExitNotification();
            }
        }
    }

    /// <summary>
    /// Schedules a local notification from the energy state, only outside the main page and only
    /// when current energy is below its limit.
    /// </summary>
    private void ExitNotification()
    {
        Debuger.Log("ExitNotification");
        GameAnalytics.Close();
        int mOneTotalTime;
        string scenename = FsmVariables.GlobalVariables.GetFsmString("LodingMap").Value;
        Debuger.Log("scenename :" + scenename);

        if (scenename == string.Empty || scenename == null) scenename = "Main";
        Debuger.Log("scenename :" + scenename);
        if (scenename != "Main")
        {
            int anima_limit = FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value;
            Debuger.Log("行動上限 : " + anima_limit);
            int anima_nub = FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value;
            Debuger.Log("當前行動 : " + anima_nub);
            //未滿額
            if (anima_limit > anima_nub)
            {
                // Anima_Time must hold two colon-separated integers: Convert.ToInt32 throws on
                // non-numbers, and a missing colon puts mTime[1] out of range. Example: "3:20"
                // gives 3*60+20 = 200.
                string[] mTime = FsmVariables.GlobalVariables.GetFsmString("Anima_Time").Value.Split(':');
                mOneTotalTime = Convert.ToInt32(mTime[0]) * 60 + Convert.ToInt32(mTime[1]);
                Debuger.Log("mOneTotalTime : " + mOneTotalTime);
                Debuger.Log("(anima_limit - (anima_nub + 1)) : " + (anima_limit - (anima_nub + 1)) * 5);
                // The first argument counts the units left after the next one, times 5: limit 10
                // and current 7 give (10-8)*5 = 10.
                FunctionExtension.SetScheduleNotification((anima_limit - (anima_nub + 1)) * 5, mOneTotalTime);
            }
        }
    }
}
