// The phone as gamepad for a cloud mission (GCController): the cloud's ToRoulette message reaches the won-unit screen.
using UnityEngine;
using Xunit;

public class ControllerTests
{
	[Fact]
	public void ToRoulette_message_brings_the_unit_name_and_model_to_ResultTelmerio()
	{
		using (StandInServer server = new StandInServer()) {
			GameHost.ToIsland(server);
			// as MissionDetail and startMission set up a cloud mission: the leader unit and the island's field
			MissionDetailVo leader = new MissionDetailVo();
			bool done = false;
			leader.GetLeaderPlayerExecute(() => done = true, UserSaveData.GetSessionId());
			Assert.True(GameHost.RunUntil(() => done));
			UserDatas.Instance.playerVo.parseplayerInfo(leader.user_player_info);
			ResourceLoader.Instance.AdditionLoadResourceFromPlayerVo(UserDatas.Instance.playerVo, true);
			Assert.True(GameHost.RunUntil(() => ResourceLoader.Instance.isAllLoadComplete));
			UserDatas.Instance.islandUserData.IslandBgType = 1;
			Application.LoadLevel("GCController");
			EngineHost.RunFrames(5);
			string sid = ";" + UserDatas.Instance.sessionId;
			GameHost.Exec<ExecuteController>().CallBackFromAndroid("MissionStart" + sid);
			EngineHost.RunFrames(5);
			// as ExecuteReturnTelmerio sends it: id, model, name (with its ';'), no, player_id, type, user, userId, four costs, next scene
			GameHost.Exec<ExecuteController>().CallBackFromAndroid("ToRoulette;103;model_000001;New Unit;Model;1;4;1;Pilot;1001;1000;500;100;50;Island" + sid);
			Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "ResultTelmerio", 600));
			Assert.True(GameHost.RunUntil(() => GameHost.Exec<executeResultTelmerio>()._TelmerioName.text != ""));
			Assert.Equal("New Unit", GameHost.Exec<executeResultTelmerio>()._TelmerioName.text);
			Assert.Equal("Model", GameHost.Exec<executeResultTelmerio>()._TelmerioModel.text);
			Assert.Equal(100, TelmerioUtil.Instance._resultVo.roulette.cost.require.gold);
			Assert.Equal("Island", TelmerioUtil.Instance._resultHookNextScene);
		}
	}
}
