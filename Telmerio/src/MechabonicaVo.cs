/*
 * Wraps three server calls about news and event notices for a user. Each method sends the user id
 * through a ConnectionSupport helper to a named MechabonicaService endpoint. On failure it opens a
 * retry window through TelmerioUtil, and on success it invokes the caller's callback. Only the
 * existence check supplies a response parser, and that parser writes into this object, so info is
 * updated from that call.
 */
using Telmerio.Network.DataType;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MechabonicaVo : NetworkVoBase<MechabonicaVo>
{
	public Info info = new Info();		//最新のお知らせの有無、お知らせ・イベントのタブごとの未読情報を管理します

	public MechabonicaVo ()
	{
	}

	// 最新のお知らせの有無取得
	public void ExistsNewInformationExecute(Action sucsessCallback, string userId)
	{
		List<object> inputDataList = new List<object>();
		inputDataList.Add(userId);

		Action<System.Collections.DictionaryEntry> childParser = null;
		// Each response entry is passed to parseAMFCallbackObjects with this instance as the
		// target.
		childParser = (System.Collections.DictionaryEntry data)=>{
			parseAMFCallbackObjects(data, this);
		};

		Action<string, ConnectionSupport> callback = null;
		callback = (string s, ConnectionSupport cs)=>{
			// Statuses other than Failure and Success are ignored, so sucsessCallback is not
			// called for them.
			if(s.Equals(ConnectionSupport.Failure))
			{
				SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl(cs, null);
			}
			else if(s == ConnectionSupport.Success)
			{
				sucsessCallback();
			}
		};

		ConnectionSupport endPointHelper = new ConnectionSupport("MechabonicaService.existsNewInformation", inputDataList, childParser, callback, 3);
		endPointHelper.Run();
	}

	// お知らせ既読処理
	public void AlreadyReadInformationExecute(Action sucsessCallback, string userId)
	{
		List<object> inputDataList = new List<object>();
		inputDataList.Add(userId);

		Action<string, ConnectionSupport> callback = null;
		callback = (string s, ConnectionSupport cs)=>{
			if(s.Equals(ConnectionSupport.Failure))
			{
				SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl(cs, null);
			}
			else if(s == ConnectionSupport.Success)
			{
				sucsessCallback();
			}
		};

		// No parser is given here, unlike the existence check.
		ConnectionSupport endPointHelper = new ConnectionSupport("MechabonicaService.alreadyReadInformation", inputDataList, null, callback, 3);
		endPointHelper.Run();
	}

	// イベント既読処理
	public void AlreadyReadEventInformationExecute(Action sucsessCallback, string userId)
	{
		List<object> inputDataList = new List<object>();
		inputDataList.Add(userId);

		Action<string, ConnectionSupport> callback = null;
		callback = (string s, ConnectionSupport cs)=>{
			if(s.Equals(ConnectionSupport.Failure))
			{
				SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl(cs, null);
			}
			else if(s == ConnectionSupport.Success)
			{
				sucsessCallback();
			}
		};

		ConnectionSupport endPointHelper = new ConnectionSupport("MechabonicaService.alreadyReadEventInformation", inputDataList, null, callback, 3);
		endPointHelper.Run();
	}
}
