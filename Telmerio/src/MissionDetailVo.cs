/*
 * Holds mission detail data filled from server responses and runs the mission and player service
 * calls that fill it. Each Execute method packs its arguments into a parameter list in call order,
 * builds a ConnectionSupport for a named service, and runs it. Responses are parsed by
 * parseAMFCallbackObjects into this object, or into a separate object whose result then lands in
 * one field. The caller's success callback fires either right after parsing or from a finish
 * callback on Success, where Failure instead opens the retry window through TelmerioUtil.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

public class MissionDetailVo : NetworkVoBase<MissionDetailVo>
{
    // ==============================================================
    //   ミッション詳細_リアルAPI通信処理実行
    // ==============================================================
    public int errcode;
    public long currentMissionInfoListId;
    public playerInfo user_player_info = new playerInfo();
    public Telmerio.Network.DataType.IslandInfo island_info = new Telmerio.Network.DataType.IslandInfo();
    public MissionVo mission_info = new MissionVo();
    public MissionVo shuffle_mission_row = new MissionVo();
    public UserData user_info = new UserData();
    /// <summary>
    /// Starts with one default entry rather than empty; several Execute methods reset it to that
    /// same shape before a request.
    /// </summary>
    public playerInfo[] support_player_infolist = new playerInfo[1] { new playerInfo() };
    public HuntingInfo hunting_info = new HuntingInfo();
    public MissionList[] mission_list = new MissionList[] { new MissionList() };
    public targetInfo target_info;

    /// <summary>
    /// Filled only by GetSupportPlayerShuffleExecute, kept apart from support_player_infolist so
    /// the two lists can differ.
    /// </summary>
    public playerInfo[] support_player_infolist_Shuffle = new playerInfo[1] { new playerInfo() };

    /// <summary>
    /// Logs the service name followed by one line per non-null parameter, then runs the request.
    /// The index still advances past nulls, so it matches the position in paramList; for ["u1",
    /// null, 5] the log is the name, then [0 : u1], then [2 : 5].
    /// </summary>
    private void CommonConnectionExecute(string requestApiName, List<object> paramList, Action<DictionaryEntry> valueControlCallback,
                                        Action<string, ConnectionSupport> finishCallback)
    {
        string log = requestApiName;
        int idx = 0;
        foreach (var param in paramList)
        {
            if (param != null)
            {
                log += string.Format("\n[{0} : {1}]", idx, param.ToString());
            }
            idx++;
        }
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, log);

        var connection = new ConnectionSupport(requestApiName, paramList, valueControlCallback, finishCallback);
        connection.Run();
    }


    //初期化
    public void InitMissionDetailExecute(Action sucsessCallback, string userId)
    {

        List<object> paramList = new List<object>();
        paramList.Add(userId);

        // No value callback is passed, so this response is not parsed into the object; success
        // comes only from this finish callback, and a failure hands the connection to the retry
        // window.
        Action<string, ConnectionSupport> finishCallback = (string s, ConnectionSupport cs) =>
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl(cs, null);
            }
            else if (s == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };


        //MissionService.initMissionDetail
        ConnectionSupport connection = new ConnectionSupport("MissionService.initMissionDetail", paramList, null, finishCallback);
        // Runs the connection directly, so this request is not logged through
        // CommonConnectionExecute.
        connection.Run();

    }


    public void GetMissionListExecute(Action sucsessCallback, string userId, long islandId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(islandId);

        // Parses into this object and then reports success; with a null finish callback, this
        // method opens no retry window itself.
        Action<DictionaryEntry> valueControlCallback_ParseAMFCallbackObjects = (DictionaryEntry data) =>
        {
            parseAMFCallbackObjects(data, this);
            sucsessCallback();
        };

        //MissionService.getMissionList
        ConnectionSupport connection = new ConnectionSupport("MissionService.getMissionList", paramList, valueControlCallback_ParseAMFCallbackObjects, null);
        connection.Run();

    }


   public void GetMissionDetailExecute2(Action sucsessCallback, string userId, long missionId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(missionId);

        // Same flow as GetMissionListExecute, keyed by mission id instead of island id, and also
        // not logged.
        Action<DictionaryEntry> valueControlCallback_ParseAMFCallbackObjects = (DictionaryEntry data) =>
        {
            parseAMFCallbackObjects(data, this);
            sucsessCallback();
        };

        //MissionService.getMissionDetail
        ConnectionSupport connection = new ConnectionSupport("MissionService.getMissionDetail", paramList, valueControlCallback_ParseAMFCallbackObjects, null);
        connection.Run();
    }

    public void GetMissionDetailExecute(Action sucsessCallback, string userId, long ilandId)
    {
        // Both player fields are replaced with fresh defaults before the request, so nothing from
        // an earlier response serves as the starting object for parsing.
        user_player_info = new playerInfo();
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(ilandId);

        support_player_infolist = new playerInfo[] { new playerInfo() };


        Action<DictionaryEntry> valueControlCallback_ParseAMFCallbackObjects = (DictionaryEntry data) =>
                parseAMFCallbackObjects(data, this);
        // Success is reported here rather than in the value callback, so a failed request ends at
        // the retry window without calling sucsessCallback.
        Action<string, ConnectionSupport> finishCallback = (string s, ConnectionSupport cs) => {
            if (s.Equals(ConnectionSupport.Failure))
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl(cs, null);
            }
            else if (s == ConnectionSupport.Success) {
                sucsessCallback();
            }

        };

        //PlayerService.getMissionDetail
        CommonConnectionExecute("PlayerService.getMissionDetail", paramList, valueControlCallback_ParseAMFCallbackObjects, finishCallback);

    }

    public void GetMissionRetryExecute(Action sucsessCallback, string userId, string token)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(token);

        support_player_infolist = new playerInfo[] { new playerInfo() };

        Action<DictionaryEntry> valueControlCallback_ParseAMFCallbackObjects = (DictionaryEntry data) =>
        {
            parseAMFCallbackObjects(data, this);
            sucsessCallback();
        };


        //MissionService.getMissionRetry
        CommonConnectionExecute("MissionService.getMissionRetry", paramList, valueControlCallback_ParseAMFCallbackObjects, null);
    }

    public void GetMissionShuffleExecute(Action sucsessCallback, string userId, long missionId, long shuffleCount)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(missionId);
        paramList.Add(shuffleCount);

        support_player_infolist = new playerInfo[] { new playerInfo() };


        Action<DictionaryEntry> valueControlCallback_ParseAMFCallbackObjects = (DictionaryEntry data) =>
        {
            parseAMFCallbackObjects(data, this);
            // The shuffled row becomes the current mission, so readers of mission_info see the
            // shuffled one.
            mission_info = shuffle_mission_row;
            sucsessCallback();
        };


        //PlayerService.getMissionShuffle
        CommonConnectionExecute("PlayerService.getMissionShuffle", paramList, valueControlCallback_ParseAMFCallbackObjects, null);
    }

    public void GetSupportPlayerShuffleExecute(Action sucsessCallback, string userId, string ShuffleTargetUserId, long missionId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(ShuffleTargetUserId);
        paramList.Add(missionId);

        Action<DictionaryEntry> valueControlCallback_ParseAMFCallbackObjects = (DictionaryEntry data) =>
        {
            // Parsed into a separate ShufflePlayerInfo, so only support_player_infolist_Shuffle
            // changes and the other fields of this object stay as they were.
            ShufflePlayerInfo info = new ShufflePlayerInfo();
            parseAMFCallbackObjects(data, info);
            support_player_infolist_Shuffle = info.support_player_infolist;
            sucsessCallback();
        };


        //PlayerService.getSupportPlayerShuffle
        CommonConnectionExecute("PlayerService.getSupportPlayerShuffle", paramList, valueControlCallback_ParseAMFCallbackObjects, null);
    }

    public void GetLeaderPlayerExecute(Action sucsessCallback,  string userId)
    {
        user_player_info = new playerInfo();
        List<object> paramList = new List<object>();
        paramList.Add(userId);

        Action<DictionaryEntry> valueControlCallback_ParseAMFCallbackObjects = (DictionaryEntry data) =>
        {
            // The response is parsed straight into user_player_info, not into this object, so its
            // fields map onto a playerInfo.
            parseAMFCallbackObjects(data, user_player_info);
            sucsessCallback();
        };

        CommonConnectionExecute("PlayerService.getLeaderPlayerEx", paramList, valueControlCallback_ParseAMFCallbackObjects, null);
    }




}
