// The present box as the Player drives it: one present received by its id, then all of them, and a refused one.
using System;
using UnityEngine;
using Xunit;

public class PresentTests
{
	// The box (with one reply changed) after the Title, its first present's receive button tapped.
	static void TapFirst(string call, string from, string to, Action<StandInServer> then)
	{
		using (StandInServer server = new StandInServer(GameHost.Data(call, from, to))) {
			GameHost.ToIsland(server);
			GameHost.Tap("OnClickPresentBox", "Present");
			Assert.True(GameHost.RunUntil(() => GameHost.Shows("2 / 100")));
			EngineHost.Find("getButton", 0).SendMessage("OnClick");
			then(server);
		}
	}

	[Fact]
	public void One_present_is_received_by_its_id_then_all_of_them()
	{
		TapFirst("ItemService.receiveUserPresentBoxAll", "\"succeeded\":0", "\"succeeded\":2", server => {
			Assert.True(GameHost.RunUntil(() => server.Posts("ItemService.getPresentBoxList") == 2));
			Assert.Contains("POST ItemService.receiveUserPresentBox(" + UserDatas.Instance.sessionId + ", 11)", server.Log);
			GameObject.Find("Execute").SendMessage("PushRequestAllPresent");
			Assert.True(GameHost.RunUntil(() => GameHost.Shows("Received 2 presents.")));
		});
	}

	// A present the server refuses (errcode): the popup names why, by the present's kind, and the box is not reloaded.
	[Fact]
	public void A_refused_present_shows_why()
	{
		TapFirst("ItemService.receiveUserPresentBox", "\"errcode\":0", "\"errcode\":1", server => {
			Assert.True(GameHost.RunUntil(() => GameHost.Shows(Localization.Get("ERROR_UNIT_MAX_MESSAGE"))));
			Assert.Equal(1, server.Posts("ItemService.getPresentBoxList"));
		});
	}
}
