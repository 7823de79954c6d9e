/*
 * At start, if FunctionExtension.CheckFile finds the ValueSetting.CASH_RESEND file, its text is
 * loaded into ValueSetting.RESEND_CASH_DATA.
 */
using UnityEngine;

public class CheckAndResendFile : MonoBehaviour {	

	// Use this for initialization
	void Start () {

        Debuger.Log("CheckAndResendFile Start");

        ////檢查有無[巴豆幣]的檔案要再發送.
        if (FunctionExtension.CheckFile(ValueSetting.CASH_RESEND))
        {
            ValueSetting.RESEND_CASH_DATA = FunctionExtension.LoadTxtFile(ValueSetting.CASH_RESEND);
        }
    }

    private void Resend()
    {
        Debuger.Log("CheckAndResendFile Resend");
    }
}
