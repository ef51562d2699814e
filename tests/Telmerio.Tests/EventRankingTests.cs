// The event competition as the Player drives it: the running event's ranking, ranks counted by score; its island's mission detail goes back to it.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class EventRankingTests
{
	readonly StandInServer server;
	public EventRankingTests(StandInServer server) { this.server = server; }

	// Each ranking row as it reads: rank, name, score.
	static string[] Rows()
	{
		return Object.FindObjectsOfType<UILabel>().Where(l => l.name == "Rank")
			.Select(l => string.Join(" ", l.transform.parent.GetComponentsInChildren<UILabel>().Select(c => c.text))).ToArray();
	}

	// The Island's event ranking button (its tutorial seen before), once the ranking has its rows.
	static void Open(StandInServer server)
	{
		GameHost.ToIsland(server, () => PlayerPrefs.SetInt(TutorialTools.TUTORIAL_KEY_EVENT_BUTTON, 1));
		GameHost.Tap("OnClickEventRankingButton", "EventRanking");
		Assert.True(GameHost.RunUntil(() => Rows().Length > 0));
	}

	[Fact]
	public void The_ranking_of_the_running_event_is_listed()
	{
		Open(server);
		Assert.Equal(new[] { "1 Rival 1200", "2 Pilot 900" }, Rows());
		Assert.Contains("POST EventService.getCompetitionRanking(" + UserDatas.Instance.sessionId + ", 1)", server.Log);
		// the event island's mission detail goes back to the ranking
		GameHost.Tap("GotoEventMissionDetail", "MissionDetail");
		GameObject.Find("BackButton").SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "EventRanking"));
	}

	// Equal scores share a rank and the next lower score skips the shared places.
	[Fact]
	public void Equal_scores_share_a_rank()
	{
		using (StandInServer tied = new StandInServer(GameHost.Data("EventService.getCompetitionRanking", "{\"name\":\"Pilot\",\"score\":900}",
			"{\"name\":\"Pilot\",\"score\":900},{\"name\":\"Ace\",\"score\":900},{\"name\":\"Rookie\",\"score\":800}"))) {
			Open(tied);
			Assert.Equal(new[] { "1 Rival 1200", "2 Pilot 900", "2 Ace 900", "4 Rookie 800" }, Rows());
		}
	}
}
