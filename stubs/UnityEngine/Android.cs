// Stand-in for the Unity engine: Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI) printing the calls and answering empty values.
using System;
using System.Linq;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		internal AndroidJavaObject() { }
		static T Empty<T>()
		{
			// Calls answer an empty string, a fresh blank object or the type's default. In Unity,
			// the answer is the value the Java side returns.
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject();
			if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass("");
			return default(T);
		}
		// "[Android] method(args)"; a runnable passed (runOnUiThread) is run, as the UI thread would run it.
		static void Print(string methodName, object[] args)
		{
			Console.WriteLine("[Android] " + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaRunnable ? "runnable" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
			foreach (AndroidJavaRunnable r in args.OfType<AndroidJavaRunnable>()) r();
		}
		public void Call(string methodName, params object[] args) { Print(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return Empty<T>(); }
		public T Get<T>(string fieldName) { return Empty<T>(); }
		public T GetStatic<T>(string fieldName) { return Empty<T>(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int PushLocalFrame(int capacity) { return 0; }
		public static IntPtr PopLocalFrame(IntPtr ptr) { return IntPtr.Zero; }
	}
}
