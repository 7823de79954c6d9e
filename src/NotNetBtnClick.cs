/*
 * On click, sets RUN_ReadData_Flag, writes 1 to Verification in the first Language table on
 * UI_VERSION, then destroys this button's parent.
 */
using UnityEngine;

public class NotNetBtnClick : MonoBehaviour 
{   
    void OnClick()
    {
        Debuger.Log("網路");
        ValueSetting.RUN_ReadData_Flag = true;


        PlayMakerHashTableProxy[] temUIVersionPHTPArray;
        // Throws if UI_VERSION has not been assigned yet.
        temUIVersionPHTPArray = ValueSetting.UI_VERSION.GetComponents<PlayMakerHashTableProxy>();   //取得一陣列
        for (int i = 0; i < temUIVersionPHTPArray.Length; i++)
        {
            if (temUIVersionPHTPArray[i].referenceName == "Language")
            {
                temUIVersionPHTPArray[i].hashTable["Verification"] = 1;   //驗證為否
                i = temUIVersionPHTPArray.Length;
            }
        }

        Destroy(this.gameObject.transform.parent.gameObject);

    }

}
