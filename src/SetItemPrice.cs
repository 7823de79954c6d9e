/*
 * Fills shop prices into two PlayMaker hash tables when ValueSetting.SET_ITEMPRICE_Flag is raised.
 * Each key already in mPrice_G is treated as an item ClientNo and resolved to a shop row through
 * the item's ItemId. Price01 goes into mPrice_G and Price02 into mPrice_S under the same key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

public class SetItemPrice : MonoBehaviour
{
    public PlayMakerHashTableProxy mPrice_G;
    public PlayMakerHashTableProxy mPrice_S;
    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        if (ValueSetting.SET_ITEMPRICE_Flag)
        {
            ValueSetting.SET_ITEMPRICE_Flag = false;
            SetShopItemPrice();
        }
    }

    void SetShopItemPrice()
    {
        Debuger.Log("SetShopItemPrice");
        // The keys are copied out first so the table is written only after enumeration ends;
        // writing a Hashtable while enumerating its Keys throws InvalidOperationException.
        ArrayList sortKey = new ArrayList();
        ICollection hashTableKeyCollection = mPrice_G.hashTable.Keys;
        foreach (string key in hashTableKeyCollection)
        {
            sortKey.Add(key);
        }
        sortKey.Sort();
        for (int i = 0; i < sortKey.Count; i++)
        {
            for (int j = 0; j < ReadData.itemarray.Length; j++)
            {
                if (sortKey[i].ToString() == ReadData.itemarray[j].ClientNo.ToString())
                {
                    for (int x = 0; x < ReadData.shoparray.Length; x++)
                    {
                        // There is no break here, so if several shop rows share the ItemId, the
                        // last one's prices stay.
                        if (ReadData.itemarray[j].ItemId.ToString() == ReadData.shoparray[x].ItemId.ToString())
                        {
                            mPrice_S.hashTable[sortKey[i].ToString()] = System.Convert.ToInt32(ReadData.shoparray[x].Price02);
                            mPrice_G.hashTable[sortKey[i].ToString()] = System.Convert.ToInt32(ReadData.shoparray[x].Price01);
                        }
                    }
                    // Only the first item whose ClientNo matches the key is used.
                    j = ReadData.itemarray.Length;
                }
            }
        }
    }
}
