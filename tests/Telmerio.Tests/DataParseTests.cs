// Reply parsing (NetworkVoBase) into the island map data the way IslandService.getIslandList's caller does it.
using System.Collections;
using AMF;
using Telmerio.Network.DataType;
using Xunit;

public class DataParseTests
{
	static AMFObject Obj(params object[] kv)
	{
		AMFObject o = new AMFObject();
		for (int i = 0; i < kv.Length; i += 2) o[kv[i]] = kv[i + 1];
		return o;
	}

	[Fact]
	public void Island_list_reply_fills_nested_objects_and_arrays()
	{
		AMFObject value = Obj(
			"user_info", Obj("user_name", "Pilot", "level", 7.0, "gold", "1200", "energy", 55.5, "max_energy", null),
			"island_list", new object[] {
				Obj("id", 1001.0, "island_name", "Island 1", "release_status", 1.0, "accumulation_energy", 20.0, "max_accumulation_energy", 100.0),
				Obj("id", 1002.0, "island_name", "Island 2", "mission_info", Obj("clear_count", 2.0, "count", 5.0)) },
			"hunting_info", Obj("current_rate", 1500.0, "log", new object[0]),
			"unknown_key", 3.0);
		IslandMapDataVo vo = new IslandMapDataVo();
		vo.user_info.max_energy = 1000;
		vo.parseAMFCallbackObjects(new DictionaryEntry("value", value));

		Assert.Equal("Pilot", vo.user_info.user_name);
		Assert.Equal(7, vo.user_info.level);
		Assert.Equal(1200, vo.user_info.gold);
		Assert.Equal(55.5f, vo.user_info.energy);
		Assert.Equal(1000, vo.user_info.max_energy);
		Assert.Equal(2, vo.island_list.Length);
		Assert.Equal(1001, vo.island_list[0].id);
		Assert.Equal(1, vo.island_list[0].release_status);
		Assert.Equal(0.2f, vo.island_list[0].accumulation_energy / vo.island_list[0].max_accumulation_energy);
		Assert.Equal("Island 2", vo.island_list[1].island_name);
		Assert.Equal(5, vo.island_list[1].mission_info.count);
		Assert.Equal(1500, vo.hunting_info.current_rate);
		Assert.Empty(vo.hunting_info.log);
	}

	[Fact]
	public void A_reply_entry_that_is_not_an_object_leaves_the_data_unchanged()
	{
		IslandMapDataVo vo = new IslandMapDataVo();
		vo.user_info.level = 3;
		vo.parseAMFCallbackObjects(new DictionaryEntry("value", "NG"));
		Assert.Equal(3, vo.user_info.level);
	}
}
