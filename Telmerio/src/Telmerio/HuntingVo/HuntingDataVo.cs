using System;
using System.Collections.Generic;
using Telmerio.Network.DataType;

namespace Telmerio.HuntingVo
{
	public class HuntingDataVo
	{
		public MissionDetailVo _missionDetailVo = new MissionDetailVo();
		public long _reserveRevengeLogId;

		// ExecuteHunting hands itself over; nothing here reads it back.
		public void setParent(ExecuteHunting parent)
		{
		}

		public void getLeaderPlayer(Action finishCallBack)
		{
			_missionDetailVo.GetLeaderPlayerExecute(() => { SetBattlePlayers(); finishCallBack(); }, UserSaveData.GetSessionId());
		}

		public void sendRequest(Action finishCallBack)
		{
			CommonConnectionExecute("HuntingService.getHuntingTarget", finishCallBack);
		}

		public void sendRevengeRequest(Action finishCallBack)
		{
			CommonConnectionExecute("HuntingService.getRevengeTarget", finishCallBack, _reserveRevengeLogId);
		}

		public void targetShuffle(Action finishCallBack)
		{
			CommonConnectionExecute("HuntingService.shuffleHuntingTarget", finishCallBack);
		}

		/// <summary>
		/// supportNo is 1 or 2; the first player of the reply replaces that slot only.
		/// </summary>
		public void shuffleSupportPlayer(int supportNo, Action finishCallBack)
		{
			VoRequest.Run("HuntingService.shuffleSupportPlayer", (data) => {
				ShufflePlayerInfo info = new ShufflePlayerInfo();
				_missionDetailVo.parseAMFCallbackObjects(data, info);
				playerInfo[] list = _missionDetailVo.support_player_infolist;
				if (info.support_player_infolist.Length > 0 && supportNo - 1 < list.Length)
				{
					list[supportNo - 1] = info.support_player_infolist[0];
				}
			}, () => Finish(finishCallBack), supportNo);
		}

		// The reply is written into _missionDetailVo (target_info, user_info, mission_info, support players, errcode).
		private void CommonConnectionExecute(string requestApiName, Action finishCallBack, params object[] param)
		{
			_missionDetailVo.errcode = 0;
			if (_missionDetailVo.target_info == null) _missionDetailVo.target_info = new targetInfo();
			VoRequest.Run(requestApiName, (data) => _missionDetailVo.parseAMFCallbackObjects(data, _missionDetailVo), () => Finish(finishCallBack), param);
		}

		private void Finish(Action finishCallBack)
		{
			SetBattlePlayers();
			if (finishCallBack != null) finishCallBack();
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
