/*
 * Requests one user's ranking record and guarded islands by user id, and parses the reply into
 * this object's fields. No field is reset before the request.
 */
using System;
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
		VoRequest.Run("HuntingService.getBattleLog", (data) => parseAMFCallbackObjects(data, this), sucsessCallback, userId);
	}
}
