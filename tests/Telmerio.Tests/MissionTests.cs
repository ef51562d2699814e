// A field mission for a player who has seen every tutorial: the swipe's speed, the run to Boss (or to Result without a boss), the tutorial steps, the loading tips.
using System.Linq;
using Telmerio.HttpConnection;
using UnityEngine;
using Xunit;

public class MissionTests
{
	static PlayerCharactor ToMission(StandInServer server)
	{
		GameHost.ToMissionDetail(server).MissionStart();
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Mission", 600));
		Assert.True(GameHost.RunUntil(() => GameHost.Field<PlayerCharactor>(GameHost.Exec<ExecuteMission>(), "MyPlayer") != null));
		return GameHost.Field<PlayerCharactor>(GameHost.Exec<ExecuteMission>(), "MyPlayer");
	}

	[Fact]
	public void Swipe_changes_the_speed_to_a_number_and_the_mission_reaches_Boss_by_distance()
	{
		using (StandInServer server = new StandInServer()) {
			PlayerCharactor player = ToMission(server);
			EngineHost.RunFrames(60);
			GameHost.Swipe(new Vector2(300, 200), new Vector2(300, 500));
			EngineHost.RunFrames(5);
			Assert.False(float.IsNaN(player.NowSpeed));
			Assert.True(player.NowSpeed > 0f);
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Boss", 3000));
		}
	}

	[Fact]
	public void With_every_tutorial_seen_no_tutorial_step_fills_the_special_gauge()
	{
		string data = GameHost.Data(("MissionService.getMissionClearConditionMaster", s => s.Replace("\"Mileage\":300", "\"Mileage\":1000")));
		using (StandInServer server = new StandInServer(data)) {
			PlayerCharactor player = ToMission(server);
			Assert.True(GameHost.RunUntil(() => player.CharacterTransform.position.z > 760f, 3000));
			Assert.True(player.SpecialGaugeNum < player.SPGaugeMax);
		}
	}

	// The resource list has tips_01 only, as loadTipsFiles counts them from 01.
	[Fact]
	public void Loading_tips_ask_only_for_the_listed_tip_files()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("ResourceFile.getResourceFileInfo", s => s.Replace("{\"file_name\":\"tips_00.unity3d\",\"version\":1,\"key\":\"blank\"},", ""))))) {
			GameHost.ToMissionDetail(server);
			EngineHost.RunFrames(30);
			Assert.Equal(0, HTTPRequestControl.Instance.ErrorConnectionCount);
		}
	}

	// Without a boss condition there is no boss stage: reaching the distance ends the mission in Result, which sends it as cleared;
	// the finish camera has stopped following the destroyed unit, so the next scene change throws nothing.
	[Fact]
	public void Mission_without_a_boss_reaches_Result_by_distance()
	{
		string data = GameHost.Data(("MissionService.getMissionClearConditionMaster", s => s.Substring(0, s.IndexOf(",{\"ID\":2")) + "]}}"));
		using (StandInServer server = new StandInServer(data)) {
			ToMission(server);
			EngineHost.RunUntil(() => Application.loadedLevelName == "Result", 3000);
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Result" && server.Posts("ResultService.getResultData") > 0 && !ConnectionSupportParent.Instance.Busy));
			Assert.Matches(@"^POST ResultService\.getResultData\(session1001, 10101, [\d_;]+, 1_0, [\d.]+, [\d.]+, 1, ", server.Log.Single(l => l.Contains("getResultData")));
			Assert.DoesNotContain("[exception]", GameHost.Printed(() => { EngineHost.LoadScene("Island"); EngineHost.RunFrames(5); }));
		}
	}
}
