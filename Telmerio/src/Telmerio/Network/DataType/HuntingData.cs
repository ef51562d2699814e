/*
 * Data shapes for hunting. They cover guarded islands with their guardian units, the prepare reply
 * with rankings and the user's rate, guardian placement results, battle history rows and ranking
 * rows. Classes that derive from NetworkVoBase can be parsed on their own; the rest appear as
 * nested records. Every array starts empty and every nested object as a new instance, so unset
 * parts read as empty rather than null.
 */
namespace Telmerio.Network.DataType
{
	/// <summary>
	/// A guarded island and its guardian units
	/// </summary>
	public class shieldIslandData
	{
		/// <summary>
		/// Island ids are long here, but HuntingHistory.island_id is a string, so comparing them
		/// needs a conversion.
		/// </summary>
		public long id;
		public long setting_id;
		public string island_name;
		public shieldIslandTelmerioData[] guardians_info = new shieldIslandTelmerioData[0];
		public combiData[] combi_data = new combiData[0];
	}

	public class shieldIslandTelmerioData
	{
		public long player_no;
		public long player_id;
		public string name;
		public int level;
		public int star;
	}

	public class GetHuntingPrepareResult : NetworkVoBase<GetHuntingPrepareResult>
	{
		public int is_can_exec_hunting;
		public shieldIslandData[] island_info = new shieldIslandData[0];
		public huntingRankInfo[] rank_info = new huntingRankInfo[0];
		//初期化する
		public huntingUserInfo user_info = new huntingUserInfo();
	}

	public class huntingRankInfo
	{
		public int rank_no;
		public int rate;
		public string name;
		public string user_id;
	}

	public class huntingUserInfo
	{
		public int rate;
	}

	public class PlaceGuardianResult : NetworkVoBase<PlaceGuardianResult>
	{
		public int errcode;
	}

	public enum PlaceGuardianErrocode
	{
		/// <summary>
		/// 0 is success. The other listed codes are 3 and 10.
		/// </summary>
		SUCCESS = 0,
		ERR003 = 3,
		ERR010 = 10,
	}

	public class RemoveGuardianResult
	{
	}

	/// <summary>
	/// ハンティングの戦闘履歴
	/// </summary>
	public class HuntingHistory
	{
		public long id;
		public string regist_time;
		public string opponent_user_name;
		public string island_id;
		public string island_name;
		public long telmerio_id;
		public string telmerio_name;
		public int telmerio_level;
		public int star;
		public int boss_level;
		public int winner;
		public int clear_type;
		public int can_revenge;
		public int is_recapture;
		public int stamp;
		/// <summary>
		/// Kept as a float, unlike the other history numbers, which are all integers.
		/// </summary>
		public float battle_time;
		public int user_rate_last;
		public int user_rate_new;
		public int target_rate_last;
		public int target_rate_new;
		public int island_ruled_last;
		public int island_ruled_new;
		public guardianInfo[] guardian_info = new guardianInfo[0];
		public combiData[] combi_data = new combiData[0];
		//初期化する
		public rewardData reward_data = new rewardData();
	}

	public class guardianInfo
	{
		public long pid;
		public int star;
		public int defeat;
	}

	public static class Consts
	{
		public enum HuntingWinner
		{
			/// <summary>
			/// LOSE is 0 and WIN is 1.
			/// </summary>
			LOSE = 0,
			WIN = 1,
		}

		public enum ISLAND_TYPE
		{
			COMMUNITY = 0,
		}
	}

	public class topRankingData
	{
		public int rank_no;
		public string userId;
		public long player_id;
		public string name;
		public int star;
		public int rate;
		public int atk_win;
		public int def_win;
	}

	/// <summary>
	/// ランキングの自分の成績
	/// </summary>
	public class rankingMyData
	{
		public int rank;
		public int rate;
		public int record_high_rate;
		public int atk_win;
		public int atk_lose;
		public string atk_win_rate;
		public int def_win;
		public int def_lose;
		public string def_win_rate;
	}
}
