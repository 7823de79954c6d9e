using UnityEngine;

/// <summary>
/// 開店初始禮包資料
/// </summary>
[System.Serializable]
public struct FirstStoreData
{
    /// <summary>
    /// 獎勵種類
    /// </summary>
    public int kind;
    /// <summary>
    /// 獎勵物件編號
    /// </summary>
    public int AwardId;
    /// <summary>
    /// 獎勵物件數量
    /// </summary>
    public int Nunber;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize所傳來的資料（開店初始禮包資料）
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingFirstStoreData(ref byte[] mydata)
    {
        kind = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        AwardId = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        Nunber = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);
    }
    #endregion
}
