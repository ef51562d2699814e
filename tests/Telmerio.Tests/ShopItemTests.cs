// The shop's gold items (the general shop's rows): energy bought with gold, and the server's refusal when the gold is short.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopItemTests
{
	// The energy row's buy button in the general shop, and OK on the confirm popup.
	static void BuyEnergy(StandInServer server)
	{
		GameHost.ToIsland(server);
		GameHost.Exec<ExecuteIsland>().SendMessage("OnClickShopGeneral");
		Assert.True(GameHost.RunUntil(() => GameObject.Find("BuyEnergyButtonView(Clone)") != null, 600));
		GameHost.Button(GameObject.Find("BuyEnergyButtonView(Clone)"), "_buyButton").SendMessage("OnClick");
		Assert.Equal("Buy Energy refill for 100 gold? You have 1,000 gold.", GameHost.PopupText());
		GameHost.Submit();
	}

	[Fact]
	public void Energy_bought_with_gold_is_reported_by_name()
	{
		using (StandInServer server = new StandInServer()) {
			BuyEnergy(server);
			Assert.True(GameHost.RunUntil(() => GameHost.PopupText() == "You bought Energy refill."));
			Assert.StartsWith("POST ShopService.purchaseByGold(session1001, 2,", server.Log.Last(l => l.StartsWith("POST ShopService.purchaseByGold")));
		}
	}

	[Fact]
	public void Gold_short_purchase_shows_the_refusal()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("ShopService.purchaseByGold", s => s.Replace("\"errcode\":0", "\"errcode\":1"))))) {
			BuyEnergy(server);
			Assert.True(GameHost.RunUntil(() => server.Posts("ShopService.purchaseByGold") == 1 && GameHost.PopupText() == "TEXT_30803"));
		}
	}
}
