// The start as the Player runs it: the Title scene logs in, downloads the listed files and lands on the Island; a refused
// login waits in the retry popup.
using System.IO;
using UnityEngine;
using Xunit;

[Collection("server")]
public class StartTests
{
	readonly StandInServer server;
	public StartTests(StandInServer server) { this.server = server; }

	[Fact]
	public void Title_logs_in_downloads_and_reaches_the_island()
	{
		GameHost.Start(server);
		EngineHost.LoadScene("Title");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Island", 3000), "stopped in " + Application.loadedLevelName);
		Assert.NotEqual("", UserDatas.Instance.sessionId);
		Assert.True(server.Posts("UserService.login") > 0);
	}

	// A refused login (result NG, no ids) shows the retry popup; its Retry logs in again, and the server's OK goes on to the Island.
	[Fact]
	public void Refused_login_shows_the_retry_popup_whose_Retry_logs_in_again()
	{
		string data = GameHost.Data(("UserService.login", s => "{\"result\":\"NG\",\"value\":{\"errcode\":1}}"));
		using (StandInServer refusing = new StandInServer(data)) {
			GameHost.Start(refusing);
			EngineHost.LoadScene("Title");
			GameObject popup = null;
			Assert.True(GameHost.RunUntil(() => (popup = GameHost.Field<PopupViewController>(TelmerioUtil.Instance, "ConnectionRetryWindow").gameObject).activeSelf));
			GameHost.Edit(data, "UserService.login", s => File.ReadAllText(Path.Combine(StandInServer.RepoData, "UserService.login.json")));
			GameHost.Button(popup, "RetryButton").SendMessage("OnClick");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "Island", 3000), "stopped in " + Application.loadedLevelName);
			Assert.Equal("session1001", UserDatas.Instance.sessionId);
		}
	}
}
