// Game request: hunting target, revenge target and support shuffle (HuntingService), kept in a MissionDetailVo.
using System;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

namespace Telmerio.HuntingVo
{
	public class HuntingDataVo
	{
		public MissionDetailVo _missionDetailVo = new MissionDetailVo();
		public long _reserveRevengeLogId;

		private ExecuteHunting _parent;

		public void setParent(ExecuteHunting parent)
		{
			_parent = parent;
		}

		public void getLeaderPlayer(Action finishCallBack)
		{
			_missionDetailVo.GetLeaderPlayerExecute(() => { SetBattlePlayers(); finishCallBack(); }, UserSaveData.GetSessionId());
		}

		public void sendRequest(Action finishCallBack)
		{
			CommonConnectionExecute("HuntingService.getHuntingTarget", null, finishCallBack);
		}

		public void sendRevengeRequest(Action finishCallBack)
		{
			CommonConnectionExecute("HuntingService.getRevengeTarget", _reserveRevengeLogId, finishCallBack);
		}

		public void targetShuffle(Action finishCallBack)
		{
			CommonConnectionExecute("HuntingService.shuffleHuntingTarget", null, finishCallBack);
		}

		/// <summary>
		/// supportNo is 1 or 2; the first player of the reply replaces that slot only.
		/// </summary>
		public void shuffleSupportPlayer(int supportNo, Action finishCallBack)
		{
			var paramList = new List<object>();
			paramList.Add(UserSaveData.GetSessionId());
			paramList.Add(supportNo);
			ConnectionSupport conn = new ConnectionSupport("HuntingService.shuffleSupportPlayer", paramList,
				(data) => {
					ShufflePlayerInfo info = new ShufflePlayerInfo();
					_missionDetailVo.parseAMFCallbackObjects(data, info);
					playerInfo[] list = _missionDetailVo.support_player_infolist;
					if (info.support_player_infolist.Length > 0 && supportNo - 1 < list.Length)
					{
						list[supportNo - 1] = info.support_player_infolist[0];
					}
				},
				(status, cs) => FinishCallBack(status, cs, finishCallBack));
			conn.Run();
		}

		// The reply is written into _missionDetailVo (target_info, user_info, mission_info, support players, errcode).
		private void CommonConnectionExecute(string requestApiName, object param, Action finishCallBack)
		{
			var paramList = new List<object>();
			paramList.Add(UserSaveData.GetSessionId());
			if (param != null) paramList.Add(param);
			_missionDetailVo.errcode = 0;
			if (_missionDetailVo.target_info == null) _missionDetailVo.target_info = new targetInfo();
			ConnectionSupport conn = new ConnectionSupport(requestApiName, paramList,
				(data) => _missionDetailVo.parseAMFCallbackObjects(data, _missionDetailVo),
				(status, cs) => FinishCallBack(status, cs, finishCallBack));
			conn.Run();
		}

		private void FinishCallBack(string status, ConnectionSupport cs, Action finishCallBack)
		{
			if (status.Equals(ConnectionSupport.Failure))
			{
				TelmerioUtil.Instance.RetryWindowControl(cs, null);
				return;
			}
			if (status == ConnectionSupport.Success)
			{
				SetBattlePlayers();
				if (finishCallBack != null) finishCallBack();
			}
		}

		// The hunting battle reads the leader and supports from UserDatas, as a mission started from MissionDetail does.
		private void SetBattlePlayers()
		{
			UserDatas.Instance.playerVo.parseplayerInfo(_missionDetailVo.user_player_info);
			var supports = new Dictionary<int, PlayerVo>();
			int i = 1;
			foreach (playerInfo info in _missionDetailVo.support_player_infolist)
			{
				if (info == null || info.model_name == null) continue;
				PlayerVo vo = new PlayerVo();
				vo.parseplayerInfo(info);
				supports.Add(i++, vo);
			}
			UserDatas.Instance.supportPlayerVoList = supports;
		}
	}
}
