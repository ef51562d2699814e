/// <summary>
/// アイランド情報(IslandService.getIslandList)
/// </summary>
public class IslandData
{
	public int id;
	public string island_name;
	public string info;
	public string resource;
	public int type;
	public int bg_type;
	public int level;
	public int clear;
	public int ruler;
	public int rule_situation;
	public int release_status;
	public int new_release;
	public float accumulation_energy;
	public float max_accumulation_energy;
	//初期化する
	public islandMissionInfo mission_info = new islandMissionInfo();
}

public class islandMissionInfo
{
	public int clear_count;
	public int count;
}

namespace Telmerio.Network.DataType
{
	/// <summary>
	/// The island-map reply. It carries the island list together with user stats, items, events,
	/// banners, competition count, hunting cost, hunting notices, icon counts, login bonus and
	/// support info. Every member starts as an empty array or a new object, so a screen can read it
	/// before the reply fills it.
	/// </summary>
	public class IslandMapDataVo : NetworkVoBase<IslandMapDataVo>
	{
		//初期化する
		public islandUserInfo user_info = new islandUserInfo();
		public IslandData[] island_list = new IslandData[0];
		public ItemData[] item_info = new ItemData[0];
		public EventData[] events = new EventData[0];
		public InformationBannerData[] banner_info = new InformationBannerData[0];
		//初期化する
		public competitionCount competition_info = new competitionCount();
		/// <summary>
		/// getHuntingCost also derives from NetworkVoBase, so it can be parsed as its own reply as
		/// well as nested here.
		/// </summary>
		public getHuntingCost hunting_cost = new getHuntingCost();
		public HuntingInfo hunting_info = new HuntingInfo();
		public iconInfo icon_info = new iconInfo();
		public loginInfo login_info = new loginInfo();
		public supportInfo support_info = new supportInfo();
	}

	public class islandUserInfo
	{
		public string user_name;
		public int level;
		public int gold;
		/// <summary>
		/// energy is a float while max_energy is an int.
		/// </summary>
		public float energy;
		public int max_energy;
		public int g_connect;
		public int can_hunting;
		public int clear_mission_num;
	}

	public class competitionCount
	{
		/// <summary>
		/// A single count, unlike competitionInfo.competitions, which is an array.
		/// </summary>
		public int competitions;
	}

	/// <summary>
	/// ハンティング(占領)の通知
	/// </summary>
	public class HuntingInfo
	{
		public int current_rate;
		public int last_rate;
		public HuntingInfoLog[] log = new HuntingInfoLog[0];
	}

	public class HuntingInfoLog
	{
		public string island_name;
		public string hunter_name;
		public int dmg_status;
		public string date;
		//初期化する
		public huntingRewardDatas reward_datas = new huntingRewardDatas();
	}

	public class huntingRewardDatas
	{
		public string item_name;
		public int num;
	}

	/// <summary>
	/// メニューアイコンの通知数
	/// </summary>
	public class iconInfo
	{
		public int achievement;
		public int evolution;
		public int hangar;
		public int mechabonica;
		public int present_box;
		public int shop;
	}

	public class loginInfo
	{
		//初期化する
		public loginBonus login_bonus = new loginBonus();
	}

	public class loginBonus
	{
		public string name;
		public int num;
	}

	public class supportInfo
	{
		public int support_num;
		public int add_zoidsnium;
	}

	public class ItemData
	{
		public int id;
		/// <summary>
		/// A type of 1 is ItemType.MATERIAL.
		/// </summary>
		public int type;
		public string item_name;
		public string info;
		public int num;
	}

	public class EventData
	{
		public int id;
		public int mode;
		public string message;
		public string end_time;
		/// <summary>
		/// Both value and goal are floats.
		/// </summary>
		public float value;
		public float goal;
		//初期化する
		public eventReward reward = new eventReward();
	}

	public class eventReward
	{
		public int id;
		public string kind;
		public string name;
		public int value;
		public int got;
	}

	public class InformationBannerData
	{
		public string banner_img_name;
		public string dlg_banner_img_name;
		public string dlg_info_msg;
		public int jump_scene_type;
	}

	public class getHuntingCost : NetworkVoBase<getHuntingCost>
	{
		public int expense;
	}

	/// <summary>
	/// アイランドからの資源回収(IslandService.getIslandEnergy)
	/// </summary>
	public class getIslandEnergy
	{
		public float energy;
		/// <summary>
		/// get_energy is an int while energy is a float.
		/// </summary>
		public int get_energy;
	}

	public enum IslandType
	{
		/// <summary>
		/// The values are 1 and 3. An int field has to be cast to this enum before comparing.
		/// </summary>
		EinSof = 1,
		EinSof_Boss = 3,
	}
}
