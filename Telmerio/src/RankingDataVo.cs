using System;
using Telmerio.Network.DataType;

public class RankingDataVo : NetworkVoBase<RankingDataVo>
{
	public rankingMyData my_data = new rankingMyData();
	public topRankingData[] top_rank = new topRankingData[0];

	/// <summary>
	/// tabType and kindType are the order numbers of the caller's tab and kind.
	/// </summary>
	public void getTopRankingList(Action sucsessCallback, int tabType, int kindType)
	{
		VoRequest.Run("HuntingService.getTopRankingList", (data) => parseAMFCallbackObjects(data, this), sucsessCallback, tabType, kindType);
	}
}
