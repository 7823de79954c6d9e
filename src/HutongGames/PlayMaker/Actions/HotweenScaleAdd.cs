/*
 * Scales the owner object by adding an amount to its current local scale with a HOTween tween,
 * then sends finishEvent on completion. OnEnter calls OnEnterHoTween and copies vector3ScaleAdd's
 * value into vector3ScaleSum. It passes that value to ScaleItem, which adds it to the current
 * localScale to form the target. OnExit calls OnExitHoTween.
 */
using HutongGames.PlayMaker;
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("HoTween")]
    [Tooltip("使 用 HoTeewn 縮 放 到")]
    public class HotweenScaleAdd : HoTweenFsmAction
    {

        public FsmOwnerDefault obj01;

        public FsmVector3 vector3ScaleAdd;

        /// <summary>
        /// Holds the amount to add between OnEnter and ScaleItem.
        /// </summary>
        FsmVector3 vector3ScaleSum;

        public EaseType easeType = EaseType.Linear;

        [Tooltip("移 動 的 時 間")]
        public float duration = 0f;

        public float Duration
        {
            get
            {
                if (duration == 0)
                {
                    return 1.0f;
                }
                else
                {
                    return duration;
                }
            }
            set
            {
                duration = value;
            }
        }

        [Tooltip("動 作 延 遲 的 時 間")]
        public float delayTime;
        public bool isLoop;
        public LoopType loopType;

        [Tooltip("循 環 的 次 數")]
        public int LoopCount;

        public override void Reset()
        {
            duration = 0f;
            vector3ScaleAdd = new FsmVector3 { UseVariable = true };
            vector3ScaleSum = new FsmVector3 { UseVariable = true };
            easeType = EaseType.Linear;
            delayTime = 1f;
            LoopCount = 1;
        }

        public override void OnEnter()
        {
            OnEnterHoTween(obj01);
            vector3ScaleSum.Value = vector3ScaleAdd.Value;

            // The Vector3 value converts implicitly to the FsmVector3 parameter, which shadows the
            // field of the same name.
            ScaleItem(vector3ScaleSum.Value);
        }

        public override void OnExit()
        {
            OnExitHoTween(obj01);
        }

        private void ScaleItem(FsmVector3 vector3ScaleSum)
        {
            Vector3 scale = vector3ScaleSum.IsNone ? Vector3.zero : vector3ScaleSum.Value;
            // For example, localScale (1, 1, 1) plus (0.5, 0.5, 0) gives a target of (1.5, 1.5,
            // 1).
            scale = Fsm.GetOwnerDefaultTarget(obj01).transform.localScale + scale;

            TweenParms parms = new TweenParms();

            parms.Prop("localScale", new Vector3(scale.x, scale.y, scale.z))
                .OnComplete(CompleteCallBack);
            parms.Ease(easeType);

            if (isLoop)
            {
                parms.Loops(LoopCount, loopType);
            }

            // The delay is 1 second after Reset.
            parms.Delay(delayTime);

            HOTween.To(Fsm.GetOwnerDefaultTarget(obj01).transform, Duration, parms);
        }

        private void CompleteCallBack()
        {
            // Sent when HOTween reports completion, after the last loop if looping is on.
            Fsm.Event(finishEvent);
        }
    }
}
