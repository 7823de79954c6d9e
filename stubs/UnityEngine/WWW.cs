// Stand-in for UnityEngine's WWW and WWWForm: file:// from disk, http:// over HttpClient, with UnityPlayer.HostMap (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		byte[] data;
		string err;
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		WWW(string url, byte[] post, Dictionary<string, string> headers)
		{
			this.url = url;
			string real = url;
			foreach (var m in UnityPlayer.HostMap.OrderByDescending(m => m.Key.Length))
				if (real.StartsWith(m.Key, StringComparison.Ordinal)) { real = m.Value + real.Substring(m.Key.Length); break; }
			if (real.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || real.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Task.Run(() => Fetch(real, post, headers));
				return;
			}
			try { data = File.ReadAllBytes(real.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(real.Substring(7)) : real); }
			catch (Exception e) { err = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + real : e.Message; }
			done = true;
		}

		async Task Fetch(string real, byte[] post, Dictionary<string, string> headers)
		{
			try
			{
				var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, real);
				if (post != null)
				{
					req.Content = new ByteArrayContent(post);
					string type;
					req.Content.Headers.TryAddWithoutValidation("Content-Type", headers != null && headers.TryGetValue("Content-Type", out type) ? type : "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage res = await http.SendAsync(req))
				{
					data = await res.Content.ReadAsByteArrayAsync();
					if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e.Message; data = new byte[0]; }
			done = true;
		}

		/// <summary>
		/// The version is ignored and nothing is cached. Unity keeps the download in its cache
		/// under that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Only 0 or 1 here; in Unity the progress rises through the download.
		/// </summary>
		public float progress { get { return done ? 1 : 0; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
		public Texture2D texture { get { return err != null && bytes.Length == 0 ? null : tex ?? (tex = Texture2D.FromImage(bytes)); } }   // a request that got no answer gives no texture
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && bytes.Length > 0)
					try { bundle = AssetBundle.Open(bytes); } catch (Exception e) { Debug.LogError("The AssetBundle '" + url + "' can't be loaded: " + e.Message); }
				return bundle;
			}
		}
		/// <summary>
		/// Empty here; in Unity, Dispose aborts a request that is still running and releases its
		/// data.
		/// </summary>
		public void Dispose() { }
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();
		readonly List<string> fileNames = new List<string>(), mimeTypes = new List<string>();
		readonly string boundary = Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, object>(fieldName, value)); fileNames.Add(null); mimeTypes.Add(null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			fields.Add(new KeyValuePair<string, object>(fieldName, contents)); fileNames.Add(fileName); mimeTypes.Add(mimeType);
		}
		bool Multipart { get { return fields.Any(f => f.Value is byte[]); } }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", Multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } }; }
		}
		public byte[] data
		{
			get
			{
				if (!Multipart)
					return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString((string)f.Value))));
				var ms = new MemoryStream();
				Action<string> w = s => { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
				for (int i = 0; i < fields.Count; i++)
				{
					w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fields[i].Key + "\"");
					byte[] bin = fields[i].Value as byte[];
					if (bin == null) { w("\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n" + fields[i].Value + "\r\n"); continue; }
					w("; filename=\"" + fileNames[i] + "\"\r\nContent-Type: " + mimeTypes[i] + "\r\n\r\n");
					ms.Write(bin, 0, bin.Length);
					w("\r\n");
				}
				w("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
