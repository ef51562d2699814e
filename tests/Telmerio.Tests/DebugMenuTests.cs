// The debug start menu: the user id typed there is the account the Title logs in with.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class DebugMenuTests
{
	readonly StandInServer server;
	public DebugMenuTests(StandInServer server) { this.server = server; }

	[Fact]
	public void Goto_title_logs_in_with_the_typed_user_id()
	{
		float timeOut = Ucss.UCSSconfig.requestDefaultTimeOut;
		GameHost.Start(server);
		EngineHost.LoadScene("DebugRoot");
		EngineHost.RunFrame();
		EngineHost.TypeText(0, "4242");
		EngineHost.PressButton("GOTO Title");
		bool loggedIn = GameHost.RunUntil(() => server.Log.Any(l => l.StartsWith("POST UserService.login(4242, ")));
		// the menu shortens the remoting time-out for the rest of the run; the tests after this one keep the usual one
		Ucss.UCSSconfig.requestDefaultTimeOut = timeOut;
		Assert.True(loggedIn);
	}
}
