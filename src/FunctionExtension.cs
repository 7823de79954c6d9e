/*
 * Static helpers and extension methods shared across the game: text and byte conversions, MD5 hex
 * digests, integer reads from bytes, bit tests, local notifications, the XML message table,
 * network checks, text files under persistentDataPath, level numbering and the cash-resend
 * coroutine. The message table is shared state: LoadMessageXmlInit fills mMessageDataArray and
 * GetStringMessage reads it, so the load must come first, and notification scheduling depends on
 * it too. Every text-file helper sets mFilePath to persistentDataPath before use, and Poster logs
 * its requests through them.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Xml;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public static class FunctionExtension
{
	/// <summary>
	/// Holds the attribute values of every row laid out row after row in mRow × mColumn cells;
	/// column 0 is the id and column 1 the message.
	/// </summary>
	private static string[] mMessageDataArray;
	private static int mRow;
	private static int mColumn;
	private static string mFilePath;//寫檔的路徑;
	
	#region byte相關
	public static byte [] StringToByteArray( this string iValue )
	{
		return Encoding.Default.GetBytes(iValue);
	}
	
	public static byte [] StringToUTF8ByteArray( this string iValue )
	{
		return Encoding.UTF8.GetBytes(iValue);
	}
	
	public static string StringToUnicode( this string value )
	{
		//You can also pass const text to function "StringToUnicode" as argument or const unicode with "\u**"
		string rStrUnicode = string.Empty;      
		char[] charbuffers = value.ToCharArray();  
		for (int i = 0; i < charbuffers.Length; i++)  
		{  
			byte[] buffer = Encoding.Unicode.GetBytes(charbuffers[i].ToString());  
			string str = "\\u" + buffer[1].ToString("X2") + buffer[0].ToString("X2");  
			rStrUnicode += str;  
		}
		return rStrUnicode;  
	}
	
	/// <summary>
	/// 轉MD5 
	/// </summary>
	/// <param name="str">String.</param>
	public static string ToMD5Code( this string iValue )
	{
		UTF8Encoding encoder         = new UTF8Encoding();
		byte [] tByteAy              = encoder.GetBytes( iValue );
		return tByteAy.ToMD5Code();
	}
	
	/// <summary>
	/// 轉MD5
	/// </summary>
	/// <param name="iValueAy">I value ay.</param>
	public static string ToMD5Code( this byte[] iValueAy )
	{
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte [] tMd5ValueAy          = md5.ComputeHash( iValueAy ); 
		string tEcReturn             = string.Empty;

		for(int i=0; i<tMd5ValueAy.Length; i++)
		{  
			// Each byte becomes two uppercase hex digits, so the 16-byte digest always yields 32
			// characters and the PadLeft below never adds any.
			tEcReturn                += Convert.ToString(tMd5ValueAy[i],16).ToUpper().PadLeft( 2 , '0' ); 
		} 
		
		return tEcReturn.PadLeft( 32 , '0' );
	}
	
	/// <summary>
	/// 字節轉成字串
	/// </summary>
	/// <param name="iValueAy">I value ay.</param>
	public static string ByteArrayToString( this byte [] iValueAy )
	{
		return Encoding.Default.GetString(iValueAy);
	}
	#endregion
	
	//分轉成秒
	public static int ToSec( this int iValue )
	{
		// Minutes to seconds: 5 gives 300.
		return iValue * 60;
	}
	
	#region 本地端通知相關
	public static void NotificationInit()
	{
		Debuger.Log("Notification初始化");
		EtceteraAndroidManager.notificationReceivedEvent += notificationReceivedEvent;
		EtceteraAndroid.initTTS();
		// Any notification still stored from an earlier run is cancelled during initialisation.
		cancelNotification();
	}
	
	public static void SetScheduleNotification(int min , int sec)
	{
		
		Debuger.Log("Notification設定");
		
		// Nothing is scheduled unless min or sec is positive. For example, 2 minutes and 30
		// seconds gives 150.
		if( min > 0 || sec > 0)
		{
			int Totalsec = sec;
			if(min > 0)
			{
			    Totalsec = Totalsec + min.ToSec();
			}
			
			Debuger.Log("totalsec : " + Totalsec);
			
			// Title and text come from messages 1 and 2, so the message table must already be
			// loaded.
			int _notificationid = EtceteraAndroid.scheduleNotification(Totalsec , GetStringMessage( 1 ) , GetStringMessage( 2 ) , string.Empty , string.Empty , -1);
			
			Debuger.Log("notificationid = " + _notificationid);
			// The id is kept in PlayerPrefs so cancelNotification can find it after a restart.
			PlayerPrefs.SetInt( "NOTIFICATION_ID" , _notificationid );
			Debuger.Log("notificationid = " + PlayerPrefs.GetInt( "NOTIFICATION_ID" ));
		}
	}
	
	private static void notificationReceivedEvent( string extraData )
	{
		Debuger.Log( "notificationReceivedEvent: " + extraData );
	}
	
	public static void cancelNotification()
	{
		Debuger.Log("cancelNotification");
		
		// An id of 0 means nothing is stored. The saved id is cleared before the cancel call.
		int _notificationid = PlayerPrefs.GetInt( "NOTIFICATION_ID" );
		
		Debuger.Log("1.notificationid = " + _notificationid);
		
		if(_notificationid != 0)
		{
			Debuger.Log("2.notificationid = " + _notificationid);
			PlayerPrefs.SetInt( "NOTIFICATION_ID" , 0 );
			EtceteraAndroid.cancelNotification( _notificationid );
		}
	}
	#endregion
	
	//----訊息XML檔讀取----
	public static void LoadMessageXmlInit()
	{
		Debuger.Log( "LoadMessageXmlInit" );
		
		int messageArrayCount = 0;
		
		TextAsset xmlFile;
		// The message file comes from the XML bundle only while data is loading and the game is
		// not local; every other case uses Resources.
		if(ValueSetting.IS_LOADING_DATA)
		{
			if( !ValueSetting.LOCAL_GAME_FLAG )
			{
				xmlFile = ValueSetting.BUNDLE_XML.assetBundle.Load( ValueSetting.XML_MSG_FILE_NAME ) as TextAsset;
			}
			else
			{
				xmlFile = Resources.Load( ValueSetting.XML_MSG_FILE_NAME ) as TextAsset;
			}
		}
		else
		{
			xmlFile = Resources.Load( ValueSetting.XML_MSG_FILE_NAME ) as TextAsset;
		}
		if( xmlFile != null )
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while parsing.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load( new MemoryStream(xmlFile.bytes) );
			
			XmlNode xmlNodeChildrenNodes = xmlDoc.FirstChild;
			mRow = xmlNodeChildrenNodes.ChildNodes.Count;
			// The column count comes from the first row only, and every row is read with that
			// count.
			mColumn = xmlNodeChildrenNodes.ChildNodes[0].Attributes.Count;
			mMessageDataArray = new string[ mRow * mColumn ];
			
			for( int childrenNodesSize = 0 ; childrenNodesSize < mRow ; childrenNodesSize++ )
			{
				for( int childrenAttributesSize = 0 ; childrenAttributesSize < mColumn ; childrenAttributesSize++ )
				{
					XmlAttribute value = xmlNodeChildrenNodes.ChildNodes[childrenNodesSize].Attributes[childrenAttributesSize];
					
					mMessageDataArray[messageArrayCount] = value.Value;
					messageArrayCount++;
				}
			}
		}
	}
	
    //----依數字對應取得訊息----
	public static string GetStringMessage( int messageId )
	{
		Debuger.Log( "GetStringMessage messageId : " + messageId );
		string message = string.Empty;
		// Steps one row at a time and compares the id column as text. For example, with 3 columns
		// it checks cells 0, 3 and 6. An unknown id returns an empty string.
		for(int i = 0 ; i < mMessageDataArray.Length ; i += mColumn)
		{
			if(mMessageDataArray[i] == messageId.ToString())
			{
				message = mMessageDataArray[i+1];
				break;
			}
		}
		Debuger.Log( "message : " + message );
		
		return message;
	}
	
	//----連線測試----
	public static bool CheckNet()
	{
	    // Only NotReachable counts as offline; any other reachability counts as connected.
	    if (Application.internetReachability == NetworkReachability.NotReachable) 
		{ 
        	return false;
    	} 
		else 
		{ 
        	return true;
    	}
	}
	
	public static void PingConnect()
	{
		System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping();
        string sendInfo =  "203.0.113.100"; 
        // Send blocks until the reply or its timeout, and the result is only logged.
        PingReply pingStatus = p.Send( sendInfo );
        if (pingStatus.Status == IPStatus.Success) 
		{
            Debuger.Log("----OK");
        } 
		else
		{
            Debuger.Log("----GG");
		}
	}
	
	public static void CreateTxtFile( string info , string FILE_NAME)
	{
		mFilePath = Application.persistentDataPath;
		StreamWriter sw;
		// Creates the file on first use and appends one line on every later call.
		FileInfo t = new FileInfo( mFilePath + "//" + FILE_NAME );
		if(!t.Exists)
		{
		    sw = t.CreateText();
		}
		else
		{
		    sw = t.AppendText();
		}
		sw.WriteLine( info );
		sw.Close();
		sw.Dispose();
	}
	
	public static ArrayList LoadTxtFile( string FILE_NAME )
	{
		mFilePath = Application.persistentDataPath;
		StreamReader sr = null;
		string line;
		ArrayList littleString = new ArrayList();
		try
		{
            sr = File.OpenText( mFilePath + "//" + FILE_NAME );
		}
		catch{return littleString;}
		while ( ( line = sr.ReadLine() ) != null )
		{
			littleString.Add( line );
        }
		sr.Close();
		sr.Dispose();
		
		return littleString;
	}
	
	public static void DeleteTxtFile( string FILE_NAME )
	{
		mFilePath = Application.persistentDataPath;
		FileInfo t = new FileInfo( mFilePath + "//" + FILE_NAME );
		if(t.Exists)
		{
		    File.Delete( mFilePath + "//" + FILE_NAME );
		}
	}
	
	public static bool CheckFile( string FILE_NAME )
	{
		mFilePath = Application.persistentDataPath;
		FileInfo t = new FileInfo( mFilePath + "//" + FILE_NAME );
		if(t.Exists)
		{
		    return true;
		}
		return false;
	}
	
	#region 擷取byte[]陣列相關的（截短、到底...）
	
	/// <summary>
	/// 截掉Byte前多少位
	/// </summary>
	/// <returns>The byte array.</returns>
	/// <param name="aMyArray">A my array.</param>
	/// <param name="aStart">位數aStart至位數aEnd</param>
	/// <param name="aEnd">A end.</param>
	public static byte[] SubByteArray( this byte[] aMyArray , int aStart , int aEnd )
	{
		// The range is inclusive at both ends. For example, (2, 5) copies 4 bytes.
		var tReturnByte = new byte[ aEnd - aStart + 1 ];
		int tReturnIndex = 0;
		
		for( int i=aStart ; i <= aEnd ; i++ )
		{
			tReturnByte[ tReturnIndex ] = aMyArray[ i ];
			tReturnIndex++;
		}
		
		return tReturnByte;
	}
	
	// 位數0到位數aLength
	public static byte[] SubByteArray( this byte[] aMyArray , int aLength )
	{
		var tReturnByte = new byte[ aLength ];
		int tReturnIndex = 0;
		
		for( int i=0 ; i < aLength ; i++ )
		{
			tReturnByte[ tReturnIndex ] = aMyArray[ i ];
			tReturnIndex++;
		}
		
		return tReturnByte;
	}
	
	//截掉Byte的長度
	public static byte[] CaptureByteArray( this byte[] aMyArray , int aStart )
	{
		// Drops the first aStart bytes and keeps the rest.
		return aMyArray.SubByteArray( aStart , aMyArray.Length -1 );
	}
	#endregion
	
	#region Byte陣列轉數值 或 Byte陣列轉字串相關
	
	public static int ByteToInt( this byte [] aMyArray )
	{
		// Reads at most the first four bytes and pads shorter input with zeros. BitConverter then
		// uses the machine's byte order; on a little-endian machine {0x01, 0x02} gives 513.
		var tReturnByte = aMyArray.To4Byte();
		return BitConverter.ToInt32( tReturnByte , 0 );
	}
	
	public static short ByteToShort( this byte [] aMyArray )
	{		
		var tReturnByte = aMyArray.To4Byte();
		return BitConverter.ToInt16( tReturnByte , 0 );
	}
	
	//轉成4位元長
	static byte[] To4Byte( this byte[] aMyArray )
	{
		int tLength = aMyArray.Length;
		var tReturnByte = new byte[ 4 ];
		
		for( int i=0 ; i < tReturnByte.Length ; i++ )
		{
			if( i < tLength )
			{
				tReturnByte[ i ] = aMyArray[ i ];
			}
			else
			{
				tReturnByte[ i ] = 0;
			}
			
		}
		
		return tReturnByte;
	}
	
	//轉成16位元的字串
	public static string ByteToUnicodeString( this byte [] aMyArray )
	{
		return Encoding.Unicode.GetString(aMyArray);
	}
	
	public static string ByteToString( this byte [] aMyArray )
	{
		return Encoding.UTF8.GetString(aMyArray);
	}
	#endregion
	
	#region Byte值轉成二進位相關
	
	//判斷int值的二進位表示法第aNum個為是否為開啟 「aNum 長度 0 ~ int」
	public static bool CheckBit( this int aValue , int aNum )
	{
		bool tFlag;
		
		// The binary text has no leading zeros and puts the highest bit first, so aNum 1 is the
		// highest set bit. For 6 ("110"), aNum 1 and 2 are true, 3 is false, and 4 is past the end
		// and false. aNum must be at least 1.
		string tIntString = Convert.ToString( aValue , 2 );
		
		if( aNum > tIntString.Length )
		{
			tFlag = false;
		}
		else
		{
			char[] tCharAy = tIntString.ToCharArray();
			
			if( tCharAy[ aNum -1 ] == '0' )
			{
				tFlag = false;
			}
			else
			{
				tFlag = true;
			}
		}
		
		return tFlag;
	}
	
	
	//取得Bit數值 這個方法aValue的最低位在trace中是顯示在最右邊，而非把Bit值拆成陣列最右邊在字串的最後面！
	public static string ByteToBit( this byte [] aValue , int aLength )
	{
		string tEcReturn = string.Empty;
		for( int i=0 ; i < aValue.Length ; i++ )
		{
			string tStringBit = Convert.ToString( aValue[i], 2 );
			
			if( aLength > tStringBit.Length )
			{
				// Each byte is padded to aLength digits, and each later byte is put in front. For
				// example, {0x01, 0x02} with 8 gives 00000010 followed by 00000001.
				tStringBit = tStringBit.PadLeft( aLength , '0' );
			}
			
			//反序
			if( tEcReturn == string.Empty )
			{
				tEcReturn = tStringBit;
			}
			else
			{
				tEcReturn = tStringBit + tEcReturn;
			}
		}
		return tEcReturn;
	}
	#endregion
	
	
	//----紀錄登入相關資訊----
	public static void SetUserLoginBaseData( string aUserId , string aQQId , string mServerNo , string mFlowNo )
	{
		PlayerPrefs.SetString( "USER_ID" , aUserId );
		PlayerPrefs.SetString( "SERVER_NO" , mServerNo );
		PlayerPrefs.SetString( "FLOW_NO" , mFlowNo );


		PlayerPrefs.SetString( "UID" , aQQId );
		Debuger.Log( "UserId : " + PlayerPrefs.GetString( "UID" ) + "------------------------------------------");
	}
	
	//----取得最大關卡數----
	public static void SetUserLevel( int aLevel )
	{
		string levelText = aLevel.ToString();
		
		string Level;
		
		// Turns stage-coded levels into a running count. For example, 205 becomes (2-1)*10+(5+1) =
		// 16 and 1203 becomes (12-1)*10+(3+1) = 114; other lengths are stored unchanged.
		if(levelText.Length == 3)
		{
			Level = levelText.Substring(1, 2);
			
			Debuger.Log(Level);
			
			aLevel = (Convert.ToInt32(levelText.Substring(0, 1)) - 1) * 10 + (Convert.ToInt32(Level.Substring(0, Level.Length)) + 1);
			
			
		}
		else if(levelText.Length == 4)
		{
			Level = levelText.Substring(2, 2);
			
			Debuger.Log(Level);
			
			aLevel = (Convert.ToInt32(levelText.Substring(0, 2)) - 1) * 10 + (Convert.ToInt32(Level.Substring(0, Level.Length)) + 1);
		}
		
		Debuger.Log(aLevel);
			
		PlayerPrefs.SetInt( "USER_LEVEL" , aLevel );
	}
	
	public static void CallQQFriend()
	{
		
	}
	
	public static string GetStringLongTime()
	{
		// DateTime.ToFileTime tick count of the current local time, written as decimal text.
		long LilLongTime = System.DateTime.Now.ToFileTime();
		return LilLongTime.ToString();
	}
	
	//-------执行FTP下载的等级-------
	public static string OperateFTPDownLevel()
	{
		string downLevelName = string.Empty;
		
		int endLevel = Convert.ToInt32(FsmVariables.GlobalVariables.GetFsmString("EndLevelName").Value);
		
		Debuger.Log("endLevel : " + endLevel);
		
		// Counts from 2 up to one below EndLevelName. For example, 5 gives 209,309,409, and values
		// of 2 or less give an empty string.
		for(int counter = 2 ; counter < endLevel ; counter++)
		{
			downLevelName = downLevelName + counter + "09,";
		}
		
		Debuger.Log("downLevelName : " + downLevelName);
		
		return downLevelName;
	}
	
	//---購買確認前提示玩家正在購買中---斷線重發
	public static IEnumerator Poster(string strUrl,string strParm)
	{
		
		Debuger.Log("Resend Poster: ");
		Debuger.Log("Post: "+strUrl);
		Debuger.Log("strParm: "+strParm);
		// The request is logged to the cash record before it is sent, so the record keeps it even
		// if no answer arrives.
		CreateTxtFile("----------Resend Start Date--------"+System.DateTime.Now , ValueSetting.CASH_RECORD);
		CreateTxtFile("PlayID = "+PlayerPrefs.GetString( "USER_ID" ) , ValueSetting.CASH_RECORD);
		CreateTxtFile(strParm, ValueSetting.CASH_RECORD);
		
		WWW www = new WWW(strUrl,StringToByteArray(strParm));
		
		yield return www;
		
		CreateTxtFile( "www.text = " + www.text , ValueSetting.CASH_RECORD);
		
		CreateTxtFile( "----------Resend End Date--------"+System.DateTime.Now , ValueSetting.CASH_RECORD );
		
		Debuger.Log("www.text = " + www.text);
		
		// An empty or null answer is treated like a failed resend.
		if(www.text != null && www.text != string.Empty)
		{
			int kind = Extension.ToInt( www.text );
			
			Debuger.Log( "kind = " + kind);
			
			// Only an answer of 0 counts as success. Any other number, including the -1 for
			// non-numeric text, clears mClickPrice.
			switch( kind )
			{
			case 0:
				
				
				
				// A successful resend removes the pending resend file.
				DeleteTxtFile( ValueSetting.CASH_RESEND );
				
				CashFunction.mClickPrice = true;
				
				// Field 3 of the resend data times 10 equals 10 only when that field is 1, which
				// shows the new-gift message instead of clearing I_Bag.
				if( (Convert.ToInt32(ValueSetting.RESEND_CASH_DATA[3].ToString())*10).ToString() == "10" )
				{
					TALRIVIAProtocol.RES_NEW_GIFT = true;
					
					MessageBox.CreateMessageBox( FunctionExtension.GetStringMessage( 55 ) + "[63A8B9]("+PlayerPrefs.GetString( "BILL_NO" )+")[-]" + FunctionExtension.GetStringMessage( 72 ) );
				}
				else
				{
					ResI_Bag();
					MessageBox.CreateMessageBox( FunctionExtension.GetStringMessage( 47 ) + "[63A8B9]("+PlayerPrefs.GetString( "BILL_NO" )+")[-]" + FunctionExtension.GetStringMessage( 72 ) );
				}
				
				break;
			default:
				
				CashFunction.mClickPrice = false;
				break;
			}
		}
		else
		{
			CashFunction.mClickPrice = false;
		}
	}
	
	#region 補償道具清單
	private static void ResI_Bag()
	{
		PlayMakerArrayListProxy[] playMakerProxies = ValueSetting.I_Bag.GetComponents<PlayMakerArrayListProxy>();
		
		for(int i = 0 ; i < playMakerProxies.Length ; i++)
		{
			// The clear runs once per row of firststorearray, so when that array is empty no list
			// is cleared.
			for(int j = 0 ; j < ReadData.firststorearray.Length ; j++)
			{
				playMakerProxies[i].arrayList.Clear();
			}
		}
	}
	#endregion
}
