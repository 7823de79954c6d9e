using UnityEngine;

// Builds, in code, the objects that scene "Main" holds and the jobs look up.
public static class MainScene
{
	public static void Build()
	{
		UnityPlayer.Reset();
	}
}
