// An information banner on the Island (shown after the conquest tutorial): its dialog shows the banner's message, and its jump opens the scene of its jump type.
using UnityEngine;
using Xunit;

public class BannerTests
{
	const string Banner = "\"banner_info\":[{\"banner_img_name\":\"b1.png\",\"dlg_banner_img_name\":\"d1.png\",\"dlg_info_msg\":\"Sale in the shop\",\"jump_scene_type\":1}]";

	[Fact]
	public void Banner_jump_opens_the_scene_of_its_jump_type()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("IslandService.getIslandList", s => s.Replace("\"banner_info\":[]", Banner))))) {
			GameHost.ToIsland(server, () => PlayerPrefs.SetInt(TutorialTools.TUTORIAL_KEY_CONQUEST, 1));
			GameObject banner = GameHost.Field<GameObject>(GameHost.Exec<ExecuteIsland>(), "_InfomationBanner");
			banner.SendMessage("OnClick");
			Assert.Equal("Sale in the shop", GameHost.Field<UILabel>(banner.GetComponent<InformationBannerController>(), "_infoDialogLabel").text);
			banner.SendMessage("OnClickInfoDialogJumpButton");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Shop"));
			// the shop's own requests answered before the test ends
			Assert.True(GameHost.RunUntil(() => server.Posts("ShopService.existsLimitedRoulete") > 1 && !ConnectionSupportParent.Instance.Busy));
		}
	}
}
