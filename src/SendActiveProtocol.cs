/*
 * Claims the reward of the activity whose ActId the FSM supplies. It grants the matching item,
 * zeroes the row in the G_BAG proxies, records the claim in FunMacro.action, saves and fires
 * "Yes"; it fires "Not" when FunMacro.successFlag is false after the grant.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[Tooltip("發送C16_1給SERVER更新活動---活動領獎")]
[ActionCategory("Active")]
public class SendActiveProtocol : FsmStateAction
{
	public FsmInt ActId;
	public static int ACT_ID = 0;
    public static float RECEIVE_TIME;
	public SendActiveProtocol()
	{
	}
	public override void OnEnter()
	{
        Debuger.Log("SendActiveProtocol : " + ActId.Value);
        // A static copy of the input, readable elsewhere after this action runs.
        ACT_ID = ActId.Value;
		var proxies = ValueSetting.G_BAG.gameObject.GetComponents<PlayMakerArrayListProxy>();
		int count=0;
        // Reset before the grant and read after it, so the outcome depends on the grant calls
        // below leaving it true.
        FunMacro.successFlag = true;
        for (int i = 0; i < ReadData.actiondataarray.Length; i++)
        {
            if (ReadData.actiondataarray[i].Type != 4)
            {
                // Numbers the non-type-4 activities in array order up to the match. count − 1 is
                // used as the proxy row, assuming one row per non-type-4 activity in that order.
                count++;
                if (ACT_ID == ReadData.actiondataarray[i].ActId)
                {
                    for (int j = 0; j < ReadData.itemarray.Length; j++)
                    {
                        if (ReadData.actiondataarray[i].AwardId == ReadData.itemarray[j].ItemId)
                        {
                            // ClientNo 4006 is granted at once through ReceiveAward. Any other
                            // item goes to mail with tag "8".
                            if (ReadData.itemarray[j].ClientNo == 4006)
                            {
                                FunMacro.ReceiveAward(ReadData.itemarray[j].ClientNo, ReadData.actiondataarray[i].AwardNumber);
                            }
                            else
                            {
                                FunMacro.AwardToMail(ReadData.actiondataarray[i].kind,
                                                        ReadData.actiondataarray[i].AwardId,
                                                        ReadData.actiondataarray[i].AwardNumber,
                                                        "8");
                            }

                            j = ReadData.itemarray.Length;
                        }
                    }
                    if (FunMacro.successFlag)
                    {
                        for (int j = 0; j < proxies.Length; j++)
                        {
                            if (proxies[j].referenceName == "ReceiveOut")
                            {
                                // Zeroing ReceiveOut and PlayNub updates the shown row without
                                // rebuilding the lists.
                                proxies[j].arrayList[count - 1] = 0;
                            }
                            if (proxies[j].referenceName == "PlayNub")
                            {
                                proxies[j].arrayList[count - 1] = 0;
                            }
                        }
                        int actionType = ReadData.actiondataarray[i].Type;
                        // Type 3 stores its ActionField as receiveMealsId, and other types add
                        // ACT_ID to actionReceiveFinish. ReadAndSetActionData reads both to show a
                        // PlayNub of 0.
                        switch (actionType)
                        {
                            case 3:
                                FunMacro.action.receiveMealsId = ReadData.actiondataarray[i].ActionField;
                                break;
                            default:
                                FunMacro.action.actionReceiveFinish.Add(ACT_ID);
                                break;
                        }
                        FunMacro.UpdateUserData();

                        Fsm.Event("Yes");
                    }
                    else
                    {
                        Fsm.Event("Not");
                    }
                    // Stops after the first matching ActId. When none matches, no event fires.
                    i = ReadData.actiondataarray.Length;

                }
            }
        }
	}

}
