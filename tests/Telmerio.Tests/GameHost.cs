// Test helpers: the engine set up as the Player sets it up, and the stand-in server as a process on a free loopback port.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static partial class GameHost
{
	// One folder for the whole run, emptied at each start: the game keeps its account file's path from its first use.
	static readonly string dataDir = Path.Combine(Path.GetTempPath(), "telmerio_tests_" + Guid.NewGuid().ToString("N"));
	static bool setUp;
	static readonly HashSet<string> pending = (HashSet<string>)typeof(AMF.UCSS).GetField("pending", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	// A fresh engine (objects, scene, prefs in a new temp folder); with a server, the game's endpoints point at it.
	public static void Start(StandInServer server = null)
	{
		EngineHost.Reset();
		// SoundController is a plain static singleton holding engine objects that Reset destroyed (a run has no Reset).
		typeof(SoundController).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// replies to the last test's requests are dropped, as a run's would be after a restart
		lock (pending) pending.Clear();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
		EngineHost.SetDataPaths(Path.Combine(dataDir, "persistent"), Path.Combine(dataDir, "cache"));
		// the game keeps its bundle folder from its first use too, which a test making a bare HTTPRequest may come to before any start
		Telmerio.HttpConnection.HTTPConnectionSetting.LocalFilePath = "file:///" + Application.temporaryCachePath + "/";
		EngineHost.PrintSceneLoads = false;
		// the Player's own set-up of what scenes and prefabs would hold (registrations outlive Reset)
		if (!setUp) { Program.SetUp(); setUp = true; }
		if (server == null) return;
		Connection.host = server.Root + "Amfphp/";
		Connection.purchase_server = Connection.host;
		Connection.resource_server = server.Root;
		// what the Title scene does before its first request
		ConnectionSupportParent.Initialize();
	}

	// Frames with a short real pause each, so replies from the server can arrive (at most maxFrames).
	public static bool RunUntil(Func<bool> done, int maxFrames = 300)
	{
		EngineHost.RunUntil(() => { if (done()) return true; Thread.Sleep(5); return false; }, maxFrames);
		return done();
	}

	// A copy of the repository's server data in a new temp folder, each named reply (Service.method) changed by its edit.
	public static string Data(params (string reply, Func<string, string> edit)[] edits)
	{
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "telmerio_data_" + Guid.NewGuid().ToString("N"))).FullName;
		foreach (string f in Directory.GetFiles(StandInServer.RepoData)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		foreach (var e in edits) Edit(dir, e.reply, e.edit);
		return dir;
	}

	public static string Data(string reply, string from, string to) { return Data((reply, s => s.Replace(from, to))); }

	public static void Edit(string dir, string reply, Func<string, string> edit)
	{
		string f = Path.Combine(dir, reply + ".json");
		File.WriteAllText(f, edit(File.ReadAllText(f)));
	}

	// The start as the Player runs it, after the player's saved state (tutorial flags): Title logs in, downloads, and the Island has its list.
	public static void ToIsland(StandInServer server, Action saved = null)
	{
		Start(server);
		if (saved != null) saved();
		EngineHost.LoadScene("Title");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Island", 3000), "stopped in " + Application.loadedLevelName);
		Assert.True(RunUntil(() => server.Posts("ShopService.existsLimitedRoulete") > 0 && SceneIn()));
		EngineHost.RunFrames(30);
	}

	// A tap on a button of the scene's controller (the Player's --send), run until the scene it opens is in.
	public static void Tap(string handler, string scene)
	{
		GameObject.Find("Execute").SendMessage(handler);
		Assert.True(RunUntil(() => Application.loadedLevelName == scene && SceneIn(), 600), "stopped in " + Application.loadedLevelName);
	}

	// What the engine printed (the web view's URLs, the Android bridge's calls) while the action ran.
	public static string Printed(Action run)
	{
		TextWriter stdout = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { run(); } finally { Console.SetOut(stdout); }
		return printed.ToString();
	}

	// The scene's controller (the Execute object's component).
	public static T Exec<T>() where T : Component { return GameObject.Find("Execute").GetComponent<T>(); }

	// A private or serialized field of the game's object, as the scene would show it.
	public static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o); }

	// A finger moved from one point to another over a few frames and lifted (the game's swipe).
	public static void Swipe(Vector2 from, Vector2 to)
	{
		EngineHost.SetTouch(TouchPhase.Began, from);
		EngineHost.RunFrame();
		EngineHost.SetTouch(TouchPhase.Moved, to);
		EngineHost.RunFrame();
		EngineHost.SetTouch(TouchPhase.Ended, to);
		EngineHost.RunFrame();
		EngineHost.ClearTouch();
	}

	public static UIButton Button(GameObject root, string name)
	{
		return root.GetComponentsInChildren<UIButton>(true).First(b => b.name == name);
	}
}

// `mono GameServer.exe --port N --data DIR`; its log lines ("POST Service.method ...") are kept.
public sealed class StandInServer : IDisposable
{
	public static readonly string RepoData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
	readonly Process process;
	public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
	public string Root { get; private set; }

	public StandInServer() : this(RepoData) { }

	internal StandInServer(string dataDir)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Root = "http://127.0.0.1:" + port + "/";
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe");
		process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" --port " + port + " --data \"" + dataDir + "\"") {
			UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true });
		string first = process.StandardOutput.ReadLine();
		if (first == null || !first.StartsWith("Stand-in game server")) { Dispose(); throw new InvalidOperationException("server did not start: " + first); }
		new Thread(() => { string l; while ((l = process.StandardOutput.ReadLine()) != null) Log.Enqueue(l); }) { IsBackground = true }.Start();
	}

	public int Posts(string method) { return Log.Count(l => l.StartsWith("POST " + method)); }

	public void Dispose()
	{
		try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
		process.Dispose();
	}
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<StandInServer> { }

static partial class GameHost
{
	// The newest open confirm popup (AlertManager's CloseAndSubmitPopup), its text, and a tap on its OK.
	public static PopupViewController Popup()
	{
		return UnityEngine.Object.FindObjectsOfType<PopupViewController>().LastOrDefault(p => p.gameObject.activeInHierarchy && p.name.StartsWith("CloseAndSubmitPopup"));
	}

	public static string PopupText() { return Popup() == null ? null : Field<UILabel>(Popup(), "mainTextLabel").text; }

	public static void Submit() { Button(Popup().gameObject, "_submitButton").SendMessage("OnClick"); }

	// Island, then the first island's mission detail with the leader shown (the loading tip requested on the way), for a player who has seen every tutorial.
	public static ExecuteMissionDetail ToMissionDetail(StandInServer server)
	{
		ToIsland(server, () => TutorialTools.Instance.setTutorialFlags());
		Exec<ExecuteIsland>().SendMessage("selectIsland");
		return MissionDetailShown();
	}

	// The mission detail scene loaded, with its mission's leader shown.
	public static ExecuteMissionDetail MissionDetailShown()
	{
		Assert.True(RunUntil(() => Application.loadedLevelName == "MissionDetail"));
		ExecuteMissionDetail detail = Exec<ExecuteMissionDetail>();
		Assert.True(RunUntil(() => Field<GameObject>(detail, "telmerioDeployObject").GetComponentsInChildren<DisplayCharacter>().Any(d => d.TelmerioModelObject != null)));
		return detail;
	}

	// The scene change is over: its fade (which blocks touches) is gone.
	public static bool SceneIn()
	{
		return GameObject.Find("FadeInOutPanel(Clone)") == null;
	}

	// Whether an active label shows this text (a popup's message, a screen's value).
	public static bool Shows(string text)
	{
		return UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.enabled && l.text == text);
	}

	// The digits a number plate shows, highest first (each digit sprite's name ends in its digit).
	public static string Digits(DisplayValue plate)
	{
		return string.Concat(plate.GetNumberList().Where(s => s.enabled).Reverse().Select(s => s.spriteName.Last()));
	}

	// A roulette wheel flicked once it has its data (its trigger sends OnStartRot as the finger lifts), run until the unit won is shown.
	public static void Spin(RouletteUtils wheel)
	{
		Assert.True(RunUntil(() => wheel.gameObject.activeSelf && !Field<bool>(wheel, "lockRoulette")));
		EngineHost.SetTouch(TouchPhase.Began, new Vector2(100, 300));
		EngineHost.RunFrame();
		EngineHost.SetTouch(TouchPhase.Ended, new Vector2(400, 300));
		wheel.OnStartRot();
		EngineHost.ClearTouch();
		Assert.True(RunUntil(() => wheel.isRotEffectEnd, 900));
	}
}
