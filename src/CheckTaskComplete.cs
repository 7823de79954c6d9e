/*
 * PlayMaker action that polls every frame until the shared daily-task flag
 * SetEveryDayTask.mTaskFlag is set, then fires "Yes". At that moment, a user whose levelPro is 103
 * or more and whose continuous flag is still set has that flag swapped for the continuous-award
 * flag.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Task")]
[Tooltip("檢查每日任務完成否")]
public class CheckTaskComplete : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("**********************CheckTaskComplete");
    }

    public override void OnUpdate()
    {
        DoStringCompare();
    }
    private void DoStringCompare()
    {
        if (SetEveryDayTask.mTaskFlag)
        {

            if (System.Convert.ToInt32(FunMacro.user.levelPro) >= 103 && SetEveryDayTask.mSetContinous == true)
            {
                // Clearing mSetContinous means the swap happens only once; later passes leave
                // mContinousAward as it is.
                SetEveryDayTask.mSetContinous = false;
                SetEveryDayTask.mContinousAward = true;
            }

            Fsm.Event("Yes");
            return;
        }
    }
}
