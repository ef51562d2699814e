// The won-unit roulette after a mission (ResultTelmerio): the confirm quotes the result reply's cost and checks the gold against it.
using UnityEngine;
using Xunit;

public class ResultRouletteTests
{
	[Fact]
	public void Roulette_costing_more_than_the_gold_shows_the_shortage_popup()
	{
		string data = GameHost.Data(("ResultService.getResultData", s => s.Replace("\"require\":{\"gold\":100", "\"require\":{\"gold\":5000")));
		using (StandInServer server = new StandInServer(data)) {
			GameHost.ToIsland(server);
			bool done = false;
			TelmerioUtil.Instance._resultVo.GetResultDataExecute(() => done = true, UserSaveData.GetSessionId(), 10101, "", "", 1f, 60f, 1, "token1", "");
			Assert.True(GameHost.RunUntil(() => done));
			GameManager.Instance.GotoNextScene("ResultTelmerio");
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "ResultTelmerio" && server.Posts("UserService.getUserBasicInfo") > 1));
			EngineHost.RunFrames(10);

			executeResultTelmerio result = GameHost.Exec<executeResultTelmerio>();
			result.OnConfirmRoulettePopup();
			GameHost.Button(result._popup.gameObject, "_submitButton").SendMessage("OnClick");
			Assert.True(GameHost.RunUntil(() => result._popupShop.gameObject.activeSelf, 30));
			Assert.False(result._rouletteUI.gameObject.activeSelf);
		}
	}
}
