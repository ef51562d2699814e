/*
 * Pools bullets. The constructor creates all of them up front, gives each a layer chosen from
 * owner and type, ensures each has a BulletBase, and leaves them inactive. Callers take a free
 * bullet with getNonActiveBullet. The pool never grows, so null comes back once every bullet is
 * active. Bullets call CreateHitEffect back on their controller. EnemyBulletController keeps one
 * owner-less pool per bullet type and resource under a shared root, and builds a fresh set when
 * that root has been destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 弾のプール。持ち主と弾の種類から弾のレイヤーを決める
/// </summary>
public class BulletController
{
	/// <summary>
	/// true: 持ち主から武器の射程より離れた弾を非アクティブにする
	/// </summary>
	public bool UseRangeLimitActiveChange = true;

	private List<BulletBase> Bullets = new List<BulletBase>();
	private GameObject HitEffectPrefab;

	/// <param name="_parent">持ち主(敵の共有プールは null: 撃つたびに設定する)</param>
	public BulletController(Charactor _parent, Weapon _weapon, GameObject _root, BULLET_TYPE _type, int _num, GameObject _bullet, GameObject _hitEffect)
	{
		HitEffectPrefab = _hitEffect;

		// All three special types get the special variant of their side's layer.
		bool _special = _type == BULLET_TYPE.SPECIAL_BULLET || _type == BULLET_TYPE.ENEMY_SPECIAL_BULLET || _type == BULLET_TYPE.ENEMY_SPECIAL_BULLET_DAMAGE_PERCENT;
		LayerMaskSupport.LAYERMASK _layer = _special ? LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL : LayerMaskSupport.LAYERMASK.PLAYER_BULLET;
		// A null owner means a shared enemy pool, so it gets enemy layers. For example, an
		// EnemyCharactor owner with ENEMY_SPECIAL_BULLET gets ENEMY_BULLET_SPECIAL, and a player
		// owner with a normal type keeps PLAYER_BULLET.
		if (_parent == null || _parent is EnemyCharactor)
		{
			_layer = _special ? LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL : LayerMaskSupport.LAYERMASK.ENEMY_BULLET;
		}
		else if (_parent is SupportPartner || _parent is MultiPlayPartner)
		{
			_layer = _special ? LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL : LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET;
		}

		for (int i = 0; i < _num; i++)
		{
			// A missing prefab still gives a usable bullet: an empty object that gets a component
			// added below.
			GameObject _obj = (_bullet == null) ? new GameObject("Bullet") : Object.Instantiate(_bullet) as GameObject;
			if (_root != null)
			{
				_obj.transform.parent = _root.transform;
			}
			_obj.layer = LayerMaskSupport.getLayerNumber(_layer);

			// 弾のプレハブが持つ弾コンポーネント(無い場合は種類に合う弾)
			BulletBase _b = _obj.GetComponent<BulletBase>();
			if (_b == null)
			{
				// Both enemy special types, including the damage-percent one, get
				// EnemyBullet_Special. Any other non-special type gets Bullet_Normal.
				if (_type == BULLET_TYPE.SPECIAL_BULLET) _b = _obj.AddComponent<Bullet_Special>();
				else if (_special) _b = _obj.AddComponent<EnemyBullet_Special>();
				else _b = _obj.AddComponent<Bullet_Normal>();
			}
			// Setting has to run before the bullet is deactivated and pooled, so its controller
			// and owner are set before first use.
			_b.Setting(this, _parent, _weapon, _type);
			_b.Active = false;
			Bullets.Add(_b);
		}
	}

	public BulletBase getNonActiveBullet()
	{
		foreach (BulletBase _b in Bullets)
		{
			// Returns the first free bullet in creation order. Destroyed bullets compare equal to
			// null and are skipped.
			if (_b != null && !_b.Active)
			{
				return _b;
			}
		}
		return null;
	}

	public List<BulletBase> getAllNonActiveBullet()
	{
		return Bullets.Where(b => b != null && !b.Active).ToList();
	}

	/// <summary>
	/// 着弾エフェクト(_onGround: 地面の高さに出す)。60フレームで消える
	/// </summary>
	public void CreateHitEffect(Vector3 _position, bool _onGround)
	{
		if (HitEffectPrefab == null)
		{
			return;
		}
		if (_onGround)
		{
			// Ground hits draw the effect at height 0 rather than where the bullet dipped below
			// it.
			_position.y = 0f;
		}
		GameObject _effect = Object.Instantiate(HitEffectPrefab, _position, Quaternion.identity) as GameObject;
		AutomaticDeleteComponent.addAutomaticDeleteComponent(_effect, 60);
		// This makes the effect's Animator stop and resume with the global pause.
		PauseControllBehaviour.addPauseControllBehaviour(_effect);
	}
}

/// <summary>
/// 敵の弾の共有プール(弾の種類とリソースごと)。シーンが変わると作り直す
/// </summary>
public class EnemyBulletController
{
	private static EnemyBulletController _instance;
	public static EnemyBulletController Instance
	{
		get
		{
			// A destroyed Root compares equal to null, for example after a scene unload. A new
			// instance then brings a new root and an empty dictionary, so old controllers are
			// dropped.
			if (_instance == null || _instance.Root == null)
			{
				_instance = new EnemyBulletController();
			}
			return _instance;
		}
	}

	private GameObject Root = new GameObject("EnemyBullets");
	private Dictionary<string, BulletController> Controllers = new Dictionary<string, BulletController>();

	public void addBulletController(BULLET_TYPE _type, string _resource)
	{
		// The key joins type number and resource, as in "2000:" followed by the resource name. The
		// same resource under two types gives two pools.
		string _key = (int)_type + ":" + _resource;
		// Repeat calls keep the first pool, so calling this once per spawn is harmless.
		if (Controllers.ContainsKey(_key))
		{
			return;
		}
		// Built with no owner or weapon, so shots from this pool must use the ShootBullet overload
		// that sets both.
		Controllers.Add(_key, new BulletController(null, null, Root, _type, 50,
			SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_Bullet", true) as GameObject,
			SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_HitEffect", true) as GameObject));
	}

	public BulletController getBulletController(BULLET_TYPE _type, string _resource)
	{
		BulletController _controller;
		// Returns null when addBulletController was not called for this pair.
		Controllers.TryGetValue((int)_type + ":" + _resource, out _controller);
		return _controller;
	}
}
