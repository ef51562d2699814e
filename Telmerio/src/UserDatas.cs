/*
 * Holds the signed-in user's data in one shared instance: server user info, island and mission
 * data, player records, the session id and counters. currentZoidsnium and currentGold read and
 * write through user_info on UserDatas.Instance, converting gold between int and string.
 * UpdateUserInformation refreshes user_info from the server when a session id exists. ResetData
 * and the list helpers clear and record per-mission results.
 */
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;


public class UserDatas : SingletonMonoBehaviour<UserDatas>
{

	/***************************DataClass******************************/
	public UserData user_info = new UserData();							//ユーザーデータ  (Module class)
	public IslandUserData islandUserData = new IslandUserData();		//アイランドで使うデータ
	public MissionUserData missionUserData = new MissionUserData();		//ミッションに使うパラメータ
	public MissionUserResultData missionUserResultData = new MissionUserResultData();		//ミッションのリザルトデータ
	public PlayerVo playerVo = new PlayerVo();
	public Dictionary<int,PlayerVo> supportPlayerVoList = new Dictionary<int,PlayerVo>();

	public string sessionId = string.Empty;
	public int missionShuffleCount = 0;   // ミッションシャッフル回数
	public int purchaseUniqueId = 0;   // 課金用ユニークID
	
	public CompetitioEventInfo lastCompetitioEventInfo = new CompetitioEventInfo();   // 前回のエントリー(ユーザーが選択したイベント)
    public bool GConnect = false;

	private string _userId;
	public string userId
	{
		set 
		{
			this._userId = value;
		}
		get
		{
			return this._userId;
		}
	}
	
	// 現在の進化ゲージ値
	public int currentZoidsnium
	{
		set 
		{
			// Goes through UserDatas.Instance rather than this object, so every access reaches the
			// singleton's user_info.
			UserDatas.Instance.user_info.energy = value;
		}
		get
		{
			return (int)UserDatas.Instance.user_info.energy;
		}
	}
	
	//現在のゴールド
	public int currentGold
	{
		set 
		{
			UserDatas.Instance.user_info.gold = value.ToString();
		}
		get
		{
			// int.Parse throws when gold is null or not integer text. The setter stores decimal
			// text, so 250 becomes "250".
			return int.Parse(UserDatas.Instance.user_info.gold);
		}
	}
	
	//支援オブジェクト
	public int support_result_num = 0;
	public int support_result_zoidsnium = 0;
	public string UserToken;

	public void UpdateUserInformation(System.Action _callback=null)
	{
		// With no session id the callback runs at once and no request is sent.
		if(string.IsNullOrEmpty(UserSaveData.GetSessionId()))
		{
			if(_callback != null)
				_callback();
			return;
		}
		ConnectionSupport.SimpleRequest("UserService.getUserBasicInfo",(DictionaryEntry d)=>{
			// user_info is filled from the reply before the callback runs, so the callback can
			// read the updated values.
			user_info.parseAMFCallbackObjects(d,this);
			if(_callback != null)
				_callback();
		},UserSaveData.GetSessionId());
	}

	/// <summary>
	/// Clears in-play values, the basic result fields, both id lists and the items, and replaces
	/// the nested result objects. playerColorNum and the computed scores such as clearScore are
	/// left as they are.
	/// </summary>
	public void ResetData()
	{
		missionUserData.playTime = 0.0f;
		missionUserData.score = 0;
		missionUserData.playerDamage = 0;
		missionUserData.playerSpGaugeNum = 0;

		missionUserResultData.killEnemyScore = 0;
		missionUserResultData.playerLifePoint = 0.0f;
		missionUserResultData.playingTime = 0.0f;
		missionUserResultData.clearTime = 0.0f;
		missionUserResultData.missionClear = false;

		ResetEnemyDestroyList();
		ResetTreasureList();
		missionUserResultData.getItems.Clear();

		missionUserResultData.telmerioParam = null;
		// Code still holding the previous nested objects keeps those old objects and must read
		// them from missionUserResultData again.
		missionUserResultData.telmerioParam = new MissionUserResultGetTelmerio();
		missionUserResultData.expParam = null;
		missionUserResultData.expParam = new MissionUserResultExp();
		missionUserResultData.ruleParam= null;
		missionUserResultData.ruleParam = new MissionUserResultRuleSituation();
	}

	public void ResetEnemyDestroyList()
	{
		int _cnt = missionUserResultData.destroyEnemyList.Count;
		// Removing the full range empties the list in place, so the list object itself is kept.
		missionUserResultData.destroyEnemyList.RemoveRange(0,_cnt);
	}
	
	public void AddDestroyEnemyId(int id)
	{
		missionUserResultData.destroyEnemyList.Add(id);
	}
	
	public int GetDestroyEnemyCount()
	{
		return missionUserResultData.destroyEnemyList.Count;
	}
	
	public int GetDestroyEnemyCount(int id)
	{
		// Counts entries equal to id. Duplicates are kept, so destroying the same enemy id twice
		// counts 2.
		List<int> predList = missionUserResultData.destroyEnemyList.FindAll((int _id)=>{
			return _id == id;
		});
		return predList.Count;
	}

	public void ResetTreasureList()
	{
		int _cnt = missionUserResultData.treasureList.Count;
		missionUserResultData.treasureList.RemoveRange(0,_cnt);
	}

	public void AddTreasureList(int id)
	{
		missionUserResultData.treasureList.Add(id);
	}

	public int GetTreasureCount()
	{
		return missionUserResultData.treasureList.Count;
	}

	public int GetTreasureCount(int id)
	{
		// Same counting as for enemies: each added entry with this id counts once.
		List<int> predList = missionUserResultData.treasureList.FindAll((int _id)=>{
			return _id == id;
		});
		return predList.Count;
	}
}
