using System.Collections.Generic;
using Telmerio.Network.DataType;

/// <summary>
/// ミッションマップの1行(LineDatas はレーンごとの敵マスターID、0 以下は空き)
/// </summary>
public class MissionMapMasterData
{
	public int Number;
	public int Height;
	public int Slopedir;
	public int LeftRock;
	public int RightRock;
	public int[] LineDatas;

	public MissionMapMasterData(int _number, int _height, int _slopedir, int _leftRock, int _rightRock, params int[] _lineDatas)
	{
		Number = _number;
		Height = _height;
		Slopedir = _slopedir;
		LeftRock = _leftRock;
		RightRock = _rightRock;
		LineDatas = _lineDatas;
	}
}

/// <summary>
/// 敵マスター(Type は ENEMYAI)
/// </summary>
public class EnemyMasterData
{
	public int ID;
	public string Name;
	public string ModelName;
	public int Type;
	public int Life;
	public int Attack;
	public int Defense;
	public float Speed;
	public int Score;
	public int DropItemID;
	public int DropItemNum;
	public int DropItemRate;
	public WeaponVo WeaponData;
}

/// <summary>
/// ボスマスター(Type は ENEMYAI のボス値、SkillData は特殊攻撃)
/// </summary>
public class BossMasterData
{
	public int ID;
	public string Name;
	public string ModelName;
	public int Type;
	public int Life;
	public int RestLife;
	public int SkillID;
	public int Attack;
	public int Defense;
	public float Speed;
	public float Boss_speed;
	public float RotateSpeed;
	public float Scale = 1.0f;
	public int Score;
	public float Rate_Normal = 1.0f;
	public float Rate_Soft = 1.0f;
	public float Rate_Hard = 1.0f;
	public skillData SkillData = new skillData();
	public List<WeaponVo> Weapons = new List<WeaponVo>();

	public BossMasterData() {}

	/// <summary>
	/// A hunting guardian unit: id, name and battle record from the reply, the model from player_id (6 digits, as its icon)
	/// </summary>
	public BossMasterData(bossList _boss)
	{
		PlayerVo vo = new PlayerVo();
		vo.parseplayerInfo(_boss);
		ID = vo.id;
		Name = vo.name;
		ModelName = string.Format("model_{0:D6}", _boss.player_id);
		Life = vo.life;
		Attack = vo.atk;
		Defense = vo.def;
		Speed = vo.speed;
		Boss_speed = vo.BossSpeed;
		SkillID = vo.skill_id;
		Weapons = vo.weaponList;
	}
}

/// <summary>
/// ボス戦で出てくる敵(PopPoint 0 はランダム位置)
/// </summary>
public class BossEnemyPopMasterData
{
	public int Number;
	public int PopEnemyID;
	public int PopInterval;
	public int PopPoint;
}
