// Game request: hunting attack and defence history (HuntingService).
using System;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

namespace Telmerio.HuntingVo
{
	public class HuntingLogDataVo : NetworkVoBase<HuntingLogDataVo>
	{
		public HuntingHistory[] user_attack_history = new HuntingHistory[0];
		public HuntingHistory[] user_defence_history = new HuntingHistory[0];

		public void getAttackLogList(Action sucsessCallback)
		{
			CommonConnectionExecute("HuntingService.getAttackLogList", sucsessCallback);
		}

		public void getDefenceLogList(Action sucsessCallback)
		{
			CommonConnectionExecute("HuntingService.getDefenceLogList", sucsessCallback);
		}

		private void CommonConnectionExecute(string requestApiName, Action sucsessCallback)
		{
			var paramList = new List<object>();
			paramList.Add(UserSaveData.GetSessionId());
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
}
