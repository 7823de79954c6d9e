/*
 * Runs the Facebook login for a PlayMaker state and shares its results through static fields
 * (name, id, picture, flags) that other code reads. Login, avatar and profile requests are chained
 * through asynchronous callbacks. The state itself leaves from OnUpdate, which polls isAnswered
 * until the avatar callback or a failed login sets it. Without network, the state skips Facebook
 * and lets play continue offline. GetFriendMessageIndex stores which friend message was picked.
 */
using UnityEngine;
using System;
using System.Collections;
using HutongGames.PlayMaker;
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;

#region TALRIVIAProtocol.cs callServer 擴充action
[Tooltip("FB 登 入")]
[ActionCategory("zentarenAction")]
public class FBLoginAction : FsmStateAction
{
	public static string UserName = string.Empty;
	public static string fbID;
	public FsmString userName;
	public FsmTexture myPic;
	public static Texture2D myOwnPic;	//自己的照片
	public static bool isPassFB;	//是否經過FB登入畫面
	public static bool isOpenNet;

	private float myWaitTime;
	private bool isAnswered;	//頭像已回覆或登入已取消

	public override void OnEnter()
	{
		//先判斷網路是否開啟
		isAnswered = false;
		// The friend-list flags are reset on every entry, so a previous login's progress is not
		// reused.
		showFriends.isfinish = false;
		showFriends.isStart = false;
		showFriends.isRead = false;
		if(FunctionExtension.CheckNet()){
			isOpenNet = true;
			FB_RunBind();

			// type is assigned FB_Type just above, so this branch always runs and records the
			// Facebook login code.
			var type = myLevelRecord.LoginType.FB_Type;
			if(type == myLevelRecord.LoginType.FB_Type){
				myLevelRecord.loginTypeNum = (int)myLevelRecord.LoginType.FB_Type;
				Debuger.Log("登入模式是FB 代號:" + myLevelRecord.loginTypeNum);
			}
		}else{
			isOpenNet = false;

			Debuger.Log("自己手機網路沒開");
			// Both offline branches allow play and switch ValueSetting.SERVER_TO_LOCAL on. They
			// differ only in message and event: "Not" while the "firstFB" preference is false,
			// otherwise "FINISHED".
			if(!PlayerPrefsX.GetBool("firstFB")){
				MessageBox.CreateMessageBox(FunctionExtension.GetStringMessage(86),null);
				TALRIVIAProtocol.canPlayGame = true;
				ValueSetting.SERVER_TO_LOCAL = true;
				Fsm.Event("Not");	//聯絡不到繼續遊戲
			}else{
				MessageBox.CreateMessageBox(FunctionExtension.GetStringMessage(87),null);
				TALRIVIAProtocol.canPlayGame = true;
				ValueSetting.SERVER_TO_LOCAL = true;
				Fsm.Event("FINISHED");	//聯絡不到繼續遊戲
			}
		}

	}
	
	public void FB_RunBind()
	{
		// When already logged in, FB.Login is called directly. Otherwise FB.Init runs first, and
		// its completion callback performs the login.
		if (FB.IsLoggedIn)
		{
			FB.Login("user_friends,email,publish_actions", LoginBindFB_Callback);
		}
		else
		{
			FB.Init(OnInitCompleteBindFB_Callback, OnHideUnity_Callback);//初始化FB
		}
	}
	
	private void OnInitCompleteBindFB_Callback()
	{
		FB.Login("user_friends,email,publish_actions", LoginBindFB_Callback);
		FB.ActivateApp();
	}
	
	private void LoginBindFB_Callback(FBResult result)
	{
		FB.ActivateApp();
		Debuger.Log("FB.Init 完成: 綁定FB..Action..");
		isPassFB = true;
		// A declined or failed login sets isAnswered at once, so OnUpdate can still leave the
		// state.
		if (FB.IsLoggedIn)
		{
			Debuger.Log("FB.IsLoggedIn ");
			FB_GetSelfAvatar();
			FB_GetSelfInfo();
		}
		else
			isAnswered = true;
	}
	
	private void OnHideUnity_Callback(bool isGameShown)
	{
		Debuger.Log("遊戲顯示中? " + isGameShown);
	}
	
	/// <summary>
	/// 登入，開啟FB登入畫面
	/// </summary>
	private void Login()
	{
		FB.Login("user_friends,email,publish_actions", LoginCallback);
	}
	
	/// <summary>
	/// 登入成功
	/// </summary>
	/// <param name="result"></param>
	private void LoginCallback(FBResult result)
	{
		DebugManager.Inst.AddDebug("成功登入FB");
		FbDebug.Log("成功登入FB");
		
		if (FB.IsLoggedIn)
		{
			FB_GetSelfAvatar();	//取得自己的圖片
			FB_GetSelfInfo();	//取得自己的資訊
		}
		else
			isAnswered = true;
	}
	
	/// <summary>
	/// 取得自己的頭像
	/// </summary>
	public void FB_GetSelfAvatar()
	{	
		if (FB.IsLoggedIn)
		{
			FB.API(Util.GetPictureURL("me", 128, 128), HttpMethod.GET, GetSelfAvatar_Callback);//接收回來的Response物件中，可以用Texture取得圖片
		}	
		else
		{
			Debuger.Log("尚未登入FB");

		}
	}
	
	private void GetSelfAvatar_Callback(FBResult response)
	{
		Debuger.Log((null != response.Texture) ? "GetSelfAvatar:有個人照" : "GetSelfAvatar:無個人照");
		// The texture is stored even when null. This callback alone sets isAnswered after a
		// successful login, so the state may finish before the profile callback arrives.
		myOwnPic = response.Texture;
		myPic.Value = myOwnPic;
		isAnswered = true;
	}
	
	public override void OnUpdate(){
		// FINISHED is sent from the first frame after isAnswered turns true.
		if(isAnswered){
			Debuger.Log("FBLogin Finished");
			Fsm.Event("FINISHED");
		}
	}
	
	/// <summary>
	/// 取得個人頁面個人資料
	/// </summary>
	public void FB_GetSelfInfo()
	{
		Debuger.Log("******userID" + FB.UserId);
		if (FB.IsLoggedIn)
		{
			FB.API("/me", HttpMethod.GET, GetSelfInfo_Callback);
		}
		else
		{
			Debuger.Log("尚未登入FB");
		}
	}
	
	private void GetSelfInfo_Callback(FBResult response)
	{
		// An empty body or any error ends the callback without changing UserName or fbID.
		if (string.IsNullOrEmpty(response.Text) || !string.IsNullOrEmpty(response.Error))	//接收回來的東西 
		{
			Debuger.Log("取得個人資訊:失敗");
			return;
		}	
		
		Debuger.Log("取得我的個人資料:" + response.Text);
		
		IDictionary dict = Json.Deserialize(response.Text) as IDictionary;
		Debuger.Log(string.Format("SelfInfo: {0} : {1} : {2} : {3} : {4} : {5} : {6} : {7} : {8} : {9} : {10} : {11}", 
		                          dict["id"], 
		                          dict["name"], 
		                          dict["first_name"], 
		                          dict["last_name"], 
		                          dict["link"], 
		                          dict["birthday"], 
		                          dict["gender"], 
		                          dict["email"], 
		                          dict["timezone"], 
		                          dict["locale"], 
		                          dict["verified"], 
		                          dict["updated_time"]));
		// The Contains checks guard the ToString calls, so a missing key leaves the previous
		// static value.
		if (dict.Contains("id")){
			fbID = dict["id"].ToString();
		}
		
		if (dict.Contains("name")){
			UserName = dict["name"].ToString();
			userName.Value = UserName;
		}
		Debuger.Log("我的名字是:----" + UserName + "我的FBID是: " + fbID);
		// The game-server login coroutine starts only when the game login has not yet succeeded.
		if(!TALRIVIAProtocol.isGameLoginSuccess)
			CoroutineManager.StartCoroutineEx(client_Login_FB.Login());
	}

}

#endregion
#region FriendMessage
[ActionCategory("FriendMessage")]
[Tooltip("取出好友訊息第幾封訊息")]
public class GetFriendMessageIndex : FsmStateAction{
	public FsmInt mMessageIndex;
	public override void OnEnter(){
		Debuger.Log("GetFriendMessageIndex");
		// Marking the power input as Message tells later states that the stored MESSAGE_INDEX is
		// the one to use.
		ValueSetting.POWER_INPUT_TYPE = ValueSetting.SEND_POWER_TYPE.Message;
		ValueSetting.MESSAGE_INDEX = mMessageIndex.Value;
		Fsm.Event("Yes");
	}
}
#endregion
