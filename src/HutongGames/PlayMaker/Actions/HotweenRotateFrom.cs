/*
 * Plays a HOTween From tween on the owner object's world rotation, then sends finishEvent. The
 * object starts at the given angles and turns back to its current rotation. The start angles are
 * the optional vector, plus a reference object's world Euler angles when one is set. OnEnter calls
 * OnEnterHoTween before building the tween, and OnExit calls OnExitHoTween.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Holoville.HOTween;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("HoTween")]
    [Tooltip("使 用 HoTeewn 從 旋 轉 ")]
    public class HotweenRotateFrom : HoTweenFsmAction
    {

        public FsmOwnerDefault obj01;
        public FsmGameObject transformRotate;
        public FsmVector3 vector3Rotate;

        public EaseType easeType = EaseType.Linear;

        [Tooltip("旋 轉 一 次 的 時 間")]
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
            transformRotate = new FsmGameObject { UseVariable = true };
            vector3Rotate = new FsmVector3 { UseVariable = true };
            easeType = EaseType.Linear;
            delayTime = 1f;
            LoopCount = 1;
        }

        public override void OnEnter()
        {
            OnEnterHoTween(obj01);
            RotateItem();
        }

        public override void OnExit()
        {
            OnExitHoTween(obj01);
        }

        private void RotateItem()
        {
            // With no vector bound, the offset is zero.
            Vector3 angles = vector3Rotate.IsNone ? Vector3.zero : vector3Rotate.Value;

            if (!transformRotate.IsNone && transformRotate.Value)
            {
                // For example, a reference at (0, 90, 0) with a vector of (0, 30, 0) starts the
                // tween from (0, 120, 0).
                angles = transformRotate.Value.transform.eulerAngles + angles;

            }

            TweenParms parms = new TweenParms();

            // Always drives world rotation; this action has no space option.
            parms.Prop("rotation", new Vector3(angles.x, angles.y, angles.z))
                .OnComplete(CompleteCallBack);

            parms.Ease(easeType);

            if (isLoop)
            {
                parms.Loops(LoopCount, loopType);
            }

            parms.Delay(delayTime);

            // From jumps the transform to the given values and tweens back to the values it had
            // when the tween was created.
            HOTween.From(Fsm.GetOwnerDefaultTarget(obj01).transform, Duration, parms);
        }

        /// <summary>
        /// Matches HOTween's OnComplete overload that passes a TweenEvent.
        /// </summary>
        private void CompleteCallBack(TweenEvent e)
        {
            Fsm.Event(finishEvent);
        }
    }
}
