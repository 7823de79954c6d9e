/*
 * Tweens the owner GameObject by an offset from its current position, adjusting the target height
 * on ramps. OnEnter reads the owner's position and adds vector3Add, then lets the four slope
 * handlers override the sum using the static flags of slope_x and slope_z. MoveItem tweens to the
 * result, and finishEvent fires on completion.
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
	[Tooltip("使 用 HoTeewn 移 動 到")]
	[ActionCategory("HoTween")]
    public class HotweenMoveAdd : HoTweenFsmAction
    {
			
		Vector3 tempVC;
		public FsmOwnerDefault obj01;
		/// If false, moves in world coords.
		public Space space = Space.World;

		[Tooltip("目 的 座 標")]
		private Vector3 vector3;

		public FsmVector3 vector3Add;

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

		public AxisRestriction 	axis		;
		

		/// <summary>
		/// A duration of 0 means one second: 0 gives a 1 s tween and 2.5 gives 2.5 s.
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
		
        /// <summary>
        /// Defaults differ from the field initializers: delayTime becomes 1 rather than 0, and
        /// LoopCount becomes 1.
        /// </summary>
        public override void Reset()
        {
            vector3Add = new FsmVector3{UseVariable = true};
            duration = 0;
            space = Space.World;
            easeType = EaseType.Linear;
            delayTime = 1;
			LoopCount = 1;
			axis = AxisRestriction.none;

        }
		
		Vector3 sumVector3;
        public override void OnEnter()
        {
			sumVector3 = new Vector3 (0, 0, 0);

			// Reads the owner's current position and keeps it in vector3 as the base for every
			// slope handler.
			vector3 = Fsm.GetOwnerDefaultTarget(obj01).transform.position;
			// The plain sum is taken unless both isSlope_X and isSlope_Z are set; in that case
			// sumVector3 stays zero unless a handler assigns it.
			if(!slope_x.isSlope_X || !slope_z.isSlope_Z)
				sumVector3 = vector3 + vector3Add.Value;

			// Handlers run in this order, and each one that assigns sumVector3 replaces the result
			// of earlier ones.
			if(slope_x.isNegativeSlope_X)	//x軸 往上斜坡
			{
				AtNegativeSlope_X();
			}

			if(slope_x.isPositionSlope_X)	//x軸 往下斜坡
			{
				AtPositionSlope_X();
			}

			if(slope_z.isNegativeSlope_Z)	//z軸 往上斜坡
			{
				AtNegativeSlope_Z();
			}

			if(slope_z.isPositionSlope_Z)	//z軸 往下斜坡
			{
				AtPositionSlope_Z();
			}
			MoveItem(sumVector3);
        }
		
		/// <summary>
		/// The target is absolute: with Space.Self it is set as localPosition, otherwise as world
		/// position. Loops apply only when isLoop is on, and delayTime postpones the start.
		/// </summary>
		private void MoveItem(Vector3 sumVector3)
		{
			TweenParms parms = new TweenParms();
            if (space == Space.Self)
            {
                parms.Prop("localPosition", sumVector3).OnComplete(CompleteCallBack);
			}
            else
            {
                parms.Prop("position", sumVector3).OnComplete(CompleteCallBack);
			}
			parms.Ease(easeType);
				
				if (isLoop)	parms.Loops(LoopCount, loopType);
				parms.Delay(delayTime);



				HOTween.To(Fsm.GetOwnerDefaultTarget(obj01).transform, Duration, parms);
		}
		
		/// <summary>
		/// Passed to OnComplete so finishEvent fires when the tween ends.
		/// </summary>
		void CompleteCallBack() 
		{
			Fsm.Event(finishEvent);
		}

		/// <summary>
		/// Up-slope along x: a pure backward step (z &lt; 0, x == 0) is raised 0.3 unless isflat,
		/// so (0,1,0) with (0,0,-1) goes to (0,1.3,-1). A pure forward step is lowered 0.3, and
		/// sideways steps and a zero offset use the plain sum. An offset with only a y part leaves
		/// sumVector3 as it was.
		/// </summary>
		void AtNegativeSlope_X()
		{
			if(slope_x.isSlope_X)	//x軸 往上斜坡
			{
				//往後
				if(vector3Add.Value.z < 0)
				{
					if(vector3Add.Value.x == 0)
					{
						if(slope_x.isflat)
						{
							sumVector3 = vector3 + vector3Add.Value;
							Debuger.Log("往後平坦" + sumVector3);
						}
						else
						{
							sumVector3 = vector3 + vector3Add.Value + new Vector3(0, 0.3f, 0);
							Debuger.Log("往後:" + sumVector3);
						}
						return;
					}
				}

				//往前
				if(vector3Add.Value.z > 0)
				{
					if(vector3Add.Value.x == 0)
					{
						sumVector3 = vector3 + vector3Add.Value - new Vector3(0, 0.3f, 0);
						Debuger.Log("往前" + sumVector3);
						return;
					}
				}

				if (vector3Add.Value.x != 0)
				{
					sumVector3 = vector3 + vector3Add.Value;
					Debuger.Log("往左或右:" + sumVector3);
				}
				else if (vector3Add.Value == new Vector3(0, 0, 0))
				{
					sumVector3 = vector3 + vector3Add.Value;
					Debuger.Log("撞牆啦:" + sumVector3);
				}
			}
		}

		/// <summary>
		/// Mirror of the up-slope case for a down-slope on x: forward steps get the isflat check
		/// and +0.3, and backward steps get -0.3.
		/// </summary>
		void AtPositionSlope_X()
		{
			if(slope_x.isSlope_X)	//x軸 往下斜坡
			{
				//往前
				if(vector3Add.Value.z > 0)
				{
					if(vector3Add.Value.x == 0)
					{
						if(slope_x.isflat)
						{
							sumVector3 = vector3 + vector3Add.Value;
							Debuger.Log("往平坦" + sumVector3);
						}
						else
						{
							sumVector3 = vector3 + vector3Add.Value + new Vector3(0, 0.3f, 0);
							Debuger.Log("往前:" + sumVector3);
						}
						return;
					}
				}
				
				//往後
				if(vector3Add.Value.z < 0)
				{
					if(vector3Add.Value.x == 0)
					{
						sumVector3 = vector3 + vector3Add.Value - new Vector3(0, 0.3f, 0);
						Debuger.Log("往後" + sumVector3);
						return;
					}
				}

				if (vector3Add.Value.x != 0)
				{
					sumVector3 = vector3 + vector3Add.Value;
					Debuger.Log("往左或右:" + sumVector3);
				}
				else if (vector3Add.Value == new Vector3(0, 0, 0))
				{
					sumVector3 = vector3 + vector3Add.Value;
					Debuger.Log("撞牆啦:" + sumVector3);
				}
			}
		}


		/// <summary>
		/// Same rules on a z slope with the axes swapped: pure left steps (x &lt; 0, z == 0) are
		/// raised unless isflat, pure right steps are lowered by 0.3, and steps with a z part use
		/// the plain sum.
		/// </summary>
		void AtNegativeSlope_Z()
		{
			if(slope_z.isSlope_Z)	//z軸 往上斜坡
			{
				//往左
				if(vector3Add.Value.x < 0)
				{
					if(vector3Add.Value.z == 0)
					{
						if(slope_z.isflat)
						{
							sumVector3 = vector3 + vector3Add.Value;
							Debuger.Log("往左平坦" + sumVector3);
						}
						else
						{
							sumVector3 = vector3 + vector3Add.Value + new Vector3(0, 0.3f, 0);
							Debuger.Log("往左:" + sumVector3);
						}
						return;
					}
				}
				
				//往右
				if(vector3Add.Value.x > 0)
				{
					if(vector3Add.Value.z == 0)
					{
						sumVector3 = vector3 + vector3Add.Value - new Vector3(0, 0.3f, 0);
						Debuger.Log("往右" + sumVector3);
						return;
					}
				}

				if (vector3Add.Value.z != 0)
				{
					sumVector3 = vector3 + vector3Add.Value;
					Debuger.Log("往前或後:" + sumVector3);
				}
				else if (vector3Add.Value == new Vector3(0, 0, 0))
				{
					sumVector3 = vector3 + vector3Add.Value;
					Debuger.Log("撞牆啦:" + sumVector3);
				}
			}
		}

		/// <summary>
		/// Down-slope on z: pure right steps get the isflat check and +0.3, pure left steps get
		/// -0.3, and other steps follow the z up-slope case.
		/// </summary>
		void AtPositionSlope_Z()
		{
			if(slope_z.isSlope_Z)	//z軸 往下斜坡
			{
				//往右
				if(vector3Add.Value.x > 0)
				{
					if(vector3Add.Value.z == 0)
					{
						if(slope_z.isflat)
						{
							sumVector3 = vector3 + vector3Add.Value;
							Debuger.Log("往右平坦" + sumVector3);
						}
						else
						{
							sumVector3 = vector3 + vector3Add.Value + new Vector3(0, 0.3f, 0);
							Debuger.Log("往右:" + sumVector3);
						}
						return;
					}
				}

				//往左
				if(vector3Add.Value.x < 0)
				{
					if(vector3Add.Value.z == 0)
					{
						sumVector3 = vector3 + vector3Add.Value - new Vector3(0, 0.3f, 0);
						Debuger.Log("往右" + sumVector3);
						return;
					}
				}

				if (vector3Add.Value.z != 0)
				{
					sumVector3 = vector3 + vector3Add.Value;
					Debuger.Log("往前或後:" + sumVector3);
				}
				else if (vector3Add.Value == new Vector3(0, 0, 0))
				{
					sumVector3 = vector3 + vector3Add.Value;
					Debuger.Log("撞牆啦:" + sumVector3);
				}
			}
		}

        
    }
	
}
