/*
 * WeaponVo is an immutable weapon record. PlayerVo.parseplayerInfo builds it from playerWeapon
 * rows, and the constructor casts the type ints to WEAPONCATEGORY and BULLET_TYPE.
 * Weapon.CreateWeapon switches on Type to pick the weapon class. ToStringDebug formats a one-line
 * summary.
 */
using UnityEngine;

public class WeaponVo
{
	/// <summary>
	/// Every field is readonly, so changing a weapon means building a new WeaponVo.
	/// </summary>
	public readonly WEAPONCATEGORY Type;
	public readonly string Name;
	public readonly int Range;
	public readonly int Power;
	public readonly int Interval;
	public readonly float AngelLimit;
	public readonly float AttackAngle;
	public readonly float BulletSpeed;
	public readonly string AnimationTrigger;
	public readonly int MaxBullet;
	public readonly int ForcedRemovalPower;
	public readonly int HitFrame;
	public readonly float VerticalAngleLimit;
	public readonly Vector3 ShootingVector;
	public readonly int MountPositionIndex;
	public readonly string WeaponResource;
	public readonly BULLET_TYPE BulletType;
	public readonly string BulletResource;

	public WeaponVo(int _type, string _name, int _range, int _power, int _interval, float _angelLimit, float _attackAngle, float _bulletSpeed,
		string _animationTrigger, int _maxBullet, int _forcedRemovalPower, int _hitFrame, float _verticalAngleLimit, Vector3 _shootingVector,
		int _mountPositionIndex, string _weaponResource, int _bulletType, string _bulletResource)
	{
		// An int cast to an enum never fails: a number with no matching member is kept as an
		// unnamed value, and Weapon.CreateWeapon sends it to its default branch, ShootingWeapon.
		Type = (WEAPONCATEGORY)_type;
		Name = _name;
		Range = _range;
		Power = _power;
		Interval = _interval;
		AngelLimit = _angelLimit;
		AttackAngle = _attackAngle;
		BulletSpeed = _bulletSpeed;
		AnimationTrigger = _animationTrigger;
		MaxBullet = _maxBullet;
		ForcedRemovalPower = _forcedRemovalPower;
		HitFrame = _hitFrame;
		VerticalAngleLimit = _verticalAngleLimit;
		ShootingVector = _shootingVector;
		MountPositionIndex = _mountPositionIndex;
		WeaponResource = _weaponResource;
		BulletType = (BULLET_TYPE)_bulletType;
		BulletResource = _bulletResource;
	}

	/// <summary>
	/// デバッグ用に出力するメソッド
	/// </summary>
	public string ToStringDebug()
	{
		return string.Format("[WeaponVo] Type:{0}, Name:{1}, Range:{2}, Power:{3}, Interval:{4}, Bullet:{5} {6}, Weapon:{7}",
			Type, Name, Range, Power, Interval, BulletType, BulletResource, WeaponResource);
	}
}
