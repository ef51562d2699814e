/*
 * Base class for game characters: it builds a character's scene hierarchy and model in its
 * constructor, then runs shared per-frame behaviour in CharacterUpdate, which ends by calling the
 * derived class's abstractCharacterUpdate. The constructor loads and instantiates the model, finds
 * or creates weapon mounts, a center object and its clone, and a shoot position, creates effects,
 * and wires the derived collision handlers through a listener component. CharacterUpdate applies
 * the gravity routine chosen by the TelmerioType setter and runs the damage flash and forced
 * movement. It also counts down invulnerability, action stop and stat boosts, firing subscribed
 * delegates when they end. Damage, Heal and the static CalcDamage overloads read and write the
 * current Status, while the weapon list keeps cached minimum and maximum ranges.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// キャラクタークラス
/// </summary>
public abstract class Charactor
{
    // 飛行時の地面からのオフセット
    public static float FlyingcharacterPosition = 50f;

    // アニメーション状態
    private enum ANIMATION_STATUS
    {
        WAIT = 0,
        WALK = 1,
        RUN = 2,
        ATTACK = 3,
    }

    // 派生クラスで実装する
    protected abstract void abstractCharacterUpdate();
    /// <summary>
    /// The constructor passes these handlers to CollisionEventListenerCharacter, so collision and
    /// trigger callbacks on the model reach the derived class; Damage clears them from the listener
    /// when the character dies.
    /// </summary>
    protected abstract void CollisionEvent_Enter(Collision _collision);
    protected abstract void CollisionEvent_Exit(Collision _collision);
    protected abstract void CollisionEvent_Stay(Collision _collision);
    protected abstract void TriggerEvent_Enter(Collider _collider);
    protected abstract void TriggerEvent_Exit(Collider _collider);
    protected abstract void TriggerEvent_Stay(Collider _collider);

    // 原点からのアディショナルキャラクター座標
    private Vector3 AdditionCharacterPosition = Vector3.zero;

    // ゾイドID
    private int _TelmerioID = 0;
    public int TelmerioID
    {
        get { return _TelmerioID; }
        set { _TelmerioID = value; }
    }
    // アディショナルキャラクター座標設定（原点からのオフセット）
    public void setAdditionCharacterPosition(Vector3 _vec,bool _isSettingNow = false)
    {
        // Stores the offset that both gravity routines add to the ground height each frame; with
        // _isSettingNow the current transform is also shifted by the whole vector, added rather
        // than assigned, so calling it twice with true moves the character twice.
        AdditionCharacterPosition = _vec;
        if (_isSettingNow)
        {
            CharacterTransform.position += _vec;
        }
    }

    // ゾイドタイプ（ゾイドのタイプが陸空でキャラクターが地面にめり込まないかどうかを判定するのに使用）
    private TELMERIO_TYPE _TelmerioType = TELMERIO_TYPE.NONE;
    public TELMERIO_TYPE TelmerioType
    {
        get { return _TelmerioType; }
        set
        {
            _TelmerioType = value; 
            
            // Picks the gravity routine CharacterUpdate invokes: NONE removes gravity entirely,
            // the three GROUND_ values use ground snapping, and every other value falls through to
            // the flying routine that hovers AdditionCharacterPosition.y above the ground.
            if(_TelmerioType == TELMERIO_TYPE.NONE)
            {
                GravityControl = null; 
                return;
            }
            if (_TelmerioType == TELMERIO_TYPE.GROUND_POWER || _TelmerioType == TELMERIO_TYPE.GROUND_DEFENCE || _TelmerioType == TELMERIO_TYPE.GROUND_SPEED)
            {
                GravityControl = new Action(GravityControl_GroundTypeCharacter);
                return; 
            }
            GravityControl = new Action(GravityControl_FlyingTypeCharacter); 
        }
    }

    // モデル名
    protected string ModelName;

    // キャラクター名
    public string CharacterName
    {
        get { return ModelName; }
    }

    // キャラクターID
    public int CharaId { get; set; }

    // エフェクト
    public EffectObject ef { get; set; }

    // キャラククラスの親子関係を作るためのゲームオブジェクト（以下のルート）
    private GameObject CharacterRootObject = null;

    // キャラクターの親子関係で生成するオブジェクトを取得する
    public GameObject getCharacterRoot()
    {
        return CharacterRootObject;
    }

    // キャラクターの親になるオブジェクトの子オブジェクト
    private string CharacterParentObjectName;
    private GameObject _CharacterParentObject = null;

    // キャラクターの親になるオブジェクトの取得
    public GameObject CharacterParentObject
    {
        get { return _CharacterParentObject; }
    }


    /* ゲームオブジェクト情報管理
    ** aobj : キャラクター情報だけを持つオブジェクト
    ** robj : ゾイド情報だけを持つオブジェクト
    */
    private GameObject Obj = null;

    // robjを取得する
    public GameObject GetGameObject()
    {
        // After the constructor finishes, Obj refers to the instantiated model rather than the
        // container object, so this returns the same object as getModelObject; setGameObject keeps
        // the two equal as well.
        return Obj;
    }

    // モデルのインスタンス
    protected UnityEngine.GameObject ModelInstance = null;

    // モデルのインスタンスを取得する
    public GameObject getModelObject()
    {
        return ModelInstance;
    }

    // キャラクターの中心位置にあたるオブジェクト
    private GameObject CenterPositionObject = null;
    private Transform CenterPositionObjectTransform = null;
    // 中心位置オブジェクトの複製（モデルの動きに影響されない）
    private GameObject CenterPositionObjectClone = null;

    public GameObject ModelCenterObject
    {
        get { return CenterPositionObject; }
        set { CenterPositionObject = value; }
    }
    public Transform ModelCenterObjectTransform
    {
        get { return CenterPositionObjectTransform; }
        set { CenterPositionObjectTransform = value; }
    }
    public GameObject NonMovedPositionCenterObject
    {
        get { return CenterPositionObjectClone; }
        set { CenterPositionObjectClone = value; }
    }

    // 当たり判定のイベントリスナー
    protected CollisionEventListenerCharacter CollisionEventListener;

    // robjのセッター
    protected void setGameObject(GameObject _obj)
    {
        // Swaps in an existing object as both container and model, then repeats the constructor's
        // hierarchy steps: it reparents under the parent object named in the constructor,
        // recreating it under Chara if it no longer exists, and rebuilds the renderer cache,
        // weapon mounts, center object and its clone from the new object.
        Obj = _obj;
        ModelInstance = _obj;
        characterTransform = Obj.transform;
        characterRigidbody = Obj.rigidbody;

        // キャラクターの親子関係で生成するルートオブジェクトを取得
        CharacterRootObject = GameObject.Find("Chara").gameObject;
        // キャラクターの親子関係で生成する親オブジェクトを取得（ない場合はルートオブジェクトから子に生成）
        _CharacterParentObject = GameObject.Find(CharacterParentObjectName);
        if (_CharacterParentObject == null) {
            GameObject _charaParentObj = new GameObject();
            _charaParentObj.transform.name = CharacterParentObjectName;
            _charaParentObj.transform.parent = CharacterRootObject.transform;
            _charaParentObj.transform.localPosition = Vector3.zero; 
            _CharacterParentObject = _charaParentObj;
        }
        // キャラクターのオブジェクトを親オブジェクトの子に設定
        Obj.transform.parent = _CharacterParentObject.transform;

        // 本体が持っていたアニメーターを設定する
        Anim = _obj.GetComponent<Animator>();

        // 本体が持っているレンダラーを取得する
        AllSkinnedMeshRenderer = new List<SkinnedMeshRenderer>();
        CmnSystem.getTypeComponentFromAllChildAndObject<SkinnedMeshRenderer>(GetGameObject(), ref AllSkinnedMeshRenderer);

        List<Transform> trans = new List<Transform>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Transform>(_obj, ref trans);
        // Cleared first because the constructor already filled the list from the previous model;
        // without this, mounts from both models would be mixed.
        WeaponMountPointObjects.Clear();
        foreach (Transform t in trans)
        {
            if (t.gameObject.name.IndexOf("WeaponMount") == -1)
                continue;
            WeaponMountPointObjects.Add(t.gameObject);
        }
        WeaponMountPointObjects.Sort((a, b) =>
        {
            // Orders mounts by the number after the first 12 characters of the name; WeaponMount
            // is 11 characters, so one separator character is skipped, e.g. WeaponMount_2 sorts by
            // 2. A name without a parseable number at that position makes int.Parse throw.
            return int.Parse(a.name.Substring(12)) - int.Parse(b.name.Substring(12));
        });

        // Reset so the search below can tell whether the new object carries its own center marker.
        CenterPositionObject = null;

        // キャラクターの中心位置にあたるオブジェクトを取得
        foreach (Transform t in trans)
        {
            if (t.gameObject.name.IndexOf("ModelCenterObject") == -1)
                continue;
            CenterPositionObject = t.gameObject;
            CenterPositionObjectTransform = t.gameObject.transform;
            break;
        }
        // 存在しなかった場合は生成する
        if (CenterPositionObject == null)
        {
            // Fallback center: placed under AllCtrl when the model has it, otherwise directly
            // under the model root, 10 units above the model's origin in world space.
            Transform trform = ModelInstance.transform.FindChild("AllCtrl");
            CenterPositionObject = new GameObject();
            CenterPositionObject.name = "CenterPositionObject";
            CenterPositionObjectTransform = CenterPositionObject.transform;
            CenterPositionObjectTransform.parent = (trform == null) ? ModelInstance.transform : trform;
            CenterPositionObjectTransform.position = ModelInstance.transform.position + new Vector3(0, 10, 0);
            CenterPositionObjectTransform.localScale = Vector3.one;
        }
        // 動かない場所で一回離して取得できるようにする
        CenterPositionObjectClone = new GameObject("CenterPositionObject(Clone)");
        // The clone first takes the center's parent and local position, then is reparented to the
        // character transform; Unity's parent setter keeps world position, so it stays at the
        // center's current spot but afterwards follows only the root, not animated child bones.
        CenterPositionObjectClone.transform.parent = CenterPositionObject.transform.parent;
        CenterPositionObjectClone.transform.localPosition = CenterPositionObject.transform.localPosition;
        CenterPositionObjectClone.transform.parent = CharacterTransform;
    }

    // aobjを削除する
    protected void DestroyGameObject()
    {
        // Destroys whatever Obj refers to at the time, which after construction is the model
        // instance rather than the container created by the constructor.
        GameObject.Destroy(Obj);
    }

    // 発射地点オブジェクト
    protected GameObject ShootPosObject;

    // 発射地点オブジェクトのゲッター
    public GameObject GetShootPosObject()
    {
        return ShootPosObject;
    }

    // 状態
    private Status DefaultStatus = new Status(0, 0, 0, 0, 0f, 0);
    private Status CharaStatus = new Status(0, 0, 0, 0, 0f, 0);

    // 初期ステータスを取得する
    public Status GetDefaultStatus()
    {
        return DefaultStatus;
    }
    // 現在のステータスを取得する
    public Status GetStatus()
    {
        return CharaStatus;
    }
    // 初期ステータスを設定する（現在のステータスにも反映する）
    public void SetDefaultStatus(Status status)
    {
        // Copies field by field into the instance this class owns, then calls SetStatus so the
        // current status starts from the same values; the default LifePoint later caps Heal and
        // sizes percentage damage.
        DefaultStatus.LifePoint = status.LifePoint;
        DefaultStatus.SkillPoint = status.SkillPoint;
        DefaultStatus.Power = status.Power;
        DefaultStatus.Defense = status.Defense;
        DefaultStatus.NowSpeed = status.NowSpeed;
        DefaultStatus.LiveStatus = status.LiveStatus;
        SetStatus(status);
    }
    // 現在のステータスを設定する（残り体力があればそちらを使う）
    public void SetStatus(Status status)
    {
        CharaStatus.LifePoint = status.LifePoint;
        // A positive RestLifePoint replaces LifePoint as the current life, e.g. LifePoint 500 with
        // RestLifePoint 120 starts at 120; zero or less keeps the full LifePoint.
        if (status.RestLifePoint > 0)
            CharaStatus.LifePoint = status.RestLifePoint;
        CharaStatus.SkillPoint = status.SkillPoint;
        CharaStatus.Power = status.Power;
        CharaStatus.Defense = status.Defense;
        CharaStatus.NowSpeed = status.NowSpeed;
        CharaStatus.LiveStatus = status.LiveStatus;
    }

    /* 非ダメージモード
    **
    ** 読込時のキャラの点滅を防ぐ
    ** プレイヤーバトル時にゾイドが点滅しないようにする
    */
    private bool NonDamageFlag = false;
    private int NonDamageFrame = 0;
    public bool isNonDamage
    {
        get { return NonDamageFlag; }
    }
    public int NonDamageFrameNum
    {
        get { return NonDamageFrame; }
    }
    // 非ダメージモードのフレーム指定Set
    public void SetNonDamageFrame(int _frame, bool _overrideFrame = true)
    {
        // With _overrideFrame false an active invulnerability is left untouched, and a count of
        // zero or less never starts it. CharacterUpdate counts NonDamageFrame down and clears the
        // flag when it reaches zero, so 30 ends on the 30th update.
        if (_overrideFrame || !NonDamageFlag)
        {
            if (_frame <= 0)
                return;
            NonDamageFlag = true;
            NonDamageFrame = _frame;
        }
    }
    // 非ダメージモードをリセット
    public void ResetNonDamageFrame()
    {
        NonDamageFlag = false;
        NonDamageFrame = 0;
    }

    // 非ダメージモード終了時の処理メソッドを呼出すのに使うデリゲート
    private Action NonDamageFrameFinishDelegate = null;
    public void setNonDamageFrameFinishDelegate(Action _a)
    {
        // Subscribers run each time invulnerability expires in CharacterUpdate, not when
        // ResetNonDamageFrame clears it.
        NonDamageFrameFinishDelegate += _a;
    }
    public void unsetNonDamageFrameFinishDelegate(Action _a)
    {
        NonDamageFrameFinishDelegate -= _a;
    }

    /* 動作停止モード
    */
    private bool ActionStopFlag = false;
    private int ActionStopFrame = 0;
    public bool isActionStop
    {
        get { return ActionStopFlag; }
    }
    public int ActionStopFrameNum
    {
        get { return ActionStopFrame; }
    }
    // 動作停止のフレーム指定Set
    public void SetActionStopFrame(int _frame, bool _overrideFrame = true)
    {
        // Unlike SetNonDamageFrame this accepts any count; CharacterUpdate clamps the countdown at
        // zero, so a count of zero or less ends the stop on the next update and still fires the
        // finish delegates.
        if (_overrideFrame || !ActionStopFlag)
        {
            ActionStopFlag = true;
            ActionStopFrame =_frame;
        }
    }

    // 動作停止モード終了時の処理メソッドを呼出すのに使うデリゲート
    private Action ActionStopFrameFinishDelegate = null;
    public void setActionStopFrameFinishDelegate(Action _a)
    {
        ActionStopFrameFinishDelegate += _a;
    }
    public void unsetActionStopFrameFinishDelegate(Action _a)
    {
        ActionStopFrameFinishDelegate -= _a;
    }

    // キャラクターダメージ時の処理メソッドを呼出すのに使うデリゲート
    private System.Action<Charactor> CharacterDamageDelegate = null;
    public void setDamageDelegate(Action<Charactor> _delegate)
    {
        // Called from Damage right after life is reduced, including the killing hit, unless
        // _callDamageDelegate is false.
        CharacterDamageDelegate += _delegate;
    }
    public void unsetDamageDelegate(Action<Charactor> _delegate)
    {
        CharacterDamageDelegate -= _delegate;
    }
    // キャラクター死亡時の処理メソッドを呼出すのに使うデリゲート
    private System.Action<Charactor> CharacterDeadDelegate = null;
    public void setDeadDelegate(Action<Charactor> _delegate)
    {
        // After the first transition to DEAD, Damage sets this chain to null, so earlier
        // subscribers are not called again for later deaths unless they register anew.
        CharacterDeadDelegate += _delegate;
    }
    public void unsetDeadDelegate(Action<Charactor> _delegate)
    {
        CharacterDeadDelegate -= _delegate;
    }

    // キャラクタートランスフォーム
    private Transform characterTransform;
    public Transform CharacterTransform
    {
        get { return characterTransform; }
        set { characterTransform = value; }
    }
    // キャラクターリジッドボディ
    private Rigidbody characterRigidbody;
    public Rigidbody CharacterRigidBody
    {
        get { return characterRigidbody; }
        set { characterRigidbody = value; }
    }

    // 通常時に使用するマテリアル（シェーダーが変更されているのでキャッシュを使用する）
    private UnityEngine.Material NormalMaterial = null;
    // ダメージ時に変更するマテリアル（シェーダーが変更されているのでキャッシュを使用する）
    private UnityEngine.Material DamageMaterial = null;

    // モデルのマテリアルすべて（ゾイドモデルの大元が複数マテリアルを所有しているため
    // 　モデルのマテリアルすべてに対する処理のために用意してある
    private List<SkinnedMeshRenderer> AllSkinnedMeshRenderer = null;
    // 新規にマテリアルリストに追加する
    public void AdditionSkinnedMeshRenderer(SkinnedMeshRenderer _renderer)
    {
       // Renderers added here take part in the damage flash and color reset in CharacterUpdate and
       // Damage; ResetModelMaterial does not read this list but collects renderers from the object
       // hierarchy again.
       AllSkinnedMeshRenderer.Add(_renderer);
    }

    // アニメーター
    protected Animator Anim = null;
    public Animator CharacterAnimator
    {
        get { return Anim; }
    }

    // キャラクター重力パラメーター
    protected float GravityNum = 0.0f;
    // ジャンプしているかどうかのフラグ
    private bool _isJump;
    public bool isJump
    {
        get { return _isJump; }
    }
    // 重力による移動量を任意に変更する
    public void AddMoveAdditionVector(Vector3 _add)
    {
        // Accumulates onto the extra vector that MoveChara adds to every move; CharacterUpdate
        // lowers its y by GravityNum each frame while it is positive.
        MoveAdditionVector += _add; 
    }

    // ジャンプ処理の開始終了時に使用する
    private Action JumpStartDelegate = null;
    public void setJumpStartDelegate(Action _a)
    {
        JumpStartDelegate += _a;
    }
    public void unsetJumpStartDelegate(Action _a)
    {
        JumpStartDelegate -= _a;
    }
    private Action JumpFinishDelegate = null;
    public void setJumpFinishDelegate(Action _a)
    {
        JumpFinishDelegate += _a;
    }
    public void unsetJumpFinishDelegate(Action _a)
    {
        JumpFinishDelegate -= _a;
    }

    // 共通システム
    public CmnSystem cmnSystem { get; set; }

    // 武器管理リスト
    private List<Weapon> WeaponList = new List<Weapon>();
    /// <summary>
    /// Typed views of WeaponList, rebuilt from the whole list on every AddWeapon.
    /// </summary>
    private List<ShootingWeapon> ShootingWeaponList = new List<ShootingWeapon>();
    private List<DirectAttackWeaponBase> DirectAttackWeaponList = new List<DirectAttackWeaponBase>();
    // 出すものは省略、一番射程が長い武器、一番射程が短いの武器
    private float MaxWeaponRange = -1;
    private float MinimumWeaponRange = -1;
    // 一応特殊武器も
    private float MaxSpecialWeaponRange = -1;
    private float MinimumSpecialWeaponRange = -1;
    // 特殊武器
    private SpecialWeaponBase SPWeapon;

    // 武器を設置する場所のLISTをGetする
    protected List<GameObject> WeaponMountPointObjects = new List<GameObject>();

    // ステータスを増加させている時の演出用EFFECT_OBJECT
    protected EffectObject StatusUpEffect = null;
    // ステータスアップ状態変数
    private int _StatusUpPowerFrame = -1;
    /// <summary>
    /// A rate of 1 means no boost; a frame count of -1 means no timer is running.
    /// </summary>
    private float _StatusUpPowerRate = 1.0f;
    private int _StatusUpDefenceFrame = -1;
    private float _StatusUpDefenceRate = 1.0f;
    private int _StatusKeepMaxSppedFrame = -1;
    private float _StatusUpMaxSpeedRate = 1.0f;
    private int _StatusChangeWeaponIntervalFrame = -1;
    private float _StatusChangeWeaponIntervalRate = 1.0f;

    // 所持武器の中で一番長い射程を取得する
    public float getMaxWeaponRange()
    {
        return MaxWeaponRange;
    }
    // 所持武器の中で一番短い射程を取得する
    public float getMinimumWeaponRange()
    {
        return MinimumWeaponRange;
    }
    // 特殊武器の一番長い射程を取得する
    public float getMaxSpecialWeaponRange()
    {
        return MaxSpecialWeaponRange;
    }
    // 特殊武器の一番短い射程を取得する
    public float getMinimumSpecialWeaponRange()
    {
        return MinimumSpecialWeaponRange;
    }

    // 武器を追加する
    public void AddWeapon(Weapon weapon)
    {
        // Appends, then rebuilds both typed lists from the whole weapon list by Type, so weapons
        // of other types appear only in WeaponList; finally recalculates ranges and re-sorts
        // WeaponList by range.
        WeaponList.Add(weapon);
        ShootingWeaponList.Clear();
        DirectAttackWeaponList.Clear();
        WeaponList.Where(w => w.Type == WEAPONTYPE.SHOOTINGATTACK).ToList().ForEach(w =>
            {
                ShootingWeaponList.Add(w as ShootingWeapon);
            });
        WeaponList.Where(w => w.Type == WEAPONTYPE.DIRECTATTACK).ToList().ForEach(w =>
            {
                DirectAttackWeaponList.Add(w as DirectAttackWeaponBase);
            });
        UpdateWeaponMaxAndMiniRange();
    }
    // 武器を外す
    public void RemoveWeapon(Weapon weapon)
    {
        // Ranges are recalculated only when the removed weapon's range equals the current maximum
        // or minimum, since only then can either of them change.
        WeaponList.Remove(weapon);
        if (MaxWeaponRange == weapon.Range || MinimumWeaponRange == weapon.Range)
        {
            UpdateWeaponMaxAndMiniRange();
        }
    }
    public List<Weapon> getWeaponList()
    {
        return WeaponList;
    }

    // 武器を設置する場所のオブジェクトを取得する（範囲外はnull）
    public GameObject getWeaponMountPositionObject(int _index)
    {
        // Indexes the mount list, which is sorted by the number in each mount's name; an index at
        // or past the count returns null.
        if (WeaponMountPointObjects.Count <= _index)
            return null;
        return WeaponMountPointObjects[_index];
    }

    // 最大射程と最小射程を更新し、射程の短い順に並べる
    private void UpdateWeaponMaxAndMiniRange()
    {
        // -1 marks no weapon, so with an empty list both ranges stay -1. For ranges 30, 10 and 50
        // the loop ends with max 50 and min 10, and the sort then orders WeaponList from shortest
        // to longest range.
        MaxWeaponRange = -1f;
        MinimumWeaponRange = -1f;
        foreach (Weapon w in WeaponList)
        {
            if (MaxWeaponRange == -1f || MaxWeaponRange < w.Range)
                MaxWeaponRange = w.Range;
            if (MinimumWeaponRange == -1f || MinimumWeaponRange > w.Range)
                MinimumWeaponRange = w.Range;
        }
        WeaponList.Sort((a, b) =>
        {
            return Mathf.FloorToInt(a.Range - b.Range);
        });
    }

    // 特殊武器を設定する
    public void setSPWeapon(SpecialWeaponBase weapon)
    {
        // The single special weapon's range serves as both its maximum and minimum.
        SPWeapon = weapon;
        MaxSpecialWeaponRange = SPWeapon.Range;
        MinimumSpecialWeaponRange = SPWeapon.Range;
    }
    public SpecialWeaponBase getSPWeapon()
    {
        return SPWeapon;
    }

    // ステータス増加によるパワーアップ処理（フレーム指定）
    public float StatusUpPowerRate
    {
        get { return _StatusUpPowerRate; }
    }
    public void SetStatusUpPower(int _frame, float _rate)
    {
        // A new power boost is ignored only while one is still counting down with a higher rate;
        // with 1.5 active, 1.2 is ignored but 2.0 replaces it and restarts the countdown. An equal
        // rate refreshes the timer.
        if (_StatusUpPowerFrame > 0 && _StatusUpPowerRate > _rate)
            return;
        _StatusUpPowerFrame = _frame;
        _StatusUpPowerRate = _rate;
    }
    // ステータス増加によるディフェンスアップ処理（フレーム指定）
    public float StatusUpDefenceRate
    {
        get { return _StatusUpDefenceRate; }
    }
    public void SetStatusUpDefence(int _frame, float _rate)
    {
        // Same rule as power: a lower rate cannot replace an active higher one.
        if (_StatusUpDefenceFrame > 0 && _StatusUpDefenceRate > _rate)
            return;
        _StatusUpDefenceFrame = _frame;
        _StatusUpDefenceRate = _rate;
    }
    // ステータス増加に寄るスピード上昇（フレーム指定）
    public float StatusUpSpeedRate
    {
        get { return _StatusUpMaxSpeedRate; }
    }
    public void SetStatusKeepMaxSpped(int _frame, float _rate)
    {
        // Unlike power and defence, speed and weapon interval boosts always overwrite the current
        // rate and timer, even with a lower rate.
        _StatusKeepMaxSppedFrame = _frame;
        _StatusUpMaxSpeedRate = _rate;
    }
	// ステータス増加により武器発射インターバル変更
    public float StatusChangeWeaponIntervalRate
    {
        get { return _StatusChangeWeaponIntervalRate; }
    }
	public void setStatusChangeWeaponIntervalFrame(int _frame, float _rate)
	{
        _StatusChangeWeaponIntervalFrame = _frame;
        _StatusChangeWeaponIntervalRate = _rate;
    }

    // 移動に関するメソッドはほとんどAdditionを頭にいれる（ベクターの足し算を行うため
    private Vector3 MoveAdditionVector = Vector3.zero;
    // 1つ前の座標情報（ビームの発射位置を移動した距離関係なく真っ直ぐ飛ばすのに使用
    protected Vector3 OneBefPos = Vector3.zero;

    // コンストラクタ
    public Charactor(int id ,string name, string charaname,string parent,Vector3 point,bool player, int isMultiPlay)
    {
        // Empty or null names end construction here, leaving the object with no model, transform,
        // listener or effects.
        if (name == string.Empty || name == null
            || charaname == string.Empty || charaname == null)
            return;


        // キャラクターID設定
        CharaId = id;

        // ModelName is both the resource key passed to the loader and the value CharacterName
        // returns.
        ModelName = charaname;

        // キャラクターの親子関係で生成するルートオブジェクトを取得
        if (this is PlayerCharacterBase)
            Obj = GameObject.Find("Player").gameObject;
        else
            Obj = GameObject.Find("Enemy").gameObject;

        // キャラクターオブジェクトの生成
        if (Obj.transform.FindChild(name) == null)
        {
            // A child of the Player or Enemy root with this name is reused; otherwise a new object
            // is created at the scene root and has no parent until it is put under the parent
            // object below.
            Obj = new GameObject(name);
            Obj.transform.localPosition = Vector3.zero;
            Obj.transform.localEulerAngles = Vector3.zero;
            Obj.transform.localScale = Vector3.one;
        }
        else
        {
            Obj = Obj.transform.FindChild(name).gameObject;
        }

        // キャラクターの親子関係で生成するルートオブジェクトを取得
        CharacterRootObject = GameObject.Find("Chara").gameObject;

        // キャラクターの親子関係で生成する親オブジェクトを取得（ない場合はルートオブジェクトから子に生成）
        CharacterParentObjectName = parent;
        // GameObject.Find searches the whole scene by name; if nothing matches, a parent with that
        // name is created under Chara, so characters given the same parent name share one parent.
        _CharacterParentObject = GameObject.Find(parent);
        if (_CharacterParentObject == null) {
            GameObject _charaParentObj  = new GameObject();
            _charaParentObj.transform.name = parent;
            _charaParentObj.transform.parent = CharacterRootObject.transform;
            _charaParentObj.transform.localPosition = Vector3.zero; 
            _CharacterParentObject = _charaParentObj;
        }
        // キャラクターのオブジェクトを親オブジェクトの子に設定
        Obj.transform.parent = _CharacterParentObject.transform;

        // ローダーから対象のキャラを受け取る
        GameObject loadeObj = SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(charaname, true) as GameObject;

        // The instantiation below reads loadeObj.transform, so the prefab must have been loaded by
        // the resource loader before construction.
        CmnSystem.DebugLog(0, "Character:" + charaname + " obj:" + ((loadeObj == null)?"Null":"NotNull"));


        // 送られてきたモデルをInstanceし、キャラクターオブジェクトの子供にする
        if (isMultiPlay == 1)
            loadeObj = PhotonNetwork.InstantiateSceneObject("Prefabs/" + charaname, loadeObj.transform.position, Quaternion.identity, 0, null);
        else if(isMultiPlay == 2)
            loadeObj = PhotonNetwork.Instantiate("Prefabs/" + charaname, loadeObj.transform.position, Quaternion.identity, 0);
        else
        {
            // isMultiPlay 1 instantiates through Photon as a scene object and 2 as an object owned
            // by the local client, both from Prefabs/ plus the name and using the loaded prefab
            // only for its position; any other value makes a local copy and passes it to
            // CmnSystem.removePhotonObject.
            loadeObj = UnityEngine.GameObject.Instantiate(loadeObj, loadeObj.transform.position, loadeObj.transform.rotation) as GameObject;
            CmnSystem.removePhotonObject(loadeObj);
        }

        // From here the instantiated model, not the container, is the character: its transform and
        // rigidbody are cached, while the container is only moved to the spawn point.
        loadeObj.transform.parent = Obj.transform;
        
        ModelInstance = loadeObj;

        // モデルが所有するマテリアル取得(ゾイドモデルの大元が複数マテリアルを所有しているため)
        AllSkinnedMeshRenderer = new List<SkinnedMeshRenderer>();
        CmnSystem.getTypeComponentFromAllChildAndObject<SkinnedMeshRenderer>(loadeObj, ref AllSkinnedMeshRenderer);


        // アタッチしたモデルから必要データを呼出す準備
        characterTransform = loadeObj.transform;
        characterRigidbody = loadeObj.rigidbody;

        // キャラクタークラスの移動座標設定
        Obj.transform.localPosition = point;

        AnimEvent = loadeObj.AddComponent<AnimationEventListener>();

        List<Transform> trans = new List<Transform>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Transform>(loadeObj, ref trans);
        foreach (Transform t in trans)
        {
            if (t.gameObject.name.IndexOf("WeaponMount") == -1)
                continue;
            WeaponMountPointObjects.Add(t.gameObject);
        }
        WeaponMountPointObjects.Sort((a, b) =>
        {
            return int.Parse(a.name.Substring(12)) - int.Parse(b.name.Substring(12));
        });


        // キャラクターの中心位置にあたるオブジェクトを取得
        foreach (Transform t in trans)
        {
            if (t.gameObject.name.IndexOf("ModelCenterObject") == -1)
                continue;
            CenterPositionObject = t.gameObject;
            CenterPositionObjectTransform = t.gameObject.transform;
            break;
        }
        // 存在しなかった場合は生成する
        if (CenterPositionObject == null)
        {
            Transform trform = ModelInstance.transform.FindChild("AllCtrl");
            CenterPositionObject = new GameObject();
            CenterPositionObject.name = "CenterPositionObject";
            CenterPositionObjectTransform = CenterPositionObject.transform;
            CenterPositionObjectTransform.parent = (trform == null) ? ModelInstance.transform : trform;
            CenterPositionObjectTransform.position = ModelInstance.transform.position + new Vector3(0, 10 , 0);
            CenterPositionObjectTransform.localScale = Vector3.one;
        }
        // 動かない場所で一回離して取得できるようにする
        CenterPositionObjectClone = new GameObject("CenterPositionObject(Clone)");
        CenterPositionObjectClone.transform.parent = CenterPositionObject.transform.parent;
        CenterPositionObjectClone.transform.localPosition = CenterPositionObject.transform.localPosition;
        CenterPositionObjectClone.transform.parent = CharacterTransform;

        // 発射オブジェクトの座標を管理するオブジェクトを生成
        Transform _pos = loadeObj.transform.FindChild("ShootPosObject");
        if (_pos == null)
        {
            GameObject shootPos = new GameObject();
            shootPos.transform.parent = loadeObj.transform;
            // Without a ShootPosObject child, one is created 10 units above the model origin;
            // setForcedRemoval places its effect at this object.
            shootPos.transform.position = loadeObj.transform.position + new Vector3(0, 10, 0);
            shootPos.name = "ShootPosObject";
            ShootPosObject = shootPos;
        }
        else
        {
            ShootPosObject = _pos.gameObject;
        }

        // Only non-player characters are yawed by 180 degrees at spawn.
        if (!player)
        {
            // プレイヤー以外は180度回転させる
            CharacterTransform.eulerAngles += new Vector3(0, 180, 0);
        }

        Anim = loadeObj.GetComponent<Animator>();

        // CollisionEventListenerCharacter
        CollisionEventListenerCharacter _listener = loadeObj.AddComponent<CollisionEventListenerCharacter>();
        // The listener forwards Unity collision and trigger callbacks on the model to the six
        // abstract handlers.
        _listener.setCollisionDelegate(CollisionEvent_Enter, CollisionEvent_Exit, CollisionEvent_Stay);
        _listener.setTriggerDelegate(TriggerEvent_Enter, TriggerEvent_Exit, TriggerEvent_Stay);
        _listener.CollisionCharacter = this;
        CollisionEventListener = _listener;

        // キャラクターオブジェクトをセット
        Obj = loadeObj;

        // Obj now points at the model, so both effects below and every later GetGameObject call
        // use the model rather than the container.
        ForcedRemovalEffect = new EffectObject(EffectObject.EFFECT_TYPE.SPEEDUP, GetGameObject(), new Vector3(0f, 1f, -1f));
        ForcedRemovalEffect.Effect.SetActive(false);
        ForcedRemovalEffect.Effect.name = "ForcedRemovalEffect";

        StatusUpEffect = new EffectObject(EffectObject.EFFECT_TYPE.N_SPECIAL_STATUSUP_EFFECT, GetGameObject(), new Vector3(0f, 1f, -1f));
        StatusUpEffect.Effect.SetActive(false);
        StatusUpEffect.Effect.name = "StatusUpEffect";

        // エフェクトのスケールを変更
        List<ParticleSystem> ParticleList = new List<ParticleSystem>();
        // 子含めて取得
        CmnSystem.getTypeComponentFromAllChildAndObject<ParticleSystem>(ForcedRemovalEffect.Effect, ref ParticleList);
        foreach (ParticleSystem par in ParticleList)
        {
            // Only the forced movement effect's particles get doubled lifetime and size.
            par.startLifetime *= 2f;
            par.startSize *= 2f;
        }

        // ポーズ処理の追加
        PauseControllBehaviour.addPauseControllBehaviour(GetGameObject());

        // FreezeAll stops physics from moving or rotating the model; this class moves it by
        // writing positions directly.
        GetGameObject().rigidbody.constraints = RigidbodyConstraints.FreezeAll;

        // HealEffect is placed at the center object's world position, so it has to be created
        // after the center lookup above.
        HealEffect = new EffectObject(EffectObject.EFFECT_TYPE.N_HEAL_S, GetGameObject(), ModelCenterObjectTransform.position);
        HealEffect.Effect.SetActive(false);

        CmnSystem.MobileRendererSetting(GetGameObject());

        Obj.AddComponent<MeshMaterialOptimizer>();
    }

    /* キャラクターオブジェクト強制移動の変数と関数
     */
    // 追加の強制移動量
    private Vector3 ForcedRemovalDirection = Vector3.zero;
    // 強制移動する力
    private float ForcedRemovalPower = 0f;
    // 強制的に移動させるモード
    private bool ForcedRemovalFlag = false;
    // エフェクトオブジェクト
    protected EffectObject ForcedRemovalEffect = null;
    // 強制移動モードかどうかを判断するメソッド
    public bool isForcedRemoval
    {
        get { return ForcedRemovalFlag; }
    }
    // 強制移動を開始するメソッド
    public void setForcedRemoval(Vector3 _direction, float _power)
    {
        ForcedRemovalDirection = _direction;
        ForcedRemovalPower = _power;
        ForcedRemovalFlag = true;
        // エフェクトの再生
        ForcedRemovalEffect.Effect.transform.position = this.GetShootPosObject().transform.position;
        // Each call adds another 180 degrees of yaw to the effect; toggling it off and then on
        // restarts it even if it is already active.
        ForcedRemovalEffect.Effect.transform.localEulerAngles += new Vector3(0f, 180.0f, 0f);
        ForcedRemovalEffect.Effect.SetActive(false);
        ForcedRemovalEffect.Effect.SetActive(true);
    }
    // 強制移動用メンバのリセット
    public void ResetForcedRemoval()
    {
        ForcedRemovalDirection = Vector3.zero;
        ForcedRemovalPower = 0f;
        ForcedRemovalFlag = false;
    }
    // 強制移動させる際に、派生クラス側からの干渉を削除するために使用する
    protected virtual void ForcedRemovalUpdate(Vector3 _moveVector) { }

    // 被弾時のエフェクト解除（点滅しなくする）フレーム
    private int DamageEffectFrame = 0;
    // 描画変更用フレーム数の設定メソッド
    public void setDamageEffectFrame(int _frame)
    {
        DamageEffectFrame = _frame;
    }

    // アニメーションイベントリスナーのゲッター
    protected AnimationEventListener AnimEvent;
    public AnimationEventListener AnimationEvent
    {
        get { return AnimEvent; }
    }

    // 最後に受けたダメージのキャッシュ
    private int _LastDamageCount = 0;
    /* モデルのマテリアルをリセットする
    */
    public void ResetModelMaterial()
    {
        // Collects renderers from the current object each time and restores the mobile shader with
        // a white color, the same state CharacterUpdate restores when a damage flash ends.
        List<SkinnedMeshRenderer> meshList = new List<SkinnedMeshRenderer>();
        CmnSystem.getTypeComponentFromAllChildAndObject<SkinnedMeshRenderer>(GetGameObject(), ref meshList);
        foreach (SkinnedMeshRenderer s in meshList)
        {
            s.material.shader = (Resources.Load("Materials/ShaderMaterial_MobileBumpedDiffuse") as Material).shader;
            s.material.color = new Color(1f, 1f, 1f, 1.0f);
        }
    }

    /* キャラクターアップデート
    ** 
    ** 移動量設定
    */
    public void CharacterUpdate()
    {
        // ポーズ中は動かないように
        if (PauseControllBehaviour.Pause == true)
            return;

        // 1つ前の座標を保存する
        OneBefPos = CharacterTransform.position;

        //-----------------------------
        // 重力処理
        if (MoveAdditionVector.y > 0f)
        {
            // While the extra vector still points upward, each frame removes GravityNum from it.
            // GravityNum is zero while grounded and grows only while falling.
            MoveAdditionVector.y -= GravityNum;
        }

        // GravityControl stays null until TelmerioType is set to a value other than NONE, so such
        // characters get no ground handling.
        if (GravityControl != null)
        {
            GravityControl.Invoke();
        }

        /* 色変えとか
        ** （見た目の描画変更、実際変更で当たり判定などが変わったりすることはないので安心下され
        */
        DamageEffectFrame--;
        // DamageEffectFrame counts down every update. Damage sets 15, and the count mod 6 shows
        // red for 0 to 3 and white for 4 or 5: counts 15 to 12 are red, 11 and 10 white, 9 to 6
        // red, and so on. The flash is skipped while invulnerable, but the count keeps running.
        if (DamageEffectFrame > 0 && !NonDamageFlag)
        {
            foreach (SkinnedMeshRenderer s in AllSkinnedMeshRenderer)
            {
                if (DamageEffectFrame % 6 <= 3)
                {
                    s.material.color = new Color(1f, 0.0f, 0.0f, 1.0f);
                }
                else
                {
                    s.material.color = new Color(1f, 1f, 1f, 1.0f);
                }
            }
        }
        else if (DamageEffectFrame == 0)
        {
            // Only on the update where the count reaches exactly zero are the mobile shader and
            // white color restored, undoing the shader swap done in Damage; below zero nothing
            // changes.
            foreach (SkinnedMeshRenderer s in AllSkinnedMeshRenderer)
            {
                s.material.shader = (Resources.Load("Materials/ShaderMaterial_MobileBumpedDiffuse") as Material).shader;
                s.material.color = new Color(1f, 1f, 1f, 1.0f);
            }
        }

        // 強制移動処理
        if (ForcedRemovalPower > 1f)
        {
            // Each frame moves by direction times power divided by 50 and reduces power by that
            // step's length; with a unit direction, power 100 moves 2 and drops to 98, decaying 2
            // percent per frame until it is 30 or less, when it is zeroed. The flag clears on the
            // next update.
            Vector3 _force = ForcedRemovalDirection * ForcedRemovalPower / 50f;
            CharacterTransform.position += _force;
            // Passes the applied step to the derived override; the base version does nothing.
            ForcedRemovalUpdate(_force);
            ForcedRemovalPower -= _force.magnitude;
            ForcedRemovalPower = ForcedRemovalPower <= 30f ? 0f : ForcedRemovalPower;
        }
        else
        {
            ForcedRemovalFlag = false;
        }
        // 非ダメージ処理
        if (NonDamageFlag)
        {
            // The finish delegates fire only on the update where the countdown reaches exactly
            // zero.
            if (--NonDamageFrame == 0)
            {
                NonDamageFlag = false;
                if (NonDamageFrameFinishDelegate != null)
                    NonDamageFrameFinishDelegate();
            }
        }

        // ステータスアップエフェクト
        if (StatusUpEffect != null && StatusUpEffect.Effect != null)
        {
            // Only power, defence and speed boosts show the effect. Its color is chosen on the
            // frame it turns on: red for power, blue for defence and green for speed, mixed when
            // several are active. It is not changed while the effect stays on.
            if (_StatusUpPowerRate > 1f || _StatusUpDefenceRate > 1f || _StatusUpMaxSpeedRate > 1f)
            {
                if (StatusUpEffect.Effect.activeSelf == false)
                {
                    StatusUpEffect.Effect.SetActive(true);
                    Color _col = new Color(0, 0, 0);
                    if (_StatusUpPowerRate > 1f)
                        _col.r = 1;
                    if (_StatusUpDefenceRate > 1f)
                        _col.b = 1;
                    if (_StatusUpMaxSpeedRate > 1f)
                        _col.g = 1;

                    _col.a = 1;
                    StatusUpEffect.SettingEffectColor(_col);

                }
                // プレイヤー位置で移動
                StatusUpEffect.Effect.transform.position = CenterPositionObjectTransform.position;
            }
            else
            {
                StatusUpEffect.Effect.SetActive(false);
            }
        }
        // ステータスリセット
        if (--_StatusUpPowerFrame == 0) _StatusUpPowerRate = 1f;
        if (--_StatusUpDefenceFrame == 0) _StatusUpDefenceRate = 1f;
        if (--_StatusKeepMaxSppedFrame == 0) _StatusUpMaxSpeedRate = 1f;
        if (--_StatusChangeWeaponIntervalFrame == 0) _StatusChangeWeaponIntervalRate = 1f;

        // 動作停止
        if (ActionStopFlag)
        {
            if (--ActionStopFrame < 0)
                ActionStopFrame = 0;
            if (ActionStopFrame == 0)
            {
                ActionStopFlag = false;
                if (ActionStopFrameFinishDelegate != null)
                    ActionStopFrameFinishDelegate();
            }
        }

        // 実装クラスの更新
        abstractCharacterUpdate();
    }

    /* 任意移動メソッド
    */
    public void MoveChara(Vector3 point)
    {
        // キャラクターのローカルスケールを参照に移動させる
        CharacterRigidBody.position += Quaternion.Euler(CharacterTransform.eulerAngles.x, CharacterTransform.eulerAngles.y, 0.0f) * (point + MoveAdditionVector);
    }

    // 重力処理デリゲートメソッド
    private Action GravityControl = null;

    /* 地上でのゾイド用重力処理
    */
    private void GravityControl_GroundTypeCharacter()
    {
        // The ray starts 10 units above the character and is 10.5 long, so ground up to 0.5 below
        // the feet counts as standing; only colliders on the MAP layer are tested.
        RaycastHit rcasthit;
        Vector3 pos = CharacterTransform.position;
        pos.y += 10;
        // 地面に設定したものからRayが返ってきた場合のみ重力を処理するみたいにする
        // レイキャスト
        if (Physics.Raycast(pos, Vector3.down, out rcasthit, 10.5f, 1 << LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP)))
        {
            // 穴じゃなければ
            if (rcasthit.collider.gameObject.tag != ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_HOLE))
            {
                // 上記でRayがヒットしたら、ここがあたり判定
                pos.y = rcasthit.point.y;
                // 重力処理は床との判定、座標入力での処理を行わないと重くなってしまう
                // AdditionCharacterPositionの分だけずらす
                pos += AdditionCharacterPosition;
                // Snaps to the hit height plus AdditionCharacterPosition. Pitch then follows the
                // collider's x rotation only when that exceeds 180: 350 gives -(350 - 360 + 90) =
                // -80. Otherwise pitch is zeroed, and yaw is kept.
                CharacterTransform.position = pos;
                // 当たった箇所の法線で回転させる(いったん保留)
                CharacterTransform.localEulerAngles = new Vector3((rcasthit.collider.gameObject.transform.localEulerAngles.x > 180.0f)? -(rcasthit.collider.gameObject.transform.localEulerAngles.x - 360.0f + 90.0f): 0.0f , CharacterTransform.localEulerAngles.y , 0.0f);

                // 地面についたら重力は初期値に戻す
                GravityNum = 0.0f;

                // ジャンプ中のフラグをfalseにし、ジャンプ用のモーションもfalseにする
                if (_isJump)
                {
                    // Landing ends a jump in one step: the flag, the animator's IsJump bool and
                    // the finish delegates are handled together.
                    _isJump = false;
                    Anim.SetBool("IsJump", false);
                    // ジャンプ終了デリゲート
                    if (JumpFinishDelegate != null)
                        JumpFinishDelegate();
                }

                // 敵オブジェクト以外のキャラクターのみ飛ぶ
                if (GetGameObject().layer != LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT))
                {
                    // 地面がジャンプ台にあたったら
                    if (GetStatus().LifePoint > 0 && rcasthit.collider.gameObject.tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_JUMP))
                    {
                        // Jump pads launch only living characters not on the ENEMY_OBJECT layer;
                        // the upward 2 is applied through MoveChara's extra vector and decays
                        // through the gravity step in CharacterUpdate.
                        MoveAdditionVector = new Vector3(0.0f, 2.0f, 0.0f);
                        _isJump = true;
                        Anim.SetBool("IsJump", true);
                        // ジャンプ開始デリゲート
                        if (JumpStartDelegate != null)
                            JumpStartDelegate();
                    }
                }
            }
            else
            {
                // Over a hole the character falls by GravityNum and pitches by three times that
                // amount, and GravityNum grows by 0.01 per frame, so the fall speeds up: 0, 0.01,
                // 0.02 and so on.
                CharacterTransform.position += new Vector3(0, -GravityNum, 0);
                CharacterTransform.localEulerAngles -= new Vector3(-(GravityNum * 3.0f), 0.0f, 0.0f);
                GravityNum += 0.01f;
            }
        }
        else
        {
            // With no MAP ground within the ray's reach the same accelerating fall applies.
            CharacterTransform.position += new Vector3(0, -GravityNum, 0);
            CharacterTransform.localEulerAngles -= new Vector3(-(GravityNum * 3.0f), 0.0f, 0.0f);
            GravityNum += 0.01f;
        }
    }

    /* 空中でのゾイド用重力処理
    */
    private void GravityControl_FlyingTypeCharacter()
    {
        // レイの長さが0以下になる場合は処理しない
        if (10.5f + AdditionCharacterPosition.y > 0)
        {
            // The ray starts 10 above the character and reaches 10.5 plus the hover height, so
            // ground is found while the character is within that hover height plus 0.5 of it.
            RaycastHit rcasthit;
            Vector3 pos = CharacterTransform.position;
            pos.y += 10;
            // 地面に設定したものからRayが返ってきた場合のみ重力を処理するみたいにする
            // レイキャスト
            if (Physics.Raycast(pos, Vector3.down, out rcasthit, 10.5f + AdditionCharacterPosition.y, 1 << LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP)))
            {
                // 穴じゃなければ
                if (rcasthit.collider.gameObject.tag != ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_HOLE))
                {
                    // 上記でRayがヒットしたら、ここがあたり判定
                    pos.y = rcasthit.point.y;
                    // Below the target, which is the hit point plus offset y, the character climbs
                    // by one thirtieth of the offset per frame, capped at the target; at or above
                    // it, it snaps down to the target. With offset 30 and ground at 0, a character
                    // at 20 rises to 21, then 22, up to 30.
                    if (CharacterTransform.position.y < rcasthit.point.y + AdditionCharacterPosition.y)
                    {
                        pos.y = CharacterTransform.position.y;
                        pos.y += AdditionCharacterPosition.y / 30;
                        if (pos.y > rcasthit.point.y + AdditionCharacterPosition.y)
                        {
                            pos.y = rcasthit.point.y + AdditionCharacterPosition.y;
                        }
                    }
                    else
                    {
                        pos.y = rcasthit.point.y + AdditionCharacterPosition.y;
                    }
                    // 重力処理は床との判定、座標入力での処理を行わないと重くなってしまう
                    CharacterTransform.position = pos;
                    // 当たった箇所の法線で回転させる(いったん保留)
                    CharacterTransform.localEulerAngles = new Vector3((rcasthit.collider.gameObject.transform.localEulerAngles.x > 180.0f) ? -(rcasthit.collider.gameObject.transform.localEulerAngles.x - 360.0f + 90.0f) : 0.0f, CharacterTransform.localEulerAngles.y, 0.0f);

                    // 地面についたら重力は初期値に戻す
                    GravityNum = 0.0f;

                    // ジャンプ中のフラグをfalseにし、ジャンプ用のモーションもfalseにする
                    if (_isJump)
                    {
                        _isJump = false;
                        Anim.SetBool("IsJump", false);
                        // ジャンプ終了デリゲート
                        if (JumpFinishDelegate != null)
                            JumpFinishDelegate();
                    }

                    // 敵オブジェクト以外のキャラクターのみ飛ぶ
                    if (GetGameObject().layer != LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT))
                    {
                        // 地面がジャンプ台にあたったら
                        if (GetStatus().LifePoint > 0 && rcasthit.collider.gameObject.tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_JUMP))
                        {
                            MoveAdditionVector = new Vector3(0.0f, 2.0f, 0.0f);
                            _isJump = true;
                            Anim.SetBool("IsJump", true);
                            // ジャンプ開始デリゲート
                            if (JumpStartDelegate != null)
                                JumpStartDelegate();
                        }
                    }
                }
                else
                {
                    // Same accelerating fall as the ground routine when the ray hits a hole.
                    CharacterTransform.position += new Vector3(0, -GravityNum, 0);
                    CharacterTransform.localEulerAngles -= new Vector3(-(GravityNum * 3.0f), 0.0f, 0.0f);
                    GravityNum += 0.01f;
                }
            }
            else
            {
                CharacterTransform.position += new Vector3(0, -GravityNum, 0);
                CharacterTransform.localEulerAngles -= new Vector3(-(GravityNum * 3.0f), 0.0f, 0.0f);
                GravityNum += 0.01f;
            }
        }
    }

    // ステータス回復時の演出エフェクト
    private EffectObject HealEffect;
    /* 体力回復処理
    ** 
    ** 回復力の値、回復演出を行うかどうかのフラグが入る
    */
    public int Heal(int _heal, bool _useHealEffect = true)
    {
        // Adds and caps at the default LifePoint: with default 500, current 450 and heal 100, the
        // result is 500. Returns the new life.
        CharaStatus.LifePoint += _heal;
        CharaStatus.LifePoint = DefaultStatus.LifePoint < CharaStatus.LifePoint ? DefaultStatus.LifePoint : CharaStatus.LifePoint;
        if (_useHealEffect)
        {
            // Toggling off then on restarts the effect even if it is already playing.
            HealEffect.Effect.SetActive(false);
            HealEffect.Effect.SetActive(true);
        }
        return CharaStatus.LifePoint;
    }
    
    /* 被ダメージ処理
    ** 
    ** 被ダメージ計算、ダメージ演出の有無、継続リアクションの有無、撃破リアクションの有無、非ダメージモードの無視
    */
    public int Damage(int _damage, bool _useDamageEffect = true, bool _callDamageDelegate = true, bool _callDeadDelegate = true, bool _dontCheckNoDamage = false)
    {
        // 最後に受けたダメージをセット
        _LastDamageCount = _damage;

        // 非ダメージ中は処理飛ばす
        if (!_dontCheckNoDamage && NonDamageFlag)
        {
            // The damage is recorded for GetDamageCount before this check, so a blocked hit is
            // still reported while life stays unchanged; _dontCheckNoDamage forces the hit through
            // invulnerability.
            return CharaStatus.LifePoint;
        }

        // HPの更新
        CharaStatus.LifePoint -= _damage;
        // ダメージを受けた場合呼ばれるデリゲート
        if (_callDamageDelegate && CharacterDamageDelegate != null)
            CharacterDamageDelegate(this);

        // Only the first hit that takes life to zero or below while ALIVE runs the death path.
        // There the dead delegates fire, the listener's delegates are cleared, the dead chain is
        // emptied, and the method returns before any flash. Later hits only lower life further.
        if (CharaStatus.LifePoint <= 0 && CharaStatus.LiveStatus == Status.LIVE_STATUS.ALIVE)
        {
            CharaStatus.LiveStatus = Status.LIVE_STATUS.DEAD;
            // 破壊デリゲートの呼出し
            if(_callDeadDelegate && CharacterDeadDelegate != null)
                CharacterDeadDelegate(this);

            CollisionEventListener.ClearCollisionEventDelegate();
            CollisionEventListener.ClearTriggerDelegate();
            CharacterDeadDelegate = null;

            return CharaStatus.LifePoint;
        }

        // ダメージを受けたときに見た目を変更
        setDamageEffectFrame(_useDamageEffect ? 15 : 0);

        if (_useDamageEffect)
        {
            foreach (SkinnedMeshRenderer s in AllSkinnedMeshRenderer)
            {
                // Swaps every renderer to the non-mobile shader and colors it at once from the new
                // count: 15 mod 6 is 3, so the first frame is red. CharacterUpdate switches back
                // to the mobile shader when the count reaches zero.
                s.material.shader = (Resources.Load("Materials/ShaderMaterial_BumpedDiffuse") as Material).shader;
                if (DamageEffectFrame % 6 <= 3)
                {
                    s.material.color = new Color(1f, 0.0f, 0.0f, 1.0f);
                }
                else
                {
                    s.material.color = new Color(1f, 1f, 1f, 1.0f);
                }
            }
        }
        return CharaStatus.LifePoint;
    }

    public int GetDamageCount()
    {
        // Read and clear: a second call without a new Damage returns 0.
        int _damage = _LastDamageCount;
        _LastDamageCount = 0;
        return _damage;
    }

    public static int CalcDamage(Charactor _attackCharacter, Charactor _damageCharacter)
    {
        // Both sides are boosted and rounded up before subtracting, and the result is at least 1.
        // Power 100 at rate 1.2 gives 120 and Defense 50 at rate 1 gives 50, so damage is 70; a
        // player attacker gains 70 / 50 = 1 gauge and a player defender 70 / 20 = 3, using integer
        // division.
        int _attackPower = Mathf.CeilToInt(_attackCharacter.GetStatus().Power * _attackCharacter._StatusUpPowerRate);
        int _damagePower = Mathf.CeilToInt(_damageCharacter.GetStatus().Defense * _damageCharacter._StatusUpDefenceRate);
        int _damage = _attackPower - _damagePower;
        _damage = _damage <= 0 ? 1 : _damage;
        if (_attackCharacter is PlayerCharacterBase)
            ((PlayerCharacterBase)_attackCharacter).addSpecialGaugeNum(_damage / 50);
        if (_damageCharacter is PlayerCharacterBase)
            ((PlayerCharacterBase)_damageCharacter).addSpecialGaugeNum(_damage / 20);
        return _damage;
    }
    public static int CalcDamage(BulletBase _bullet, Charactor _damageCharacter)
    {
        Charactor _atackChara = _bullet.getWeaponData().getParentCharacter();
        // The base value is the weapon's Power boosted by the firing character's power rate, minus
        // the target's boosted defence, with a minimum of 1.
        int _attackPower = Mathf.CeilToInt(_bullet.getWeaponData().Power * _atackChara._StatusUpPowerRate);
        int _damagePower = Mathf.CeilToInt(_damageCharacter.GetStatus().Defense * (_damageCharacter._StatusUpDefenceRate));
        int _damage = _attackPower - _damagePower;
        _damage = _damage <= 0 ? 1 : _damage;
        // Special bullets on the player or support layers return early with no gauge gain.
        // SPECIAL_BULLET ignores defence and deals the boosted power. Any other type deals Power
        // percent of the target's default LifePoint: Power 25 against LifePoint 400 gives 100.
        if (_bullet.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL) || _bullet.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL))
        {
            if (_bullet.BulletType == BULLET_TYPE.SPECIAL_BULLET)
            {
                _damage = Mathf.CeilToInt(_bullet.getWeaponData().Power * _atackChara._StatusUpPowerRate);
            }
            else
            {
                // レールガンだけ別の計算（% float）
                _damage = Mathf.CeilToInt(_damageCharacter.GetDefaultStatus().LifePoint * 1f * (_bullet.getWeaponData().Power / 100f));
            }
            return _damage;
        }
        // Enemy special bullets replace the damage by type in the same way, but other types keep
        // the defence-based value, and all of them fall through to the gauge gain below.
        if (_bullet.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL))
        {
            if (_bullet.BulletType == BULLET_TYPE.ENEMY_SPECIAL_BULLET)
            {
                _damage = Mathf.CeilToInt(_bullet.getWeaponData().Power * _atackChara._StatusUpPowerRate);
            }
            if (_bullet.BulletType == BULLET_TYPE.ENEMY_SPECIAL_BULLET_DAMAGE_PERCENT)
            {
                // レールガンだけ別の計算（% float）
                _damage = Mathf.CeilToInt(_damageCharacter.GetDefaultStatus().LifePoint * 1f * (_bullet.getWeaponData().Power / 100f));
            }
        }
        // Bullet hits give more gauge than direct attacks: damage / 5 for a player shooter and
        // damage / 2 for a player target, with integer division.
        if (_bullet.getWeaponData().getParentCharacter() is PlayerCharacterBase)
            ((PlayerCharacterBase)_bullet.getWeaponData().getParentCharacter()).addSpecialGaugeNum(_damage / 5);
        if (_damageCharacter is PlayerCharacterBase)
            ((PlayerCharacterBase)_damageCharacter).addSpecialGaugeNum(_damage / 2);
        return _damage;
    }
    public enum RANDOM_EXPLOSION_SIZE
    {
        VELY_SMALL,
        SMALL,
        MIDDLE,
        LARGE,
        VELY_LARGE
    }

    /// <summary>
    /// Countdown shared by all RandomExplode calls on this character.
    /// </summary>
    private int RandomExplosionInterval = 0;
    public virtual bool RandomExplode(RANDOM_EXPLOSION_SIZE _size, int _explodeInterval = 2)
    {
        // インターバルが設定されていたら実行しない
        if (--RandomExplosionInterval > 0)
            return false;

        // Because of the pre-decrement, an interval of N lets one explosion through every N calls;
        // with the default 2, calls alternate between exploding and returning false. The first
        // call explodes because the counter starts at 0.
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 1f, true);

        EffectObject _ef = EffectObject.Create(EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL, CharacterTransform.position, null, 0f);
        float _interval = 0;
        if (RANDOM_EXPLOSION_SIZE.VELY_SMALL == _size)
            _interval = 2f;
        if(RANDOM_EXPLOSION_SIZE.SMALL == _size)
            _interval = 5f;
        if (RANDOM_EXPLOSION_SIZE.MIDDLE == _size)
            _interval = 10f;
        if (RANDOM_EXPLOSION_SIZE.LARGE == _size)
            _interval = 20f;
        if (RANDOM_EXPLOSION_SIZE.VELY_LARGE == _size)
            _interval = 40f;
        // Size sets a spread i of 2, 5, 10, 20 or 40: x and z are offset randomly within plus or
        // minus i and y within 0 to 2i, so explosions appear at or above the character's position.
        _ef.Effect.transform.position += new Vector3(UnityEngine.Random.Range(-_interval, _interval), _interval + UnityEngine.Random.Range(-_interval, _interval), UnityEngine.Random.Range(-_interval, _interval));
        // Particleを探して、時間を調整する
        List<ParticleSystem> particle = new List<ParticleSystem>();
        CmnSystem.getTypeComponentFromAllChildAndObject<ParticleSystem>(_ef.Effect, ref particle);
        foreach (ParticleSystem par in particle)
        {
            // Particle lifetime is divided by 30 minus half the spread, which is 25 for MIDDLE and
            // 10 for VELY_LARGE, so larger sizes keep longer particles; particle sizes are halved.
            par.startLifetime /= 30 - _interval / 2;
            par.startSize /= 2;
        }

        // Restarts the countdown with the requested interval.
        RandomExplosionInterval = _explodeInterval;
        return true;
        }
}
