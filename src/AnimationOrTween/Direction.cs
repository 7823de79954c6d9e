using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Animation direction -- forward, reverse, or toggle.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do with an object that's been disabled.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Determines what are conditions to enable the object
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
