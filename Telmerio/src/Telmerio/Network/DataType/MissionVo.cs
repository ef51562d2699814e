/*
 * Data holders for missions, cleared-mission entries, the user's account state, support-player and
 * hunting-target lists with their combination effects and rewards, plus two small constant
 * holders. Only UserData takes part in NetworkVoBase directly; bossList does so through
 * playerInfo. The array and object fields start as empty arrays or new objects rather than null.
 */
namespace Telmerio.Network.DataType
{
	public class MissionVo
	{
		public int id;
		public int island_id;
		public int map_id;
		public int type;
		public string mission_name;
		public string tips;
		public int energy;
		public int exp;
		public int level_limit;
		public int high_score;
		public int high_score_rank;
		public int support_num;
		public long shuffle_count;
		public int boss_id1;
		public int boss_pop_id;
		public float in_circle_size;
		public float out_circle_size;
	}

	public class MissionList
	{
		public long id;
		public int clear;
	}

	public class IslandInfo
	{
		public string name;
	}

	/// <summary>
	/// ユーザ情報(エネルギー・ゴールドは文字列で持つ)
	/// </summary>
	public class UserData : NetworkVoBase<UserData>
	{
		public string user_name;
		public string token;
		/// <summary>
		/// gold and max_energy are strings here while energy is a float, so parse them before
		/// comparing or adding.
		/// </summary>
		public string gold;
		public float energy;
		public string max_energy;
		public int hunting_energy;
		public int g_connect;
		public int rate;
	}

	public class ShufflePlayerInfo
	{
		public playerInfo[] support_player_infolist = new playerInfo[0];
	}

	/// <summary>
	/// ハンティング対象
	/// </summary>
	public class targetInfo
	{
		public string target_name;
		public int target_rate;
		public string target_island_name;
		public int target_island_bg_type;
		public int boss_level;
		public int def_win_count;
		public string def_win_rate;
		public bossList[] boss_list = new bossList[0];
		public combiData[] combi_data = new combiData[0];
		//初期化する
		public rewardData reward_data = new rewardData();
	}

	/// <summary>
	/// bossList adds nothing to playerInfo, so each boss entry carries the full unit fields,
	/// weapons and skill included.
	/// </summary>
	public class bossList : playerInfo
	{
	}

	/// <summary>
	/// 組み合わせ効果
	/// </summary>
	public class combiData
	{
		public int icon_type_id;
		public string effect_msg;
	}

	public class rewardData
	{
		public int id;
		public string item_name;
		public int num;
	}

	public static class MissionConfig
	{
		public enum ColorType
		{
			NORMAL = 0,
			BLACK = 1,
			RED = 2,
			YELLOW = 3,
		}
	}

	public static class MaintenanceSystem
	{
		public static class ConnectionErrorDialogType
		{
			public const int ACTION_RETURN = 3;
		}
	}
}
