// Starting a battle from the mission detail: execMission for the mission shown opens the battle scene; its errcode 1 answers with the energy popup.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleStartTests
{
	[Fact]
	public void Start_sends_execMission_and_opens_the_Mission_scene()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToMissionDetail(server).SendMessage("MissionStart");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Mission", 600));
			Assert.Contains("POST MissionService.execMission(session1001, 10101)", server.Log);
			Assert.Equal("1", PlayerPrefs.GetString("LastSelectedMissionIndex_1001"));
		}
	}

	[Fact]
	public void Energy_error_from_execMission_shows_the_energy_popup()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("MissionService.execMission", s => s.Replace("\"errcode\":0", "\"errcode\":1"))))) {
			GameHost.ToMissionDetail(server).SendMessage("MissionStart");
			Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<UILabel>().Any(l => l.text == "Not enough energy. Needs 10 and you have 500."), 600));
			Assert.Equal("MissionDetail", Application.loadedLevelName);
		}
	}
}
