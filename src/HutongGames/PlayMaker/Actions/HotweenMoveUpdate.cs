/*
 * Keeps the owner object following a target position by starting a fresh HOTween tween toward it
 * on entry and again on every update. The target is the optional vector, plus a reference object's
 * position when one is set. For Self space with a parent, that position is converted into the
 * parent's local space. OnEnter turns off HOTween's overwrite manager and caches the target
 * object, and OnExit kills every tween on its transform. The action never sends a finish event.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Holoville.HOTween;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("HoTween")]
    [Tooltip("使 用 HoTeewn 實 時 更 新 ")]
    public class HotweenMoveUpdate : FsmStateAction
    {

        public FsmOwnerDefault obj01;

        public FsmGameObject transformPosition;

        public FsmVector3 vectorPosition;

        public Space space;

        TweenParms parms;
        float myTime;

        [Tooltip("移 動 的 時 間")]
        public float duration = 0f;

        public UpdateType updateType = UpdateType.Update;

        GameObject go;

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
            vectorPosition = new FsmVector3 { UseVariable = true };
            duration = 0f;
            space = Space.World;
            updateType = UpdateType.Update;

        }

        public override void OnEnter()
        {
            // Turned off before the first tween, so the tweens created each frame on the same
            // transform are not handled by HOTween's overwrite manager.
            HOTween.EnableOverwriteManager(false);
            go = Fsm.GetOwnerDefaultTarget(obj01);
            MoveItem();
        }

        public override void OnUpdate()
        {
            // Rebuilds the target every frame, so a moving reference object is followed.
            MoveItem();
        }

        private void MoveItem()
        {
            Vector3 pos = vectorPosition.IsNone ? Vector3.zero : vectorPosition.Value;

            if (!transformPosition.IsNone)
            {
                Debuger.Log("進來*******");

                // A bound but missing or destroyed reference leaves the target as the raw vector.
                if (transformPosition.Value)
                {
                    if (space == Space.World || go.transform.parent == null)
                    {
                        pos = transformPosition.Value.transform.position + pos;
                    }
                    else
                    {
                        pos = go.transform.parent.InverseTransformPoint(transformPosition.Value.transform.position) + pos;
                    }
                }


            }

            parms = new TweenParms();

            if (space == Space.Self)
            {
                parms.Prop("localPosition", new Vector3(pos.x, pos.y, pos.z));
            }
            else
            {
                // Uses the same aspect-ratio and fixHotweenValue mapping as the other move
                // actions. For example, x = 1 at 16:9 becomes about 1.778 minus the offset.
                parms.Prop("position", new Vector3((pos.x * ((float)Screen.width / (float)Screen.height)) - machineStyleDetective.fixHotweenValue, pos.y + machineStyleDetective.fixHotweenValue, pos.z));
            }

            // With AutoKill off, finished tweens stay alive until the Kill in OnExit removes them.
            parms.AutoKill(false);
            parms.UpdateType(updateType);

            HOTween.To(go.transform, Duration, parms);
        }

        public override void OnExit()
        {
            // Kills every HOTween tween on this transform, including tweens started by other
            // actions on the same object.
            HOTween.Kill(go.transform);
        }
    }
}
