/*
 * Singleton MonoBehaviour that drives the game-server connection and tracks login and game status.
 * Awake keeps the first instance in Current, and Start turns inspector flags into the static flags
 * that the address and port lookups read. ConnectGS, ChangeGS and ReConnectGS open or reopen the
 * socket. Their coroutines then poll for up to waitOnline seconds for loginStatus to become
 * Connected, which this class never sets itself, and send the quick login once it does. Update
 * runs StartUpdate about five times a second to detect a dropped link, send create-role, cache
 * level data from PlayMaker globals and handle the return to the big map. Money and power values
 * arrive through NotificationsManager listeners registered in Start.
 */
using UnityEngine;
using HutongGames.PlayMaker;


public class myLevelRecord : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake; any later instance destroys its own GameObject.
	/// </summary>
	public static myLevelRecord Current = null;

	/// <summary>
	/// 程式的版本编号
	/// </summary>

	 public static int appVer=1;

	/// <summary>
	/// This class sets None, Connecting, ChangeGS and Error; its connect coroutines only wait for
	/// Connected.
	/// </summary>
	public enum LoginStatus
	{
		None,
		Connecting,
		ChangeGS,
		Connected,
		Success,
		Failed,
		EnterGame,
		Error,
	}
	/// <summary>
	/// App Area ID
	/// </summary>
	public App_Version App_Area_ID ;
	[UnityEngine.SerializeField]
	public enum App_Version
	{
		ChinaVersion,	//中国大陆
		TaiwanVersion,	//台灣
		HongKongVersion	//香港
		
	}
	
	private int NowAppVer = 1;


	public bool UniUseTD = false;
	public static bool TD_FLAG = false;

	public bool RunLocal = false;
	public static bool LOCAL_FLAG = false;
	
	/// <summary>
	///登入方式 0是 自製 1是 FB登入 4是 QQ
	/// </summary>
	public static int loginTypeNum;

	/// <summary>
	/// Values match loginTypeNum. The custom type is excluded from ReConnectGS and from sending
	/// create-role.
	/// </summary>
	public enum LoginType
	{
		custom_Type,//自製
		FB_Type,
		/// <summary>
		/// The explicit 4 keeps this member equal to a loginTypeNum of 4; no member has the value 2
		/// or 3.
		/// </summary>
		QQ_Type = 4
	}

	public enum GameStatus
	{
		None,
		Login,
		CreateRole,
		CreateError,
		InvalidName,
		BigMap,
		PlayLevel,			// 進入關卡[敲這行時傳前20]
		ResultScores,		// 完成關卡送出成績
		ResultOK,			// 成績結算 (送關卡結束)
	}

	/// <summary>
	/// Real time, which keeps counting while the app is paused. It is reset in Awake and
	/// ReConnectGS, and OnApplicationPause compares it against a 40-second limit.
	/// </summary>
	public static float heartBeatTime;

	public LoginStatus loginStatus
	{
		get
		{
			return _loginStatus;
		}
		set
		{
			_loginStatus = value;
			// Entering Connecting resets machineStyleDetective.current.WaitT, but only when that
			// object exists.
			if ( _loginStatus == LoginStatus.Connecting && machineStyleDetective.current != null )
			{
				machineStyleDetective.current.WaitT = 0;
			}
		}
    }

	/// <summary>
	/// Every assignment stamps Time.time into _statustime, even one that repeats the current
	/// status, so StatusTime reports the time of the last set.
	/// </summary>
	public GameStatus nowStatus
	{
		get
		{
			return _gstatus;
		}
		set
		{
			_gstatus = value;
			_statustime = Time.time;
		}
	}

	/// <summary>
	/// BigMap, PlayLevel, ResultScores and ResultOK count as playing; every other status does not.
	/// </summary>
	bool IsPlaying()
	{
		bool result = false;
		switch ( nowStatus )
		{
			case GameStatus.BigMap:
			case GameStatus.PlayLevel:
			case GameStatus.ResultScores:
			case GameStatus.ResultOK:
				result = true;
				break;
		}

		return result;
	}

	public float StatusTime
	{
		get { return _statustime; }
	}

	bool isdispear = false;
	//--连接GS--
	bool isGetGSIP = false;

	LoginStatus _loginStatus = LoginStatus.None;
	
	GameStatus _gstatus = GameStatus.None;
	float _statustime = 0;
	
	//------------
	const float RECONNECT_GAP = 10f;
	/// <summary>
	/// Seconds that DoChangeGS and reConnectServer wait for Connected before they set Error and
	/// give up.
	/// </summary>
	const float waitOnline = 6;

	string myNickName;
	
	PlayMakerFSM[] yaoFsms;
	
	int MyScore = 0;

	int starNum = 0;
	
	int finalMyScore = 0;
	
	string CurrentlevelName;
	
	string tempLevelName;

	public static bool hasFinishRank = true;//- 判斷是否已要求過關卡前排名

	int currentLevelNub;
	
	string BigLevelName;

	GameObject levelPoint;

	int dataLength;
	
	int currLvIndex;
	
	int passLvCount;
	
	int currPower;
	
	int tempCurrPower;
	
	int powerRecoveryTime;
	
	bool hasclose = false;
	
	bool isupdateS = false;
	
	bool isupdateG = false;
	
	bool isReadmessage = false;
	
	public static bool isOnline = false;
	
	bool mapOrlevel = false;
	
	bool isFinish = false;


	public static bool UPDATE_MY_MONEY = false;
	/// <summary>
	/// 我的星星幣
	/// </summary>
	public static int MoneyNum = 0;
	/// <summary>
	/// 角色幣
	/// </summary>
	public static int G_MoneyNum = 0;

	/// <summary>
	/// 是否是對外ＩＰ
	/// </summary>
	public bool isCheckPen = false;
	public bool isEx_Tentcent_IP = false;
	public bool isEx_TW_IP = false;

	public bool isShowDebugIP = false;

	public static bool checkPen = false;
	
	public static bool Ex_Tentcent_IP = false;
	public static bool Ex_Tw_IP = false;
	
	//目前是否正在對某個人排名 isRanklevel
	public static bool isRanklevel = false;

	bool isFinishBindingOk = false;

	void Awake()
	{
		if ( Current != null && Current != this )
		{
			Destroy( gameObject );
		}
		else
		{
			TD_FLAG = UniUseTD;
			LOCAL_FLAG = RunLocal;
			Current	= this;
		}

		// This runs for a duplicate instance as well, because it sits outside the if-else.
		heartBeatTime = Time.realtimeSinceStartup;
	}
	
	
	/// <summary>
	/// Besides resetting status and money, this deletes LAST_GS_IP, so the next Get_GS_IP call
	/// falls through to the server flags.
	/// </summary>
	public void Clear()
	{
		loginStatus = LoginStatus.None;
		nowStatus	= GameStatus.None;	

		if( PlayerPrefs.HasKey("LAST_GS_IP") ) PlayerPrefs.DeleteKey("LAST_GS_IP");

		//通關星星幣數量
		UPDATE_MY_MONEY = false;
		MoneyNum = 0;
		G_MoneyNum = 0;

		//是否在對他人排名有的開啟畫面 - 如果有開啟 ,點bt_shop 關閉畫面時 , 他人星星數會隱藏
		isRanklevel = false;
		isFinishBindingOk = false;
		
		isEnterFore = false;

		isshowbigmap = false;

		isdispear = false;

		isGetGSIP = false;
	}

	/// <summary>
	/// 當從小地圖返回大地圖時[存下按了幾次]
	/// </summary>
	public static bool isEnterFore = false;
	/// <summary>
	/// 是否離開小地圖回大地圖
	/// </summary>
	public static bool isshowbigmap = false;

	private int LevelName;


	void OnGUI()
	{
		// Mirrors the PlayMaker global "LinkServer" on every GUI event.
		isdispear = FsmVariables.GlobalVariables.GetFsmBool("LinkServer").Value;

		// Only Start reads isCheckPen, so pressing this after Start leaves checkPen and the chosen
		// address as they were.
		if ( isShowDebugIP )
		{	
			if ( GUI.Button( new Rect( 100, 50 , 200 , 100 ), "147" ) )
			{
				isCheckPen = true;
				isShowDebugIP = false;
				Debuger.Log( "IP是 147 的" );
			}
		}

	}


	/// <summary>
	/// Setting firstConnectGS here makes every later reConnectServer run use SocketReConnect
	/// instead of calling this method again.
	/// </summary>
	public void ConnectGS()
	{
		string ip = string.Empty;
		firstConnectGS = true;

		if( !client_Login_FB.isChangeIPSite )
			ip = Get_GS_IP();
		else
			ip = Get_GS_IP("1234");

		
		// Get_GS_Port gives 3168 whichever flag is set.
		int port = Get_GS_Port();
		
		
		TALRIVIASocket.Inst.SocketConnect( ip, port );
		
		loginStatus	= LoginStatus.Connecting;
		nowStatus	= GameStatus.Login;
	}
	
	
	/// <summary>
	/// Fields are pushed in the same order as the Facebook 1-1 login, but with 0 as the third byte
	/// and an empty token. Unset prefs push empty strings.
	/// </summary>
	public void SendQuickLogin()
	{
		string AccountName = PlayerPrefs.GetString( "MyAccountName" );
		string Password = PlayerPrefs.GetString( "MyPassword" );

		TALRIVIASocket.Inst.Push( appVer );
		TALRIVIASocket.Inst.Push( 0 );
		TALRIVIASocket.Inst.Push( AccountName );
		TALRIVIASocket.Inst.Push( Password );
		TALRIVIASocket.Inst.Push( ((byte)1) );
		TALRIVIASocket.Inst.Push( ((byte)0) );
		TALRIVIASocket.Inst.Push( ((byte)0) );
		TALRIVIASocket.Inst.Push( string.Empty );
		TALRIVIASocket.Inst.SendMsg( 1, 1 );
		Debug.Log( "SendQuickLogin" );
	}

	/// <summary>
	/// This subscription is paired with the removal in OnDisable, so a disabled object no longer
	/// receives score clicks.
	/// </summary>
	void OnEnable()
	{
		sendResultLevel.MyOnClick += SendLevelScoreData;
	}

	void OnDisable()
	{
		sendResultLevel.MyOnClick -= SendLevelScoreData;
	}


	/// <summary>
	/// Waits half a second, connects to TALRIVIAProtocol.ToGS_IP and polls each frame. For example,
	/// connecting at t=10 gives a deadline of 16; if Connected arrives at 12.3, the quick login is
	/// sent, and otherwise loginStatus becomes Error at 16 and nothing is sent.
	/// </summary>
	System.Collections.IEnumerator DoChangeGS()
	{
		yield return new WaitForSeconds( 0.5f );
		string ip = TALRIVIAProtocol.ToGS_IP;
		int port = Get_GS_Port();

		// The deadline is taken before SocketConnect, so connect time counts against the six
		// seconds.
		float deadline = Time.time + waitOnline;
		
		TALRIVIASocket.Inst.SocketConnect( ip, port );
		
		while ( true )
		{
			if ( deadline < Time.time )
			{
				loginStatus = LoginStatus.Error;
				yield break;
			}
			else if ( loginStatus == LoginStatus.Connected )
				break;
			
			yield return null;
		}
		
		SendQuickLogin();

		Debuger.Log( "跳另一台GS" );
		DebugManager.Inst.AddDebug( "跳另一台GS " + TALRIVIAProtocol.ToGS_IP );
	}
	
	/// <summary>
	/// The status is set before the disconnect, so any code checking loginStatus during teardown
	/// sees ChangeGS.
	/// </summary>
	public void ChangeGS()
	{
		loginStatus = LoginStatus.ChangeGS;
		TALRIVIASocket.Inst.DisConnect();
		StartCoroutine( DoChangeGS() );
	}
	
	float lastReconnectTime = 0;


	//連GS在浮動IP 這區塊 
	public string Get_GS_IP()
	{
		// A saved LAST_GS_IP wins, but only once, because it is deleted on use. After that the
		// order is checkPen, then Ex_Tentcent_IP, then Ex_Tw_IP (the "serverip" pref), then the
		// built-in default.
		string ip = PlayerPrefs.GetString( "LAST_GS_IP" );
		if ( !string.IsNullOrEmpty( ip ) )
		{
			PlayerPrefs.DeleteKey( "LAST_GS_IP" );
			Debuger.Log("IP:"+ip);
			return ip;
		}

		if(checkPen)
		{
			return "192.168.37.110";
		}
		else if( Ex_Tentcent_IP )
		{
			Debuger.Log( "連騰訊  203.0.113.10" );
			
			return "203.0.113.10";
		}
		else if( Ex_Tw_IP )
		{
			Debuger.Log( "連台灣國際 " + PlayerPrefs.GetString("serverip") );
			
			return PlayerPrefs.GetString("serverip");
		}
		return "192.168.38.16";
	}

	public static bool ischangeIP = false;
	//FB飛機換GS後 重連要認證 所需用的ＩＰ取法
	public string Get_GS_IP(string ip)
	{

		// The argument is ignored: this only clears ischangeIP and returns the "serverip" pref,
		// which is empty when unset.
		ischangeIP = false;
		

		Debug.Log( "換IP後連台灣國際 " + PlayerPrefs.GetString("serverip") );

		return PlayerPrefs.GetString("serverip"); 


	}
	
	/// <summary>
	/// Every branch returns 3168; the flags change only the log line.
	/// </summary>
	public int Get_GS_Port()
	{
		if(checkPen)
		{
			return 3168;
		}
		else if( Ex_Tentcent_IP )
		{
			Debuger.Log( "連騰訊  3168" );
			
			return 3168;
		}
		
	    else if( Ex_Tw_IP )
		{
			Debuger.Log( "連台灣國際  3168" );
			return 3168;
		}
		
		return 3168;//***預設的*** IP與port 是對內的 
	}

	/// <summary>
	/// The first true inspector flag, checked in the order isCheckPen, isEx_Tentcent_IP,
	/// isEx_TW_IP, sets its static. The FTP flags are handled independently, and appVer becomes
	/// 10001, 1 or 40001 depending on App_Area_ID.
	/// </summary>
	void Start()
	{
		if ( isCheckPen )
		{
			checkPen = true;
			Debuger.Log( "***對測的IP*** 192.168.37.110" );
		}
		else if ( isEx_Tentcent_IP )
		{
			Ex_Tentcent_IP = true;
			Debuger.Log( "***對外 騰訊 連線的IP*** 203.0.113.10" );
		}
		else if ( isEx_TW_IP )
		{
			Ex_Tw_IP = true;
		}
		else
		{
			Debuger.Log( "***內測的IP***192.168.38.16" );
		}

		Holoville.HOTween.HOTween.Init( true );

		if ( isFTP_Tencent )
			FTP_Tencent = true;

		if ( isFTP_TW )
			FTP_TW = true;

		if ( isFTP_Global )
			FTP_Global = true;

		if ( App_Area_ID == App_Version.TaiwanVersion )
		{
			appVer = 10001;
			Debuger.Log( "台灣的版本編號:" + appVer );
		}
		else if ( App_Area_ID == App_Version.HongKongVersion )
		{
			appVer = 1;
			Debuger.Log( "香港的版本編號:" + appVer );
		}
		else if ( App_Area_ID == App_Version.ChinaVersion )
		{
			appVer = 40001;
			Debuger.Log( "大陸的版本編號:" + appVer );
		}

		// currPower is still 0 here, so the first nonzero power that UpdatePower reads counts as a
		// change.
		tempCurrPower = currPower;

		// These strings are the names of the three handler methods further down.
		NotificationsManager.Instance.AddListener( this, "UpdatedMoney" );
		NotificationsManager.Instance.AddListener( this, "UpdatedMoney_SNub" );
		NotificationsManager.Instance.AddListener( this, "UpdatePower" );
	}
	
	/// <summary>
	/// Proceeds only for a non-custom login that is not already Connecting, and only on the first
	/// try or when more than RECONNECT_GAP seconds have passed. For example, after an attempt at
	/// t=100, a call at t=105 is ignored and one at t=110.1 goes ahead.
	/// </summary>
	public void ReConnectGS()
	{
		if ( loginTypeNum != (int)LoginType.custom_Type && loginStatus != LoginStatus.Connecting && (lastReconnectTime == 0 || lastReconnectTime + RECONNECT_GAP < Time.time) )
		{
			// 因為重新連線的時侯GS會因為異常錯誤強制斷線
			// 會進入SocketClosed的微妙情況機率不低, 所以在這裡做個處理
			lastReconnectTime = Time.time;
			heartBeatTime = Time.realtimeSinceStartup;

			// 正在處理中, 防止狂按連線時會出現奇怪的連線
			loginStatus = LoginStatus.Connecting;

			// 先試著斷線, 再重新連線看看
			TALRIVIASocket.Inst.DisConnect();
			StartCoroutine( reConnectServer() );
		}
	}

	/// <summary>
	/// Reconnects on resume only while playing and when the last heartbeat is more than 40 real
	/// seconds old.
	/// </summary>
	void OnApplicationPause( bool pauseStatus )
	{

		if ( !pauseStatus )
		{
			if ( IsPlaying() && ( heartBeatTime + 40 < Time.realtimeSinceStartup ) )
			{
				Debuger.Log( "暫停後,重新連線 ReConnectGS" );
				ReConnectGS();
			}
		}

		Debug.Log ( "  pauseStatus  " + pauseStatus );

	}

	public void SendMsgError( int main, int sub )
	{
	}


	public static bool FTP_Tencent = false;

	public bool isFTP_Tencent = false;

	public static bool FTP_TW = false;

	public bool isFTP_TW = false;


	public static bool FTP_Global= false;

	public bool isFTP_Global = false;


	/// <summary>
	/// The friend count gates the request, but the ids are taken from FriendsInfo.friendsDataList.
	/// Byte 7 goes first, then each id as a uint, then the 15-0 message is sent.
	/// </summary>
	void requestUpdateInfo()
	{
		//紀錄 回大地圖後才查詢 其他人的狀態
		if(TALRIVIAProtocol.AllFriendNub > 0 )//fb好友數有 > 0 才會執行
		{
			TALRIVIASocket.Inst.Push( (byte)7 );
			
			for( int i = 0 ; i < FriendsInfo.friendsDataList.Count; i++ )
			{
				TALRIVIASocket.Inst.Push( (uint)FriendsInfo.friendsDataList[i].Friend_ID );
				Debuger.Log("回大地圖時　查詢遊戲好友目前遊戲關卡 15-0 "+ FriendsInfo.friendsDataList[i].Friend_ID );
			}
			TALRIVIASocket.Inst.SendMsg( 15, 0 );
		}
	}

	System.Collections.IEnumerator ShowMessage()
	{
		yield return new WaitForSeconds( 3.5f );
		
		MessageBox.CreateFTP_MessageBox();
	}


	/// <summary>
	/// Removes the character at index 2, so "02-01" becomes "0201" and then 201. A failed parse
	/// yields 0, and input shorter than three characters throws.
	/// </summary>
	public int ConvertStringToInt( string iCurrentLevelName )
	{
		string str = iCurrentLevelName.Remove( 2, 1 );
		int.TryParse( str, out currentLevelNub );
		return currentLevelNub;
	}

	string str;

	/// <summary>
	/// A negative recoverResTime keeps the previous powerRecoveryTime. Seconds are not zero-padded,
	/// so 125 gives "2:5" and 45 gives "0:45".
	/// </summary>
	void timeConvertToStringTime()
	{
		int min = 0;
		int sec = 0;

		if( TALRIVIAProtocol.recoverResTime >= 0 )
		{
			powerRecoveryTime = TALRIVIAProtocol.recoverResTime;
			Debuger.Log("剩餘秒數獲取:"+powerRecoveryTime +"秒");
		}

		if ( powerRecoveryTime > 60 )
		{
			min = powerRecoveryTime / 60;
			sec = powerRecoveryTime % 60;
		}
		else
		{
			sec = powerRecoveryTime;
		}
		
		System.Text.StringBuilder timeText = new System.Text.StringBuilder( min.ToString() );
		timeText.Append( ":" );
		timeText.Append( sec.ToString() );
		
		str = timeText.ToString();

		Debuger.Log("解出的剩餘能量秒數是: "+ str);
		FsmVariables.GlobalVariables.GetFsmString( "Anima_Time" ).Value = str;
	}

	float timeout = 0;

	int power;

	/// <summary>
	/// Leftover time is dropped on reset, so StartUpdate runs at most about five times a second.
	/// </summary>
	void Update()
	{
		timeout += Time.deltaTime;
		if ( timeout > 0.2f )
		{
			StartUpdate();
			timeout = 0;
		}
	}

	void StartUpdate()
	{

		// Detection runs only while isOnline is set, and it clears isOnline, so one drop triggers
		// one reaction. No reconnect is tried while a transfer to another server is under way.
		if( isOnline )
		{
			if( TALRIVIASocket.Inst.ConnectError != (int)EConnectError.None || !TALRIVIASocket.Inst.Connected)
			{
				Debug.Log("現在斷線了!!!!!!!!!");
				
				TALRIVIAProtocol.isConnectServer = false;
				TALRIVIAProtocol.canPlayGame = false;
				
				if( !TALRIVIAProtocol.isTransmitOtherGS )
				{
					Debuger.Log("@@@@@@@@@@@" );
					ReConnectGS();
				}
				isOnline = false;
			}
		}

		if( TALRIVIAProtocol.canPlayGame && PlayerPrefsX.GetBool("wantPassData") )
		{
			PlayerPrefsX.SetBool("wantPassData",true);
		}

		// A custom login leaves isNeedCreateRole set; for FB or QQ logins the 2-2 request is sent
		// and the flag cleared, so it goes out once.
		if ( TALRIVIAProtocol.isNeedCreateRole )
		{
			if ( loginTypeNum == (int)LoginType.FB_Type )
			{
				myNickName = FBLoginAction.UserName;
				Debuger.Log("由FB取出名字");
			}

			if ( loginTypeNum == (int)LoginType.QQ_Type )
			{
				myNickName = ValueSetting.MyQQ.nickName;
				Debuger.Log("由QQ取出名字");
			}

			if(loginTypeNum != (int)LoginType.custom_Type)
			{
				Debuger.Log("創角人名是:" + myNickName );
				
				TALRIVIASocket.Inst.Push( myNickName );
				TALRIVIASocket.Inst.SendMsg( 2, 2 );
				TALRIVIAProtocol.isNeedCreateRole = false;
			}
		}


		// MapOrLevel: 0 為小地圖, 1 為大地圖
		if( FsmVariables.GlobalVariables.GetFsmBool( "LinkServer" ).Value  )
		{
			mapOrlevel = FsmVariables.GlobalVariables.GetFsmBool( "MapOrLevel" ).Value;
			CurrentlevelName = FsmVariables.GlobalVariables.GetFsmString( "LevelName" ).Value;
			starNum = FsmVariables.GlobalVariables.GetFsmInt( "StarNub" ).Value;
			// When LevelPoint is set while hasFinishRank is false, the ranking flags below are
			// raised once, and hasFinishRank is then set true so later polls skip them.
			levelPoint = FsmVariables.GlobalVariables.GetFsmGameObject( "LevelPoint" ).Value;

			//現在進入小地圖 選好友則不作動 只會等到終點旗關卡做完後才會作動
			if ( levelPoint != null && hasFinishRank == false )
			{
				Debuger.Log("<<要求關卡前排名>>" );
				isRanklevel = true;
				isEnterFore = true;
				if ( TALRIVIAProtocol.isEntryInfoLevel )
				{
					Messenger.Broadcast("show01");//出現對戰後關卡分數畫面
				}
				hasFinishRank = true;
			}
		}

		// MyScore ends up with _NumberNub from the last FSM on the tagged object whose
		// BigLevelName is not empty.
		if ( GameObject.FindWithTag ( "yao" ) )
		{
			yaoFsms = GameObject.FindWithTag ( "yao" ).GetComponents<PlayMakerFSM> ();
			foreach( PlayMakerFSM pmFSM in yaoFsms)
			{
				BigLevelName = pmFSM.FsmVariables.GetFsmString("BigLevelName").Value;
			   	
				if(BigLevelName != string.Empty)
				{
					MyScore = pmFSM.FsmVariables.GetFsmInt("_NumberNub").Value;
				}
			}
		}

		// Runs once per request, because wantShowBigMapPhoto is cleared at the end. It sets BigMap
		// and queries friends' current levels.
		if ( showbigMapPhoto.wantShowBigMapPhoto  && mapOrlevel == false )
		{
			FunMacro.SetLevel_Nub();
			Debuger.Log("回到大地圖******");

			if(!TALRIVIAProtocol.isConnectServer && !ValueSetting.SET_LOCAL_BUNS01)
			{
				//如果沒連上遊戲server但是作法送關卡結束所作 確保大地圖能正常釋放
				ValueSetting.SET_LOCAL_BUNS01 = true;
				ValueSetting.SET_LOCAL_BUNS02 = true;
			}

			nowStatus = GameStatus.BigMap;

			TALRIVIAProtocol.isEntryInfoLevel = false;
			requestUpdateInfo();
			isshowbigmap = true;
			showbigMapPhoto.wantShowBigMapPhoto = false;
		}
	}

	#region 關卡結束送分數
	/// <summary>
	/// Called through sendResultLevel.MyOnClick. It uses the level name, score and stars cached by
	/// StartUpdate, which can be up to about 0.2 seconds old.
	/// </summary>
	public void SendLevelScoreData()
	{
		Debuger.Log("***結束關卡 分數結算***");

		if ( FsmVariables.GlobalVariables.GetFsmBool( "LinkServer" ).Value )
		{
			Debuger.Log("MyScore : "+ MyScore);
			Debuger.Log("starNum : "+starNum);
			Debuger.Log("CurrentlevelName : "+CurrentlevelName);

			FunMacro.OperateLevelSuccess( CurrentlevelName, MyScore, starNum );
			TALRIVIAProtocol.CloseSuccessNum = 2;
		}
	}
	#endregion


	/// <summary>
	/// 我的角色幣與代豆幣數量更新後的值
	/// </summary>
	void UpdatedMoney_SNub()
	{
		// The key is checked in moneyKindDict but read from propMoneyDict, so both must hold key
		// 2. When it is absent, MoneyNum stays 0 and the FSM value is left as it was.
		MoneyNum = 0;

		if( TALRIVIAProtocol.moneyKindDict.ContainsKey( (ushort)( 2 ) ) )
		{
			MoneyNum = ( int ) ( TALRIVIAProtocol.propMoneyDict[ (ushort)( 2 ) ] );
			Debuger.Log("更新後的星星幣: "+MoneyNum);
			FsmVariables.GlobalVariables.GetFsmInt( "Money_SNub" ).Value = MoneyNum;
		}
	}

	/// <summary>
	/// With both kinds present, MoneyNum ends up as the kind-3 value. For example, kind 1 = 500 and
	/// kind 3 = 20 give G_MoneyNum 500 and MoneyNum 20.
	/// </summary>
	void UpdatedMoney()
	{
		MoneyNum = 0;
		if( TALRIVIAProtocol.moneyKindDict.ContainsKey( (ushort)( 1 ) ) )
		{
			MoneyNum = ( int ) ( TALRIVIAProtocol.propMoneyDict[ (ushort)( 1 ) ] );
			G_MoneyNum = MoneyNum;
			UPDATE_MY_MONEY = true;
			Debuger.Log("更新後的巴豆幣: "+MoneyNum);

			FsmVariables.GlobalVariables.GetFsmInt( "Money_GNub" ).Value = MoneyNum;
		}

		if( TALRIVIAProtocol.moneyKindDict.ContainsKey( (ushort)( 3 ) ) )
		{
			MoneyNum = ( int ) ( TALRIVIAProtocol.propMoneyDict[ (ushort)( 3 ) ] );
			Debuger.Log("更新後的角色幣: "+MoneyNum);
			FsmVariables.GlobalVariables.GetFsmInt( "Money_RNub" ).Value = MoneyNum;
		}
	}

	bool istrue = false;
	/// <summary>
	/// Reads key 4 with no check, so it must be present. Anima_Nub is updated on every call, but
	/// the full-power check runs only when the value changes. For example, with a maximum of 30,
	/// going from 29 to 30 sets Anima_TimeInt to 300, and a repeated 30 does nothing.
	/// </summary>
	void UpdatePower()
	{
		FsmVariables.GlobalVariables.GetFsmInt( "Anima_Nub" ).Value = System.Convert.ToInt32(TALRIVIAProtocol.propMoneyDict[ (ushort)( 4 ) ]);
		Debuger.Log("即時更新目前能量值" + TALRIVIAProtocol.propMoneyDict[ (ushort)( 4 ) ]);
		DebugManager.Inst.AddDebug( "即時更新目前能量值" + System.Convert.ToInt32(TALRIVIAProtocol.propMoneyDict[ (ushort)( 4 ) ]) );
        
        
        currPower = System.Convert.ToInt32(TALRIVIAProtocol.propMoneyDict[ (ushort)( 4 ) ]);
        if( tempCurrPower != currPower )
        {
            tempCurrPower = currPower;
            Debuger.Log ( "顯示目前的行動能量:" + currPower + "最大能量上限:" + TALRIVIAProtocol.maxPowerValue );
            
            //非常重要  可以知道遊戲中讀到發生的能量已經滿了
            if( currPower == TALRIVIAProtocol.maxPowerValue )
            {
                FsmVariables.GlobalVariables.GetFsmInt( "Anima_TimeInt" ).Value = 300;
                
                Debuger.Log ( "*****能量滿了!!" );
                istrue = true;
                DebugManager.Inst.AddDebug ( "**能量滿了 " + System.Convert.ToInt32 ( TALRIVIAProtocol.propMoneyDict [ (ushort)( 4 ) ] ) );
            }
        }
	}

	/// <summary>
	/// After any earlier ConnectGS this uses SocketReConnect; otherwise it runs a full ConnectGS,
	/// which sets Connecting again. It then waits the same six seconds for Connected before sending
	/// the quick login.
	/// </summary>
	System.Collections.IEnumerator reConnectServer()
	{
		
		Debug.Log("********reConnectServer*********");
		
		if ( firstConnectGS )
		{
			TALRIVIASocket.Inst.SocketReConnect();
		}
		else
		{
			ConnectGS();
		}
		
		float deadline = Time.time + waitOnline;
		
		while ( true )
		{
			if ( deadline < Time.time )
			{
				loginStatus = LoginStatus.Error;
				Debug.Log( "******loginStatus = LoginStatus.Error********" );
				yield break;
			}
			else if ( loginStatus == LoginStatus.Connected )
			{
				Debug.Log( "******loginStatus == LoginStatus.Connected********" );
				break;
			}
			yield return null;
		}
		
		Debug.Log("********ConnectServer*********");
		
		SendQuickLogin();
	}

	/// <summary>
	/// Set true by ConnectGS and never cleared within this class.
	/// </summary>
	public static bool firstConnectGS = false;
}
