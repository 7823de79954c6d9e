/*
 * Fills each PlayMaker array-list proxy on this GameObject once at Start from
 * ReadData.firststorearray. The proxy named "RewardID" receives item ClientNo values looked up by
 * AwardId, and the one named "RewardNub" receives the matching counts.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class SetFirstStore : MonoBehaviour
{
    static Dictionary<string, int> hb;
  	// Use this for initialization
    void Start()
    {
        SetData();
    }

    void SetData()
    {
        PlayMakerArrayListProxy[] arr = gameObject.GetComponents<PlayMakerArrayListProxy>();
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].arrayList.Clear();
            for (int j = 0; j < ReadData.firststorearray.Length; j++)
            {
                switch (arr[i].referenceName)
                {
                    case "RewardID":
                        // Adds the ClientNo of every item record whose ItemId equals the award id,
                        // so a missing id adds nothing and a repeated id adds more than one entry.
                        for (int x = 0; x < ReadData.itemarray.Length; x++)
                        {
                            if (ReadData.firststorearray[j].AwardId == ReadData.itemarray[x].ItemId)
                            {
                                arr[i].arrayList.Add(ReadData.itemarray[x].ClientNo);
                            }
                        }
                        break;
                    case "RewardNub":
                        arr[i].arrayList.Add(ReadData.firststorearray[j].Nunber);
                        break;
                    default:
                        // A proxy with any other name is left cleared, and its inner loop ends at
                        // once.
                        j = ReadData.firststorearray.Length;
                        break;
                }
            }
        }
    }
}
