/*
 * Moves the owner object with a HOTween tween and then sends finishEvent. The target is an
 * optional vector offset, plus a reference object's position when one is set. OnEnter records the
 * real start time and arms the timeout flag before MoveItem builds and starts the tween. The
 * tween's completion callback sends finishEvent while that flag is still set. OnUpdate is the
 * fallback: once the delay plus the duration plus half a second has passed in real time, it snaps
 * the object to the target, clears the flag and sends finishEvent itself.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Holoville.HOTween;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("HoTween")]
    [Tooltip("使 用 HoTeewn 移 動 到")]
    public class HotweenMoveTo : HoTweenFsmAction
    {

        public FsmOwnerDefault obj01;
        public FsmGameObject transformPosition;
        public Space space;


        [Tooltip("目 的 座 標")]
        public FsmVector3 vector3Position;

        public EaseType easeType = EaseType.Linear;

        /// <summary>
        /// Real time at OnEnter, the start point for the fallback in OnUpdate.
        /// </summary>
        private float realtime;
        private GameObject go;
        private Vector3 pos;
        /// <summary>
        /// True from OnEnter until the fallback fires; the completion callback only sends
        /// finishEvent while it is set.
        /// </summary>
        private bool timeout = false;
        /// <summary>
        /// Records whether the tween drove localPosition, so the fallback snaps in the same space.
        /// </summary>
        private bool local = false;

        [Tooltip("移 動 的 時 間")]
        public float duration = 0f;

        [Tooltip("動 作 延 遲 的 時 間")]
        public float delayTime;
        public bool isLoop;
        public LoopType loopType;

        [Tooltip("循 環 的 次 數")]
        public int LoopCount;

        /// <summary>
        /// Zero means unset and gives one second: duration 0 yields 1.0 and duration 2.5 yields
        /// 2.5. The tween and the timeout both read this property rather than the field.
        /// </summary>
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
            transformPosition = new FsmGameObject { UseVariable = true };
            vector3Position = new FsmVector3 { UseVariable = true };
            duration = 0f;
            space = Space.World;
            easeType = EaseType.Linear;
            delayTime = 1f;
            LoopCount = 1;
        }

        public override void OnEnter()
        {
            local = false;
            timeout = true;
            realtime = Time.realtimeSinceStartup;
            MoveItem();
        }

        private void MoveItem()
        {
            go = Fsm.GetOwnerDefaultTarget(obj01);

            // With no target object, no tween is built.
            if (go == null)
            {
                return;
            }

            // IsNone means no variable is bound, so the offset falls back to zero.
            pos = vector3Position.IsNone ? Vector3.zero : vector3Position.Value;

            // Unity's object test also skips a reference object that has been destroyed.
            if (!transformPosition.IsNone && transformPosition.Value)
            {
                if (space == Space.World || go.transform.parent == null)
                {
                    pos = transformPosition.Value.transform.position + pos;
                }
                else
                {
                    // In Self space with a parent, the reference's world position is converted
                    // into the parent's local space, so it can serve as a localPosition target.
                    pos = go.transform.parent.InverseTransformPoint(transformPosition.Value.transform.position) + pos;
                }
            }

            TweenParms parms = new TweenParms();

            if (space == Space.Self)
            {
                Debuger.Log("Hotween's localPosition MoveTo");
                Debuger.Log("x : " + pos.x);
                Debuger.Log("y : " + pos.y);
                Debuger.Log("z : " + pos.z);

                local = true;

                parms.Prop("localPosition", new Vector3(pos.x, pos.y, pos.z))
                .OnComplete(CompleteCallBack);
            }
            else
            {
                Debuger.Log("Hotween's Position MoveTo");

                // The world target is not used raw. x is multiplied by the screen aspect ratio and
                // reduced by fixHotweenValue, and y is raised by that value. At 1920x1080 the
                // ratio is about 1.778, so x = 2 becomes about 3.556 minus the offset.
                parms.Prop("position", new Vector3((pos.x * ((float)Screen.width / (float)Screen.height)) - machineStyleDetective.fixHotweenValue, pos.y + machineStyleDetective.fixHotweenValue, pos.z))
                .OnComplete(CompleteCallBack);
            }

            parms.Ease(easeType);

            if (isLoop)
            {
                parms.Loops(LoopCount, loopType);
            }

            parms.Delay(delayTime);

            // Uses Duration, so an unset time still gives a one-second tween.
            HOTween.To(go.transform, Duration, parms);
        }
        private void CompleteCallBack()
        {
            Debuger.Log("CompleteCallBack");
            // Sends only while timeout is still armed, that is, before OnUpdate's fallback has
            // fired.
            if (timeout) Fsm.Event(finishEvent);
        }

        public override void OnUpdate()
        {

            // Uses real time, which Time.timeScale does not affect. With the Reset defaults (delay
            // 1, duration 0 read as 1), the fallback fires 2.5 seconds after OnEnter.
            if ((Time.realtimeSinceStartup - realtime) >= delayTime + Duration + 0.5f && timeout)
            {
                timeout = false;
                Debuger.Log("TimeOut");
                // Snaps to the same target the tween was given, using the same space and the same
                // aspect and offset mapping as MoveItem.
                if (local)
                {
                    go.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
                }
                else
                {
                    go.transform.position = new Vector3((pos.x * ((float)Screen.width / (float)Screen.height)) - machineStyleDetective.fixHotweenValue, pos.y + machineStyleDetective.fixHotweenValue, pos.z);
                }
                local = false;
                Fsm.Event(finishEvent);
            }
        }
    }
}
