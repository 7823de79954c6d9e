/*
 * Rotates the owner object to a world rotation with a HOTween tween and sends finishEvent, with a
 * real-time fallback. The target angles are the optional vector, plus a reference object's world
 * Euler angles when one is set. They are kept in targetAngles so the fallback can reuse them.
 * OnEnter resets the flags, records the real start time and calls OnEnterHoTween before
 * RotateItem. In OnUpdate, once the delay plus the duration plus half a second has passed with
 * timeout still set, the rotation is snapped and finishEvent is sent. OnExit calls OnExitHoTween.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Holoville.HOTween;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("HoTween")]
    [Tooltip("使 用 HoTeewn 旋 轉 到")]
    public class HotweenRotateTo : HoTweenFsmAction
    {

        public FsmOwnerDefault obj01;

        public FsmGameObject transformRotate;

        public FsmVector3 vector3Rotate;

        public EaseType easeType = EaseType.Linear;

        /// <summary>
        /// Shared between RotateItem and OnUpdate, so the fallback snaps to the exact angles the
        /// tween was given.
        /// </summary>
        Vector3 targetAngles;

        float realtime;

        [Tooltip("旋 動 的 時 間")]
        public float duration = 0f;

        [Tooltip("動 作 延 遲 的 時 間")]
        public float delayTime;
        public bool isLoop;
        public LoopType loopType;

        [Tooltip("循 環 的 次 數")]
        public int LoopCount;
        /// <summary>
        /// Armed in OnEnter and cleared by the fallback; the completion callback only sends
        /// finishEvent while it is set.
        /// </summary>
        bool timeout = false;
        bool local = false;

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
            transformRotate = new FsmGameObject { UseVariable = true };
            vector3Rotate = new FsmVector3 { UseVariable = true };
            easeType = EaseType.Linear;
            delayTime = 1f;
            LoopCount = 1;
        }

        public override void OnEnter()
        {
            local = false;
            timeout = true;
            realtime = Time.realtimeSinceStartup;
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
            targetAngles = vector3Rotate.IsNone ? Vector3.zero : vector3Rotate.Value;

            if (!transformRotate.IsNone && transformRotate.Value)
            {
                // For example, a reference at (0, 45, 0) plus a vector of (0, 45, 0) targets (0,
                // 90, 0).
                targetAngles = transformRotate.Value.transform.eulerAngles + targetAngles;
            }

            TweenParms parms = new TweenParms();

            // Set to true before the tween starts, so the fallback takes the eulerAngles branch.
            local = true;

            parms.Prop("rotation", new Vector3(targetAngles.x, targetAngles.y, targetAngles.z))
                .OnComplete(CompleteCallBack);

            parms.Ease(easeType);

            if (isLoop)
            {
                parms.Loops(LoopCount, loopType);
            }

            parms.Delay(delayTime);

            HOTween.To(Fsm.GetOwnerDefaultTarget(obj01).transform, Duration, parms);
        }

        private void CompleteCallBack()
        {
            // Skipped once the fallback has already sent finishEvent.
            if (timeout) Fsm.Event(finishEvent);
        }

        public override void OnUpdate()
        {
            // For example, delayTime 0.5 with duration 2 fires the fallback 3 seconds of real time
            // after OnEnter, whatever Time.timeScale is.
            if ((Time.realtimeSinceStartup - realtime) >= delayTime + Duration + 0.5f && timeout)
            {
                timeout = false;
                Debuger.Log("TimeOut");
                if (local)
                {
                    // Sets the same world Euler angles the tween targets.
                    Fsm.GetOwnerDefaultTarget(obj01).transform.eulerAngles = new Vector3(targetAngles.x, targetAngles.y, targetAngles.z);
                }
                else
                {
                    obj01.GameObject.Value.transform.position = new Vector3((targetAngles.x * ((float)Screen.width / (float)Screen.height)) - machineStyleDetective.fixHotweenValue, targetAngles.y + machineStyleDetective.fixHotweenValue, targetAngles.z);
                }
                local = false;
                Fsm.Event(finishEvent);
            }
        }
    }
}
