// Config: the language chosen is sent to the server, the link's access token deleted, a lever's volume saved.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class ConfigTests
{
	readonly StandInServer server;
	public ConfigTests(StandInServer server) { this.server = server; }

	[Fact]
	public void Language_is_sent_and_token_deleted()
	{
		GameHost.ToIsland(server, () => PlayerPrefs.SetString("AccessToken", "token13012260"));
		GameHost.Tap("OnClickConfig", "Config");
		GameObject execute = GameObject.Find("Execute");
		execute.SendMessage("OnClickLanguageSelect");
		EngineHost.Find("LanguageLabel(Clone)", 1).SendMessage("OnClick");
		execute.SendMessage("OnClickDeleteAccessToken");
		GameObject.Find("NomalPopup_01(Clone)").SendMessage("PushOK");
		Assert.True(GameHost.RunUntil(() => server.Log.Contains("POST UserService.setUserLanguage(session1001, en)")));
		Assert.Equal("NoItem", PlayerPrefs.GetString("AccessToken"));
	}

	// A drag of the SE lever: it goes under the finger, a quarter of its track right of its start (the screen's middle), and
	// that volume is saved.
	[Fact]
	public void Lever_saves_the_volume_under_the_finger()
	{
		GameHost.ToIsland(server);
		GameHost.Tap("OnClickConfig", "Config");
		EngineHost.SetTouch(TouchPhase.Moved, new Vector2(505, 320));
		EngineHost.RunFrame();
		GameObject.Find("SELever").SendMessage("OnDrag", Vector2.zero);
		EngineHost.ClearTouch();
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("SE_VOL_DATA", -1f));
	}
}
