// The hunting log: the defence and attack tabs list their replies' rows; get back opens a defence row's island; a second row's enemy info shows that row's stars only.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Opens the hunting log from the island and reads what it shows. Details collects the text of
/// every LogDetail label, and buttons are found by names that carry a row's island id or index.
/// Each test runs its own StandInServer; the last one appends a second defence row to the canned
/// reply.
/// </summary>
public class HuntingLogTests
{
	static string[] Details() { return Object.FindObjectsOfType<UILabel>().Where(l => l.name == "LogDetail").Select(l => l.text).ToArray(); }

	[Fact]
	public void Defence_and_attack_tabs_list_their_replies_rows()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server);
			GameHost.Exec<ExecuteIsland>().OnClickHuntingLog();
			// The defence tab is the one shown on opening, so its row appears without any tab
			// switch.
			Assert.True(GameHost.RunUntil(() => Details().Contains("Raider (your rate 1000) attacked with Unit Lv 1 at Island 2. Rule 0 -> 0"), 600));
			GameHost.Exec<ExecuteHuntingLog>().OnAttackLogTab();
			Assert.True(GameHost.RunUntil(() => Details().SequenceEqual(new[] {
				"You attacked Rival (rate 990) at Island 1 against a Lv 1 boss. Reward: Material x1",
				"You attacked Raider (rate 1000) at Island 2 against a Lv 1 boss. Reward: Material x1" })));
			// Switching to the attack tab must post getAttackLogList exactly once.
			Assert.Equal(1, server.Posts("HuntingService.getAttackLogList"));
		}
	}

	[Fact]
	public void Get_back_on_a_defence_row_opens_the_missions_of_that_rows_island()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server);
			GameHost.Exec<ExecuteIsland>().OnClickHuntingLog();
			// The button name carries the row's island id 1002, which the mission list request
			// then sends after the session id.
			Assert.True(GameHost.RunUntil(() => GameObject.Find("GetBackButton1002") != null, 600));
			GameObject.Find("GetBackButton1002").SendMessage("OnClick");
			GameHost.MissionDetailShown();
			Assert.Contains("POST MissionService.getMissionList(session1001, 1002)", server.Log);
		}
	}

	[Fact]
	public void Second_row_info_replaces_the_first_rows_stars()
	{
		string second = "{\"id\":2,\"regist_time\":\"2099-01-01 00:00:00\",\"opponent_user_name\":\"Rival 2\",\"island_id\":\"1001\",\"island_name\":\"Island 1\",\"telmerio_id\":2,\"telmerio_name\":\"Unit\",\"telmerio_level\":1,\"star\":3,\"boss_level\":1,\"winner\":1,\"clear_type\":0,\"can_revenge\":1,\"is_recapture\":1,\"stamp\":0,\"battle_time\":60,\"user_rate_last\":1000,\"user_rate_new\":1010,\"target_rate_last\":1000,\"target_rate_new\":990,\"island_ruled_last\":0,\"island_ruled_new\":0,\"guardian_info\":[],\"combi_data\":[],\"reward_data\":{\"id\":1,\"item_name\":\"Material\",\"num\":1}}";
		// The replacement targets the close of the reply's row array, so the second row lands
		// after the first and its info button is named EnemyInfo1.
		using (StandInServer server = new StandInServer(GameHost.Data(("HuntingService.getDefenceLogList", s => s.Replace("}}]}}", "}}," + second + "]}}"))))) {
			GameHost.ToIsland(server);
			GameHost.Exec<ExecuteIsland>().OnClickHuntingLog();
			Assert.True(GameHost.RunUntil(() => GameObject.Find("EnemyInfo1") != null, 600));
			GameObject.Find("EnemyInfo0").GetComponent<UIButton>().SendMessage("OnClick");
			// Each click gets a frame to fill the info window before the next click replaces it.
			EngineHost.RunFrame();
			GameObject.Find("EnemyInfo1").GetComponent<UIButton>().SendMessage("OnClick");
			EngineHost.RunFrame();
			GameObject info = GameHost.Field<GameObject>(GameHost.Exec<ExecuteHuntingLog>(), "EnemyInfo");
			UITexture icon = GameHost.Field<UITexture>(info.GetComponent<HuntingLogEnemyInfo>(), "_LeaderIcon");
			// Exactly one stars child under the leader icon shows the second row's stars replaced
			// the first row's rather than being added to them.
			Assert.Single(icon.GetComponentsInChildren<Transform>(true), t => t.name == "stars");
		}
	}
}
