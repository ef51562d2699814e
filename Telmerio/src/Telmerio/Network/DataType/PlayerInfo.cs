/*
 * Unit records: playerInfo with its skill and weapon rows, and telmerioData, a playerInfo with a
 * number that can be built from a hangar record. PlayerVo.parseplayerInfo reads these fields to
 * build a PlayerVo and its WeaponVo list.
 */
namespace Telmerio.Network.DataType
{
	public class playerInfo : NetworkVoBase<playerInfo>
	{
		public long id;
		public long player_id;
		public string userId;
		public string user_name;
		public string name;
		public string model_name;
		public string description;
		public int type;
		public int level;
		public int level_max;
		public int require_level;
		public int star;
		public int life;
		public int atk;
		public int def;
		public int shot_atk;
		public int agility;
		public int base_sp;
		public int max_sp;
		public int disp_atk;
		public int disp_def;
		public int disp_shoot_power;
		public float speed;
		public float top_speed;
		public string lock_status;
		//初期化する
		public playerSkill skill = new playerSkill();
		// Weapons of the unit: rows like the boss master's weapons (PlayerVo.parseplayerInfo makes them WeaponVo).
		public playerWeapon[] weapons = new playerWeapon[0];
	}

	public class playerWeapon
	{
		public int Type;
		public string Name;
		public int Range;
		public int Power;
		public int Interval;
		public float AngelLimit;
		public float AttackAngle;
		public float BulletSpeed;
		public string AnimationTrigger;
		public int MaxBullet;
		public int ForcedRemovalPower;
		public int HitFrame;
		public float VerticalAngleLimit;
		/// <summary>
		/// PlayerVo.parseplayerInfo uses this as a direction only when it has exactly three
		/// entries, each convertible by Convert.ToSingle; any other length gives (0, 0, 1).
		/// </summary>
		public object[] ShootingVector = new object[0];
		public int MountPositionIndex;
		public string WeaponResource;
		public int BulletType;
		public string BulletResource;
	}

	public class playerSkill
	{
		public int type;
		public string name;
		public string info;
		public string value1;
		public string value2;
	}

	/// <summary>
	/// A unit won on the result's roulette
	/// </summary>
	public class telmerioData : playerInfo
	{
		public long no;

		public telmerioData() { }

		/// <summary>
		/// Only identity, display and base stat fields are copied. level, level_max, require_level,
		/// agility, speed, the sp and disp values, lock_status, skill and weapons keep their
		/// defaults, and no stays 0.
		/// </summary>
		public telmerioData(HangarUserPlayerData _data)
		{
			id = _data.id;
			player_id = _data.player_id;
			userId = _data.userId;
			user_name = _data.user_name;
			name = _data.name;
			model_name = _data.model_name;
			description = _data.description;
			type = _data.type;
			star = _data.star;
			life = _data.life;
			atk = _data.atk;
			def = _data.def;
			shot_atk = _data.shot_atk;
			top_speed = _data.top_speed;
		}
	}
}
