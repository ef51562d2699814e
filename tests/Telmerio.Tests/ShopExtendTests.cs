// The shop's extend panel: a hangar slot, its current and next count shown, bought with gold; after buying an engineer slot the panel offers the next one, which the next tap buys.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopExtendTests
{
	[Fact]
	public void Hangar_slot_bought_from_the_shop_top_is_confirmed_with_its_price_and_reported_by_name()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server);
			GameHost.Exec<ExecuteIsland>().SendMessage("OnClickShop");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Shop"));
			UIButton extend = GameHost.Field<UIButton>(GameHost.Exec<ExecuteShop>(), "_dilatationButton");
			Assert.True(GameHost.RunUntil(() => extend.onClick.Count > 0));
			extend.SendMessage("OnClick");
			ShopBuyHangarSlotWindowController panel = GameHost.Field<GameObject>(GameHost.Exec<ExecuteShop>(), "_buyExtendWindowGroup").GetComponent<ShopBuyHangarSlotWindowController>();
			Assert.True(GameHost.RunUntil(() => GameHost.Field<ShopVo>(panel, "_shopVo")?.hanger?.id == 1));

			LevelBuyView hangar = GameHost.Field<LevelBuyView>(panel, "_hangarLevelBuyView");
			// the player's 3 hangars, and 4 once bought
			Assert.Equal("3", GameHost.Digits(GameHost.Field<DisplayValue>(hangar, "_beforeLevelValue")));
			Assert.Equal("4", GameHost.Digits(GameHost.Field<DisplayValue>(hangar, "_afterLevelValue")));

			GameHost.Button(hangar.gameObject, "_levelupButton").SendMessage("OnClick");
			Assert.Equal("Buy Hangar slot for 100 gold? You have 1,000 gold.", GameHost.PopupText());
			GameHost.Submit();
			Assert.True(GameHost.RunUntil(() => GameHost.PopupText() == "You bought Hangar slot."));
			Assert.StartsWith("POST ShopService.purchaseByGold(session1001, 1,", server.Log.Last(l => l.StartsWith("POST ShopService.purchaseByGold")));
		}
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
			GameHost.Submit();
			Assert.True(GameHost.RunUntil(() => server.Posts("ShopService.purchaseByGold") == 1));
			Assert.True(GameHost.RunUntil(() => GameHost.Field<ShopVo>(panel, "_shopVo").engineer.id == 3));
			GameHost.Submit();
			panel.DisplayEngineerSlotUpPopupWindow();
			GameHost.Submit();
			Assert.True(GameHost.RunUntil(() => server.Posts("ShopService.purchaseByGold") == 2));
			Assert.StartsWith("POST ShopService.purchaseByGold(session1001, 3,", server.Log.Last(l => l.StartsWith("POST ShopService.purchaseByGold")));
		}
	}
}
