/*
 * Shows or hides the new-player gift list in this GameObject's PlayMaker array proxies. When
 * TALRIVIAProtocol.UPDATE_NEW_GIFT is raised, the lists are filled only if the user's newGiftFlag
 * is false; otherwise they are cleared. TALRIVIAProtocol.RES_NEW_GIFT always clears them. The
 * proxy array is cached in Start, so proxies added later are not seen.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class SetNewGift : MonoBehaviour {
    PlayMakerArrayListProxy[] arr;
      static Dictionary<string,int> he;
  // Use this for initialization
    void Start()


    {
        arr = gameObject.GetComponents<PlayMakerArrayListProxy>();
      
    }
 // Update is called once per frame
    void Update()
    {

        if (TALRIVIAProtocol.UPDATE_NEW_GIFT)
        {
            TALRIVIAProtocol.UPDATE_NEW_GIFT = false;
            // A set newGiftFlag leads to clearing instead of filling.
            if(!FunMacro.user.newGiftFlag){
               SetData();
            }else{
               ResData();
            }
        }
        if (TALRIVIAProtocol.RES_NEW_GIFT)
        {
            TALRIVIAProtocol.RES_NEW_GIFT = false;
            ResData();
        }
    }

    void SetData()
    {
        for (int i = 0; i < arr.Length; i++)
        {
            string ReferenceName = arr[i].referenceName;
            arr[i].arrayList.Clear();
            for (int j = 0; j < ReadData.newplayergiftarray.Length; j++)
            {
                switch (ReferenceName)
                {
                    case "RewardID":
                        // The kind picks the lookup table: 1 uses items, 2 uses roles and 3 uses
                        // show models. The first record whose id matches supplies the ClientNo.
                        switch (ReadData.newplayergiftarray[j].kind)
                        {
                            case 1:
                                for (int x = 0; x < ReadData.itemarray.Length; x++)
                                {
                                    if (ReadData.newplayergiftarray[j].AwardId == ReadData.itemarray[x].ItemId)
                                    {
                                        arr[i].arrayList.Add(ReadData.itemarray[x].ClientNo);
                                        x = ReadData.itemarray.Length;
                                    }
                                }
                                break;
                            case 2:
                                for (int x = 0; x < ReadData.rolearray.Length; x++)
                                {
                                    if (ReadData.newplayergiftarray[j].AwardId == ReadData.rolearray[x].Id)
                                    {
                                        arr[i].arrayList.Add(ReadData.rolearray[x].ClientNo);
                                        x = ReadData.rolearray.Length;
                                    }
                                }
                                break;
                            case 3:
                                for (int x = 0; x < ReadData.showmodelarray.Length; x++)
                                {
                                    if (ReadData.newplayergiftarray[j].AwardId == ReadData.showmodelarray[x].Id)
                                    {
                                        arr[i].arrayList.Add(ReadData.showmodelarray[x].ClientNo);
                                        x = ReadData.showmodelarray.Length;
                                    }
                                }
                                // Any other kind adds no RewardID entry while RewardNub still gets
                                // one, so the two lists line up only when every gift resolves.
                                break;
                        }
                        break;
                    case "RewardNub":
                        arr[i].arrayList.Add(ReadData.newplayergiftarray[j].Nunber);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Empties every cached list proxy, whatever its name.
    /// </summary>
    void ResData()
    {
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].arrayList.Clear();
        }
    }
}
