/*
 * Base of the game's managers (TALRIVIASocket, RMS, NRMS). Inst finds the component in the scene
 * or creates a GameObject named after the type that holds it and survives level loads; Init runs
 * once each time Inst takes up a new instance. DestroyInst destroys that object, and the next Inst
 * makes a new one.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInst = null;

	public static T Inst
	{
		get
		{
			if (mInst == null)
			{
				mInst = FindObjectOfType(typeof(T)) as T;
				if (mInst == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					mInst = go.AddComponent<T>();
				}
				(mInst as MonoSingleton<T>).Init();
			}
			return mInst;
		}
	}

	public static void DestroyInst()
	{
		if (mInst != null)
		{
			Destroy(mInst.gameObject);
			mInst = null;
		}
	}

	protected virtual void Init()
	{
	}

	public virtual string ResName
	{
		get
		{
			return typeof(T).Name;
		}
	}
}
