// The hunting battle as the Player reaches it (Island, guardian setup, Hunting's attack): the guardians, each with its unit's
// life from the hunting reply, lose it hit by hit, and the score sent is the damage's share of their life.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class HuntingBattleTests
{
	[Fact]
	public void Guardians_lose_life_by_the_hits_and_the_score_sent_comes_from_the_damage()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server, () => TutorialTools.Instance.setTutorialFlags());
			GameHost.Tap("OnClickHunting", "ShieldTelmerioSetting");
			GameHost.Tap("OnBattleClick", "Hunting");
			Assert.True(GameHost.RunUntil(() => GameHost.Shows("Player: Rival")));
			GameHost.Exec<ExecuteHunting>().SendMessage("OnAttackTarget");
			List<GuardianEnemy> guardians = null;
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "HuntingBattle" && (guardians = GameHost.Field<List<GuardianEnemy>>(GameHost.Exec<ExecuteHantingBattle>(), "GuardianEnemys")) != null, 900));
			Assert.True(guardians.All(g => g.GetDefaultStatus().LifePoint == 100));
			EngineHost.RunUntil(() => Application.loadedLevelName == "Result", 3000);
			Assert.True(GameHost.RunUntil(() => server.Posts("ResultService.getResultData") > 0));
			int lost = guardians.Sum(g => 100 - g.GetStatus().LifePoint);
			Assert.True(lost > 1, "life lost " + lost);
			// each hit scores 1000 x damage / life for each of the three guardians
			string score = Regex.Match(server.Log.Single(l => l.Contains("getResultData")), @"token1, [\d;]*, (-?\d+),").Groups[1].Value;
			Assert.Equal((30 * lost).ToString(), score);
		}
	}
}
