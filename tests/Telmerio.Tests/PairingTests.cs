// Linking the phone from the Island's cloud button: a good pairing code reaches the portal and the link plugin, a bad one no request.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class PairingTests
{
	readonly StandInServer server;
	public PairingTests(StandInServer server) { this.server = server; }

	// The Island's cloud button (its tutorial seen before), then the code typed in the popup's two fields and sent.
	static void EnterCode(StandInServer server, string first, string second)
	{
		GameHost.ToIsland(server, () => PlayerPrefs.SetInt(TutorialTools.TUTORIAL_KEY_GCCONNECT_SUCCESS, 1));
		Program.PointPortal(server.Root.TrimEnd('/'));
		GameObject.Find("Execute").SendMessage("OnClickCloudButton");
		GameObject popup = UnityEngine.Object.FindObjectsOfType<TorraViaPairingCodePopupViewController>().Single().gameObject;
		GameObject.Find("_pairingCodeA").GetComponent<UILabel>().text = first;
		GameObject.Find("_pairingCodeB").GetComponent<UILabel>().text = second;
		GameHost.Button(popup, "_submitButton").SendMessage("OnClick");
	}

	[Fact]
	public void Good_code_reaches_the_portal_and_starts_the_link_plugin()
	{
		bool linked = false;
		string printed = GameHost.Printed(() => {
			EnterCode(server, "1301", "2260");
			linked = GameHost.RunUntil(() => GCConnector.Instance.isEnableGCConnect);
		});
		Assert.True(linked);
		Assert.Contains("GET /launchportal/virtualGamepad/CheckPairingCode.php?pairingCode=13012260", server.Log);
		Assert.Contains("GET /launchportal/virtualGamepad/VirtualGamepadConnect.php?accessToken=token13012260", server.Log);
		Assert.Contains("[Android] startClient(127.0.0.1, 8900, security13012260)", printed);
	}

	[Fact]
	public void Code_with_a_bad_checksum_is_refused_without_a_request()
	{
		int portal = server.Log.Count(l => l.Contains("/launchportal/"));
		EnterCode(server, "1301", "2261");
		Assert.True(GameHost.Shows(Localization.Get("TORRAVIA_PAIRINGCODE_AUTH_ERRTEXT")));
		GameHost.RunUntil(() => false, 20);
		Assert.Equal(portal, server.Log.Count(l => l.Contains("/launchportal/")));
	}
}
