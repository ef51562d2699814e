// The battle-rate ranking as the Player drives it: the top list, then a row's tap opens that player's detail (view only).
using UnityEngine;
using Xunit;

[Collection("server")]
public class RankingTests
{
	readonly StandInServer server;
	public RankingTests(StandInServer server) { this.server = server; }

	[Fact]
	public void A_rows_tap_shows_that_players_detail()
	{
		GameHost.ToIsland(server);
		GameHost.Tap("OnClickHunting", "ShieldTelmerioSetting");
		GameHost.Tap("OnBattleRakingViewClick", "Ranking");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows("Player: Rival") && GameHost.Shows("Rate: 1200")));
		EngineHost.Find("RankingScrollViewItem(Clone)", 0).SendMessage("OnClickUserDetail");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "RankingDetail" && GameHost.Shows("Pilot (rate 1000)")));
		Assert.Contains("POST HuntingService.getBattleLog(" + UserDatas.Instance.sessionId + ", 2001)", server.Log);
		// view only: the islands' guardian slots show no select button
		Assert.DoesNotContain(Object.FindObjectsOfType<UIButton>(), b => b.name == "Button");
	}
}
