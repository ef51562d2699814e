// The Hangar: a unit made leader (its sell button then off), another sold at the price the server quotes.
using System.Linq;
using UnityEngine;
using Xunit;

public class HangarTests
{
	// The n-th slot's details in and its windows slid in, as the player waits for them before a tap.
	static bool Shown(ExecuteHanger hangar, StandInServer server, int n)
	{
		// True only when exactly n details requests are logged and the right frame sits exactly at
		// (640, 45, 0), so a frame still sliding or a further details request reads as not shown.
		return server.Posts("LaboService.getPlayerInformationEx") == n && GameHost.Field<GameObject>(hangar, "_objRightFrame").transform.localPosition == new Vector3(640, 45, 0);
	}

	[Fact]
	public void Next_slot_made_leader_and_the_one_after_sold_at_the_quoted_price()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server);
			GameHost.Exec<ExecuteIsland>().SendMessage("OnClickHangar");
			// Opening the Hangar shows the first slot, which makes the first details request (n =
			// 1).
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Hanger" && Shown(GameHost.Exec<ExecuteHanger>(), server, 1)));
			ExecuteHanger hangar = GameHost.Exec<ExecuteHanger>();
			hangar.SendMessage("setNextIndex");
			Assert.True(GameHost.RunUntil(() => Shown(hangar, server, 2)));
			hangar.SendMessage("SetLeader");
			// Making the unit leader must not fetch its details again, so the count stays at 2
			// while the leader icon appears.
			Assert.True(GameHost.RunUntil(() => GameHost.Field<UISprite>(hangar, "leaderIconSprite").gameObject.activeSelf && Shown(hangar, server, 2)));
			Assert.Contains("POST HangarService.setLeaderPlayer(session1001, 102)", server.Log);
			Assert.False(GameHost.Field<UIButton>(hangar, "sellButton").isEnabled);

			hangar.SendMessage("setNextIndex");
			Assert.True(GameHost.RunUntil(() => Shown(hangar, server, 3)));
			hangar.SendMessage("ShowSellPlayerPopup");
			PopupViewController sell = GameHost.Field<PopupViewController>(hangar, "sellPopup");
			// The popup's text comes from the server's quote, so the test waits for it before
			// tapping OK.
			Assert.True(GameHost.RunUntil(() => GameHost.Field<UILabel>(sell, "mainTextLabel").text == "Sell Pilot Cobalt Lv 4 for 200 gold?"));
			GameHost.Button(sell.gameObject, "_submitButton").SendMessage("OnClick");
			// This call takes the unit id first and the session second, the reverse of
			// setLeaderPlayer.
			Assert.True(GameHost.RunUntil(() => server.Log.Contains("POST HangarService.finalizeSellPlayer(103, session1001)")));
			Assert.True(GameHost.RunUntil(() => !GameHost.Field<UIButton>(hangar, "sellButton").gameObject.activeSelf));
		}
	}
}
