/*
 * Fires three penetrating bullets in parallel lines ahead of the craft: centre, then right, then
 * left. The centre bullet starts at the model centre and aims at a point 1000 units ahead of
 * CharacterTransform. The side bullets add (±LineSpaceX, 0, -LineSpaceZ), turned by the craft's
 * Euler angles, to both the start and the target, so they run beside the centre line. All three
 * come from a pool of 10 that the constructor fills once. When the pool is empty, every bullet not
 * yet fired in that volley is dropped.
 */
using UnityEngine;
using System.Collections.Generic;

#region 3Line shoot
/// <summary>
/// 3Line shoot
/// </summary>

public class SpecialWeapon_3LineShoot_Multi : SpecialWeaponBase_TargetMulti
{
	/// <summary>
	/// Bullet pool created once by the constructor and reused on every use.
	/// </summary>
	BulletController BulletControl;

	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_p">自機情報</param>
	public SpecialWeapon_3LineShoot_Multi(Charactor _c, PlayerVo _p) : this(_c, _p.max_sp, int.Parse( _p.SpecialWeaponData.Value1 ), _p.SpecialWeaponData.Value2)
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_power">このパーティクルのダメージ</param>
	/// <param name="_resource">特殊攻撃のリソース指定パス</param>
	public SpecialWeapon_3LineShoot_Multi(Charactor _parent,int _useGauge,int _power,string _resource):
		base(_parent,SPECIALTYPE.DAMAGE_ALLENEMY,_useGauge,_power,1000.0f)
	{
		// Pool capacity 10; assets resolve to _resource + "_Bullet" and _resource + "_HitEffect",
		// and a non-GameObject result becomes null through as.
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
		Vector3 _targetPos = ParentObject.CharacterTransform.TransformDirection(Vector3.forward) * 1000.0f + ParentObject.CharacterTransform.position;

		//弾道を発射(真ん中)
		BulletBase _bs = BulletControl.getNonActiveBullet();
		// No free bullet: nothing is fired this use.
		if (_bs == null)
		{
			return;
		}

		// Only Bullet_Special receives the target point.
		if (_bs is Bullet_Special)
		{
			(_bs as Bullet_Special).setTarget(_targetPos);//現在ターゲットを設定
		}
		
		_bs.SettingPenetration(true);//貫通設定
		// The start point is the model centre, while the target was measured from
		// CharacterTransform; the two positions can differ. Speed is 3 + |NowSpeed|, so 5 gives 8.
		_bs.ShootBullet(3.0f + Mathf.Abs(ParentObject.GetStatus().NowSpeed), ParentObject.ModelCenterObjectTransform.position);//弾道に向けて発射
		_bs.Active = true;//弾道を有効状態に

		//弾道を発射(右側)
		_bs = BulletControl.getNonActiveBullet();
		if (_bs == null)
		{
			// Pool ran out after the centre bullet; the right and left bullets are skipped.
			return;
		}
		if (_bs is Bullet_Special)
		{
			(_bs as Bullet_Special).setTarget(_targetPos + Quaternion.Euler(ParentObject.CharacterTransform.eulerAngles) * new Vector3(MissionMapController.LineSpaceX, 0, -MissionMapController.LineSpaceZ));//現在ターゲットを設定
		}
		
		_bs.SettingPenetration(true);//貫通設定
		// The same turned offset goes on start and target. With zero rotation the right bullet
		// starts at centre + (LineSpaceX, 0, -LineSpaceZ).
		_bs.ShootBullet(3.0f + Mathf.Abs(ParentObject.GetStatus().NowSpeed), ParentObject.ModelCenterObjectTransform.position + Quaternion.Euler(ParentObject.CharacterTransform.eulerAngles) * new Vector3(MissionMapController.LineSpaceX, 0, -MissionMapController.LineSpaceZ));//弾道に向けて発射
		_bs.Active = true;//弾道を有効状態に

		//弾道を発射(左側)
		_bs = BulletControl.getNonActiveBullet();
		if (_bs == null)
		{
			// Only the left bullet is lost when just two bullets were free.
			return;
		}
		if (_bs is Bullet_Special)
		{
			(_bs as Bullet_Special).setTarget(_targetPos + Quaternion.Euler(ParentObject.CharacterTransform.eulerAngles) * new Vector3(-MissionMapController.LineSpaceX, 0, -MissionMapController.LineSpaceZ));//現在ターゲットを設定
		}
		
		_bs.SettingPenetration(true);//貫通設定
		// Mirror of the right bullet, using -LineSpaceX.
		_bs.ShootBullet(3.0f + Mathf.Abs(ParentObject.GetStatus().NowSpeed), ParentObject.ModelCenterObjectTransform.position + Quaternion.Euler(ParentObject.CharacterTransform.eulerAngles) * new Vector3(-MissionMapController.LineSpaceX, 0, -MissionMapController.LineSpaceZ));//弾道に向けて発射
		_bs.Active = true;//弾道を有効状態に
	}
}

#endregion
