// Stand-in for the Unity engine's player loop: settings, frame stepping and test input (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class UnityPlayer
	{
		static readonly string Root = Path.Combine(Path.GetTempPath(), "game-data");
		public static string ResourcesPath = FindResources();
		public static string PersistentDataPath = Path.Combine(Root, "persistent");
		public static string DataPath = Path.Combine(Root, "data");
		public static string StreamingAssetsPath = Path.Combine(Root, "data", "StreamingAssets");
		public static string TemporaryCachePath = Path.Combine(Root, "cache");
		/// <summary>
		/// Fixed at Android here, where Unity reports the platform it actually runs on.
		/// </summary>
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		/// <summary>
		/// Fixed defaults here, where Unity reads the size of the device's screen.
		/// </summary>
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		public static int FrameRate = 60;
		public static bool InternetReachable = true;
		public static string DeviceUniqueIdentifier = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
		public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
		public static Dictionary<string, object> AndroidAnswers = new Dictionary<string, object>();
		public static Action<string> Log = Console.WriteLine;

		public static string LoadedLevel;
		public static event Action<string> LevelLoaded;
		public static readonly List<string> Levels = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static string Clipboard = "";

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<AsyncOperation> levelLoads = new List<AsyncOperation>();
		internal static readonly List<KeyValuePair<GameObject, GameObject>> stays = new List<KeyValuePair<GameObject, GameObject>>();
		internal static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
		internal static readonly List<string> clicksNow = new List<string>(), clicksNext = new List<string>();
		internal static bool controlNow, controlNext;
		internal static float frameTime, deltaTime, offset;
		internal static int frameCount;
		static readonly Stopwatch clock = Stopwatch.StartNew();

		internal class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

		internal static float Now { get { return (float)clock.Elapsed.TotalSeconds + offset; } }

		static string FindResources()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "Resources");
				if (Directory.Exists(p)) return p;
			}
			return Path.Combine(AppContext.BaseDirectory, "Resources");
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); delayedDestroy.Clear();
			levelLoads.Clear(); stays.Clear(); keysNow.Clear(); keysNext.Clear(); clicksNow.Clear(); clicksNext.Clear(); Levels.Clear(); OpenedUrls.Clear();
			LoadedLevel = null; LevelLoaded = null; QuitRequested = false; Clipboard = ""; controlNow = controlNext = false;
			offset = 0; frameTime = deltaTime = 0; frameCount = 0; clock.Restart();
			Resources.cache.Clear();
			PlayerPrefs.Reload();
		}

		public static void AdvanceTime(float seconds) { offset += seconds; }
		public static void PressKey(KeyCode key, bool control = false) { keysNext.Add(key); controlNext |= control; }
		public static void ClickGui(string text) { clicksNext.Add(text); }
		public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }
		public static void Pause(bool pause) { Broadcast("OnApplicationPause", pause); }
		public static void Collide(GameObject a, GameObject b, bool exit = false)
		{
			string m = exit ? "OnCollisionExit" : "OnCollisionEnter";
			a.SendMessage(m, new Collision { other = b }, SendMessageOptions.DontRequireReceiver);
			b.SendMessage(m, new Collision { other = a }, SendMessageOptions.DontRequireReceiver);
		}
		public static void Trigger(GameObject a, GameObject b, bool exit = false)
		{
			string m = exit ? "OnTriggerExit" : "OnTriggerEnter";
			if (exit) stays.RemoveAll(p => p.Key == a && p.Value == b); else stays.Add(new KeyValuePair<GameObject, GameObject>(a, b));
			// A missing collider is added as a BoxCollider so that the message has an argument.
			// Unity sends trigger messages only from physics contacts between colliders that
			// already exist.
			a.SendMessage(m, b.collider ?? b.AddComponent<BoxCollider>(), SendMessageOptions.DontRequireReceiver);
			b.SendMessage(m, a.collider ?? a.AddComponent<BoxCollider>(), SendMessageOptions.DontRequireReceiver);
		}
		static void Broadcast(string method, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.awoken && !mb.destroyed && mb.go.Live) Call(mb, method, arg, false);
		}

		public static void RunFor(float seconds)
		{
			float end = Now + seconds;
			do Frame(); while (Now < end);
		}
		public static bool RunUntil(Func<bool> done, float timeoutSeconds)
		{
			float end = Now + timeoutSeconds;
			while (!done())
			{
				if (Now >= end) return false;
				Frame();
			}
			return true;
		}
		static void Frame()
		{
			float start = Now;
			Step();
			int wait = (int)((1f / FrameRate - (Now - start)) * 1000);
			if (wait > 0) Thread.Sleep(wait);
		}

		public static void Step()
		{
			frameCount++;
			float now = Now;
			// Unlike Unity, deltaTime here is not capped by Time.maximumDeltaTime. So
			// AdvanceTime(15) gives the next frame a delta of about 15 seconds.
			deltaTime = frameCount == 1 ? 1f / FrameRate : now - frameTime;
			frameTime = now;
			keysNow.Clear(); keysNow.UnionWith(keysNext); keysNext.Clear();
			clicksNow.Clear(); clicksNow.AddRange(clicksNext); clicksNext.Clear();
			controlNow = controlNext; controlNext = false;

			List<MonoBehaviour> list = behaviours.Where(Runs).ToList();
			foreach (MonoBehaviour mb in list)
				if (!mb.started && Runs(mb) && !Doomed(mb))
				{
					mb.started = true;
					object r = Invoke(mb, "Start", null);
					if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r, "Start");
				}
			// FixedUpdate runs once per Step here. Unity runs it on a fixed timestep, zero or more
			// times per frame.
			Phase(list, "FixedUpdate");
			// OnTriggerStay goes once per Step to each pair that Trigger registered and has not
			// exited. Unity sends it once per physics step for colliders that overlap.
			foreach (var p in stays.Where(p => !p.Key.destroyed && !p.Value.destroyed).ToList()) { p.Key.SendMessage("OnTriggerStay", p.Value.collider, SendMessageOptions.DontRequireReceiver); p.Value.SendMessage("OnTriggerStay", p.Key.collider, SendMessageOptions.DontRequireReceiver); }
			Phase(list, "Update");
			RunCoroutines(false);
			foreach (Invocation i in invokes.Where(i => i.time <= frameTime).ToList())
			{
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				if (!i.target.destroyed) Call(i.target, i.method, null, false);
			}
			Phase(list, "LateUpdate");
			Phase(list, "OnGUI");
			Event.current = null;
			clicksNow.Clear();
			RunCoroutines(true);

			foreach (var d in delayedDestroy.Where(d => d.Value <= frameTime).ToList()) { delayedDestroy.Remove(d); pendingDestroy.Add(d.Key); }
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(g => g.destroyed);
			foreach (AsyncOperation op in levelLoads.ToList())
			{
				op.prog = Math.Min(0.9f, op.prog + 0.3f);   // loads over three frames, then waits for activation at 0.9
				if (op.prog >= 0.9f && op.allowSceneActivation) { levelLoads.Remove(op); LoadLevelNow(op.level); op.prog = 1; op.done = true; }
			}
		}

		// Destroyed in Awake: Start never runs.
		static bool Doomed(MonoBehaviour mb)
		{
			for (Transform t = mb.transform; t != null; t = t.parent)
				if (pendingDestroy.Exists(o => ReferenceEquals(o, t.gameObject))) return true;
			return pendingDestroy.Exists(o => ReferenceEquals(o, mb));
		}
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.awoken && mb.go.Live; }
		static void Phase(List<MonoBehaviour> list, string method)
		{
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.started || !Runs(mb)) continue;
				if (method == "OnGUI") Event.current = new Event(keysNow.Count > 0 ? EventType.KeyDown : EventType.Repaint, keysNow.FirstOrDefault(), controlNow);
				Call(mb, method, null, false);
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && c.Ready(endOfFrame)) c.Advance();
			coroutines.RemoveAll(c => c.done);
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToList()) DestroyNow(t.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = o as Component;
			MonoBehaviour mb = o as MonoBehaviour;
			if (mb != null && mb.awoken && !comp.go.isTemplate)
			{
				if (mb.enabledFlag && comp.go.activeInHierarchy) Call(mb, "OnDisable", null, false);
				mb.StopAllCoroutines();
				Call(mb, "OnDestroy", null, false);
				invokes.RemoveAll(i => ReferenceEquals(i.target, mb));
			}
			if (comp != null && !(comp is Transform)) comp.go.components.Remove(comp);
			o.destroyed = true;
		}

		internal static void QueueLevel(AsyncOperation op) { levelLoads.Add(op); }
		static void LoadLevelNow(string level)
		{
			foreach (GameObject go in objects.ToList()) if (go.transform.parent == null && !go.persistent && !go.destroyed) DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			if (!Levels.Contains(level)) Levels.Add(level);
			LoadedLevel = level;
			if (LevelLoaded != null) LevelLoaded(level);
			// The argument is the level's place in the order levels were first loaded here. Unity
			// passes the level's build index.
			Broadcast("OnLevelWasLoaded", Levels.IndexOf(level));
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "|" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}
		internal static object Invoke(object target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}
		internal static bool Call(Component target, string name, object arg, bool coroutine)
		{
			if (FindMethod(target.GetType(), name) == null) return false;
			object r = Invoke(target, name, arg);
			if (coroutine && r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r, name);
			return true;
		}
		internal static void LogException(Exception e) { Log("Exception: " + e); }

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static bool IsNamed(Type t, string name) { return t.Name == name || t.FullName == name; }
		internal static Type FindType(string name, Type baseType)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
				t = all.FirstOrDefault(x => IsNamed(x, name) && baseType.IsAssignableFrom(x));
				if (t != null) break;
			}
			if (t != null) types[name] = t;
			return t;
		}
	}
}
