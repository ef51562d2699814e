// Game request: running ranking events (competitions) and an event's ranking (EventService).
using System;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

public class CompetitionDataVo : NetworkVoBase<CompetitionDataVo>
{
	public competitionInfo _competitionInfo = new competitionInfo();
	public CompetitionRankingInfo[] ranking = new CompetitionRankingInfo[0];

	public void GetCompetitionInfo(Action sucsessCallback)
	{
		_competitionInfo = new competitionInfo();
		CommonConnectionExecute("EventService.getCompetitionInfo", null, (data) => parseAMFCallbackObjects(data, _competitionInfo), sucsessCallback);
	}

	public void GetCompetitionRanking(int eventId, Action sucsessCallback)
	{
		ranking = new CompetitionRankingInfo[0];
		CommonConnectionExecute("EventService.getCompetitionRanking", eventId, (data) => parseAMFCallbackObjects(data, this), sucsessCallback);
	}

	public CompetitionRankingInfo[] GetRanking()
	{
		return ranking;
	}

	private void CommonConnectionExecute(string requestApiName, object param, Action<DictionaryEntry> valueControlCallback, Action sucsessCallback)
	{
		var paramList = new List<object>();
		paramList.Add(UserSaveData.GetSessionId());
		if (param != null) paramList.Add(param);
		ConnectionSupport conn = new ConnectionSupport(requestApiName, paramList, valueControlCallback,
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
