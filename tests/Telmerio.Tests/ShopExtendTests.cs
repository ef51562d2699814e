// The shop's extend panel: after buying an engineer slot the panel offers the next one, which the next tap buys.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopExtendTests
{
	static void Ok()
	{
		PopupViewController popup = Object.FindObjectsOfType<PopupViewController>().Last(p => p.gameObject.activeInHierarchy && p.name.StartsWith("CloseAndSubmitPopup"));
		GameHost.Button(popup.gameObject, "_submitButton").SendMessage("OnClick");
	}

	[Fact]
	public void Engineer_bought_moves_the_panel_to_the_next_engineer_product()
	{
		string data = GameHost.Data();
		using (StandInServer server = new StandInServer(data)) {
			GameHost.ToIsland(server);
			GameManager.Instance.GotoShopScene(GameManager.ShopType.Hanger);
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Shop"));
			// the extend panel's controller, as the scene holds it on the panel opened for this shop type
			ShopBuyHangarSlotWindowController panel = GameHost.Field<GameObject>(GameHost.Exec<ExecuteShop>(), "_buyExtendWindowGroup").GetComponent<ShopBuyHangarSlotWindowController>();
			Assert.True(GameHost.RunUntil(() => GameHost.Field<ShopVo>(panel, "_shopVo")?.engineer?.id == 2));
			// the server's next engineer product, offered once this one is bought
			GameHost.Edit(data, "ShopService.getShopExtendInfo", s => s.Replace("\"id\":2,\"name\":\"Engineer\"", "\"id\":3,\"name\":\"Engineer 2\""));

			panel.DisplayEngineerSlotUpPopupWindow();
			Ok();
			Assert.True(GameHost.RunUntil(() => server.Posts("ShopService.purchaseByGold") == 1));
			Assert.True(GameHost.RunUntil(() => GameHost.Field<ShopVo>(panel, "_shopVo").engineer.id == 3));
			Ok();
			panel.DisplayEngineerSlotUpPopupWindow();
			Ok();
			Assert.True(GameHost.RunUntil(() => server.Posts("ShopService.purchaseByGold") == 2));
			Assert.StartsWith("POST ShopService.purchaseByGold(session1001, 3,", server.Log.Last(l => l.StartsWith("POST ShopService.purchaseByGold")));
		}
	}
}
