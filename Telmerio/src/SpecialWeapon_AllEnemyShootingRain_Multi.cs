/*
 * Rains bullets from above onto enemies near the craft. The enemies are those within Range of the
 * craft's model centre (compared as squared distances), active, and not tagged as cannot-target or
 * combo field objects. Each such enemy gets a bullet starting 200–399 units straight above it at
 * speed 20. When 10 or fewer enemies were chosen, random ground points ahead of the craft fill the
 * volley up to 10 bullets. All bullets come from a pool of 100, and running out ends the use at
 * once. The base constructor receives 500 here.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

#region 全方位から雨が降ってくる特殊攻撃
/// <summary>
/// 全方位から雨が降ってくる特殊攻撃クラス
/// </summary>

public class SpecialWeapon_AllEnemyShootingRain_Multi : SpecialWeaponBase_TargetMulti
{
	/// <summary>
	/// Pool of up to 100 bullets, filled once in the constructor.
	/// </summary>
	BulletController BulletControl;
	
	/// <summary>
	/// 特殊攻撃情報から各パラメータを決定する
	/// </summary>
	/// <param name="_c">パーティクルがついてくるキャラ</param>
	/// <param name="_p">自機情報</param>
	public SpecialWeapon_AllEnemyShootingRain_Multi(Charactor _c, PlayerVo _p) : this(_c, _p.max_sp, int.Parse( _p.SpecialWeaponData.Value1 ), _p.SpecialWeaponData.Value2)
	{
	}

	/// <summary>
	/// 各パラメータ番を指定して特殊攻撃パーティクルを作る
	/// </summary>
	/// <param name="_parent">本体のキャラ</param>
	/// <param name="_useGauge">このパーティクルを取り出すのに必要なゲージ</param>
	/// <param name="_power">このパーティクルのダメージ</param>
	/// <param name="_resource">特殊攻撃のリソース指定パス</param>
	public SpecialWeapon_AllEnemyShootingRain_Multi(Charactor _parent,int _useGauge,int _power,string _resource) : 
		base(_parent,SPECIALTYPE.DAMAGE_ALLENEMY,_useGauge,_power,500.0f)
	{
		// Larger pool (100) than the line shots, since one use can fire a bullet per enemy in
		// range.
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
		//射程内にいる敵を取得(自分中心)
		List<EnemyCharactor> _hitEnemyList = _enemySideCharacters
			.Where(g => ( g.ModelCenterObjectTransform.position - ParentObject.ModelCenterObjectTransform.position ).sqrMagnitude <= Range * Range)
			.ToList()
			.ConvertAll(e => e as EnemyCharactor)
			.Where(e =>
				e.Active &&
				e.GetGameObject().tag != ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_CANNOT_TARGET) &&
				e.GetGameObject().tag != ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO)
			)
			.ToList();
		//見という敵に向けてビームを発射する
		foreach (EnemyCharactor _ec in _hitEnemyList)
		{
			// Repeats the filter's Active test. An enemy skipped here still counts in
			// _hitEnemyList.Count for the fill-up below.
			if (!_ec.Active)
			{
				continue;
			}

			//兵器の射撃する
			if (_ec.GetGameObject().tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_CANNOT_TARGET)
				|| _ec.GetGameObject().tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO)
				)
			{
				continue;
			}
			// One bullet per remaining enemy, taken in list order.
			BulletBase _bs = BulletControl.getNonActiveBullet();

			if (_bs == null)
			{
				// return, not break: an empty pool also cancels the ground fill-up below.
				return;
			}

			if (_bs is Bullet_Special)
			{
				(_bs as Bullet_Special).setTarget(_ec);//現在ターゲットを設定
			}

			// A bullet aimed at an enemy on the DUMMY_ENEMY_OBJECT layer is moved to the
			// DUMMY_BULLET layer.
			if( _ec.GetGameObject().layer == LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT ) )
			{
				_bs.gameObject.layer = LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.DUMMY_BULLET );
			}

			// The integer Random.Range excludes its upper bound, so the bullet starts 200–399
			// units above the enemy's CharacterTransform position.
			_bs.ShootBullet(20.0f, _ec.CharacterTransform.position + new Vector3(0, UnityEngine.Random.Range(200, 400), 0));//弾道に向けて発射
			_bs.Active = true;//弾道を有効状態に
		}
		
		//敵が少ない（10以下）なら地面に向けて打ち出す
		if (_hitEnemyList.Count <= 10)
		{
			//壁の左右位置を調べる
			float _wallRange = MissionMapController.MaxLine * MissionMapController.LineSpaceX;
			// Tops the volley up to 10: 4 enemies give 6 ground bullets, 0 enemies give 10, and 11
			// or more give none.
			int range = 10 - _hitEnemyList.Count;
			for (int i = 0; i < range; i++)
			{
				// Ground bullets draw from the same pool, so an empty pool ends the loop early.
				BulletBase _bs = BulletControl.getNonActiveBullet();
				if (_bs == null)
				{
					return;
				}

				//特殊攻撃弾のターゲット登録
				Vector3 _target = new Vector3(Random.Range(-_wallRange, _wallRange), 0, ParentObject.CharacterTransform.position.z + UnityEngine.Random.Range(100, 400));

				if (_bs is Bullet_Special)
				{
					(_bs as Bullet_Special).setTarget(_target);//現在ターゲットを設定
				}
				
				// Starts 200–399 above the random ground point and heads down to it. The x range
				// is ±MaxLine·LineSpaceX in world coordinates, so MaxLine 3 and LineSpaceX 10 give
				// −30 to 30. z is the craft's z plus 100–399.
				_bs.ShootBullet(20.0f, _target + new Vector3(0, UnityEngine.Random.Range(200, 400), 0));//弾道に向けて発射
				_bs.Active = true;//弾道を有効状態に
			}
		}
	}
}
#endregion
