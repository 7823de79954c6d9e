/*
 * Stores the inspector-set APK version in PlayerPrefs on Awake. On Start it queries the current
 * Android activity for a language code and sets the PlayMaker global string _Edition from it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class SetPlayerMakerVersionInfo : MonoBehaviour {
    public string ApkVersion;
    static Dictionary<string,int> hf;
    private void Awake()
    {
        Debuger.Log("ApkVersion : " + ApkVersion);
        PlayerPrefs.SetString("APK_VERSION", ApkVersion);
    }

    void Start () {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Calls a GetLanguage method on the Unity player activity through the Android Java bridge.
        string lang = jo.Call<string>("GetLanguage");
        Debuger.Log("---------------------------------------------------取L");
        Debuger.Log("lang= " + lang);
        // Both "TW" and "HK" map to "_TW"; any other code, including an empty one, maps to "_EN".
        switch (lang) {
        case "TW":
                HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmString("_Edition").Value = "_TW";
            break;
        case "HK":
            HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmString("_Edition").Value = "_TW";
            break;
        default:
                HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmString("_Edition").Value = "_EN";
            break;
        }
    }
}
