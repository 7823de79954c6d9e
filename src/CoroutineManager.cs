/*
 * Creates its one host object on the first call, keeps it across scene loads, and starts every
 * coroutine on that same component.
 */
using UnityEngine;
using System.Collections;

// 不屬於任何場景物件的協程, 放在常駐的隱藏物件上執行
public class CoroutineManager : MonoBehaviour
{
	private static CoroutineManager mInst;

	public static Coroutine StartCoroutineEx(IEnumerator routine)
	{
		if (mInst == null)
		{
			GameObject go = new GameObject("CoroutineManager");
			DontDestroyOnLoad(go);
			mInst = go.AddComponent<CoroutineManager>();
		}
		return mInst.StartCoroutine(routine);
	}
}
