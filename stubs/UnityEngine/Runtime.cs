// Stand-in for UnityEngine's Debug, Time, Application, Screen, SystemInfo, Input, Event, GUI, Mathf and Random (engine not available here).
using System;
using System.IO;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { UnityPlayer.Log(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { UnityPlayer.LogException(e); }
	}

	public static class Time
	{
		public static float time { get { return UnityPlayer.frameTime; } }
		public static float deltaTime { get { return UnityPlayer.deltaTime; } }
		public static float realtimeSinceStartup { get { return UnityPlayer.Now; } }
		public static int frameCount { get { return UnityPlayer.frameCount; } }
	}

	public static class Screen
	{
		public static int width { get { return UnityPlayer.ScreenWidth; } }
		public static int height { get { return UnityPlayer.ScreenHeight; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return UnityPlayer.DeviceUniqueIdentifier; } }
	}

	public static class Application
	{
		static string Dir(string p) { Directory.CreateDirectory(p); return p; }
		public static string persistentDataPath { get { return Dir(UnityPlayer.PersistentDataPath); } }
		public static string dataPath { get { return UnityPlayer.DataPath; } }
		public static string streamingAssetsPath { get { return UnityPlayer.StreamingAssetsPath; } }
		public static string temporaryCachePath { get { return Dir(UnityPlayer.TemporaryCachePath); } }
		public static string absoluteURL { get { return ""; } }
		public static RuntimePlatform platform { get { return UnityPlayer.Platform; } }
		public static NetworkReachability internetReachability
		{
			get { return UnityPlayer.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		public static void LoadLevel(string name) { LoadLevelAsync(name).prog = 0.9f; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { level = name };
			UnityPlayer.QueueLevel(op);
			return op;
		}
		public static void OpenURL(string url) { UnityPlayer.OpenedUrls.Add(url); }
		public static void Quit() { UnityPlayer.QuitRequested = true; }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return UnityPlayer.keysNow.Contains(key); }
	}

	public class Event
	{
		public Event() { }
		internal Event(EventType type, KeyCode key, bool control) { this.type = type; keyCode = key; this.control = control; }
		public static Event current { get; set; }
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public bool control { get; set; }
	}

	public class GUIContent
	{
		public GUIContent() { text = ""; }
		public GUIContent(string text) { this.text = text; }
		public string text { get; set; }
	}
	public class GUIStyleState { public Color textColor { get; set; } }
	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public int fontSize { get; set; }
	}
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		internal static bool Clicked(string text) { return UnityPlayer.clicksNow.Remove(text); }
		/// <summary>
		/// The rectangle is ignored and a click is matched by label text and consumed, unlike
		/// Unity, which hit-tests the mouse against the rectangle.
		/// </summary>
		public static bool Button(Rect position, string text) { return Clicked(text); }
		/// <summary>
		/// Returns the given text, only cut to maxLength, unlike Unity, which returns what the user
		/// typed.
		/// </summary>
		public static string TextField(Rect position, string text, int maxLength) { return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text; }
		public static readonly List<KeyValuePair<Rect, Texture>> Drawn = new List<KeyValuePair<Rect, Texture>>();
		static int drawnFrame;
		public static void DrawTexture(Rect position, Texture image)
		{
			if (drawnFrame != UnityPlayer.frameCount) { Drawn.Clear(); drawnFrame = UnityPlayer.frameCount; }
			Drawn.Add(new KeyValuePair<Rect, Texture>(position, image));
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
	}

	public struct Mathf
	{
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Abs(float v) { return Math.Abs(v); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		/// <summary>
		/// NextDouble is below 1, so max is never returned, unlike Unity, which includes max for
		/// floats.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
