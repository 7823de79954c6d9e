// Stand-in for UnityEngine's Object, GameObject, Component, Transform and Behaviour (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (go == null) { Object c = (Object)original.MemberwiseClone(); c.name = original.name + "(Clone)"; return c; }
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = GameObject.CopyTree(go, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) GameObject.CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = go.name + "(Clone)";
			copy.Awaken();
			return map[original];
		}
		public static void Destroy(Object obj) { if ((object)obj != null) UnityPlayer.pendingDestroy.Add(obj); }
		public static void Destroy(Object obj, float t) { if (t <= 0) Destroy(obj); else UnityPlayer.delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.persistent = true;
		}
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in UnityPlayer.objects.ToList())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			return list.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isTemplate, persistent, active = true;
		Transform tf;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name; isTemplate = template; tag = "Untagged";
			tf = new Transform(); tf.go = this; components.Add(tf);
			if (!template) UnityPlayer.objects.Add(this);
		}

		public string tag { get; set; }
		public bool CompareTag(string t) { return tag == t; }
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tf; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); } }
		internal bool Live { get { return !isTemplate && !destroyed && activeInHierarchy; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (isTemplate || before == activeInHierarchy) return;
			if (value) Awaken(); else Deactivate();
		}
		internal void Awaken()
		{
			if (!Live) return;
			foreach (Component c in components.ToList()) if (c is MonoBehaviour) ((MonoBehaviour)c).Activate();
			foreach (Transform t in tf.children.ToList()) t.gameObject.Awaken();
		}
		internal void Deactivate()
		{
			foreach (Transform t in tf.children.ToList()) if (t.gameObject.active) t.gameObject.Deactivate();
			foreach (Component c in components.ToList()) if (c is MonoBehaviour) ((MonoBehaviour)c).Deactivate();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = UnityPlayer.FindType(className, typeof(Component));
			if (t == null) { Debug.LogError("AddComponent: no component type named " + className); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			Component c = NewComponent(type);
			if (c is MonoBehaviour && Live) ((MonoBehaviour)c).Activate();
			return c;
		}
		internal Component NewComponent(Type type)
		{
			if (type == typeof(Transform)) return tf;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this; components.Add(c);
			if (c is MonoBehaviour && !isTemplate) UnityPlayer.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && UnityPlayer.IsNamed(c.GetType(), type)); }
		public T[] GetComponents<T>() where T : Component { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform t in tf.children) { c = t.gameObject.GetComponentInChildren(type); if (c != null) return c; }
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool inactive) where T : Component
		{
			if (!inactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform t in tf.children) t.gameObject.CollectInChildren(list, inactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			if (!isTemplate && !destroyed && activeInHierarchy)
				foreach (Component c in components.ToList())
					if (!c.destroyed && UnityPlayer.Call(c, methodName, value, true)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject r in UnityPlayer.objects.ToList())
				{
					if (r.destroyed || r.tf.parent != null || r.name != parts[0] || !r.active) continue;
					Transform t = parts.Length > 1 ? r.tf.Find(parts[1]) : r.tf;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return UnityPlayer.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return UnityPlayer.objects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy); }

		internal static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = go; map[src.tf] = go.tf;
			go.tf.localPosition = src.tf.localPosition; go.tf.localScale = src.tf.localScale; go.tf.localEulerAngles = src.tf.localEulerAngles;
			if (parent != null) { go.tf.parentTf = parent; parent.children.Add(go.tf); }
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.NewComponent(c.GetType());
			foreach (Transform t in src.tf.children) CopyTree(t.gameObject, go.tf, map);
			return go;
		}
		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).enabledFlag = ((Behaviour)src).enabledFlag;
			// Every declared instance field, private and non-serialized ones included, is copied,
			// unlike Unity, which copies only serialized fields; here only Object references,
			// arrays and List<T> get remapped or rebuilt, and other class instances are shared
			// with the source, while Unity copies serializable classes by value.
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object; Object m;
			if ((object)o != null) return map.TryGetValue(o, out m) ? m : v;
			Array a = v as Array;
			if (a != null && !a.GetType().GetElementType().IsValueType)
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
				return c;
			}
			if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) c.Add(CopyValue(e, map));
				return c;
			}
			return v;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && go.Live) UnityPlayer.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Vector3 position
		{
			// World position is the parent's position plus the local offset, ignoring the parent's
			// rotation and scale, unlike Unity, which applies both.
			get { return parentTf == null ? localPosition : parentTf.position + localPosition; }
			set { localPosition = parentTf == null ? value : value - parentTf.position; }
		}
		public Vector3 eulerAngles
		{
			// Angles are simply added, unlike Unity, which composes rotations.
			get { return parentTf == null ? localEulerAngles : parentTf.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTf == null ? value : value - parentTf.eulerAngles; }
		}
		public Transform parent
		{
			get { return parentTf; }
			set
			{
				Vector3 p = position, e = eulerAngles;
				if (parentTf != null) parentTf.children.Remove(this);
				parentTf = value;
				if (value != null) value.children.Add(this);
				position = p; eulerAngles = e;
			}
		}
		public Transform root { get { return parentTf == null ? this : parentTf.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public Transform Find(string name)
		{
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				cur = cur.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (cur == null) return null;
			}
			return cur;
		}
		public Transform FindChild(string name) { return Find(name); }
		/// <summary>
		/// Adds the angles to the local Euler angles, unlike Unity, which composes the rotation in
		/// local space.
		/// </summary>
		public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
		/// <summary>
		/// Subtracts the world position only, unlike Unity, which also undoes rotation and scale.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
	}
}
