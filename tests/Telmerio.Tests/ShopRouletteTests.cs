// The shop roulette (GachaTelmerio): a spin shows the unit won; a page without offers opens; an offer dearer than the gold is not spun but shows the shortage; the offer spun stays the one retried; a stat redrawn shorter keeps no old digit.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopRouletteTests
{
	// The roulette page from the shop top's roulette button, its first offer shown and its spin confirmed.
	static executeGachaTelmerio ToGacha(StandInServer server)
	{
		executeGachaTelmerio gacha = OpenGacha(server);
		Assert.True(GameHost.RunUntil(() => gacha._RouletteCost.text != ""));
		gacha.OnConfirmRoulettePopup();
		GameHost.Button(gacha._popup.gameObject, "_submitButton").SendMessage("OnClick");
		return gacha;
	}

	// The roulette page from the shop top's roulette button.
	static executeGachaTelmerio OpenGacha(StandInServer server)
	{
		GameHost.ToIsland(server);
		GameHost.Exec<ExecuteIsland>().SendMessage("OnClickShop");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Shop", 900));
		// the shop wires its buttons once its replies are in
		UIButton roulette = GameHost.Field<UIButton>(GameHost.Exec<ExecuteShop>(), "_telmerioBuyButton");
		Assert.True(GameHost.RunUntil(() => roulette.onClick.Count > 0));
		roulette.SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "GachaTelmerio", 900));
		return GameHost.Exec<executeGachaTelmerio>();
	}

	// With no offer the page opens without a banner to load: nothing fails after the banner's load has taken input away.
	[Fact]
	public void Page_without_offers_opens_without_a_failure()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("ShopService.getShopRouletteInfo", s => s.Substring(0, s.IndexOf('[') + 1) + "]}}")))) {
			Assert.DoesNotContain("[exception]", GameHost.Printed(() => {
				executeGachaTelmerio gacha = OpenGacha(server);
				Assert.True(GameHost.RunUntil(() => GameHost.SceneIn() && gacha._UIRoot.activeSelf));
				EngineHost.RunFrames(30);
			}));
		}
	}

	[Fact]
	public void Wheel_flicked_after_the_confirm_spins_and_shows_the_unit_won()
	{
		using (StandInServer server = new StandInServer()) {
			executeGachaTelmerio gacha = ToGacha(server);
			GameHost.Spin(gacha._rouletteUI);
			Assert.Contains("POST RouletteService.execRouletteForShop(session1001, 1)", server.Log);
			Assert.Equal("Unit", GameHost.Field<UILabel>(gacha._rouletteUI, "_RouletteResultTELMERIOName").text);
			Assert.Equal("Model", GameHost.Field<UILabel>(gacha._rouletteUI, "_RouletteResultTELMERIOModel").text);
		}
	}

	[Fact]
	public void Offer_dearer_than_the_gold_is_not_spun_and_the_shortage_popup_shows()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("UserService.getUserBasicInfo", s => s.Replace("\"gold\":1000", "\"gold\":50"))))) {
			executeGachaTelmerio gacha = ToGacha(server);
			Assert.True(GameHost.RunUntil(() => gacha._popupShop.gameObject.activeSelf, 30));
			Assert.Equal("Not enough gold. Needs 100 and you have 50.", GameHost.Field<UILabel>(gacha._popupShop, "mainTextLabel").text);
			Assert.Equal(0, server.Posts("RouletteService.initRouletteForShop"));
		}
	}

	[Fact]
	public void Swipe_that_spins_the_wheel_leaves_the_offer_so_the_retry_charges_it()
	{
		using (StandInServer server = new StandInServer()) {
			executeGachaTelmerio gacha = ToGacha(server);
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
