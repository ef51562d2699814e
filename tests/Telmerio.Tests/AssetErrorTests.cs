// The asset error popup: after its GotoTitle the failed download is gone, so the Island's bundles load with no popup.
using Telmerio.HttpConnection;
using UnityEngine;
using Xunit;

public class AssetErrorTests
{
	[Fact]
	public void GotoTitle_from_an_asset_error_lets_the_island_load_its_bundles()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server);
			// a bundle the resource list lacks fails, as a screen's batch would, and its failure shows the popup
			ResourceLoader.Instance.SetLoadFinishDelegate(null, () => TelmerioUtil.Instance.AssetBundleErrorWindowControl());
			ResourceLoader.Instance.LoadResource("Textures/Common/tips/tips_99");
			GameObject popup = GameHost.Field<PopupViewController>(TelmerioUtil.Instance, "ConnectionRetryWindow").gameObject;
			Assert.True(GameHost.RunUntil(() => popup.activeSelf));

			GameHost.Button(popup, "GotoTitle").SendMessage("OnClick");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Title"));
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Island" && server.Posts("ShopService.existsLimitedRoulete") == 2, 3000));
			EngineHost.RunFrames(30);
			Assert.Equal(0, HTTPRequestControl.Instance.ErrorConnectionCount);
			Assert.False(popup.activeSelf);
		}
	}
}
