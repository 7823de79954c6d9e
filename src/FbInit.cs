/*
 * Initializes the Facebook SDK in Awake. Once initialized, if a session is already logged in, it
 * records this in DebugManager's list and in the log.
 */
using UnityEngine;

public class FbInit : MonoBehaviour {

    void Awake()
    {
        FB.Init(SetInit, OnHideUnity);
    }

    void SetInit()
    {
        Debuger.Log("設置初始化");
        if (FB.IsLoggedIn)
        {
            DebugManager.Inst.AddDebug("己經登入成功過");
            Debuger.Log("己經登入成功過");
        }
    }
    void OnHideUnity(bool isGameShown)
    {
        Debuger.Log("OnHideUnity");
    }
}
