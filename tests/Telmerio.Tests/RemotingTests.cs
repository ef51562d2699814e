// Remoting against the stand-in server: a call without a session sends nothing; failures reach the game's failure handling.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class RemotingTests
{
	readonly StandInServer server;
	public RemotingTests(StandInServer server) { this.server = server; }

	[Fact]
	public void Without_a_session_user_information_answers_at_once_and_sends_nothing()
	{
		GameHost.Start(server);
		int before = server.Posts("UserService.getUserBasicInfo");
		bool done = false;
		UserDatas.Instance.UpdateUserInformation(() => done = true);
		Assert.True(done);
		EngineHost.RunFrames(5);
		Assert.Equal(before, server.Posts("UserService.getUserBasicInfo"));
	}

	// The short form, as the island's energy collection builds it: three tries, then the finish callback gets Failure.
	[Fact]
	public void Short_form_request_tries_three_times_then_reports_failure()
	{
		using (StandInServer empty = new StandInServer(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "telmerio_empty_data")).FullName)) {
			GameHost.Start(empty);
			ConnectionSupport request = new ConnectionSupport("PlayerService.getIslandEnergy", new List<object>());
			request.AddRequestValues("session-1");
			request.AddRequestValues(1001);
			bool parsed = false;
			List<string> results = new List<string>();
			request.AddValueControlCallback(d => parsed = true);
			request.AddFinishCallBack((s, cs) => results.Add(s));
			request.Run();
			Assert.True(GameHost.RunUntil(() => results.Count > 0));
			EngineHost.RunFrames(5);

			Assert.Equal(new[] { ConnectionSupport.Failure }, results);
			Assert.False(parsed);
			Assert.Equal(ConnectionSupport.CONNECTION_STATUS.ERROR, request.ConnectionStatus);
			Assert.Equal(3, empty.Posts("PlayerService.getIslandEnergy"));
			Assert.False(ConnectionSupportParent.Instance.Busy);
		}
	}

	// A request without a finish callback waits, after its three tries, in the game's retry window.
	[Fact]
	public void Failed_request_without_finish_callback_opens_the_retry_window()
	{
		using (StandInServer empty = new StandInServer(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "telmerio_empty_data")).FullName)) {
			GameHost.Start(empty);
			UserDatas.Instance.sessionId = "session-1";
			bool done = false;
			UserDatas.Instance.UpdateUserInformation(() => done = true);
			Assert.True(GameHost.RunUntil(() => UnityEngine.Object.FindObjectsOfType<PopupViewController>()
				.Any(p => p.name.StartsWith("NetworkErrorPopup") && p.gameObject.activeInHierarchy)));
			EngineHost.RunFrames(5);
			Assert.False(done);
			Assert.Equal(3, empty.Posts("UserService.getUserBasicInfo"));
			Assert.True(ConnectionSupportParent.Instance.Busy);
		}
	}
}
