// Guardian setup as the Player drives it: an island's slot is tapped, a unit chosen in the Hangar and appointed there; a new player's setup locked to one slot.
using System.Linq;
using Telmerio.HuntingVo;
using UnityEngine;
using Xunit;

[Collection("server")]
public class GuardianTests
{
	readonly StandInServer server;
	public GuardianTests(StandInServer server) { this.server = server; }

	// The slot's tap opens the Hangar; the arrow moves to a unit (turn: +1 or -1) and the appoint button is pressed.
	void Appoint(string islandItem, string island, int turn, long unit)
	{
		GameHost.ToIsland(server);
		GameHost.Tap("OnClickHunting", "ShieldTelmerioSetting");
		Assert.True(GameHost.RunUntil(() => GameObject.Find(islandItem) != null));
		GameObject.Find(islandItem).SendMessage("OnSelect1st");
		Assert.True(GameHost.RunUntil(() => GameHost.Shows("Guards of " + island) && GameHost.SceneIn()));
		GameObject.Find("Execute").SendMessage(turn > 0 ? "setNextIndex" : "setPrevIndex");
		Assert.True(GameHost.RunUntil(() => HangerVo.Instance.selectUserPlayerId == unit));
		GameObject.Find("ShieldIslandButtonViewController").SendMessage("OnAppoint");
		Assert.True(GameHost.RunUntil(() => Application.loadedLevelName == "ShieldTelmerioSetting"));
	}

	[Fact]
	public void A_unit_appointed_for_an_empty_slot_is_placed_on_that_island()
	{
		Appoint("ShieldSettingScrillViewItem1", "Island 2", -1, 103);
		Assert.Contains("POST HuntingService.placeGuardian(" + UserDatas.Instance.sessionId + ", 1002, 103)", server.Log);
	}

	// A slot that holds a guardian: the server removes it first and places the new one in the removal's callback.
	[Fact]
	public void A_unit_appointed_for_a_held_slot_replaces_its_guardian()
	{
		Appoint("ShieldSettingScrillViewItem0", "Island 1", 1, 102);
		Assert.Contains("POST HuntingService.removeGuardian(" + UserDatas.Instance.sessionId + ", 101)", server.Log);
		Assert.Contains("POST HuntingService.placeGuardian(" + UserDatas.Instance.sessionId + ", 1001, 102)", server.Log);
	}

	// A new player's first setup: the tutorial lock leaves only the first island's first slot usable.
	[Fact]
	public void A_new_players_setup_leaves_only_the_first_islands_first_slot_usable()
	{
		GameHost.ToIsland(server);
		GameHost.Tap("OnClickHunting", "ShieldTelmerioSetting");
		Assert.True(GameHost.RunUntil(() => GameObject.Find("ShieldSettingScrillViewItem1") != null));
		UIButton slot = GameObject.Find("ShieldSettingScrillViewItem0/ShieldTelmerio_01/Button").GetComponent<UIButton>();
		Assert.Equal(new[] { slot }, GameHost.Exec<ExecuteShieldTelmerioSetting>().GetComponentsInChildren<UIButton>(true).Where(b => b.isEnabled));
	}

	// The removal's reply drops the island its guardian held from the cache of shielded islands.
	[Fact]
	public void A_removed_guardians_island_leaves_the_shield_cache()
	{
		GameHost.ToIsland(server);
		bool done = false;
		ShieldIslandDataVo.Instance.callGetHuntingPrepare(UserDatas.Instance.sessionId, 0, () => done = true);
		Assert.True(GameHost.RunUntil(() => done));
		Assert.NotNull(ShieldIslandDataVo.Instance.CheckIslandShieldTelmerio(1001));
		done = false;
		ShieldIslandDataVo.Instance.callRemoveGuardian(UserDatas.Instance.sessionId, 101, () => done = true);
		Assert.True(GameHost.RunUntil(() => done));
		Assert.Null(ShieldIslandDataVo.Instance.CheckIslandShieldTelmerio(1001));
	}
}
