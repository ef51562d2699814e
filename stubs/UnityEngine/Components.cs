// Stand-in for the Unity engine: built-in components (renderers, camera, light, audio, particles, text mesh) keeping their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && m_go.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public bool useLightProbes { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
		public Material[] sharedMaterials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
		public Material material
		{
			get { if (sharedMaterial == null) sharedMaterial = new Material((Shader)null) { name = name }; return sharedMaterial; }
			set { sharedMaterial = value; }
		}
		public Material[] materials { get { if (m_materials.Length == 0) material = material; return m_materials; } set { sharedMaterials = value; } }
		public virtual Bounds bounds { get { return Physics.WorldBounds(transform, Vector3.zero, Vector3.one); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public override Bounds bounds
		{
			get { Bounds b = sprite != null ? sprite.bounds : new Bounds(); return Physics.WorldBounds(transform, b.center, b.size); }
		}
	}
	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
		public Mesh mesh { get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; } set { m_mesh = value; } }
	}

	public sealed class Camera : Behaviour
	{
		float m_aspect = -1f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float aspect { get { return m_aspect > 0 ? m_aspect : (float)pixelWidth / pixelHeight; } set { m_aspect = value; } }
		public void ResetAspect() { m_aspect = -1f; }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
		public int pixelWidth { get { return Math.Max(1, (int)(rect.width * Screen.width)); } }
		public int pixelHeight { get { return Math.Max(1, (int)(rect.height * Screen.height)); } }
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		public bool hdr { get; set; }
		public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }
		public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }
		public void Render() { }

		public static Camera main { get { foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c; return null; } }
		public static Camera current { get { Camera[] a = allCameras; return a.Length > 0 ? a[0] : null; } }
		public static Camera[] allCameras
		{
			get { List<Camera> l = new List<Camera>(); foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled) l.Add(c); return l.ToArray(); }
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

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
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
			Vector3 o = transform.position;
			return new Ray(o, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - o);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public LightShadows shadows { get; set; }
		public float shadowBias { get; set; } = 0.05f;
		public float shadowStrength { get; set; } = 1f;
		public LightType type { get; set; } = LightType.Point;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public int cullingMask { get; set; } = -1;
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float panLevel { get; set; } = 1f;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public void Play() { isPlaying = true; }
		public void Play(ulong delay) { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0f; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public sealed class ParticleSystem : Component
	{
		bool m_playing = true, m_paused;
		public bool isPlaying { get { return m_playing; } }
		public bool isPaused { get { return m_paused; } }
		public bool isStopped { get { return !m_playing && !m_paused; } }
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float time { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float gravityModifier { get; set; }
		public int maxParticles { get; set; } = 1000;
		public int particleCount { get { return 0; } }
		public void Play() { m_playing = true; m_paused = false; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { m_playing = false; m_paused = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Pause() { m_playing = false; m_paused = true; }
		public void Pause(bool withChildren) { Pause(); }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
		public void Simulate(float t) { time = t; }
		public bool IsAlive() { return m_playing; }
		public bool IsAlive(bool withChildren) { return m_playing; }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public float offsetZ { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public bool richText { get; set; } = true;
		public float tabSize { get; set; } = 4f;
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
		public static Material skybox { get; set; }
	}
}
