// Achievements as the Player drives it: a reached achievement's reward claimed, and which level of a series is listed.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the achievement window through GameHost. The shared StandInServer fixture supplies the
/// default achievements, while the series test starts its own server whose achievement reply has
/// been edited.
/// </summary>
[Collection("server")]
public class AchievementTests
{
	readonly StandInServer server;
	public AchievementTests(StandInServer server) { this.server = server; }

	[Fact]
	public void A_reached_achievements_reward_is_claimed()
	{
		GameHost.ToIsland(server);
		GameHost.Tap("OnClickAchievement", "Achievement");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows("First sortie")));
		// The first reward button, index 0, is pressed directly. The test then expects the notice
		// and a POST that names the session and achievement 101.
		EngineHost.Find("_getAchievementRewordButton", 0).SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows("You received 100.")));
		Assert.Contains("POST AchivementService.receiveAchievementReward(" + UserDatas.Instance.sessionId + ", 101)", server.Log);
	}

	// A series shows its lowest unclaimed level only, with its progress.
	[Fact]
	public void A_series_lists_its_lowest_unclaimed_level()
	{
		// The reply's achievement array gets three type-3 levels at its start. The replacement
		// ends in a comma, so the reply's own entries still follow. Hunter 1 is reached and
		// carries reward 1, so only Hunter 2 should be listed.
		using (StandInServer series = new StandInServer(GameHost.Data("AchivementService.getUserAchievement", "\"achievement\":[",
			"\"achievement\":[{\"id\":301,\"type\":3,\"difficulty\":1,\"name\":\"Hunter 1\",\"current\":5,\"goal\":1,\"reward\":1,\"value\":10},"
			+ "{\"id\":302,\"type\":3,\"difficulty\":2,\"name\":\"Hunter 2\",\"current\":5,\"goal\":10,\"reward\":0,\"value\":20},"
			+ "{\"id\":303,\"type\":3,\"difficulty\":3,\"name\":\"Hunter 3\",\"current\":5,\"goal\":50,\"reward\":0,\"value\":30},"))) {
			GameHost.ToIsland(series);
			GameHost.Tap("OnClickAchievement", "Achievement");
			Assert.True(GameHost.RunUntil(() => GameHost.Shows("Hunter 2")));
			Assert.True(GameHost.Shows("5/10"));
			Assert.False(GameHost.Shows("Hunter 1") || GameHost.Shows("Hunter 3"));
		}
	}
}
