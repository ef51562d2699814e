/*
 * Base class for pooled bullets. The controller calls Setting once when it builds the pool. A
 * weapon calls ShootBullet to set speed and start point, then sets Active true. Each unpaused
 * frame, Update runs the subclass hook and moves the bullet forward. It then deactivates the
 * bullet below ground or out of range. Trigger hits on the opposing side's layers spawn a hit
 * effect and deactivate the bullet unless it penetrates. Going inactive is the only way a bullet
 * returns to its pool.
 */
using UnityEngine;

/// <summary>
/// 弾の基底。Active の間、毎フレーム BulletUpdate の後に前方へ Speed 進む。
/// 相手側のキャラに当たるか、地面(y &lt; 0)に届くか、武器の射程を出ると非アクティブ(プールに戻る)になる
/// </summary>
public abstract class BulletBase : MonoBehaviour
{
	protected BulletController ParentBulletController;
	private Charactor ParentCharacter;
	private Weapon ParentWeapon;
	private BULLET_TYPE _bulletType;
	/// <summary>
	/// Units moved per frame, with no deltaTime scaling. A speed of 20 moves the bullet 20 units
	/// each frame, whatever the frame rate.
	/// </summary>
	private float Speed = 0f;
	private bool Penetration = false;

	protected abstract void BulletInitialize();
	protected abstract void BulletUpdate();
	protected abstract void abstractCollisionEvent_Enter(Collision _collision);
	protected abstract void abstractCollisionEvent_Stay(Collision _collision);
	protected abstract void abstractCollisionEvent_Exit(Collision _collision);
	protected abstract void abstractTriggerEvent_Enter(Collider _collider);
	protected abstract void abstractTriggerEvent_Stay(Collider _collider);
	protected abstract void abstractTriggerEvent_Exit(Collider _collider);

	/// <summary>
	/// プールに入れるときに BulletController が呼ぶ
	/// </summary>
	public void Setting(BulletController _controller, Charactor _parent, Weapon _weapon, BULLET_TYPE _type)
	{
		ParentBulletController = _controller;
		ParentCharacter = _parent;
		ParentWeapon = _weapon;
		_bulletType = _type;
		// Runs after the owner, weapon and type are stored, so a subclass can read them while
		// initializing.
		BulletInitialize();
	}

	public bool Active
	{
		// The pool picks bullets whose GameObject is inactive, so this flag is also what frees a
		// bullet for reuse.
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	public BULLET_TYPE BulletType
	{
		get { return _bulletType; }
	}

	public Transform BulletObjectTransform
	{
		get { return transform; }
	}

	protected Transform BulletTransform
	{
		get { return transform; }
	}

	/// <summary>
	/// ダメージ計算用に撃った武器を返す
	/// </summary>
	public Weapon getWeaponData()
	{
		return ParentWeapon;
	}

	/// <summary>
	/// true で相手に当たっても消えない
	/// </summary>
	public void SettingPenetration(bool _penetration)
	{
		Penetration = _penetration;
	}

	public void ShootBullet(float _speed, Vector3 _position)
	{
		Speed = _speed;
		transform.position = _position;
	}

	/// <summary>
	/// 敵の共有プールの弾: 撃ったキャラと武器を毎回設定する
	/// </summary>
	public void ShootBullet(Charactor _parent, Weapon _weapon, float _speed, Vector3 _position)
	{
		// Shared enemy pools are built with no owner or weapon, so each shot must supply them.
		// Otherwise damage lookup and the range check have nothing to use.
		ParentCharacter = _parent;
		ParentWeapon = _weapon;
		ShootBullet(_speed, _position);
	}

	protected void Update()
	{
		if (PauseControllBehaviour.Pause)
		{
			return;
		}
		// The subclass hook runs before the Active check, so a bullet it deactivates this frame
		// skips movement and the ground and range checks.
		BulletUpdate();
		if (!Active)
		{
			return;
		}
		transform.position += transform.forward * Speed;
		// Below ground the bullet is freed, and its hit effect is drawn at height 0.
		if (transform.position.y < 0f)
		{
			Active = false;
			ParentBulletController.CreateHitEffect(transform.position, true);
			return;
		}
		// Compares squared distances to avoid a square root. With Range 30, the bullet stops once
		// its squared distance from the owner exceeds 900. Pools without an owner skip this check,
		// and no hit effect is shown here.
		if (ParentBulletController.UseRangeLimitActiveChange && ParentCharacter != null && ParentWeapon != null && ParentCharacter.CharacterTransform != null
			&& (transform.position - ParentCharacter.CharacterTransform.position).sqrMagnitude > ParentWeapon.Range * ParentWeapon.Range)
		{
			Active = false;
		}
	}

	/// <summary>
	/// 敵側の弾はプレイヤー側のキャラに、それ以外の弾は敵側のキャラに当たる
	/// </summary>
	private bool isHitTarget(int _layer)
	{
		// The layer BulletController gave the bullet decides its side. Both enemy bullet layers
		// hit player and support characters only.
		if (gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_BULLET)
			|| gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL))
		{
			return _layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.PLAYER_OBJECT)
				|| _layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT);
		}
		// Every non-enemy bullet layer also hits field objects and dummy enemies, besides enemies.
		return _layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT)
			|| _layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.FIELD_OBJECT)
			|| _layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT);
	}

	protected void OnTriggerEnter(Collider _collider)
	{
		if (!Active)
		{
			return;
		}
		// The subclass hook sees every trigger, including ones on layers this bullet does not hit.
		abstractTriggerEvent_Enter(_collider);
		if (!isHitTarget(_collider.gameObject.layer))
		{
			return;
		}
		ParentBulletController.CreateHitEffect(transform.position, false);
		// A penetrating bullet stays active and can hit more targets, and spawn more effects,
		// until range or ground frees it.
		if (!Penetration)
		{
			Active = false;
		}
	}
	protected void OnTriggerStay(Collider _collider) { abstractTriggerEvent_Stay(_collider); }
	protected void OnTriggerExit(Collider _collider) { abstractTriggerEvent_Exit(_collider); }
	protected void OnCollisionEnter(Collision _collision) { abstractCollisionEvent_Enter(_collision); }
	protected void OnCollisionStay(Collision _collision) { abstractCollisionEvent_Stay(_collision); }
	protected void OnCollisionExit(Collision _collision) { abstractCollisionEvent_Exit(_collision); }
}
