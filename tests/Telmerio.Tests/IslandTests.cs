// The Island after the start: labels, energy collection and the next island, event button and reward, its music, the banner during the island-change hint, menu badges.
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

	// The labels are the list reply's; a tap on an island stored over a tenth collects its energy and shows the reply's total; the next island is shown and saved.
	[Fact]
	public void Island_shows_the_list_collects_energy_and_moves_to_the_next_island()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("IslandService.getIslandList", s => s.Replace("\"accumulation_energy\":0,", "\"accumulation_energy\":50,"))))) {
			GameHost.ToIsland(server);
			ExecuteIsland island = GameHost.Exec<ExecuteIsland>();
			Assert.Equal("Island: Island 1", island._islandName.text);
			Assert.Equal("Cleared 2 / 5", island._islandDominationPercentage.text);
			Assert.Equal("500 / 1,000", island._UserZoidsnium.text);
			island.SendMessage("selectIsland");
			Assert.True(GameHost.RunUntil(() => island._UserZoidsnium.text == "510 / 1,000" && !GameHost.Field<bool>(island, "_isSceneChangeState")));
			Assert.Contains("POST PlayerService.getIslandEnergy(session1001, 1001)", server.Log);
			island.SendMessage("NextIsland");
			Assert.Equal("Canyon beyond the grassland", island._islandDetailText.text);
			Assert.Equal(1002, PlayerPrefs.GetInt("CURRENT_ISLAND_ID0"));
		}
	}

	// The receive tap asks for the reward only when the event's bar is full.
	[Fact]
	public void Event_reward_below_its_goal_is_not_requested()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("IslandService.getIslandList", s => s.Replace("\"events\":[]", FullEvent.Replace("\"value\":10,", "\"value\":5,")))))) {
			GameHost.ToIsland(server);
			ExecuteIsland island = GameHost.Exec<ExecuteIsland>();
			island.SendMessage("OnClickEventButton");
			Assert.False(island._receiveEventReward.gameObject.activeSelf);
			island.SendMessage("OnClickEventRewardReceive");
			Assert.False(GameHost.RunUntil(() => server.Posts("EventService.receiveEventReward") > 0, 60));
		}
	}

	// The material button's popup lists the player's materials from its first cell, then blank cells up to twelve.
	[Fact]
	public void Material_popup_lists_the_materials_from_its_first_cell()
	{
		string items = "\"item_info\":[{\"id\":1,\"type\":0,\"item_name\":\"Material 1\",\"info\":\"\",\"num\":5},{\"id\":2,\"type\":0,\"item_name\":\"Material 2\",\"info\":\"\",\"num\":3}]";
		using (StandInServer server = new StandInServer(GameHost.Data("IslandService.getIslandList", "\"item_info\":[]", items))) {
			GameHost.ToIsland(server);
			ExecuteIsland island = GameHost.Exec<ExecuteIsland>();
			island.SendMessage("OnClickMaterial");
			MaterialPopupViewItem[] cells = island._materialPopup._uiGrid.GetChildList().Take(3).Select(t => t.GetComponent<MaterialPopupViewItem>()).ToArray();
			Assert.Equal(new[] { "5", "3" }, cells.Take(2).Select(c => c.GetComponentInChildren<UILabel>().text));
			Assert.Null(cells[2]);
		}
	}
}
