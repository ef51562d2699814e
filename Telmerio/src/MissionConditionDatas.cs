/*
 * Holds the master data for the mission being played, in one singleton, and loads it through
 * server calls. Each StartConnectionServer_ method sends one request through
 * CommonConnectionExecute. When the reply arrives, it clears its own collection and refills it
 * from the reply hashtable. ParseRows creates one object per row with the shared parser, and an
 * optional row callback adds nested weapons. getUseEnemyIDs reads the map lines and boss pops, so
 * those two must be loaded before the enemy ids are built for the enemy master request. ResetData
 * empties everything between missions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Telmerio.Network.DataType;

public class MissionConditionDatas : SingletonMonoBehaviour<MissionConditionDatas>
{
	// Only used for its parser: rows are written into the master data objects.
	private static readonly NetworkVoBase<MissionConditionDatas> Parser = new NetworkVoBase<MissionConditionDatas>();

	public MissionVo PlayingMissionVo;
	/// <summary>
	/// True when the clear conditions hold both stage and boss conditions: the stage leads to a boss stage.
	/// </summary>
	public bool MoveBossStage;
	/// <summary>
	/// ResetData sets this back to true, its starting value.
	/// </summary>
	public bool TimeOverIsGameOver = true;
	public List<MissionClearConditionMasterData> MissionClearConditions = new List<MissionClearConditionMasterData>();
	public List<BossMasterData> BossMasterDatas = new List<BossMasterData>();
	public List<MissionMapMasterData> MissionMapLines = new List<MissionMapMasterData>();
	/// <summary>
	/// Keyed by enemy ID. A repeated ID in the reply keeps the last row.
	/// </summary>
	public Dictionary<int, EnemyMasterData> EnemyMasterDatas = new Dictionary<int, EnemyMasterData>();
	public List<BossEnemyPopMasterData> BossEnemyPopDatas = new List<BossEnemyPopMasterData>();

	public void ResetData()
	{
		PlayingMissionVo = null;
		MoveBossStage = false;
		TimeOverIsGameOver = true;
		MissionClearConditions.Clear();
		BossMasterDatas.Clear();
		MissionMapLines.Clear();
		EnemyMasterDatas.Clear();
		BossEnemyPopDatas.Clear();
	}

	/// <summary>
	/// Enemy master ids on the map lines and in the boss-stage pops, each once (0 or less is an empty lane).
	/// </summary>
	public List<int> getUseEnemyIDs()
	{
		// Ids keep their order of first appearance. Map lines [3, 0, 3] plus a pop of 5 give [3,
		// 5].
		List<int> ids = new List<int>();
		foreach (MissionMapMasterData line in MissionMapLines)
		{
			foreach (int id in line.LineDatas)
			{
				if (id > 0 && !ids.Contains(id)) ids.Add(id);
			}
		}
		foreach (BossEnemyPopMasterData pop in BossEnemyPopDatas)
		{
			if (pop.PopEnemyID > 0 && !ids.Contains(pop.PopEnemyID)) ids.Add(pop.PopEnemyID);
		}
		return ids;
	}

	public static void StartConnectionServer_MissionClearConditionMaster(string sessionId, int missionId, Action<string, ConnectionSupport> finishCallBack)
	{
		CommonConnectionExecute("MissionService.getMissionClearConditionMaster", finishCallBack, (value) => {
			List<MissionClearConditionMasterData> list = Instance.MissionClearConditions;
			list.Clear();
			list.AddRange(ParseRows<MissionClearConditionMasterData>(value["mission_clear_condition"], null));
			// BossDefeat values {0, 1} give true. Only 1s, or only 0s, give false, as does an
			// empty reply.
			Instance.MoveBossStage = list.Any(d => d.BossDefeat == 1) && list.Any(d => d.BossDefeat == 0);
		}, sessionId, missionId);
	}

	public static void StartConnectionServer_BossMaster(int missionId, string sessionId, Action<string, ConnectionSupport> finishCallBack)
	{
		CommonConnectionExecute("MissionService.getBossMaster", finishCallBack, (value) => {
			Instance.BossMasterDatas.Clear();
			Instance.BossMasterDatas.AddRange(ParseRows<BossMasterData>(value["boss_master"], (boss, row) => {
				// A boss row with no weapons array keeps only whatever weapons the parser set.
				// Each entry has to be a Hashtable, or the cast throws.
				object[] weapons = row["weapons"] as object[];
				if (weapons == null) return;
				foreach (object w in weapons) boss.Weapons.Add(ParseWeapon((Hashtable)w));
			}));
		}, sessionId, missionId);
	}

	public static void StartConnectionServer_MissionMapMaster(string sessionId, int missionMapId, Action<string, ConnectionSupport> finishCallBack)
	{
		CommonConnectionExecute("MissionService.getMissionMapMaster", finishCallBack, (value) => {
			Instance.MissionMapLines.Clear();
			object[] rows = value["mission_map"] as object[];
			if (rows == null) return;
			// A line is [number, height, slopedir, leftRock, rightRock, lane enemy ids...], as in the map files.
			foreach (object row in rows)
			{
				// Each cell is converted to int. The row [1, 0, 0, 0, 0, 7, 0, 9] gives lane ids
				// [7, 0, 9]. A row shorter than five cells throws.
				int[] n = Array.ConvertAll((object[])row, v => Convert.ToInt32(v));
				Instance.MissionMapLines.Add(new MissionMapMasterData(n[0], n[1], n[2], n[3], n[4], n.Skip(5).ToArray()));
			}
		}, sessionId, missionMapId);
	}

	/// <summary>
	/// enemyIds is "id;id;..." (getUseEnemyIDs).
	/// </summary>
	public static void StartConnectionServer_EnemyMaster(string enemyIds, Action<string, ConnectionSupport> finishCallBack)
	{
		CommonConnectionExecute("MissionService.getEnemyMaster", finishCallBack, (value) => {
			Instance.EnemyMasterDatas.Clear();
			foreach (EnemyMasterData enemy in ParseRows<EnemyMasterData>(value["enemy_master"], (e, row) => {
				// The weapon is set only when the row's weapon is a Hashtable. Otherwise
				// WeaponData keeps its constructed value.
				if (row["weapon"] is Hashtable) e.WeaponData = ParseWeapon((Hashtable)row["weapon"]);
			}))
			{
				Instance.EnemyMasterDatas[enemy.ID] = enemy;
			}
		}, UserSaveData.GetSessionId(), enemyIds);
	}

	public static void StartConnectionServer_BossEnemyPopMaster(int bossPopId, Action<string, ConnectionSupport> finishCallBack)
	{
		CommonConnectionExecute("MissionService.getBossEnemyPopMaster", finishCallBack, (value) => {
			Instance.BossEnemyPopDatas.Clear();
			Instance.BossEnemyPopDatas.AddRange(ParseRows<BossEnemyPopMasterData>(value["boss_enemy_pop"], null));
		}, UserSaveData.GetSessionId(), bossPopId);
	}

	// The caller's callback is the finish callback (Success / Failure); the reply value is read before it.
	private static void CommonConnectionExecute(string requestApiName, Action<string, ConnectionSupport> finishCallBack, Action<Hashtable> valueCallBack, params object[] param)
	{
		ConnectionSupport conn = new ConnectionSupport(requestApiName, new List<object>(param), (data) => valueCallBack((Hashtable)data.Value), finishCallBack);
		conn.Run();
	}

	private static List<T> ParseRows<T>(object rows, Action<T, Hashtable> rowCallBack) where T : new()
	{
		List<T> list = new List<T>();
		// A missing or non-array value gives an empty list. The caller has already cleared its
		// collection, so that collection ends up empty.
		if (!(rows is object[])) return list;
		foreach (object row in (object[])rows)
		{
			T data = new T();
			Parser.parseAMFCallbackObjects(row, data);
			// The row callback runs after the parser has filled the object, so it can read and
			// extend those values.
			if (rowCallBack != null) rowCallBack(data, (Hashtable)row);
			list.Add(data);
		}
		return list;
	}

	// A weapon row names the WeaponVo fields; ShootingVector is [x, y, z].
	private static WeaponVo ParseWeapon(Hashtable w)
	{
		// A missing vector becomes (0, 0, 0).
		object[] v = (w["ShootingVector"] as object[]) ?? new object[] { 0, 0, 0 };
		// Missing numbers become 0 through ToInt and ToFloat. Missing strings stay null, and a
		// non-string value makes the cast throw.
		return new WeaponVo(ToInt(w["Type"]), (string)w["Name"], ToInt(w["Range"]), ToInt(w["Power"]), ToInt(w["Interval"]),
			ToFloat(w["AngelLimit"]), ToFloat(w["AttackAngle"]), ToFloat(w["BulletSpeed"]), (string)w["AnimationTrigger"],
			ToInt(w["MaxBullet"]), ToInt(w["ForcedRemovalPower"]), ToInt(w["HitFrame"]), ToFloat(w["VerticalAngleLimit"]),
			new Vector3(ToFloat(v[0]), ToFloat(v[1]), ToFloat(v[2])), ToInt(w["MountPositionIndex"]), (string)w["WeaponResource"],
			ToInt(w["BulletType"]), (string)w["BulletResource"]);
	}

	private static int ToInt(object o)
	{
		// Convert.ToInt32 rounds fractional values instead of truncating them, so 2.6 becomes 3.
		return o == null ? 0 : Convert.ToInt32(o);
	}

	private static float ToFloat(object o)
	{
		return o == null ? 0f : Convert.ToSingle(o);
	}
}
