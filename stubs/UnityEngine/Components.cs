// Stand-in for the Unity engine: built-in components (renderers, camera, light, audio, particles, text mesh) keeping their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
		public Material material
		{
			// An existing shared material is returned itself, not copied into an instance as Unity
			// does, so changes reach every renderer sharing it. With none, a blank material named
			// after the object is made.
			get { if (sharedMaterial == null) sharedMaterial = new Material((Shader)null) { name = name }; return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { if (m_materials.Length == 0) material = material; return m_materials; } }
		public virtual Bounds bounds { get { return Physics.WorldBounds(transform, Vector3.zero, Vector3.one); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public override Bounds bounds
		{
			get { Bounds b = sprite != null ? sprite.bounds : new Bounds(); return Physics.WorldBounds(transform, b.center, b.size); }
		}
	}
	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// Fixed at 60 with no setter here, where Unity lets the field of view be set.
		/// </summary>
		public float fieldOfView { get; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		/// <summary>
		/// Always the full viewport with no setter here, where Unity lets the camera rect be set.
		/// </summary>
		public Rect rect { get; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public int pixelWidth { get { return Math.Max(1, (int)(rect.width * Screen.width)); } }
		public int pixelHeight { get { return Math.Max(1, (int)(rect.height * Screen.height)); } }

		public static Camera main { get { foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c; return null; } }
		public static Camera[] allCameras
		{
			get { List<Camera> l = new List<Camera>(); foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled) l.Add(c); return l.ToArray(); }
		}

		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0) h = 1E-06f;
			return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(v.x * r.width + r.x, v.y * r.height + r.y, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public LightShadows shadows { get; set; }
		public float shadowBias { get; set; } = 0.05f;
		public float shadowStrength { get; set; } = 1f;
	}

	public sealed class AudioListener : Behaviour { }

	// Prints what it starts and stops playing ("[audio] play Name"), as the sound a person would hear.
	public sealed class AudioSource : Behaviour
	{
		AudioClip m_clip;
		// another clip stops the one playing, as in Unity
		public AudioClip clip { get { return m_clip; } set { if (value != m_clip) Stop(); m_clip = value; } }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		/// <summary>
		/// Nothing advances time here, so isPlaying stays true until Stop or Pause, even for a clip
		/// that does not loop. In Unity it turns false when such a clip ends.
		/// </summary>
		public void Play() { isPlaying = true; Print("play"); }
		public void Pause() { isPlaying = false; }
		public void Stop() { if (isPlaying) Print("stop"); isPlaying = false; time = 0f; }
		void Print(string what) { if (SceneLoader.s_print) Console.WriteLine("[audio] " + what + " " + (m_clip != null ? m_clip.name : "(no clip)")); }
	}

	public sealed class ParticleSystem : Component
	{
		bool m_playing = true;
		public bool isPlaying { get { return m_playing; } }
		public Color startColor { get; set; } = Color.white;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Clear() { }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public TextAnchor anchor { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
	}
}
