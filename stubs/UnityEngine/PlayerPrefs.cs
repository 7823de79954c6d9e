// Stand-in for UnityEngine's PlayerPrefs, kept in <PersistentDataPath>/../playerprefs.json (engine not available here).
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.GetFullPath(Path.Combine(UnityPlayer.PersistentDataPath, "..", "playerprefs.json")); } }
		static Dictionary<string, object> Prefs { get { if (prefs == null) Reload(); return prefs; } }

		internal static void Reload()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			JsonData d = JsonMapper.ToObject(File.ReadAllText(FilePath));
			foreach (string k in d.Keys)
			{
				JsonData v = d[k];
				prefs[k] = v.IsString ? (object)(string)v : v.IsDouble ? (object)(float)(double)v : v.IsLong ? (object)(int)(long)v : (int)v;
			}
		}
		public static void Save()
		{
			var d = new JsonData();
			d.SetJsonType(JsonType.Object);
			foreach (var p in Prefs)
				d[p.Key] = p.Value is string ? new JsonData((string)p.Value) : p.Value is float ? new JsonData((double)(float)p.Value) : new JsonData((int)p.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, d.ToJson());
		}

		/// <summary>
		/// Every Set writes the file at once, unlike Unity, which writes only on Save or when the
		/// application quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
	}
}
