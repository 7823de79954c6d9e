/*
 * Decodes one MoneyChangeData record from the front of a byte buffer. It reads the fields in a
 * fixed wire order and reassigns the ref buffer after each one, so the caller's array ends up past
 * this record, ready for the next.
 */
using UnityEngine;

/// <summary>
/// 兵種更換表的資料
/// </summary>
[System.Serializable]
public struct MoneyChangeData
{
    /// <summary>
    /// 置換編號
    /// </summary>
    public int No;
    /// <summary>
    /// 原始價格
    /// </summary>
    public string From;
    /// <summary>
    /// 置換價格
    /// </summary>
    public int To;
    /// <summary>
    /// 聲望程度
    /// </summary>
    public int Feedback;
    /// <summary>
    /// 置換前
    /// </summary>
    public string TopRank;
    /// <summary>
    /// 置換後
    /// </summary>
    public string ItemId;
    /// <summary>
    /// 原始顯示價格
    /// </summary>
    public string ShowPrice;


    #region Unity-3D接口

    /// <summary>
    /// 解析RizeBuffer的數據MoneyChangeData
    /// </summary>
    /// <param name="mydata">接收到的數據</param>
    public void ParsingMoneyData(ref byte[] mydata)
    {
        // Field widths must match the sender: a 2-byte number, a length-prefixed string, a 4-byte
        // price, a 2-byte level, then two more length-prefixed strings.
        No = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        // The same length variable serves all three strings; each string read takes exactly that
        // many bytes.
        int length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        From = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        To = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        Feedback = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        TopRank = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        ItemId = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        // ShowPrice is not read from the buffer; it starts as a copy of From.
        ShowPrice = From;
    }

    #endregion
}
