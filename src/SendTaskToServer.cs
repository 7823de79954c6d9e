/*
 * Applies one step of daily-task progress and flags it for sending to the server. Work is done
 * only when today's count is below its maximum, the user's levelPro is at least 103 and the task
 * state is 0. The increment is read from the owner object's hash-table proxy named "ID_Number",
 * keyed by the current task number. Reaching the maximum completes the task: it mails an award,
 * shows a message box and records the day's score in the continuous-score lists. "Yes" fires on
 * every path.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Task")]
[Tooltip("發送C6_20給SERVER更新每日任務進度")]
public class SendTaskToServer : FsmStateAction
{
    [HideInInspector]
    [RequiredField]
    public FsmOwnerDefault gameObject;

    float NowTime;
    int count;
    int taskNo;
    int id;
    int value;

    public override void OnEnter()
    {
        Debuger.Log("SendTaskToServer");
        if (FunMacro.task.dayTaskNumber < FunMacro.task.dayTaskMax)
        {
            // levelPro is converted with Convert.ToInt32 before the comparison against 103.
            if (System.Convert.ToInt32(FunMacro.user.levelPro) >= 103 && FunMacro.task.dayTaskState == 0)
            {
                GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

                Debuger.Log(go.name);

                PlayMakerHashTableProxy[] tableHash = go.GetComponents<PlayMakerHashTableProxy>();

                foreach (PlayMakerHashTableProxy table in tableHash)
                {

                    Debuger.Log(table.referenceName);

                    // Only the first proxy with this reference name is used; the break at the end
                    // of this block skips any others.
                    if (table.referenceName == "ID_Number")
                    {

                        // The key is the taskNo already mirrored in EVERY_DAY_TASK_DATA; it is
                        // overwritten with FunMacro.task.dayTaskNo only after this read.
                        value = System.Convert.ToInt32(table.hashTable[ValueSetting.EVERY_DAY_TASK_DATA.taskNo.ToString()]);

                        Debuger.Log(value);

                        FunMacro.task.dayTaskNumber = FunMacro.task.dayTaskNumber + value;

                        // The total is clamped at the maximum; for example, a count of 8 with a
                        // max of 10 plus an increment of 3 gives 11, which is stored as 10 and
                        // sets the state to 1.
                        if (FunMacro.task.dayTaskNumber >= FunMacro.task.dayTaskMax)
                        {
                            FunMacro.task.dayTaskNumber = FunMacro.task.dayTaskMax;
                            FunMacro.task.dayTaskState = 1;


                            FunMacro.AwardToMail(1, 1, 2, "3");

                            MessageBox.CreateMessageBox<int>(39, null);

                            Debuger.Log((FunMacro.task.ContinuousDay - 1));

                            // ContinuousDay counts from 1, so day 3 writes its score at index 2.
                            FunMacro.task.ContinuousScore[FunMacro.task.ContinuousDay - 1] = FunMacro.task.dayTaskScore;
                            Debuger.Log(FunMacro.task.ContinuousScore[FunMacro.task.ContinuousDay - 1]);

                            // The whole score list is copied into localScore, which must be at
                            // least as long as ContinuousScore.
                            for (int i = 0; i < FunMacro.task.ContinuousScore.Count; i++)
                            {
                                ValueSetting.CONTINOUS_AWARD_DATA.localScore[i] = FunMacro.task.ContinuousScore[i];
                                Debuger.Log("-------------------------------------");
                                Debuger.Log(FunMacro.task.ContinuousScore[i]);
                                Debuger.Log(ValueSetting.CONTINOUS_AWARD_DATA.localScore[i]);

                            }
                            // Signals elsewhere that the continuous-award data needs sending.
                            TALRIVIAProtocol.UPDATE_CONTINOUS_FLAG = true;
                        }

                        Debuger.Log(FunMacro.task.dayTaskNumber);
                        FunMacro.UpdateUserData();
                        // The mirror is refreshed after saving, so EVERY_DAY_TASK_DATA carries the
                        // final, clamped values.
                        ValueSetting.EVERY_DAY_TASK_DATA.taskNo = FunMacro.task.dayTaskNo;
                        ValueSetting.EVERY_DAY_TASK_DATA.number = FunMacro.task.dayTaskNumber;
                        ValueSetting.EVERY_DAY_TASK_DATA.max = FunMacro.task.dayTaskMax;
                        ValueSetting.EVERY_DAY_TASK_DATA.score = FunMacro.task.dayTaskScore;

                        // Setting this flag is what makes the update go to the server.
                        TALRIVIAProtocol.UPDATE_TASK_FLAG = true;//發送C6_20
                        Debuger.Log(ValueSetting.EVERY_DAY_TASK_DATA.number);
                        break;
                    }
                }
            }
        }



        Fsm.Event("Yes");
    }
}
