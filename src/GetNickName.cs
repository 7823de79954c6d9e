/*
 * Loads the stored "NickName" list from the persistent data path and puts its first entry into
 * getNickName; when LoadFile returns null, the FSM string is left unchanged.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("zentarenAction")]
[Tooltip("讀 取 使 用 者 暱 稱")]
public class GetNickName : FsmStateAction
{
    public FsmString getNickName;
    private string[] myNickName = new string[1];

    public GetNickName()
    {
    }

    public override void OnEnter()
    {
        if (readWrite.Instance.LoadFile(Application.persistentDataPath, "NickName") != null)
        {
            myNickName = (string[])readWrite.Instance.LoadFile(Application.persistentDataPath, "NickName").ToArray(typeof(string));
            getNickName.Value = myNickName[0];
        }
    }
}
