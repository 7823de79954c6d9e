/*
 * Only when the socket reports no connection error, turns the level name in m_RequestStr into a
 * chapter number and sends it as a ushort with SendMsg(4, 5).
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Active")]
[Tooltip("要 求 某 地 圖 章 節 資 訊")]
public class RequestCHID : FsmStateAction
{
    public FsmString m_RequestStr;
    private int currentLevelNub;

    public override void OnEnter()
    {
        if (MonoSingleton<TALRIVIASocket>.Inst.ConnectError == (int)EConnectError.None)
        {
            Debuger.Log("***************我要求的Action大地圖章節是:");
            int convertLevelnub = ConvertStringToInt(m_RequestStr.Value);
            // Multiplying by 0.01f and rounding with Convert.ToInt32 keeps the hundreds: 1103
            // gives chapter 11, while 1160 rounds up to 12.
            int chapterID = System.Convert.ToInt32(convertLevelnub * 0.01f);
            MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>((ushort)chapterID);
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 5);
        }
    }

    /// <summary>
    /// Removes the third character and parses the rest. If the parse fails, TryParse sets
    /// currentLevelNub to 0, so 0 is returned. A name shorter than three characters makes Remove
    /// throw.
    /// </summary>
    public int ConvertStringToInt(string iCurrentLevelName)
    {
        //取得關卡字串前兩數、l11_1
        string tempIDCurrentLevelName = iCurrentLevelName.Remove(2, 1);
        //取得關卡字串轉整數
        bool b = int.TryParse(tempIDCurrentLevelName, out currentLevelNub);
        return currentLevelNub;
    }

}
