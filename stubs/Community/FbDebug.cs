// Stand-in for the Facebook SDK's FbDebug logger.
using UnityEngine;

public static class FbDebug
{
	public static void Log(string msg) { Debug.Log(msg); }
}
