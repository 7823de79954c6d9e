// Stand-in for UnityEngine's MonoBehaviour, coroutines and yield instructions (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal bool done;
		internal float prog;
		public bool isDone { get { return done; } }
		public float progress { get { return prog; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		/// <summary>
		/// Only waits for the end of frame, seconds, WWW, AsyncOperation and other coroutines are
		/// handled, so WaitForFixedUpdate and any other value fall through to true and resume on
		/// the next pass, unlike Unity, which resumes a WaitForFixedUpdate after the next
		/// fixed-rate update.
		/// </summary>
		internal int frame = -1;
		internal bool done;

		internal bool Ready(bool endOfFrame)
		{
			if (endOfFrame) return wait is WaitForEndOfFrame;
			if (wait is WaitForEndOfFrame || frame == Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return true;
		}

		internal void Advance()
		{
			frame = Time.frameCount;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { UnityPlayer.LogException(e); done = true; return; }
				if (!moved) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				wait = y;
				if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			done = true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Activate()
		{
			if (!awoken) { awoken = true; UnityPlayer.Call(this, "Awake", null, false); }
			if (enabledFlag && go.Live && !destroyed) UnityPlayer.Call(this, "OnEnable", null, false);
		}
		internal void Deactivate()
		{
			if (awoken && enabledFlag) UnityPlayer.Call(this, "OnDisable", null, false);
			StopAllCoroutines();
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = UnityPlayer.Invoke(this, methodName, value);
			if (!(r is IEnumerator)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return new Coroutine { done = true }; }
			return StartCoroutine((IEnumerator)r, methodName);
		}
		internal Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = this, method = methodName };
			if (!go.Live || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			UnityPlayer.coroutines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in UnityPlayer.coroutines) if (ReferenceEquals(c.owner, this) && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in UnityPlayer.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			UnityPlayer.invokes.Add(new UnityPlayer.Invocation { target = this, method = methodName, time = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke() { UnityPlayer.invokes.RemoveAll(i => ReferenceEquals(i.target, this)); }
		public void CancelInvoke(string methodName) { UnityPlayer.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName); }
	}
}
