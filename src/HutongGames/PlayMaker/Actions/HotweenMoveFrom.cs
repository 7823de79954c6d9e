/*
 * Makes the owner GameObject start from a chosen position and tween back to where it is now, using
 * HOTween.From. The start is vector3Position, optionally offset from another object's position.
 * MoveItem builds the parameters, and finishEvent fires from CompleteCallBack when the tween ends.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;
using EaseType = Holoville.HOTween.EaseType;
using LoopType = Holoville.HOTween.LoopType;
using Space = UnityEngine.Space;
using TweenCallback = Holoville.HOTween.Core.TweenDelegate.TweenCallback;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("使 用 HoTeewn 來 自 於")]
	[ActionCategory("HoTween")]
	public class HotweenMoveFrom : HoTweenFsmAction
    {	
		public FsmOwnerDefault obj01;

		/// If false, moves in world coords.
		public Space space = Space.World;

		/// If defined then position is world position relative to this object.
		/// If we define transformPosition then vector3Position is used as a local offset.
		public FsmGameObject transformPosition;

		[Tooltip("開 始 的 座 標")]
		public FsmVector3 vector3Position;
		
		//hotween 屬性
		public EaseType		easeType 	= EaseType.Linear;

		[Tooltip("移 動 的 時 間")]
		public float		duration	= 0;
		
		[Tooltip("動 作 延 遲 的 時 間")]
		public float		delayTime;
		
		public bool			isLoop		;
		public LoopType		loopType 	= LoopType.Restart;
		
		[Tooltip("循 環 的 次 數")]
		public int			LoopCount;
		
		
		/// <summary>
		/// Zero duration maps to one second.
		/// </summary>
		public float Duration
		{
			get
			{
				return (duration == 0) ? 1f : duration;
			}
			set
			{
				duration = value;
			}
		}
		
		public override void Reset()
		{
			transformPosition = new FsmGameObject{UseVariable = true};
			vector3Position = new FsmVector3{UseVariable = true};
			duration = 0;
			space = Space.World;
			easeType = EaseType.Linear;
			delayTime = 1;
			LoopCount = 1;
		}
		
		public override void OnEnter()
		{
			MoveItem();
		}
		
		private void MoveItem()
		{
            // Without an owner nothing is tweened, and finishEvent is never sent.
            var go = Fsm.GetOwnerDefaultTarget(obj01);
            if (go == null)
                return;
			
			Vector3 startPosition = vector3Position.IsNone ? Vector3.zero : vector3Position.Value;
			
			// With a reference object, the start is its position plus vector3Position. In world
			// space this is used directly; in Self space it is converted into the parent's local
			// coordinates, falling back to world when there is no parent.
			if (!transformPosition.IsNone && transformPosition.Value)
			{
				startPosition = (space == Space.World || go.transform.parent == null)
					? transformPosition.Value.transform.position + startPosition
						: go.transform.parent.InverseTransformPoint(transformPosition.Value.transform.position) + startPosition;
			}
			
			
			//hotween 內移動部分
			TweenParms parms = new TweenParms();
			if (space == Space.Self)
			{
				parms.Prop("localPosition", new Vector3(startPosition.x,startPosition.y,startPosition.z)).OnComplete(CompleteCallBack);
			}
			else
			{
				// World-space starts are adjusted: x is scaled by the screen aspect and shifted by
				// machineStyleDetective.fixHotweenValue, and y is shifted up by it. On 1920x1080,
				// for example, x 1 becomes about 1.778 minus that value.
				parms.Prop("position", new Vector3(startPosition.x*((float)Screen.width/(float)Screen.height) - machineStyleDetective.fixHotweenValue,startPosition.y + machineStyleDetective.fixHotweenValue,startPosition.z)).OnComplete(CompleteCallBack);
			}
			
			parms.Ease(easeType);
			
			if (isLoop) parms.Loops(LoopCount, loopType);
			
			parms.Delay(delayTime);
			//設定要動的物件
			
			HOTween.From(go.transform, Duration, parms);
		}

		void CompleteCallBack() 
		{
			Fsm.Event(finishEvent);
		}
    }
}
