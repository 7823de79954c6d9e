/*
 * Copies a PlayMaker integer into Unity's anti-aliasing sample count when the state is entered,
 * and again every frame while the state stays active.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.QualitySettings)]
	[Tooltip("Sets the antialiasing level.")]
	public class SetAntialiasingLevel : FsmStateAction
	{

		[RequiredField]
		[Tooltip("AntiAliasing filter can be set to either 0,2,4 or 8. This coresponds to the number of multisamples used per pixel.")]
		public FsmInt antialiasingLevel;



		public override void Reset()
		{
			antialiasingLevel = 0;
		}

		public override void OnEnter()
		{
			DoSetantialiasingLevel();
		}

		/// <summary>
		/// Reapplying each frame keeps the setting in step if the variable changes while the state
		/// runs.
		/// </summary>
		public override void OnUpdate()
		{
			DoSetantialiasingLevel();
		}

		void DoSetantialiasingLevel()
		{
			QualitySettings.antiAliasing = antialiasingLevel.Value;
		}
	}
}
