// Stand-in helper for the platform SDKs (Facebook, Google IAB): delivers their answers on the engine's frame loop, as the native plugins answer asynchronously.
using System;
using System.Collections;
using UnityEngine;

public class SdkLoop : MonoBehaviour
{
	static SdkLoop driver;

	public static void Run(IEnumerator routine)
	{
		if (driver == null)
		{
			GameObject go = new GameObject("SdkLoop");
			UnityEngine.Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<SdkLoop>();
		}
		driver.StartCoroutine(routine);
	}

	public static void Post(Action action) { Run(Later(action)); }

	static IEnumerator Later(Action action)
	{
		yield return null;
		action();
	}
}
