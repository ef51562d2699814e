// News and serial code (Mechabonica): the code set on a campaign's wheels is sent as set; the server's refusal is shown.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class SerialCodeTests
{
	readonly StandInServer server;
	public SerialCodeTests(StandInServer server) { this.server = server; }

	// Mechabonica, its Serial tab, then the second campaign's plate: the code popup.
	static GameObject OpenCodePopup(StandInServer server)
	{
		GameHost.Start(server);
		UserDatas.Instance.sessionId = "session-1";
		EngineHost.LoadScene("Mechabonica");
		// the first page (a web view) opens once the news are marked read
		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<WebViewObject>().Any()));
		GameObject.Find("Execute").SendMessage("PushButton_SERIAL");
		Assert.True(GameHost.RunUntil(() => GameObject.Find("SingleSerialContent_2") != null));
		GameObject.Find("SingleSerialContent_2").SendMessage("OnClick");
		return Object.FindObjectsOfType<SerialCodePopupController>().Single().gameObject;
	}

	[Fact]
	public void Code_set_on_the_wheels_is_sent_for_the_campaign()
	{
		GameObject popup = OpenCodePopup(server);
		GameObject.Find("SerialViews0").SendMessage("OnUpButton");
		GameObject.Find("SerialViews2").SendMessage("OnDownButton");
		GameObject.Find("SerialViews9").SendMessage("OnUpButton");
		GameObject.Find("SerialViews9").SendMessage("OnUpButton");
		GameHost.Button(popup, "_submitButton").SendMessage("OnClick");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows(Localization.Get("INPUT_SEREALCODE_SUCCESS"))));
		Assert.Contains("POST MechabonicaService.inputSerialCode(session-1, 2, 1090000002)", server.Log);
	}

	[Fact]
	public void Refused_code_shows_the_reason_the_server_gave()
	{
		string data = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "telmerio_serial_refused")).FullName;
		foreach (string f in Directory.GetFiles(StandInServer.RepoData)) File.Copy(f, Path.Combine(data, Path.GetFileName(f)), true);
		File.WriteAllText(Path.Combine(data, "MechabonicaService.inputSerialCode.json"), "{\"result\":\"OK\",\"value\":{\"errcode\":3}}");
		using (StandInServer refusing = new StandInServer(data)) {
			GameObject popup = OpenCodePopup(refusing);
			GameHost.Button(popup, "_submitButton").SendMessage("OnClick");
			Assert.True(GameHost.RunUntil(() => GameHost.Shows(Localization.Get("INPUT_SEREALCODE_ERROR_3"))));
		}
	}
}
