/*
 * Shared base for HoTween PlayMaker actions: it holds the start and finish events and flags, and
 * its helpers pair a tween with a HoTweenFSMEvents component on the owner. OnEnterHoTween attaches
 * and numbers that component, IsLoop marks it looping, and OnExitHoTween removes it and may
 * complete the owner's tweens.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;
using Space = UnityEngine.Space;
using TweenCallback = Holoville.HOTween.Core.TweenDelegate.TweenCallback;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("HoTween base action - don't use!")]
    public abstract class HoTweenFsmAction : FsmStateAction
    {
        [ActionSection("Events")]
        public FsmEvent startEvent;
        public FsmEvent finishEvent;

        [Tooltip("Setting this to true will allow the animation to continue independent of the current time which is helpful for animating menus after a game has been paused by setting Time.timeScale=0.")]
        public FsmBool realTime;
        public FsmBool stopOnExit;
        public FsmBool loopDontFinish;

        public enum AxisRestriction { none, x, y, z, xy, xz, yz }

        internal HoTweenFSMEvents hotweenEvents;

        protected string hotweenType = string.Empty;

        protected int hotweenID = -1;

        public override void Reset()
        {
            startEvent = null;
            finishEvent = null;
            realTime = new FsmBool { Value = false };
            stopOnExit = new FsmBool { Value = true };
            loopDontFinish = new FsmBool { Value = true };
            hotweenType = string.Empty;
        }

        protected void OnEnterHoTween(FsmOwnerDefault anOwner)
        {
            var go = Fsm.GetOwnerDefaultTarget(anOwner);
            if (go == null)
                return;
            // Every call adds a new component, and the shared static counter gives it an id unique
            // across all actions, so the third call anywhere gets id 3. Both sides store the id so
            // completion callbacks can be matched.
            hotweenEvents = go.AddComponent<HoTweenFSMEvents>();
            hotweenEvents.hotweenFSMAction = this;
            HoTweenFSMEvents.hotweenIDCount++;
            hotweenID = HoTweenFSMEvents.hotweenIDCount;
            hotweenEvents.hotweenID = HoTweenFSMEvents.hotweenIDCount;
            hotweenEvents.donotfinish = loopDontFinish.IsNone? false:loopDontFinish.Value;
        }

        /// <summary>
        /// Does nothing until OnEnterHoTween has attached the component.
        /// </summary>
        protected void IsLoop(bool aValue)
        {
            if (hotweenEvents != null)
            {
                hotweenEvents.islooping = aValue;
            }
        }

        protected void OnExitHoTween(FsmOwnerDefault anOwner)
        {
            var go = Fsm.GetOwnerDefaultTarget(anOwner);
            if (go == null)
                return;

            if (hotweenEvents)
            {
                UnityEngine.Object.Destroy(hotweenEvents);
            }
            // Completing is the default: a stopOnExit with no value behaves like true, and only an
            // explicit false lets the owner's tweens keep running after the state exits.
            if (stopOnExit.IsNone)
            {
                HOTween.Complete(go);
            }
            else if (stopOnExit.Value)
            {
                HOTween.Complete(go);
            }
        }
	}
}
