/*
 * Logs the player out. On entering the state it resets the protocol's connection and response
 * flags, wipes saved account data and bag contents, then disconnects and destroys the socket
 * singleton. OnUpdate then waits half a second of real time, logs which server setting applies,
 * and sends "Yes" once. The time and isfinish fields carry that wait from OnEnter into the later
 * OnUpdate calls.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System;

[ActionCategory("Login")]
[Tooltip("登出")]
public class Logout : FsmStateAction 
{
	public bool isCheckPen;
	public bool isEx_Tentcent_IP;
	public bool isEx_TW_IP;
	
	private PlayMakerHashTableProxy[] hash;
	private PlayMakerArrayListProxy[] hash_i,arr;
	
	private float time;
	/// <summary>
	/// Keeps OnUpdate from sending "Yes" more than once while the state stays active.
	/// </summary>
	private bool isfinish;
	
	/// <summary>
	/// Static, so it stays true across all instances after this state ends, until other code clears
	/// it.
	/// </summary>
	public static bool isLogoutToAnother = false;
	
	public override void OnEnter()
	{
		// realtimeSinceStartup is not scaled by Time.timeScale, so the half-second wait still runs
		// out when game time is paused.
		time = Time.realtimeSinceStartup;

		Debuger.Log("登出");
		TALRIVIAInit();
		Init();
		MonoSingleton<TALRIVIASocket>.Inst.DisConnect();
		MonoSingleton<TALRIVIASocket>.DestroyInst();
		isfinish = false;
		isLogoutToAnother = true;//UI 版控制按鈕亮度
	}
	
	public override void OnUpdate()
	{
		// Checked every frame: entering at 12.0 s fires on the first frame at or after 12.5 s, and
		// then isfinish blocks any further event.
		if((Time.realtimeSinceStartup - time) >= 0.5f && !isfinish)
		{
				// Only the first true setting in this order is logged; the branches only log and
				// change nothing.
				if(myLevelRecord.checkPen)
				{
					Debuger.Log("***對測的IP*** 192.168.38.147");
				}
				else if(myLevelRecord.Ex_Tentcent_IP)
				{
					Debuger.Log("***登出後　對外 騰訊 連線的IP*** 203.0.113.10");
				}
				else if(myLevelRecord.Ex_Tw_IP)
				{
					Debuger.Log("***對外 台灣 連線的IP***203.0.113.20");
				}
				else if(!TALRIVIAProtocol.isTransmitOtherGS)
				{
					Debuger.Log("*登出後**內測的IP***192.168.38.16");
				}
				else
				{
					Debuger.Log("*登出後**另一台GS的IP***" + TALRIVIAProtocol.ToGS_IP);
				}
			
			Fsm.Event("Yes");
			isfinish = true;
		}
	}
	private void TALRIVIAInit()
	{
		//20131019 可以進到 **登入** 前重置 SOCKET 的重連 Flag
		TALRIVIAProtocol.isOtherServer = false;
		TALRIVIAProtocol.isConnectServer = false;
		TALRIVIAProtocol.isGameLoginSuccess = false;
		TALRIVIAProtocol.hadRepeatConnect = false;//20131019新增 有連過SOCKET
		TALRIVIAProtocol.myConnectCount = 0;
		TALRIVIAProtocol.forceDisconn = false;
		TALRIVIAProtocol.isTransmitOtherGS = false;//20130920 換GS重連時有搜尋成功時再 送重連時要用的場號 不然會誤連
		TALRIVIAProtocol.isSearchSuccess = false;//20130920
		TALRIVIAProtocol.SHOW_BUNS_PIC_FLAG = false;
		TALRIVIAProtocol.hadRepeatConnect = false;
		TALRIVIAProtocol.isNeedCreateRole = false;
		TALRIVIAProtocol.canPlayGame = false;
		TALRIVIAProtocol.isReadLevelNub = false;
		TALRIVIAProtocol.isEntryInfoLevel = false;
		TALRIVIAProtocol.isResponse42 = false;
		TALRIVIAProtocol.isResponse44 = false;
		TALRIVIAProtocol.isResponse1505 = false;
		TALRIVIAProtocol.isStartGetQQFriend = false;
		TALRIVIAProtocol.codingFlag = false;
	}
	private void Init()
	{
		myLevelRecord.Current.Clear();//清除所有影片資料
		MyQQData.RUN_FRIST_LOGIN = true;
		SetEveryDayTask.mTaskFlag = false;
		SetTurnRole.mGetRoleFlag = false;//切換帳號時 要重新做取角色資料的動作 不然角色會擋 20130506
		SetTurnRole.mTurnFlag = false;//切換帳號時 要重新做取角色資料的動作 不然角色會擋
		recommendFriendsList.isOk = false;//20130506
		requestInviteFriendList.isOk = false;//20130506
		showbigMapPhoto.isShowbigmapPhoto = false;//20130506
		showFriends.hasOnlyFBFriend = false;//20130506
		MyQQData.hasFinishYjoin = false;//20130513切換帳號重新登入後QQ好友要重抓
		queryPersonInfo.isStart = false;////20130513切換帳號重新登入後FB好友要重抓
		showFriends.hasFinishYjoin = false;//確認過好友後 FB在 YJOIN狀態為 Not過one by one 切入時 會重抓
		
		PlayerPrefs.SetInt("MyPlayID", 0);
		PlayerPrefs.SetString("USER_ID", String.Empty);
		PlayerPrefs.SetString("QQ_USER_ID", String.Empty);
		PlayerPrefs.SetInt("APP_START", 0);//1.76 改為登出後 註解登入前的 崩潰登入
		// The login type is reset to the custom_Type member however the player logged in.
		myLevelRecord.loginTypeNum = (int)myLevelRecord.LoginType.custom_Type;
		PlayerPrefs.SetString("MyAccountName", String.Empty);
		PlayerPrefs.SetString("MyPassword", String.Empty);
		PlayerPrefsX.SetBool("firstTry", false);
		PlayerPrefsX.SetBool("firstQQ", false);
		PlayerPrefsX.SetBool("BindingPlatform", false);
		PlayerPrefs.SetInt("REPEAT_NO_OPEN_BOX", 0);//判斷 有訊息的情況下 每日寶箱是否要登出後要歸 0
		PlayerPrefs.SetInt("RES_BOX_INFO", 0);//判斷 每日寶箱是否要登出後要歸 0
		GameAnalytics.Set_Level_Flag = false;
		
		// Only the first hash table proxy named C_Bag on the C_BAG object gets NowRole set to 0,
		// because the break skips any later match.
		hash = ValueSetting.C_BAG.GetComponents<PlayMakerHashTableProxy>();
		for (int i = 0; i < hash.Length; i++)
		{
			Debuger.Log(hash[i].referenceName);
		    if(hash[i].referenceName.ToString() == "C_Bag")
		    {
		        hash[i].hashTable["NowRole"] = 0;
		        break;
		    }
		}
		
		// Every array list proxy on I_Bag, and below on J_Bag, is cleared whatever its reference
		// name.
		hash_i = ValueSetting.I_Bag.GetComponents<PlayMakerArrayListProxy>();
		for (int i = 0; i < hash_i.Length; i++)
		{
		    hash_i[i].arrayList.Clear();
		}
		
		arr = ValueSetting.J_Bag.GetComponents<PlayMakerArrayListProxy>();
		for(int i = 0; i < arr.Length; i++)
		{
			arr[i].arrayList.Clear();
		}
	}
}
