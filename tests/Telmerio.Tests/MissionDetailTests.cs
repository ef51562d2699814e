// Mission select (MissionDetail): the arrow asks for the next mission of the island's list, and the shuffle shows the mission the server shuffled.
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionDetailTests
{
	// The detail opens on the last mission (10102, not cleared); the next one wraps to the first.
	[Fact]
	public void Arrow_asks_for_the_next_mission_and_shuffle_shows_the_shuffled_one()
	{
		using (StandInServer server = new StandInServer()) {
			ExecuteMissionDetail detail = GameHost.ToMissionDetail(server);
			detail.SendMessage("GetNextMissionDetailData");
			Assert.True(GameHost.RunUntil(() => server.Log.Contains("POST MissionService.getMissionDetail(session1001, 10101)")));
			detail.SendMessage("PushMissionShuffleButton");
			UILabel title = GameHost.Field<UILabel>(detail, "missionInfoTitle");
			Assert.True(GameHost.RunUntil(() => title.text == "Mission 1 (shuffled)"));
			Assert.Contains("POST PlayerService.getMissionShuffle(session1001, 10101, 0)", server.Log);
		}
	}
}
