using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 登入時派發獎勵資料
/// </summary>
[System.Serializable]
public class LoginAwardData
{
    /// <summary>
    /// 年份
    /// </summary>
    public int Year;
    /// <summary>
    /// 月份
    /// </summary>
    public int Month;
    /// <summary>
    /// 天數
    /// </summary>
    public int Day;
    /// <summary>
    /// 檢查時間最後獎勵
    /// </summary>
    public int ExtraAward;
    /// <summary>
    /// 檢查時間最後獎勵數
    /// </summary>
    public int ExtraNumber;
    /// <summary>
    /// 獎勵物件編號集合
    /// </summary>
    public List<int> Award = new List<int>();
    /// <summary>
    /// 獎勵物件數量集合
    /// </summary>
    public List<int> Number = new List<int>();

    #region Unity-3D接口
    /// <summary>
    /// 解析登入時派發獎勵資料天數
    /// </summary>
    public void ParsingLogin_DayData()
    {
        for (int i = 0; i < ReadData.actiondataarray.Length; i++)
        {
            if (ReadData.actiondataarray[i].Type == 4)
            {
                Year = ReadData.actiondataarray[i].St_YDate;
                Month = ReadData.actiondataarray[i].St_MDate;
                Day = ReadData.actiondataarray[i].St_DDate;
            }
        }
    }
    /// <summary>
    /// 解析登入時派發獎勵
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingLogin_AwardData(ref byte[] mydata, int length)
    {
        for (int i = 0; i < length; i++)
        {
            Award.Add(mydata.SubByteArray(4).ByteToInt());
            mydata = mydata.CaptureByteArray(4);

            Number.Add(mydata.SubByteArray(4).ByteToInt());
            mydata = mydata.CaptureByteArray(4);
        }
    }
    /// <summary>
    /// 解析登入時派發獎勵額外獎勵
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingLogin_ExtraData(ref byte[] mydata)
    {
        ExtraAward = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        ExtraNumber = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);
    }

    #endregion
}

/// <summary>
/// 登入每日獎勵資料
/// </summary>
[System.Serializable]
public struct LocalLoginAwardData
{
    /// <summary>
    /// 獎勵種類
    /// </summary>
    public int kind;
    /// <summary>
    /// 獎勵物件編號
    /// </summary>
    public int Award;
    /// <summary>
    /// 獎勵物件數量
    /// </summary>
    public int Number;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize所傳來的資料（登入每日獎勵資料）
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingLocalLoginAwardDataData(ref byte[] mydata)
    {
        kind = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        Award = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        Number = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);
    }
    #endregion
}

/// <summary>
/// 新玩家的獎勵資料
/// </summary>
[System.Serializable]
public struct NewPlayerGift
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
    /// 解析Rize所傳來的資料（新玩家獎勵資料）
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingNewPlayerGiftData(ref byte[] mydata)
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

/// <summary>
/// 登入平台數據
/// </summary>
[System.Serializable]
public struct GetLogin_Platform
{
    /// <summary>
    /// 當前版本
    /// </summary>
    public string version;
    /// <summary>
    /// 平台名
    /// </summary>
    public string login_platform;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize傳來的登入資訊
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingGeLogin_PlatformData(ref byte[] mydata)
    {
        int length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        version = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        login_platform = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);
    }

    #endregion
}

/// <summary>
/// 活動資訊數據
/// </summary>
[System.Serializable]
public struct ActionInfoData
{
    /// <summary>
    /// 活動編號
    /// </summary>
    public int Id;
    /// <summary>
    /// 活動資訊
    /// </summary>
    public string Message;
    /// <summary>
    /// 活動資訊
    /// </summary>
    public string Message_en;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize傳來的活動資訊
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingActionInfoData(ref byte[] mydata)
    {
        Id = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        int length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        Message = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        Message_en = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);
    }

    #endregion
}

/// <summary>
/// 活動數據
/// </summary>
[System.Serializable]
public struct ActionData
{
    /// <summary>
    /// 活動編號
    /// </summary>
    public int ActId;
    /// <summary>
    /// 活動名稱
    /// </summary>
    public string Name;
    /// <summary>
    /// 活動類型
    /// </summary>
    public int Type;
    /// <summary>
    /// 活動權值
    /// </summary>
    public int Poewer;
    /// <summary>
    /// 活動主題
    /// </summary>
    public int ActionField;
    /// <summary>
    /// 活動處理編號
    /// </summary>
    public int ActionNo;
    /// <summary>
    /// 給予等級需求
    /// </summary>
    public int LevelNo;
    /// <summary>
    /// 給予排行需求
    /// </summary>
    public int Rank;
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
    public int AwardNumber;
    /// <summary>
    /// 活動標題編號
    /// </summary>
    public int titleId;
    /// <summary>
    /// 活動標題
    /// </summary>
    public string Title;
    /// <summary>
    /// 活動說明編號
    /// </summary>
    public int infoId;
	/// <summary>
	/// 活動說明
	/// </summary>
	public string Info;
    /// <summary>
    ///活動日期編號
    /// </summary>
    public int dateId;
    /// <summary>
    /// 活動日期
    /// </summary>
    public string Date;
    /// <summary>
    /// 限制次數
    /// </summary>
    public int limitNo;
    /// <summary>
    /// 活動時間（開始年）
    /// </summary>
    public int St_YDate;
    /// <summary>
    /// 活動時間（開始月）
    /// </summary>
    public int St_MDate;
    /// <summary>
    /// 活動時間（開始日）
    /// </summary>
    public int St_DDate;
    /// <summary>
    /// 活動時間（開始時）
    /// </summary>
    public int St_hDate;
    /// <summary>
    /// 活動時間（開始分）
    /// </summary>
    public int St_mDate;
    /// <summary>
    /// 活動時間（結束年）
    /// </summary>
    public int Ed_YDate;
    /// <summary>
    /// 活動時間（結束月）
    /// </summary>
    public int Ed_MDate;
    /// <summary>
    /// 活動時間（結束日）
    /// </summary>
    public int Ed_DDate;
    /// <summary>
    /// 活動時間（結束時）
    /// </summary>
    public int Ed_hDate;
    /// <summary>
    /// 活動時間（結束分）
    /// </summary>
    public int Ed_mDate;
    /// <summary>
    /// 活動星期
    /// </summary>
    public string Week;
    /// <summary>
    /// 已完成次數
    /// </summary>
    public int Carry;
    /// <summary>
    /// 已達成次數
    /// </summary>
    public int Receive;
    /// <summary>
    /// 活動進度
    /// </summary>
    public int ActionNumber;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize傳來的活動資訊
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingActionData(ref byte[] mydata)
    {
        ActId = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        int length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        Name = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        Type = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        Poewer = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        ActionField = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        ActionNo = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        LevelNo = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        Rank = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        kind = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        AwardId = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        AwardNumber = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        titleId = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        infoId = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        dateId = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        limitNo = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        St_YDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        St_MDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        St_DDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        St_hDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        St_mDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        Ed_YDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        Ed_MDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        Ed_DDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        Ed_hDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        Ed_mDate = mydata.SubByteArray(1).ByteToInt();
        mydata = mydata.CaptureByteArray(1);

        short weekBits = mydata.SubByteArray(1).ByteToShort();
        mydata = mydata.CaptureByteArray(1);
        Week = System.Convert.ToString(weekBits, 2);
        char[] wc = Week.ToCharArray();
        System.Array.Reverse(wc);
        Week = string.Empty;
        foreach (var w in wc)
        {
            Week += w.ToString();
        }
        Week = Week.PadRight(8, '0');

        Carry = 1;
        Receive = 1;
        ActionNumber = 1;        
    }

    #endregion
}

/// <summary>
/// 第二篩選器的成就/達成限制資料
/// </summary>
[System.Serializable]
public struct SecondPumpRoleData
{
    /// <summary>
    /// 成就/達成限制編號
    /// </summary>
    public int Id;
    /// <summary>
    /// 成就/達成限制值
    /// </summary>
    public int Value;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize資料
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingSecondPumpRoleData(ref byte[] mydata)
    {
        Id = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        Value = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);
    }

    #endregion
}

/// <summary>
/// 第一次請求的第二篩選器的成就/達成限制資料
/// </summary>
[System.Serializable]
public struct SecondPumpRoleData_One
{
    /// <summary>
    /// 成就/達成限制編號
    /// </summary>
    public int Id;
    /// <summary>
    /// 成就/達成限制值
    /// </summary>
    public int Value;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize資料
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingSecondPumpRoleData_One(ref byte[] mydata)
    {
        Id = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        Value = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);
    }

    #endregion
}

/// <summary>
/// 第一篩選器的成就/達成限制資料
/// </summary>
[System.Serializable]
public struct FirstPumpRoleData
{
    /// <summary>
    /// 成就/達成限制編號
    /// </summary>
    public int Id;
    /// <summary>
    /// 成就/達成限制值
    /// </summary>
    public int Value;
    #region Unity-3D接口
    /// <summary>
    /// 解析Rize資料
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingFirstPumpRoleData(ref byte[] mydata)
    {
        Id = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        Value = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);
    }

    #endregion
}

/// <summary>
/// 第一次請求的第一篩選器資料
/// </summary>
[System.Serializable]
public struct FirstPumpRoleData_One
{
    /// <summary>
    /// 成就/達成限制編號
    /// </summary>
    public int Id;
    /// <summary>
    /// 成就/達成限制值
    /// </summary>
    public int Value;
    #region Unity-3D接口
    /// <summary>
    /// 解析Rize資料
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingFirstPumpRoleData_One(ref byte[] mydata)
    {
        Id = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        Value = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);
    }

    #endregion
}

/// <summary>
/// 成就資料
/// </summary>
[System.Serializable]
public struct AchievementsData
{
    /// <summary>
    /// 成就/稱號編號
    /// </summary>
    public int ActId;
    /// <summary>
    /// 成就/稱號名稱
    /// </summary>
    public string Title;
    /// <summary>
    /// 成就/稱號說明
    /// </summary>
    public string Des;
    /// <summary>
    /// 成就類別
    /// </summary>
    public int Type;
    /// <summary>
    /// 成就限制數值
    /// </summary>
    public int limitNo01;
    /// <summary>
    /// 成就限制數量數值
    /// </summary>
    public int limitNo02;
    /// <summary>
    /// 獎勵種類
    /// </summary>
    public int kind;
    /// <summary>
    /// 獎勵道具編號
    /// </summary>
    public int AwardId;
    /// <summary>
    /// 獎勵道具數量數值
    /// </summary>
    public int AwardNumber;
    /// <summary>
    /// 成就/稱號名稱 - 英文
    /// </summary>
    public string Title_en;
    /// <summary>
    /// 成就/稱號說明 - 英文
    /// </summary>
    public string Des_en;
    /// <summary>
    /// 成就完成標籤，使用於本程式
    /// </summary>
    public int Carry;
    /// <summary>
    /// 稱號待領取標籤，使用於本程式
    /// </summary>
    public int Receive;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize資料
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingAchievementsData(ref byte[] mydata)
    {
        ActId = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        int length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);
        Title = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);
        Des = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        Type = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        limitNo01 = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        limitNo02 = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        kind = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        AwardId = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        AwardNumber = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        Title_en = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);

        length = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);
        Des_en = mydata.SubByteArray(length).ByteToString();
        mydata = mydata.CaptureByteArray(length);


        Carry = 0;
        Receive = 0;
    }

    #endregion
}

#region 補償
/// <summary>
/// 補償資料
/// </summary>
[System.Serializable]
public struct CompensatoryData
{
    /// <summary>
    /// 類別 0:通用 1:付費 2.充值 3.免費
    /// </summary>
    public int type;
    /// <summary>
    /// 註冊當日
    /// </summary>
    public int stDate;
    /// <summary>
    /// 活動數日數
    /// </summary>
    public int day;
    /// <summary>
    /// 獎勵類別
    /// </summary>
    public int awardType;
    /// <summary>
    /// 獎勵物件編號
    /// </summary>
    public int award;
    /// <summary>
    /// 數量
    /// </summary>
    public int number;
    /// <summary>
    /// 平台編號
    /// </summary>
    public int platfrom;
    /// <summary>
    /// 信件編號
    /// </summary>
    public int messageId01;
    /// <summary>
    /// 信件編號02
    /// </summary>
    public int messageId02;
    /// <summary>
    /// 排序值
    /// </summary>
    public int no;

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize資料
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingCompensatoryData(ref byte[] mydata)
    {
        type = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        stDate = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        day = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        awardType = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        award = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        number = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);

        platfrom = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        messageId01 = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        messageId02 = mydata.SubByteArray(2).ByteToInt();
        mydata = mydata.CaptureByteArray(2);

        no = mydata.SubByteArray(4).ByteToInt();
        mydata = mydata.CaptureByteArray(4);
    }
    #endregion
}
/// <summary>
/// 補償連續登入次數獎勵
/// </summary>
[System.Serializable]
public class LoginContinuousAwardData
{
    /// <summary>
    /// 獎勵類別
    /// </summary>
    public List<int> awardType = new List<int>();
    /// <summary>
    /// 獎勵物件
    /// </summary>
    public List<int> award = new List<int>();
    /// <summary>
    /// 獎勵數量
    /// </summary>
    public List<int> number = new List<int>();

    #region Unity-3D接口
    /// <summary>
    /// 解析Rize資料
    /// </summary>
    /// <param name="mydata"></param>
    public void ParsingLoginContinuousAwardData(ref byte[] mydata, int length)
    {
        for (int i = 0; i < length; ++i)
        {
            awardType.Add(mydata.SubByteArray(4).ByteToInt());
            mydata = mydata.CaptureByteArray(4);

            award.Add(mydata.SubByteArray(4).ByteToInt());
            mydata = mydata.CaptureByteArray(4);

            number.Add(mydata.SubByteArray(4).ByteToInt());
            mydata = mydata.CaptureByteArray(4);
        }
    }
    #endregion
}
#endregion

#region 每日任務補充訊息
/// <summary>
/// 玩家本身的每日任務數據
/// </summary>
[System.Serializable]
public class EveryDayTaskData
{
    /// <summary>
    /// Id
    /// </summary>
    public int id;
    /// <summary>
    /// No
    /// </summary>
    public string taskNo;
    /// <summary>
    /// 種類
    /// </summary>
    public string type;
    /// <summary>
    /// 最大處理數
    /// </summary>
    public int max;
    /// <summary>
    /// 處理數
    /// </summary>
    public int number;
    /// <summary>
    /// 獎勵積分
    /// </summary>
    public int score;
    /// <summary>
    /// 狀態
    /// </summary>
    public string state;
    /// <summary>
    /// 日期
    /// </summary>
    public string date;

    public EveryDayTaskData()
    {

    }
}

/// <summary>
/// 玩家本身的連續任務數據
/// </summary>
[System.Serializable]
public class ContinuousAwardData
{
    /// <summary>
    /// 天數
    /// </summary>
    public int day;
    /// <summary>
    /// 時間
    /// </summary>
    public string time;
    /// <summary>
    /// 區間獎勵積分
    /// </summary>
    public byte[] score;
    /// <summary>
    /// 區間獎勵積分（本地存取用）
    /// </summary>
    public List<int> localScore;
    /// <summary>
    /// 狀態
    /// </summary>
    public string complete;

    public ContinuousAwardData()
    {
        score = new byte[5];
        localScore = new List<int>();
    }
}
#endregion

#region 補充行動-回血道具
/// <summary>
/// 兵力數據
/// </summary>
[System.Serializable]
public class GetRole
{
    /// <summary>
    /// 兵種編號
    /// </summary>
    public string clientNo;
    /// <summary>
    /// 兵種等級
    /// </summary>
    public int level;
    /// <summary>
    /// 兵種價錢
    /// </summary>
    public int rolePrice;

    public GetRole()
    {
    }
}

/// <summary>
/// 寶箱數據
/// </summary>
[System.Serializable]
public class GetBox
{
    /// <summary>
    /// 種類
    /// </summary>
    public string type;
    /// <summary>
    /// 寶箱等級
    /// </summary>
    public int level;
    /// <summary>
    /// 持有數量
    /// </summary>
    public int totalNumber;
    /// <summary>
    /// 拆封數量
    /// </summary>
    public int count;

    public GetBox()
    {
        type = "0";
        level = 0;
        totalNumber = 0;
        count = 0;
    }
}
#endregion

#region 獎勵資料
/// <summary>
/// 開箱封包獎勵資料
/// </summary>
[System.Serializable]
public class GetBoxAward
{
	/// <summary>
	/// 獎勵類別
	/// </summary>
	public int awardType;
	/// <summary>
	/// 獎勵道具編號
	/// </summary>
	public int award;
	/// <summary>
	/// 獎勵道具數量
	/// </summary>
	public int awardNumber;

    public GetBoxAward()
    {
    }
}
#endregion

#region 信件訊息資料
/// <summary>
/// 信件封包獎勵資料
/// </summary>
[System.Serializable]
public class GetMailAward
{
    /// <summary>
    /// 在網頁上顯示的編號
    /// </summary>
    public List<int> idx;
    /// <summary>
    /// 信件流水號
    /// </summary>
    public List<int> sn;
    /// <summary>
    /// 獎勵類別
    /// </summary>
    public List<int> kind;
    /// <summary>
    /// 獎勵道具編號
    /// </summary>
    public List<int> award;
    /// <summary>
    /// 獎勵道具數量
    /// </summary>
    public List<int> awardNumber;
    public List<string> message;

    public GetMailAward()
    {
        idx = new List<int>();
        sn = new List<int>();
        kind = new List<int>();
        award = new List<int>();
        awardNumber = new List<int>();
        message = new List<string>();
    }
}

/// <summary>
/// 信件訊息UserId
/// </summary>
[System.Serializable]
public class GetFriendId
{
    /// <summary>
    /// 在網頁上顯示的編號
    /// </summary>
    public List<int> idx;
    /// <summary>
    /// 信件流水號
    /// </summary>
    public List<int> sn;
    /// <summary>
    /// 玩家名稱
    /// </summary>
    public List<uint> userId;
    /// <summary>
    /// 信件編號
    /// </summary>
    public List<uint> messageId;
    /// <summary>
    /// 發送日期(yymmddhhmm)
    /// </summary>
    public List<string> sendDate;
    /// <summary>
    /// 來源關卡編號(0:native 1:歷史1-1)
    /// </summary>
    public List<int> mapNo;

    public GetFriendId()
    {
        idx = new List<int>();
        sn = new List<int>();
        userId = new List<uint>();
        messageId = new List<uint>();
        sendDate = new List<string>();
        mapNo = new List<int>();
    }
}
#endregion

#region 成就/稱號資料
/// <summary>
/// 領取成就/稱號獎勵資料
/// </summary>
[System.Serializable]
public class ShowAchievementsData
{
    /// <summary>
    /// 成就/稱號編號
    /// </summary>
    public List<int> ActId;
    /// <summary>
    /// 成就/稱號名稱
    /// </summary>
    public List<string> Name;
    /// <summary>
    /// 成就/稱號說明
    /// </summary>
    public List<string> Explain;
    /// <summary>
    /// 獎勵道具編號
    /// </summary>
    public List<int> RewardID;
    /// <summary>
    /// 獎勵道具數量數值
    /// </summary>
    public List<int> RewardNub;
    /// <summary>
    /// 成就/稱號名稱
    /// </summary>
    public List<string> TitleName;
    /// <summary>
    /// 成就/稱號編號
    /// </summary>
    public List<int> TitleNub;
    /// <summary>
    /// 屬性上限數值
    /// </summary>
    public List<int> TitleLimit;
    /// <summary>
    /// 獎勵道具累積數量數值
    /// </summary>
    public List<int> AwardNumber;
    /// <summary>
    /// 完成數量
    /// </summary>
    public List<int> CarryOut ;
    /// <summary>
    /// 尚未領取數量
    /// </summary>
    public List<int> ReceiveOut;

    public ShowAchievementsData()
    {
        ActId = new List<int>();
        Name = new List<string>();
        Explain = new List<string>();
        RewardID = new List<int>();
        RewardNub = new List<int>();
        TitleName = new List<string>();
        TitleNub = new List<int>();
        TitleLimit = new List<int>();
        AwardNumber = new List<int>();
        CarryOut = new List<int>();
        ReceiveOut = new List<int>();
    }
}
#endregion

#region 拼布遊戲玩家數據
/// <summary>
/// 拼布遊戲-登入成功時, 請求或發送訊息必須使用的資訊
/// </summary>
[System.Serializable]
public class MyQQLoginData
{
    public string nickName;
    public string accessToken;
    public string openId;
    public string sex;
    public string picAdder;
    public string pf;
    public string pfKey;
    public string payToken;
    public string ip;
    public string amt;
    /// <summary>
    /// 拼布遊戲-輔助APP登入成功時, 請求或發送訊息必須使用的資訊
    /// </summary>
    public MyQQLoginData()
    {

    }

}
#endregion

#region 拼布遊戲-與好友相關
/// <summary>
/// 拼布遊戲-QQ好友資料
/// </summary>
public class FriendQQData
{
    public string nickName;
    public string openID;
    public string picAdder;

    public FriendQQData()
    {

    }
}
#endregion
