/*
 * Fetches the campaign list and submits a serial code for a campaign. InputSerialData sets errcode
 * to 0 before sending, so an earlier result is not carried into the new request.
 */
using System;
using Telmerio.Network.DataType;

public class SerialDataVo : NetworkVoBase<SerialDataVo>
{
	public Campain[] campains = new Campain[0];
	public int errcode;

	public void GetCampainDatas(Action sucsessCallback)
	{
		campains = new Campain[0];
		VoRequest.Run("MechabonicaService.getCampainList", (data) => parseAMFCallbackObjects(data, this), sucsessCallback);
	}

	/// <summary>
	/// The callback gets errcode: 0 accepted, 1-4 the reasons the popups name.
	/// </summary>
	public void InputSerialData(Campain campain, string serialCode, Action<int> finishCallback)
	{
		errcode = 0;
		// The lambda reads errcode when it runs, after the reply has been parsed into this object.
		VoRequest.Run("MechabonicaService.inputSerialCode", (data) => parseAMFCallbackObjects(data, this), () => finishCallback(errcode), campain.campainId, serialCode);
	}
}
