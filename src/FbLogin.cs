/*
 * On a click, logs the player in with Facebook, then fetches the profile picture and the profile
 * fields and shows them in NGUI widgets. Awake initializes the SDK, and Login asks for the email
 * and publish_actions permissions. When logged in, the login callback issues two independent Graph
 * API calls. One fetches a 128 by 128 avatar for FB_SelfInfo and showMyPic; the other fetches /me,
 * whose JSON fills FB_SelfInfo. The profile callback also stores the ID and name in the static
 * fbID and myNickName fields, which the test login and nickname scripts send to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using Facebook;
using Facebook.MiniJSON;

public class FBLogin : MonoBehaviour {

    public TFB_SelfInfo FB_SelfInfo;

    public UILabel myName;
    public UITexture showMyPic;

    /// <summary>
    /// Static; stays null until GetSelfInfo_Callback finds an id field.
    /// </summary>
    public static string fbID;
    /// <summary>
    /// Static; stays null until GetSelfInfo_Callback finds a name field.
    /// </summary>
    public static string myNickName;

    void Awake()
    {
        myName.text = "FB login";
        // SetInit runs when SDK initialization completes; OnHideUnity runs when the SDK reports
        // the game being hidden or shown.
        FB.Init(SetInit, OnHideUnity);
    }
    void SetInit()
    {
        FbDebug.Log("設置初始化");
        if (FB.IsLoggedIn)
        {
            FbDebug.Log("己經 登入成功 過");
        }
    }
    void OnHideUnity(bool isGameShown)
    {
        FbDebug.Log("OnHideUnity");
    }
    //取得token

    public string FB_GetAccessToken()
    {
        Debug.Log("取得存取權仗");
        return FB.AccessToken;
    }

    void OnClick()
    {
        Login();
    }

    void Login()
    {
        // The callback also runs when login is cancelled, which is why LoginCallback checks
        // IsLoggedIn.
        FB.Login("email,publish_actions", LoginCallback);
    }
    void LoginCallback(FBResult result)
    {
        FbDebug.Log("登入回呼");
        if (FB.IsLoggedIn)
        {
            // The two requests are independent, so their callbacks can arrive in either order.
            FB_GetSelfAvatar();// 取得自己頭像圖檔
            FB_GetSelfInfo();// 取得自己資訊
        }
    }
    public void FB_GetSelfAvatar()
    {
        if (FB.IsLoggedIn)
        {
            // Requests the picture of the logged-in user at width and height 128.
            FB.API(Util.GetPictureURL("me", 128, 128), HttpMethod.GET, GetSelfAvatar_Callback);
        }
        else
        {
            Debug.Log("尚未登入FB");
        }
    }
    void GetSelfAvatar_Callback(FBResult response)
    {
        Debug.Log(response.Texture != null ? "GetSelfAvatar:有個人照" : "GetSelfAvatar:無個人照");
        // 設定自己頭像貼圖
        FB_SelfInfo.Avatar = response.Texture;

        // A null texture is assigned here too, which clears the shown image.
        showMyPic.material.mainTexture = FB_SelfInfo.Avatar;
    }
    public void FB_GetSelfInfo()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/me", HttpMethod.GET, GetSelfInfo_Callback);
        }
        else
        {
            Debug.Log("尚未登入FB");
        }
    }
    void GetSelfInfo_Callback(FBResult response)
    {
        // Stops only on an exactly empty response text; any other text is parsed as JSON below.
        if (response.Text == string.Empty)
        {
            Debug.Log("取得個人資訊:失敗");
            return;
        }
        Debug.Log("取得我的個人資料:" + response.Text);
        // Facebook.MiniJSON
        IDictionary jsonObj = Json.Deserialize(response.Text) as IDictionary;

        // Missing fields print as empty, because the non-generic IDictionary indexer returns null
        // for an absent key.
        Debug.Log
        (
            string.Format
            (
                "SelfInfo: {0} : {1} : {2} : {3} : {4} : {5} : {6} : {7} : {8} : {9} : {10} : {11}"
                , jsonObj["id"], jsonObj["name"], jsonObj["first_name"], jsonObj["last_name"], jsonObj["link"]
                , jsonObj["birthday"], jsonObj["gender"], jsonObj["email"], jsonObj["timezone"], jsonObj["locale"]
                , jsonObj["verified"], jsonObj["updated_time"]
            )
        );
        // Each field is copied only when present, so a field absent from the response keeps its
        // earlier value in FB_SelfInfo.
        if (jsonObj.Contains("id"))
        {
            FB_SelfInfo.ID = jsonObj["id"].ToString();
            fbID = FB_SelfInfo.ID;
        }
        if (jsonObj.Contains("name"))
        {
            FB_SelfInfo.Name = jsonObj["name"].ToString();
            myNickName = FB_SelfInfo.Name;

            myName.text = FB_SelfInfo.Name;
        }
        if (jsonObj.Contains("first_name"))
        {
            FB_SelfInfo.FirstName = jsonObj["first_name"].ToString();
        }
        if (jsonObj.Contains("last_name"))
        {
            FB_SelfInfo.LastName = jsonObj["last_name"].ToString();
        }
        if (jsonObj.Contains("link"))
        {
            FB_SelfInfo.Link = jsonObj["link"].ToString();
        }
        if (jsonObj.Contains("birthday"))
        {
            FB_SelfInfo.Birthday = jsonObj["birthday"].ToString();
        }
        if (jsonObj.Contains("gender"))
        {
            FB_SelfInfo.Gender = jsonObj["gender"].ToString();
        }
        if (jsonObj.Contains("email"))
        {
            FB_SelfInfo.Email = jsonObj["email"].ToString();
        }
        if (jsonObj.Contains("timezone"))
        {
            FB_SelfInfo.Timezone = jsonObj["timezone"].ToString();
        }
        if (jsonObj.Contains("locale"))
        {
            FB_SelfInfo.Locale = jsonObj["locale"].ToString();
        }
        if (jsonObj.Contains("verified"))
        {
            // verified is a JSON boolean, so ToString gives True or False.
            FB_SelfInfo.Verified = jsonObj["verified"].ToString();
        }
        if (jsonObj.Contains("updated_time"))
        {
            FB_SelfInfo.UpdatedTime = jsonObj["updated_time"].ToString();
        }

        // Sets the label again after all fields; when name was absent, this shows FB_SelfInfo's
        // existing Name.
        myName.text = FB_SelfInfo.Name;
    }

}
