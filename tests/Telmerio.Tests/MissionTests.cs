// A field mission for a player who has seen every tutorial: the swipe's speed, the run to Boss, the tutorial steps, the loading tips.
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
}
