/*
 * Data shapes for competition replies. competitionInfo lists competitions, each with its event
 * info and the user's own rank and score. CompetitionRankingInfo is one ranking row, and each
 * reward tier lists its goods. Arrays start empty and nested objects as new instances, so a reply
 * that leaves them unset reads as empty, not null.
 */
namespace Telmerio.Network.DataType
{
	public class competitionInfo
	{
		public competition[] competitions = new competition[0];
	}

	public class competition
	{
		//初期化する
		public CompetitioEventInfo info = new CompetitioEventInfo();
		//初期化する
		public CompetitioUserInfo user = new CompetitioUserInfo();
	}

	public class CompetitioEventInfo
	{
		public int id;
		public int island_id;
		public string title;
		/// <summary>
		/// Times are kept as strings and not parsed here.
		/// </summary>
		public string begin_time;
		public string end_time;
		public int during;
		public CompetitionReward[] reward = new CompetitionReward[0];
	}

	public class CompetitioUserInfo
	{
		public string name;
		public int rank;
		public int score;
	}

	public class CompetitionRankingInfo
	{
		public string name;
		public int score;
	}

	/// <summary>
	/// 順位報酬(rank_lower 位～rank_upper 位、rank_upper 0 は以下すべて)
	/// </summary>
	public class CompetitionReward
	{
		public int rank_upper;
		public int rank_lower;
		public CompetitionRewardGoods[] goods = new CompetitionRewardGoods[0];
	}

	public class CompetitionRewardGoods
	{
		public int id;
		public string type;
		public string name;
		public int value;
	}
}
