// Stand-in for the Unity engine: blank assets (textures, sprites, sounds, fonts, meshes, materials, text) and animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimatorCullingMode { AlwaysAnimate = 0, BasedOnRenderers = 1, CullUpdateTransforms = 1, CullCompletely = 2 }

	public class Texture : Object
	{
		internal int m_width, m_height;
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		byte[] m_data;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) { m_width = width; m_height = height; this.format = format; }
		public TextureFormat format { get; private set; }
		public int mipmapCount { get { return 1; } }
		Color[] Pixels { get { if (m_pixels == null || m_pixels.Length != m_width * m_height) m_pixels = new Color[Math.Max(0, m_width * m_height)]; return m_pixels; } }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) Pixels[y * m_width + x] = color; }
		public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < m_width && y < m_height ? Pixels[y * m_width + x] : new Color(0, 0, 0, 0); }
		public void SetPixels(Color[] colors) { if (colors != null && colors.Length == Pixels.Length) Array.Copy(colors, m_pixels, colors.Length); }
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public Color32[] GetPixels32() { Color32[] r = new Color32[Pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_pixels[i]; return r; }
		public void SetPixels32(Color32[] colors) { if (colors != null && colors.Length == Pixels.Length) for (int i = 0; i < colors.Length; i++) m_pixels[i] = colors[i]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { m_width = width; m_height = height; m_pixels = null; return true; }
		// Keeps the bytes; takes the size from a PNG header when there is one.
		public bool LoadImage(byte[] data)
		{
			m_data = data;
			if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				m_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				m_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				m_pixels = null;
			}
			return data != null;
		}
		public byte[] EncodeToPNG() { return m_data ?? new byte[0]; }
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "white" }; } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4) { name = "black" }; } }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_width = width; m_height = height; }
		public bool Create() { return true; }
		public void Release() { }
		public static RenderTexture active { get; set; }
	}

	public sealed class Sprite : Object
	{
		internal Texture2D m_texture;
		internal Rect m_rect;
		internal Vector2 m_pivot;
		internal float m_ppu = 100f;
		public Sprite() { m_rect = new Rect(0, 0, 2, 2); m_pivot = new Vector2(1, 1); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { m_texture = texture, m_rect = rect, m_pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_ppu = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
		public Texture2D texture { get { return m_texture; } }
		public Rect rect { get { return m_rect; } }
		public Rect textureRect { get { return m_rect; } }
		public Vector2 pivot { get { return m_pivot; } }
		public float pixelsPerUnit { get { return m_ppu; } }
		public Vector4 border { get { return Vector4.zero; } }
		public Bounds bounds { get { return new Bounds(new Vector3((m_rect.width / 2f - m_pivot.x) / m_ppu, (m_rect.height / 2f - m_pivot.y) / m_ppu, 0), new Vector3(m_rect.width / m_ppu, m_rect.height / m_ppu, 0)); } }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; set; }
		public int samples { get; set; }
		public int channels { get; set; } = 1;
		public int frequency { get; set; } = 44100;
		public bool isReadyToPlay { get { return true; } }
	}

	public sealed class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
		public string[] fontNames { get; set; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public static event Action<Font> textureRebuilt;
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return Animator.StringToHash(name); }
		public bool isSupported { get { return true; } }
		public int renderQueue { get { return 2000; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { if (source != null) { shader = source.shader; name = source.name; foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value; } }
		public Material(string contents) { }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public string[] shaderKeywords { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string key, T def) { object v; return m_props.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public bool HasProperty(string propertyName) { return true; }
		public void SetColor(string propertyName, Color color) { m_props["c:" + propertyName] = color; }
		public Color GetColor(string propertyName) { return Get("c:" + propertyName, Color.white); }
		public void SetTexture(string propertyName, Texture texture) { m_props["t:" + propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>("t:" + propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_props["o:" + propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get("o:" + propertyName, Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_props["s:" + propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return Get("s:" + propertyName, Vector2.one); }
		public void SetFloat(string propertyName, float value) { m_props["f:" + propertyName] = value; }
		public float GetFloat(string propertyName) { return Get("f:" + propertyName, 0f); }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 vector) { m_props["v:" + propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { return Get("v:" + propertyName, Vector4.zero); }
		public void SetPass(int pass) { }
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (var kv in mat.m_props) m_props[kv.Key] = kv.Value; }
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public string text
		{
			get { string s = Encoding.UTF8.GetString(m_bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; }
		}
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public sealed class Mesh : Object
	{
		readonly List<int[]> m_sub = new List<int[]> { new int[0] };
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get { return m_sub[0]; } set { m_sub[0] = value ?? new int[0]; } }
		public int vertexCount { get { return vertices.Length; } }
		public Bounds bounds { get; set; }
		public int subMeshCount
		{
			get { return m_sub.Count; }
			set { while (m_sub.Count < value) m_sub.Add(new int[0]); while (m_sub.Count > Math.Max(1, value)) m_sub.RemoveAt(m_sub.Count - 1); }
		}
		public int[] GetTriangles(int submesh) { return submesh < m_sub.Count ? m_sub[submesh] : new int[0]; }
		public void SetTriangles(int[] triangles, int submesh) { subMeshCount = Math.Max(subMeshCount, submesh + 1); m_sub[submesh] = triangles ?? new int[0]; }
		public int[] GetIndices(int submesh) { return GetTriangles(submesh); }
		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout) { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; m_sub.Clear(); m_sub.Add(new int[0]); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
		public void Optimize() { }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get { return new AnimationClip[0]; } }
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
	}

	public struct AnimationInfo
	{
		public AnimationClip clip { get; set; }
		public float weight { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int m_hash, m_tag;
		internal float m_time, m_length;
		public bool IsName(string name) { return Animator.StringToHash(name) == m_hash; }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_tag; }
		public int nameHash { get { return m_hash; } }
		public int fullPathHash { get { return m_hash; } }
		public int shortNameHash { get { return m_hash; } }
		public int tagHash { get { return m_tag; } }
		public float normalizedTime { get { return m_time; } }
		public float length { get { return m_length; } }
		public bool loop { get { return false; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
		int m_state;
		float m_stateStart;
		public float speed { get; set; } = 1f;
		public AnimatorCullingMode cullingMode { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public int layerCount { get { return 1; } }
		public bool isInitialized { get { return true; } }

		static uint[] s_crc;
		// CRC-32 of the name, as the engine hashes state and parameter names.
		public static int StringToHash(string name)
		{
			if (s_crc == null) {
				s_crc = new uint[256];
				for (uint i = 0; i < 256; i++) { uint c = i; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; s_crc[i] = c; }
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) crc = s_crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return (int)(crc ^ 0xFFFFFFFFu);
		}

		T Get<T>(int id) { object v; return m_params.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
		// a blank controller: setting a bool "isX" on enters the state "x" (e.g. isTurn -> "turn")
		public void SetBool(string name, bool value) { m_params[StringToHash(name)] = value; if (value && name.Length > 2 && name.StartsWith("is")) Play(char.ToLower(name[2]) + name.Substring(3)); }
		public void SetBool(int id, bool value) { m_params[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_params[id] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_params[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetTrigger(string name) { m_params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_params[id] = true; }
		public void ResetTrigger(string name) { m_params.Remove(StringToHash(name)); }
		public void ResetTrigger(int id) { m_params.Remove(id); }
		public float GetLayerWeight(int layerIndex) { return 1f; }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { m_state = stateNameHash; m_stateStart = Time.time - normalizedTime; }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
		public void Rebind() { }
		public void Update(float deltaTime) { }
		public bool IsInTransition(int layerIndex) { return false; }
		// The current state runs one second (blank clips), so waits on normalizedTime end.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_hash = m_state, m_length = 1f, m_time = (Time.time - m_stateStart) * speed };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) { return new AnimationInfo[0]; }
		public AnimationInfo[] GetNextAnimationClipState(int layerIndex) { return new AnimationInfo[0]; }
	}

	public sealed class AnimationState
	{
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float normalizedTime { get; set; }
		public float length { get; set; }
		public float weight { get; set; } = 1f;
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		string m_playing;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return m_playing != null; } }
		public AnimationState this[string name]
		{
			get { AnimationState s; if (!m_states.TryGetValue(name, out s)) m_states[name] = s = new AnimationState { name = name }; return s; }
		}
		public bool Play() { return Play(clip != null ? clip.name : ""); }
		public bool Play(string animation) { m_playing = animation; this[animation].enabled = true; return true; }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing == name) m_playing = null; }
		public bool IsPlaying(string name) { return m_playing == name; }
		public void Rewind() { }
		public void Sample() { }
		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
		public int GetClipCount() { return m_states.Count; }
		public IEnumerator GetEnumerator() { return m_states.Values.GetEnumerator(); }
	}
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
