/*
 * Run builds a ConnectionSupport call whose first parameter is always the session id, followed by
 * param in order. On Failure it opens the retry window through TelmerioUtil instead of calling
 * back. sucsessCallback runs only on Success.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class VoRequest
{
	public static void Run(string requestApiName, Action<DictionaryEntry> valueControlCallback, Action sucsessCallback, params object[] param)
	{
		var paramList = new List<object>();
		paramList.Add(UserSaveData.GetSessionId());
		paramList.AddRange(param);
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
