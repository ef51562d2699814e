// The evolution lab (Lab_002 tree, Lab_003 confirm): a missing material bought with gold, then the evolution sent; gold short of the price.
using System.Linq;
using UnityEngine;
using Xunit;

public class LabTests
{
	// The leader's tree from the Hangar's evolution button, and its Ardent Storm node, which needs two more of Material 2.
	static ExecuteLab003 ToNodeShortOfMaterial(StandInServer server)
	{
		GameHost.ToIsland(server);
		GameHost.Exec<ExecuteIsland>().SendMessage("OnClickHangar");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Hanger" && server.Posts("LaboService.getPlayerInformationEx") == 1));
		GameHost.Field<UIButton>(GameHost.Exec<ExecuteHanger>(), "evolutionButton").SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Lab_002" && GameObject.Find("3") != null));
		GameObject.Find("3").SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Lab_003" && GameObject.Find("buy") != null));
		GameObject.Find("buy").SendMessage("OnClick");
		return GameHost.Exec<ExecuteLab003>();
	}

	[Fact]
	public void Material_bought_with_gold_enables_the_evolution_which_is_sent_and_opens_the_Hangar()
	{
		string data = GameHost.Data();
		using (StandInServer server = new StandInServer(data)) {
			ExecuteLab003 lab = ToNodeShortOfMaterial(server);
			Assert.Equal("Buy Material 2 x2 for 400 gold? You have 1,000 gold.", GameHost.PopupText());
			// the items the server holds once the two are bought
			GameHost.Edit(data, "LaboService.getItemList", s => s.Replace("\"id\": 2, \"num\": 1", "\"id\": 2, \"num\": 3"));
			GameHost.Submit();
			Assert.True(GameHost.RunUntil(() => GameHost.Field<UIButton>(lab, "evolutionButton").isEnabled));
			Assert.StartsWith("POST LaboService.purchaseItemByGold(session1001, 2, 2,", server.Log.First(l => l.StartsWith("POST LaboService.purchaseItemByGold")));
			Assert.Equal("900", UserDatas.Instance.user_info.gold);

			lab.OpenEvoluationView();
			lab.StartEvolution();
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Hanger" && !ExecuteHanger.PlayEvolutionEffect));
			Assert.Contains("POST HangarService.sendEvolutionRequest(session1001, 101, 6)", server.Log);
		}
	}

	[Fact]
	public void Gold_short_of_the_material_shows_the_price_and_the_gold_left()
	{
		using (StandInServer server = new StandInServer(GameHost.Data(("LaboService.purchaseItemByGold", s => s.Replace("{\"errcode\":0,\"gold\":900}", "{\"errcode\":1,\"gold\":300}"))))) {
			ToNodeShortOfMaterial(server);
			GameHost.Submit();
			Assert.True(GameHost.RunUntil(() => GameHost.PopupText() == "Not enough gold. Needs 400 and you have 300."));
		}
	}
}
