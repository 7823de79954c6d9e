/*
 * Rotates the owner object by a relative amount with a HOTween tween and sends finishEvent when
 * the tween completes. OnEnter captures the current world Euler angles into vector3Rotate. It also
 * precomputes the local Euler angles plus the added amount into vector3RotateSum. In Self space,
 * RotateItem uses that precomputed local sum. In World space it reads the Vector3RotateSum getter,
 * which recomputes world angles plus the added amount. OnExit passes the object to OnExitHoTween.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Holoville.HOTween;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("HoTween")]
    [Tooltip("使 用 HoTeewn 旋 轉 ")]
    public class HotweenRotateAdd : HoTweenFsmAction
    {

        public FsmOwnerDefault obj01;

        /// <summary>
        /// Filled in OnEnter from the object's current world Euler angles; Reset sets it to zero
        /// through the implicit Vector3 conversion.
        /// </summary>
        FsmVector3 vector3Rotate;

        public FsmVector3 vector3RotateAdd;

        public Space space;

        Vector3 vector3RotateSum;

        /// <summary>
        /// The getter recomputes and overwrites the field on each read. For example, world angles
        /// (0, 90, 0) plus an added (0, 45, 0) give (0, 135, 0).
        /// </summary>
        public Vector3 Vector3RotateSum
        {
            get
            {
                return vector3RotateSum = vector3Rotate.Value + vector3RotateAdd.Value;
            }
            set
            {
                vector3RotateSum = value;
            }
        }


        public EaseType easeType = EaseType.Linear;

        [Tooltip("旋 動 的 時 間")]
        public float duration = 0f;

        [Tooltip("動 作 延 遲 的 時 間")]
        public float delayTime;
        public bool isLoop;
        public LoopType loopType;

        [Tooltip("循 環 的 次 數")]
        public int LoopCount;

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
            vector3Rotate = Vector3.zero;
            vector3RotateAdd = new FsmVector3 { UseVariable = true };
            vector3RotateSum = new Vector3();
            easeType = EaseType.Linear;
            delayTime = 1f;
            LoopCount = 1;
        }

        public override void OnEnter()
        {
            vector3Rotate = Fsm.GetOwnerDefaultTarget(obj01).transform.eulerAngles;
            // Uses local angles, unlike vector3Rotate, because this sum feeds the Self-space
            // localRotation target.
            vector3RotateSum = Fsm.GetOwnerDefaultTarget(obj01).transform.localEulerAngles + vector3RotateAdd.Value;

            RotateItem(vector3Rotate.Value);
        }

        public override void OnExit()
        {
            OnExitHoTween(obj01);
        }

        private void RotateItem(Vector3 vector3Rotate)
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(obj01);

            if (go == null)
            {
                return;
            }

            TweenParms parms = new TweenParms();

            if (space == Space.Self)
            {
                // Reads the field precomputed in OnEnter, not the property.
                parms.Prop("localRotation", new Vector3(vector3RotateSum.x, vector3RotateSum.y, vector3RotateSum.z))
                    .OnComplete(CompleteCallBack);
            }
            else
            {
                // The property recomputes from vector3Rotate, the world angles captured in
                // OnEnter.
                parms.Prop("rotation", new Vector3(Vector3RotateSum.x, Vector3RotateSum.y, Vector3RotateSum.z))
                    .OnComplete(CompleteCallBack);
            }

            parms.Ease(easeType);

            if (isLoop)
            {
                parms.Loops(LoopCount, loopType);
            }

            // The delay is 1 second after Reset unless it is changed in the inspector.
            parms.Delay(delayTime);

            // Duration gives one second when duration is 0.
            HOTween.To(go.transform, Duration, parms);
        }

        private void CompleteCallBack()
        {
            // Fires when HOTween reports completion, which comes after the last loop when looping
            // is on.
            Fsm.Event(finishEvent);
        }
    }
}
