// Stand-in for the Unity engine: scenes, Resources, blank placeholders, Application and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		internal static string s_persistent = Path.Combine(Path.GetTempPath(), "unity_persistent");
		internal static string s_cache = Path.Combine(Path.GetTempPath(), "unity_cache");
		internal static bool s_quitting;

		public static string persistentDataPath { get { return s_persistent; } }
		public static string temporaryCachePath { get { return s_cache; } }
		public static int targetFrameRate { get; set; } = 30;
		public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;
		public static bool HasProLicense() { return false; }
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		public static void Quit() { if (!s_quitting) { s_quitting = true; Engine.Quit(); } }

		public static string loadedLevelName { get { return SceneLoader.s_loaded; } }
		public static void LoadLevel(string name) { SceneLoader.Request(name, null); }
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			SceneLoader.Request(levelName, op);
			return op;
		}
	}

	internal static class SceneLoader
	{
		internal static readonly Dictionary<string, Type> s_registered = new Dictionary<string, Type>();
		internal static readonly Dictionary<string, string[]> s_roots = new Dictionary<string, string[]>();
		internal static readonly List<object[]> s_comps = new List<object[]>();
		internal static string s_pending, s_loaded = "";
		internal static MonoBehaviour s_controller;
		internal static AsyncOperation s_pendingOp;
		internal static bool s_print = true, s_inLoad;

		internal static void Request(string name, AsyncOperation op)
		{
			if (!Engine.s_inFrame && !s_inLoad && op == null) { Load(name, null); return; }
			s_pending = name; s_pendingOp = op;
		}

		internal static void PollAsync() { if (s_pendingOp != null) s_pendingOp.m_progress = 0.9f; }

		internal static void ProcessPending()
		{
			if (s_pending == null || (s_pendingOp != null && !s_pendingOp.allowSceneActivation)) return;
			string name = s_pending; AsyncOperation op = s_pendingOp;
			s_pending = null; s_pendingOp = null;
			Load(name, op);
		}

		internal static Type Resolve(string name)
		{
			Type t;
			if (s_registered.TryGetValue(name, out t)) return t;
			string plain = name.Replace("_", "");
			foreach (string n in new[] { "Execute" + name, "execute" + name, "Execute" + plain, "execute" + plain }) {
				t = Engine.FindType(n);
				if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static void Load(string name, AsyncOperation op)
		{
			s_inLoad = true;
			try { Build(name, op); } finally { s_inLoad = false; }
		}

		static void Build(string name, AsyncOperation op)
		{
			Engine.DestroyForLoad();
			s_loaded = name;
			if (s_print) Console.WriteLine("[scene] " + name);
			string[] roots;
			if (s_roots.TryGetValue(name, out roots)) foreach (string r in roots) Placeholders.NewObject(r, null, false);
			GameObject exec = new GameObject("Execute");
			Type t = Resolve(name);
			MonoBehaviour controller = null;
			if (t == null) Debug.LogWarning("[scene] no controller class for scene " + name);
			else { controller = (MonoBehaviour)Engine.AddComponent(exec, t, false); s_controller = controller; Placeholders.Fill(controller, exec, 0); }
			foreach (object[] c in s_comps) {
				if ((string)c[0] != name) continue;
				Transform tr = exec.transform.Find((string)c[1]);
				GameObject g = tr != null ? tr.gameObject : Placeholders.NewObject((string)c[1], exec.m_tr, false);
				g.m_active = (bool)c[3];
				Component added = Engine.AddComponent(g, (Type)c[2], false);
				Placeholders.Fill(added, g, 1);
				if (c[4] != null) ((Action<Component>)c[4])(added);
			}
			foreach (Transform c in exec.transform.m_children.ToArray()) Engine.Awaken(c.m_go);
			if (controller != null && !controller.m_destroyed) Engine.Activate(controller);
			if (op != null) { op.m_progress = 1f; op.m_done = true; }
		}
	}

	// Blank stand-ins for what scenes and prefabs would have held.
	internal static class Placeholders
	{
		internal static GameObject NewObject(string name, Transform parent, bool asset)
		{
			GameObject g = new GameObject(name, asset);
			g.m_placeholder = true;
			if (parent != null) { g.m_tr.m_parent = parent; parent.m_children.Add(g.m_tr); }
			return g;
		}

		internal static Object Asset(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) return NewObject(name, null, true);
			if (typeof(Component).IsAssignableFrom(type)) return type.IsAbstract ? null : NewObject(name, null, true).GetComponent(type);
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		internal static readonly Dictionary<string, int> s_lengths = new Dictionary<string, int>();

		static Object Make(Type ft, string name, GameObject holder, int depth, Assembly own)
		{
			// a scene object's reference to the scene's controller is that controller, not a blank copy
			if (!holder.m_asset && SceneLoader.s_controller != null && SceneLoader.s_controller.GetType() == ft) return SceneLoader.s_controller;
			// a prefab's parts are, like the prefab, not in the scene
			if (ft == typeof(Object) || ft == typeof(GameObject)) return NewObject(name, holder.m_tr, holder.m_asset);
			if (!typeof(Component).IsAssignableFrom(ft)) return Asset(ft, name);
			if (ft.IsAbstract) return null;
			GameObject g = NewObject(name, holder.m_tr, holder.m_asset);
			Component comp = ft == typeof(Transform) ? g.m_tr : Engine.AddComponent(g, ft, false);
			// deeper parts stay blank, except those with arrays of a registered length (a number plate's digits)
			if ((depth < 2 || s_lengths.Keys.Any(k => k.StartsWith(ft.Name + "."))) && comp.GetType().Assembly == own) Fill(comp, g, depth + 1);
			return comp;
		}

		internal static readonly Dictionary<string, string> s_same = new Dictionary<string, string>();

		// The object another field of c holds (made now if still blank), where both fields are registered as one object.
		static Object Same(Component c, FieldInfo f, GameObject holder, int depth, Assembly own)
		{
			string other;
			if (!s_same.TryGetValue(c.GetType().Name + "." + f.Name, out other)) return null;
			FieldInfo of = Engine.SerializedFields(c.GetType()).First(x => x.Name == other);
			Object v = of.GetValue(c) as Object;
			if (v == null) { v = Make(of.FieldType, other, holder, depth, own); of.SetValue(c, v); }
			GameObject g = v is Component ? ((Component)v).gameObject : (GameObject)v;
			return f.FieldType == typeof(GameObject) || f.FieldType == typeof(Object) ? g : g.GetComponent(f.FieldType);
		}

		// Fills the null serialized references of c with blank placeholders (children of holder).
		internal static void Fill(Component c, GameObject holder, int depth)
		{
			Assembly own = c.GetType().Assembly;
			if (own == typeof(Engine).Assembly) return;
			foreach (FieldInfo f in Engine.SerializedFields(c.GetType())) {
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (typeof(Object).IsAssignableFrom(ft)) {
					if (v != null && !((Object)v).m_destroyed) continue;
					Object p = Same(c, f, holder, depth, own) ?? Make(ft, f.Name, holder, depth, own);
					if (p != null) f.SetValue(c, p);
				}
				else if (typeof(IList).IsAssignableFrom(ft) && ft.IsGenericType && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0])) {
					// a serialized List<T> of references: as many blanks as registered for arrays
					IList l = (IList)(v ?? Activator.CreateInstance(ft));
					int n; s_lengths.TryGetValue(c.GetType().Name + "." + f.Name, out n);
					for (int i = l.Count; i < n; i++) l.Add(Make(ft.GetGenericArguments()[0], f.Name + i, holder, depth, own));
					f.SetValue(c, l);
				}
				else if (v != null) continue;
				else if (ft == typeof(string)) f.SetValue(c, "");
				else if (ft.IsArray) {
					int n; s_lengths.TryGetValue(c.GetType().Name + "." + f.Name, out n);
					Array a = Array.CreateInstance(ft.GetElementType(), n);
					for (int i = 0; i < n; i++) a.SetValue(Make(ft.GetElementType(), f.Name + i, holder, depth, own), i);
					f.SetValue(c, a);
				}
				else if (!ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
			}
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		static string Key(string path, Type type)
		{
			string kind = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? "GameObject" : type.FullName;
			return kind + ":" + path;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		internal static readonly Dictionary<string, Type> s_folders = new Dictionary<string, Type>();
		internal static readonly List<object[]> s_parts = new List<object[]>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			if (systemTypeInstance == typeof(Object)) {
				string best = null;
				foreach (string f in s_folders.Keys) if (path.StartsWith(f) && (best == null || f.Length > best.Length)) best = f;
				if (best != null) systemTypeInstance = s_folders[best];
			}
			Object o;
			string key = Key(path, systemTypeInstance);
			if (!s_cache.TryGetValue(key, out o) || o == null) {
				string name = path.Substring(path.LastIndexOf('/') + 1);
				string file = systemTypeInstance == typeof(TextAsset) ? Shipped(path) : null;
				if (file != null) o = new TextAsset { name = name, m_bytes = File.ReadAllBytes(file) };
				else o = Placeholders.Asset(typeof(Component).IsAssignableFrom(systemTypeInstance) ? typeof(GameObject) : systemTypeInstance, name);
				if (o is GameObject) AddParts((GameObject)o, p => p == path);
				s_cache[key] = o;
			}
			if (o is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance)) return ((GameObject)o).GetComponent(systemTypeInstance);
			return o;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		// The file the project ships for a path (Resources/<path>.<any extension> beside the program), or null.
		static string Shipped(string path)
		{
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
			return files.Length > 0 ? files[0] : null;
		}
		// Adds to a blank prefab the components registered for it (EngineHost.RegisterPrefabComponent).
		internal static void AddParts(GameObject o, Func<string, bool> match)
		{
			foreach (object[] p in s_parts) if (match((string)p[0])) {
				GameObject g = p[1] == null ? o : Placeholders.NewObject((string)p[1], o.m_tr, true);
				Component c = Engine.AddComponent(g, (Type)p[2], false);
				Placeholders.Fill(c, g, 1);
				if (p[3] != null) ((Action<Component>)p[3])(c);
			}
		}
		internal static void Clear() { s_cache.Clear(); s_all.Clear(); }
		static readonly Dictionary<string, Object[]> s_all = new Dictionary<string, Object[]>();
		// 32 blanks of the asked type: the first named as the file (a single sprite), the others "<name>_0", "<name>_1", ... (a sheet's slices).
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			Object[] a;
			string key = Key(path, systemTypeInstance);
			if (!s_all.TryGetValue(key, out a)) {
				string name = path.Substring(path.LastIndexOf('/') + 1);
				a = (Object[])Array.CreateInstance(systemTypeInstance, 32);
				for (int i = 0; i < a.Length; i++) a[i] = Placeholders.Asset(systemTypeInstance, i == 0 ? name : name + "_" + (i - 1));
				s_all[key] = a;
			}
			return (Object[])a.Clone();
		}
		public static T[] LoadAll<T>(string path) where T : Object { return (T[])LoadAll(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type) { ResourceRequest r = new ResourceRequest(); r.m_asset = Load(path, type); r.m_done = true; r.m_progress = 1f; return r; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true, m_progress = 1f }; }
	}

	/// <summary>Host API (not part of Unity): what the Player and the tests call to drive the stand-in engine.</summary>
	public static class EngineHost
	{
		/// <summary>Sets Application.persistentDataPath / temporaryCachePath (created).</summary>
		public static void SetDataPaths(string persistentDataPath, string temporaryCachePath)
		{
			Application.s_persistent = Path.GetFullPath(persistentDataPath);
			Application.s_cache = Path.GetFullPath(temporaryCachePath);
			Directory.CreateDirectory(Application.s_persistent);
			Directory.CreateDirectory(Application.s_cache);
			PlayerPrefs.Reload();
		}

		/// <summary>Maps a scene name to its controller type where the naming convention does not find it.</summary>
		public static void RegisterScene(string sceneName, Type controller) { SceneLoader.s_registered[sceneName] = controller; }

		/// <summary>Root objects the scene holds besides Execute (found by name with GameObject.Find): built as blank placeholders.</summary>
		public static void RegisterSceneObjects(string sceneName, params string[] rootNames) { SceneLoader.s_roots[sceneName] = rootNames; }

		/// <summary>A component the scene's object (a child of Execute, e.g. a controller's placeholder field) holds, and whether that object starts active; setUp gives it the scene's values.</summary>
		public static void RegisterSceneComponent(string sceneName, string objectName, Type component, bool active = true, Action<Component> setUp = null) { SceneLoader.s_comps.Add(new object[] { sceneName, objectName, component, active, setUp }); }

		/// <summary>Type of the blank an untyped AssetBundle.Load gives for asset names containing namePart (e.g. "tutorial_" -> Texture2D); default GameObject.</summary>
		public static void RegisterBundleAsset(string namePart, Type assetType) { AssetBundle.s_types.Add(new KeyValuePair<string, Type>(namePart, assetType)); }

		/// <summary>Type of the blank an untyped Resources.Load gives for paths under folder (e.g. "Font/" -> Font); default GameObject.</summary>
		public static void RegisterResourceFolder(string folder, Type assetType) { Resources.s_folders[folder] = assetType; }

		/// <summary>A component that the prefab at a Resources path (or a bundle's prefab whose name contains path, e.g. "enemy_") holds on a child object (e.g. a popup's "RetryButton" UIButton), or on its root when objectName is null; setUp gives it the prefab's values.</summary>
		public static void RegisterPrefabComponent(string path, string objectName, Type component, Action<Component> setUp = null) { Resources.s_parts.Add(new object[] { path, objectName, component, setUp }); }

		/// <summary>Length of a serialized array (or List) field of engine objects (e.g. "ShieldInfoScrollItem.ShieldTelmerio" -> 3); default 0.</summary>
		public static void RegisterArrayLength(string typeAndField, int length) { Placeholders.s_lengths[typeAndField] = length; }

		/// <summary>A serialized reference that is the same scene object as another field of its type (e.g. "ExecutePresent.presentParentGameObject" -> "_itemPartsPeaentScrollViewGrid").</summary>
		public static void RegisterSameObject(string typeAndField, string otherField) { Placeholders.s_same[typeAndField] = otherField; }

		/// <summary>Whether scene loads print "[scene] Name" to stdout (default true).</summary>
		public static bool PrintSceneLoads { set { SceneLoader.s_print = value; } }

		/// <summary>Loads a scene now (outside a frame).</summary>
		public static void LoadScene(string name) { SceneLoader.Load(name, null); }

		public static void RunFrame() { Engine.Frame(); }

		/// <summary>The real time one frame stands for (Time's step, 1 / Application.targetFrameRate).</summary>
		public static float TimeStep { get { return Time.Step; } }

		/// <summary>The index-th (from 0) active object of that name or path, in the order they were made (GameObject.Find gives the first).</summary>
		public static GameObject Find(string name, int index) { return Engine.Find(name, index); }

		/// <summary>Presses the IMGUI button (GUI.Button, GUILayout.Button) with this text on the next OnGUI pass.</summary>
		public static void PressButton(string text) { GUI.s_press = text; }

		/// <summary>Types text into the index-th (from 0) GUI.TextField of the next OnGUI pass, which returns it.</summary>
		public static void TypeText(int index, string text) { GUI.s_typed[index] = text; }

		/// <summary>One finger on the screen (Input.GetTouch(0)) for the next frames, until ClearTouch.</summary>
		public static void SetTouch(TouchPhase phase, Vector2 position) { Input.s_touches = new[] { new Touch { phase = phase, position = position, tapCount = 1 } }; }
		public static void ClearTouch() { Input.s_touches = new Touch[0]; }
		public static void RunFrames(int frames) { for (int i = 0; i < frames; i++) Engine.Frame(); }

		/// <summary>Runs frames until done() is true (checked before each frame) or maxFrames ran; returns the frames run.</summary>
		public static int RunUntil(Func<bool> done, int maxFrames)
		{
			int n = 0;
			while (n < maxFrames && !done()) { Engine.Frame(); n++; }
			return n;
		}

		/// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
		public static void Quit() { Application.Quit(); }

		/// <summary>Destroys every object (kept ones too) and resets time, scene and resource caches (for tests).</summary>
		public static void Reset()
		{
			Engine.Reset();
			SceneLoader.s_pending = null; SceneLoader.s_pendingOp = null; SceneLoader.s_loaded = "";
			Application.s_quitting = false;
			Resources.Clear();
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
