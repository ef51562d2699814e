/*
 * Builds a ranged weapon for a character and fires pooled bullets from one or more muzzle points.
 * The constructor sorts the weapon into one of two kinds and binds a bullet pool: a player-side
 * weapon gets its own pool, and enemies get a controller looked up by bullet type and resource. A
 * simple weapon has one muzzle at the model centre, and a mounted weapon uses the child transforms
 * named ShootingPoint as muzzles. ShootBullet is the entry point. It either fires at once through
 * ShootBulletLocal or ShootBulletLocal_NonTarget, or starts a charge whose countdown in
 * VirtualWeaponUpdate fires the shot later. CanUse and setInterval from the base class gate when a
 * new shot may start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ShootingWeapon : Weapon
{
   
    
    /// <summary>
    /// Set once in the constructor and drives both ShootingCategory and WeaponTarget.
    /// </summary>
    private WEAPONCATEGORY WeaponType;
    private SHOOTING_WEAPON_CATEGORY ShootingCategory;
    /// <summary>
    /// Stays NON unless the category names one of the four target kinds. With NON, an enemy target
    /// passes the kind filter in ShootBulletLocal because none of its three checks match.
    /// </summary>
    private WEAPONTARGET WeaponTarget;

    private BULLET_TYPE WeaponBulletType;
    private BULLET_CATEGORY WeaponBulletCategory;

    private GameObject WeaponInstance;
    private List<GameObject> WeaponChargeEffects = new List<GameObject>();//近距離攻撃の場合多いかも
    private List<ParticleSystem> ChargeEffectPSysList = new List<ParticleSystem>();
    
    /// <summary>
    /// Muzzle objects. Each volley draws one pooled bullet per entry, so the count of this list is
    /// the volley size.
    /// </summary>
    private List<GameObject> ShootPositionObjectList;
    private BulletController BulletControl;
    
    /// <summary>
    /// Number of frames a charged shot waits. Zero or less means the weapon fires immediately and
    /// loads no charge effect.
    /// </summary>
    private int ChargeFrameDefault;

    /// <summary>
    /// Target remembered by ShootBullet for the delayed charged shot. Null makes the delayed shot
    /// untargeted.
    /// </summary>
    private Charactor ChargeShootTarget;
    /// <summary>
    /// Countdown that is decremented on every VirtualWeaponUpdate. The shot fires only on the
    /// update where it reaches exactly zero.
    /// </summary>
    private int ChargeFrame;
    public bool ShootingStop = false;

    private float _horizontalAngleLimit;
    private float _verticalAngleLimit;
    private Vector3 _shootVector;
    private float _bulletSpeed;

    /// <summary>
    /// Unpacks a weapon data object and loads the weapon model. ForcedRemovalPower is passed in the
    /// _chargeFrame position, and AngelLimit becomes the horizontal angle limit.
    /// </summary>
    public ShootingWeapon(Charactor _parent, WeaponVo _vo) : this(_parent, _vo.MountPositionIndex,
            SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_vo.WeaponResource, true) as GameObject, _vo.Type,
            _vo.BulletType, _vo.BulletResource,
            _vo.Range, _vo.Power, _vo.Interval, _vo.ForcedRemovalPower, _vo.AngelLimit, _vo.VerticalAngleLimit, _vo.ShootingVector,_vo.BulletSpeed)
    {
    }
    
    private int MountPositionIndex = -1;
    public ShootingWeapon(Charactor _parent, int _mountPositionIndex, GameObject _weaponInstance, WEAPONCATEGORY _wType, 
        BULLET_TYPE _bulletType, string _bulletResource,
        float _range, int _power, int _interval,int _chargeFrame,float _hAngleLimit,float _vAngleLimit, Vector3 _shootVector,float _bulletSpeed) 
        : base(_parent, _range, _power, _interval)
    {
        _type = WEAPONTYPE.SHOOTINGATTACK;
        WeaponType = _wType;
        // A category whose enum name contains SIMPLE is a simple weapon. Every other category,
        // such as SHOOTING_SHOOTPOS_TARGET_ALL, uses mounted muzzle points.
        ShootingCategory = WeaponType.ToString().IndexOf("SIMPLE") != -1 ?
                                    SHOOTING_WEAPON_CATEGORY.SIMPLE_WEAPON : SHOOTING_WEAPON_CATEGORY.SHOOT_POSITION_WEAPON;
        WeaponTarget = WEAPONTARGET.NON;

        ChargeFrameDefault = _chargeFrame;
        WeaponBulletType = _bulletType;

        if (WeaponType == WEAPONCATEGORY.SHOOTING_SHOOTPOS_TARGET_ALL 
            || WeaponType == WEAPONCATEGORY.SHOOTING_SIMPLE_TARGET_ALL)
        {
            WeaponTarget = WEAPONTARGET.ALL;
        }
        if (WeaponType == WEAPONCATEGORY.SHOOTING_SHOOTPOS_TARGET_GROUND 
            || WeaponType == WEAPONCATEGORY.SHOOTING_SIMPLE_TARGET_GROUND)
        {
            WeaponTarget = WEAPONTARGET.ONLY_GROUND;
        }
        if (WeaponType == WEAPONCATEGORY.SHOOTING_SHOOTPOS_TARGET_SKY 
            || WeaponType == WEAPONCATEGORY.SHOOTING_SIMPLE_TARGET_SKY)
        {
            WeaponTarget = WEAPONTARGET.ONLY_FLYING;
        }
        if (WeaponType == WEAPONCATEGORY.SHOOTING_SHOOTPOS_TARGET_FIELDOBJECT 
            || WeaponType == WEAPONCATEGORY.SHOOTING_SIMPLE_TARGET_FIELDOBJECT)
        {
            WeaponTarget = WEAPONTARGET.ONLY_FIELDOBJECT;
        }
     
        
        // The model is cloned, so each weapon owns its own instance. With a null model,
        // WeaponInstance stays null.
        WeaponInstance = (_weaponInstance == null ? null : Object.Instantiate(_weaponInstance) as GameObject);

        MountPositionIndex = _mountPositionIndex;

        _horizontalAngleLimit = _hAngleLimit;
        _verticalAngleLimit = _vAngleLimit;
        this._shootVector = _shootVector;
        this._bulletSpeed = _bulletSpeed;




        // Player-side weapons build their own pool of 50 bullets from the resource name plus
        // _Bullet and _HitEffect. Enemies register a controller for the bullet type and resource
        // pair, then fetch the controller for that pair.
        if (!(_parent is EnemyCharactor))
        {
		    BulletControl = new BulletController(
                _parent, this, 
                _parent.getCharacterRoot(), _bulletType, 50,
                SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_bulletResource + "_Bullet", true) as GameObject,
                SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_bulletResource + "_HitEffect", true) as GameObject);

        }
        else
        {
            EnemyBulletController.Instance.addBulletController(_bulletType, _bulletResource);

            BulletControl = EnemyBulletController.Instance.getBulletController(_bulletType, _bulletResource);
        }

		ShootPositionObjectList = new List<GameObject>();
        if (ShootingCategory == SHOOTING_WEAPON_CATEGORY.SIMPLE_WEAPON)
        {
			// A simple weapon gets a single muzzle at the model centre and returns before any
			// mount, layer or charge setup, so its charge effect lists stay empty.
			GameObject shootingObj = new GameObject("ShootingPoint");
			shootingObj.transform.parent = ParentObject.ModelCenterObjectTransform;
			shootingObj.transform.localPosition = Vector3.zero;
			ShootPositionObjectList.Add(shootingObj);

            return;
        }

        // Without a mount object, the constructor stops here. The muzzle list is left empty and
        // the model unparented.
        if (ParentObject.getWeaponMountPositionObject(MountPositionIndex) == null)
        {
            return;
        }
        // The model is snapped onto the mount with zero local offset and zero rotation, so the
        // mount's transform decides where it sits.
        WeaponInstance.transform.parent = ParentObject.getWeaponMountPositionObject(MountPositionIndex).transform;
        WeaponInstance.transform.localPosition = Vector3.zero;
        WeaponInstance.transform.localEulerAngles = Vector3.zero;
        //武器側の調査
        List<Transform> WeaponComponentList = new List<Transform>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Transform>(WeaponInstance, ref WeaponComponentList);

        foreach (Transform trans in WeaponComponentList)
        {
            // Every transform in the model is moved to the dummy enemy layer or the player object
            // layer, according to the owner's side.
            trans.gameObject.layer = LayerMaskSupport.getLayerNumber(
                ParentObject is EnemyCharactor ? LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT : LayerMaskSupport.LAYERMASK.PLAYER_OBJECT);
        }

        WeaponChargeEffects = new List<GameObject>();
        ChargeEffectPSysList = new List<ParticleSystem>();
        GameObject Charge = null;
        // A charged weapon needs a resource named after the bullet resource plus _Charge. If that
        // resource is missing, the constructor returns before any muzzle is collected.
        if (ChargeFrameDefault > 0)
        {
            Charge = SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_bulletResource + "_Charge", true) as GameObject;
            if (Charge == null)
            {
                return;
            }
        }


        List<Transform> WeaponShootComponentList = new List<Transform>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Transform>(_weaponInstance, ref WeaponShootComponentList);
        foreach (Transform t in WeaponShootComponentList)
        {
            // Only transforms of the passed-in weapon object whose name contains ShootingPoint
            // become muzzles.
            if (t.gameObject.name.IndexOf("ShootingPoint") == -1)
            {
                continue;
            }
            if (ChargeFrameDefault > 0)
            {
                GameObject cObj = Object.Instantiate(Charge) as GameObject;
                WeaponChargeEffects.Add(cObj);
                // The effect is placed at the muzzle position rotated by the character's rotation,
                // plus the mount's world position. It is then parented to the character so it
                // follows it.
                cObj.transform.localPosition = (ParentObject.CharacterTransform.rotation * t.transform.position) +
                    ParentObject.getWeaponMountPositionObject(MountPositionIndex).transform.TransformPoint(Vector3.zero);
                cObj.transform.parent = ParentObject.CharacterTransform;

                List<ParticleSystem> p = new List<ParticleSystem>();
                CmnSystem.getTypeComponentFromAllChildAndObject<ParticleSystem>(cObj, ref p);
                ChargeEffectPSysList.AddRange(p);
                foreach (ParticleSystem ps in p)
                {
                    // Each particle system is stopped and cleared, so the effect stays hidden
                    // until ShootBullet starts a charge.
                    ps.Stop();
                    ps.Clear();
                }
            }

            ShootPositionObjectList.Add(t.gameObject);
        }
        ShootPositionObjectList.OrderBy(g => g.name);

        CmnSystem.MobileRendererSetting(_weaponInstance);
    }


	public float HorizontalAngleLimit{
		get{
			return _horizontalAngleLimit;
		}
	}
	
	public float VerticalAngleLimit{
		get{
			return _verticalAngleLimit;
		}
	}
	
	public Vector3 ShootingVector{
		get{
			return _shootVector;
		}
	}

	public float BulletSpeed{
		get{
			return _bulletSpeed;
		}
	}
	
    private int _remainingBullet;
    public int RemainingBullet
    {
        get { return _remainingBullet; }
        set { _remainingBullet = value; }
    }


    
    /// <summary>
    /// 弾の発射
    /// </summary>
    /// <param name="_target">ターゲット</param>
    /// <returns>true:弾が発射中の数は最大量未満</returns>
    private bool ShootBulletLocal(Charactor _target)
    {
        // Target kind filter, applied only to enemy targets and only when the weapon is not ALL.
        // Ground and flying kinds accept an enemy only if its AIType lies within the given
        // inclusive enum range. The field object kind requires exactly NONACTION_FIELDOBJECT.
        if (WeaponTarget != WEAPONTARGET.ALL && _target is EnemyCharactor)
        {
            EnemyCharactor ec = _target as EnemyCharactor;

            if (WeaponTarget == WEAPONTARGET.ONLY_FIELDOBJECT)
            {
                if (ec.AIType != ENEMYAI.NONACTION_FIELDOBJECT)
                {
                    return false;
                }
            }
            if (WeaponTarget == WEAPONTARGET.ONLY_GROUND)
            {
                if (ec.AIType < ENEMYAI.ATTACK_APPROACH_MOVE_SLOW_ACCEL_1 || 
                    ec.AIType > ENEMYAI.ATTACK_APPROACH_MOVE_SLOW_ACCEL_3_DOUBLE_BUUSTER_ATTACK_1)
                {
                    return false;
                }
            }
            if (WeaponTarget == WEAPONTARGET.ONLY_FLYING)
            {
                if (ec.AIType < ENEMYAI.ATTACK_APPROACH_MOVE_FAST_KEEP_1 || ec.AIType > ENEMYAI.ATTACK_HOVERING_T_BIT_TURN_1)
                {
                    return false;
                }
            }
        }
        // The range check compares squared distances from the owner to the target's model centre.
        // With Range 100, a target 120 away gives 14400, which is above 10000, so it is rejected.
        Vector3 v = _target.ModelCenterObjectTransform.position - ParentObject.CharacterTransform.position;
        if (v.sqrMagnitude > Range * Range)
        {
            return false;
        }

        // ShootingVector is turned from the character's local space into world space and becomes
        // the centre of the aiming cone.
        Vector3 shootCenter = ParentObject.CharacterTransform.TransformDirection(ShootingVector);
        // rayonX is the angle to the target's horizontal projection, and rayonY is the angle to
        // its projection onto the Y-Z plane. Vector3.Angle returns values from 0 to 180 degrees.
        float rayonX = Vector3.Angle(shootCenter, new Vector3(v.x, 0, v.z));
        float rayonY = Vector3.Angle(shootCenter, new Vector3(0, v.y, v.z));
        //いったん絶対値にして
        rayonX = Mathf.Abs(rayonX > 180 ? rayonX - 360 : rayonX);
        rayonY = Mathf.Abs(rayonY > 180 ? rayonY - 360 : rayonY);
        //絶対値にして調査

        if (rayonX > HorizontalAngleLimit)
        {
            
            return false;
        }
        // The vertical limit applies only to non-boss enemy targets, and not at all when the owner
        // is a HuntingBattlePlayerCharacter.
        if (_target is EnemyCharactor && !(_target as EnemyCharactor).AI.isBoss)
        {
            if (!(ParentObject is HuntingBattlePlayerCharacter) &&
                rayonY > VerticalAngleLimit)
            {
                return false;
            }
        }

        // A volley starts only if the pool has at least one idle bullet per muzzle. With 4 muzzles
        // and 3 idle bullets, nothing is fired and false is returned.
        if (BulletControl.getAllNonActiveBullet().Count < ShootPositionObjectList.Count)
        {
            return false;
        }
        foreach (GameObject g in ShootPositionObjectList)
        {
            if (g == null)
            {
                continue;
            }

            BulletBase b = BulletControl.getNonActiveBullet();
            if (b == null)
            {
                continue;
            }
            // Bullet speed is the weapon's BulletSpeed plus the absolute value of the owner's
            // current speed. For example, 40 with an owner speed of -10 gives 50. The enemy
            // overload also passes the owner and this weapon.
            if (!(ParentObject is EnemyCharactor))
            {
                b.ShootBullet(BulletSpeed + Mathf.Abs(ParentObject.GetStatus().NowSpeed), g.transform.position);
            }
            else
            {
                b.ShootBullet(ParentObject, this, BulletSpeed + Mathf.Abs(ParentObject.GetStatus().NowSpeed), g.transform.position);
            }

            // Mounted muzzles are repositioned the same way as the charge effects: the muzzle
            // position rotated by the character's rotation, plus the mount's world position.
            if (ShootingCategory != SHOOTING_WEAPON_CATEGORY.SIMPLE_WEAPON)
            {
                b.BulletObjectTransform.position = ParentObject.CharacterTransform.rotation * g.transform.position +
                    ParentObject.getWeaponMountPositionObject(MountPositionIndex).transform.TransformPoint(Vector3.zero);

            }
            // Orientation is the character's world angles plus the muzzle's local angles. The
            // type-specific steps below adjust it further.
            b.BulletObjectTransform.eulerAngles = ParentObject.CharacterTransform.eulerAngles + g.transform.localEulerAngles;

            if (ParentObject is EnemyCharactor && ShootingCategory == SHOOTING_WEAPON_CATEGORY.SIMPLE_WEAPON)
            {
                // For an enemy with a simple weapon, bullet types whose value leaves remainder 0
                // or 3 when divided by 10 are turned 180 degrees in yaw. A value of 23 leaves 3
                // and is turned.
                if ((int)WeaponBulletType % 10 == 0 || (int)WeaponBulletType % 10 == 3)
                {
                    b.BulletObjectTransform.eulerAngles += new Vector3(0, 180f, 0);
                }
            } 

            // Each bullet subtype gets its own aim. Normal adds ShootingVector as a rotation,
            // TargetShoot looks at the target centre, Homing receives the target position, and
            // PlayerSideHoming receives the target character.
            if (b is Bullet_Normal)
            {
                b.BulletObjectTransform.Rotate(ShootingVector);

            }
            if (b is Bullet_TargetShoot)
            {
				b.BulletObjectTransform.LookAt(_target.ModelCenterObjectTransform.position);
            }
            if (b is Bullet_Homing)
            {
                (b as Bullet_Homing).setHomingTarget(_target.ModelCenterObjectTransform.position, 30f, 0, 0);
            }
            if (b is Bullet_PlayerSideHoming)
            {
                (b as Bullet_PlayerSideHoming).SetHomingTarget(_target);
            }

            // The bullet is activated last, after its position and aim are set.
            b.Active = true;
        }

        return true;
    }
    
    /// <summary>
    /// Fires a volley with no target, range or angle checks. The same idle-bullet check as in
    /// ShootBulletLocal applies.
    /// </summary>
    private bool ShootBulletLocal_NonTarget()
    {
        if (BulletControl.getAllNonActiveBullet().Count < ShootPositionObjectList.Count)
        {
            return false;
        }
        foreach (GameObject g in ShootPositionObjectList)
        {
            if (g == null)
            {
                continue;
            }

            BulletBase b = BulletControl.getNonActiveBullet();
            if (b == null)
            {
                continue;
            }

            if (!(ParentObject is EnemyCharactor))
            {
                b.ShootBullet(BulletSpeed + Mathf.Abs(ParentObject.GetStatus().NowSpeed), g.transform.position);
            }
            else
            {
                b.ShootBullet(ParentObject, this, BulletSpeed + Mathf.Abs(ParentObject.GetStatus().NowSpeed), g.transform.position);
            }

            if (ShootingCategory != SHOOTING_WEAPON_CATEGORY.SIMPLE_WEAPON)
            {
                b.BulletObjectTransform.position = (ParentObject.CharacterTransform.rotation * g.transform.position) +
                    ParentObject.getWeaponMountPositionObject(MountPositionIndex).transform.TransformPoint(Vector3.zero);

                // Mounted muzzles take the summed local angles of the character and its parent
                // instead of the muzzle's own angles.
                b.BulletObjectTransform.localEulerAngles = ParentObject.CharacterTransform.parent.gameObject.transform.localEulerAngles +  ParentObject.CharacterTransform.localEulerAngles;
            }
            else
            {
                // Simple weapons aim at a point 5 units ahead along the character's forward
                // direction.
                b.BulletObjectTransform.LookAt(b.transform.position + ParentObject.CharacterTransform.TransformDirection(Vector3.forward)*5f);
            }


            b.Active = true;
        }

        return true;
    }

    /// <summary>
    /// Returns false while the base class reports the weapon unusable. A charged weapon returns
    /// true at once and starts the cooldown and charge effects, but the bullet leaves only when the
    /// countdown ends. Target, range and angle are checked at that later moment, not here.
    /// </summary>
    public bool ShootBullet(Charactor _target)
    {
        if (!CanUse)
        {
            return false;
        }
        if (ChargeFrameDefault > 0)
        {
            ChargeShootTarget = _target; 
            ChargeFrame = ChargeFrameDefault;
            CanUse = false;
            setInterval();

            foreach (ParticleSystem ps in ChargeEffectPSysList)
            {
                // Calling Clear and Stop before Play restarts the charge effect from its beginning
                // on every charge.
                ps.Clear();
                ps.Stop();
                ps.Play();
            }
            return true;
        }
        else
        {

            // A null target selects the untargeted volley.
            if (_target != null)
            {
                if (!ShootBulletLocal(_target))
                {
                    // A rejected shot returns before the cooldown starts, so the caller can try
                    // again on the next call.
                    return false;
                }
            }
            else
            {
                if (!ShootBulletLocal_NonTarget())
                {
                    return false;
                }
            }
                
        }
        // The cooldown starts only after a successful immediate volley.
        CanUse = false;
        setInterval();

        return true;
    }

    protected override void VirtualWeaponUpdate()
    {
        // The decrement happens before the comparison. With ChargeFrame 30, the shot fires on the
        // 30th update after ShootBullet. The delayed shot's result is discarded, so a rejected
        // charged shot is simply dropped.
        if (--ChargeFrame == 0)
        {
            if (ChargeShootTarget != null)
            {
                ShootBulletLocal(ChargeShootTarget);
            }
            else
            {
                ShootBulletLocal_NonTarget();
            }
        }
    }


}
