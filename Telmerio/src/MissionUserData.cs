/*
 * Plain data holders for a mission. MissionUserData carries values gathered during play.
 * MissionUserResultData gathers the result, with nested objects for a gained unit, for level and
 * experience, and for island rule figures. The nested result classes set every field to zero or an
 * empty string in their constructors, so a freshly built result has no null strings. The lists and
 * the item dictionary are created with the result object and start empty.
 */
using System.Collections.Generic;

/// <summary>
/// ミッションに使うパラメータ
/// </summary>
public class MissionUserData
{
	public float playTime;
	public int score;
	public int playerDamage;
	public int playerSpGaugeNum;
	public int playerColorNum;
}

/// <summary>
/// ミッションのリザルトデータ
/// </summary>
public class MissionUserResultData
{
	/// <summary>
	/// Filled as the mission runs; the fields below the next comment are the ones changed while the
	/// result is worked out.
	/// </summary>
	public int killEnemyScore;
	public float playerLifePoint;
	public float playingTime;
	public float clearTime;
	public bool missionClear;
	
	//リザルトの能動的に変更されるパラメータ
	public int clearLifeScore;
	public int clearTimeScore;
	public int clearScore;
	public int missionScore;
	public bool perfect;
	public int bossRestLife;

	/// <summary>
	/// Each list keeps ids in the order they are added and keeps duplicates, so counting one id
	/// means counting its entries.
	/// </summary>
	public List<int> destroyEnemyList = new List<int>();
	public List<int> treasureList = new List<int>();
	//取得したミッションアイテム
	public Dictionary<int, int> getItems = new Dictionary<int, int>();
	//ミッションで手に入れたゾイド情報
	public MissionUserResultGetTelmerio telmerioParam = new MissionUserResultGetTelmerio();
	//レベル、経験値の情報
	public MissionUserResultExp expParam = new MissionUserResultExp();
	//領域
	public MissionUserResultRuleSituation ruleParam = new MissionUserResultRuleSituation();


	/// <summary>
	/// Nothing to set here: every field gets its default or its initializer.
	/// </summary>
	public MissionUserResultData()
	{

	}
}

/// <summary>
/// ミッションのリザルトで手に入れたゾイド
/// </summary>
public class MissionUserResultGetTelmerio
{
	public int id;
	public string modelName;
	public string name;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MissionUserResultGetTelmerio()
	{
		id = 0;
		modelName = string.Empty;
		name = string.Empty;
	}
}

/// <summary>
/// ミッションのリザルトでレベル経験値の情報
/// </summary>
public class MissionUserResultExp
{
	/// <summary>
	/// Paired before and after values for level and experience. nextLevelCap and levelMax sit
	/// alongside them, and no rule linking them is enforced here.
	/// </summary>
	public int beforeLevel;
	public int afterLevel;
	public int beforeExp;
	public int afterExp;
	public int nextLevelCap;
	public int levelMax;
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MissionUserResultExp()
	{
		beforeLevel = 0;
		afterLevel = 0;
		beforeExp = 0;
		afterExp = 0;
		nextLevelCap = 0;
		levelMax = 0;
	}
}

/// <summary>
/// ミッションのリザルトで領域の情報
/// </summary>
public class MissionUserResultRuleSituation
{
	public string islandName;			//島の名前
	/// <summary>
	/// Each figure is stored as a before and after pair, with a maximum kept for energy production
	/// and for accumulation.
	/// </summary>
	public int beforeRuleSituation;		//領域加工
	public int afterRuleSituation;		//領域加工
	public int beforeEnergyProduction;	//エネルギー生成
	public int afterEnergyProduction;	//エネルギー生成
	public int maxEnergyProduction;		//エネルギー生成最大
	public int beforeAccumulationEnergy;//エネルギー蓄積
	public int afterAccumulationEnergy;	//エネルギー蓄積
	public int maxAccumulationEnergy;	//エネルギー蓄積最大
	public int hunterRank;				//ハンター段位

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MissionUserResultRuleSituation()
	{
		islandName = string.Empty;
		beforeRuleSituation = 0;
		afterRuleSituation = 0;
		beforeEnergyProduction = 0;
		afterEnergyProduction = 0;
		maxEnergyProduction = 0;
		beforeAccumulationEnergy = 0;
		afterAccumulationEnergy = 0;
		maxAccumulationEnergy = 0;
		hunterRank = 0;
	}
}
