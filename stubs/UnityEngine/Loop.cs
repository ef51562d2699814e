// Stand-in for the Unity engine: player loop (messages, lifecycle, coroutines, destroy, instantiate) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a simplified player loop one Frame call at a time. Each frame advances Time by a fixed
	/// step. It then runs queued Start calls, fixed steps, Update with coroutine resumption,
	/// LateUpdate, OnGUI and deferred destroys, calling each message by reflection. The same static
	/// lists also serve Instantiate, which clones whole object trees, and the Find and
	/// FindObjectsOfType queries. Unlike Unity, time here never follows the real clock.
	/// </summary>
	public sealed class WaitForFixedUpdate { }
	public sealed class WaitForSeconds
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal IEnumerator m_root;
		internal string m_method;
		internal bool m_done;
		internal object m_wait;
		internal int m_phase, m_frame;
		internal float m_until;
	}

	public static class Time
	{
		internal static float s_time, s_delta, s_unscaledDelta, s_fixedTime;
		internal static int s_frame;
		static float s_scale = 1f;
		/// <summary>
		/// Every frame lasts exactly this long: 1/targetFrameRate seconds, or 1/30 when no rate is
		/// set. So deltaTime and time advance by a fixed amount each frame, whereas in Unity they
		/// follow the real time between frames.
		/// </summary>
		internal static float Step { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_delta; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		/// <summary>
		/// Fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime can be assigned.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get { return s_scale; } set { s_scale = value < 0 ? 0 : value; } }
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		internal static bool s_inFrame;
		const int PhaseUpdate = 0, PhaseFixed = 1;

		internal static void Register(GameObject g) { if (!g.m_asset) s_objects.Add(g); }

		internal static Type FindType(string name)
		{
			Type t;
			if (s_types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				foreach (Type x in types) if ((x.Name == name || x.FullName == name) && !x.IsGenericTypeDefinition) { t = x; break; }
				if (t != null) break;
			}
			s_types[name] = t;
			return t;
		}

		// ---- messages ----
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] m;
			if (s_methods.TryGetValue(key, out m)) return m;
			List<MethodInfo> found = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) found.Add(mi);
				if (found.Count > 0) break;
			}
			m = found.ToArray();
			s_methods[key] = m;
			return m;
		}

		// Calls b.name(arg) (or b.name()) by reflection; returns false when b has no such method.
		internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = Methods(b.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			foreach (MethodInfo mi in ms) {
				ParameterInfo[] ps = mi.GetParameters();
				if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = mi; break; }
				if (!hasArg && ps.Length == 0) { pick = mi; break; }
			}
			if (pick == null) pick = ms.FirstOrDefault(mi => mi.GetParameters().Length == 0) ?? ms[0];
			ParameterInfo[] pp = pick.GetParameters();
			object a = hasArg ? arg : null;
			// a host-given string argument (Player --send) is converted to the handler's simple parameter type
			if (pp.Length == 1 && a is string && !pp[0].ParameterType.IsInstanceOfType(a) && (pp[0].ParameterType.IsPrimitive || pp[0].ParameterType.IsEnum)) {
				try { a = pp[0].ParameterType.IsEnum ? Enum.Parse(pp[0].ParameterType, (string)a) : Convert.ChangeType(a, pp[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture); } catch (Exception) { }
			}
			object[] args = pp.Length == 0 ? new object[0] : new object[] { a };
			try {
				object r = pick.Invoke(b, args);
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, null);
			} catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); } catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		internal static void Send(GameObject g, string name, object arg, bool hasArg)
		{
			bool any = false;
			foreach (Component c in g.m_comps.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_destroyed && Call(b, name, arg, hasArg)) any = true;
			}
			if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- lifecycle ----
		internal static Component AddComponent(GameObject g, Type t, bool lifecycle)
		{
			if (t == typeof(Transform)) return g.m_tr;
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (g.m_comps.All(c => !rc.m_Type0.IsInstanceOfType(c))) AddComponent(g, rc.m_Type0, lifecycle);
			Component comp = (Component)Activator.CreateInstance(t, true);
			comp.m_go = g;
			g.m_comps.Add(comp);
			MonoBehaviour b = comp as MonoBehaviour;
			if (b != null && !g.m_asset) {
				s_behaviours.Add(b);
				if (lifecycle && g.activeInHierarchy) Activate(b);
			}
			return comp;
		}

		internal static void Activate(MonoBehaviour b)
		{
			if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake", null, false); }
			if (b.m_destroyed || !b.m_enabled || !b.m_go.activeInHierarchy) return;
			Call(b, "OnEnable", null, false);
			if (!b.m_started) b.m_startQueued = true;
		}

		static void Deactivate(MonoBehaviour b)
		{
			if (b.m_awoken && b.m_enabled) Call(b, "OnDisable", null, false);
			StopCoroutines(b, null, null);
		}

		// Runs Awake/OnEnable or OnDisable for the objects under g whose active state changed.
		internal static void ActiveChanged(GameObject g, bool wasActive)
		{
			if (g.m_asset || g.m_destroyed) return;
			bool now = g.activeInHierarchy;
			if (now == wasActive) return;
			foreach (Transform t in g.m_tr.GetComponentsInChildren<Transform>(true)) {
				if (t.m_go.activeInHierarchy != now) continue;
				foreach (Component c in t.m_go.m_comps.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.m_destroyed) continue;
					if (now) Activate(b); else Deactivate(b);
				}
			}
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.m_active == value) return;
			bool was = g.activeInHierarchy;
			g.m_active = value;
			ActiveChanged(g, was);
		}

		internal static void EnabledChanged(Behaviour bh)
		{
			MonoBehaviour b = bh as MonoBehaviour;
			if (b == null || b.m_go == null || b.m_go.m_asset || !b.m_go.activeInHierarchy) return;
			if (b.m_enabled) Activate(b);
			else if (b.m_awoken) Call(b, "OnDisable", null, false);
		}

		// Awake/OnEnable for a freshly built tree (scene or clone).
		internal static void Awaken(GameObject root)
		{
			if (!root.activeInHierarchy) return;
			foreach (Transform t in root.m_tr.GetComponentsInChildren<Transform>(false))
				foreach (Component c in t.m_go.m_comps.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.m_destroyed && t.m_go.activeInHierarchy) Activate(b);
				}
		}

		// ---- destroy ----
		internal static void Destroy(Object o, float t)
		{
			if ((object)o == null) return;
			s_destroy.Add(new KeyValuePair<Object, float>(o, t > 0 ? Time.s_time + t : -1f));
		}

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.m_destroyed) return;
			GameObject g = o as GameObject;
			if (g != null) {
				foreach (Transform c in g.m_tr.m_children.ToArray()) DestroyNow(c.m_go);
				bool active = g.activeInHierarchy;
				foreach (Component c in g.m_comps.ToArray()) if (c != g.m_tr) DestroyComponent(c, active);
				g.m_destroyed = true;
				g.m_tr.m_destroyed = true;
				if (g.m_tr.m_parent != null) g.m_tr.m_parent.m_children.Remove(g.m_tr);
				s_objects.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp != null) {
				if (comp is Transform) { DestroyNow(comp.m_go); return; }
				DestroyComponent(comp, comp.m_go != null && comp.m_go.activeInHierarchy);
				return;
			}
			o.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) {
				if (active && b.m_awoken && b.m_enabled) Call(b, "OnDisable", null, false);
				if (b.m_awoken) Call(b, "OnDestroy", null, false);
				StopCoroutines(b, null, null);
				s_behaviours.Remove(b);
			}
			c.m_destroyed = true;
			if (c.m_go != null) c.m_go.m_comps.Remove(c);
		}

		static void ProcessDestroys(bool all)
		{
			for (int i = 0; i < s_destroy.Count; i++) {
				KeyValuePair<Object, float> d = s_destroy[i];
				if (d.Value < 0 || d.Value <= Time.s_time || all) { s_destroy.RemoveAt(i--); DestroyNow(d.Key); }
			}
		}

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
		{
			if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if ((object)srcGo == null && original is Component) srcGo = ((Component)original).m_go;
			if ((object)srcGo == null) { Object a = original.CloneAsset(); a.name = original.name + "(Clone)"; return a; }
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			GameObject clone = CloneTree(srcGo, map);
			clone.m_found = false; // an instance of a found part is a prefab root of its own
			clone.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map.ToArray()) if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			if (placed) { clone.m_tr.m_pos = pos; clone.m_tr.m_rot = rot; }
			if (parent != null) { clone.m_tr.m_parent = parent; parent.m_children.Add(clone.m_tr); }
			Awaken(clone);
			Object result;
			return map.TryGetValue(original, out result) ? result : clone;
		}

		class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name, false);
			g.tag = src.tag; g.layer = src.layer; g.m_active = src.m_active; g.m_placeholder = src.m_placeholder; g.m_found = src.m_found;
			g.m_tr.m_pos = src.m_tr.m_pos; g.m_tr.m_rot = src.m_tr.m_rot; g.m_tr.m_scale = src.m_tr.m_scale;
			map[src] = g; map[src.m_tr] = g.m_tr;
			foreach (Component c in src.m_comps) {
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_go = g;
				g.m_comps.Add(n);
				if (n is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				if (n is MonoBehaviour) s_behaviours.Add((MonoBehaviour)n);
				map[c] = n;
			}
			foreach (Transform ct in src.m_tr.m_children) {
				if (ct.m_destroyed) continue;
				GameObject cg = CloneTree(ct.m_go, map);
				cg.m_tr.m_parent = g.m_tr; g.m_tr.m_children.Add(cg.m_tr);
			}
			return g;
		}

		static bool IsEngineBase(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform); }

		// The fields a scene or prefab would keep: all fields of engine types; public or [SerializeField] fields of others.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engine) { yield return f; continue; }
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType)) yield return f;
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == typeof(Engine).Assembly) return true;
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || depth > 6) return v;
			if (t.IsArray) {
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(CopyValue(x, map, depth + 1));
				return l;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null) {
				object n = Activator.CreateInstance(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}

		// ---- queries ----
		internal static Array Collect(GameObject g, Type type, bool children, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			List<GameObject> gos = new List<GameObject>();
			if (children) { foreach (Transform t in Descendants(g.m_tr, includeInactive)) gos.Add(t.m_go); }
			else gos.Add(g);
			foreach (GameObject go in gos)
				foreach (Component c in go.m_comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return arr;
		}

		static IEnumerable<Transform> Descendants(Transform t, bool includeInactive)
		{
			if (!includeInactive && !t.m_go.activeInHierarchy) yield break;
			yield return t;
			foreach (Transform c in t.m_children.ToArray())
				if (!c.m_destroyed && (includeInactive || c.m_go.m_active))
					foreach (Transform d in Descendants(c, includeInactive)) yield return d;
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in s_objects.ToArray()) {
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.m_comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		// The index-th (from 0) active object of that name or path, in the order they were made.
		internal static GameObject Find(string name, int index)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string[] parts = name.TrimStart('/').Split('/');
			int skip = index;
			foreach (GameObject g in s_objects) {
				if (g.m_destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.m_tr; bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.m_parent; ok = t != null && t.m_go.name == parts[i]; }
				if (ok && name.StartsWith("/") && t.m_parent != null) ok = false;
				if (ok && skip-- == 0) return g;
			}
			// a scene path the scene would have held ("a/b"): tried under every root of that name; else its root is a blank
			// placeholder, whose children come from Transform.Find
			if (parts.Length < 2 || index > 0) return null;
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			GameObject[] roots = s_objects.Where(g => !g.m_destroyed && g.m_tr.m_parent == null && g.name == parts[0]).ToArray();
			foreach (GameObject root in roots) {
				Transform t2 = root.activeInHierarchy ? root.m_tr.Find(rest) : null;
				if (t2 != null && t2.m_go.activeInHierarchy) return t2.m_go;
			}
			if (roots.Any(g => g.m_placeholder)) return null;
			// Unlike Unity's GameObject.Find, which never creates objects, a path whose root is
			// missing makes a placeholder root here and then searches under it.
			Transform t3 = Placeholders.NewObject(parts[0], null, false).m_tr.Find(rest);
			return t3.m_go.activeInHierarchy ? t3.m_go : null;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (owner.m_go == null || !owner.m_go.activeInHierarchy) {
				Debug.LogError("Coroutine '" + (method ?? routine.GetType().Name) + "' couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string method)
		{
			MethodInfo[] ms = Methods(owner.GetType(), method);
			MethodInfo mi = ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault();
			if (mi == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			object r;
			try { r = mi.Invoke(owner, mi.GetParameters().Length == 0 ? new object[0] : new object[] { null }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			return StartCoroutine(owner, r as IEnumerator, method);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method, IEnumerator routine)
		{
			foreach (Coroutine c in s_coroutines)
				if (c.m_owner == (object)owner && (method == null || c.m_method == method) && (routine == null || c.m_root == routine))
					c.m_done = true;
		}

		static void Step(Coroutine co)
		{
			while (!co.m_done) {
				if (co.m_owner.m_destroyed) { co.m_done = true; return; }
				IEnumerator e = co.m_stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.m_done = true; return; }
				if (!more) {
					co.m_stack.Pop();
					if (co.m_stack.Count > 0) continue;
					co.m_done = true;
					// whoever waits on this coroutine goes on in the same frame, as in the engine
					foreach (Coroutine w in s_coroutines.ToArray()) if (!w.m_done && w.m_wait == co) Step(w);
					return;
				}
				object y = e.Current;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				co.m_wait = y;
				co.m_frame = Time.s_frame;
				co.m_phase = y is WaitForFixedUpdate ? PhaseFixed : PhaseUpdate;
				if (y is WaitForSeconds) co.m_until = Time.s_time + ((WaitForSeconds)y).m_seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.m_wait;
			if (co.m_frame >= Time.s_frame) return false;
			if (w is WaitForSeconds) return Time.s_time >= co.m_until;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		static void Resume(int phase)
		{
			foreach (Coroutine co in s_coroutines.ToArray()) {
				if (co.m_done || co.m_phase != phase) continue;
				if (co.m_owner.m_destroyed || co.m_owner.m_go == null || !co.m_owner.m_go.activeInHierarchy) { co.m_done = true; continue; }
				if (Ready(co)) Step(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---- frame ----
		static void Broadcast(string message, Func<MonoBehaviour, bool> filter)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_enabled && b.m_awoken && b.m_go.activeInHierarchy && filter(b)) Call(b, message, null, false);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++) {
				MonoBehaviour[] due = s_behaviours.Where(b => b.m_startQueued && !b.m_started && !b.m_destroyed && b.m_enabled && b.m_go.activeInHierarchy).ToArray();
				if (due.Length == 0) return;
				foreach (MonoBehaviour b in due) {
					if (b.m_started || b.m_destroyed) continue;
					b.m_started = true; b.m_startQueued = false;
					Call(b, "Start", null, false);
				}
			}
		}

		internal static void Frame()
		{
			s_inFrame = true;
			try {
				float step = Time.Step;
				Time.s_frame++;
				Time.s_unscaledDelta = step;
				Time.s_delta = step * Time.timeScale;
				Time.s_time += Time.s_delta;
				RunStarts();
				int fixedSteps = 0;
				while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1E-05f && fixedSteps++ < 10) {
					Time.s_fixedTime += Time.fixedDeltaTime;
					// deltaTime still holds the whole frame step while FixedUpdate runs here,
					// whereas Unity returns fixedDeltaTime when it is read inside FixedUpdate.
					Broadcast("FixedUpdate", b => b.m_started);
					Resume(PhaseFixed);
				}
				// Physics steps once per frame, after all fixed steps have run, whereas Unity
				// simulates physics after each FixedUpdate step.
				Physics.Step();
				Broadcast("Update", b => b.m_started);
				Resume(PhaseUpdate);
				WWW.Poll();
				SceneLoader.PollAsync();
				Broadcast("LateUpdate", b => b.m_started);
				// OnGUI runs once per frame here; Unity calls it once or more per frame, once for
				// each GUI event such as layout and repaint.
				Broadcast("OnGUI", b => true);
				GUI.EndPass();
				ProcessDestroys(false);
			} finally { s_inFrame = false; }
			SceneLoader.ProcessPending();
		}

		internal static void DestroyForLoad()
		{
			ProcessDestroys(true);
			foreach (GameObject g in s_objects.ToArray())
				if (!g.m_destroyed && g.m_tr.m_parent == null && !g.m_keep) DestroyNow(g);
		}

		internal static void Quit() { foreach (MonoBehaviour b in s_behaviours.ToArray()) if (!b.m_destroyed && b.m_awoken) Call(b, "OnApplicationQuit", null, false); }

		internal static void Reset()
		{
			foreach (GameObject g in s_objects.ToArray()) if (!g.m_destroyed && g.m_tr.m_parent == null) DestroyNow(g);
			s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_destroy.Clear();
			Time.s_time = Time.s_delta = Time.s_unscaledDelta = Time.s_fixedTime = 0f;
			Time.s_frame = 0;
			Time.timeScale = 1f;
			GUI.EndPass();
		}
	}
}
