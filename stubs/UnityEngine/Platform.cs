// Stand-in for the Unity engine: screen, input (no touches), system info, Debug (one stdout line each) and immediate-mode GUI.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6, Menu = 319,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public struct Resolution { public int width { get; set; } public int height { get; set; } public int refreshRate { get; set; } }

	public static class Screen
	{
		static int s_width = 960, s_height = 640;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static float dpi { get { return 160f; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = s_width, height = s_height, refreshRate = 60 }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { s_width = width; s_height = height; fullScreen = fullscreen; }
	}

	// No pointer or keys here: taps come from the host as messages, and one finger's touch from EngineHost.SetTouch.
	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Touch GetTouch(int index) { return index < s_touches.Length ? s_touches[index] : new Touch(); }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported { get { return true; } }
		// as Unity's simulateMouseWithTouches: the first finger also drives mouse button 0
		public static Vector3 mousePosition { get { return s_touches.Length > 0 ? (Vector3)s_touches[0].position : Vector3.zero; } }
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		public static bool mousePresent { get { return false; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static string inputString { get { return ""; } }
		public static string compositionString { get { return ""; } }
		public static bool imeIsSelected { get { return false; } }
		public static Vector2 compositionCursorPos { get; set; }
		public static bool GetMouseButton(int button) { return button == 0 && s_touches.Length > 0; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Ended; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static void ResetInputAxes() { }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string deviceName { get { return "standin"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		// Stable per data folder, so each Player data folder is one device.
		public static string deviceUniqueIdentifier
		{
			get { int h = 17; foreach (char c in Application.persistentDataPath) h = h * 31 + c; return "standin" + ((uint)h).ToString("x8"); }
		}
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static string graphicsDeviceName { get { return "StandIn"; } }
		public static int graphicsShaderLevel { get { return 30; } }
		public static string processorType { get { return "StandIn"; } }
		public static int processorCount { get { return 1; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static bool developerConsoleVisible { get; set; }
		static void Print(string prefix, object message) { Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " ")); }
		public static void Log(object message) { Print("", message); }
		public static void Log(object message, Object context) { Print("", message); }
		public static void LogFormat(string format, params object[] args) { Print("", string.Format(format, args)); }
		public static void LogWarning(object message) { Print("[warning] ", message); }
		public static void LogWarning(object message, Object context) { Print("[warning] ", message); }
		public static void LogWarningFormat(string format, params object[] args) { Print("[warning] ", string.Format(format, args)); }
		public static void LogError(object message) { Print("[error] ", message); }
		public static void LogError(object message, Object context) { Print("[error] ", message); }
		public static void LogErrorFormat(string format, params object[] args) { Print("[error] ", string.Format(format, args)); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			string trace = exception.StackTrace ?? "";
			int nl = trace.IndexOf('\n');
			Print("[exception] ", exception.GetType().Name + ": " + exception.Message + " " + (nl > 0 ? trace.Substring(0, nl) : trace).Trim());
		}
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception innerException) : base(message, innerException) { }
	}

	public sealed class GUILayoutOption { }
	public class GUIStyle { public int fontSize { get; set; } public Font font { get; set; } }
	public sealed class GUIContent { public string text { get; set; } public GUIContent() { } public GUIContent(string text) { this.text = text; } }

	// Immediate-mode GUI: draws nothing; buttons are never pressed.
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, Texture image) { return false; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextField(Rect position, string text, int maxLength) { return text; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static void DrawTexture(Rect position, Texture image) { }
	}
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
	}
}
