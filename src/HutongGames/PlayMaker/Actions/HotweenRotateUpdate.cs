/*
 * Starts one HOTween tween that turns the owner object toward target angles. The angles are an
 * optional vector, plus a reference object's world Euler angles when one is set. In Self space
 * with a parent, the parent's world Euler angles are subtracted, and the tween drives
 * localRotation; otherwise it drives world rotation. The tween is built only on entry, and the
 * update loop it runs in is selectable. The action calls Finish only when there is no target
 * object.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Holoville.HOTween;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("HoTween")]
    [Tooltip("使 用 HoTeewn 旋 轉 更 新")]
    public class HotweenRotateUpdate : FsmStateAction
    {

        public FsmOwnerDefault obj01;
        public FsmGameObject transformRotation;
        public Space space;
        public FsmVector3 vector3Rotate;

        [Tooltip("旋 動 的 時 間")]
        public float duration;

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

        public UpdateType updateType = UpdateType.Update;

        GameObject go;

        public override void Reset()
        {

            transformRotation = new FsmGameObject { UseVariable = true };
            vector3Rotate = new FsmVector3 { UseVariable = true };
            // Reset gives 1 here, where the other HOTween actions reset to 0; Duration treats both
            // as one second.
            duration = 1f;
            space = Space.World;
            updateType = UpdateType.Update;
        }

        public override void OnEnter()
        {
            RotateItem();
        }

        private void RotateItem()
        {
            go = Fsm.GetOwnerDefaultTarget(obj01);

            if (go == null)
            {
                // Ends the action when no object resolves, so no tween starts.
                Finish();
                return;
            }

            Vector3 angles = vector3Rotate.IsNone ? Vector3.zero : vector3Rotate.Value;

            if (!transformRotation.IsNone && transformRotation.Value)
            {
                if (space == Space.World || go.transform.parent == null)
                {
                    angles = transformRotation.Value.transform.eulerAngles + angles;
                }
                else
                {
                    // This subtracts Euler angles axis by axis. For example, a reference at (0,
                    // 90, 0) under a parent at (0, 30, 0), with no offset, gives a local (0, 60,
                    // 0).
                    angles = transformRotation.Value.transform.eulerAngles - go.transform.parent.eulerAngles + angles;
                }

            }

            TweenParms parms = new TweenParms();

            if (space == Space.Self)
            {
                parms.Prop("localRotation", new Vector3(angles.x, angles.y, angles.z));
            }
            else
            {
                parms.Prop("rotation", new Vector3(angles.x, angles.y, angles.z));
            }

            // Sets which loop HOTween advances this tween in, as chosen in the inspector.
            parms.UpdateType(updateType);

            HOTween.To(go.transform, Duration, parms);
        }
    }
}
