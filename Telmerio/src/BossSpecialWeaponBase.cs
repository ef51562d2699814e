/*
 * Runs a boss special attack in two steps. WeaponSetting takes a snapshot of where each living
 * player-side character stands. UseSPWeapon later fires one pooled enemy special bullet from the
 * boss's model center toward each saved position, then empties the list. Shots therefore aim where
 * targets stood when WeaponSetting ran, not where they are when fired. The pool holds 30 bullets.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ボスの特殊攻撃。WeaponSetting(溜め開始)で狙う位置を決め、UseSPWeapon で敵特殊弾を撃つ
/// </summary>
public class BossSpecialWeaponBase : Weapon
{
	private BulletController BulletControl;
	private List<Vector3> TargetPositions = new List<Vector3>();

	/// <param name="_resource">弾とヒットエフェクトのリソース名(skillData.value2)</param>
	public BossSpecialWeaponBase(Charactor _parent, int _power, string _resource) : base(_parent, 1000f, _power, 0)
	{
		this._type = WEAPONTYPE.SPECIALATTACK;
		BulletControl = new BulletController(_parent, this, _parent.getCharacterRoot(), BULLET_TYPE.ENEMY_SPECIAL_BULLET, 30,
			SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_Bullet", true) as GameObject,
			SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_HitEffect", true) as GameObject);
		// With the range check off, these bullets leave play only by hitting a player-side
		// character or falling below y 0, never by distance from the boss.
		BulletControl.UseRangeLimitActiveChange = false;
	}

	public virtual void WeaponSetting(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		TargetPositions.Clear();
		foreach (Charactor _c in _playerSideCharacters)
		{
			// Null entries and characters with LifePoint 0 or less get no shot. An empty or
			// all-dead list leaves TargetPositions empty, so UseSPWeapon fires nothing.
			if (_c == null || _c.GetStatus().LifePoint <= 0)
			{
				continue;
			}
			TargetPositions.Add(_c.CharacterTransform.position);
		}
	}

	public virtual void UseSPWeapon(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		foreach (Vector3 _pos in TargetPositions)
		{
			BulletBase _bs = BulletControl.getNonActiveBullet();
			if (_bs == null)
			{
				return;
			}
			if (_bs is EnemyBullet_Special)
			{
				(_bs as EnemyBullet_Special).setTarget(_pos);
			}
			_bs.ShootBullet(20.0f, ParentObject.ModelCenterObjectTransform.position);
			// The bullet moves along its forward axis. LookAt must come after ShootBullet has set
			// the start position, so that forward points from the boss toward the saved target.
			_bs.BulletObjectTransform.LookAt(_pos);
			_bs.Active = true;
		}
		TargetPositions.Clear();
	}
}
