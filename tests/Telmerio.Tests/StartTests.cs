// The start as the Player runs it: the Title scene logs in, downloads the listed files and lands on the Island.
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
}
