// Stand-in for HOTween v1's tween engine: HOTween, Tweener, the frame driver and the value plugin (HOTween is not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	public class HOTween
	{
		internal static List<Tweener> tweens = new List<Tweener>();
		static HOTweenDriver driver;
		static bool overwrite;

		public static void Init(bool permanentInstance)
		{
			if (driver != null) return;
			GameObject go = new GameObject("HOTween");
			if (permanentInstance) UnityEngine.Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<HOTweenDriver>();
		}

		public static void EnableOverwriteManager(bool enable) { overwrite = enable; }

		public static Tweener To(object target, float duration, string propName, object value)
		{
			return To(target, duration, new TweenParms().Prop(propName, value));
		}

		public static Tweener To(object target, float duration, TweenParms parms) { return Add(new Tweener(target, duration, parms, false)); }

		public static Tweener From(object target, float duration, TweenParms parms) { return Add(new Tweener(target, duration, parms, true)); }

		static Tweener Add(Tweener t)
		{
			Init(true);
			if (overwrite) foreach (Tweener o in tweens.ToArray()) if (o.target == t.target) o.RemoveProps(t);
			tweens.Add(t);
			return t;
		}

		public static int Complete(object target)
		{
			int n = 0;
			foreach (Tweener t in tweens.ToArray())
			{
				if (t.target != target || t.isComplete) continue;
				t.Complete();
				n++;
			}
			tweens.RemoveAll(t => t.isComplete && t.parms.autoKill);
			return n;
		}

		public static int Kill()
		{
			int n = tweens.Count;
			tweens.Clear();
			return n;
		}

		public static int Kill(object target) { return tweens.RemoveAll(t => t.target == target); }

		public static int Restart()
		{
			foreach (Tweener t in tweens) t.Restart();
			return tweens.Count;
		}

		internal static void Update(float dt)
		{
			foreach (Tweener t in tweens.ToArray())
			{
				UnityEngine.Object uo = t.target as UnityEngine.Object;
				if ((object)uo != null && uo == null) tweens.Remove(t);
				else if (tweens.Contains(t)) t.Update(dt);
			}
			tweens.RemoveAll(t => t.isComplete && t.parms.autoKill);
		}

		internal static void DriverGone() { driver = null; tweens.Clear(); }
	}

	public class Tweener
	{
		internal object target;
		internal TweenParms parms;
		internal bool isComplete;
		List<PropertyPlugin> plugs = new List<PropertyPlugin>();
		float duration, elapsed;
		int completedLoops;
		bool started;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			this.target = target;
			this.duration = Math.Max(duration, 0.0001f);
			this.parms = parms;
			foreach (KeyValuePair<string, object> kv in parms.props) plugs.Add(new PropertyPlugin(target, kv.Key, kv.Value));
			if (!isFrom) return;
			started = true;
			foreach (PropertyPlugin p in plugs)
			{
				p.startVal = p.endVal;
				p.endVal = p.Get();
				p.Set(p.startVal);
			}
		}

		int TotalLoops { get { return parms.loops < 0 ? -1 : Math.Max(parms.loops, 1); } }

		/// <summary>
		/// Progress is applied exactly as given, so every tween here moves linearly; HOTween would
		/// first pass the fraction through the tween's ease curve.
		/// </summary>
		void Apply(float f, int loop)
		{
			if (parms.loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
			foreach (PropertyPlugin p in plugs) p.Apply(f);
		}

		void Begin()
		{
			if (started) return;
			started = true;
			foreach (PropertyPlugin p in plugs) p.startVal = p.Get();
		}

		internal void Update(float dt)
		{
			if (isComplete) return;
			elapsed += dt;
			if (elapsed < parms.delay) return;
			Begin();
			float t = elapsed - parms.delay - completedLoops * duration;
			while (t >= duration)
			{
				completedLoops++;
				Apply(1f, completedLoops - 1);
				if (TotalLoops >= 0 && completedLoops >= TotalLoops)
				{
					End();
					return;
				}
				if (parms.onStepComplete != null) parms.onStepComplete();
				if (isComplete || !HOTween.tweens.Contains(this)) return;
				t -= duration;
			}
			Apply(t / duration, completedLoops);
		}

		internal void Complete()
		{
			Begin();
			completedLoops = Math.Max(TotalLoops, 1);
			Apply(1f, completedLoops - 1);
			End();
		}

		void End()
		{
			isComplete = true;
			if (parms.onStepComplete != null) parms.onStepComplete();
			if (parms.onComplete != null) parms.onComplete();
			if (parms.onCompleteWParms != null) parms.onCompleteWParms(new TweenEvent(parms.onCompleteParms));
		}

		internal void Restart()
		{
			elapsed = 0f;
			completedLoops = 0;
			isComplete = false;
			if (started) Apply(0f, 0);
		}

		internal void RemoveProps(Tweener other)
		{
			plugs.RemoveAll(p => other.plugs.Exists(q => q.name == p.name));
		}
	}
}

namespace Holoville.HOTween.Core
{
	public class HOTweenDriver : MonoBehaviour
	{
		/// <summary>
		/// Every tween advances here by Time.deltaTime, whatever UpdateType its parameters name,
		/// whereas HOTween can also drive tweens from LateUpdate, FixedUpdate or unscaled time.
		/// </summary>
		void Update() { HOTween.Update(Time.deltaTime); }
		void OnDestroy() { HOTween.DriverGone(); }
	}
}

namespace Holoville.HOTween.Plugins
{
	public class PropertyPlugin
	{
		internal string name;
		internal object startVal, endVal;
		object target;
		PropertyInfo prop;
		FieldInfo field;

		public PropertyPlugin(object target, string name, object value)
		{
			if (value is Vector3 && name == "rotation") name = "eulerAngles";
			if (value is Vector3 && name == "localRotation") name = "localEulerAngles";
			this.target = target;
			this.name = name;
			prop = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (prop == null) field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			Type type = prop != null ? prop.PropertyType : field.FieldType;
			endVal = type.IsPrimitive ? Convert.ChangeType(value, type) : value;
		}

		public object Get() { return prop != null ? prop.GetValue(target, null) : field.GetValue(target); }

		public void Set(object v)
		{
			if (prop != null) prop.SetValue(target, v, null);
			else field.SetValue(target, v);
		}

		public void Apply(float f) { Set(Lerp(startVal, endVal, f)); }

		static object Lerp(object a, object b, float t)
		{
			if (a is Vector3)
			{
				Vector3 u = (Vector3)a, v = (Vector3)b;
				return new Vector3(u.x + (v.x - u.x) * t, u.y + (v.y - u.y) * t, u.z + (v.z - u.z) * t);
			}
			if (a is Color)
			{
				Color u = (Color)a, v = (Color)b;
				return new Color(u.r + (v.r - u.r) * t, u.g + (v.g - u.g) * t, u.b + (v.b - u.b) * t, u.a + (v.a - u.a) * t);
			}
			if (a is float) return (float)a + ((float)b - (float)a) * t;
			if (a is int) return (int)Math.Round((int)a + ((int)b - (int)a) * (double)t);
			// Types other than Vector3, Color, float and int are not interpolated here: they keep
			// the start value until the fraction reaches 1 and then jump to the end value, while
			// HOTween has plugins that tween types such as Vector2, Quaternion and Rect.
			return t < 1f ? a : b;
		}
	}
}
