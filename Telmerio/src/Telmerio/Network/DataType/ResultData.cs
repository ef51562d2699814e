/*
 * Data holders for a mission result: score breakdown, materials, level and stat changes, island
 * control before and after, roulette costs, retry state, hunting rewards and ranking rewards, plus
 * the reward-type enum. Nested objects and arrays start non-null, so callers can walk a fresh
 * instance.
 */
namespace Telmerio.Network.DataType
{
	public class scoreList
	{
		public int total_score;
		public float life_score;
		public float clear_time_score;
		public float defeate_score;
		public int score_rank;
		public int is_high_score;
	}

	public class materialList
	{
		public int item_id;
		public string item_name;
		public int count;
	}

	public class expInfo
	{
		public int before_level;
		public int after_level;
		public int before_exp;
		public int after_exp;
		public float before_life;
		public float after_life;
		public float before_atk;
		public float after_atk;
		public float before_def;
		public float after_def;
		public float before_agility;
		public float after_agility;
		public float before_top_speed;
		public float after_top_speed;
		public float before_max_sp;
		public float after_max_sp;
		public levelCapExp[] level_cap_exp = new levelCapExp[0];
	}

	public class levelCapExp
	{
		public int level;
		public int exp;
	}

	/// <summary>
	/// アイランドの支配状況(b_:ミッション前 a_:ミッション後)
	/// </summary>
	public class ruleSituation
	{
		public string island_name;
		public int b_rule_situation;
		public int a_rule_situation;
		public int b_hunter_rank;
		public int a_hunter_rank;
		public int a_energy_production;
		public int a_now_max_accumulation_energy;
		public int first_clear;
		public int clear_num;
		public int total_num;
		public releasedIslands[] released_islands = new releasedIslands[0];
		public deprivedIslands[] deprived_islands = new deprivedIslands[0];
	}

	public class releasedIslands
	{
		public int id;
		public string name;
	}

	public class deprivedIslands
	{
		/// <summary>
		/// deprivedIslands.id is long while releasedIslands.id is int, so copying one into the
		/// other needs a cast.
		/// </summary>
		public long id;
		public string name;
	}

	public class roulette
	{
		//初期化する
		public rouletteCost cost = new rouletteCost();
	}

	public class rouletteCost
	{
		//初期化する
		public costCurrent current = new costCurrent();
		//初期化する
		public costRequire require = new costRequire();
	}

	public class costCurrent
	{
		public int current_gold;
		public int zoidsnium;
	}

	public class costRequire
	{
		public int gold;
		public int zoidsnium;
	}

	public class retryInfo
	{
		public int can;
		public string token;
	}

	/// <summary>
	/// ハンティングの報酬(type は RewordType)
	/// </summary>
	public class HuntingRewardItemData
	{
		public static class te_Type
		{
			/// <summary>
			/// REWORD_NONE follows RewordType.NONE (0). REWORD_TICKET is 2, the value that
			/// RewordType skips between NORMAL (1) and ZOID (3).
			/// </summary>
			public const int REWORD_NONE = (int)RewordType.NONE;
			public const int REWORD_TICKET = 2;
		}

		public int type;
		public int id;
		public string item_name;
		public int num;
	}

	/// <summary>
	/// The values are not contiguous: casting 2 to RewordType gives an unnamed value, which only
	/// te_Type.REWORD_TICKET names.
	/// </summary>
	public enum RewordType
	{
		NONE = 0,
		NORMAL = 1,
		ZOID = 3,
		COIN = 4,
		LIQUID = 5,
	}

	/// <summary>
	/// ランキング報酬(threshold 位以上)
	/// </summary>
	public class Reward
	{
		public int threshold;
		public materialList[] material_list = new materialList[0];
	}
}
