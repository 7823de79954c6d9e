/*
 * Does nothing on entry and sends equalEvent on every update while its state is active.
 */
using UnityEngine;
using StructInfo;
using HutongGames.PlayMaker;


[ActionCategory("zentarenAction"),
 Tooltip("取得上次過此關的最佳分數")]
public class getPastBestScore : FsmStateAction
{
    public FsmInt myBestScore;
    public FsmInt myStarNum;
    public FsmEvent equalEvent;
    private int bestScore;
    private int mystartNum;
    
    public override void OnEnter()
    {
    }

    public override void OnUpdate()
    {
        Fsm.Event(equalEvent);
    }
}
