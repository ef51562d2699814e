// Hunting as the Player drives it: the target shown, attacked (the guardian battle starts) and its result told, or searched again without the energy.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class HuntingTests
{
	readonly StandInServer server;
	public HuntingTests(StandInServer server) { this.server = server; }

	// The Hunting scene after the Title, once it shows the target and the three units' models.
	static void Open(StandInServer server)
	{
		GameHost.ToIsland(server);
		GameHost.Tap("OnClickHunting", "ShieldTelmerioSetting");
		GameHost.Tap("OnBattleClick", "Hunting");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows("Player: Rival") && Object.FindObjectsOfType<DisplayCharacter>().Count(d => d.TelmerioModelObject != null) == 3));
	}

	// The attack starts the target's mission; the battle over (the game loads Result), the result's next window is HuntingResult: the rate change from getResultData, a
	// loss when the rate did not rise; its OK goes back to the guardian setup.
	[Fact]
	public void Hunting_result_tells_the_rate_change_and_goes_back_to_the_guardian_setup()
	{
		Open(server);
		GameObject.Find("Execute").SendMessage("OnAttackTarget");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "HuntingBattle" && !ConnectionSupportParent.Instance.Busy));
		Assert.Contains("POST MissionService.execMission(" + UserDatas.Instance.sessionId + ", 9001)", server.Log);
		EngineHost.LoadScene("Result");
		Assert.True(GameHost.RunUntil(() => {
			if (Application.loadedLevelName == "Result") GameHost.Exec<ExecuteResult>().PushButtonNextWindow(true);
			return Application.loadedLevelName == "HuntingResult";
		}, 900));
		Assert.True(GameHost.RunUntil(() => GameHost.Shows("HUNTING_RESULT_LOSE against Rival. Rate 1000 -> 1000\nHUNTING_RESULT_NOREWARD")));
		GameHost.Button(GameHost.Exec<ExecuteHuntingResult>()._popup.gameObject, "_submitButton").SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "ShieldTelmerioSetting"));
	}

	// The search's error code: the popup tells the energy needed (from the reply) and the user's energy.
	[Fact]
	public void Search_refused_for_energy_shows_what_it_needs()
	{
		using (StandInServer refusing = new StandInServer(GameHost.Data("HuntingService.shuffleHuntingTarget", "\"errcode\":0,\"user_info\":{\"token\":\"token1\",\"hunting_energy\":10",
			"\"errcode\":1,\"user_info\":{\"token\":\"token1\",\"hunting_energy\":600"))) {
			Open(refusing);
			GameObject.Find("Execute").SendMessage("OnSearchNextTarget");
			Assert.True(GameHost.RunUntil(() => GameHost.Shows("Not enough energy to search. Needs 600 and you have 500.")));
		}
	}
}
