/*
 * Builds five named PlayMaker hash tables from ReadData.moneychangearray, each keyed by the row's
 * No as a string. When ValueSetting.SET_MoneyConfig_Flag is raised, MoneyConfig adds one proxy per
 * call. It fills that proxy according to ValueSetting.MoneyConfig_INDEX and then calls itself with
 * the next index until the index reaches 5. UpdateMoneyConfig later rewrites the display prices in
 * the "BuyCoinsString" table, using the proxy array cached by MoneyConfig.
 */
using UnityEngine;
using System;
using LitJson;

public class SetMoneyConfig : MonoBehaviour {
    /// <summary>
    /// Assigned only in MoneyConfig, so UpdateMoneyConfig depends on MoneyConfig having run first.
    /// </summary>
    PlayMakerHashTableProxy[] hash;

    void Update ()
    {
        if (ValueSetting.SET_MoneyConfig_Flag)
        {
            ValueSetting.SET_MoneyConfig_Flag = false;
            MoneyConfig();
        }
        if (ValueSetting.UPDATE_MoneyConfig_Flag)
        {
            ValueSetting.UPDATE_MoneyConfig_Flag = false;
            UpdateMoneyConfig();
        }
    }

    void MoneyConfig()
    {
        // The index lives on ValueSetting and is never reset here, so once all five tables exist,
        // raising the flag again does nothing.
        if (ValueSetting.MoneyConfig_INDEX < 5)
        {
            Debuger.Log("SetMoneyConfig");
            gameObject.AddComponent("PlayMakerHashTableProxy");
            hash = gameObject.GetComponents<PlayMakerHashTableProxy>();
            for (int x = 0; x < hash.Length; x++)
            {
                // The freshly added proxy is the one recognised by its empty or null reference
                // name.
                if (hash[x].referenceName == string.Empty || hash[x].referenceName == null)
                {
                    switch (ValueSetting.MoneyConfig_INDEX)
                    {
                        case 0:
                            hash[x].referenceName = "BuyCoins";
                            break;
                        case 1:
                            hash[x].referenceName = "Exchange";
                            break;
                        case 2:
                            hash[x].referenceName = "FeedbackAdd";
                            break;
                        case 3:
                            hash[x].referenceName = "Slogan";
                            break;
                        case 4:
                            hash[x].referenceName = "BuyCoinsString";
                            break;
                    }
                    for (int i = 0; i < ReadData.moneychangearray.Length; i++)
                    {
                        // Rows with No 4999 are left out of every table.
                        if (ReadData.moneychangearray[i].No != 4999)
                        {
                            switch (ValueSetting.MoneyConfig_INDEX)
                            {
                                case 0:
                                    // Hashtable.Add throws ArgumentException on a key already
                                    // present, so each No must be unique within the data.
                                    hash[x].hashTable.Add(ReadData.moneychangearray[i].No.ToString(), ReadData.moneychangearray[i].From);
                                    break;
                                case 1:
                                    hash[x].hashTable.Add(ReadData.moneychangearray[i].No.ToString(), ReadData.moneychangearray[i].To);
                                    break;
                                case 2:
                                    hash[x].hashTable.Add(ReadData.moneychangearray[i].No.ToString(), ReadData.moneychangearray[i].Feedback);
                                    break;
                                case 3:
                                    hash[x].hashTable.Add(ReadData.moneychangearray[i].No.ToString(), ReadData.moneychangearray[i].TopRank);
                                    break;
                                case 4:
                                    // Matches "4002" anywhere in the number's text. For example,
                                    // No 4002 stores ShowPrice as is, while a number without that
                                    // digit run stores "USD " followed by ShowPrice.
                                    if (ReadData.moneychangearray[i].No.ToString().IndexOf("4002") != -1)
                                    {
                                        hash[x].hashTable.Add(ReadData.moneychangearray[i].No.ToString(), ReadData.moneychangearray[i].ShowPrice);
                                    }
                                    else
                                    {
                                        hash[x].hashTable.Add(ReadData.moneychangearray[i].No.ToString(), "USD "+ReadData.moneychangearray[i].ShowPrice);
                                    }

                                    break;
                            }
                        }
                    }
                    // Stops after naming and filling the first unnamed proxy.
                    x = hash.Length;
                }
            }
            ValueSetting.MoneyConfig_INDEX++;
            // Recursion depth is bounded by the five index values, from 0 through 4.
            MoneyConfig();
        }
    }

    void UpdateMoneyConfig()
    {
        for (int x = 0; x < hash.Length; x++)
        {
            if (hash[x].referenceName == "BuyCoinsString")
            {
                for (int i = 0; i < ReadData.moneychangearray.Length; i++)
                {
                    if (ReadData.moneychangearray[i].ItemId != "none" && ReadData.moneychangearray[i].No != 4999)
                    {
                        // Overwrites with the raw ShowPrice, without the "USD " prefix added at
                        // build time, and skips rows whose ItemId is "none".
                        hash[x].hashTable[ReadData.moneychangearray[i].No.ToString()] = ReadData.moneychangearray[i].ShowPrice;
                    }
                }
            }
        }

    }
}
