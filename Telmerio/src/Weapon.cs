/*
 * Weapon is the base of all weapons: it holds the owner, range and power, and counts a cooldown in
 * frames. A subclass starts the count with setInterval, and WeaponUpdate, called once a frame,
 * ticks any temporary interval rate and the cooldown, then runs VirtualWeaponUpdate. The static
 * CreateWeapon overloads pick the concrete class for a normal weapon, a special weapon or a boss
 * special attack.
 */
using UnityEngine;

/// <summary>
/// 武器の基底。WeaponUpdate が毎フレーム射撃間隔を数え、0 になると再び使える
/// </summary>
public abstract class Weapon
{
	protected Charactor ParentObject;
	protected WEAPONTYPE _type;
	protected bool CanUse = true;
	protected int DefaultInterval;

	private float _range;
	private int _power;
	private int NowInterval = 0;
	private int IntervalChangeFrame = 0;
	private float IntervalChangeRate = 1.0f;

	public Weapon(Charactor _parent, float _range, int _power, int _interval)
	{
		ParentObject = _parent;
		this._range = _range;
		this._power = _power;
		DefaultInterval = _interval;
	}

	public WEAPONTYPE Type
	{
		get { return _type; }
	}
	public float Range
	{
		get { return _range; }
	}
	public int Power
	{
		get { return _power; }
	}
	public bool CanUseFlag
	{
		get { return CanUse; }
	}

	public Charactor getParentCharacter()
	{
		return ParentObject;
	}

	/// <summary>
	/// 射撃間隔を開始する(変更中の比率をかける)
	/// </summary>
	protected void setInterval()
	{
		// Example: DefaultInterval 30 at rate 0.5 gives 15 frames, and at rate 0.34 gives
		// CeilToInt(10.2) = 11. A result of 0 or less makes the weapon usable at once; setInterval
		// itself never sets CanUse to false.
		NowInterval = Mathf.CeilToInt(DefaultInterval * IntervalChangeRate);
		if (NowInterval <= 0)
		{
			CanUse = true;
		}
	}

	/// <summary>
	/// 射撃間隔を打ち切って、すぐ使えるようにする
	/// </summary>
	protected void ResetInterval()
	{
		NowInterval = 0;
		CanUse = true;
	}

	/// <summary>
	/// _frame フレームの間、射撃間隔に _rate をかける
	/// </summary>
	public void setIntervalChangeRate(int _frame, float _rate)
	{
		// A new call replaces any running change rather than stacking with it. The rate only
		// affects the next setInterval, not a count that is already running.
		IntervalChangeFrame = _frame;
		IntervalChangeRate = _rate;
	}

	/// <returns>残りの射撃間隔(0 で攻撃終了)</returns>
	public int WeaponUpdate()
	{
		// Example: _frame 3 keeps the rate for three calls, and the third call restores 1.0. With
		// _frame 0 or less nothing counts down, so the rate stays until the next
		// setIntervalChangeRate.
		if (IntervalChangeFrame > 0 && --IntervalChangeFrame == 0)
		{
			IntervalChangeRate = 1.0f;
		}
		// CanUse turns true on the call that takes the count from 1 to 0. The returned value is
		// the count after this tick.
		if (NowInterval > 0 && --NowInterval == 0)
		{
			CanUse = true;
		}
		VirtualWeaponUpdate();
		return NowInterval;
	}

	protected virtual void VirtualWeaponUpdate()
	{
	}

	/// <summary>
	/// 武器マスターの種類から武器を作る
	/// </summary>
	public static Weapon CreateWeapon(Charactor _c, WeaponVo _vo)
	{
		switch (_vo.Type)
		{
			case WEAPONCATEGORY.DIRECTATTACK_BOSS_RANGEATTACK:
				return new DirectAttackWeaponBoss_RangeAttack(_c, _vo);
			case WEAPONCATEGORY.DIRECTWEAPON_BOSS_MOTIONATTACK:
				return new DirectAttackWeaponBoss_MotionAttack(_c, _vo);
			case WEAPONCATEGORY.DIRECTATTACK_PLAYERWEAPON:
				// The checks run in this order and the first match wins. A character that is none
				// of these types gets the generic constructor with a forward shooting vector.
				if (_c is PlayerCharacterBase) return new DirectAttackWeapon(_c as PlayerCharacterBase, _vo);
				if (_c is SupportPartner) return new DirectAttackWeapon(_c as SupportPartner, _vo);
				if (_c is GuardianEnemy) return new DirectAttackWeapon(_c as GuardianEnemy, _vo);
				if (_c is MultiPlayPartner) return new DirectAttackWeapon(_c as MultiPlayPartner, _vo);
				return new DirectAttackWeapon(_c, _vo.Range, _vo.AngelLimit, Vector3.forward, _vo.Power, _vo.Interval, _vo.AnimationTrigger,
					_vo.VerticalAngleLimit, null, _vo.BulletSpeed, _vo.HitFrame, _vo.MaxBullet);
			default:
				return new ShootingWeapon(_c, _vo);
		}
	}

	/// <summary>
	/// 特殊武器の種類から特殊武器を作る
	/// </summary>
	public static SpecialWeaponBase CreateWeapon(Charactor _c, PlayerVo _vo, int _slot = 0)
	{
		// Only SpecialWeaponData.Type is read here, and an unknown type gives
		// SpecialWeapon_NonDamage_Multi.
		switch ((SPECIALTYPE)_vo.SpecialWeaponData.Type)
		{
			case SPECIALTYPE.DAMAGE_ALLENEMY: return new SpecialWeapon_AllEnemyShooting_Multi(_c, _vo);
			case SPECIALTYPE.STATUSUP_POWER: return new SpecialWeapon_StatusUpPower_Multi(_c, _vo);
			case SPECIALTYPE.STATUSUP_DEFENCE: return new SpecialWeapon_StatusUpDefence_Multi(_c, _vo);
			case SPECIALTYPE.RECOVERY: return new SpecialWeapon_Recover_Multi(_c, _vo);
			case SPECIALTYPE.MAX_SPEED: return new SpecialWeapon_StatusUpSpeed_Multi(_c, _vo);
			case SPECIALTYPE.WEAPON_INTERVAL_CHANGE: return new SpecialWeapon_WeaponIntervalChange_Multi(_c, _vo);
			default: return new SpecialWeapon_NonDamage_Multi(_c, _vo);
		}
	}

	/// <summary>
	/// ボスの特殊攻撃を作る
	/// </summary>
	public static BossSpecialWeaponBase CreateWeapon(Charactor _c, BossMasterData _data)
	{
		return new BossSpecialWeaponBase(_c, _data.Attack, _data.SkillData.value2);
	}
}
