/*
 * Holds the achievement list, summary info and last reward receipt returned by the server, and
 * issues two remote calls that fill them. Each call builds a positional parameter list, logs the
 * parameter types and starts a ConnectionSupport. It passes a callback that parses each returned
 * entry into this same object. The finish callback opens the retry window on failure and runs the
 * caller's callback on success; any other status does nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class AchievementVo : NetworkVoBase<AchievementVo>
{
	/// <summary>
	/// Starts as a one-element array holding a default record, so code reading it before a response
	/// sees one entry rather than null.
	/// </summary>
	public Telmerio.Network.DataType.achievement[] achievement = new Telmerio.Network.DataType.achievement[]{ new Telmerio.Network.DataType.achievement()};
	public Telmerio.Network.DataType.achieveInfo achieve_info = new Telmerio.Network.DataType.achieveInfo();
	public Telmerio.Network.DataType.receive receive = new Telmerio.Network.DataType.receive();
	/// <summary>
	/// 共通APIを実行する処理 exec common API</summary>
	/// <param name="requestApiName">リクエストＡＰＩ名  request API name</param>
	/// <param name="paramList">パラメータリスト 	paramater list</param>
	/// <param name="valueControlCallback">パラメータ読み込みのコールバック param reading callback</param>
	/// <param name="finishCallback">共通APIが成功したときに実行するコールバック 	callback when API succeeds</param>
	private void CommonConnectionExecute (string requestApiName, List<object> paramList, Action<DictionaryEntry> valueControlCallback, Action<string, ConnectionSupport> finishCallback)
	{
		/* デバッグログ Debug.Log */
		string paramlog = requestApiName; 
		// The index advances for every entry, including nulls, so logged indices match parameter
		// positions even though null entries are not logged. For example, [userId] logs "\n[0 :
		// String]".
		int index = 0;
		foreach (object item in paramList) {
			if (item != null) {
				paramlog += string.Format ("\n[{0} : {1}]", index, item.GetType ().Name);
			}
			index++;
		}
		CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, paramlog);

		// Run starts the request, and results come back only through the two callbacks.
		ConnectionSupport _cs = new ConnectionSupport (requestApiName, paramList, valueControlCallback, finishCallback);
		_cs.Run ();
	}

	public void GetUserAchievementExecute (Action sucsessCallback, string userId)
	{
		List	<System.Object>  paramList = new List<System.Object>();
		paramList.Add (userId);

		// Parsing targets this instance, so the achievement, achieve_info and receive fields here
		// are what callers read after success.
		Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data) {
			base.parseAMFCallbackObjects (data, this);
		};

		Action<string, ConnectionSupport> finishCallback = delegate(string status, ConnectionSupport cs) {
			if (status.Equals (ConnectionSupport.Failure)) {
				// On failure the connection goes to the retry window, and sucsessCallback is not
				// called.
				SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl (cs, null);
				return;
			}

			if (status == ConnectionSupport.Success) {

				sucsessCallback ();

				return;
			}
		};

		this.CommonConnectionExecute ("AchivementService.getUserAchievement", paramList, valueControlCallback, finishCallback);
	}

	public void ReceiveAchievementRewardExecute (Action sucsessCallback, string userId, long achievementId)
	{
		List	<System.Object>  paramList = new List<System.Object>();
		paramList.Add (userId);
		// The order userId then achievementId forms the remote call's positional arguments.
		paramList.Add (achievementId);

		Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data) {
			base.parseAMFCallbackObjects (data, this);
		};

		Action<string, ConnectionSupport> finishCallback = delegate(string status, ConnectionSupport cs) {
			if (status.Equals (ConnectionSupport.Failure)) {
				SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl (cs, null);
				return;
			}

			if (status == ConnectionSupport.Success) {

				sucsessCallback ();

				return;
			}
		};

		this.CommonConnectionExecute ("AchivementService.receiveAchievementReward", paramList, valueControlCallback, finishCallback);
	}
}
