// The mission result (Result) as a won battle leaves it: its music plays, its total score shows, and each reward row is a material of getResultData, its total adding the count the item list gave.
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
	// The Result as a won battle leaves it, up to the reward row of the given item id (null unless it shows with the replies ended).
	static ResultItemScript ToRewardRow(StandInServer server, string id)
	{
		GameHost.ToIsland(server);
		// the Island's last reply handled; then what the mission detail and the battle leave set
		Assert.True(GameHost.RunUntil(() => !ConnectionSupportParent.Instance.Busy));
		TelmerioUtil.Instance._missionDetailVo = new MissionDetailVo();
		TelmerioUtil.Instance._missionDetailVo.mission_info.id = 10101;
		TelmerioUtil.Instance.resultSceneType = GlobalState.SceneType.MissionDetail;
		UserDatas.Instance.UserToken = "token1";
		UserDatas.Instance.missionUserResultData.missionClear = true;
		EngineHost.LoadScene("Result");
		ResultItemScript row = null;
		return GameHost.RunUntil(() => (row = Object.FindObjectsOfType<ResultItemScript>().FirstOrDefault(r => r.name == id)) != null && !ConnectionSupportParent.Instance.Busy, 600) ? row : null;
	}

	[Fact]
	public void Won_mission_plays_the_result_music_and_shows_the_materials_with_their_new_totals()
	{
		using (StandInServer server = new StandInServer()) {
			ResultItemScript row = ToRewardRow(server, "1");
			Assert.NotNull(row);
			// the total score once its count-up has ended
			Assert.Equal("1200", GameHost.Digits(GameHost.Field<DisplayValue>(GameHost.Field<Result01LeftWindowController>(GameHost.Exec<ExecuteResult>(), "_result01LeftWindowCtl"), "_totalScoreValue")));
			Assert.Equal("[00ffff]Material 1[-]", row.itemName.text);
			Assert.Equal("x  2", row.itemCount.text);
			Assert.EndsWith(" 5", row.itemTotalCount.text);
			AudioSource bgm = Object.FindObjectsOfType<AudioSource>().Single(a => a.loop);
			Assert.Equal("BGM_Result", bgm.clip.name);
			Assert.True(bgm.isPlaying);
		}
	}

	// A coin reward shows its count at once instead of counting up; the item view must still end so the row follows.
	[Fact]
	public void Coin_reward_goes_on_to_its_reward_row()
	{
		using (StandInServer server = new StandInServer(GameHost.Data("ResultService.getResultData", "{\"type\":0,\"id\":0,\"item_name\":\"\",\"num\":0}", "{\"type\":4,\"id\":7,\"item_name\":\"Coins\",\"num\":300}"))) {
			ResultItemScript row = ToRewardRow(server, "7");
			Assert.NotNull(row);
			Assert.Equal("icon_coin_002", row.itemSprite.spriteName);
		}
	}
}
