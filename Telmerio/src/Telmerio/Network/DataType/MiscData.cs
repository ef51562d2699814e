/*
 * Field-only data holders for achievements, reward receipts, presents, resource files, unread
 * notices, serial campaigns and boss special attacks, plus the reply of the lab and hangar
 * extended calls. None of these classes has methods. ExtraAPIVo is the only one with starting
 * values. It creates its two player objects and its two arrays up front, so a fresh instance hands
 * out objects and empty arrays rather than null.
 */
namespace Telmerio.Network.DataType
{
	public class achievement
	{
		public long id;
		public int type;
		public int difficulty;
		public string name;
		public string content;
		public float current;
		public float goal;
		public int reward;
		public int value;
	}

	public class achieveInfo
	{
	}

	/// <summary>
	/// 実績報酬の受け取り結果
	/// </summary>
	public class receive
	{
		public int reward;
	}

	public class present
	{
		public long id;
		public string present_kind;
		public string present_name;
		public string value;
		public string comment;
		public string status;
		public string regist_time;
	}

	/// <summary>
	/// リソースファイル情報
	/// </summary>
	public class fileInfo
	{
		public string file_name;
		public int version;
		public string key;
	}

	/// <summary>
	/// お知らせ・イベントの未読情報
	/// </summary>
	public class Info
	{
		public int newinfo;
		public int newevent;
		public int serial;
	}

	/// <summary>
	/// シリアルコードのキャンペーン
	/// </summary>
	public class Campain
	{
		public string campainId;
		public string comment;
		public string expiration_time;
	}

	/// <summary>
	/// ラボ・ハンガーの拡張API(～Ex)の応答
	/// </summary>
	public class ExtraAPIVo
	{
		//初期化する
		public HangarUserPlayerData hangarPlayerInfomation = new HangarUserPlayerData();
		//初期化する
		public HangarUserPlayerData basePlayerInfomation = new HangarUserPlayerData();
		/// <summary>
		/// The arrays start empty, not null, so a foreach over them on a fresh instance runs zero
		/// times.
		/// </summary>
		public HangarUserPlayerData[] hangar_list = new HangarUserPlayerData[0];
		public EvolutionTreeData[] evolution_nodes = new EvolutionTreeData[0];
	}

	/// <summary>
	/// ボスの特殊攻撃(type は SpecialWeapon.eSpWeapon)
	/// </summary>
	public class skillData
	{
		public int type;
		public string value2;
	}
}
