// A screen's back button (a scene button going to the previous scene): back to where the screen was opened from, after the
// screen's own back handler.
using UnityEngine;
using Xunit;

[Collection("server")]
public class BackButtonTests
{
	readonly StandInServer server;
	public BackButtonTests(StandInServer server) { this.server = server; }

	static void Back(string scene)
	{
		GameObject.Find("BackButton").SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == scene && GameHost.SceneIn()));
	}

	// Hunting, opened from the guardian setup, goes back there; its back handler drops the target's data.
	[Fact]
	public void Back_from_Hunting_returns_to_the_guardian_setup_and_drops_its_data()
	{
		GameHost.ToIsland(server, () => TutorialTools.Instance.setTutorialFlags());
		GameHost.Tap("OnClickHunting", "ShieldTelmerioSetting");
		GameHost.Tap("OnBattleClick", "Hunting");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows("Player: Rival")));
		Back("ShieldTelmerioSetting");
		Assert.Null(TelmerioUtil.Instance._huntingDataVo);
	}

	// The Hangar opened from a mission detail goes back to it, and the mission detail back to the Island.
	[Fact]
	public void Back_goes_down_the_scenes_opened()
	{
		GameHost.ToMissionDetail(server).SendMessage("PushHangarButton");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Hanger" && GameHost.SceneIn()));
		Back("MissionDetail");
		Back("Island");
	}
}
