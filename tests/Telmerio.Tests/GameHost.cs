// Test helpers: the engine set up as the Player sets it up, and the stand-in server as a process on a free loopback port.
using System;
using System.Collections.Concurrent;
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

static class GameHost
{
	static string lastDir;
	static bool setUp;

	// A fresh engine (objects, scene, prefs in a new temp folder); with a server, the game's endpoints point at it.
	public static void Start(StandInServer server = null)
	{
		EngineHost.Reset();
		// SoundController is a plain static singleton holding engine objects that Reset destroyed (a run has no Reset).
		typeof(SoundController).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		if (lastDir != null) try { Directory.Delete(lastDir, true); } catch (IOException) { }
		lastDir = Path.Combine(Path.GetTempPath(), "telmerio_tests_" + Guid.NewGuid().ToString("N"));
		EngineHost.SetDataPaths(Path.Combine(lastDir, "persistent"), Path.Combine(lastDir, "cache"));
		// paths the game keeps in statics from their first use (a run has one data folder, each test its own)
		typeof(HostUserIDDictionary).GetField("FileName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Application.persistentDataPath + "/UserData.dat");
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

// Helpers of the job tests.
static class Jobs
{
	// The Title first, for jobs that need what it sets (session, file list, downloaded bundles and backgrounds); it ends on the Island.
	public static void AfterTitle(StandInServer server)
	{
		GameHost.Start(server);
		EngineHost.LoadScene("Title");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Island" && SceneIn(), 3000), "stopped in " + Application.loadedLevelName);
	}

	// The scene change is over: its fade (which blocks touches) is gone.
	public static bool SceneIn()
	{
		return GameObject.Find("FadeInOutPanel(Clone)") == null;
	}

	// A copy of the server's data with one reply changed (text replaced), for a job that needs another answer.
	public static string DataWith(string call, string from, string to)
	{
		string dir = Directory.CreateDirectory(StandInServer.RepoData + "_" + call).FullName;
		foreach (string f in Directory.GetFiles(StandInServer.RepoData)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)), true);
		string reply = Path.Combine(dir, call + ".json");
		File.WriteAllText(reply, File.ReadAllText(reply).Replace(from, to));
		return dir;
	}

	// An active label shows this text.
	public static bool Shows(string text)
	{
		return UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.enabled && l.text == text);
	}
}
