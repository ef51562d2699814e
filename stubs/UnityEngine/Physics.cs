// Stand-in for the Unity engine: colliders, rigidbodies and a bounds-overlap physics (trigger/collision messages, ray casts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		public virtual Bounds bounds { get { return Physics.WorldBounds(transform, Vector3.zero, Vector3.one); } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			float d; hitInfo = new RaycastHit();
			if (!bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
			hitInfo = new RaycastHit { m_collider = this, m_point = ray.GetPoint(d), m_distance = d, m_normal = -ray.direction };
			return true;
		}
		public Vector3 ClosestPointOnBounds(Vector3 position) { Bounds b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, position)); }
	}
	public sealed class PhysicMaterial : Object { public float bounciness { get; set; } public float dynamicFriction { get; set; } public float staticFriction { get; set; } }
	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return Physics.WorldBounds(transform, center, size); } }
	}
	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
		}
	}
	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		public override Bounds bounds
		{
			get { Vector3 s = new Vector3(radius * 2f, radius * 2f, radius * 2f); s[direction] = Math.Max(height, radius * 2f); return Physics.WorldBounds(transform, center, s); }
		}
	}
	public sealed class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		public override Bounds bounds { get { return sharedMesh != null && sharedMesh.vertexCount > 0 ? Physics.WorldBounds(transform, sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds; } }
	}
	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool isGrounded { get { return false; } }
		public Vector3 velocity { get; private set; }
		public void Move(Vector3 motion) { transform.position += motion; }
		public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return false; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Vector2 center { get { return offset; } set { offset = value; } }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal virtual Vector2 Size { get { return Vector2.one; } }
		public Bounds bounds { get { return Physics.WorldBounds(transform, offset, new Vector3(Size.x, Size.y, 0f)); } }
		public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
	}
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector2 Size { get { return new Vector2(radius * 2f, radius * 2f); } }
	}
	public sealed class PolygonCollider2D : Collider2D { }

	public sealed class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.fixedDeltaTime; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 torque) { }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { }
		public void WakeUp() { }
		public bool IsSleeping() { return false; }
	}
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
	}

	public struct ContactPoint
	{
		internal Vector3 m_point, m_normal;
		internal Collider m_this, m_other;
		public Vector3 point { get { return m_point; } }
		public Vector3 normal { get { return m_normal; } }
		public Collider thisCollider { get { return m_this; } }
		public Collider otherCollider { get { return m_other; } }
	}

	public class Collision
	{
		internal Collider m_collider;
		internal ContactPoint[] m_contacts;
		public Collider collider { get { return m_collider; } }
		public GameObject gameObject { get { return m_collider != null ? m_collider.gameObject : null; } }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
		public ContactPoint[] contacts { get { return m_contacts; } }
		public Vector3 relativeVelocity { get { return Vector3.zero; } }
	}
	public class Collision2D
	{
		internal Collider2D m_collider;
		public Collider2D collider { get { return m_collider; } }
		public GameObject gameObject { get { return m_collider != null ? m_collider.gameObject : null; } }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal Vector3 m_point, m_normal;
		internal float m_distance;
		public Collider collider { get { return m_collider; } }
		public Vector3 point { get { return m_point; } set { m_point = value; } }
		public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
		public float distance { get { return m_distance; } set { m_distance = value; } }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
	}
	public struct RaycastHit2D
	{
		internal Collider2D m_collider;
		internal Vector2 m_point;
		internal float m_distance;
		public Collider2D collider { get { return m_collider; } }
		public Vector2 point { get { return m_point; } }
		public float distance { get { return m_distance; } }
		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.m_collider != null; }
	}

	public struct LayerMask
	{
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
		// Layers the project would define are numbered from 8 in the order they are first asked for.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_names.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_names.Count >= 32) return -1;
			s_names.Add(layerName);
			return s_names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_names.Count ? s_names[layer] : ""; }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		static readonly HashSet<long> s_ignoredLayers = new HashSet<long>();
		static Dictionary<long, KeyValuePair<Component, Component>> s_contacts = new Dictionary<long, KeyValuePair<Component, Component>>();
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		// World axis-aligned bounds of a local box (center, size) under t.
		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}

		static long LayerKey(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }
		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { if (ignore) s_ignoredLayers.Add(LayerKey(layer1, layer2)); else s_ignoredLayers.Remove(LayerKey(layer1, layer2)); }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_ignoredLayers.Contains(LayerKey(layer1, layer2)); }
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }

		static IEnumerable<Collider> Colliders3D()
		{
			foreach (GameObject g in Engine.s_objects.ToArray())
				if (!g.m_destroyed && g.activeInHierarchy)
					foreach (Component c in g.m_comps) if (c is Collider && !c.m_destroyed && ((Collider)c).enabled) yield return (Collider)c;
		}
		static IEnumerable<Collider2D> Colliders2D()
		{
			foreach (GameObject g in Engine.s_objects.ToArray())
				if (!g.m_destroyed && g.activeInHierarchy)
					foreach (Component c in g.m_comps) if (c is Collider2D && !c.m_destroyed && ((Collider2D)c).enabled) yield return (Collider2D)c;
		}

		// One physics step: raises Enter/Stay/Exit for every pair of overlapping colliders.
		internal static void Step()
		{
			List<Component> all = new List<Component>(Colliders3D().Cast<Component>());
			int n3 = all.Count;
			all.AddRange(Colliders2D().Cast<Component>());
			Bounds[] bounds = all.Select(c => c is Collider ? ((Collider)c).bounds : ((Collider2D)c).bounds).ToArray();
			Dictionary<long, KeyValuePair<Component, Component>> now = new Dictionary<long, KeyValuePair<Component, Component>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					if ((i < n3) != (j < n3) || all[i].m_go == all[j].m_go) continue;
					if (s_ignoredLayers.Contains(LayerKey(all[i].m_go.layer, all[j].m_go.layer))) continue;
					Bounds a = bounds[i], b = bounds[j];
					bool hit = i < n3 ? a.Intersects(b) : a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
					if (!hit) continue;
					long key = LayerKey(all[i].m_id, all[j].m_id);
					now[key] = new KeyValuePair<Component, Component>(all[i], all[j]);
				}
			foreach (var kv in now) Raise(kv.Value.Key, kv.Value.Value, s_contacts.ContainsKey(kv.Key) ? "Stay" : "Enter");
			foreach (var kv in s_contacts) if (!now.ContainsKey(kv.Key)) Raise(kv.Value.Key, kv.Value.Value, "Exit");
			s_contacts = now;
		}

		static bool Trigger(Component c) { return c is Collider ? ((Collider)c).isTrigger : ((Collider2D)c).isTrigger; }

		static void Raise(Component a, Component b, string phase)
		{
			if (a.m_destroyed || b.m_destroyed) { if (phase != "Exit") return; }
			bool trigger = Trigger(a) || Trigger(b);
			bool twoD = a is Collider2D;
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase + (twoD ? "2D" : "");
			Deliver(a, b, msg, trigger, twoD);
			Deliver(b, a, msg, trigger, twoD);
		}

		static void Deliver(Component self, Component other, string msg, bool trigger, bool twoD)
		{
			if (self.m_go == null || self.m_go.m_destroyed) return;
			object arg;
			if (trigger) arg = other;
			else if (twoD) arg = new Collision2D { m_collider = (Collider2D)other };
			else {
				Bounds a = ((Collider)self).bounds, b = ((Collider)other).bounds;
				Vector3 p = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f;
				arg = new Collision { m_collider = (Collider)other, m_contacts = new[] { new ContactPoint { m_point = p, m_normal = (a.center - b.center).normalized, m_this = (Collider)self, m_other = (Collider)other } } };
			}
			foreach (Component c in self.m_go.m_comps.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed && ((MonoBehaviour)c).m_awoken) Engine.Call((MonoBehaviour)c, msg, arg, true);
		}

		// ---- ray casts ----
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders3D()) {
				if ((layerMask & (1 << c.m_go.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, maxDistance) && (!found || h.m_distance < hitInfo.m_distance)) { hitInfo = h; found = true; }
			}
			return found;
		}
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
		public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Raycast(ray, out h, maxDistance); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray, out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders3D()) { RaycastHit h; if ((layerMask & (1 << c.m_go.layer)) != 0 && c.Raycast(ray, out h, maxDistance)) hits.Add(h); }
			return hits.OrderBy(h => h.m_distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit h; return Linecast(start, end, out h); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			Bounds s = new Bounds(position, new Vector3(radius, radius, radius) * 2f);
			return Colliders3D().Where(c => (layerMask & (1 << c.m_go.layer)) != 0 && c.bounds.Intersects(s)).ToArray();
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
		static IEnumerable<Collider2D> All(int mask)
		{
			foreach (GameObject g in Engine.s_objects.ToArray())
				if (!g.m_destroyed && g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
					foreach (Component c in g.m_comps) if (c is Collider2D && !c.m_destroyed && ((Collider2D)c).enabled) yield return (Collider2D)c;
		}
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { return All(layerMask).FirstOrDefault(c => c.OverlapPoint(point)); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) { return All(layerMask).Where(c => c.OverlapPoint(point)).ToArray(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D best = new RaycastHit2D();
			Ray ray = new Ray(new Vector3(origin.x, origin.y, 0f), new Vector3(direction.x, direction.y, 0f));
			foreach (Collider2D c in All(layerMask)) {
				Bounds b = c.bounds; b.extents = new Vector3(b.extents.x, b.extents.y, 0.5f);
				float d;
				if (b.IntersectRay(ray, out d) && d <= distance && (best.m_collider == null || d < best.m_distance))
					best = new RaycastHit2D { m_collider = c, m_point = ray.GetPoint(d), m_distance = d };
			}
			return best;
		}
	}
}
