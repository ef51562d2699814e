// The phone as gamepad for a cloud mission (GCController): a tap sends the fire button; a message without the session id
// ends the link; the cloud's ToRoulette message reaches the won-unit screen.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ControllerTests
{
	// As MissionDetail and startMission set up a cloud mission (the leader unit and the island's field), and the cloud's start message.
	static ExecuteController ToController()
	{
		MissionDetailVo leader = new MissionDetailVo();
		bool done = false;
		leader.GetLeaderPlayerExecute(() => done = true, UserSaveData.GetSessionId());
		Assert.True(GameHost.RunUntil(() => done));
		UserDatas.Instance.playerVo.parseplayerInfo(leader.user_player_info);
		ResourceLoader.Instance.AdditionLoadResourceFromPlayerVo(UserDatas.Instance.playerVo, true);
		Assert.True(GameHost.RunUntil(() => ResourceLoader.Instance.isAllLoadComplete));
		UserDatas.Instance.islandUserData.IslandBgType = 1;
		Application.LoadLevel("GCController");
		EngineHost.RunFrames(5);
		GameHost.Exec<ExecuteController>().CallBackFromAndroid("MissionStart;" + UserDatas.Instance.sessionId);
		EngineHost.RunFrames(5);
		return GameHost.Exec<ExecuteController>();
	}

	// The phone linked with the access token a pairing saved: the Island's cloud button reaches the portal's session, and the cloud answers the login.
	static void Link(StandInServer server)
	{
		GameHost.ToIsland(server, () => PlayerPrefs.SetString("AccessToken", "token13012260"));
		Program.PointPortal(server.Root.TrimEnd('/'));
		GameHost.Exec<ExecuteIsland>().OnClickCloudButton();
		Assert.True(GameHost.RunUntil(() => GCConnector.Instance.isEnableGCConnect));
		// the login line goes out on the next keep-alive pass
		EngineHost.RunFrames(5);
		GameHost.Exec<ExecuteIsland>().CallBackFromAndroid("LoginSuccess;" + UserDatas.Instance.userId);
		Assert.True(GameHost.RunUntil(() => UserDatas.Instance.GConnect));
	}

	[Fact]
	public void Tap_sends_the_fire_button_pressed_and_released()
	{
		using (StandInServer server = new StandInServer()) {
			Link(server);
			ToController();
			// the Android plugin's calls, as the stand-in bridge prints them
			// a tap: the finger down and lifted in place
			string printed = GameHost.Printed(() => { GameHost.Swipe(new Vector2(300, 300), new Vector2(300, 300)); EngineHost.RunFrames(5); });
			Assert.Contains("[Android] sendButton(1, 1)" + Environment.NewLine + "[Android] sendButton(1, 0)", printed);
		}
	}

	[Fact]
	public void Message_without_the_session_id_ends_the_link_and_its_notice_returns_to_the_Island()
	{
		using (StandInServer server = new StandInServer()) {
			Link(server);
			ToController().CallBackFromAndroid("GamePauseEnable");
			Assert.True(GameHost.RunUntil(() => GameObject.Find("NomalPopup_01(Clone)") != null));
			GameObject.Find("NomalPopup_01(Clone)").SendMessage("PushOK");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Island" && !GCConnector.Instance.isEnableGCConnect));
			Assert.True(GameHost.RunUntil(() => server.Log.Contains("POST PlayerService.updateTorraViaStatus(session1001, 0)")));
		}
	}

	[Fact]
	public void ToRoulette_message_brings_the_unit_name_and_model_to_ResultTelmerio()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server);
			string sid = ";" + UserDatas.Instance.sessionId;
			// as ExecuteReturnTelmerio sends it: id, model, name (with its ';'), no, player_id, type, user, userId, four costs, next scene
			ToController().CallBackFromAndroid("ToRoulette;103;model_000001;New Unit;Model;1;4;1;Pilot;1001;1000;500;100;50;Island" + sid);
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "ResultTelmerio", 600));
			Assert.True(GameHost.RunUntil(() => GameHost.Exec<executeResultTelmerio>()._TelmerioName.text != ""));
			Assert.Equal("New Unit", GameHost.Exec<executeResultTelmerio>()._TelmerioName.text);
			Assert.Equal("Model", GameHost.Exec<executeResultTelmerio>()._TelmerioModel.text);
			Assert.Equal(100, TelmerioUtil.Instance._resultVo.roulette.cost.require.gold);
			Assert.Equal("Island", TelmerioUtil.Instance._resultHookNextScene);
		}
	}
}
