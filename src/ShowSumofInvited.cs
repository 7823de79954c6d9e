/*
 * Sets an FSM int to the invite total stored in PlayerPrefs under "SumInvited". If invites have
 * just been sent, it polls each frame until the server flag finish1523 arrives (and clears it) or
 * 3 seconds after entry have passed, then reads the total. Otherwise it reads the total at once.
 * It finishes after reading.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// 顯示己邀請人數
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("顯示己邀請FB好友玩遊戲的總人數")]
public class ShowSumofInvited : FsmStateAction
{
    const float gapTime = 3f;
    public FsmInt SumInvited;

    float timeout;

    public override void OnEnter()
    {
        // The deadline is game time (Time.time), so it moves more slowly when the time scale is
        // reduced.
        timeout = gapTime + Time.time;
    }

    public override void OnUpdate()
    {
        if (InviteFBFriend.isSendInvitedFBFris)
        {

            if (TALRIVIAProtocol.finish1523)
            {
                SumInvited.Value = PlayerPrefs.GetInt("SumInvited");
                TALRIVIAProtocol.finish1523 = false;
            }
            else if (timeout < Time.time)
            {
                SumInvited.Value = PlayerPrefs.GetInt("SumInvited");
            }
            else
            {
                return;
            }

        }
        else
        {
            SumInvited.Value = PlayerPrefs.GetInt("SumInvited");
        }

        Finish();


    }
}
