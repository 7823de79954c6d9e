/*
 * Sets DefaultID in the Language hash-table proxy on the UI_Version object from the device
 * language, which it gets by calling GetLanguage on the current Android activity. TW or HK gives
 * 2, and any other value gives 1. GameObject.Find returns null when no object has that name, and
 * GetComponents then throws. No event is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Other")]
[Tooltip("設定語言選擇按鈕及預設語言")]
public class SetDefaultLang : FsmStateAction
{
    GameObject obj;

    public override void OnEnter()
    {

        obj = GameObject.Find("UI_Version");

        PlayMakerHashTableProxy[] pmht = obj.GetComponents<PlayMakerHashTableProxy>();

        foreach (PlayMakerHashTableProxy table in pmht)
        {
            // Every proxy named Language is updated, and the activity is queried again for each
            // one; other tables are left alone.
            if (table.referenceName == "Language")
            {
                string lang;

                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

                lang = jo.Call<string>("GetLanguage");

                Debuger.Log("---------------------------------------------------取L");
                Debuger.Log("lang= " + lang);

                switch (lang)
                {
                    case "TW": table.hashTable["DefaultID"] = 2; break;
                    case "HK": table.hashTable["DefaultID"] = 2; break;
                    default: table.hashTable["DefaultID"] = 1; break;
                }
            }
        }
    }
}
