// After a lost mission: the won unit (ResultTelmerio) and its roulette, which leads to the scene chosen on the result window;
// the retry the result offers, and its refusal; the roulette's confirm quotes the result reply's cost and checks the gold against it.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests reach the first island's mission result by retiring from the mission, then act on the
/// next-mission window or the roulette scene. The last test asks for result data directly instead.
/// Server replies are edited through GameHost.Data to offer a retry, name another mission or raise
/// the roulette's cost.
/// </summary>
public class ResultRouletteTests
{
	/// <summary>
	/// RetryNone must match the result reply verbatim. Replacing it sets can to 1 and gives the
	/// token retry1, which the retry request must then send.
	/// </summary>
	const string RetryNone = "\"retry_info\":{\"can\":0,\"token\":\"\"}", RetryOffered = "\"retry_info\":{\"can\":1,\"token\":\"retry1\"}";

	// The first island's mission started, retired from, and its result in: the next-mission window is open.
	static NextMissionWindowController ToNextMissionWindow(StandInServer server)
	{
		GameHost.ToMissionDetail(server).MissionStart();
		Assert.True(GameHost.RunUntil(() => GameObject.Find("UIParts_Root") != null, 600));
		// the pause window's retire button
		GameObject.Find("UIParts_Root").GetComponent<GamePlayUIController>().RetireMission();
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Result", 600));
		ExecuteResult result = GameHost.Exec<ExecuteResult>();
		// The window controller is returned only once the result's sequenceType reads MissionEnd.
		Assert.True(GameHost.RunUntil(() => GameHost.Field<object>(result, "sequenceType").ToString() == "MissionEnd"));
		return GameHost.Field<NextMissionWindowController>(result, "nextMissionWindowCtl");
	}

	[Fact]
	public void Won_unit_is_shown_and_its_spun_roulette_leads_to_the_Island_chosen_on_the_result()
	{
		using (StandInServer server = new StandInServer()) {
			ToNextMissionWindow(server).GotoIsland();
			// The name label stays empty until the won unit's data arrives, so this wait covers
			// both the scene load and that reply.
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "ResultTelmerio" && GameHost.Exec<executeResultTelmerio>()._TelmerioName.text != ""));
			executeResultTelmerio result = GameHost.Exec<executeResultTelmerio>();
			Assert.Equal("New Unit", result._TelmerioName.text);
			Assert.Equal("Model", result._TelmerioModel.text);
			result.OnConfirmRoulettePopup();
			GameHost.Button(result._popup.gameObject, "_submitButton").SendMessage("OnClick");
			GameHost.Spin(result._rouletteUI);
			// a tap on the unit won
			GameHost.Swipe(new Vector2(300, 300), new Vector2(300, 300));
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Island"));
			Assert.Contains("POST RouletteService.execRoulette(session1001, 1)", server.Log);
		}
	}

	[Fact]
	public void Retry_after_a_loss_starts_the_mission_the_retry_reply_names()
	{
		// The retry reply reuses the repository's mission detail, with errcode 0 added and the id
		// changed from 10101 to 10102. An execMission for 10102 therefore proves that the retry
		// reply chose the mission.
		string retry = File.ReadAllText(Path.Combine(StandInServer.RepoData, "MissionService.getMissionDetail.json")).Replace("\"value\":{", "\"value\":{\"errcode\":0,").Replace("\"id\":10101", "\"id\":10102");
		using (StandInServer server = new StandInServer(GameHost.Data(("ResultService.getResultData", s => s.Replace(RetryNone, RetryOffered)), ("MissionService.getMissionRetry", s => retry)))) {
			NextMissionWindowController window = ToNextMissionWindow(server);
			Assert.True(GameHost.RunUntil(() => GameHost.Field<GameObject>(window, "retryGameObject").activeSelf));
			window.GotoRetry();
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Mission", 600));
			Assert.Contains("POST MissionService.getMissionRetry(session1001, retry1)", server.Log);
			Assert.Contains("POST MissionService.execMission(session1001, 10102)", server.Log);
		}
	}

	[Fact]
	public void Retry_refused_for_energy_shows_the_notice_whose_OK_returns_to_the_Island()
	{
		// Only the result reply is edited here, so getMissionRetry answers with its default reply,
		// which this test expects to be a refusal for energy.
		using (StandInServer server = new StandInServer(GameHost.Data(("ResultService.getResultData", s => s.Replace(RetryNone, RetryOffered))))) {
			NextMissionWindowController window = ToNextMissionWindow(server);
			Assert.True(GameHost.RunUntil(() => GameHost.Field<GameObject>(window, "retryGameObject").activeSelf));
			window.GotoRetry();
			PopupViewController refused = GameHost.Field<PopupViewController>(window, "_retryFailedPopup");
			Assert.True(GameHost.RunUntil(() => GameHost.Field<UILabel>(refused, "mainTextLabel").text == "RETRY_ZOIDSNIUM_EMPTY_MESSAGE"));
			GameHost.Button(refused.gameObject, "_submitButton").SendMessage("OnClick");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Island"));
		}
	}

	[Fact]
	public void Roulette_costing_more_than_the_gold_shows_the_shortage_popup()
	{
		// Raising the required gold from 100 to 5000 in the result reply makes the quoted cost
		// exceed the player's gold.
		string data = GameHost.Data(("ResultService.getResultData", s => s.Replace("\"require\":{\"gold\":100", "\"require\":{\"gold\":5000")));
		using (StandInServer server = new StandInServer(data)) {
			GameHost.ToIsland(server);
			bool done = false;
			// Result data for mission 10101 is fetched directly instead of playing the mission,
			// and done is set in the callback.
			TelmerioUtil.Instance._resultVo.GetResultDataExecute(() => done = true, UserSaveData.GetSessionId(), 10101, "", "", 1f, 60f, 1, "token1", "");
			Assert.True(GameHost.RunUntil(() => done));
			GameManager.Instance.GotoNextScene("ResultTelmerio");
			// The wait needs a second getUserBasicInfo post, made after the scene loads, and ten
			// more frames then let the scene settle.
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "ResultTelmerio" && server.Posts("UserService.getUserBasicInfo") > 1));
			EngineHost.RunFrames(10);

			executeResultTelmerio result = GameHost.Exec<executeResultTelmerio>();
			result.OnConfirmRoulettePopup();
			GameHost.Button(result._popup.gameObject, "_submitButton").SendMessage("OnClick");
			// The confirm compares the quoted 5000 with the gold, so the shop popup opens and the
			// roulette stays hidden.
			Assert.True(GameHost.RunUntil(() => result._popupShop.gameObject.activeSelf, 30));
			Assert.False(result._rouletteUI.gameObject.activeSelf);
		}
	}
}
