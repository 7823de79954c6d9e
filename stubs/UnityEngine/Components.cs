// Stand-in for UnityEngine's built-in components (Camera, Renderer, Collider, AudioSource, ParticleSystem), Material, lighting/quality settings, Caching, AndroidJava* and TextEditor (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		/// <summary>
		/// Only the camera's position is used, not its rotation, so results match Unity only for a
		/// camera facing +z without roll.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float w = Screen.width / 2f, h = Screen.height / 2f, aspect = w / h;
			if (orthographic) return new Vector3(w + d.x / (orthographicSize * aspect) * w, h + d.y / orthographicSize * h, d.z);
			float f = 1 / (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Vector3(w + d.x / d.z * f / aspect * w, h + d.y / d.z * f * h, d.z);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] materials { get; set; } = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
	public class BoxCollider : Collider { }

	public class Collision
	{
		internal GameObject other;
		public GameObject gameObject { get { return other; } }
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float started = float.NegativeInfinity, shotEnd = float.NegativeInfinity;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get { return Time.time < shotEnd || started > float.NegativeInfinity && (loop || Time.time < started + (clip == null ? 0 : clip.length)); } }
		public void Play() { started = Time.time; }
		public void Stop() { started = float.NegativeInfinity; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { shotEnd = Math.Max(shotEnd, Time.time + clip.length); }
	}

	public class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1;
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; }
	}
	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	public static class Caching
	{
		/// <summary>
		/// Always false here, while Unity returns whether the authorization succeeded.
		/// </summary>
		public static bool Authorize(string name, string domain, long size, int expiration, string signature) { return false; }
	}

	public class AndroidJavaObject
	{
		internal readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		object Answer(string member)
		{
			object v;
			string shortName = className.Substring(className.LastIndexOf('.') + 1);
			foreach (string key in new[] { className + "." + member, shortName + "." + member, member })
				if (UnityPlayer.AndroidAnswers.TryGetValue(key, out v)) return v;
			return null;
		}
		T As<T>(string member)
		{
			object v = Answer(member);
			if (v == null) return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default(T);
			return v is T ? (T)v : (T)Convert.ChangeType(v, typeof(T));
		}
		/// <summary>
		/// No Java method runs: the answer comes from UnityPlayer.AndroidAnswers by full class,
		/// short class or bare member name, and the arguments are ignored.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { return As<T>(methodName); }
		public T GetStatic<T>(string fieldName) { return As<T>(fieldName); }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class TextEditor
	{
		bool selected;
		public GUIContent content { get; set; } = new GUIContent();
		public void SelectAll() { selected = true; }
		public void Copy() { if (selected) UnityPlayer.Clipboard = content.text; }
		public bool Paste()
		{
			if (string.IsNullOrEmpty(UnityPlayer.Clipboard)) return false;
			content.text = selected ? UnityPlayer.Clipboard : content.text + UnityPlayer.Clipboard;
			selected = false;
			return true;
		}
	}
}
