/// <summary>
/// 武器の種類(Weapon.Type)
/// </summary>
public enum WEAPONTYPE
{
	/// <summary>
	/// Weapon.Type values. Boss special weapons use SPECIALATTACK.
	/// </summary>
	SHOOTINGATTACK = 0,
	DIRECTATTACK = 1,
	SPECIALATTACK = 2,
}

/// <summary>
/// 武器マスターの種類(WeaponVo.Type、サーバ値)。名前の "SHOOTING"/"SIMPLE" は ShootingWeapon 等が文字列で調べる
/// </summary>
public enum WEAPONCATEGORY
{
	/// <summary>
	/// Values 1-4 are simple shooting weapons and 11-14 shoot-position weapons. The ones digit
	/// names the target: 1 all, 2 ground, 3 sky, 4 field object. Values 21-23 are direct attacks.
	/// </summary>
	SHOOTING_SIMPLE_TARGET_ALL = 1,
	SHOOTING_SIMPLE_TARGET_GROUND = 2,
	SHOOTING_SIMPLE_TARGET_SKY = 3,
	SHOOTING_SIMPLE_TARGET_FIELDOBJECT = 4,
	SHOOTING_SHOOTPOS_TARGET_ALL = 11,
	SHOOTING_SHOOTPOS_TARGET_GROUND = 12,
	SHOOTING_SHOOTPOS_TARGET_SKY = 13,
	SHOOTING_SHOOTPOS_TARGET_FIELDOBJECT = 14,
	DIRECTATTACK_PLAYERWEAPON = 21,
	DIRECTATTACK_BOSS_RANGEATTACK = 22,
	DIRECTWEAPON_BOSS_MOTIONATTACK = 23,
}

public enum WEAPONTARGET
{
	/// <summary>
	/// NON is the default value, 0.
	/// </summary>
	NON,
	ALL,
	ONLY_GROUND,
	ONLY_FLYING,
	ONLY_FIELDOBJECT,
}

public enum SHOOTING_WEAPON_CATEGORY
{
	SIMPLE_WEAPON,
	SHOOT_POSITION_WEAPON,
}

/// <summary>
/// 弾の種類(WeaponVo.BulletType、サーバ値)。通常弾はサーバの値のまま
/// </summary>
public enum BULLET_TYPE
{
	/// <summary>
	/// BulletController puts all three of these on special bullet layers. Only SPECIAL_BULLET gets
	/// Bullet_Special; the two enemy types get EnemyBullet_Special.
	/// </summary>
	SPECIAL_BULLET = 1000,
	ENEMY_SPECIAL_BULLET = 2000,
	ENEMY_SPECIAL_BULLET_DAMAGE_PERCENT = 2001,
}

public enum BULLET_CATEGORY
{
}

/// <summary>
/// 特殊武器の種類(SPWeaponVo.Type、サーバ値)
/// </summary>
public enum SPECIALTYPE
{
	DAMAGE_ALLENEMY = 1,
	NODAMAGE = 2,
	STATUSUP_POWER = 3,
	STATUSUP_DEFENCE = 4,
	RECOVERY = 5,
	MAX_SPEED = 6,
	WEAPON_INTERVAL_CHANGE = 7,
}

/// <summary>
/// 敵AI(EnemyMasterData.Type、サーバ値)。値は EnemyAIBase.CreateAI の分岐、
/// 地上(0-99)・飛行(100-999)の範囲は ShootingWeapon の対象判定に使う
/// </summary>
public enum ENEMYAI
{
	/// <summary>
	/// Ground range begins here.
	/// </summary>
	ATTACK_APPROACH_MOVE_SLOW_ACCEL_1 = 0,
	NONACTION_FIELDOBJECT = 1,
	NONACTION_CANNOT_TARGET_FIELDOBJECT = 12,
	NONACTION_NOROTATION_FIELDOBJECT = 22,
	NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT = 23,
	ATTACK_APPROACH_MOVE_SLOW_ACCEL_3_DOUBLE_BUUSTER_ATTACK_1 = 99,
	/// <summary>
	/// Flying range begins at 100.
	/// </summary>
	ATTACK_APPROACH_MOVE_FAST_KEEP_1 = 100,
	FLY_LOW_NONACTION_FIELDOBJECT = 101,
	FLY_LOW_NONACTION_CANNOT_TARGET_FIELDOBJECT = 109,
	FLY_LOW_NONACTION_NOROTATION_FIELDOBJECT = 119,
	FLY_LOW_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT = 120,
	FLY_MIDDLE_NONACTION_FIELDOBJECT = 201,
	FLY_MIDDLE_NONACTION_CANNOT_TARGET_FIELDOBJECT = 209,
	FLY_MIDDLE_NONACTION_NOROTATION_FIELDOBJECT = 219,
	FLY_MIDDLE_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT = 220,
	FLY_HIGH_NONACTION_FIELDOBJECT = 301,
	FLY_HIGH_NONACTION_CANNOT_TARGET_FIELDOBJECT = 309,
	FLY_HIGH_NONACTION_NOROTATION_FIELDOBJECT = 319,
	FLY_HIGH_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT = 320,
	ATTACK_HOVERING_T_BIT_TURN_1 = 999,
}

/// <summary>
/// A unit's type (PlayerVo.type, the server's value). NONE has no gravity, NON is a field object
/// </summary>
public enum TELMERIO_TYPE
{
	NONE = 0,
	GROUND_POWER = 1,
	GROUND_DEFENCE = 2,
	GROUND_SPEED = 3,
	SKY_POWER = 4,
	SKY_DEFENCE = 5,
	SKY_SPEED = 6,
	SEA_POWER = 7,
	SEA_DEFENCE = 8,
	SEA_SPEED = 9,
	NON = 99,
}

public enum SPRITEPLATE_ANCHOR
{
	CENTER,
	LEFT,
	RIGHT,
}

/// <summary>
/// クリア条件の結合(MissionClearConditionMasterData.Condition)
/// </summary>
public enum TUTORIAL_CLEAR_CONDITION
{
	CLEAR_CONDITION_UNDER = 0,
	CLEAR_CONDITION_OR = 1,
}

/// <summary>
/// アイテムの種類(ItemData.type)
/// </summary>
public static class ItemType
{
	/// <summary>
	/// ItemData.type 1 marks a material.
	/// </summary>
	public const int MATERIAL = 1;
}

/// <summary>
/// 特殊武器のリソース種別(SPWeaponVo.Type / skillData.type)
/// </summary>
public static class SpecialWeapon
{
	public enum eSpWeapon
	{
		/// <summary>
		/// AttackField is 1, and the other kinds run from 11 to 16.
		/// </summary>
		AttackField = 1,
		dischargeAbove = 11,
		dischargeFront = 12,
		ringCarpet = 13,
		flapCannon = 14,
		flapAttackFinish = 15,
		flapAttackVertical = 16,
	}
}

namespace Telmerio
{
	/// <summary>
	/// HTTPステータスの百の位
	/// </summary>
	public enum STATUSCODE
	{
		/// <summary>
		/// A status of 404 has hundreds digit 4, giving CLIENT_ERROR. A status of 503 gives
		/// SERVER_ERROR.
		/// </summary>
		CLIENT_ERROR = 4,
		SERVER_ERROR = 5,
	}
}

namespace MissionObjectEnum
{
	public enum partsIndex
	{
		/// <summary>
		/// Values run left to right from 0, so they can index a three-slot array.
		/// </summary>
		partsLeft = 0,
		partsCenter = 1,
		partsRight = 2,
	}
}
