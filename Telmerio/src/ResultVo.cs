/*
 * Holds the data returned by the result service. Its object fields start as fresh instances.
 * GetResultDataExecute first refreshes the lab item list, then builds an item summary string and a
 * positional parameter list and sends them through CommonConnectionExecute. When the response
 * arrives, parseAMFCallbackObjects fills this object's fields and only then is the success
 * callback run. CommonConnectionExecute logs each request with one chosen parameter masked, then
 * hands it to ConnectionSupport.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

[System.Serializable]
public class ResultVo : NetworkVoBase<ResultVo> {
	
	//初期化する
	public scoreList score_list = new scoreList ();
	//初期化する
	public materialList[] material_list = { 
		new materialList ()
	};
	public int reward_energy;
	//初期化する
	public telmerioData telmerio_data = new telmerioData ();
	//初期化する
	public expInfo exp_info = new expInfo ();
	//初期化する
	public ruleSituation rule_situation = new ruleSituation ();
	//初期化する
	public roulette roulette = new roulette ();
    //初期化する
    public retryInfo retry_info = new retryInfo();
	public int last_rate;
	public int new_rate;

	public int historyId;

	//初期化する
	public HuntingRewardItemData reward_datas = new HuntingRewardItemData();

	/// <summary>
	/// The log entry is the API name followed by "[index : value]" for each non-null parameter.
	/// Null entries are skipped, but they still take up an index, so indices match list positions.
	/// </summary>
	void CommonConnectionExecute (string requestApiName, List<object> paramList, System.Action<System.Collections.DictionaryEntry> valueControlCallback, System.Action<string, ConnectionSupport> finishCallback, object hiddenLogValue = null)
	{
		string logOutputKey = requestApiName;
		int count = 0;
		foreach (object item in paramList){
			if (item != null){
				// The match uses reference identity, so only the very object passed as
				// hiddenLogValue is masked as "***".
				string logValue = (hiddenLogValue != null && object.ReferenceEquals (item, hiddenLogValue)) ? "***" : item.ToString ();
				logOutputKey = logOutputKey + string.Format ("\n[{0} : {1}]", count, logValue);
			}
			count++;
		}

		CmnSystem.DebugLog (CmnSystem.LOG_LEVEL_INFO, logOutputKey);
		// finishCallback may be null, since GetResultDataExecute passes none.
		ConnectionSupport connection_ = new ConnectionSupport (requestApiName, paramList, valueControlCallback, finishCallback, MaintenanceSystem.ConnectionErrorDialogType.ACTION_RETURN);
		connection_.Run ();
	}

    //リザルトのデータのコネクション
    public void GetResultDataExecute(System.Action sucsessCallback, string userId, long missionId, string enemy_list_info, string boss_list_info, float life_per, float clear_time, int clear_status, string token, string support_list_info, int rest_life = -1)
    {
		// The request is built only after the lab item list has been fetched with the current
		// session id, so all of it runs inside this callback.
		SingletonMonoBehaviour<LabVo>.Instance.GetItemListExecute (delegate() {

			string item_info = string.Empty;
			// Items with a positive treasure count are joined as "id_count" pairs separated by
			// ";", for example ids 3 (2) and 8 (5) give "3_2;8_5". With no such items the string
			// stays empty.
			foreach (LabUserItem item in SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get().Values) {
				int count = SingletonMonoBehaviour<UserDatas>.Instance.GetTreasureCount ((int)item.id);
				if (count <= 0) {
					continue;
				}

				if (string.IsNullOrEmpty (item_info) == false) {
					item_info += ";";
				}

				item_info += string.Format ("{0}_{1}", item.id, count);
			}

			List<object> parameters = new List<object> ();
			parameters.Add (userId);
			parameters.Add (missionId);
			parameters.Add (enemy_list_info);
			parameters.Add (boss_list_info);
			parameters.Add (life_per);
			parameters.Add (clear_time);
			parameters.Add (clear_status);
			parameters.Add (token);
			// A null support list is sent as an empty string.
			if (string.IsNullOrEmpty (support_list_info)) {
				support_list_info = string.Empty;
			}
			parameters.Add (support_list_info);
            parameters.Add(SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.killEnemyScore);
			// The response is parsed into this object before the success callback runs. The
			// callback is invoked without a null check.
			System.Action<System.Collections.DictionaryEntry> callback = delegate(System.Collections.DictionaryEntry data) {
				parseAMFCallbackObjects (data, this);
				sucsessCallback ();
			};
            // The full parameter order sent is: userId, missionId, enemy list, boss list,
            // life_per, clear_time, clear_status, token, support list, kill-enemy score,
            // item_info, perfect, rest_life.
            parameters.Add(item_info);
			parameters.Add(SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.perfect);
			parameters.Add(rest_life);
            // The token is given as the masked value, so it never appears in the log.
            CommonConnectionExecute("ResultService.getResultData", parameters, callback, null, token);

		}, UserSaveData.GetSessionId());
	}

	public void testExecuteMissionDetail (System.Action sucsessCallback)
	{
		MissionDetailVo temp_ = new MissionDetailVo ();
		// Requests mission detail for the fixed mission id 101 and passes the callback straight
		// through.
		temp_.GetMissionDetailExecute (sucsessCallback, UserSaveData.GetSessionId (), 101);
	}
}
