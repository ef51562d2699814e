// Serial code (Mechabonica's Serial tab): the code set on a campaign's wheels is sent as set; the server's refusal is shown.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class SerialCodeTests
{
	readonly StandInServer server;
	public SerialCodeTests(StandInServer server) { this.server = server; }

	// The Island's Mechabonica button, then its Serial tab, once the campaigns' plates show.
	static void OpenSerialTab(StandInServer server)
	{
		GameHost.ToIsland(server);
		GameHost.Tap("OnClickMechabonica", "Mechabonica");
		// the first page (a web view) opens once the news are marked read
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<WebViewObject>().Any()));
		GameObject.Find("Execute").SendMessage("PushButton_SERIAL");
		Assert.True(GameHost.RunUntil(() => GameObject.Find("SingleSerialContent_2") != null));
	}

	// The Serial tab, then the second campaign's plate: the code popup.
	static GameObject OpenCodePopup(StandInServer server)
	{
		OpenSerialTab(server);
		GameObject.Find("SingleSerialContent_2").SendMessage("OnClick");
		return Object.FindObjectsOfType<SerialCodePopupController>().Single().gameObject;
	}

	[Fact]
	public void Code_set_on_the_wheels_is_sent_for_the_campaign()
	{
		GameObject popup = OpenCodePopup(server);
		GameObject.Find("SerialViews0").SendMessage("OnUpButton");
		GameObject.Find("SerialViews2").SendMessage("OnDownButton");
		GameObject.Find("SerialViews9").SendMessage("OnUpButton");
		GameObject.Find("SerialViews9").SendMessage("OnUpButton");
		GameHost.Button(popup, "_submitButton").SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows(Localization.Get("INPUT_SEREALCODE_SUCCESS"))));
		Assert.Contains("POST MechabonicaService.inputSerialCode(session1001, 2, 1090000002)", server.Log);
	}

	[Fact]
	public void Refused_code_shows_the_reason_the_server_gave()
	{
		using (StandInServer refusing = new StandInServer(GameHost.Data("MechabonicaService.inputSerialCode", "\"errcode\":0", "\"errcode\":3"))) {
			GameObject popup = OpenCodePopup(refusing);
			GameHost.Button(popup, "_submitButton").SendMessage("OnClick");
			Assert.True(GameHost.RunUntil(() => GameHost.Shows(Localization.Get("INPUT_SEREALCODE_ERROR_3"))));
		}
	}

	// The Serial tab tapped again rebuilds its list: each campaign keeps one plate.
	[Fact]
	public void Serial_tab_tapped_again_lists_each_campaign_once()
	{
		OpenSerialTab(server);
		int lists = server.Posts("MechabonicaService.getCampainList");
		GameObject.Find("Execute").SendMessage("PushButton_SERIAL");
		Assert.True(GameHost.RunUntil(() => server.Posts("MechabonicaService.getCampainList") > lists && !ConnectionSupportParent.Instance.Busy));
		GameHost.RunUntil(() => false, 5);
		Assert.Equal(new[] { "SingleSerialContent_1", "SingleSerialContent_2" },
			Object.FindObjectsOfType<SingleSerialContent>().Select(c => c.name).OrderBy(n => n).ToArray());
	}
}
