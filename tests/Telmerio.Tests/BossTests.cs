// The boss battle of a mission with only a boss condition (the start opens Boss): the boss defeated leads to Result, which sends the boss kill and the clear.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BossTests
{
	[Fact]
	public void Boss_defeated_goes_to_Result_which_sends_the_boss_kill_and_the_clear()
	{
		string data = GameHost.Data(("MissionService.getMissionClearConditionMaster", s => Regex.Replace(s, "\\{\"ID\":1,[^}]*\\},", "")),
			("MissionService.getBossMaster", s => s.Replace("\"Life\":100,\"RestLife\":100", "\"Life\":1,\"RestLife\":1")));
		using (StandInServer server = new StandInServer(data)) {
			GameHost.ToMissionDetail(server).SendMessage("MissionStart");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Boss", 600));
			EngineHost.RunUntil(() => Application.loadedLevelName == "Result", 1500);
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Result" && server.Posts("ResultService.getResultData") > 0 && !ConnectionSupportParent.Instance.Busy));
			// destroyed enemies, bosses (id_count), life, time, clear, token, partners, score, items, perfect, the boss's life left
			Assert.Matches(@"^POST ResultService\.getResultData\(session1001, 10101, [\d_;]+, 1_1, [\d.]+, [\d.]+, 1, token1, 2;3, \d+, , False, 0\)$", server.Log.Single(l => l.Contains("getResultData")));
		}
	}
}
