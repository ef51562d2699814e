// Stand-in for the Unity engine: object model (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

	public class Object
	{
		static int s_lastId;
		internal int m_id = ++s_lastId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object o)
		{
			Object other = o as Object;
			if (o != null && (object)other == null) return false;
			return Same(this, other);
		}

		static bool Same(Object a, Object b)
		{
			bool an = (object)a == null || a.m_destroyed, bn = (object)b == null || b.m_destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return !Same(o, null); }

		internal Object CloneAsset()
		{
			Object c = (Object)MemberwiseClone();
			c.m_id = ++s_lastId;
			c.m_destroyed = false;
			return c;
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void DestroyObject(Object obj) { Engine.Destroy(obj, 0f); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject;
			if ((object)g == null && target is Component) g = ((Component)target).gameObject;
			if ((object)g != null) g.transform.root.gameObject.m_keep = true;
		}

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])Engine.FindObjectsOfType(typeof(T)); }
		public static T FindObjectOfType<T>() where T : Object { T[] found = FindObjectsOfType<T>(); return found.Length > 0 ? found[0] : null; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_comps = new List<Component>();
		internal Transform m_tr;
		internal bool m_active = true, m_keep, m_placeholder, m_asset, m_found;
		int m_layer;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			m_tr = new Transform();
			m_tr.m_go = this;
			m_comps.Add(m_tr);
			Engine.Register(this);
		}

		public Transform transform { get { return m_tr; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return m_active && !m_destroyed && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy); } }
		public bool GetActive() { return activeInHierarchy; }
		public void SetActive(bool value) { Engine.SetActive(this, value); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, true); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_comps)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			if (!m_placeholder || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			// a blank prefab's collider is on its root: the parts a script finds by name (bones, mount points) hold none
			if (m_found && typeof(Collider).IsAssignableFrom(type)) return null;
			// what the prefab would have held: the component with its own serialized references
			Component added = Engine.AddComponent(this, type, false);
			Placeholders.Fill(added, this, 1);
			MonoBehaviour b = added as MonoBehaviour;
			if (b != null && !m_asset && activeInHierarchy) Engine.Activate(b);
			return added;
		}
		public T[] GetComponents<T>() { return (T[])(object)GetComponents(typeof(T)); }
		public Component[] GetComponents(Type type) { return (Component[])Engine.Collect(this, type, false, true); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Array all = Engine.Collect(this, type, true, includeInactive);
			if (all.Length > 0) return (Component)all.GetValue(0);
			// Where no child holds the type, a placeholder falls back to GetComponent and so gets
			// a new component, where Unity would return null.
			return m_placeholder ? GetComponent(type) : null;
		}
		public T[] GetComponentsInChildren<T>() { return (T[])(object)Engine.Collect(this, typeof(T), true, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return (T[])(object)Engine.Collect(this, typeof(T), true, includeInactive); }

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

		public static GameObject Find(string name) { return Engine.Find(name, 0); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go != null ? m_go.m_tr : null; } }
		public override string name { get { return m_go != null ? m_go.name : base.name; } set { if (m_go != null) m_go.name = value; else base.name = value; } }
		/// <summary>
		/// Here tag has only a getter, but Unity's Component.tag can also be set.
		/// </summary>
		public string tag { get { return m_go.tag; } }

		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_go.SendMessage(methodName, value); }

		public Renderer renderer { get { return m_go.renderer; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_pos, m_scale = Vector3.one;
		internal Quaternion m_rot = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return m_pos; } set { m_pos = value; } }
		public Quaternion localRotation { get { return m_rot; } set { m_rot = value; } }
		public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }
		public Vector3 localEulerAngles { get { return m_rot.eulerAngles; } set { m_rot = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
			set { m_pos = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_rot : m_parent.rotation * m_rot; }
			set { m_rot = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index)
		{
			// a placeholder answers the child the prefab would have held with a placeholder child
			while (m_go.m_placeholder && index >= m_children.Count && index >= 0) Find("Child" + m_children.Count);
			return m_children[index];
		}
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			for (Transform t = p; t != null; t = t.m_parent) if (t == this) return;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool was = m_go.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays) {
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_scale = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
			}
			Engine.ActiveChanged(m_go, was);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.m_children) if (!c.m_destroyed && c.m_go.name == part) { next = c; break; }
				if (next == null) {
					// Unity returns null for a path that doesn't exist, but a placeholder instead
					// builds each missing part as a new placeholder child, marked found so it
					// yields no collider, and keeps walking the path.
					if (!t.m_go.m_placeholder) return null;
					GameObject g = new GameObject(part, t.m_go.m_asset);
					g.m_placeholder = g.m_found = true;
					g.m_tr.m_parent = t; t.m_children.Add(g.m_tr);
					next = g.m_tr;
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x != 0 ? v.x / s.x : v.x, s.y != 0 ? v.y / s.y : v.y, s.z != 0 ? v.z / s.z : v.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Rotate(Vector3 eulerAngles) { m_rot = m_rot * Quaternion.Euler(eulerAngles); }
		public void Rotate(Vector3 axis, float angle) { m_rot = m_rot * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1E-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { if (m_enabled == value) return; m_enabled = value; Engine.EnabledChanged(this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_startQueued;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName, null); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, null, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }
	}
}
