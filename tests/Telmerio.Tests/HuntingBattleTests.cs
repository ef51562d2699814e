// The hunting battle as the Player reaches it (Island, guardian setup, Hunting's attack): the guardians, each with its unit's
// life from the hunting reply, lose it hit by hit, and the score sent is the damage's share of their life; a life under the
// mission's limit fails the battle; a field enemy that drops is set up with the guardians.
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
			List<GuardianEnemy> guardians = GameHost.Field<List<GuardianEnemy>>(ToBattle(server), "GuardianEnemys");
			Assert.True(guardians.All(g => g.GetDefaultStatus().LifePoint == 100));
			EngineHost.RunUntil(() => Application.loadedLevelName == "Result", 3000);
			Assert.True(GameHost.RunUntil(() => server.Posts("ResultService.getResultData") > 0));
			int lost = guardians.Sum(g => 100 - g.GetStatus().LifePoint);
			Assert.True(lost > 1, "life lost " + lost);
			// each hit scores 1000 x damage / life of the guardian it hit
			string score = Regex.Match(server.Log.Single(l => l.Contains("getResultData")), @"token1, [\d;]*, (-?\d+),").Groups[1].Value;
			Assert.Equal((10 * lost).ToString(), score);
		}
	}

	// The battle from the Hunting's attack, on the stand-in server with this data, run until its controller has its guardians.
	static ExecuteHantingBattle ToBattle(StandInServer server)
	{
		GameHost.ToIsland(server, () => TutorialTools.Instance.setTutorialFlags());
		GameHost.Tap("OnClickHunting", "ShieldTelmerioSetting");
		GameHost.Tap("OnBattleClick", "Hunting");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows("Player: Rival")));
		GameHost.Exec<ExecuteHunting>().SendMessage("OnAttackTarget");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "HuntingBattle" && GameHost.Field<List<GuardianEnemy>>(GameHost.Exec<ExecuteHantingBattle>(), "GuardianEnemys") != null, 900));
		return GameHost.Exec<ExecuteHantingBattle>();
	}

	[Fact]
	public void Life_falling_under_the_missions_life_limit_fails_the_battle_and_goes_to_the_Result()
	{
		string data = GameHost.Data("MissionService.getMissionClearConditionMaster.9001", "\"Condition\":1,\"EnemyID\":1,\"Defeat\":3,\"Mileage\":0,\"BossDefeat\":1,\"Score\":0,\"Support\":0,\"ItemID\":0,\"Life\":0", "\"Condition\":0,\"EnemyID\":1,\"Defeat\":3,\"Mileage\":0,\"BossDefeat\":1,\"Score\":0,\"Support\":0,\"ItemID\":0,\"Life\":100");
		using (StandInServer server = new StandInServer(data)) {
			ToBattle(server);
			// a guardian's first hit takes the unit under 100 % of its life
			Assert.True(GameHost.RunUntil(() => server.Posts("ResultService.getResultData") > 0, 3000), "stopped in " + Application.loadedLevelName);
			Assert.False(UserDatas.Instance.missionUserResultData.missionClear);
		}
	}

	[Fact]
	public void Battle_starts_with_a_field_enemy_that_drops_its_material()
	{
		string data = GameHost.Data(("HuntingService.getHuntingTarget", s => s.Replace("\"boss_pop_id\":0", "\"boss_pop_id\":1")),
			("MissionService.getBossEnemyPopMaster", s => s.Replace("\"PopInterval\":300", "\"PopInterval\":0")),
			("MissionService.getEnemyMaster", s => s.Replace("\"DropItemID\":0,\"DropItemNum\":0,\"DropItemRate\":0", "\"DropItemID\":1,\"DropItemNum\":1,\"DropItemRate\":100")),
			("ResourceFile.getResourceFileInfo", s => s.Replace("[{", "[{\"file_name\":\"DropMaterial_1.unity3d\",\"version\":1,\"key\":\"blank\"},{")));
		using (StandInServer server = new StandInServer(data)) {
			ExecuteHantingBattle battle = ToBattle(server);
			Assert.True(GameHost.RunUntil(() => GameHost.Field<GamePlayUIController>(battle, "UIControl") != null));
			Assert.Single(GameHost.Field<List<EnemyCharactor>>(battle, "FieldObjects"));
		}
	}
}
