/*
 * Works out which activities and achievements the player has reached, and fills the achievement
 * screen's lists. OnEnter first sets Carry and Receive on activities from the player's level code,
 * then calls SetData. SetData picks one unclaimed achievement per type and writes each field into
 * a fresh ValueSetting.SHOW_ACH_DATA, one list per K_Bag array-list proxy, matched by the proxy's
 * referenceName. Rows line up by index across those lists because every proxy pass picks the same
 * achievements. Finally every proxy is rebuilt from SHOW_ACH_DATA with reached rows first, and the
 * FSM leaves through "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;


/// <summary>
/// 讀進來的資料string轉數字,並另外存,文字不beginValue,已另開他用
/// 挑選有達到標準的成就,存於要show的list
/// </summary>
/// 
[ActionCategory("Active")]
[Tooltip("驗證活動類別為1跟2是否可領取及設定成就資料")]
public class CheckActionCarry : FsmStateAction
{
	/// <summary>
	/// Types already picked during the current proxy pass. An achievement whose Type is in here is
	/// skipped, so each type shows only its first unclaimed entry in array order.
	/// </summary>
	private System.Collections.Generic.List<int> listedTypes;

	public CheckActionCarry()
	{
	}

	/// <summary>
	/// 新增成就活動，(活動類別為1跟2)階級、道具進階等成就
	/// </summary>  
    public override void OnEnter()
	{
        // The activity flags are set before SetData runs. SetData fires "Yes" itself, and
        // FunMacro.SetStudy and the diamond check run only after that event.
        Debuger.Log("--------------------------" + "CheckActionCarry");

		ValueSetting.IS_UPDATETIME = true;
		listedTypes = new System.Collections.Generic.List<int>();

		for(int i = 0 ; i < ReadData.actiondataarray.Length; i++)
		{
			// Types 3 and 4 keep their flags. Every other activity is flagged by comparing the
			// numeric value of levelPro with its LevelNo.
			if(ReadData.actiondataarray[i].Type != 3 && ReadData.actiondataarray[i].Type != 4)
			{
                //  依使用者階級給予達成的成就
                if (System.Convert.ToInt32(FunMacro.user.levelPro) < ReadData.actiondataarray[i].LevelNo)
                {
                    // Below the required level, e.g. levelPro "305" (305) against LevelNo 310, so
                    // the activity is neither reached nor claimable.
                    ReadData.actiondataarray[i].Carry = 0;
                    ReadData.actiondataarray[i].Receive = 0;
                }
                else
                {
                    // Level equal to or above LevelNo, e.g. 310 against 310, sets both flags to 1.
                    ReadData.actiondataarray[i].Carry = 1;
                    ReadData.actiondataarray[i].Receive = 1;
                }
			}

        }
		SetData();

		FunMacro.SetStudy();

        // A negative diamond balance is replaced by 5 and saved at once. Zero or more is left
        // unchanged.
        if(FunMacro.user.diamond< 0)
		{
            FunMacro.user.diamond = 5;
			FunMacro.UpdateUserData();
		}
	}

    /// <summary>
    /// Runs in two phases. The first loop fills one SHOW_ACH_DATA list per proxy pass and updates
    /// each achievement's Carry and Receive. The second loop rebuilds every proxy from
    /// SHOW_ACH_DATA. The global UI_Version "CH" picks the Chinese texts, and any other value picks
    /// the English ones.
    /// </summary>
    private void SetData()
    {
        string uiVer = FsmVariables.GlobalVariables.FindFsmString("UI_Version").Value;
        // A new ShowAchievementsData replaces the old one on each run, so no list keeps rows from
        // an earlier run.
        ValueSetting.SHOW_ACH_DATA = new ShowAchievementsData();

        var proxies = ValueSetting.K_Bag.gameObject.GetComponents<PlayMakerArrayListProxy>();
        for (int i1 = 0; i1 < proxies.Length; i1++)
        {
            var refName = proxies[i1].referenceName;
            // The proxy is emptied here and again in the second phase. In this first pass, its
            // referenceName only chooses which SHOW_ACH_DATA list gets filled.
            proxies[i1].arrayList.Clear();
            // Reset for every proxy, so each pass repeats the same type filtering and picks the
            // same achievements, keeping the SHOW_ACH_DATA lists index-aligned.
            listedTypes = new System.Collections.Generic.List<int>();
            for (int j = 0; j < ReadData.achievementsarray.Length; j++)
            {
                #region 記錄在ReceiveFinish的ActID不添加進去,表示此ActId已領取,並且聽說同Type只顯示一個
                // A linear search. With an empty finish list, every achievement stays eligible
                // here.
                bool boolAdd = true;
                if (FunMacro.action.achievementsReceiveFinish.Count > 0)
                {
                    for (int i = 0; i < FunMacro.action.achievementsReceiveFinish.Count; i++)
                    {
                        if (FunMacro.action.achievementsReceiveFinish[i] == ReadData.achievementsarray[j].ActId)
                        {
                            boolAdd = false;
                            break;
                        }
                    }
                }
                #endregion
                if (boolAdd)
                {
                    // Drops later entries of an already picked type. E.g. with unclaimed type-2
                    // entries at indexes 4 and 6, only index 4 is listed; index 6 appears only
                    // once index 4's ActId is in the finish list.
                    if (listedTypes.Count > 0)
                    {
                        for (int i = 0; i < listedTypes.Count; i++)
                        {
                            if (listedTypes[i] == ReadData.achievementsarray[j].Type)
                            {
                                boolAdd = false;
                                break;
                            }
                        }
                    }
                    if (boolAdd)
                    {
                        // Type 8 is never recorded, so every unclaimed type-8 entry is listed, not
                        // just the first.
                        if (ReadData.achievementsarray[j].Type != 8)
                        {
                            listedTypes.Add(ReadData.achievementsarray[j].Type);
                        }

                        // Each proxy fills only the SHOW_ACH_DATA list named by its referenceName.
                        // A proxy whose name matches no case adds nothing.
                        switch (refName)
                        {
                            case "ActID":
                                ValueSetting.SHOW_ACH_DATA.ActId.Add(ReadData.achievementsarray[j].ActId);
                                break;
                            case "Name":

                                if (uiVer == "CH")
                                {
                                    ValueSetting.SHOW_ACH_DATA.Name.Add(ReadData.achievementsarray[j].Title);
                                }
                                else
                                {
                                    ValueSetting.SHOW_ACH_DATA.Name.Add(ReadData.achievementsarray[j].Title_en);
                                }
                                break;
                            case "Explain":

                                if (uiVer == "CH")
                                {
                                    ValueSetting.SHOW_ACH_DATA.Explain.Add(ReadData.achievementsarray[j].Des);
                                }
                                else
                                {
                                    ValueSetting.SHOW_ACH_DATA.Explain.Add(ReadData.achievementsarray[j].Des_en);
                                }
                                break;
                            case "RewardID":
                                // Maps the award's ItemId to the item's ClientNo, taking the first
                                // match in itemarray.
                                for (int k = 0; k < ReadData.itemarray.Length; k++)
                                {
                                    if (ReadData.achievementsarray[j].AwardId == ReadData.itemarray[k].ItemId)
                                    {
                                        ValueSetting.SHOW_ACH_DATA.RewardID.Add(ReadData.itemarray[k].ClientNo);
                                        break;
                                    }
                                }
                                break;
                            case "RewardNub":
                                ValueSetting.SHOW_ACH_DATA.RewardNub.Add(ReadData.achievementsarray[j].AwardNumber);
                                break;
                            case "TitleName":

                                if (uiVer == "CH")
                                {
                                    // TitleName takes the same Des or Des_en text as Explain.
                                    ValueSetting.SHOW_ACH_DATA.TitleName.Add(ReadData.achievementsarray[j].Des);
                                }
                                else
                                {
                                    ValueSetting.SHOW_ACH_DATA.TitleName.Add(ReadData.achievementsarray[j].Des_en);
                                }
                                break;
                            case "TitleNub":

                                // An achievement's Carry and Receive are set only in this TitleNub
                                // case. The CarryOut and ReceiveOut passes therefore read this
                                // run's result only when the TitleNub proxy comes before them in
                                // component order. Types with no case here add no TitleNub entry
                                // and keep their earlier flags.
                                switch (ReadData.achievementsarray[j].Type)
                                {

                                    case 1:
                                        // Type 1 is a level target. levelPro and limitNo01 are
                                        // level codes whose leading one or two digits and last two
                                        // digits are read separately.
                                        if (System.Convert.ToInt32(FunMacro.user.levelPro) >= ReadData.achievementsarray[j].limitNo01)
                                        {
                                            ReadData.achievementsarray[j].Carry = 1;
                                            ReadData.achievementsarray[j].Receive = 1;

                                            // Reached: shows the target's last two digits, taken
                                            // from index 1 of a three-digit code and from index 2
                                            // otherwise, e.g. 305 → "05" → 5 and 1205 → "05" → 5.
                                            if (ReadData.achievementsarray[j].limitNo01.ToString().Length == 3)
                                            {
                                                ValueSetting.SHOW_ACH_DATA.TitleNub.Add(System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01.ToString().Substring(1, 2)));
                                            }
                                            else
                                            {
                                                ValueSetting.SHOW_ACH_DATA.TitleNub.Add(System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01.ToString().Substring(2, 2)));
                                            }
                                        }
                                        else
                                        {
                                            ReadData.achievementsarray[j].Carry = 0;
                                            ReadData.achievementsarray[j].Receive = 0;

                                            // A current level code ending in "00" shows 0
                                            // progress.
                                            if (FunMacro.user.levelPro.Substring(FunMacro.user.levelPro.Length - 2, 2) != "00")
                                            {
                                                if (FunMacro.user.levelPro.Length == 3)
                                                {
                                                    #region 已使用公式
                                                    int levelProTemp = System.Convert.ToInt32(FunMacro.user.levelPro);
                                                    // Turns a level code into a running index: (leading
                                                    // part − 1) × 10 + (last two digits − 1).
                                                    // Convert.ToInt32 rounds the float, so 305 × 0.01f =
                                                    // 3.05 → 3, giving (3−1)×10 + (5−1) = 24.
                                                    int nowLevel = (System.Convert.ToInt32(levelProTemp * 0.01f) - 1) * 10 + (System.Convert.ToInt32(levelProTemp.ToString().Substring(1, 2)) - 1);

                                                    int limitNo01Temp = ReadData.achievementsarray[j].limitNo01;
                                                    // The target is read with the same digit positions
                                                    // as levelPro. For 310 this gives (3−1)×10 + (10−1)
                                                    // = 29.
                                                    int targetLevel = (System.Convert.ToInt32(limitNo01Temp * 0.01f) - 1) * 10 + (System.Convert.ToInt32(limitNo01Temp.ToString().Substring(1, 2)) - 1);

                                                    // Progress is shown as 10 minus the remaining steps:
                                                    // 10 − (29 − 24) = 5.
                                                    ValueSetting.SHOW_ACH_DATA.TitleNub.Add(10 - (targetLevel - nowLevel));
                                                    #endregion
                                                }
                                                else
                                                {
                                                    #region 已使用公式
                                                    // Same formula for a four-digit code, with the last
                                                    // two digits at index 2. E.g. 1203 → 12.03 → 12,
                                                    // giving (12−1)×10 + (3−1) = 112.
                                                    int levelProTemp = System.Convert.ToInt32(FunMacro.user.levelPro);
                                                    int nowLevel = (System.Convert.ToInt32(levelProTemp * 0.01f) - 1) * 10 + (System.Convert.ToInt32(levelProTemp.ToString().Substring(2, 2)) - 1);

                                                    int limitNo01Temp = ReadData.achievementsarray[j].limitNo01;
                                                    int targetLevel = (System.Convert.ToInt32(limitNo01Temp * 0.01f) - 1) * 10 + (System.Convert.ToInt32(limitNo01Temp.ToString().Substring(2, 2)) - 1);

                                                    ValueSetting.SHOW_ACH_DATA.TitleNub.Add(10 - (targetLevel - nowLevel));
                                                    #endregion
                                                }
                                            }
                                            else
                                            {
                                                ValueSetting.SHOW_ACH_DATA.TitleNub.Add(0);
                                            }
                                        }
                                        break;
                                    case 2:
                                        // Types 2, 3, 6 and 7 compare a count with limitNo02 and
                                        // show progress capped at the limit. Once reached, the
                                        // limit itself is shown; otherwise the current count is
                                        // shown, e.g. 3 owned models against 5 shows 3.
                                        if (FunMacro.role.isModelId.Count >= ReadData.achievementsarray[j].limitNo02)
                                        {
                                            ReadData.achievementsarray[j].Carry = 1;
                                            ReadData.achievementsarray[j].Receive = 1;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
                                        }
                                        else
                                        {
                                            ReadData.achievementsarray[j].Carry = 0;
                                            ReadData.achievementsarray[j].Receive = 0;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(FunMacro.role.isModelId.Count);
                                        }
                                        break;
                                    case 3:
                                        // Type 3 counts isRoleId entries instead of isModelId.
                                        if (FunMacro.role.isRoleId.Count >= ReadData.achievementsarray[j].limitNo02)
                                        {
                                            ReadData.achievementsarray[j].Carry = 1;
                                            ReadData.achievementsarray[j].Receive = 1;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
                                        }
                                        else
                                        {
                                            ReadData.achievementsarray[j].Carry = 0;
                                            ReadData.achievementsarray[j].Receive = 0;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(FunMacro.role.isRoleId.Count);
                                        }
                                        break;

                                    case 6:
                                        // Type 6 uses upLvNumber and type 7 uses pumpNumber, with
                                        // the same rule.
                                        if (FunMacro.user.upLvNumber >= ReadData.achievementsarray[j].limitNo02)
                                        {

                                            ReadData.achievementsarray[j].Carry = 1;
                                            ReadData.achievementsarray[j].Receive = 1;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
                                        }
                                        else
                                        {
                                            ReadData.achievementsarray[j].Carry = 0;
                                            ReadData.achievementsarray[j].Receive = 0;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(FunMacro.user.upLvNumber);
                                        }
                                        break;
                                    case 7:
                                        if (FunMacro.user.pumpNumber >= ReadData.achievementsarray[j].limitNo02)
                                        {
                                            ReadData.achievementsarray[j].Carry = 1;
                                            ReadData.achievementsarray[j].Receive = 1;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
                                        }
                                        else
                                        {
                                            ReadData.achievementsarray[j].Carry = 0;
                                            ReadData.achievementsarray[j].Receive = 0;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(FunMacro.user.pumpNumber);
                                        }
                                        break;
                                    case 8:
                                        // Type 8 sums stars over one block of ten levels.
                                        // Appending "01" and "10" to limitNo01 gives the block's
                                        // first and last level codes, e.g. 3 → 301 and 310.
                                        int targetLevelIdBeforeConvert = System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01 + "01");
                                        int targetLevelIdAfterConvert = System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01 + "10");

                                        // These locals are star-list indexes and are separate from
                                        // the achievement's fields with the same names.
                                        int limitNo01;
                                        int limitNo02;

                                        if (targetLevelIdBeforeConvert.ToString().Length == 3)
                                        {
                                            // Same index formula as type 1: 301 → (3−1)×10 + 0 =
                                            // 20, and 310 → (3−1)×10 + 9 = 29.
                                            limitNo01 = (System.Convert.ToInt32(targetLevelIdBeforeConvert * 0.01f) - 1) * 10 + (System.Convert.ToInt32(targetLevelIdBeforeConvert.ToString().Substring(1, 2)) - 1);
                                            limitNo02 = (System.Convert.ToInt32(targetLevelIdAfterConvert * 0.01f) - 1) * 10 + (System.Convert.ToInt32(targetLevelIdAfterConvert.ToString().Substring(1, 2)) - 1);
                                        }
                                        else
                                        {
                                            limitNo01 = (System.Convert.ToInt32(targetLevelIdBeforeConvert * 0.01f) - 1) * 10 + (System.Convert.ToInt32(targetLevelIdBeforeConvert.ToString().Substring(2, 2)) - 1);
                                            limitNo02 = (System.Convert.ToInt32(targetLevelIdAfterConvert * 0.01f) - 1) * 10 + (System.Convert.ToInt32(targetLevelIdAfterConvert.ToString().Substring(2, 2)) - 1);
                                        }
                                        int totalScore = 0;
                                        int endLimitNo;

                                        // endLimitNo is the exclusive end, cut to the list length.
                                        // For indexes 20..29 it is 30, or levelStar.Count when
                                        // fewer levels are stored.
                                        if (FunMacro.user.levelStar.Count > limitNo02 + 1)
                                        {
                                            endLimitNo = limitNo02 + 1;
                                        }
                                        else
                                        {
                                            endLimitNo = FunMacro.user.levelStar.Count;
                                        }
                                        // Nothing is summed until the star list reaches the
                                        // block's first index. A list of 20 entries gives
                                        // totalScore 0 for block 20..29.
                                        if (FunMacro.user.levelStar.Count >= limitNo01 + 1)
                                        {
                                            for (int i = limitNo01; i < endLimitNo; i++)
                                            {
                                                totalScore += FunMacro.user.levelStar[i];
                                            }
                                        }



                                        // Compared with the achievement's own limitNo02 field,
                                        // which is the star target, not the local index of the
                                        // same name.
                                        if (totalScore >= ReadData.achievementsarray[j].limitNo02)
                                        {
                                            ReadData.achievementsarray[j].Carry = 1;
                                            ReadData.achievementsarray[j].Receive = 1;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
                                        }
                                        else
                                        {
                                            ReadData.achievementsarray[j].Carry = 0;
                                            ReadData.achievementsarray[j].Receive = 0;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(totalScore);
                                        }
                                        break;

                                    case 9:
                                        // Type 9 sums every entry of levelStar. It reuses
                                        // totalScore declared in the type-8 section, since switch
                                        // sections share one scope.
                                        totalScore = 0;
                                        for (int i = 0; i < FunMacro.user.levelStar.Count; i++)
                                        {
                                            totalScore += FunMacro.user.levelStar[i];
                                        }
                                        if (totalScore >= ReadData.achievementsarray[j].limitNo02)
                                        {
                                            ReadData.achievementsarray[j].Carry = 1;
                                            ReadData.achievementsarray[j].Receive = 1;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(ReadData.achievementsarray[j].limitNo02);
                                        }
                                        else
                                        {
                                            ReadData.achievementsarray[j].Carry = 0;
                                            ReadData.achievementsarray[j].Receive = 0;
                                            ValueSetting.SHOW_ACH_DATA.TitleNub.Add(totalScore);
                                        }
                                        break;
                                }
                                break;
                            // The case label ends with a space, so only a proxy whose
                            // referenceName is exactly "TitleLimit " fills this list. The second
                            // phase uses the same label.
                            case "TitleLimit ":
                                // Type 1 shows the target's last two digits, as in TitleNub. Other
                                // types show limitNo02.
                                if (ReadData.achievementsarray[j].Type == 1)
                                {
                                    if (ReadData.achievementsarray[j].limitNo01.ToString().Length == 3)
                                    {
                                        ValueSetting.SHOW_ACH_DATA.TitleLimit.Add(System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01.ToString().Substring(1, 2)));
                                    }
                                    else
                                    {
                                        ValueSetting.SHOW_ACH_DATA.TitleLimit.Add(System.Convert.ToInt32(ReadData.achievementsarray[j].limitNo01.ToString().Substring(2, 2)));
                                    }
                                }
                                else
                                {
                                    ValueSetting.SHOW_ACH_DATA.TitleLimit.Add(ReadData.achievementsarray[j].limitNo02);
                                }
                                break;
                            // CarryOut and ReceiveOut copy the flags as they stand when this
                            // proxy's pass runs.
                            case "CarryOut":

                                ValueSetting.SHOW_ACH_DATA.CarryOut.Add(ReadData.achievementsarray[j].Carry);
                                break;
                            case "ReceiveOut":
                                ValueSetting.SHOW_ACH_DATA.ReceiveOut.Add(ReadData.achievementsarray[j].Receive);

                                break;

                        }
                    }

                }
            }
        }

        // Second phase: every proxy is cleared and refilled from SHOW_ACH_DATA, rows with CarryOut
        // 1 first, each group in selection order. Every list read here must be at least as long as
        // ActId. E.g. CarryOut [0,1,0] yields rows 1, 0, 2.
        for (int i1 = 0; i1 < proxies.Length; i1++)
        {
            var refName = proxies[i1].referenceName;
            proxies[i1].arrayList.Clear();
            for (int i = 0; i < ValueSetting.SHOW_ACH_DATA.ActId.Count; i++)
            {
                if (ValueSetting.SHOW_ACH_DATA.CarryOut[i] == 1)
                {

                    switch (refName)
                    {
                        case "ActID":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.ActId[i]);
                            break;
                        case "Name":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.Name[i]);
                            break;
                        case "Explain":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.Explain[i]);
                            break;
                        case "RewardID":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.RewardID[i]);
                            break;
                        case "RewardNub":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.RewardNub[i]);
                            break;
                        case "TitleName":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleName[i]);
                            break;
                        case "TitleNub":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleNub[i]);
                            break;
                        case "TitleLimit ":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleLimit[i]);
                            break;
                        case "CarryOut":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.CarryOut[i]);
                            break;
                        case "ReceiveOut":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.ReceiveOut[i]);
                            break;
                    }
                }
            }
            // Rows with CarryOut 0 follow. A row whose value is neither 0 nor 1 is added by
            // neither loop.
            for (int i = 0; i < ValueSetting.SHOW_ACH_DATA.ActId.Count; i++)
            {
                if (ValueSetting.SHOW_ACH_DATA.CarryOut[i] == 0)
                {

                    switch (refName)
                    {
                        case "ActID":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.ActId[i]);
                            break;
                        case "Name":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.Name[i]);
                            break;
                        case "Explain":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.Explain[i]);
                            break;
                        case "RewardID":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.RewardID[i]);
                            break;
                        case "RewardNub":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.RewardNub[i]);
                            break;
                        case "TitleName":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleName[i]);
                            break;
                        case "TitleNub":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleNub[i]);
                            break;
                        case "TitleLimit ":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.TitleLimit[i]);
                            break;
                        case "CarryOut":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.CarryOut[i]);
                            break;
                        case "ReceiveOut":
                            proxies[i1].arrayList.Add(ValueSetting.SHOW_ACH_DATA.ReceiveOut[i]);
                            break;
                    }
                }
            }
        }

        // Fired while OnEnter still has FunMacro.SetStudy and the diamond check left to run.
        base.Fsm.Event("Yes");
    }
}
