// The start program: does Unity's part for the game (loads the first scene, runs frames, feeds taps, points it at the stand-in server).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	class Tap { public int frame; public string option, target, handler, arg; }

	static int Main(string[] args)
	{
		string server = "127.0.0.1:8787", portal = null, scene = "Title";
		string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "player_data");
		int frames = 600;
		bool labels = false;
		List<Tap> taps = new List<Tap>();
		List<float[]> touches = new List<float[]>();
		try {
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
					case "--server": server = args[++i]; break;
					case "--portal": portal = args[++i]; break;
					case "--scene": scene = args[++i]; break;
					case "--frames": frames = int.Parse(args[++i]); break;
					case "--data": data = args[++i]; break;
					case "--labels": labels = true; break;
					case "--send": case "--input": case "--gui": taps.Add(ParseTap(args[i], args[++i])); break;
					case "--touch": touches.Add(ParseTouch(args[++i])); break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine("usage: Player [--server HOST:PORT] [--portal HOST:PORT] [--scene NAME] [--frames N] [--send FRAME:[Object[#K]/]Handler[=arg]]... [--input FRAME:Object[#K]=TEXT]... [--gui FRAME:BUTTON | FRAME:N=TEXT]... [--touch FRAME:X,Y[:X2,Y2[:N]]]... [--labels] [--data DIR]");
			return 2;
		}

		string root = "http://" + server + "/";
		Connection.host = root + "Amfphp/";
		Connection.purchase_server = Connection.host;
		Connection.resource_server = root;
		EngineHost.SetDataPaths(Path.Combine(data, "persistent"), Path.Combine(data, "cache"));
		SetUp();

		PointPortal("http://" + (portal ?? server));

		EngineHost.LoadScene(scene);
		// frames at the engine's frame rate, as Unity runs them: each ends no sooner than its time step after the one before
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		double due = 0;
		for (int f = 0; f < frames; f++) {
			foreach (Tap t in taps) if (t.frame == f) Send(t);
			Touch(touches, f);
			EngineHost.RunFrame();
			due += EngineHost.TimeStep;
			int wait = (int)((due - clock.Elapsed.TotalSeconds) * 1000);
			if (wait > 0) Thread.Sleep(wait);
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
		EngineHost.RegisterSceneObjects("ReturnTelmerio", "3D");
		// components the scenes' objects hold
		EngineHost.RegisterSceneComponent("Island", "_InfomationBanner", typeof(InformationBannerController), false);
		EngineHost.RegisterSceneComponent("Island", "EventViewLayer", typeof(Transform), false);
		// the count badge of each menu button the Island updates from icon_info
		foreach (string n in new[] { "_AchievementButton", "_HangarButton", "_MechabonicaButton", "_PresentBoxButton", "_ShopButton" }) EngineHost.RegisterSceneComponent("Island", n + "/InfoBG", typeof(UISprite));
		EngineHost.RegisterSceneComponent("Config", "_FelloPush", typeof(FelloPush));
		foreach (string n in new[] { "BGMLever", "SELever" }) EngineHost.RegisterSceneComponent("Config", n, typeof(ConfigSliderControl));
		// the UI camera is orthographic, one unit a screen pixel (as the UI root scales it), its centre at the levers' start
		EngineHost.RegisterSceneComponent("Config", "UICamera", typeof(Camera), true, c => { ((Camera)c).orthographic = true; ((Camera)c).orthographicSize = Screen.height / 2f; });
		EngineHost.RegisterSceneComponent("Config", "UICamera", typeof(UICamera));
		EngineHost.RegisterSceneComponent("ShieldTelmerioSetting", "TutorialArrow", typeof(UISprite), false);
		// the guardian setup's UI root holds the scene's objects (a new player's tutorial lock disables every button under it)
		EngineHost.RegisterSceneComponent("ShieldTelmerioSetting", "_UIRoot", typeof(Transform), true, c => { foreach (Transform t in c.transform.parent.Cast<Transform>().ToArray()) t.parent = c.transform; });
		EngineHost.RegisterSceneComponent("Shop", "_buyItemWindowGroup", typeof(ShopBuyWindowController), false);
		EngineHost.RegisterSceneComponent("Shop", "_buyExtendWindowGroup", typeof(ShopBuyHangarSlotWindowController), false);
		// the Hangar's evolution button opens the evolution tree (no code loads Lab_002)
		EngineHost.RegisterSceneComponent("Hanger", "evolutionButton", typeof(GotoScene), true, c => ((GotoScene)c).sceneType = GlobalState.SceneType.Lab_002);
		// each screen's back button goes back to the scene it came from; where the controller has OnBackButton, the button's tap
		// calls it too
		foreach (string s in new[] { "EventRanking", "HuntingLog", "Ranking", "Hunting" }) EngineHost.RegisterSceneComponent(s, "BackButton", typeof(UIButton), true, c => ((UIButton)c).onClick.Add(new EventDelegate(c.transform.parent.GetComponent<MonoBehaviour>(), "OnBackButton")));
		foreach (string s in new[] { "Achievement", "Config", "Mechabonica", "Present", "Hanger", "Lab_002", "Lab_003", "EventRanking", "HuntingLog", "Ranking", "Hunting" })
			EngineHost.RegisterSceneComponent(s, "BackButton", typeof(GotoScene), true, c => ((GotoScene)c).isEnableSetPreviousScene = true);
		// MissionDetail's (the one its controller holds) goes to the Island, or, as the controller sets it for an event island, to EventRanking
		EngineHost.RegisterSceneComponent("MissionDetail", "_backButton", typeof(GotoScene), true, c => { ((GotoScene)c).sceneType = GlobalState.SceneType.Island; c.name = "BackButton"; });
		// references the scenes hold to one object under two fields
		EngineHost.RegisterSameObject("ExecutePresent.presentParentGameObject", "_itemPartsPeaentScrollViewGrid");
		// lengths of the arrays of objects the scenes and prefabs hold
		EngineHost.RegisterArrayLength("ShieldInfoScrollItem.ShieldTelmerio", 3);
		EngineHost.RegisterArrayLength("ExecuteRanking.myRankingRate", 4);
		EngineHost.RegisterArrayLength("EventRankingRewardPlateController.GoodsViews", 4);
		// a number plate's digits, from the ones place up (the Result's total score counts up through 8), and its two commas
		EngineHost.RegisterArrayLength("DisplayValue.numberList", 8);
		EngineHost.RegisterArrayLength("DisplayValue.commaList", 2);
		// what the game's untyped loads from its downloaded bundles get, by asset name
		foreach (string n in new[] { "island_", "tutorial_", "tips_", "modelicon_", "shop_roulette_", "icon_" }) EngineHost.RegisterBundleAsset(n, typeof(Texture2D));
		foreach (string n in new[] { "BGM_", "_SE_", "_JINGLE_" }) EngineHost.RegisterBundleAsset(n, typeof(AudioClip));
		EngineHost.RegisterBundleAsset("FieldSetting_", typeof(TextAsset));
		EngineHost.RegisterArrayLength("SPGaugeThunder.AnimationTexture", 1);
		EngineHost.RegisterArrayLength("ResoucePopupController.ctlNumberList", 4);
		EngineHost.RegisterArrayLength("ExecuteMissionDetail.supportTelmerioViewList", 2);
		EngineHost.RegisterArrayLength("HangarListViewContloller.iconList", 7);
		EngineHost.RegisterArrayLength("SerialCodePopupController.SerialViews", 10);
		// components the prefabs hold that the game finds by name or by base type
		foreach (string n in new[] { "RetryButton", "GotoTitle" }) EngineHost.RegisterPrefabComponent("Prefabs/Common/Popup/NetworkErrorPopup", n, typeof(UIButton));
		EngineHost.RegisterPrefabComponent("Prefabs/Common/Popup/TorraViaPairingCodePopup", null, typeof(TorraViaPairingCodePopupViewController));
		EngineHost.RegisterPrefabComponent("Prefabs/Common/Popup/SerialCodePopup", null, typeof(SerialCodePopupController));
		// an island row's three guardian slots, under the names the code finds them by
		EngineHost.RegisterPrefabComponent("Prefabs/Battle/ShieldSettingScrillViewItem", null, typeof(ShieldInfoScrollItem), c => { for (int i = 0; i < 3; i++) c.transform.Find("ShieldTelmerio" + i).name = "ShieldTelmerio_0" + (i + 1); });
		EngineHost.RegisterPrefabComponent("Prefabs/Shop/BuyItemButtonView", null, typeof(BuyItemViewController));
		EngineHost.RegisterPrefabComponent("Prefabs/Shop/BuyEnergyButtonView", null, typeof(BuyEnergyViewController));
		foreach (string n in new[] { "LogStatus", "LogDetail", "TimeLabel" }) EngineHost.RegisterPrefabComponent("Prefabs/Hunting/HuntingLog", n, typeof(UILabel));
		foreach (string n in new[] { "Rank", "RankingName", "RankingScore" }) EngineHost.RegisterPrefabComponent("Prefabs/EventRanking/RankingPlate", n, typeof(UILabel));
		foreach (string n in new[] { "EvolutionMaterial", "OKorNG", "OKorNGEffect", "ItemNum" }) EngineHost.RegisterPrefabComponent("Prefabs/Lab/Lab_003/EvolutionMaterial", n, typeof(UISprite));
		EngineHost.RegisterPrefabComponent("Prefabs/Lab/Lab_003/EvolutionMaterial", "MaterialInfo", typeof(UILabel));
		// the downloaded unit, enemy and boss prefabs (bundle assets, by name) hold a box round the model (its centre 10 up, where the game puts a model's centre); a bullet a trigger
		foreach (string n in new[] { "model_", "enemy_", "boss_" }) EngineHost.RegisterPrefabComponent(n, null, typeof(BoxCollider), c => { BoxCollider b = (BoxCollider)c; b.center = new Vector3(0f, 10f, 0f); b.size = new Vector3(20f, 20f, 20f); });
		EngineHost.RegisterPrefabComponent("_Bullet", null, typeof(SphereCollider), c => ((Collider)c).isTrigger = true);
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

	// --send FRAME:Handler[=arg] or FRAME:Object/Handler[=arg]; --input FRAME:Object=TEXT; --gui FRAME:BUTTON or FRAME:N=TEXT;
	// done after FRAME frames have run.
	static Tap ParseTap(string option, string s)
	{
		int colon = s.IndexOf(':');
		if (colon < 0) throw new ArgumentException(option + " needs FRAME:..., got " + s);
		Tap t = new Tap { option = option, frame = int.Parse(s.Substring(0, colon)), target = "Execute" };
		string rest = s.Substring(colon + 1);
		int eq = rest.IndexOf('=');
		if (eq >= 0) { t.arg = rest.Substring(eq + 1); rest = rest.Substring(0, eq); }
		if (option == "--gui" && t.arg != null) int.Parse(rest); // the text field's number
		if (option != "--send") { t.target = rest; return t; }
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
		Console.WriteLine("[" + t.option.Substring(2) + "] " + t.target + (t.handler != null ? "/" + t.handler : "") + (t.arg != null ? "=" + t.arg : ""));
		if (t.option == "--gui") {
			if (t.arg != null) EngineHost.TypeText(int.Parse(t.target), t.arg); else EngineHost.PressButton(t.target);
			return;
		}
		// Object#K: the K-th active object of that name (rows made from one prefab share it)
		int hash = t.target.LastIndexOf('#');
		GameObject target = hash < 0 ? GameObject.Find(t.target) : EngineHost.Find(t.target.Substring(0, hash), int.Parse(t.target.Substring(hash + 1)) - 1);
		if (target == null) { Console.WriteLine("[" + t.option.Substring(2) + "] no active object named " + t.target); return; }
		// what an input field does with the typed text: its label shows it
		if (t.option == "--input") target.GetComponent<UILabel>().text = t.arg;
		else if (t.arg != null) target.SendMessage(t.handler, t.arg);
		else target.SendMessage(t.handler);
	}

	// The portal's domains (GCConnector's list, by the URL selector a pairing code carries) point at the stand-in server; the
	// connector is made here as the game makes it on first use.
	public static void PointPortal(string root)
	{
		FieldInfo list = typeof(GCConnector).GetField("accessUrlDomainList", BindingFlags.NonPublic | BindingFlags.Instance);
		IDictionary domains = (IDictionary)list.GetValue(GCConnector.Instance);
		foreach (object selector in domains.Keys.Cast<object>().ToArray()) domains[selector] = root;
	}
}
