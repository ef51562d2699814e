// Reply parsing (NetworkVoBase), as IslandService.getIslandList's caller parses: a reply entry that is not an object changes nothing; a list of strings fills a string array.
using System.Collections;
using Telmerio.Network.DataType;
using Xunit;

public class DataParseTests
{
	[Fact]
	public void A_reply_entry_that_is_not_an_object_leaves_the_data_unchanged()
	{
		IslandMapDataVo vo = new IslandMapDataVo();
		vo.user_info.level = 3;
		vo.parseAMFCallbackObjects(new DictionaryEntry("value", "NG"));
		Assert.Equal(3, vo.user_info.level);
	}

	class NamesVo : NetworkVoBase<NamesVo> { public string[] names = new string[0]; }

	[Fact]
	public void A_reply_list_of_strings_fills_a_string_array()
	{
		NamesVo vo = new NamesVo();
		vo.parseAMFCallbackObjects(new DictionaryEntry("value", new AMF.AMFObject { { "names", new object[] { "a", "b" } } }));
		Assert.Equal(new[] { "a", "b" }, vo.names);
	}
}
