// The start program: does Unity's part for the game (loads the first scene, runs frames, feeds taps, points it at the stand-in server).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	class Tap { public int frame; public string target, handler, arg; }

	static int Main(string[] args)
	{
		string server = "127.0.0.1:8787", scene = "Title";
		string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "player_data");
		int frames = 600;
		bool labels = false;
		List<Tap> taps = new List<Tap>();
		List<float[]> touches = new List<float[]>();
		try {
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
					case "--server": server = args[++i]; break;
					case "--scene": scene = args[++i]; break;
					case "--frames": frames = int.Parse(args[++i]); break;
					case "--data": data = args[++i]; break;
					case "--labels": labels = true; break;
					case "--send": taps.Add(ParseTap(args[++i])); break;
					case "--touch": touches.Add(ParseTouch(args[++i])); break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine("usage: Player [--server HOST:PORT] [--scene NAME] [--frames N] [--send FRAME:[Object/]Handler[=arg]]... [--touch FRAME:X,Y[:X2,Y2[:N]]]... [--labels] [--data DIR]");
			return 2;
		}

		string root = "http://" + server + "/";
		Connection.host = root + "Amfphp/";
		Connection.purchase_server = Connection.host;
		Connection.resource_server = root;
		EngineHost.SetDataPaths(Path.Combine(data, "persistent"), Path.Combine(data, "cache"));
		SetUp();

		EngineHost.LoadScene(scene);
		for (int f = 0; f < frames; f++) {
			foreach (Tap t in taps) if (t.frame == f) Send(t);
			Touch(touches, f);
			EngineHost.RunFrame();
		}
		if (labels)
			foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
				if (l.enabled && !string.IsNullOrEmpty(l.text)) Console.WriteLine("[label] " + l.text.Replace("\r", "").Replace("\n", " "));
		EngineHost.Quit();
		return 0;
	}

	// What the scenes and prefabs would hold that the game finds by name, and the types of untyped loads (the tests set up the same).
	public static void SetUp()
	{
		EngineHost.RegisterScene("HuntingBattle", typeof(ExecuteHantingBattle));
		EngineHost.RegisterScene("GCController", typeof(ExecuteController));
		// root objects the scenes hold that the game finds by name
		EngineHost.RegisterSceneObjects("MissionDetail", "2DUI Root");
		EngineHost.RegisterSceneObjects("Mission", "3D", "2D", "Map", "Chara", "Player", "Enemy", "FadeTest", "light");
		EngineHost.RegisterSceneObjects("Boss", "3D", "2D", "Map", "Chara", "Player", "Enemy", "FadeTest", "light");
		EngineHost.RegisterSceneObjects("ShieldTelmerioSetting", "BattleRateRankingView");
		EngineHost.RegisterSceneObjects("Hunting", "GetMaterialTitle", "ShieldInfoTitle");
		EngineHost.RegisterSceneObjects("HuntingBattle", "3D", "2D", "Map", "Chara", "Player", "Enemy", "FadeTest", "light");
		EngineHost.RegisterSceneObjects("GCController", "3D", "2D", "WallPaper");
		// components the scenes' objects hold
		EngineHost.RegisterSceneComponent("Island", "_InfomationBanner", typeof(InformationBannerController), false);
		EngineHost.RegisterSceneComponent("Island", "_PresentBoxButton/InfoBG", typeof(UISprite));
		EngineHost.RegisterSceneComponent("Config", "_FelloPush", typeof(FelloPush));
		EngineHost.RegisterSceneComponent("ShieldTelmerioSetting", "TutorialArrow", typeof(UISprite), false);
		// lengths of the arrays of objects the scenes and prefabs hold
		EngineHost.RegisterArrayLength("ShieldInfoScrollItem.ShieldTelmerio", 3);
		EngineHost.RegisterArrayLength("ExecuteRanking.myRankingRate", 4);
		EngineHost.RegisterArrayLength("EventRankingRewardPlateController.GoodsViews", 4);
		// what the game's untyped loads from its downloaded bundles get, by asset name
		foreach (string n in new[] { "island_", "tutorial_", "tips_", "modelicon_", "shop_roulette_", "icon_" }) EngineHost.RegisterBundleAsset(n, typeof(Texture2D));
		foreach (string n in new[] { "BGM_", "_SE_", "_JINGLE_" }) EngineHost.RegisterBundleAsset(n, typeof(AudioClip));
		EngineHost.RegisterBundleAsset("FieldSetting_", typeof(TextAsset));
		EngineHost.RegisterArrayLength("SPGaugeThunder.AnimationTexture", 1);
		EngineHost.RegisterArrayLength("ResoucePopupController.ctlNumberList", 4);
		EngineHost.RegisterArrayLength("ExecuteMissionDetail.supportTelmerioViewList", 2);
		// components the prefabs hold that the game finds by name or by base type
		foreach (string n in new[] { "RetryButton", "GotoTitle" }) EngineHost.RegisterPrefabComponent("Prefabs/Common/Popup/NetworkErrorPopup", n, typeof(UIButton));
		EngineHost.RegisterPrefabComponent("Prefabs/Common/Popup/TorraViaPairingCodePopup", null, typeof(TorraViaPairingCodePopupViewController));
		foreach (string n in new[] { "LogStatus", "LogDetail", "TimeLabel" }) EngineHost.RegisterPrefabComponent("Prefabs/Hunting/HuntingLog", n, typeof(UILabel));
		foreach (string n in new[] { "Rank", "RankingName", "RankingScore" }) EngineHost.RegisterPrefabComponent("Prefabs/EventRanking/RankingPlate", n, typeof(UILabel));
		// what the game's untyped Resources.Load calls get, by folder
		EngineHost.RegisterResourceFolder("Datas/", typeof(TextAsset));
		EngineHost.RegisterResourceFolder("Font/", typeof(Font));
		EngineHost.RegisterResourceFolder("Materials/", typeof(Material));
		EngineHost.RegisterResourceFolder("Textures/", typeof(Texture2D));
		EngineHost.RegisterResourceFolder("3DModels/bg/", typeof(Texture2D));
		EngineHost.RegisterResourceFolder("Sounds/", typeof(AudioClip));
		EngineHost.RegisterResourceFolder("Animation/", typeof(AnimationClip));
		EngineHost.RegisterResourceFolder("Animation/ScoreNumberAnimatior", typeof(RuntimeAnimatorController));
		EngineHost.RegisterResourceFolder("Atlas/", typeof(UIAtlas));
	}

	// FRAME:Handler[=arg] or FRAME:Object/Handler[=arg]; sent after FRAME frames have run.
	static Tap ParseTap(string s)
	{
		int colon = s.IndexOf(':');
		if (colon < 0) throw new ArgumentException("--send needs FRAME:Handler, got " + s);
		Tap t = new Tap { frame = int.Parse(s.Substring(0, colon)), target = "Execute" };
		string rest = s.Substring(colon + 1);
		int eq = rest.IndexOf('=');
		if (eq >= 0) { t.arg = rest.Substring(eq + 1); rest = rest.Substring(0, eq); }
		int slash = rest.LastIndexOf('/');
		if (slash >= 0) { t.target = rest.Substring(0, slash); rest = rest.Substring(slash + 1); }
		t.handler = rest;
		return t;
	}

	// FRAME:X,Y[:X2,Y2[:N]]: a finger down at X,Y after FRAME frames, moving to X2,Y2 and lifted N frames later (default 2).
	static float[] ParseTouch(string s)
	{
		string[] p = s.Split(':');
		float[] xy = Array.ConvertAll(p[1].Split(','), float.Parse), to = p.Length > 2 ? Array.ConvertAll(p[2].Split(','), float.Parse) : xy;
		return new float[] { int.Parse(p[0]), xy[0], xy[1], to[0], to[1], p.Length > 3 ? int.Parse(p[3]) : 2 };
	}

	static void Touch(List<float[]> touches, int f)
	{
		foreach (float[] t in touches) {
			int k = f - (int)t[0];
			if (k < 0 || k > t[5] + 1) continue;
			if (k == t[5] + 1) { EngineHost.ClearTouch(); continue; }
			Vector2 p = Vector2.Lerp(new Vector2(t[1], t[2]), new Vector2(t[3], t[4]), k / t[5]);
			EngineHost.SetTouch(k == 0 ? TouchPhase.Began : k == t[5] ? TouchPhase.Ended : TouchPhase.Moved, p);
			if (k == 0) Console.WriteLine("[touch] " + t[1] + "," + t[2] + " -> " + t[3] + "," + t[4] + " in " + t[5] + " frames");
		}
	}

	static void Send(Tap t)
	{
		GameObject target = GameObject.Find(t.target);
		Console.WriteLine("[send] " + t.target + "/" + t.handler + (t.arg != null ? "=" + t.arg : ""));
		if (target == null) { Console.WriteLine("[send] no active object named " + t.target); return; }
		if (t.arg != null) target.SendMessage(t.handler, t.arg); else target.SendMessage(t.handler);
	}
}
