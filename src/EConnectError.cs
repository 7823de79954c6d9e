using UnityEngine;

public enum EConnectError
{
	None = 0 ,         			//None Error
	ConnectError = 1,  			//Connect Error
	ConnectingError = 2,		//Connecting Error
	SendMsgError = 3,			//Send Msg Error
	ConnectTimeOut = 4,        	//Connect Time out
	LoadFileListError = 5,		//Load FileList Error
	DownloadFileError = 6,     	//Download File Error...
	LoadDataError = 7,		    //Load Data Error...
	LoadFstPackError = 8,       //Load First Pack Error
	ReceiveMsgError = 9,        //Receive Msg Error
	WriteDataError = 10,		//Write Data Error
	ChkVersionError = 11 ,        //Check Version Error	
}
