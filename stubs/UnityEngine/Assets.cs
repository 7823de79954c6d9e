// Stand-in for UnityEngine's Resources, TextAsset, Texture/Texture2D, Font, AssetBundle and prefab loading (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using LitJson;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data;
		public byte[] bytes { get { return data; } }
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } set { w = value; } }
		public int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		byte[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// Format and mipmap are ignored, and storage is always four bytes per pixel, unlike Unity,
		/// which honours the requested format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; pixels = new byte[width * height * 4]; }
		/// <summary>
		/// Only the width and height are read from the PNG or JPEG header, and every pixel stays
		/// zero, unlike Unity, which decodes the image.
		/// </summary>
		internal static Texture2D FromImage(byte[] data)
		{
			var t = new Texture2D(0, 0);
			if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') { t.w = BigEndian(data, 16, 4); t.h = BigEndian(data, 20, 4); }
			else
				for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
					if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { t.h = BigEndian(data, i + 5, 2); t.w = BigEndian(data, i + 7, 2); break; }
			t.pixels = new byte[t.w * t.h * 4];
			return t;
		}
		static int BigEndian(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[at + i]; return v; }
		public void ReadPixels(Rect source, int destX, int destY)
		{
			if (source.xMin < 0 || source.yMin < 0 || source.xMax > Screen.width || source.yMax > Screen.height)
				Debug.LogError("Trying to read pixel out of bounds");   // as the engine reports a source outside the screen
			// Instead of copying the screen as Unity does, the covered rows are set to zero, so
			// EncodeToPNG afterwards yields transparent black there.
			for (int y = 0; y < (int)source.height && destY + y < h; y++)
				Array.Clear(pixels, ((destY + y) * w + destX) * 4, Math.Max(0, Math.Min((int)source.width, w - destX)) * 4);
		}
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--) { raw.WriteByte(0); raw.Write(pixels, y * w * 4, w * 4); }
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			Put(ihdr, 0, w); Put(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[data.Length + 12];
			Put(b, 0, data.Length); Encoding.ASCII.GetBytes(type, 0, 4, b, 4); data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length - 4; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Put(b, b.Length - 4, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class Font : Object
	{
		public Material material { get; set; } = new Material();
		readonly HashSet<char> inTexture = new HashSet<char>();
		public void RequestCharactersInTexture(string characters) { inTexture.UnionWith(characters); }
		public bool HasCharacter(char c) { return inTexture.Contains(c); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static readonly string[] Exts = { ".prefab.json", ".bytes", ".txt", ".xml", ".json", ".png", ".jpg", ".font" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			Object o;
			if (cache.TryGetValue(key, out o)) return o;
			foreach (string ext in Exts)
			{
				string file = FindFile(UnityPlayer.ResourcesPath, path + ext);
				if (file == null) continue;
				string fn = Path.GetFileName(file);
				o = Asset(fn.Substring(0, fn.Length - ext.Length), ext, File.ReadAllBytes(file));
				if (o is GameObject && typeof(Component).IsAssignableFrom(type)) o = ((GameObject)o).GetComponent(type);
				if (type.IsInstanceOfType(o)) return cache[key] = o;
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = FindFile(UnityPlayer.ResourcesPath, path);
			if (dir == null || !Directory.Exists(dir)) return new Object[0];
			var list = new List<Object>();
			foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string name = Path.GetFileName(f);
				string ext = Exts.FirstOrDefault(e => name.EndsWith(e, StringComparison.OrdinalIgnoreCase));
				if (ext == null) continue;
				Object o = Asset(name.Substring(0, name.Length - ext.Length), ext, File.ReadAllBytes(f));
				if (type.IsInstanceOfType(o)) list.Add(o);
			}
			return list.ToArray();
		}
		/// <summary>
		/// The operation comes back already finished and only clears this cache, where Unity
		/// unloads in the background.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { cache.Clear(); return new AsyncOperation { done = true, prog = 1 }; }

		static string FindFile(string dir, string rel)
		{
			string cur = dir;
			foreach (string part in rel.Split('/', '\\'))
			{
				if (!Directory.Exists(cur)) return null;
				string next = Path.Combine(cur, part);
				if (!File.Exists(next) && !Directory.Exists(next))
					next = Directory.EnumerateFileSystemEntries(cur).FirstOrDefault(e => string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase));
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}

		internal static Object Asset(string name, string ext, byte[] data)
		{
			ext = ext.ToLowerInvariant();
			Object o;
			if (ext == ".prefab.json") o = Prefab(JsonMapper.ToObject(new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF')), null);
			else if (ext == ".png" || ext == ".jpg") o = Texture2D.FromImage(data);
			else if (ext == ".font") o = new Font();
			else o = new TextAsset { data = data };
			o.name = name;
			return o;
		}

		/// <summary>
		/// Prefabs are built from JSON holding name, tag, active flag, components with field values
		/// and children, in place of Unity's serialized prefab assets.
		/// </summary>
		static GameObject Prefab(JsonData d, Transform parent)
		{
			var go = new GameObject(d.ContainsKey("name") ? (string)d["name"] : "GameObject", true);
			if (d.ContainsKey("tag")) go.tag = (string)d["tag"];
			if (d.ContainsKey("active")) go.active = (bool)d["active"];
			if (parent != null) go.transform.parent = parent;
			if (d.ContainsKey("components"))
				foreach (JsonData c in d["components"])
				{
					Type t = UnityPlayer.FindType((string)c["type"], typeof(Component));
					if (t == null) { Debug.LogError("Prefab " + go.name + ": no component type " + c["type"]); continue; }
					Component comp = go.NewComponent(t);
					if (c.ContainsKey("fields"))
						foreach (string k in c["fields"].Keys) Set(comp, k, c["fields"][k]);
				}
			if (d.ContainsKey("children"))
				foreach (JsonData ch in d["children"]) Prefab(ch, go.transform);
			return go;
		}

		static void Set(object target, string member, JsonData v)
		{
			Type t = target.GetType();
			FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			PropertyInfo p = f == null ? t.GetProperty(member) : null;
			if (f == null && p == null) { Debug.LogError("Prefab: " + t.Name + " has no member " + member); return; }
			object value = Convert(v, f != null ? f.FieldType : p.PropertyType);
			if (f != null) f.SetValue(target, value); else p.SetValue(target, value);
		}

		static object Convert(JsonData v, Type type)
		{
			if (v == null) return null;
			if (type == typeof(Vector3)) return new Vector3(F(v[0]), F(v[1]), v.Count > 2 ? F(v[2]) : 0);
			if (type == typeof(Vector2)) return new Vector2(F(v[0]), F(v[1]));
			if (type == typeof(Color)) return new Color(F(v[0]), F(v[1]), F(v[2]), v.Count > 3 ? F(v[3]) : 1);
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(type.GetElementType(), v.Count);
				for (int i = 0; i < v.Count; i++) a.SetValue(Convert(v[i], type.GetElementType()), i);
				return a;
			}
			if (v.IsArray && typeof(System.Collections.IList).IsAssignableFrom(type))
			{
				var l = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (JsonData e in v) l.Add(Convert(e, type.GetGenericArguments()[0]));
				return l;
			}
			if (v.IsObject)
			{
				object o = Activator.CreateInstance(type);
				foreach (string k in v.Keys) Set(o, k, v[k]);
				return o;
			}
			object raw = v.IsString ? (string)v : v.IsBoolean ? (bool)v : v.IsInt ? (int)v : v.IsLong ? (long)v : (object)(double)v;
			if (type.IsEnum) return raw is string ? Enum.Parse(type, (string)raw) : Enum.ToObject(type, raw);
			return System.Convert.ChangeType(raw, type, System.Globalization.CultureInfo.InvariantCulture);
		}
		static float F(JsonData v) { return (float)System.Convert.ToDouble(Convert(v, typeof(double))); }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		internal static AssetBundle Open(byte[] data)
		{
			var b = new AssetBundle();
			using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					string ext = Resources.Exts.FirstOrDefault(x => e.FullName.EndsWith(x, StringComparison.OrdinalIgnoreCase));
					if (ext == null) continue;
					var ms = new MemoryStream();
					using (Stream s = e.Open()) s.CopyTo(ms);
					b.entries[e.FullName.Substring(0, e.FullName.Length - ext.Length) + "|" + ext] = ms.ToArray();
				}
			return b;
		}
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			foreach (string ext in Resources.Exts)
			{
				byte[] e;
				if (!entries.TryGetValue(name + "|" + ext, out e)) continue;
				Object o = Resources.Asset(name, ext, e);
				if (type.IsInstanceOfType(o)) return o;
			}
			return null;
		}
		/// <summary>
		/// The flag is ignored and objects already loaded stay usable, unlike Unity, which destroys
		/// them when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); }
	}
}
