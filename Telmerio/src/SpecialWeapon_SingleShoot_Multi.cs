/*
 * Fires one penetrating bullet from the craft's model centre at speed 3 + |NowSpeed|, taken from a
 * pool of 10 built in the constructor. Its target is forward × 1000 without the craft's position
 * added, so the point is measured from the world origin, not from the craft. If no pooled bullet
 * is free, the use does nothing. The PlayerVo constructor parses Value1 as the power and uses
 * Value2 as the asset base name.
 */
using UnityEngine;
using System.Collections.Generic;

#region 単発shot
/// <summary>
/// 単発shot
/// </summary>

public class SpecialWeapon_SingleShoot_Multi : SpecialWeaponBase_TargetMulti
{
	/// <summary>
	/// Bullet pool created once and reused across uses.
	/// </summary>
	BulletController BulletControl;

	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_p">自機情報</param>
	public SpecialWeapon_SingleShoot_Multi(Charactor _c, PlayerVo _p) : this(_c, _p.max_sp, int.Parse( _p.SpecialWeaponData.Value1 ), _p.SpecialWeaponData.Value2)
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_power">このパーティクルのダメージ</param>
	/// <param name="_resource">特殊攻撃のリソース指定パス</param>
	public SpecialWeapon_SingleShoot_Multi(Charactor _parent,int _useGauge,int _power,string _resource):
		base(_parent,SPECIALTYPE.DAMAGE_ALLENEMY,_useGauge,_power,1000.0f)
	{
		// Capacity 10; assets are _resource + "_Bullet" and _resource + "_HitEffect", and an
		// object that is not a GameObject becomes null through as.
		BulletControl = new BulletController(_parent, this, _parent.getCharacterRoot(),BULLET_TYPE.SPECIAL_BULLET, 10, SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_Bullet", true) as GameObject , SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_HitEffect", true) as GameObject);
		return;
	}

	/// <summary>
	/// 実際の特殊攻撃処理
	/// </summary>
	/// <param name="_playerSideCharacters">参照元のキャラリスト</param>
	/// <param name="_enemySideCharacters">参照先のキャラリスト</param>
	protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		//当たらないようにターゲットを設定しておく
		Vector3 _targetPos = ParentObject.CharacterTransform.TransformDirection(Vector3.forward) * 1000.0f;
		//弾道を発射
		BulletBase _bs = BulletControl.getNonActiveBullet();
		// Pool exhausted: this use fires nothing.
		if (_bs == null)
		{
			return;
		}

		// Other bullet types are launched without a target.
		if (_bs is Bullet_Special)
		{
			(_bs as Bullet_Special).setTarget(_targetPos);//現在ターゲットを設定
		}
		
		_bs.SettingPenetration(true);//貫通設定
		// A NowSpeed of 2 or of -2 both give speed 5.
		_bs.ShootBullet(3.0f + Mathf.Abs(ParentObject.GetStatus().NowSpeed), ParentObject.ModelCenterObjectTransform.position);//弾道に向けて発射
		_bs.Active = true;//弾道を有効状態に
	}


}

#endregion
