// Config: the language chosen is sent to the server, the SE lever's volume saved, the link's access token deleted.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class ConfigTests
{
	readonly StandInServer server;
	public ConfigTests(StandInServer server) { this.server = server; }

	[Fact]
	public void Language_is_sent_volume_saved_and_token_deleted()
	{
		GameHost.ToIsland(server, () => PlayerPrefs.SetString("AccessToken", "token13012260"));
		GameHost.Tap("OnClickConfig", "Config");
		GameObject execute = GameObject.Find("Execute");
		execute.SendMessage("OnClickLanguageSelect");
		EngineHost.Find("LanguageLabel(Clone)", 1).SendMessage("OnClick");
		// a drag of the SE lever: the touch's world point (the UI camera's own, at depth 0) is the track's start
		GameObject lever = GameObject.Find("SELever");
		lever.SendMessage("OnDrag", Vector2.zero);
		lever.SendMessage("OnDragEnd");
		execute.SendMessage("OnClickDeleteAccessToken");
		GameObject.Find("NomalPopup_01(Clone)").SendMessage("PushOK");
		Assert.True(GameHost.RunUntil(() => server.Log.Contains("POST UserService.setUserLanguage(session1001, en)")));
		Assert.Equal(0f, PlayerPrefs.GetFloat("SE_VOL_DATA", -1f));
		Assert.Equal("NoItem", PlayerPrefs.GetString("AccessToken"));
	}
}
