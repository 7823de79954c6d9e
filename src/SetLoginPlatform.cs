/*
 * When ValueSetting.SET_LoginPlatform_Flag is raised, resets the four social-login switches in the
 * "LoginSocial" hash table to false. It then sets to true each platform key listed in the first
 * login-platform row whose version is "TW".
 */
using UnityEngine;
using System;

using LitJson;
public class SetLoginPlatform : MonoBehaviour
{
    void Update()
    {
        if (ValueSetting.SET_LoginPlatform_Flag)
        {
            ValueSetting.SET_LoginPlatform_Flag = false;
            Platform();
        }
    }
    void Platform()
    {
        Debuger.Log("Platform");
        PlayMakerHashTableProxy[] arr = this.GetComponents<PlayMakerHashTableProxy>();
        for (int i = 0; i < arr.Length; i++)
        {
            Debuger.Log(arr[i].referenceName);
            if (arr[i].referenceName == "LoginSocial")
            {
                arr[i].hashTable["_FB"] = false;
                arr[i].hashTable["_TWTR"] = false;
                arr[i].hashTable["_QQ"] = false;
                arr[i].hashTable["_WEIBO"] = false;
                for (int j = 0; j < ReadData.loginplatformarray.Length; j++)
                {
                    // Splits on commas without trimming. For example, "_FB,_QQ" enables _FB and
                    // _QQ, while " _QQ" would set a separate key that includes the space.
                    string[] _p = ReadData.loginplatformarray[j].login_platform.Split(',');
                    if (ReadData.loginplatformarray[j].version == "TW")
                    {
                        for (int x = 0; x < _p.Length; x++)
                        {
                            arr[i].hashTable[_p[x]] = true;
                        }
                        // Ends the search after the first "TW" row; if there is none, all four
                        // switches stay false.
                        j = ReadData.loginplatformarray.Length;
                    }
                }
            }
        }
    }
}
