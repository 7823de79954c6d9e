/*
 * Fills the login-award calendar when TALRIVIAProtocol.UPDATE_LOGIN_AWARD is raised. The fill
 * happens only if today's month and day fall inside the award window, which starts at the
 * loginaward date and lasts one day per Award entry. SetDailyAwards writes per-day labels, item
 * ids and counts into the array proxies on ValueSetting.H_BAG. SetExtraAward writes the extra
 * reward into this GameObject's "EverDayReward" hash table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
public class SetLoginAward : MonoBehaviour {
    static Dictionary<string,int> hc;
    static Dictionary<string,int> hd;
    System.DateTime dt;
 /// <summary>
 /// Indexed by the numeric DayOfWeek value, where Sunday is 0 and Saturday is 6.
 /// </summary>
 string[] Week = new string[]{ "日", "一", "二", "三", "四", "五", "六" };
    void Update ()
    {
        if (TALRIVIAProtocol.UPDATE_LOGIN_AWARD)
        {
            TALRIVIAProtocol.UPDATE_LOGIN_AWARD = false;
            dt = new System.DateTime(ReadData.loginaward.Year, 
                                 ReadData.loginaward.Month, 
                                 ReadData.loginaward.Day);

        int today_m = TALRIVIAProtocol.TodayMonth;
        int today_d = TALRIVIAProtocol.TodayDay;
            int m_s = dt.Month;
            // The end is the day after the last award day, so it is exclusive. For example, 5
            // awards starting on the 28th of a 31-day month end on the 2nd of the next month,
            // giving m_s one less than m_e, d_s 28 and d_e 2.
            int m_e = dt.AddDays(ReadData.loginaward.Award.Count).Month;
            int d_s = dt.Day;
            int d_e = dt.AddDays(ReadData.loginaward.Award.Count).Day;

            Debuger.Log("SetLoginAward today_m : " + today_m);
            Debuger.Log("SetLoginAward today_d : " + today_d);
            Debuger.Log("SetLoginAward m_s : " + m_s);
            Debuger.Log("SetLoginAward m_e : " + m_e);
            Debuger.Log("SetLoginAward d_s : " + d_s);
            Debuger.Log("SetLoginAward d_e : " + d_e);
            // Only month and day are compared. Continuing the example, the 30th of the start month
            // passes the first branch because 30 >= 28, the 1st of the next month passes the last
            // branch because 1 < 2, and the 2nd does not pass.
            if (today_m == m_s || today_m == m_e)
            {
                if (today_m == m_s && m_s != m_e)
                {
                    if (today_d >= d_s)
                    {
                        SetDailyAwards();
                        SetExtraAward();
                    }
                }
                else if (today_m == m_s && m_s == m_e)
                {
                    // Within one month the window is d_s inclusive to d_e exclusive. For example,
                    // 7 awards from the 10th show on days 10 through 16.
                    if (today_d >= d_s && today_d < d_e)
                    {
                        SetDailyAwards();
                        SetExtraAward();
                    }
                }
                else if (today_d < d_e)
                {
                    SetDailyAwards();
                    SetExtraAward();
                }
            }
        }

    }

    void SetDailyAwards()
    {
        Debuger.Log("SetDailyAwards");
        // Writes into the proxies of the shared H_BAG object rather than this GameObject; only the
        // three named lists are cleared and filled.
        PlayMakerArrayListProxy[] arr = ValueSetting.H_BAG.GetComponents<PlayMakerArrayListProxy>();
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i].referenceName == "TimeInfo" || arr[i].referenceName == "RewardID" || arr[i].referenceName == "RewardNub")
            {
                arr[i].arrayList.Clear();
            }

            for (int j = 0; j < ReadData.loginaward.Award.Count; j++)
            {
                switch (arr[i].referenceName)
                {
                    case "TimeInfo":
                        dt = new System.DateTime(ReadData.loginaward.Year,
                                     ReadData.loginaward.Month,
                                     ReadData.loginaward.Day);

                        int week_Number = Convert.ToInt32(dt.AddDays(j).DayOfWeek.ToString("d"));
                        // Produces the month without padding, a two-digit day, and the weekday
                        // label in parentheses, one entry per award day counted from the start
                        // date.
                        arr[i].arrayList.Add(dt.AddDays(j).ToString("M/dd") + "(" + Week[week_Number] + ")");
                        break;
                    case "RewardID":
                        for (int x = 0; x < ReadData.itemarray.Length; x++)
                        {
                            // Every item record matching the award id adds its ClientNo, so this
                            // list stays aligned with RewardNub only when each id matches exactly
                            // once.
                            if (ReadData.loginaward.Award[j] == ReadData.itemarray[x].ItemId)
                            {
                                arr[i].arrayList.Add(ReadData.itemarray[x].ClientNo);
                            }
                        }
                        break;
                    case "RewardNub":
                        arr[i].arrayList.Add(ReadData.loginaward.Number[j]);
                        break;
                }

            }
        }

    }
    void SetExtraAward()
    {
        Debuger.Log("SetExtraAward");
        PlayMakerHashTableProxy[] arr = this.GetComponents<PlayMakerHashTableProxy>();
        for (int i = 0; i < arr.Length; i++)
        {
            switch (arr[i].referenceName)
            {
                case "EverDayReward":
                    for (int j = 0; j < ReadData.itemarray.Length; j++)
                    {
                        // The last matching item wins; if none matches, RewardID keeps its old
                        // value while RewardNub is still overwritten.
                        if (ReadData.loginaward.ExtraAward == ReadData.itemarray[j].ItemId)
                        {
                            arr[i].hashTable["RewardID"] = ReadData.itemarray[j].ClientNo;
                        }
                    }
                    arr[i].hashTable["RewardNub"] = ReadData.loginaward.ExtraNumber;
                    break;
            }
        }
    }
}
