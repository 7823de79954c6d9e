/*
 * PlayMaker state action that binds a QQ account. OnEnter builds a JSON string from the stored QQ
 * fields, saves it in PlayerPrefs and resets the shared result flag. It then pushes a ushort and
 * that string and sends message 2-8, and OnUpdate polls the flag as the Facebook action does.
 */
using System;
using LitJson;
using HutongGames.PlayMaker;

/// <summary>
/// 直接登入轉qq 綁定
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("直 接 登 入 轉 QQ 綁定")]
public class Binding_QQ : FsmStateAction   {
	
	[Tooltip("顯 示 QQ 帳 號 ,不 需 自 己 指 定")]
	public const int appID = 0; 

	//帳號綁定回應訊息, 可能等於0, 1, 2
	//0 :代表未傳送到後台回應
	//1 :綁定成功
	//2 :綁定失敗
	int bindNum;
	public static bool isEntryBinding;
	
	public Binding_QQ()
	{

	}
	public override void OnEnter ()
	{
		// The push below reads this stored value back, so the JSON built here is what gets sent.
		UnityEngine.PlayerPrefs.SetString("QQaccesstoken" ,GetCombineString());
		Debuger.Log("從直接登入轉QQ平台帳號綁定");
        DebugManager.Inst.AddDebug("從直接登入轉QQ平台帳號綁定c2-8");

		isEntryBinding = true;
		TALRIVIAProtocol.isBindingSuccess = 0;

		MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(Convert.ToUInt16(4));
		MonoSingleton<TALRIVIASocket>.Inst.Push<string>(UnityEngine.PlayerPrefs.GetString("QQaccesstoken"));
		MonoSingleton<TALRIVIASocket>.Inst.SendMsg(2, 8);
		Debuger.Log("送QQ 2-8");
	}

	/// <summary>
	/// Builds a LitJson object with the keys appid, openid, openkey and userip. appid always comes
	/// from the appID constant and the other three come from ValueSetting.MyQQ.
	/// </summary>
	public string GetCombineString()
    {
        JsonData jsonData = new JsonData();
        jsonData["appid"] = appID;
        jsonData["openid"] = ValueSetting.MyQQ.openId;
        jsonData["openkey"] = ValueSetting.MyQQ.accessToken;
        jsonData["userip"] = ValueSetting.MyQQ.ip;
        
        UnityEngine.Debug.Log("jsonData built");
        return jsonData.ToJson();//返回分析好的字符串
    }
	
	public override void OnUpdate ()
	{
		
		bindNum = TALRIVIAProtocol.isBindingSuccess;
		
		if(bindNum == 1)
		{
			DebugManager.Inst.AddDebug ("綁定成功");
			Fsm.Event("Yes");
		}
		
		if(bindNum == 2)
		{
			DebugManager.Inst.AddDebug ("綁定失敗 ,送 Not");
			Fsm.Event("Not");
		}
	}
}
