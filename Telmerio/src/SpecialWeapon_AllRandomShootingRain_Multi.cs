/*
 * Drops ten bullets onto random ground points ahead of the craft on each use, ignoring both
 * character lists. Each target's x is a random float within ±MaxLine·LineSpaceX in world
 * coordinates, its y is 0, and its z is the craft's z plus 100–399. Each bullet starts 200–399
 * units straight above its target and moves at speed 20. Bullets come from a pool of 100; if the
 * pool empties, the remaining shots are dropped.
 */
using UnityEngine;
using System.Collections.Generic;

#region ランダムに弾が飛んでくるパーティクル
/// <summary>
/// ランダムに弾が飛んでくるパーティクルクラス
/// </summary>

public class SpecialWeapon_AllRandomShootingRain_Multi : SpecialWeaponBase_TargetMulti
{
	/// <summary>
	/// Bullet pool built once by the constructor.
	/// </summary>
	BulletController BulletControl;
	
	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_p">自機情報</param>
	public SpecialWeapon_AllRandomShootingRain_Multi(Charactor _c, PlayerVo _p) : this(_c, _p.max_sp, int.Parse( _p.SpecialWeaponData.Value1 ), _p.SpecialWeaponData.Value2)
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_power">このパーティクルのダメージ</param>
	/// <param name="_resource">特殊攻撃のリソース指定パス</param>
	public SpecialWeapon_AllRandomShootingRain_Multi(Charactor _parent,int _useGauge,int _power,string _resource) : 
		base(_parent,SPECIALTYPE.DAMAGE_ALLENEMY,_useGauge,_power,500.0f)
	{
		// Capacity 100 covers ten uses of ten bullets before any are released.
		BulletControl = new BulletController(_parent, this, _parent.getCharacterRoot(),BULLET_TYPE.SPECIAL_BULLET, 100, SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_Bullet", true) as GameObject , SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_HitEffect", true) as GameObject);
		return;
	}

	/// <summary>
	/// 実際の特殊攻撃処理
	/// </summary>
	/// <param name="_playerSideCharacters">参照元のキャラリスト</param>
	/// <param name="_enemySideCharacters">参照先のキャラリスト</param>
	protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
	{
		//壁の左右位置を調べる
		float _wallRange = MissionMapController.MaxLine * MissionMapController.LineSpaceX;

		//全伸びきる球を打ち出す
		for(int i = 0; i < 10; i++)
		{
			BulletBase _bs = BulletControl.getNonActiveBullet();
			if (_bs == null)
			{
				// Stops the loop: with 4 free bullets only 4 of the 10 fall.
				return;
			}

			//特殊攻撃弾のターゲット登録
			Vector3 _target = new Vector3(Random.Range(-_wallRange, _wallRange), 0, ParentObject.CharacterTransform.position.z + UnityEngine.Random.Range(100, 400));

			// Only Bullet_Special gets the ground point as its target.
			if (_bs is Bullet_Special)
			{
				(_bs as Bullet_Special).setTarget(_target);//現在ターゲットを設定
			}
			
			// The start point is directly above the target, 200–399 up, because the integer
			// Random.Range excludes 400.
			_bs.ShootBullet(20.0f, _target + new Vector3(0, UnityEngine.Random.Range(200, 400), 0));//弾道に向けて発射
			_bs.Active = true;//弾道を有効状態に
		}
	}
}
#endregion
