/*
 * Flips the stored NotificationFlag in PlayerPrefs on each entry. A missing key reads as 0, so the
 * first entry stores 1, and any non-zero value is set back to 0. No event is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/**遊戲推播**/
[ActionCategory("Notification")]
[Tooltip("是否推播")]
public class NotificationCfg : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("NotificationCfg");

        if (PlayerPrefs.GetInt("NotificationFlag") == 0)
        {
            PlayerPrefs.SetInt("NotificationFlag", 1);
        }
        else
        {
            PlayerPrefs.SetInt("NotificationFlag", 0);
        }
    }
}
