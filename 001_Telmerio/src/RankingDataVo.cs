// Game request: battle-rate top ranking and the player's own record (HuntingService).
using System;
using System.Collections;
using System.Collections.Generic;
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
		var paramList = new List<object>();
		paramList.Add(UserSaveData.GetSessionId());
		paramList.Add(tabType);
		paramList.Add(kindType);
		ConnectionSupport conn = new ConnectionSupport("HuntingService.getTopRankingList", paramList,
			(data) => parseAMFCallbackObjects(data, this),
			(s, cs) => {
				if (s.Equals(ConnectionSupport.Failure))
				{
					TelmerioUtil.Instance.RetryWindowControl(cs, null);
					return;
				}
				if (s == ConnectionSupport.Success)
				{
					sucsessCallback();
				}
			});
		conn.Run();
	}
}
