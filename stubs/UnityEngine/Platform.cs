// Stand-in for the Unity engine: screen, input (no touches), system info, Debug (one stdout line each) and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	// No pointer or keys here: taps come from the host as messages, and one finger's touch from EngineHost.SetTouch.
	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return index < s_touches.Length ? s_touches[index] : new Touch(); }
		// as Unity's simulateMouseWithTouches: the first finger also drives mouse button 0
		public static Vector3 mousePosition { get { return s_touches.Length > 0 ? (Vector3)s_touches[0].position : Vector3.zero; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_touches.Length > 0 && s_touches[0].phase == TouchPhase.Ended; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
		// Stable per data folder, so each Player data folder is one device.
		public static string deviceUniqueIdentifier
		{
			get { int h = 17; foreach (char c in Application.persistentDataPath) h = h * 31 + c; return "standin" + ((uint)h).ToString("x8"); }
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		static void Print(string prefix, object message) { Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " ")); }
		public static void Log(object message) { Print("", message); }
		public static void LogWarning(object message) { Print("[warning] ", message); }
		public static void LogError(object message) { Print("[error] ", message); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			string trace = exception.StackTrace ?? "";
			int nl = trace.IndexOf('\n');
			Print("[exception] ", exception.GetType().Name + ": " + exception.Message + " " + (nl > 0 ? trace.Substring(0, nl) : trace).Trim());
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public sealed class GUILayoutOption { }

	// Immediate-mode GUI: draws nothing; on the next OnGUI pass the host's press (by the button's text) and typed texts (by the
	// text field's order in the pass) are what the user did.
	public static class GUI
	{
		internal static string s_press;
		internal static readonly Dictionary<int, string> s_typed = new Dictionary<int, string>();
		static int s_field;
		public static bool Button(Rect position, string text) { return text == s_press; }
		public static void Label(Rect position, string text) { }
		public static string TextField(Rect position, string text) { string typed; return s_typed.TryGetValue(s_field++, out typed) ? typed : text; }
		internal static void EndPass() { s_press = null; s_typed.Clear(); s_field = 0; }
	}
	public static class GUILayout
	{
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return text == GUI.s_press; }
	}
}
