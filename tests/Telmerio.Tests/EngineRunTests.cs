// The HTTP download's retry and error-code rules (HTTPRequest).
using Telmerio.HttpConnection;
using Xunit;

/// <summary>
/// Checks HTTPRequest's retry counter and its error-code parsing through a subclass that only
/// presets errorMessage on a fixed asset URL.
/// </summary>
public class EngineRunTests
{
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
		// The third check fails because two retries follow the first try. ResetRetry grants them
		// again.
		Assert.False(req.RetryCheckAndUpdateRetryCount());
		req.ResetRetry();
		Assert.True(req.RetryCheckAndUpdateRetryCount());
	}

	[Theory]
	[InlineData("404 Not Found", 404)]
	[InlineData("Failed to connect to 127.0.0.1", -1)]
	[InlineData("", -1)]
	public void Download_error_code_is_read_from_the_status_line(string error, int code)
	{
		// A message without a leading status number, including an empty one, gives -1.
		Assert.Equal(code, new FailedRequest(error).ErrorCode);
	}
}
