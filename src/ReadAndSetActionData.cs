/*
 * Loads the localized activity texts, attaches them to each activity, and fills the G_BAG
 * array-list proxies with activities whose time window includes the current date. OnEnter runs
 * ReadActionInfoData, then SetActionInfo, then SetData, and each step uses what the previous one
 * stored in ReadData. Any exception ends the chain with nothing reported, and "Yes" fires in every
 * case.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// 读取活动信息并存入LIST
/// 讀進來的資料string轉數字,並另外存,文字不beginValue,已另開他用
/// </summary>
/// 
[ActionCategory("Active")]
[Tooltip("設定活動資料")]
public class ReadAndSetActionData : FsmStateAction
{

    long st_date;
    string st_Ydate;
    string st_Mdate;
    string st_Ddate;
    string st_hdate;
    string st_mdate;

    long ed_date;
    string ed_Ydate;
    string ed_Mdate;
    string ed_Ddate;
    string ed_hdate;
    string ed_mdate;

    public ReadAndSetActionData()
    {
    }

    public override void OnEnter()
    {
        try
        {
            // Both helpers return true whenever they finish, so SetData is skipped only when one
            // of them throws.
            if (ReadActionInfoData() && SetActionInfo())
            {
                SetData();
            }
        }
        catch (System.Exception)
        {

        }
        finally
        {
            base.Fsm.Event("Yes");
        }
    }

    /// <summary>
    /// 读取活动文本
    /// </summary>
    ///

    private bool ReadActionInfoData()
    {
        Debuger.Log("ReadActionInfoData");
        bool flag = false;

        TextAsset ta;

        // Without a network, or when LOCAL_GAME_FLAG is set, the text comes from the Resources
        // file; otherwise it comes from BUNDLE_BYTE's asset bundle.
        if (!FunctionExtension.CheckNet() || ValueSetting.LOCAL_GAME_FLAG)
        {
            ta = Resources.Load("file/byte/ActionsInfo") as TextAsset;
        }
        else
        {
            ta = ValueSetting.BUNDLE_BYTE.assetBundle.Load(ValueSetting.ACTION_INFO_FILE_NAME) as TextAsset;
        }

        // If the load yields no TextAsset, ta is null and this line throws, which OnEnter catches.
        byte[] buffer = ta.bytes;

        Debuger.Log(buffer.Length);


        // The leading four bytes give the record count and are then cut off. Each record is parsed
        // with the buffer passed by ref, so a parse can advance it for the next record.
        ReadData.actiondinfoataarray = new ActionInfoData[FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(buffer, 4))];
        buffer = FunctionExtension.CaptureByteArray(buffer, 4);
        Debuger.Log(buffer.Length);
        for (int i = 0; i < ReadData.actiondinfoataarray.Length; i++)
        {
            ReadData.actiondinfoataarray[i].ParsingActionInfoData(ref buffer);
        }
        // Reaching this point always returns true.
        flag = true;
        return flag;
    }

    /// <summary>
    /// read valuesetting.acvotiondataarray Id
    /// </summary>
    /// <returns></returns>
    ///

    private bool SetActionInfo()
    {
        // UI_Version "CH" selects Message; any other value selects Message_en.
        string uiVer = FsmVariables.GlobalVariables.FindFsmString("UI_Version").Value;
        for (int i = 0; i < ReadData.actiondataarray.Length; i++)
        {
            // Type 4 activities get no texts.
            if (ReadData.actiondataarray[i].Type != 4)
            {
                for (int j = 0; j < ReadData.actiondinfoataarray.Length; j++)
                {
                    if (uiVer == "CH")
                    {
                        if (ReadData.actiondinfoataarray[j].Id == ReadData.actiondataarray[i].titleId)
                        {
                            ReadData.actiondataarray[i].Title = ReadData.actiondinfoataarray[j].Message;
                        }
                        if (ReadData.actiondinfoataarray[j].Id == ReadData.actiondataarray[i].infoId)
                        {
                            ReadData.actiondataarray[i].Info = ReadData.actiondinfoataarray[j].Message;
                        }
                        if (ReadData.actiondinfoataarray[j].Id == ReadData.actiondataarray[i].dateId)
                        {
                            ReadData.actiondataarray[i].Date = ReadData.actiondinfoataarray[j].Message;
                        }
                        // Once title, info and date are all set, j jumps to the end to stop the
                        // scan early.
                        if (ReadData.actiondataarray[i].Title != null && ReadData.actiondataarray[i].Info != null && ReadData.actiondataarray[i].Date != null)
                        {
                            j = ReadData.actiondinfoataarray.Length;
                        }
                    }
                    else
                    {
                        if (ReadData.actiondinfoataarray[j].Id == ReadData.actiondataarray[i].titleId)
                        {
                            ReadData.actiondataarray[i].Title = ReadData.actiondinfoataarray[j].Message_en;
                        }
                        if (ReadData.actiondinfoataarray[j].Id == ReadData.actiondataarray[i].infoId)
                        {
                            ReadData.actiondataarray[i].Info = ReadData.actiondinfoataarray[j].Message_en;
                        }
                        if (ReadData.actiondinfoataarray[j].Id == ReadData.actiondataarray[i].dateId)
                        {
                            ReadData.actiondataarray[i].Date = ReadData.actiondinfoataarray[j].Message_en;
                        }
                        if (ReadData.actiondataarray[i].Title != null && ReadData.actiondataarray[i].Info != null && ReadData.actiondataarray[i].Date != null)
                        {
                            j = ReadData.actiondinfoataarray.Length;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// For every proxy and every non-type-4 activity, an activity inside its window adds the field
    /// named by referenceName. One outside its window only drops its ActId from
    /// actionReceiveFinish.
    /// </summary>
    private void SetData()
    {
        Debuger.Log("SetActionData");

        var proxies = ValueSetting.G_BAG.gameObject.GetComponents<PlayMakerArrayListProxy>();
        for (int i1 = 0; i1 < proxies.Length; i1++)
        {
            var refName = proxies[i1].referenceName;
            proxies[i1].arrayList.Clear();
            for (int i = 0; i < ReadData.actiondataarray.Length; i++)
            {
                if (ReadData.actiondataarray[i].Type != 4)
                {
                    // Stored years are added to 2000, and seconds are 0. An invalid field such as
                    // month 0 throws, which ends SetData through OnEnter's catch.
                    System.DateTime dateTimeSt = new System.DateTime(ReadData.actiondataarray[i].St_YDate + 2000,
                                                                    ReadData.actiondataarray[i].St_MDate,
                                                                    ReadData.actiondataarray[i].St_DDate,
                                                                    ReadData.actiondataarray[i].St_hDate,
                                                                    ReadData.actiondataarray[i].St_mDate,
                    0);

                    System.DateTime dateTimeEd = new System.DateTime(ReadData.actiondataarray[i].Ed_YDate + 2000,
                                                                    ReadData.actiondataarray[i].Ed_MDate,
                                                                    ReadData.actiondataarray[i].Ed_DDate,
                                                                    ReadData.actiondataarray[i].Ed_hDate,
                                                                    ReadData.actiondataarray[i].Ed_mDate,
                    0);

                    // ToFileTime counts 100-nanosecond ticks, so multiplying by 0.0000001 gives
                    // seconds, and all three values compare on the same scale.
                    long startDatetime = System.Convert.ToInt64(dateTimeSt.ToFileTime() * 0.0000001);
                    long endDatetime = System.Convert.ToInt64(dateTimeEd.ToFileTime() * 0.0000001);
                    long myDatetime = System.Convert.ToInt64(FunMacro.myDate.ToFileTime() * 0.0000001);
                    // Active from the start minute, inclusive, up to the end minute, exclusive.
                    if (myDatetime >= startDatetime && myDatetime < endDatetime)
                    {
                        switch (refName)
                        {
                            case "ActID":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].ActId);
                                break;
                            case "Type":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Type);
                                break;
                            case "CutAnimaNub":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Poewer);
                                break;
                            case "GoLevelNub":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].LevelNo);
                                break;
                            case "Rank":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Rank);
                                break;
                            case "RewardID":
                                // Adds the ClientNo of every item whose ItemId matches the award,
                                // without stopping at the first.
                                for (int j = 0; j < ReadData.itemarray.Length; j++)
                                {
                                    if (ReadData.actiondataarray[i].AwardId == ReadData.itemarray[j].ItemId)
                                    {
                                        proxies[i1].arrayList.Add(ReadData.itemarray[j].ClientNo);
                                    }
                                }
                                break;
                            case "RewardNub":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].AwardNumber);
                                break;
                            case "Name":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Title);
                                break;
                            case "Explain":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Info);
                                break;
                            case "TimeInfo":
                                // With limitNo 0, only the date is shown.
                                if (ReadData.actiondataarray[i].limitNo != 0)
                                {
                                    // The second digit of limitNo decides the split. E.g. 312
                                    // shows the date, the label, then "3", "之", "12"; 305 shows
                                    // "3", "之", "5", dropping the zero.
                                    int subRevolution = System.Convert.ToInt32(ReadData.actiondataarray[i].limitNo.ToString().Substring(1, 1));
                                    string limitText = ReadData.actiondataarray[i].limitNo.ToString();

                                    // The "CT" branch differs only in the character form of the
                                    // label.
                                    if (FsmVariables.GlobalVariables.GetFsmString("UI_Version").ToString() == "CT")
                                    {
                                        if (subRevolution != 0)
                                        {
                                            proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Date + "\n需完成关卡:" + limitText.Substring(0, 1) + "之" + limitText.Substring(1, limitText.Length - 1));
                                        }
                                        else
                                        {
                                            proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Date + "\n需完成关卡:" + limitText.Substring(0, 1) + "之" + limitText.Substring(2, 1));
                                        }
                                    }
                                    else if (subRevolution != 0)
                                    {
                                        proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Date + "\n需完成關卡:" + limitText.Substring(0, 1) + "之" + limitText.Substring(1, limitText.Length - 1));
                                    }
                                    else
                                    {
                                        proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Date + "\n需完成關卡:" + limitText.Substring(0, 1) + "之" + limitText.Substring(2, 1));
                                    }
                                }
                                else
                                {
                                    proxies[i1].arrayList.Add(ReadData.actiondataarray[i].Date);
                                }
                                break;
                            case "LimitLevelNub":
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].limitNo);
                                break;
                            case "PlayNub":
                                // ActionNumber is zeroed in the shared array when this activity
                                // matches a type-3 entry whose ActionField equals receiveMealsId,
                                // or when its ActId is in actionReceiveFinish. The zero stays for
                                // later reads.
                                if (FunMacro.action.receiveMealsId != 0)
                                {
                                    for (int j = 0; j < ReadData.actiondataarray.Length; j++)
                                    {
                                        if (ReadData.actiondataarray[j].Type == 3 && ReadData.actiondataarray[j].ActionField == FunMacro.action.receiveMealsId && ReadData.actiondataarray[j].ActId == ReadData.actiondataarray[i].ActId)
                                        {
                                            ReadData.actiondataarray[i].ActionNumber = 0;
                                            j = ReadData.actiondataarray.Length;
                                        }
                                    }
                                }
                                if (FunMacro.action.actionReceiveFinish.Count > 0)
                                {
                                    for (int j = 0; j < FunMacro.action.actionReceiveFinish.Count; j++)
                                    {
                                        if (FunMacro.action.actionReceiveFinish[j] == ReadData.actiondataarray[i].ActId)
                                        {
                                            ReadData.actiondataarray[i].ActionNumber = 0;
                                            j = FunMacro.action.actionReceiveFinish.Count;
                                        }
                                    }
                                }
                                proxies[i1].arrayList.Add(ReadData.actiondataarray[i].ActionNumber);
                                break;
                        }
                    }
                    else
                    {
                        // Outside the window, the first matching ActId is removed from
                        // actionReceiveFinish. This repeats on every proxy pass, so up to one
                        // entry per proxy is removed.
                        for (int j = 0; j < FunMacro.action.actionReceiveFinish.Count; j++)
                        {
                            if (ReadData.actiondataarray[i].ActId == FunMacro.action.actionReceiveFinish[j])
                            {
                                FunMacro.action.actionReceiveFinish.RemoveAt(j);
                                j = FunMacro.action.actionReceiveFinish.Count;
                            }
                        }
                    }
                }
            }
        }
    }
}
