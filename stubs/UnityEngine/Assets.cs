// Stand-in for the Unity engine: blank assets (textures, sprites, sounds, fonts, meshes, materials, text) and animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
	public enum AnimatorCullingMode { AlwaysAnimate = 0, BasedOnRenderers = 1, CullUpdateTransforms = 1, CullCompletely = 2 }

	public class Texture : Object
	{
		internal int m_width, m_height;
		public virtual int width { get { return m_width; } }
		public virtual int height { get { return m_height; } }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) { m_width = width; m_height = height; }
		Color[] Pixels { get { if (m_pixels == null || m_pixels.Length != m_width * m_height) m_pixels = new Color[Math.Max(0, m_width * m_height)]; return m_pixels; } }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) Pixels[y * m_width + x] = color; }
		public void Apply() { }
		// Takes the size from a PNG header when there is one.
		public bool LoadImage(byte[] data)
		{
			// Only the width and height are read, from the PNG header. Other data, JPG included,
			// leaves the size as it was, and any non-null data answers true. Unity instead decodes
			// the image and answers false when it cannot.
			if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				m_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				m_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				m_pixels = null;
			}
			return data != null;
		}
	}

	public sealed class Sprite : Object
	{
		internal Rect m_rect;
		internal Vector2 m_pivot;
		internal float m_ppu = 100f;
		public Sprite() { m_rect = new Rect(0, 0, 2, 2); m_pivot = new Vector2(1, 1); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { m_rect = rect, m_pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_ppu = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
		public Rect rect { get { return m_rect; } }
		public Rect textureRect { get { return m_rect; } }
		public Bounds bounds { get { return new Bounds(new Vector3((m_rect.width / 2f - m_pivot.x) / m_ppu, (m_rect.height / 2f - m_pivot.y) / m_ppu, 0), new Vector3(m_rect.width / m_ppu, m_rect.height / m_ppu, 0)); } }
	}

	public sealed class AudioClip : Object { }

	public sealed class Font : Object
	{
		/// <summary>
		/// This is always null here and has no setter. In Unity it is the font's material and can
		/// be set.
		/// </summary>
		public Material material { get; }
	}

	public sealed class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string key, T def) { object v; return m_props.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public void SetColor(string propertyName, Color color) { m_props["c:" + propertyName] = color; }
		public Color GetColor(string propertyName) { return Get("c:" + propertyName, Color.white); }
		public void SetTexture(string propertyName, Texture texture) { m_props["t:" + propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>("t:" + propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_props["o:" + propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get("o:" + propertyName, Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_props["s:" + propertyName] = scale; }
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
		public int subMeshCount
		{
			get { return m_sub.Count; }
			set { while (m_sub.Count < value) m_sub.Add(new int[0]); while (m_sub.Count > Math.Max(1, value)) m_sub.RemoveAt(m_sub.Count - 1); }
		}
		public int[] GetTriangles(int submesh) { return submesh < m_sub.Count ? m_sub[submesh] : new int[0]; }
		public void SetTriangles(int[] triangles, int submesh) { subMeshCount = Math.Max(subMeshCount, submesh + 1); m_sub[submesh] = triangles ?? new int[0]; }
	}

	public class RuntimeAnimatorController : Object { }

	public sealed class AnimationClip : Object
	{
		internal float m_length;
		public float length { get { return m_length; } }
	}

	public struct AnimationInfo
	{
		internal AnimationClip m_clip;
		public AnimationClip clip { get { return m_clip; } }
	}

	public struct AnimatorStateInfo
	{
		internal int m_hash;
		internal float m_time, m_length;
		public bool IsName(string name) { return Animator.StringToHash(name) == m_hash; }
		public int nameHash { get { return m_hash; } }
		public float normalizedTime { get { return m_time; } }
		public float length { get { return m_length; } }
	}

	public class Animator : Behaviour
	{
		int m_state;
		float m_stateStart;
		public float speed { get; set; } = 1f;
		public AnimatorCullingMode cullingMode { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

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

		// a blank controller (parameters are never read back): setting a bool "isX" on enters the state "x" (e.g. isTurn -> "turn")
		public void SetBool(string name, bool value) { if (value && name.Length > 2 && name.StartsWith("is")) Play(char.ToLower(name[2]) + name.Substring(3)); }
		/// <summary>
		/// These setters store nothing, where Unity sets the parameter that the controller reads.
		/// Only the string SetBool has an effect here.
		/// </summary>
		public void SetBool(int id, bool value) { }
		public void SetFloat(string name, float value) { }
		public void SetFloat(int id, float value) { }
		public void SetTrigger(string name) { }
		public void SetTrigger(int id) { }
		public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
		/// <summary>
		/// normalizedTime is taken as seconds since the state started, which works only because
		/// every state here lasts one second.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime) { m_state = stateNameHash; m_stateStart = Time.time - normalizedTime; }
		// The current state runs one second (blank clips), so waits on normalizedTime end.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_hash = m_state, m_length = 1f, m_time = (Time.time - m_stateStart) * speed };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		// the current state plays one blank clip, as long as the state info says
		readonly AnimationClip m_clip = new AnimationClip { m_length = 1f };
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex) { return new[] { new AnimationInfo { m_clip = m_clip } }; }
	}
}
