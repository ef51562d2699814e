/*
 * Requests the attack and defence hunting histories. Each reply is parsed into this object,
 * filling the matching array. The arrays start empty and are not reset between requests.
 */
using System;
using Telmerio.Network.DataType;

namespace Telmerio.HuntingVo
{
	public class HuntingLogDataVo : NetworkVoBase<HuntingLogDataVo>
	{
		public HuntingHistory[] user_attack_history = new HuntingHistory[0];
		public HuntingHistory[] user_defence_history = new HuntingHistory[0];

		public void getAttackLogList(Action sucsessCallback)
		{
			VoRequest.Run("HuntingService.getAttackLogList", (data) => parseAMFCallbackObjects(data, this), sucsessCallback);
		}

		public void getDefenceLogList(Action sucsessCallback)
		{
			VoRequest.Run("HuntingService.getDefenceLogList", (data) => parseAMFCallbackObjects(data, this), sucsessCallback);
		}
	}
}
