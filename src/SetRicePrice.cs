/*
 * Writes energy and shop prices into two PlayMaker hash tables in response to three static flags,
 * each cleared before its handler runs. SetShopRicePrice resolves each key of mPrice_G to a shop
 * row, either by a fixed ItemId or through the item's ClientNo. The other handlers store a single
 * derived value each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using LitJson;
public class SetRicePrice : MonoBehaviour
{
    public PlayMakerHashTableProxy mPrice_G;
    public PlayMakerHashTableProxy mPrice_S;
    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        if (TALRIVIAProtocol.EXTENSION_POWER_FLAG)
        {
            TALRIVIAProtocol.EXTENSION_POWER_FLAG = false;
            ExtensionPowerNumber();
        }
        if (TALRIVIAProtocol.UPDATE_BUY_POWER)
        {
            TALRIVIAProtocol.UPDATE_BUY_POWER = false;
            SETBUYPOWER();
        }
        if (ValueSetting.SET_RicePrice_Flag)
        {
            ValueSetting.SET_RicePrice_Flag = false;
            SetShopRicePrice();
            // Both price passes run on the same flag, G prices first and then the single S price.
            SetShopBunsPrice();
        }
    }


    void SetShopRicePrice()
    {
        Debuger.Log("SetShopRicePrice");
        ArrayList sortKey = new ArrayList();
        ICollection hashTableKeyCollection = mPrice_G.hashTable.Keys;

        foreach (string key in hashTableKeyCollection)
        {
            sortKey.Add(key);
        }
        // Keys are copied before any write because writing a Hashtable while enumerating its Keys
        // throws InvalidOperationException.
        sortKey.Sort();
        for (int i = 0; i < sortKey.Count; i++)
        {
            // Two special keys bypass the item lookup: "AnimaNub" reads shop item "4" and
            // "AnimaLimitLv" reads shop item "101". In both cases, if several rows match, the last
            // one wins.
            if (sortKey[i].ToString() == "AnimaNub")
            {
                for (int x = 0; x < ReadData.shoparray.Length; x++)
                {
                    if (ReadData.shoparray[x].ItemId.ToString() == "4")
                    {
                        mPrice_G.hashTable[sortKey[i].ToString()] = System.Convert.ToInt32(ReadData.shoparray[x].Price01);
                    }
                }
            }
            else if (sortKey[i].ToString() == "AnimaLimitLv")
            {
                for (int x = 0; x < ReadData.shoparray.Length; x++)
                {
                    if (ReadData.shoparray[x].ItemId.ToString() == "101")
                    {
                        mPrice_G.hashTable[sortKey[i].ToString()] = System.Convert.ToInt32(ReadData.shoparray[x].Price01);
                    }
                }
            }
            else
            {
                for (int j = 0; j < ReadData.itemarray.Length; j++)
                {
                    // Other keys are treated as item ClientNo values, handled as in the item-price
                    // table: the first matching item is used and the last matching shop row wins.
                    if (sortKey[i].ToString() == ReadData.itemarray[j].ClientNo.ToString())
                    {
                        for (int x = 0; x < ReadData.shoparray.Length; x++)
                        {
                            if (ReadData.itemarray[j].ItemId.ToString() == ReadData.shoparray[x].ItemId.ToString())
                            {
                                mPrice_G.hashTable[sortKey[i].ToString()] = System.Convert.ToInt32(ReadData.shoparray[x].Price01);
                            }
                        }
                        j = ReadData.itemarray.Length;
                    }
                }
            }
        }
    }
    void SetShopBunsPrice()
    {
        Debuger.Log("SetShopBunsPrice");
        for (int x = 0; x < ReadData.shoparray.Length; x++)
        {
            if (ReadData.shoparray[x].ItemId.ToString() == "5")
            {
                // Only the "X002" entry of the S table is set, from the Price02 of shop item "5".
                mPrice_S.hashTable["X002"] = System.Convert.ToInt32(ReadData.shoparray[x].Price02);
            }
        }
    }
    void ExtensionPowerNumber()
    {
        Debuger.Log("ExtensionPowerNumber");
        // Convert.ToInt32 on a float rounds to the nearest integer rather than truncating. For
        // example, a limitEnergy of 15 gives 10 × 0.2 = 2, and 13 gives 1.6, which rounds to 2.
        int limitLevel = System.Convert.ToInt32((FunMacro.user.limitEnergy - 5) * 0.2f);

        Debuger.Log("-----------------------------------------" + limitLevel);
        mPrice_G.hashTable["Anima_LvNub"] = limitLevel;

    }
    void SETBUYPOWER()
    {
        // Stores 1 when firstBuyEnergy is true and 0 otherwise.
        mPrice_G.hashTable["UseFullNub"] =System.Convert.ToInt32(FunMacro.user.firstBuyEnergy ? "1" : "0");
    }
}
