// Stand-in for the Unity engine: colliders, rigidbodies and a bounds-overlap physics (trigger/collision messages, ray casts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Colliders report axis-aligned world boxes. Physics.Step pairs overlapping boxes to raise
	/// Enter, Stay and Exit messages, and the ray casts of Physics and Physics2D test rays against
	/// the same boxes.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return Physics.WorldBounds(transform, Vector3.zero, Vector3.one); } }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			float d; hitInfo = new RaycastHit();
			if (!bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
			hitInfo = new RaycastHit { m_collider = this, m_point = ray.GetPoint(d), m_distance = d };
			return true;
		}
	}
	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return Physics.WorldBounds(transform, center, size); } }
	}
	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds
		{
			get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); return new Bounds(transform.position, new Vector3(r, r, r) * 2f); }
		}
	}
	/// <summary>
	/// This stub has no mesh, so a MeshCollider's bounds are a unit box under its transform, unlike
	/// Unity, which uses the mesh.
	/// </summary>
	public sealed class MeshCollider : Collider { }

	public class Collider2D : Behaviour
	{
		internal virtual Vector2 Size { get { return Vector2.one; } }
		public Bounds bounds { get { return Physics.WorldBounds(transform, Vector3.zero, new Vector3(Size.x, Size.y, 0f)); } }
		/// <summary>
		/// A CircleCollider2D is tested here as its bounding square, unlike Unity, which tests the
		/// circle itself.
		/// </summary>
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

	/// <summary>
	/// Constraints are only stored here: no body is moved by gravity or forces, unlike Unity.
	/// </summary>
	public sealed class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	}

	public struct ContactPoint
	{
		internal Vector3 m_point;
		public Vector3 point { get { return m_point; } }
	}

	public class Collision
	{
		internal Collider m_collider;
		internal ContactPoint[] m_contacts;
		public GameObject gameObject { get { return m_collider != null ? m_collider.gameObject : null; } }
		public ContactPoint[] contacts { get { return m_contacts; } }
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal Vector3 m_point;
		internal float m_distance;
		public Collider collider { get { return m_collider; } }
		public Vector3 point { get { return m_point; } }
	}
	public struct RaycastHit2D
	{
		internal Collider2D m_collider;
		internal float m_distance;
		public Collider2D collider { get { return m_collider; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.m_collider != null; }
	}

	public struct LayerMask
	{
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		int m_Mask;
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		// Layers the project would define are numbered from 8 in the order they are first asked for.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_names.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_names.Count >= 32) return -1;
			// Unity returns -1 for a name the project does not define, whereas here any new name
			// is given a layer.
			s_names.Add(layerName);
			return s_names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < s_names.Count ? s_names[layer] : ""; }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		static readonly HashSet<long> s_ignoredLayers = new HashSet<long>();
		static Dictionary<long, KeyValuePair<Component, Component>> s_contacts = new Dictionary<long, KeyValuePair<Component, Component>>();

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
		public static void IgnoreLayerCollision(int layer1, int layer2) { s_ignoredLayers.Add(LayerKey(layer1, layer2)); }

		static IEnumerable<Collider> Colliders3D()
		{
			foreach (GameObject g in Engine.s_objects.ToArray())
				if (!g.m_destroyed && g.activeInHierarchy)
					foreach (Component c in g.m_comps) if (c is Collider && !c.m_destroyed && ((Collider)c).enabled) yield return (Collider)c;
		}

		// One physics step: raises Enter/Stay/Exit for every pair of overlapping colliders (the game has no 2D contact handlers).
		internal static void Step()
		{
			List<Collider> all = new List<Collider>(Colliders3D());
			Bounds[] bounds = all.Select(c => c.bounds).ToArray();
			Dictionary<long, KeyValuePair<Component, Component>> now = new Dictionary<long, KeyValuePair<Component, Component>>();
			// Any two overlapping colliders on different objects form a pair, with or without a
			// Rigidbody, and the overlap is of bounding boxes. Unity needs a Rigidbody on at least
			// one side and tests the actual shapes.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					if (all[i].m_go == all[j].m_go) continue;
					if (s_ignoredLayers.Contains(LayerKey(all[i].m_go.layer, all[j].m_go.layer))) continue;
					if (!bounds[i].Intersects(bounds[j])) continue;
					long key = LayerKey(all[i].m_id, all[j].m_id);
					now[key] = new KeyValuePair<Component, Component>(all[i], all[j]);
				}
			foreach (var kv in now) Raise(kv.Value.Key, kv.Value.Value, s_contacts.ContainsKey(kv.Key) ? "Stay" : "Enter");
			foreach (var kv in s_contacts) if (!now.ContainsKey(kv.Key)) Raise(kv.Value.Key, kv.Value.Value, "Exit");
			s_contacts = now;
		}

		static void Raise(Component a, Component b, string phase)
		{
			if (a.m_destroyed || b.m_destroyed) { if (phase != "Exit") return; }
			bool trigger = ((Collider)a).isTrigger || ((Collider)b).isTrigger;
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Deliver(a, b, msg, trigger);
			Deliver(b, a, msg, trigger);
		}

		static void Deliver(Component self, Component other, string msg, bool trigger)
		{
			// a collision with a collider destroyed meanwhile (its transform gone) has no contact left to report
			if (self.m_go == null || self.m_go.m_destroyed || (!trigger && other.m_destroyed)) return;
			object arg;
			if (trigger) arg = other;
			else {
				Bounds a = ((Collider)self).bounds, b = ((Collider)other).bounds;
				Vector3 p = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f;
				// This gives one contact point at the centre of the two boxes' overlap, where
				// Unity reports the real contact points.
				arg = new Collision { m_collider = (Collider)other, m_contacts = new[] { new ContactPoint { m_point = p } } };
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
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		static IEnumerable<Collider2D> All(int mask)
		{
			foreach (GameObject g in Engine.s_objects.ToArray())
				if (!g.m_destroyed && g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
					foreach (Component c in g.m_comps) if (c is Collider2D && !c.m_destroyed && ((Collider2D)c).enabled) yield return (Collider2D)c;
		}
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { return All(layerMask).FirstOrDefault(c => c.OverlapPoint(point)); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D best = new RaycastHit2D();
			Ray ray = new Ray(new Vector3(origin.x, origin.y, 0f), new Vector3(direction.x, direction.y, 0f));
			foreach (Collider2D c in All(layerMask)) {
				Bounds b = c.bounds; b.extents = new Vector3(b.extents.x, b.extents.y, 0.5f);
				float d;
				if (b.IntersectRay(ray, out d) && d <= distance && (best.m_collider == null || d < best.m_distance))
					best = new RaycastHit2D { m_collider = c, m_distance = d };
			}
			return best;
		}
	}
}
