/*
 * Defines special attacks that cost gauge and fire pooled bullets either at every enemy in range
 * or at random ground points. SpecialWeaponBase stores the special type and gauge cost and fixes
 * the base interval at zero. SpecialWeaponBase_TargetMulti adds a range that grows while charging;
 * its sealed UseSPWeapon calls the subclass's UseSPWeaponMulti and then resets that range. The two
 * concrete weapons each own a pool of 100 special bullets loaded from a resource name. A small
 * MonoBehaviour lets an effect object keep facing a homing target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Collider用のイベント投げ連する奴
/// </summary>
public class SpecialWeaponEffectComponent : MonoBehaviour
{
    public SpecialWeaponBase ParentWeapon { get; set; }

   public int Power;

    public bool isHoming;
    public GameObject HomingTarghet;

    /// <summary>
    /// Each frame, the object turns to face HomingTarghet while isHoming is set. With a null
    /// target, it keeps its last facing.
    /// </summary>
    public void Update()
    {
        if (isHoming && HomingTarghet != null)
        {
            transform.LookAt(HomingTarghet.transform.position);
        }
    }

}




/// <summary>
/// 特殊武器の基底
/// </summary>
public  abstract class SpecialWeaponBase : Weapon
{
    private SPECIALTYPE _spType;
    private int _UseGauge;

    /// <summary>
    /// Interval 0 is passed to the base. The gauge cost is only stored here and read back through
    /// UseGauge.
    /// </summary>
    public SpecialWeaponBase(Charactor _parent,SPECIALTYPE _type,int _useGauge, int _power, float _range) : base(_parent, _range, _power, 0)
    {
        this._type = WEAPONTYPE.SPECIALATTACK;
        
        _spType = _type;
        _UseGauge = _useGauge;
    }

    public SPECIALTYPE SPType
    {
        get
        {
            return _spType;
        }
    }
    public int UseGauge
    {
        get
        {
            return _UseGauge;
        }
    }

    public abstract void UseSPWeapon(List<Charactor> _playerSideCharacters,List<Charactor> _enemySideCharacters);

}

public abstract class SpecialWeaponBase_TargetMulti : SpecialWeaponBase
{
    /// <summary>
    /// Grows by 10 per update once StartRangeUp has been called, capped at LimitRange.
    /// </summary>
    private float weaponPoweUpRange = 0.0f;
    static readonly float LimitRange = 1000f;
    public float WeaponPoweUpRange
    {
        get { return weaponPoweUpRange; }
    }

    private bool startRangeUp = false;

    public void StartRangeUp()
    {
        startRangeUp = true;
    }

    protected override void VirtualWeaponUpdate()
    {
        if (!startRangeUp)
        {
            return;
        }

        // Each update after StartRangeUp adds 10 and clamps the result to 0–1000. The range
        // therefore reaches its cap after 100 updates and stays there.
        weaponPoweUpRange = Mathf.Clamp(weaponPoweUpRange += 10f , 0f, LimitRange);
    }

    public SpecialWeaponBase_TargetMulti(Charactor _parent, SPECIALTYPE _type, int _useGauge, int _power, float _range) : 
        base(_parent, _type, _useGauge, _power, _range)
    {

    }


    /// <summary>
    /// Sealed, so every subclass runs the same reset: after UseSPWeaponMulti returns, growth stops
    /// and the range drops back to 0 for the next charge.
    /// </summary>
    public sealed override void UseSPWeapon(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
    {
        UseSPWeaponMulti(_playerSideCharacters, _enemySideCharacters);
        startRangeUp = false;
        weaponPoweUpRange = 0f;
    }


    /// <summary>
    /// Collects characters other than the owner whose horizontal X-Z distance is within
    /// WeaponPoweUpRange. Height is ignored, so at range 300 a character 250 away on the ground
    /// plane is included.
    /// </summary>
    protected  List<Charactor> getRangeInCharacter(List<Charactor> _playerSideCharacters)
    {
        List<Charactor> l = new List<Charactor>();
        foreach(Charactor c in _playerSideCharacters)
        {
            if (ParentObject == c)
            {
                continue;
            }

            float d = (new Vector2(c.CharacterTransform.position.x,c.CharacterTransform.position.z) -
                new Vector2(ParentObject.CharacterTransform.position.x,ParentObject.CharacterTransform.position.z)).magnitude;
            if (d > WeaponPoweUpRange)
            {
                continue;
            }

            l.Add(c);
        }
        return l;
    }

    protected abstract void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters);

}




/// <summary>
/// 全敵に対しての特殊攻撃
/// </summary>
public class SpecialWeapon_AllEnemyShooting_Multi : SpecialWeaponBase_TargetMulti
{
    private BulletController BulletControl;


    /// <summary>
    /// Gauge cost is the player's max_sp, power is Value1 parsed as an integer, and Value2 is the
    /// resource name. int.Parse throws if Value1 is not a number.
    /// </summary>
    public SpecialWeapon_AllEnemyShooting_Multi(Charactor _c,PlayerVo _p) : this(_c, _p.max_sp,int.Parse(_p.SpecialWeaponData.Value1), _p.SpecialWeaponData.Value2)
    {
    }


    /// <summary>
    /// Uses a fixed Range of 500 and a pool of 100 special bullets.
    /// </summary>
    public SpecialWeapon_AllEnemyShooting_Multi(Charactor _parent,int _useGauge, int _power,string _resource)
        : base(_parent, SPECIALTYPE.DAMAGE_ALLENEMY, _useGauge, _power, 500f)
    {
        BulletControl = new BulletController(_parent, this, _parent.getCharacterRoot(), BULLET_TYPE.SPECIAL_BULLET, 100,
            SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_Bullet", true) as GameObject,
            SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_HitEffect", true) as GameObject);
        BulletControl.UseRangeLimitActiveChange = false;
    }

    protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
    {

        // Keeps non-null characters whose model centres lie within Range in 3D. Of those, it keeps
        // the active ones that are not tagged as untargetable or combo field objects.
        List<EnemyCharactor> l = _enemySideCharacters.Where(g =>
        {
            if (g == null)
            {
                return false;
            }
            return ((g.ModelCenterObjectTransform.position - ParentObject.ModelCenterObjectTransform.position).sqrMagnitude <= Range * Range);
        }).ToList().ConvertAll(e => e as EnemyCharactor).Where(e => e.Active && e.GetGameObject().tag != ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_CANNOT_TARGET) && e.GetGameObject().tag != ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO)).ToList();


        // The loop repeats the active and tag tests on the filtered list, then fires one bullet
        // per remaining enemy.
        foreach(EnemyCharactor c in l)
        {
            if (!c.Active)
            {
                continue;
            }   

            if (c.GetGameObject().tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_CANNOT_TARGET) || c.GetGameObject().tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO))
            {
                continue;
            }
            BulletBase b = BulletControl.getNonActiveBullet();
            if (b == null)
            {
                // An empty pool ends the whole attack here, including the filler shots below.
                return;
            }
            if (b is Bullet_Special)
            {
                (b as Bullet_Special).setTarget(c);
            }
            // Bullets aimed at enemies on the dummy enemy layer are moved to the dummy bullet
            // layer.
            if (c.GetGameObject().layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT))
            {
                b.gameObject.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.DUMMY_BULLET);
            }
            Vector3 dirVec = c.CharacterTransform.position - ParentObject.CharacterTransform.position;
            float dis = dirVec.magnitude;
            // Each bullet starts at an offset from the owner's model centre, turned by the owner's
            // yaw. The offset is -30 to 30 sideways, the enemy distance plus 50 to 100 upward, and
            // -200 back. For an enemy 300 away, the upward offset lies between 350 and 400.
            b.ShootBullet(10f, ParentObject.ModelCenterObjectTransform.position + Quaternion.Euler(0f, ParentObject.CharacterTransform.eulerAngles.y, 0f) *
                new Vector3(Random.Range(30, -30f), Random.Range(dis + 50f, dis + 100), -200f));
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE16_SE_TELMERIO_Attack, 0.5f, false);
            b.Active = true;
        }

        //敵が20以下なら20になるまでマズルフラッシュのみのランダム攻撃
        if(l.Count <= 20)
        {
            // Random targets lie within plus or minus MaxLine times LineSpaceX on X. On Z they
            // land 100 to 399 units ahead of the owner, because the integer Random.Range excludes
            // its maximum.
            float halfLineX = MissionMapController.MaxLine * MissionMapController.LineSpaceX;
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE16_SE_TELMERIO_Attack, 0.5f, false);
            // With 5 enemies, this adds 15 random shots. With exactly 20 enemies, it adds none.
            for (int i = 0; i < 20- l.Count; i++)
            {
                BulletBase bb = BulletControl.getNonActiveBullet();
                if (bb == null)
                {
                    return;
                }
                if (bb is Bullet_Special)
                {
                    (bb as Bullet_Special).setTarget(
                        new Vector3(Random.Range(-halfLineX, halfLineX), 0, ParentObject.CharacterTransform.position.z + Random.Range(100, 400)));
                }
                bb.ShootBullet(10f, ParentObject.ModelCenterObjectTransform.position + Quaternion.Euler(0f, ParentObject.CharacterTransform.eulerAngles.y, 0f) *
                           new Vector3(Random.Range(30, -30f), Random.Range(100f, 200), -200f));
                bb.Active = true;
            }
        }
    }
}

/// <summary>
/// Fires special bullets at random ground points ahead of the owner and ignores both character
/// lists.
/// </summary>
public class SpecialWeapon_AllRandomShooting_Multi : SpecialWeaponBase_TargetMulti
{
    private BulletController BulletControl;


    public SpecialWeapon_AllRandomShooting_Multi(Charactor _c, PlayerVo _p) : this(_c, _p.max_sp, int.Parse(_p.SpecialWeaponData.Value1), _p.SpecialWeaponData.Value2)
    {
    }

    /// <summary>
    /// Loads resources the same way as the all-enemy weapon, but leaves UseRangeLimitActiveChange
    /// at its default.
    /// </summary>
    public SpecialWeapon_AllRandomShooting_Multi(Charactor _parent, int _useGauge, int _power, string _resource)
        : base(_parent, SPECIALTYPE.DAMAGE_ALLENEMY, _useGauge, _power, 500f)
    {
        BulletControl = new BulletController(_parent, this, _parent.getCharacterRoot(), BULLET_TYPE.SPECIAL_BULLET, 100,
            SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_Bullet", true) as GameObject,
            SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(_resource + "_HitEffect", true) as GameObject);
    }

    protected override void UseSPWeaponMulti(List<Charactor> _playerSideCharacters, List<Charactor> _enemySideCharacters)
    {
        float halfLineX = MissionMapController.MaxLine * MissionMapController.LineSpaceX;

        // Fires up to ten bullets at speed 20. An empty pool ends the volley early.
        for (int i = 0; i < 10 ; i++)
        {
            BulletBase b = BulletControl.getNonActiveBullet();
            if (b == null)
            {
                return;
            }
            if (b is Bullet_Special)
            {
                (b as Bullet_Special).setTarget(
                    new Vector3(Random.Range(-halfLineX, halfLineX), 0, ParentObject.CharacterTransform.position.z + Random.Range(100, 400)));
            }            
            b.ShootBullet(20f, ParentObject.ModelCenterObjectTransform.position + Quaternion.Euler(0f, ParentObject.CharacterTransform.eulerAngles.y, 0f) *
                new Vector3(Random.Range(30, -30f), Random.Range(100f, 200), -200f));
            b.Active = true;
        }
    }
}
