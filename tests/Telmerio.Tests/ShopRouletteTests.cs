// The shop roulette (GachaTelmerio): the offer spun stays the one retried; a stat redrawn shorter keeps no old digit.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopRouletteTests
{
	// Two offers: 100 gold and 5000 gold; the player has 1000.
	static string TwoOffers()
	{
		return GameHost.Data(("ShopService.getShopRouletteInfo", s => s.Replace("}]}}",
			"},{\"id\": 2, \"product_id\": \"2\", \"store_id\": \"\", \"name\": \"gacha_banner_002.png\", \"type\": 0, \"category\": 0, \"num\": 1, \"payment_type\": 2, \"payment_value\": 5000, \"price\": \"5000\"}]}}")));
	}

	[Fact]
	public void Swipe_that_spins_the_wheel_leaves_the_offer_so_the_retry_charges_it()
	{
		using (StandInServer server = new StandInServer(TwoOffers())) {
			GameHost.ToIsland(server);
			GameHost.Exec<ExecuteIsland>().SendMessage("OnClickShop");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Shop", 900));
			// the shop wires its buttons once its replies are in
			UIButton roulette = GameHost.Field<UIButton>(GameHost.Exec<ExecuteShop>(), "_telmerioBuyButton");
			Assert.True(GameHost.RunUntil(() => roulette.onClick.Count > 0));
			roulette.SendMessage("OnClick");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "GachaTelmerio", 900));
			executeGachaTelmerio gacha = GameHost.Exec<executeGachaTelmerio>();
			Assert.True(GameHost.RunUntil(() => gacha._RouletteCost.text != ""));
			gacha.OnConfirmRoulettePopup();
			GameHost.Button(gacha._popup.gameObject, "_submitButton").SendMessage("OnClick");
			Assert.True(GameHost.RunUntil(() => gacha._rouletteUI.gameObject.activeSelf));

			GameHost.Swipe(new Vector2(100, 300), new Vector2(400, 300));
			gacha.OnRouletteRetry();
			Assert.True(GameHost.RunUntil(() => server.Posts("RouletteService.initRouletteForShop") == 3));
			Assert.Equal("POST RouletteService.initRouletteForShop(session1001, 1)", server.Log.Last(l => l.StartsWith("POST RouletteService")));
			Assert.False(gacha._popupShop.gameObject.activeSelf);
		}
	}

	[Fact]
	public void Stat_redrawn_shorter_shows_only_its_own_digits()
	{
		GameHost.Start();
		GameObject hp = new GameObject("MaxHP");
		hp.AddComponent<UILabel>();
		TelmerioUtil.Instance.drawGraphicFontNumber(105, hp, Vector3.zero);
		TelmerioUtil.Instance.drawGraphicFontNumber(98, hp, Vector3.zero);
		EngineHost.RunFrame();
		string[] digits = hp.GetComponentsInChildren<UISprite>().OrderByDescending(s => s.name).Select(s => s.spriteName).ToArray();
		Assert.Equal(new[] { "param_n_9", "param_n_8" }, digits);
	}
}
