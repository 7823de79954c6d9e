/*
 * Picks the system-message XML file and a language code from the global UI_Version string, then
 * loads the messages and the user data. CT selects the _CN file with language CT, CH selects the
 * _TW file with language TW, and any other value selects _EN with EN. The file/xml/ prefix is
 * added only when IS_LOADING_DATA and LOCAL_GAME_FLAG are both set. XML_MSG_FILE_NAME is assigned
 * before LoadMessageXmlInit is called, so the choice of file has to come first.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("Other")]
[Tooltip("讀取XML系統訊息")]
public class LoadXmlMessage : FsmStateAction
{
    /// <summary>
    /// Static, so every user of the class sees the value from the last OnEnter: CT, TW or EN. Note
    /// that the input CH is stored as TW.
    /// </summary>
    public static string Language;
    public override void OnEnter()
    {
        Debuger.Log("--------------LoadXmlMessage IS_LOADING_DATA- : " + ValueSetting.IS_LOADING_DATA);
        string UseLMessageLang = FsmVariables.GlobalVariables.FindFsmString("UI_Version").Value;

        // The UI_Version value is also kept in PlayerPrefs under USE_LANG.
        PlayerPrefs.SetString("USE_LANG", FsmVariables.GlobalVariables.GetFsmString("UI_Version").ToString());

        Debuger.Log("-------------------UseLMessageLang = " + UseLMessageLang);
        if (ValueSetting.IS_LOADING_DATA)
        {
            switch (UseLMessageLang)
            {
                case "CT":
                    Language = "CT";
                    if (ValueSetting.LOCAL_GAME_FLAG)
                    {
                        ValueSetting.XML_MSG_FILE_NAME = "file/xml/messageBaseInf_CN";
                    }
                    else
                    {
                        ValueSetting.XML_MSG_FILE_NAME = "messageBaseInf_CN";
                    }
                    break;
                case "CH":
                    Language = "TW";
                    if (ValueSetting.LOCAL_GAME_FLAG)
                    {
                        ValueSetting.XML_MSG_FILE_NAME = "file/xml/messageBaseInf_TW";
                    }
                    else
                    {
                        ValueSetting.XML_MSG_FILE_NAME = "messageBaseInf_TW";
                    }
                    break;
                default:
                    Language = "EN"; 
                    if (ValueSetting.LOCAL_GAME_FLAG)
                    {
                        ValueSetting.XML_MSG_FILE_NAME = "file/xml/messageBaseInf_EN";
                    }
                    else
                    {
                        ValueSetting.XML_MSG_FILE_NAME = "messageBaseInf_EN";
                    }
                    break;
            }
        }
        else
        {
            // On this branch LOCAL_GAME_FLAG is not checked, and the bare file name is always
            // used.
            switch (UseLMessageLang)
            {
                case "CT":
                    Language = "CT";
                    ValueSetting.XML_MSG_FILE_NAME = "messageBaseInf_CN";
                    break;
                case "CH":
                    Language = "TW";
                    ValueSetting.XML_MSG_FILE_NAME = "messageBaseInf_TW";
                    break;
                default:
                    Language = "EN";
                    ValueSetting.XML_MSG_FILE_NAME = "messageBaseInf_EN";
                    break;
            }
        }


        FunctionExtension.LoadMessageXmlInit();
        // Loads saved user data if CheckLocalFile finds it, otherwise creates new user data. Yes
        // follows in both cases.
        if(FunMacro.CheckLocalFile())
            FunMacro.LoadLocalUserData();
        else
            FunMacro.CreateUserData();

        //讀取結束送
        Fsm.Event("Yes");
    }


}
