/*
 * A PlayMaker action that checks, each frame after entry, whether login succeeded. On success it
 * fills FunMacro.user for the login type in myLevelRecord.loginTypeNum and fires equalEvent. If no
 * success comes within five seconds of entry, it switches the game to local play and fires
 * notEqualEvent. Custom login always counts as success; other types use
 * TALRIVIAProtocol.isGameLoginSuccess while online, or the saved firstFB flag while offline.
 */
using UnityEngine;
using System;

using HutongGames.PlayMaker;
using Facebook;

#region TALRIVIAProtocol.cs Consumables 擴充action
[Tooltip("比對client與server帳號")]
[ActionCategory("zentarenAction")]
public class Checkclient : FsmStateAction
{
	/// <summary>
	/// Seconds after entry before the check gives up and continues offline.
	/// </summary>
	private const float max_wait = 5;
	public UILabel InputName;
	public FsmString getAccountName;
	public FsmEvent equalEvent;
	public FsmEvent notEqualEvent;
	[Tooltip("Store the true/false result in a bool variable.")]
	[UIHint(UIHint.Variable)]
	public FsmBool storeResult;
	[Tooltip("Repeat every frame. Useful if any of the strings are changing over time.")]
	public bool everyFrame;

	private float waittime;

	public override void Reset()
	{
		InputName = null;
		// getAccountName is assigned an empty FsmString here, not null.
		getAccountName = string.Empty;
	}
	public override void OnEnter()
	{
		// Stored as an absolute Time.time deadline, so every frame compares against the same
		// moment.
		waittime = Time.time + max_wait;
		Debuger.Log("Checkclient");
		// Local data is loaded once on entry, before the first comparison.
		FunMacro.GetLocalData();
	}
	
	public override void OnUpdate()
	{
		DoStringCompare();
	}

	void DoStringCompare()
	{
		//FB模式登入
		bool result = false;
		if(myLevelRecord.loginTypeNum != (int)myLevelRecord.LoginType.custom_Type){
			//檢查網路有沒有開
			if(FunctionExtension.CheckNet()){
				result = TALRIVIAProtocol.isGameLoginSuccess;
			}else{
				//網路沒開又是FB登入 要透過上次的記錄檔來登入
				if(!PlayerPrefsX.GetBool("firstFB")){
					// Offline with no saved FB login, notEqualEvent fires at once while result
					// stays false for the rest of this call.
					Fsm.Event (notEqualEvent);
				}else{
					//上次是FB登入 
					result = true;
				}
			}
		}else{ //一般登入
			result = true;
		}
		// If connection succeed if we wanted.
		if (storeResult != null)
		{
			storeResult.Value = result;
		}
		//判斷是否登入成功
		if(result && equalEvent != null){
			Debuger.Log("寫入登入遊戲成功 :" + result);
			// Writes into whichever FsmString was bound; MainScene binds the global _UserAccount.
			getAccountName.Value = PlayerPrefs.GetString("MyAccountName");

			//2(≦0≦)2 依照登入模式建置玩家資料
			if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.custom_Type){
				Debuger.Log("直接登入 寫入基本玩家資料");
				// Custom login uses fixed ids, and MyPlayID stores the user id 1000 parsed as an
				// int.
				FunMacro.user.userId = "1000";
				FunMacro.user.account = "000001";
				FunMacro.user.communityCode = string.Empty;
				PlayerPrefs.SetInt("MyPlayID",Convert.ToInt32(FunMacro.user.userId));
			}
			if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type){
				//FB登入
				if(FunctionExtension.CheckNet()){
					Debuger.Log("FB登入 寫入基本玩家資料");
					InputName.text = FBLoginAction.UserName;
					FunMacro.user.nickName = FBLoginAction.UserName;
					// Keeps the first ten characters of the token, so the token must be at least
					// ten characters long.
					FunMacro.user.communityCode = FB.AccessToken.Substring(0,10);
					FunMacro.user.userId = TALRIVIAProtocol.playerID.ToString();
					FunMacro.user.account = PlayerPrefs.GetString("MyAccountName");
					FunMacro.user.password = PlayerPrefs.GetString("MyPassword");
				}else{
					//離線時
					Debuger.Log("FunMacro.user.userId:" + FunMacro.user.userId + " " + FunMacro.user.nickName);
					int userid;
					// A user id that is not a number leaves _UserID as it was.
					if(int.TryParse(FunMacro.user.userId,out userid)){
						FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value = userid;
					}
					FsmVariables.GlobalVariables.GetFsmString("_UserName").Value = FunMacro.user.nickName;
					FunMacro.user.account = PlayerPrefs.GetString("MyAccountName");
					FunMacro.user.password = PlayerPrefs.GetString("MyPassword");
				}
				
			}
			if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type){
				//QQ登入
				if(FunctionExtension.CheckNet()){
					Debuger.Log("QQ登入 寫入基本玩家資料");
					InputName.text = ValueSetting.MyQQ.nickName;
					FunMacro.user.nickName = ValueSetting.MyQQ.nickName;
					FunMacro.user.communityCode = ValueSetting.MyQQ.accessToken.Substring(0,10);
					FunMacro.user.userId = TALRIVIAProtocol.playerID.ToString();
					FunMacro.user.account = PlayerPrefs.GetString("MyAccountName");
					FunMacro.user.password = PlayerPrefs.GetString("MyPassword");
				}else{
					//離線時
					Debuger.Log("FunMacro.user.userId:" + FunMacro.user.userId + " " + FunMacro.user.nickName);
					int userid;
					if(int.TryParse(FunMacro.user.userId,out userid)){
						FsmVariables.GlobalVariables.GetFsmInt("_UserID").Value = userid;
					}
					FsmVariables.GlobalVariables.GetFsmString("_UserName").Value = FunMacro.user.nickName;
					FunMacro.user.account = PlayerPrefs.GetString("MyAccountName");
					FunMacro.user.password = PlayerPrefs.GetString("MyPassword");
				}
				
			}

			//2(≦0≦)2 確認登入的模式
			FunMacro.user.bindPlat = myLevelRecord.loginTypeNum;
			//2(≦0≦)2 更新玩家資訊
			FunMacro.UpdateUserData();
			Fsm.Event (equalEvent);
			
		}else if(Time.time > waittime){
			Debuger.Log("FB登入 沒連上server時 送 Not 02 繼續遊戲");
			if(FBLoginAction.isOpenNet){
				MessageBox.CreateMessageBox(FunctionExtension.GetStringMessage(88),null);
			}
			TALRIVIAProtocol.canPlayGame = true;
			ValueSetting.SERVER_TO_LOCAL = true;
			Fsm.Event (notEqualEvent);
			
		}

	}
}
#endregion
