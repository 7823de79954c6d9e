/*
 * Fills ReadData.systemmessagearray when IS_LOADING_DATA is set, then sends Yes either way. The
 * static reader picks its source. It uses the packaged MailboxStr_C resource for the custom login
 * type or when there is no server connection. It uses the asset-bundle entry named by
 * SYSTEM_MESSAGE_FILE_NAME when the network check passes and LOCAL_FLAG is clear. In every other
 * case it falls back to the packaged resource.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Other")]
[Tooltip("讀取郵件系統訊息")]
public class SetSysText : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("SetSysText");
        if (ValueSetting.IS_LOADING_DATA)
        {
            ReadSystemMessageData();
        }

        Fsm.Event("Yes");
    }

    public static void ReadSystemMessageData()
    {

        Debuger.Log("ReadSystemMessageData");

        TextAsset tempFile;

        if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.custom_Type ||
            !TALRIVIAProtocol.isConnectServer)
        {
            tempFile = Resources.Load("file/byte/MailboxStr_C") as TextAsset;
        }
        else
        {
            if (FunctionExtension.CheckNet()
                && !myLevelRecord.LOCAL_FLAG)
            {
                tempFile = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.
                    SYSTEM_MESSAGE_FILE_NAME) as TextAsset;
            }
            else
            {
                tempFile = Resources.Load("file/byte/MailboxStr_C") as TextAsset;
            }
        }

        
        // A missing resource or bundle entry leaves tempFile null, and reading .bytes then throws.
        byte[] fileBytes = tempFile.bytes;

        Debuger.Log(fileBytes.Length);

        // Same layout as the other byte tables: a 4-byte count, then records that each consume
        // their own bytes from the shared buffer.
        ReadData.systemmessagearray = new SystemMessageData[FunctionExtension.
            ByteToInt(FunctionExtension.SubByteArray(fileBytes, 4))];
        fileBytes = FunctionExtension.CaptureByteArray(fileBytes, 4);
        Debuger.Log(ReadData.systemmessagearray.Length);
        for (int i = 0; i < ReadData.systemmessagearray.Length; ++i)
        {
            ReadData.systemmessagearray[i].ParsingSystemMessageData(ref fileBytes);
        }
    }
}
