// The mission result (Result) as a won battle leaves it: its music plays, its total score shows, and each reward row is a material of getResultData, its total adding the count the item list gave.
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
	[Fact]
	public void Won_mission_plays_the_result_music_and_shows_the_materials_with_their_new_totals()
	{
		using (StandInServer server = new StandInServer()) {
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
			Assert.True(GameHost.RunUntil(() => (row = Object.FindObjectsOfType<ResultItemScript>().FirstOrDefault(r => r.name == "1")) != null && !ConnectionSupportParent.Instance.Busy, 600));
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
}
