// Stand-in for the Unity engine: WWW (real HTTP on a background thread), asset bundles, async operations, PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_progress; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_bundle;
		public AssetBundle assetBundle { get { return m_bundle; } }
	}

	public class AssetBundle : Object
	{
		internal byte[] m_bytes;
		internal bool m_fromFile;
		readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

		internal static AssetBundle FromBytes(byte[] bytes, bool fromFile, string name)
		{
			return new AssetBundle { m_bytes = bytes, m_fromFile = fromFile, name = name ?? "AssetBundle" };
		}

		// a blank bundle holds one asset: the main asset is the first one loaded by name
		public Object mainAsset { get { foreach (Object a in m_loaded.Values) if (a) return a; return Load(name, typeof(GameObject)); } }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		internal static readonly List<KeyValuePair<string, Type>> s_types = new List<KeyValuePair<string, Type>>();
		/// <summary>
		/// Unity deserializes the named asset from the bundle's data, but this stub ignores the
		/// bytes except for a text asset from a file, and otherwise returns a placeholder made for
		/// the type and name.
		/// </summary>
		public Object Load(string name, Type type)
		{
			// an untyped load gives the type registered for the asset's name (EngineHost.RegisterBundleAsset)
			if (type == typeof(Object)) foreach (KeyValuePair<string, Type> t in s_types) if (name.Contains(t.Key)) { type = t.Value; break; }
			string key = type.FullName + ":" + name;
			Object o;
			if (m_loaded.TryGetValue(key, out o) && o) return o;
			if (m_fromFile && type == typeof(TextAsset)) o = new TextAsset { name = name, m_bytes = m_bytes };
			else o = Placeholders.Asset(type, name);
			if (o is GameObject) Resources.AddParts((GameObject)o, p => name.Contains(p));
			m_loaded[key] = o;
			return o;
		}
		/// <summary>
		/// Unity returns every asset in the bundle, but this stub returns only the main asset.
		/// </summary>
		public Object[] LoadAll() { return new Object[] { mainAsset }; }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in m_loaded.Values) Engine.DestroyNow(o);
			m_destroyed = true;
		}

		/// <summary>
		/// Unity's request finishes over later frames, but here it is complete as soon as it is
		/// returned.
		/// </summary>
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { m_bundle = FromBytes(binary, false, null), m_done = true, m_progress = 1f }; }
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return FromBytes(binary, false, null); }
	}

	public class WWW : IDisposable
	{
		static readonly List<WWW> s_pending = new List<WWW>();
		readonly ManualResetEvent m_event = new ManualResetEvent(false);
		readonly string m_url;
		volatile bool m_done;
		byte[] m_bytes;
		string m_error;
		Texture2D m_texture;
		AssetBundle m_bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_url = url;
			lock (s_pending) s_pending.Add(this);
			ThreadPool.QueueUserWorkItem(_ => Fetch(postData, headers));
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try {
				if (m_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) m_bytes = File.ReadAllBytes("/" + Uri.UnescapeDataString(m_url.Substring(7)).TrimStart('/')); // the absolute path after file:// (the game writes "file:///" + an absolute path; a leading "//" would read as a network path)
				else {
					HttpWebRequest req = (HttpWebRequest)WebRequest.Create(m_url);
					req.Timeout = 30000;
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers) {
							if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
							else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = h.Value;
							else req.Headers[h.Key] = h.Value;
						}
					if (postData != null) {
						req.Method = "POST";
						req.ContentLength = postData.Length;
						using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
					}
					HttpWebResponse resp;
					try { resp = (HttpWebResponse)req.GetResponse(); }
					catch (WebException e) {
						resp = e.Response as HttpWebResponse;
						if (resp == null) throw;
						m_error = (int)resp.StatusCode + " " + resp.StatusDescription;
					}
					using (resp) {
						using (Stream s = resp.GetResponseStream()) using (MemoryStream ms = new MemoryStream()) { s.CopyTo(ms); m_bytes = ms.ToArray(); }
					}
				}
			} catch (Exception e) {
				m_error = e.Message;
			} finally {
				if (m_bytes == null) m_bytes = new byte[0];
				m_done = true;
				m_event.Set();
			}
		}

		// Called once per frame: waits (bounded) for the requests still running so each finishes within one frame.
		internal static void Poll()
		{
			WWW[] all;
			lock (s_pending) { all = s_pending.ToArray(); s_pending.Clear(); }
			foreach (WWW w in all) w.m_event.WaitOne(35000);
		}

		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Unity reports fractional progress while downloading, but here progress is only 0 or 1.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
		public string text
		{
			get
			{
				if (!m_done) return "";
				string s = Encoding.UTF8.GetString(m_bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public Texture2D texture
		{
			get
			{
				if (m_texture == null) { m_texture = new Texture2D(2, 2); m_texture.name = Path.GetFileName(m_url); if (m_done) m_texture.LoadImage(m_bytes); }
				return m_texture;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (m_bundle == null && m_done && m_error == null) m_bundle = AssetBundle.FromBytes(m_bytes, true, Path.GetFileNameWithoutExtension(new Uri(m_url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(m_url).AbsolutePath : m_url));
				return m_bundle;
			}
		}
		/// <summary>
		/// Unity's Dispose aborts the download and frees its data, but this stub does nothing.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// The version is ignored and nothing is cached, so every call downloads again, unlike
		/// Unity, which serves a cached copy for a matching version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload()
		{
			s_values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") s_values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") s_values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else s_values[key] = v;
			}
		}

		static Dictionary<string, object> Values { get { if (s_values == null) Reload(); return s_values; } }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values) {
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		/// <summary>
		/// Every change is written to disk at once, whereas Unity writes preferences only on Save
		/// or when the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}
