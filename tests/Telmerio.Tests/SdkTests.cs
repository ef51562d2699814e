// The SDK example's call: Platform asks the native library (its stand-in) for a pairing code.
using GCSDKUnity;
using Xunit;

public class SdkTests
{
	[Fact]
	public void Pairing_code_has_eight_digits_and_a_life_time()
	{
		int life;
		string code;
		Assert.NotEqual(0, Platform.GetInputOnlyPairingCode(out life, out code));
		Assert.Matches("^[0-9]{8}$", code);
		Assert.True(life > 0);
	}
}
