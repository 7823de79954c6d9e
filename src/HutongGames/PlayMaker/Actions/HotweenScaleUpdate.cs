/*
 * Starts a HOTween tween on the owner object's local scale toward a target and sends finishEvent
 * in the same call. The target is the optional vector, added to a reference object's local scale
 * when that input is bound, or to the owner's own local scale when it is not. OnUpdate repeats
 * this each frame while the state stays active. OnEnter and OnExit wrap it with OnEnterHoTween and
 * OnExitHoTween.
 */
using HutongGames.PlayMaker;
using Holoville.HOTween;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("HoTween")]
    [Tooltip("使 用 HoTeewn 更 新")]
    public class HotweenScaleUpdate : HoTweenFsmAction
    {

        public FsmOwnerDefault obj01;

        public FsmGameObject transformScale;

        public FsmVector3 vector3Scale;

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

        public override void Reset()
        {
            duration = 0f;
            transformScale = new FsmGameObject { UseVariable = true };
            vector3Scale = new FsmVector3 { UseVariable = true };
        }

        public override void OnEnter()
        {
            OnEnterHoTween(obj01);
            ScaleItem();
        }

        public override void OnExit()
        {
            OnExitHoTween(obj01);
        }

        public override void OnUpdate()
        {
            ScaleItem();
        }

        private void ScaleItem()
        {
            Vector3 scale = vector3Scale.IsNone ? Vector3.zero : vector3Scale.Value;

            if (!transformScale.IsNone)
            {
                // If the input is bound but the object is missing or destroyed, the target stays
                // the raw vector.
                if (transformScale.Value)
                {
                    scale = transformScale.Value.transform.localScale + scale;
                }
            }
            else
            {
                // With no reference bound, the vector is an offset from the owner's current scale.
                // For example, (1, 1, 1) plus (0.1, 0.1, 0.1) targets (1.1, 1.1, 1.1), and each
                // later call retargets from wherever the scale has reached.
                scale = Fsm.GetOwnerDefaultTarget(obj01).transform.localScale + scale;
            }

            TweenParms parms = new TweenParms();

            // The completion callback does nothing; finishEvent is sent directly below instead.
            parms.Prop("localScale", new Vector3(scale.x, scale.y, scale.z))
                .OnComplete(CompleteCallBack, false);


            HOTween.To(Fsm.GetOwnerDefaultTarget(obj01).transform, Duration, parms);

            // Sent right after the tween starts, not when it completes.
            Fsm.Event(finishEvent);
        }

        private void CompleteCallBack(TweenEvent e)
        {
        }
    }
}
