/*
 * Writes the FSM's nickname to a file called NickName under the persistent data path, deleting any
 * old file first. It copies the name into the user record only when that record has no nickname
 * yet.
 */
using UnityEngine;
using HutongGames.PlayMaker;
/// <summary>
/// 記 錄 使 用 者 暱 稱
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("記 錄 使 用 者 暱 稱")]
public class SetNickName : FsmStateAction
{
    public FsmString setNickName;
    string nickNamedata;




    public override void OnEnter()
    {
        Debuger.Log("SetNickName :" + setNickName.Value);
        string s = Application.persistentDataPath;//建立自當目錄路徑

        nickNamedata = setNickName.Value;//客戶端的暱稱
        readWrite.Instance.deleteFile(s, "NickName");
        readWrite.Instance.CreateFile<string>(s, "NickName", nickNamedata);

        // An existing stored nickname is kept; only an empty or null one is replaced.
        if (FunMacro.user.nickName == string.Empty || FunMacro.user.nickName == null)
        {
            FunMacro.user.nickName = nickNamedata;//資料庫紀錄的暱稱
        }

    }










}
