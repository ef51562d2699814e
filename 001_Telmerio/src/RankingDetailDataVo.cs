// Game request: another player's battle record and guarded islands (HuntingService).
using System;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

public class RankingDetailDataVo : NetworkVoBase<RankingDetailDataVo>
{
	public string name;
	public int rank;
	public int rate;
	public int record_high_rate;
	public int atk_win;
	public int atk_lose;
	public string atk_win_rate;
	public int def_win;
	public int def_lose;
	public string def_win_rate;
	public shieldIslandData[] island_info = new shieldIslandData[0];

	public void getBattleLog(string userId, Action sucsessCallback)
	{
		var paramList = new List<object>();
		paramList.Add(UserSaveData.GetSessionId());
		paramList.Add(userId);
		ConnectionSupport conn = new ConnectionSupport("HuntingService.getBattleLog", paramList,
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
