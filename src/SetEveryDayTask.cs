/*
 * Copies the current daily task and the consecutive-day reward data into PlayMaker array and
 * hash-table proxies for display. Update polls static flags once per frame and runs the matching
 * refresh. ValueSetting.mSetEveryDayDataFlag triggers the full fill in SetData. The
 * TALRIVIAProtocol update flags are acted on only after that first fill has set mTaskFlag. The
 * consecutive-day reward is found by summing the per-day scores and matching the total to a score
 * band in ReadData.taskawardarray, then to an item in ReadData.itemarray.
 */
using UnityEngine;
using LitJson;
public class SetEveryDayTask : MonoBehaviour 
{

    /// <summary>
    /// Holds a single entry, the task number, rebuilt by SetData and UpdateTask; mF_Limit and
    /// mF_Number likewise hold only max and number.
    /// </summary>
    public PlayMakerArrayListProxy  mF_Bag;
    public PlayMakerArrayListProxy  mF_Limit;
    public PlayMakerArrayListProxy  mF_Number;
    public PlayMakerHashTableProxy  mID_Value;
	public PlayMakerHashTableProxy  mRowRewardNumber;
	/// <summary>
	/// Stays false until SetData runs, so task and consecutive-day update flags raised before then
	/// are left pending and are cleared by SetData.
	/// </summary>
	public static bool mTaskFlag;
    /// <summary>
    /// When Update sees this true it clears it and runs SetContinousAward; SetData resets it to
    /// false.
    /// </summary>
    public static bool mContinousAward;
    public static bool mSetContinous;
    

    // Use this for initialization
    void Start () {

    }
//----------------------------------初始化每日任務數據
    void SetData()
    {
		Debuger.Log("-------------------------------SetEveryDayTask");
		Debuger.Log("taskNo = "+ValueSetting.EVERY_DAY_TASK_DATA.taskNo);
        Debuger.Log("max = "+ValueSetting.EVERY_DAY_TASK_DATA.max);
        Debuger.Log("number = "+ValueSetting.EVERY_DAY_TASK_DATA.number);
        Debuger.Log("day = "+FunMacro.task.ContinuousDay);
        Debuger.Log("day = "+ValueSetting.CONTINOUS_AWARD_DATA.day);
		mF_Bag.arrayList.Clear();
		mF_Bag.arrayList.Add(ValueSetting.EVERY_DAY_TASK_DATA.taskNo);
        mF_Limit.arrayList.Clear();
		mF_Limit.arrayList.Add(ValueSetting.EVERY_DAY_TASK_DATA.max);
        mF_Number.arrayList.Clear();
		mF_Number.arrayList.Add(ValueSetting.EVERY_DAY_TASK_DATA.number);
		mID_Value.hashTable["FortuneNumber"] = ValueSetting.EVERY_DAY_TASK_DATA.score;
        Debuger.Log("number = " + ValueSetting.EVERY_DAY_TASK_DATA.number);

        // RowRewardDay shows one day less unless the day's task state is 1. For example, day 3
        // with state 0 stores 2, and with state 1 stores 3.
        if (FunMacro.task.dayTaskState != 1)
        {
            mID_Value.hashTable["RowRewardDay"] = ValueSetting.CONTINOUS_AWARD_DATA.day-1;
        }
        else
        {
            mID_Value.hashTable["RowRewardDay"] = ValueSetting.CONTINOUS_AWARD_DATA.day;
        }
		// Writes keys Day1, Day2, and so on, one per localScore entry; keys beyond the current
		// count from an earlier, longer list are not removed.
		for (int i = 0; i < ValueSetting.CONTINOUS_AWARD_DATA.localScore.Count; i++) {
			mRowRewardNumber.hashTable["Day"+(i + 1)] = ValueSetting.CONTINOUS_AWARD_DATA.localScore[i];
		}
        // Any update queued before this fill is dropped, since the values just copied already
        // reflect the latest data.
        TALRIVIAProtocol.UPDATE_TASK_FLAG = false;
        TALRIVIAProtocol.UPDATE_CONTINOUS_FLAG = false;
		// From now on Update applies UPDATE_TASK_FLAG and UPDATE_CONTINOUS_FLAG.
		mTaskFlag = true;
        mContinousAward = false;
        mSetContinous = true;
    }



    void Update()
    {
        if (mTaskFlag)
        {
            // Each flag is cleared before its handler runs, so each raised flag produces exactly
            // one refresh.
            if (TALRIVIAProtocol.UPDATE_TASK_FLAG)
            {
                TALRIVIAProtocol.UPDATE_TASK_FLAG = false;
                UpdateTask();
            }
            if (TALRIVIAProtocol.UPDATE_CONTINOUS_FLAG)
            {
                TALRIVIAProtocol.UPDATE_CONTINOUS_FLAG = false;
                UpdateContinous();
            }
        }

        // Both flags must be set, and both are cleared together.
        if (TALRIVIAProtocol.UPDATE_TASK_COMP_FLAG && TALRIVIAProtocol.TASK_NOT_SEND)
        {
            TALRIVIAProtocol.UPDATE_TASK_COMP_FLAG = false;
            TALRIVIAProtocol.TASK_NOT_SEND = false;
            UpdateTaskCOMPData();
        }

        if (mContinousAward)
        {
           
            mContinousAward = false;
            SetContinousAward();
        }
        // The full fill runs last in the frame, so on the frame it runs, the earlier mTaskFlag
        // block still sees the state from before the fill.
        if (ValueSetting.mSetEveryDayDataFlag)
        {
            ValueSetting.mSetEveryDayDataFlag = false;
            SetData();
        }
        
    }

    /// <summary>
    /// Repeats the task half of SetData, refreshing the three single-entry lists and FortuneNumber,
    /// without touching any consecutive-day values.
    /// </summary>
    void UpdateTask()
    {
        Debuger.Log("UpdateTask");
        Debuger.Log("taskNo = " + ValueSetting.EVERY_DAY_TASK_DATA.taskNo);
        Debuger.Log("max = " + ValueSetting.EVERY_DAY_TASK_DATA.max);
        Debuger.Log("number = " + ValueSetting.EVERY_DAY_TASK_DATA.number);
        mF_Bag.arrayList.Clear();
        mF_Bag.arrayList.Add(ValueSetting.EVERY_DAY_TASK_DATA.taskNo);
        mF_Limit.arrayList.Clear();
        mF_Limit.arrayList.Add(ValueSetting.EVERY_DAY_TASK_DATA.max);
        mF_Number.arrayList.Clear();
        mF_Number.arrayList.Add(ValueSetting.EVERY_DAY_TASK_DATA.number);
        Debuger.Log("number = " + ValueSetting.EVERY_DAY_TASK_DATA.number);
        mID_Value.hashTable["FortuneNumber"] = ValueSetting.EVERY_DAY_TASK_DATA.score;
    }

    /// <summary>
    /// Refreshes RowRewardDay and the DayN rows the same way SetData does, then picks the current
    /// reward for the summed score.
    /// </summary>
    void UpdateContinous()
    {
        Debuger.Log("*********************************UpdateContinous");
        Debuger.Log("day = " + ValueSetting.CONTINOUS_AWARD_DATA.day);
        if (FunMacro.task.dayTaskState != 1)
        {
            mID_Value.hashTable["RowRewardDay"] = ValueSetting.CONTINOUS_AWARD_DATA.day - 1;
        }
        else
        {
            mID_Value.hashTable["RowRewardDay"] = ValueSetting.CONTINOUS_AWARD_DATA.day;
        }
        int RewardNumberAll = 0;
        for (int i = 0; i < ValueSetting.CONTINOUS_AWARD_DATA.localScore.Count; i++)
        {
            // The total is the plain sum of localScore. For example, [10, 20, 5] gives 35.
            RewardNumberAll += ValueSetting.CONTINOUS_AWARD_DATA.localScore[i];
            mRowRewardNumber.hashTable["Day" + (i + 1)] = ValueSetting.CONTINOUS_AWARD_DATA.localScore[i];
        }
        mID_Value.hashTable["RewardNumberAll"] = RewardNumberAll;
        for (int i = 0; i < ReadData.taskawardarray.Length; i++)
        {
            // Bands are inclusive on both ends, so 35 matches a band of 30 to 35. If no band
            // matches, NowRewardID and NowRewardNub keep their previous values.
            if (ReadData.taskawardarray[i].MinScore <= RewardNumberAll && RewardNumberAll <= ReadData.taskawardarray[i].MaxScore)
            {
                for (int j = 0; j < ReadData.itemarray.Length; j++)
                {
                    if (ReadData.taskawardarray[i].Award == ReadData.itemarray[j].ItemId)
                    {
                        mID_Value.hashTable["NowRewardID"] = ReadData.itemarray[j].ClientNo;
                        mID_Value.hashTable["NowRewardNub"] = ReadData.taskawardarray[i].Number;
                        // Setting the counter to the length ends the loop, so only the first item
                        // whose ItemId matches is used.
                        j = ReadData.itemarray.Length;
                    }
                }
                // Stops at the first matching band, so if bands overlap, the earlier row wins.
                i = ReadData.taskawardarray.Length;
            }
        }
    }
    /// <summary>
    /// Zeroes the three stored task preferences, then refreshes the proxy whose referenceName is
    /// "F_Number" with the current number.
    /// </summary>
    void UpdateTaskCOMPData()
    {
        Debuger.Log("UpdateTaskCOMPData");

        PlayerPrefs.SetInt("TASK_NO", 0);
        PlayerPrefs.SetInt("TASK_ID",0);
        PlayerPrefs.SetInt("TASK_VALUE", 0);

        PlayMakerArrayListProxy[] arr = gameObject.GetComponents<PlayMakerArrayListProxy>();
        foreach (PlayMakerArrayListProxy arrch in arr)
        {
            Debuger.Log(arrch.referenceName);
            // Looks the proxy up by name on this GameObject rather than through mF_Number; only
            // the first match is refreshed.
            if (arrch.referenceName == "F_Number")
            {
                Debuger.Log(ValueSetting.EVERY_DAY_TASK_DATA.number);
                arrch.arrayList.Clear();
                arrch.arrayList.Add(ValueSetting.EVERY_DAY_TASK_DATA.number);
                break;
            }
        }
    }

    /// <summary>
    /// Computes the current reward like UpdateContinous, without refreshing RowRewardDay or the
    /// DayN rows, and also sets the next reward.
    /// </summary>
    void SetContinousAward()
    {
        Debuger.Log("*********************SetContinousAward");
        int RewardNumberAll = 0;
        for (int j = 0; j < ValueSetting.CONTINOUS_AWARD_DATA.localScore.Count; j++)
        {
            RewardNumberAll += ValueSetting.CONTINOUS_AWARD_DATA.localScore[j];
        }
        mID_Value.hashTable["RewardNumberAll"] = RewardNumberAll;
        for (int i = 0; i < ReadData.taskawardarray.Length; i++)
        {
            if (ReadData.taskawardarray[i].MinScore <= RewardNumberAll && RewardNumberAll <= ReadData.taskawardarray[i].MaxScore)
            {
                for (int j = 0; j < ReadData.itemarray.Length; j++)
                {
                    if (ReadData.taskawardarray[i].Award == ReadData.itemarray[j].ItemId)
                    {
                        mID_Value.hashTable["NowRewardID"] = ReadData.itemarray[j].ClientNo;
                        mID_Value.hashTable["NowRewardNub"] = ReadData.taskawardarray[i].Number;
                        j = ReadData.itemarray.Length;
                    }
                }
                i = ReadData.taskawardarray.Length;
            }
        }
        if (FunMacro.task.dayTaskState != 1)
        {
            for (int i = 0; i < ReadData.taskawardarray.Length; i++)
            {
                // Looks ahead by adding today's task score to the total. For example, a total of
                // 35 plus a dayTaskScore of 10 is matched against the bands as 45.
                if (ReadData.taskawardarray[i].MinScore <= RewardNumberAll+FunMacro.task.dayTaskScore && RewardNumberAll + FunMacro.task.dayTaskScore <= ReadData.taskawardarray[i].MaxScore)
                {
                    for (int j = 0; j < ReadData.itemarray.Length; j++)
                    {
                        if (ReadData.taskawardarray[i].Award == ReadData.itemarray[j].ItemId)
                        {
                            mID_Value.hashTable["NextRewardID"] = ReadData.itemarray[j].ClientNo;
                            mID_Value.hashTable["NextRewardNub"] = ReadData.taskawardarray[i].Number;
                            j = ReadData.itemarray.Length;
                        }
                    }
                    i = ReadData.taskawardarray.Length;
                }
            }
        }
        else
        {
            // With state 1, the next reward simply mirrors whatever NowRewardID and NowRewardNub
            // now hold, including values left over when no band matched.
            mID_Value.hashTable["NextRewardID"] = mID_Value.hashTable["NowRewardID"];
            mID_Value.hashTable["NextRewardNub"] = mID_Value.hashTable["NowRewardNub"];
        }
    }

}
