// The SDK wrapper (Platform) over the stand-in native library: pairing code, and messages reaching the game's receiver queue.
using System.Runtime.InteropServices;
using GCSDKUnity;
using Xunit;

public class SdkTests
{
	[DllImport("gcsdkcwrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
	static extern int clik_deliver_message(string m);

	[Fact]
	public void Pairing_code_has_eight_digits_and_a_life_time()
	{
		int life;
		string code;
		Assert.NotEqual(0, Platform.GetInputOnlyPairingCode(out life, out code));
		Assert.Matches("^[0-9]{8}$", code);
		Assert.True(life > 0);
	}

	[Fact]
	public void Delivered_messages_reach_the_receiver_queue_keep_alive_first()
	{
		GameHost.Start();
		// as DisplayPairingCode.Start: subscribe, then the first pairing code call attaches the library
		Platform.SetCallbacks(GCConnectorReceiver.MessageReceived, null, null);
		int life;
		string code;
		Platform.GetInputOnlyPairingCode(out life, out code);

		Assert.Equal(1, clik_deliver_message("StartMission;3;sid"));
		Assert.Equal(1, clik_deliver_message("GC Echo Request;7"));
		Assert.True(GCConnectorReceiver.IsMessageReceived());
		Assert.Equal("GC Echo Request;7", GCConnectorReceiver.GetMessage());
		Assert.Equal("StartMission;3;sid", GCConnectorReceiver.GetMessage());
		Assert.False(GCConnectorReceiver.IsMessageReceived());
	}
}
