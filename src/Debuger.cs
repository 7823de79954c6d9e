/*
 * The game's log switch: Log passes its message on to Debug.Log while EnableLog is true.
 */
using UnityEngine;

public static class Debuger
{
	public static bool EnableLog = true;

	public static void Log(object message)
	{
		if (EnableLog)
		{
			Debug.Log(message);
		}
	}
}
