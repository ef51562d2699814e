// Game request: serial code campaigns and code entry (MechabonicaService).
using System;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

public class SerialDataVo : NetworkVoBase<SerialDataVo>
{
	public Campain[] campains = new Campain[0];
	public int errcode;

	public void GetCampainDatas(Action sucsessCallback)
	{
		campains = new Campain[0];
		CommonConnectionExecute("MechabonicaService.getCampainList", new List<object>(), sucsessCallback);
	}

	/// <summary>
	/// The callback gets errcode: 0 accepted, 1-4 the reasons the popups name.
	/// </summary>
	public void InputSerialData(Campain campain, string serialCode, Action<int> finishCallback)
	{
		errcode = 0;
		var paramList = new List<object>();
		paramList.Add(campain.campainId);
		paramList.Add(serialCode);
		CommonConnectionExecute("MechabonicaService.inputSerialCode", paramList, () => finishCallback(errcode));
	}

	private void CommonConnectionExecute(string requestApiName, List<object> param, Action sucsessCallback)
	{
		var paramList = new List<object>();
		paramList.Add(UserSaveData.GetSessionId());
		paramList.AddRange(param);
		ConnectionSupport conn = new ConnectionSupport(requestApiName, paramList,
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
