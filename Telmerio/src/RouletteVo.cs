using System;
using Telmerio.Network.DataType;

public class RouletteVo : NetworkVoBase<RouletteVo>
{
	public RouletteInitialData _rouletteInitialData = new RouletteInitialData();
	public RouletteResult _rouletteResultData = new RouletteResult();
	public int errcode;

	// The id the last init was made with; the spin sends it again.
	private long _rouletteId;

	public void initRouletteForShop(Action sucsessCallback, long rouletteId)
	{
		_rouletteId = rouletteId;
		InitExecute("RouletteService.initRouletteForShop", sucsessCallback);
	}

	/// <summary>
	/// no is the number of the unit won in the result (telmerio_data.no).
	/// </summary>
	public void initRouletteForResult(Action sucsessCallback, long no)
	{
		_rouletteId = no;
		InitExecute("RouletteService.initRouletteForResult", sucsessCallback);
	}

	public void execRoulette(Action sucsessCallback)
	{
		ExecExecute("RouletteService.execRoulette", sucsessCallback, null);
	}

	/// <summary>
	/// errcode 5 (sale period over) calls timeLimitOverCallback instead of sucsessCallback.
	/// </summary>
	public void execRouletteForShop(Action sucsessCallback, Action timeLimitOverCallback)
	{
		ExecExecute("RouletteService.execRouletteForShop", sucsessCallback, timeLimitOverCallback);
	}

	private void InitExecute(string requestApiName, Action sucsessCallback)
	{
		_rouletteInitialData = new RouletteInitialData();
		VoRequest.Run(requestApiName, (data) => _rouletteInitialData.parseAMFCallbackObjects(data, _rouletteInitialData), sucsessCallback, _rouletteId);
	}

	private void ExecExecute(string requestApiName, Action sucsessCallback, Action timeLimitOverCallback)
	{
		errcode = 0;
		_rouletteResultData = new RouletteResult();
		VoRequest.Run(requestApiName, (data) => {
			parseAMFCallbackObjects(data, this);
			parseAMFCallbackObjects(data, _rouletteResultData);
		}, () => {
			if (errcode == 5 && timeLimitOverCallback != null)
			{
				timeLimitOverCallback();
			}
			else
			{
				sucsessCallback();
			}
		}, _rouletteId);
	}
}
