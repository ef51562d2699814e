// The Island after the start: event button and reward, its music, the banner during the island-change hint, menu badges.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class IslandTests
{
	const string FullEvent = "\"events\":[{\"id\":7,\"mode\":0,\"reward\":{\"got\":0,\"name\":\"Gold\",\"kind\":\"gold\",\"value\":100,\"id\":1},\"end_time\":\"2099-12-31 23:59:59\",\"value\":10,\"goal\":10,\"message\":\"Event\"}]";

	[Fact]
	public void Open_event_shows_the_event_button_and_its_reward_is_received()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("IslandService.getIslandList", s => s.Replace("\"events\":[]", FullEvent))))) {
			GameHost.ToIsland(server);
			ExecuteIsland island = GameHost.Exec<ExecuteIsland>();
			Assert.True(island._EventButton.gameObject.activeSelf);
			island.SendMessage("OnClickEventButton");
			island.SendMessage("OnClickEventRewardReceive");
			Assert.True(GameHost.RunUntil(() => server.Log.Contains("POST EventService.receiveEventReward(session1001, 7)")));
		}
	}

	[Fact]
	public void Island_plays_its_own_music_on_the_first_visit()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server);
			AudioSource bgm = Object.FindObjectsOfType<AudioSource>().Single(a => a.loop);
			Assert.Equal("BGM_Island", bgm.clip.name);
			Assert.True(bgm.isPlaying);
		}
	}

	[Fact]
	public void Without_banners_the_banner_stays_off_during_the_island_change_hint()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server, () => PlayerPrefs.SetInt(TutorialTools.TUTORIAL_KEY_CONQUEST, 1));
			Assert.True(GameHost.Field<GameObject>(GameHost.Exec<ExecuteIsland>(), "_tutorialIslandChange").activeSelf);
			Assert.False(GameHost.Field<GameObject>(GameHost.Exec<ExecuteIsland>(), "_InfomationBanner").activeSelf);
		}
	}

	// The count reads 0 first; a present arrives, and the refresh after collecting energy shows the badge with its count.
	[Fact]
	public void Badge_hidden_at_zero_comes_back_with_a_later_count()
	{
		string data = GameHost.Data(("IslandService.getIslandList", s => s.Replace("\"accumulation_energy\":0,", "\"accumulation_energy\":50,")));
		using (StandInServer server = new StandInServer(data)) {
			GameHost.ToIsland(server);
			UISprite badge = GameHost.Exec<ExecuteIsland>()._PresentBoxButton.GetComponentsInChildren<UISprite>(true).Single(b => b.name == "InfoBG");
			Assert.False(badge.gameObject.activeSelf);
			GameHost.Edit(data, "IslandService.getIslandList", s => s.Replace("\"present_box\":0", "\"present_box\":2"));
			GameHost.Exec<ExecuteIsland>().SendMessage("selectIsland");
			Assert.True(GameHost.RunUntil(() => badge.gameObject.activeInHierarchy));
			Assert.Equal("2", badge.GetComponent<UILabel>().text);
		}
	}
}
