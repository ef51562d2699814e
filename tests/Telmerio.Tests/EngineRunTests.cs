// Engine-run basics through the game's own code: the singleton rule and the HTTP download retry and error rules.
using Telmerio.HttpConnection;
using UnityEngine;
using Xunit;

public class EngineRunTests
{
	[Fact]
	public void Singleton_keeps_one_instance_across_scenes_and_drops_a_second_component()
	{
		GameHost.Start();
		AlertManager first = AlertManager.Instance;
		EngineHost.LoadScene("Config");
		EngineHost.RunFrame();
		Assert.Same(first, AlertManager.Instance);

		GameObject other = new GameObject("other");
		AlertManager second = other.AddComponent<AlertManager>();
		EngineHost.RunFrame();
		Assert.True(second == null);
		Assert.True(other != null);
		Assert.Same(first, AlertManager.Instance);
	}

	class FailedRequest : HTTPRequest
	{
		public FailedRequest(string error) : base("http://127.0.0.1/ANDROID/a.unity3d", null) { errorMessage = error; }
	}

	[Fact]
	public void Download_allows_two_retries_after_the_first_try()
	{
		HTTPRequest req = new FailedRequest(null);
		Assert.True(req.RetryCheckAndUpdateRetryCount());
		Assert.Equal(HTTPRequest.STATUS.WAYTING_RETRY, req.Status);
		Assert.True(req.RetryCheckAndUpdateRetryCount());
		Assert.False(req.RetryCheckAndUpdateRetryCount());
		req.ResetRetry();
		Assert.True(req.RetryCheckAndUpdateRetryCount());
	}

	[Theory]
	[InlineData("404 Not Found", 404)]
	[InlineData("503 Service Unavailable", 503)]
	[InlineData("Failed to connect to 127.0.0.1", -1)]
	[InlineData("", -1)]
	public void Download_error_code_is_read_from_the_status_line(string error, int code)
	{
		Assert.Equal(code, new FailedRequest(error).ErrorCode);
	}
}
