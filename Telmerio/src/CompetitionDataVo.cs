/*
 * Fetches competition info and a competition's ranking from the server. Each request resets its
 * target field to a new empty value before it runs. The info reply is parsed into a separate
 * competitionInfo object, while the ranking reply is parsed into this object, which fills its
 * ranking array.
 */
using System;
using Telmerio.Network.DataType;

public class CompetitionDataVo : NetworkVoBase<CompetitionDataVo>
{
	public competitionInfo _competitionInfo = new competitionInfo();
	public CompetitionRankingInfo[] ranking = new CompetitionRankingInfo[0];

	public void GetCompetitionInfo(Action sucsessCallback)
	{
		_competitionInfo = new competitionInfo();
		VoRequest.Run("EventService.getCompetitionInfo", (data) => parseAMFCallbackObjects(data, _competitionInfo), sucsessCallback);
	}

	public void GetCompetitionRanking(int eventId, Action sucsessCallback)
	{
		ranking = new CompetitionRankingInfo[0];
		VoRequest.Run("EventService.getCompetitionRanking", (data) => parseAMFCallbackObjects(data, this), sucsessCallback, eventId);
	}

	public CompetitionRankingInfo[] GetRanking()
	{
		return ranking;
	}
}
