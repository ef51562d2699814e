/*
 * Runs an AI-driven ally that circles a single enemy target inside a ring-shaped arena. The
 * constructor and MultiRemakeGameObject or MultiSetGameObject build or adopt the model and wire
 * its layers and collision callbacks. abstractCharacterUpdate then runs every frame. While
 * PhotonId is -1 it turns the character, carries out the current MOVE order until the distance
 * left in MoveDirection runs out or a raycast hits something, and pulls the character back between
 * FieldData's inner and outer radii. When no order is left, the AIParts_CharacterMove routine
 * picks the next one, after PlayerSideMoveCheck has had a chance to react to nearby allies.
 * setEnemySideCharacters must be called before the first update, and setFieldData before the first
 * locally driven one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Ally character built on Charactor. It fills in the per-frame hook abstractCharacterUpdate and
/// the collision and trigger hooks, and keeps its own movement order state for the AI.
/// </summary>
public class MultiPlayPartner : Charactor {

    /** !メンバ変数宣言ココから! **/
    public int UserId;
    /// <summary>
    /// -1 means this instance is driven locally by the AI below. Any other value makes the update
    /// only record the transform and tick weapons. MultiRemakeGameObject sets it back to -1.
    /// </summary>
    public int PhotonId;
    public bool LadySPWeapon;

    // 同期用
    private Vector3 ObjectPosition;
    private Quaternion ObjectRotation;
    // 同期用


    /**
     * 味方キャラクターAI
     * 行動取得をMVC（ユーザー入力取得）を介さず、Update内で取得しているらしいので
     * CharacterUpdate内（Update）でVCの処理をすると処理が荒くなるので、使用不可
     **/

    //! プレイヤー本来の動作
    //!		→	現在の移動モード状態取得
    //!		→	移動命令（移動ベクトル算出）
    private BossMap FieldData;
    private List<Charactor> PlayerSideCharacters;
    private List<Charactor> EnemySideCharacters;
    private Charactor NowTargetCharacter;
    /// <summary>
    /// Movement routine that picks the next order. The constructor sets it to the defence routine.
    /// It is called only when MoveDirection has run out. When it is null, the update falls back to
    /// a random forward charge.
    /// </summary>
    private Action<List<Charactor>/*味方*/, Charactor/*敵*/> AIParts_CharacterMove;
    /// <summary>
    /// Current order. STOP is the enum's zero value, so a new instance starts stopped with
    /// MoveDirection at 0.
    /// </summary>
    private MOVE MoveState;
    /// <summary>
    /// Amount left of the current order. For LEFT and RIGHT it is degrees of orbit, reduced each
    /// frame by the degrees turned. For FORWORD and BACK it is distance, reduced each frame by
    /// _nowSpeed.
    /// </summary>
    private float MoveDirection;
    /// <summary>
    /// Countdown decremented on each call of a movement routine. The routines wait while it is
    /// above zero and reload it with 60, 300 or 150 after choosing some orders.
    /// </summary>
    private int AIACtionCount;
    /// <summary>
    /// Accumulated orbit angle in degrees, changed by every side step. Only negative values are
    /// wrapped, by adding 360. The arena clamp places the character at SideMoveRotate - 90 around
    /// the target.
    /// </summary>
    private float SideMoveRotate;
    private Weapon UseDirectWeapon;
    /// <summary>
    /// Set by UseWeaponCheck when a direct attack starts and cleared by
    /// DirectAttacActionFrameFinish. While set, it blocks the fallback charge.
    /// </summary>
    private bool DirectAttackFlag;

    /// <summary>
    /// Step size per frame. It also drives the animator Speed parameter and playback speed.
    /// ResetMoveState sets it to 0.
    /// </summary>
    protected float _nowSpeed = 2.0f;


    private MOVE LastSideMove = MOVE.LEFT;
    /// <summary>
    /// Base order lengths. Each routine scales them, for example times 2 plus up to 10, or times a
    /// random 0.1 to 3.
    /// </summary>
    private float MinimumMove_BackAndForth = 30.0f;
    private float MinimumMove_LeftAndRight = 30.0f;
    private float BossMoveSpeed = 3.0f;
    /// <summary>
    /// Half-width of the distance band used by PlayerSideMoveCheck: an ally within ±10 units of the
    /// same distance from the target counts as on the same circle.
    /// </summary>
    private float ConcentricCircleThreshold = 10.0f;
    /// <summary>
    /// Half-width in degrees of the angle band used by PlayerSideMoveCheck: an ally within ±10° of
    /// the same bearing from the target counts as on the same ray.
    /// </summary>
    private float RadiationThreshold = 10.0f;

    /** !メンバ変数宣言ココまで! **/
    
    /** !関数宣言ココから! **/

    /*!
       @brief コンストラクタ
       @details 
       @param id = キャラクターを判別するためのID登録
       @param name = モデル名
       @param parent = インスタンスの親オブジェクト名
       @param point = 生成位置
    */
    public MultiPlayPartner(int id, string name, string charaname, string parent, Vector3 point)
					: base(id, name, charaname, parent, point, false, 0) {

        // ここから　=　オブジェクト作成
        GetGameObject().name = "SupportObject";

        // Registers the death callback that hides the object and spawns an explosion.
        setDeadDelegate(MultiPlayPartnerDeadEvent);

        // Moves the root and every object carrying a Collider or Renderer onto the
        // support-character layer. Child objects carrying neither keep their layer.
        int layerNumber = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT);
        GetGameObject().layer = layerNumber;

        List<Collider> col = new List<Collider>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Collider>(GetGameObject(), ref col);
        foreach (Collider Col in col) {
            Col.gameObject.layer = layerNumber;
        }
        List<Renderer> ren = new List<Renderer>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Renderer>(GetGameObject(), ref ren);
        foreach (Renderer Ren in ren) {
            Ren.gameObject.layer = layerNumber;
        }
        // Defence is the default routine. TypePower and TypeSpeed have the same signature and can
        // be assigned to this field instead.
        AIParts_CharacterMove = AIPartsCharacterMove_TypeDeffence;
    }
    public void setFieldData(BossMap _field) { FieldData = _field; }
    public void setPlayerSideCharacters(List<Charactor> _playerside) { PlayerSideCharacters = _playerside; }
    public void setEnemySideCharacters(List<Charactor> _enemyside) { EnemySideCharacters = _enemyside; }
    /// <summary>
    /// Starting orbit angle. The arena clamp reads it even before any side move has happened.
    /// </summary>
    public void setDefaultSidemoveRotate(float _default) { SideMoveRotate = _default; }
    /*!
        @brief gameObject再作成
        @details 同期用に、gameObjectを再作成したい時にここの部分を使用します
        @param
        @return void
    */
    public void MultiRemakeGameObject() {
        // Makes the rebuilt object locally driven, so the update runs the AI on it again.
        PhotonId = -1;
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "MultiRemakeGameObject ModelName = " + ModelName);

        // Loads the prefab named ModelName from Resources/Prefabs and instantiates it at the pose
        // last stored while the object was synced.
        GameObject model = (GameObject)Resources.Load("Prefabs/" + ModelName);
        model = (GameObject)GameObject.Instantiate(model, ObjectPosition, ObjectRotation);

        {//グローバル通信でPhotonより生成されたゲームオブジェクトの破棄

            CmnSystem.removePhotonObject(model);
        }

        // ModelInstance must be set here, before the search below, because the center-object
        // fallback reads its transform.
        ModelInstance = model;
        AnimEvent = model.AddComponent<AnimationEventListener>();

        List<Transform> list = new List<Transform>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Transform>(model, ref list);

        {
            // モデル内の武器装着ポイントの検索主にコンポーネントはエンティティ内のトランスフォームか、
            // ない場合はゲームオブジェクト内のコンポーネントにいれられている
            //! 今回は複数あるので、Listを使用します
            WeaponMountPointObjects.Clear();
            // Collects every transform whose name contains "WeaponMount" and sorts them by name,
            // so "WeaponMount1" comes before "WeaponMount2" and the mount order follows the
            // naming.
            foreach (Transform trans in list) {
                if (trans.gameObject.name.IndexOf("WeaponMount") == -1) { continue; }
                WeaponMountPointObjects.Add(trans.gameObject);
            }
            WeaponMountPointObjects.Sort((x, y) => string.Compare(x.name, y.name));

            // モデル内のモデルの中心点を取得する
            //! ここは作らない場合、モデル下の最初のトランスフォームから取得する
            foreach (Transform trans in list) {
                // Takes the first transform, in search order, whose name contains
                // "ModelCenterObject". If none is found, the block below creates one.
                if (trans.gameObject.name.IndexOf("ModelCenterObject") == -1) { continue; }
                ModelCenterObject = trans.gameObject;
                break;
            }

            // verup_20160122: modelCenterObject does not exist, then add CenterPositionObject to AllCtrl
            if (ModelCenterObject == null) {
                // FindChild searches direct children only. The new center object goes under
                // AllCtrl if that child exists, otherwise under the model root, 10 units above the
                // model origin.
                Transform ac = ModelInstance.transform.FindChild("AllCtrl");

                ModelCenterObject = new GameObject();
                ModelCenterObjectTransform.parent = ac == null ? ModelInstance.transform : ac;
                ModelCenterObjectTransform.position = ModelInstance.transform.position + new Vector3(0, 10, 0);
                ModelCenterObjectTransform.localScale = Vector3.one;
                ModelCenterObject.name = "CenterPositionObject";
            }

            // モデル内の射撃位置を取得する
            //! ない場合は作成する
            Transform shootPos = model.transform.FindChild("ShootPosObject");
            // Creates a shoot point 10 units above the model origin if the prefab has none, so
            // ShootPosObject is always set. The update raycasts from this point.
            if (shootPos == null) {
                GameObject shootPosObj = new GameObject();
                shootPosObj.transform.parent = model.transform;
                shootPosObj.transform.position = model.transform.position + new Vector3(0, 10, 0);
                shootPosObj.name = "ShootPosObject";
                ShootPosObject = shootPosObj;
            } else {
                ShootPosObject = shootPos.gameObject;
            }
        }

        Anim = model.GetComponent<Animator>();

        // Routes the new model's collisions and triggers to the overrides at the bottom of this
        // class.
        CollisionEventListenerCharacter cel = model.AddComponent<CollisionEventListenerCharacter>();
        cel.setCollisionDelegate(CollisionEvent_Enter, CollisionEvent_Exit, CollisionEvent_Stay);
        cel.setTriggerDelegate(TriggerEvent_Enter, TriggerEvent_Exit, TriggerEvent_Stay);
        cel.CollisionCharacter = this;
        CollisionEventListener = cel;

        setGameObject(model);

        // Both effects are attached to the new object and start hidden.
        ForcedRemovalEffect = new EffectObject(EffectObject.EFFECT_TYPE.SPEEDUP, GetGameObject(), new Vector3(0, 1.0f, -1.0f));
        ForcedRemovalEffect.Effect.SetActive(false);
        ForcedRemovalEffect.Effect.name = "ForcedRemovalEffect";

        StatusUpEffect = new EffectObject(EffectObject.EFFECT_TYPE.N_SPECIAL_STATUSUP_EFFECT, GetGameObject(), new Vector3(0, 1.0f, -1.0f));
        StatusUpEffect.Effect.SetActive(false);
        StatusUpEffect.Effect.name = "StatusUpEffect";

        //! エフェクト強化作業用
        List<ParticleSystem> option = new List<ParticleSystem>();
        CmnSystem.getTypeComponentFromAllChildAndObject<ParticleSystem>(ForcedRemovalEffect.Effect, ref option);
        // Doubles the start lifetime and size of every particle system in the forced-removal
        // effect, for example lifetime 0.5 becomes 1.0.
        foreach (ParticleSystem effect in option) {
            effect.startLifetime *= 2.0f;
            effect.startSize *= 2.0f;
        }

        // Registers the object with the pause handling, and then freezes every rigidbody axis.
        PauseControllBehaviour.addPauseControllBehaviour(GetGameObject());
        // ↓：フリーズしているのを指定
        GetGameObject().rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }

    /*!
       @brief 生成されたオブジェクトを設定する
       @details 
       @param obj = ゲームオブジェクト
       @return void
    */
    public void MultiSetGameObject(GameObject obj) {
        // verup_20160122:
        GameObject.Destroy(GetGameObject());
        
        // Destroys the current object and adopts obj. Only layers and the collision listener are
        // set up for obj here. PhotonId is not changed.
        setGameObject(obj);
        
        {
            // Same layer pass as in the constructor, applied to the adopted object.
            int layerNumber = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT);
            GetGameObject().layer = layerNumber;

            List<Collider> col = new List<Collider>();
            CmnSystem.getTypeComponentFromAllChildAndObject<Collider>(GetGameObject(), ref col);
            foreach (Collider Col in col) {
                Col.gameObject.layer = layerNumber;
            }
            List<Renderer> ren = new List<Renderer>();
            CmnSystem.getTypeComponentFromAllChildAndObject<Renderer>(GetGameObject(), ref ren);
            foreach (Renderer Ren in ren) {
                Ren.gameObject.layer = layerNumber;
            }

            // タグも、コンポーネントがないのでここで判別用に加える
            CollisionEventListenerCharacter cel = obj.AddComponent<CollisionEventListenerCharacter>();
            cel.setCollisionDelegate(CollisionEvent_Enter, CollisionEvent_Exit, CollisionEvent_Stay);
            cel.setTriggerDelegate(TriggerEvent_Enter, TriggerEvent_Exit, TriggerEvent_Stay);
            cel.CollisionCharacter = this;
            CollisionEventListener = cel;
        }

    }
    /*!
         @brief ターゲットが変更された場合
         @details 
         @param target = ターゲット指示キャラクター
         @return void
    */
    public void SetTarget(Charactor target) {
        // The update overwrites NowTargetCharacter with the first enemy every frame, so a target
        // set here lasts only until the next update.
        NowTargetCharacter = target;
    }

    /*!
       @brief 毎フレーム呼び出すもの
       @details 
       @return void
    */
    protected override void abstractCharacterUpdate() {

        {
            // A dead character does nothing, not even weapon updates.
            if (GetStatus().LifePoint <= 0) { return; }

            // 同期用
            if (GetGameObject() != null && PhotonId != -1) {
                // Remote-driven instances only record their transform for a later
                // MultiRemakeGameObject.
                ObjectPosition = GetGameObject().transform.localPosition;
                ObjectRotation = GetGameObject().transform.localRotation;
            }
        }

        {
            // Every weapon ticks each frame, whether the object is driven locally or remotely.
            List<Weapon> weaponList = getWeaponList();
            foreach (Weapon w in weaponList) {
                w.WeaponUpdate();
            }
        }

        // First() throws InvalidOperationException on an empty list, so at least one enemy must be
        // present while this character is alive.
        NowTargetCharacter = EnemySideCharacters.First();

        // 同期用
        if (PhotonId == -1) {

            // True when this frame is spent turning in place. It suppresses the Speed update and
            // the fallback charge.
            bool rotateflag = false;
            // 更新処理
            Vector3 TargetForwardVector = CharacterTransform.TransformDirection(Vector3.forward);
            Vector3 TargetPosDirection = NowTargetCharacter.CharacterTransform.position - CharacterTransform.position;

            // With no order left and the facing more than 1° off the target, the character yaws 5°
            // per frame toward the LastSideMove side (+5 for LEFT, -5 otherwise) and plays the
            // walk animation at speed 1.
            if(MoveState == MOVE.STOP
                && MoveDirection <= 0.0f
                && Mathf.Abs( Vector3.Angle( TargetForwardVector, TargetPosDirection ) ) > 1.0f){
                Anim.SetFloat("Speed", 1.0f);
                CharacterTransform.localEulerAngles += new Vector3(0.0f, (LastSideMove == MOVE.LEFT ? 5 : -5), 0.0f);
                rotateflag = true;
            } else {
                
                // Otherwise it faces the target on the horizontal plane, keeping its own height so
                // it does not tilt.
                CharacterTransform.LookAt(new Vector3(NowTargetCharacter.CharacterTransform.position.x, CharacterTransform.position.y, NowTargetCharacter.CharacterTransform.position.z));

                if (MoveState == MOVE.LEFT || MoveState == MOVE.RIGHT) {
                    if (MoveDirection > 0.0f) {
                        //! 回転量と移動量を求め、回転量だけキャラクターを回転させる
                        float rotatelength = (NowTargetCharacter.CharacterTransform.position - CharacterTransform.position).magnitude * 2.0f * Mathf.PI;
                        float rotate = _nowSpeed / rotatelength * 360.0f;
                        if (MoveState == MOVE.RIGHT) { rotate *= -1.0f; }
                        SideMoveRotate += rotate;

                        if(SideMoveRotate < 0.0f) { SideMoveRotate = 360.0f + SideMoveRotate; }

                        // Orbits around the target. The LookAt above left the character facing the
                        // target, so ±90° then turns it along the direction of travel.
                        CharacterTransform.RotateAround(NowTargetCharacter.CharacterTransform.position, Vector3.up, rotate);
                        //! 進行方向にキャラクターを向ける
                        if (MoveState == MOVE.RIGHT) { CharacterTransform.localEulerAngles += new Vector3(0, 90, 0); }
                        else { CharacterTransform.localEulerAngles += new Vector3(0, -90, 0); }
                        MoveDirection -= Mathf.Abs(rotate);

                        if (MoveDirection <= 0) {
                            ResetMoveState();
                        }

                        // Casts 15 units forward from the shoot point, along the direction of
                        // travel. Any hit cancels the order at once.
                        RaycastHit shootpos;
                        Vector3 obj = GetShootPosObject().transform.position;
                        if (Physics.Raycast(obj, CharacterTransform.TransformDirection(Vector3.forward), out shootpos, 15.0f)) {
                            MoveDirection = 0.0f;
                            ResetMoveState();
                        }

                    }
                }

                if (MoveState == MOVE.FORWORD || MoveState == MOVE.BACK) {
                    if (MoveDirection > 0.0f) {
                        // BACK turns the character 180° away from the target before the same
                        // MoveChara step that FORWORD uses.
                        if (MoveState == MOVE.BACK) {
                            CharacterTransform.localEulerAngles += new Vector3(0, -180.0f, 0);
                        }
                        MoveChara(new Vector3(0, 0, _nowSpeed));
                        // Distance orders shrink by the step, so a 60-unit order at speed 3 lasts
                        // 20 frames.
                        MoveDirection -= _nowSpeed;

                        if (MoveDirection <= 0) {
                            ResetMoveState();
                        }

                        RaycastHit shootpos;
                        Vector3 obj = GetShootPosObject().transform.position;
                        if (Physics.Raycast(obj, CharacterTransform.TransformDirection(Vector3.forward), out shootpos, 15.0f)) {
                            MoveDirection = 0.0f;
                            ResetMoveState();
                        }
                    }
                }
            }

            //! フィールド外推移判定
            Vector3 temp = new Vector3(NowTargetCharacter.CharacterTransform.position.x, 0, NowTargetCharacter.CharacterTransform.position.z);
            Vector3 temp2 = new Vector3(CharacterTransform.position.x, 0, CharacterTransform.position.z);
            float magnitude = Mathf.Abs((temp - temp2).magnitude);

            if (magnitude < FieldData.inCircleRadius) {
                ResetMoveState();
                // The radius is rounded up, for example 20.3 becomes 21, so the new position is
                // not inside the inner circle again on the next frame.
                CharacterTransform.position = temp + (Quaternion.Euler(0, SideMoveRotate - 90.0f, 0) * new Vector3(0, 0, Mathf.CeilToInt(FieldData.inCircleRadius)));
                ResetForcedRemoval();
            }
            if (magnitude > FieldData.outCircleRadius) {
                ResetMoveState();
                // The radius is rounded down so the new position stays within the outer circle.
                CharacterTransform.position = temp + (Quaternion.Euler(0, SideMoveRotate - 90.0f, 0) * new Vector3(0, 0, Mathf.FloorToInt(FieldData.outCircleRadius)));
                ResetForcedRemoval();
            }

            if (!rotateflag) {
                // Skipped while turning in place, so the Speed value of 1 set by the turn is kept.
                GetGameObject().GetComponent<Animator>().SetFloat(Animator.StringToHash("Speed"), _nowSpeed);
            }
            if (_nowSpeed != 0.0f) {
                // Playback speed is (speed + 1) / 3: speed 2 plays at 1.0 and speed 3 at about
                // 1.33. At speed 0 the previous playback speed is kept.
                GetGameObject().GetComponent<Animator>().speed = (_nowSpeed + 1.0f) / 3.0f;
            }

            if (AIParts_CharacterMove == null) {
                //! 荒いが突撃モードする
                if (!rotateflag && !DirectAttackFlag && MoveDirection == 0.0f && UnityEngine.Random.Range(0, 100) > 90) {
                    MoveState = (MOVE)(UnityEngine.Random.Range(0, 100) > 50 ? (UnityEngine.Random.Range(0, 100) > 50 ? (int)MOVE.LEFT : (int)MOVE.RIGHT) : (UnityEngine.Random.Range(0, 100) > 50 ? (int)MOVE.FORWORD : (int)MOVE.BACK));
                    MoveState = MOVE.FORWORD;

                    if (MoveState == MOVE.LEFT || MoveState == MOVE.RIGHT) {
                        MoveDirection = MinimumMove_LeftAndRight;
                        LastSideMove = MoveState;
                    } else {
                        MoveDirection = MinimumMove_BackAndForth * 2.0f;
                    }
                    _nowSpeed = BossMoveSpeed;
                }
            } else {
                // The routine is asked only when no order is left, so each order runs until it is
                // used up or cancelled.
                if (MoveDirection <= 0) {
                    AIParts_CharacterMove(PlayerSideCharacters, NowTargetCharacter);
                }
            }
        }
    }

    /*
	 @brief AI武器使用処理
	防御用、移動時に反撃用、ターゲット変更時
	@param
	@return bool
*/
    public bool UseWeaponCheck(Charactor _target) {
        // Targets on the dummy enemy layer are never attacked.
        if(_target.GetGameObject().layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT)) { return false; }

        List<Weapon> weaponList = getWeaponList();
        // Tries the weapons in list order and stops at the first one that fires, skipping special
        // weapons. Returns false only if none fired.
        foreach (Weapon w in weaponList) {
            if (w.Type == WEAPONTYPE.SPECIALATTACK) {
                continue;
            } else if (w.Type == WEAPONTYPE.SHOOTINGATTACK) {
                ShootingWeapon baseSH = (w as ShootingWeapon);
                if (!baseSH.ShootBullet(_target)) { continue; }
                // Shooting plays the attack sound at volume 0.5.
                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE16_SE_TELMERIO_Attack, 0.5f, false);
                return true;
            } else if (w.Type == WEAPONTYPE.DIRECTATTACK) {
                DirectAttackWeapon baseDA = (w as DirectAttackWeapon);
                if (!baseDA.DirectAttack(_target,false)) { continue; }
                // Remembers the direct attack as running. This stays set until
                // DirectAttacActionFrameFinish clears it.
                DirectAttackFlag = true;
                UseDirectWeapon = baseDA;
                return true;
            }
        }

        return false;
    }

    /*!
       @brief AI移動情報リセット処理
       @details 
       @param
       @return void
    */
    private void ResetMoveState() {
        // Cancels the current order and writes the zero speed back through SetStatus, so the
        // status and _nowSpeed agree.
        _nowSpeed = 0.0f;
        MoveDirection = 0.0f;
        MoveState = MOVE.STOP;

        Status status = GetStatus();
        status.NowSpeed = _nowSpeed;
        SetStatus(status);
    }
    
    /*!
       @brief 直接攻撃終了のフレーム
       @details 
       @return void
    */
    public void DirectAttacActionFrameFinish() {
        // Clearing the flag allows the fallback forward charge again.
        DirectAttackFlag = false;
    }

    /*!
       @brief 必殺技発動
       @details 
       @return void
    */
    public void UseSpecialWeapon(List<Charactor> _pCharacters, List<Charactor> _eCharacters) {
        // Passes both side lists to the special weapon returned by getSPWeapon.
        SpecialWeaponBase _sp = getSPWeapon();
        _sp.UseSPWeapon(_pCharacters, _eCharacters);
    }

    //! 当たり判定系関数
    override protected void CollisionEvent_Enter(Collision _collision) {
        // Touching an enemy or field object deals damage computed from the other object's
        // CollisionEventListenerCharacter character, then returns.
        if (_collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT) ||
           _collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.FIELD_OBJECT)) {

            CollisionEventListenerCharacter col = _collision.gameObject.GetComponent<CollisionEventListenerCharacter>();
            /*プレイヤー体力UI更新*/
            Damage(CalcDamage(col.CollisionCharacter, this), true, true, true, false);
            return;
        }

    }
    //! 当たり判定系関数
    override protected void CollisionEvent_Exit(Collision _collision) {

    }
    //! 当たり判定系関数
    override protected void CollisionEvent_Stay(Collision _collision) {
    }
    //! 当たり判定系関数
    override protected void TriggerEvent_Enter(Collider _collider) {
        // An enemy bullet trigger deals damage computed from its BulletBase component.
        if (_collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_BULLET)) {
            Damage(CalcDamage(_collider.gameObject.GetComponent<BulletBase>(), this), true, true, true, false);
        }
    }
    //! 当たり判定系関数
    override protected void TriggerEvent_Exit(Collider _collider) {

    }
    //! 当たり判定系関数
    override protected void TriggerEvent_Stay(Collider _collider) {

    }


    /*!
       @brief 死亡時に行うデリゲートの関数
       @details 
       @param _c = コールバック先渡しキャラクター
       @return void
    */
    void MultiPlayPartnerDeadEvent(Charactor _c) {
        // Hides the object, then spawns the explosion under the character root, 10 units above the
        // last position.
        GetGameObject().SetActive(false);
        // verup_20151203: 死亡時に爆発を加える
        new EffectObject(EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL, getCharacterRoot(), CharacterTransform.position + new Vector3(0, 10, 0));
    }

    /*!
       @brief 全体の挙動と近距離AI(Type: MIX)のプレイヤーの挙動を感知した時の挙動
       @details 
       @param _playersideList = プレイヤー側のキャラクターリスト
       @param _nowTargetCharacter = 現在のターゲット
       @param _fieldMag = フィールドの半径
       @param _CharacterMag = ターゲットとの距離
       @param _bossForward = 敵の前方ベクトル
       @param _positionWithPlayerViewdBoss = 敵から見たプレイヤーの位置のベクトル
       @return bool = trueの場合は反応した。falseの場合は反応しなかった
    */
    bool PlayerSideMoveCheck(List<Charactor> _playersideList, Charactor _nowTargetCharacter, float _fieldMag, float _CharacterMag, Vector3 _bossForward, float _positionWithPlayerViewdBoss) {
        // Returns true and sets a new order when another living ally shares this character's
        // circle or ray around the target. Allies are checked in list order, and the circle test
        // runs before the ray test for each one. The first match ends the loop.
        bool ConcentricCircle = false;
        bool Radiation = false;
        //! ターゲットから見たプレイヤー無機生命体の座標
        foreach (Charactor c in _playersideList) {
            //! 同キャラチェック（動作キャラと同じキャラだった場合は処理しない）
            if (c == this) { continue; }
            //! 生存チェック
            if (c.GetStatus().LifePoint <= 0) { continue; }
            //! プレイヤー無機生命体との距離から逃げる
            float r = (_nowTargetCharacter.CharacterTransform.position - c.CharacterTransform.position).magnitude;
            // Example: an ally 25 units from the target and this character at 30 gives 30 < 35 and
            // 30 > 15, so both are on the same circle.
            if (_CharacterMag < r + ConcentricCircleThreshold && _CharacterMag > r - ConcentricCircleThreshold) {
                ConcentricCircle = true;
                break;
            }

            //! プレイヤー無機生命体の方向
            //! ターゲットから見たプレイヤー無機生命体の角度
            //!   ※ 欠点として、角度からならプラスがちらつくプレイヤー無機生命体の
            //!      左右のどちらにいるのかわからない可能性が生じる
            Vector3 playerViewdBoss = c.CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
            playerViewdBoss.y = 0;
            // The bearing is taken from the target's forward direction, on the horizontal plane,
            // in the range 0–180°.
            float Angle = Vector3.Angle(_bossForward, playerViewdBoss);
            if (_positionWithPlayerViewdBoss < Angle + RadiationThreshold && _positionWithPlayerViewdBoss > Angle - RadiationThreshold) {
                // delta is the ally's bearing minus this character's bearing. Own bearing 50° and
                // ally 45° gives -5, so the side is LEFT.
                float delta = Mathf.DeltaAngle(_positionWithPlayerViewdBoss, Angle);
                if(delta < 0) {
                    LastSideMove = MOVE.LEFT;
                } else {
                    LastSideMove = MOVE.RIGHT;
                }
                Radiation = true;
                break;
            }
        }

        if (ConcentricCircle) {
            // _fieldMag is the ring's middle radius. Beyond it the character moves toward the
            // target, otherwise away from it. The length is 30 × a random 0.1–3, so 3 to 90.
            if (_fieldMag < _CharacterMag) {
                MoveState = MOVE.FORWORD;
            } else {
                MoveState = MOVE.BACK;
            }
            MoveDirection = MinimumMove_BackAndForth * UnityEngine.Random.Range(0.1f, 3.0f);
            _nowSpeed = BossMoveSpeed;
            return true;
        }

        if (Radiation) {
            MoveState = LastSideMove;
            // Side step toward the side chosen from delta, with a length of 3 to 90 degrees.
            MoveDirection = MinimumMove_LeftAndRight * UnityEngine.Random.Range(0.1f, 3.0f);
            _nowSpeed = BossMoveSpeed;
            return true;
        }

        return false;
    }


    /*!
       @brief AI Parts使用関数
       @details 使用方法　Func mov = AIPartsCharacterMove_Type;
       @param _playersideList = プレイヤー側のキャラクターリスト
       @param _nowTargetCharacter = 現在のターゲット
       @return void
    */
    void AIPartsCharacterMove_TypePower(List<Charactor> _playersideList, Charactor _nowTargetCharacter) {

        // fieldRadius is the middle of the ring: an inner radius of 20 and outer of 60 give 40.
        float fieldRadius = FieldData.inCircleRadius + ((FieldData.outCircleRadius - FieldData.inCircleRadius) / 2.0f);
        float CharacterTargetRadius = (NowTargetCharacter.CharacterTransform.position - CharacterTransform.position).magnitude;
        Vector3 bossForward = _nowTargetCharacter.CharacterTransform.TransformDirection(Vector3.forward);
        Vector3 positionWithBossViewdPlayer = CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
        positionWithBossViewdPlayer.y = 0;
        // This character's bearing around the target, from the target's forward direction, in
        // 0–180°.
        float positionWithPlayerViewdBoss = Vector3.Angle(bossForward, positionWithBossViewdPlayer);

        if (PlayerSideMoveCheck(_playersideList, _nowTargetCharacter, fieldRadius, CharacterTargetRadius, bossForward, positionWithPlayerViewdBoss)) {
            return;
        }

        // Health at 40% or more counts as healthy, for example 400 of 1000. When healthy, the
        // character closes in if farther than inner + 2, and side-steps if its bearing is below
        // 60° or above 120°. Otherwise it gets no new order this call.
        if ((((float)GetStatus().LifePoint * 1.0f) / ((float)GetDefaultStatus().LifePoint * 1.0f)) * 100.0f >= 40.0f) {
            //! 追従が最優先なので追従する
            if (CharacterTargetRadius > FieldData.inCircleRadius + 2.0f) {
                MoveState = MOVE.FORWORD;
                MoveDirection = (MinimumMove_BackAndForth * 2.0f) + UnityEngine.Random.Range(0.0f, 10.0f);
                _nowSpeed = BossMoveSpeed;
                return;
            } else {
                if(positionWithPlayerViewdBoss < 60.0f || positionWithPlayerViewdBoss > 120.0f) {
                    MoveState = LastSideMove;
                    MoveDirection = MinimumMove_LeftAndRight + UnityEngine.Random.Range(0.0f, 10.0f);
                    _nowSpeed = BossMoveSpeed;
                    return;
                }
            }
        } else {
            //! 危険が最優先なので逃げる
            if (CharacterTargetRadius < fieldRadius) {
                // Low on health and inside the middle radius, it backs off 60 to 70 units.
                MoveState = MOVE.BACK;
                MoveDirection = (MinimumMove_BackAndForth * 2.0f) + UnityEngine.Random.Range(0.0f, 10.0f);
                _nowSpeed = BossMoveSpeed;
                return;
            }

            if ((AIACtionCount -= 1) <= 0) {
                // Keeps LastSideMove when the random integer is 0–70, 71 values out of 100, and
                // otherwise takes the opposite side. The long 120–130° orbit is followed by a
                // 60-call wait.
                MoveState = (MOVE)(UnityEngine.Random.Range(0, 100) <= 70/*70%で移動方向が前の方向と変わらない*/ ? (int)LastSideMove : (LastSideMove == MOVE.LEFT ? (int)MOVE.RIGHT : (int)MOVE.LEFT));
                MoveDirection = (MinimumMove_LeftAndRight * 4.0f) + UnityEngine.Random.Range(0.0f, 10.0f);
                _nowSpeed = BossMoveSpeed;
                AIACtionCount = 60;
                return;
            }
        }
    }
    
    /*!
       @brief AI Parts使用関数
       @details 使用方法　Func mov = AIPartsCharacterMove_Type;
       @param _playersideList = プレイヤー側のキャラクターリスト
       @param _nowTargetCharacter = 現在のターゲット
       @return void
    */
    void AIPartsCharacterMove_TypeSpeed(List<Charactor> _playersideList, Charactor _nowTargetCharacter) {

        // Same geometry as TypePower.
        float fieldRadius = FieldData.inCircleRadius + ((FieldData.outCircleRadius - FieldData.inCircleRadius) / 2.0f);
        float CharacterTargetRadius = (NowTargetCharacter.CharacterTransform.position - CharacterTransform.position).magnitude;
        Vector3 bossForward = _nowTargetCharacter.CharacterTransform.TransformDirection(Vector3.forward);
        Vector3 positionWithBossViewdPlayer = CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
        positionWithBossViewdPlayer.y = 0;
        float positionWithPlayerViewdBoss = Vector3.Angle(bossForward, positionWithBossViewdPlayer);

        if (PlayerSideMoveCheck(_playersideList, _nowTargetCharacter, fieldRadius, CharacterTargetRadius, bossForward, positionWithPlayerViewdBoss)) {
            return;
        }

        if ((((float)GetStatus().LifePoint * 1.0f) / ((float)GetDefaultStatus().LifePoint * 1.0f)) * 100.0f >= 40.0f) {

            // When healthy, the routine only acts once the countdown reaches zero. The back and
            // forward orders below leave the countdown alone, so the next call can act again.
            if ((AIACtionCount -= 1) > 0) {
                return;
            }

            //! 危険が最優先なので逃げる
            if (CharacterTargetRadius < fieldRadius) {
                MoveState = MOVE.BACK;
                MoveDirection = (MinimumMove_BackAndForth * 2.0f) + UnityEngine.Random.Range(0.0f, 10.0f);
                _nowSpeed = BossMoveSpeed;
            } else {
                //! 追従が最優先なので追従する
                if (UnityEngine.Random.Range(0, 100) < 30) {
                    MoveState = MOVE.FORWORD;
                    // A forward length of 3000 effectively runs until the raycast or the arena
                    // clamp cancels it. It is chosen when the random integer is 0–29.
                    MoveDirection = (MinimumMove_BackAndForth * 100.0f);
                    _nowSpeed = BossMoveSpeed;
                } else {
                    MoveState = (MOVE)(UnityEngine.Random.Range(0, 100) <= 70/*70%で移動方向が前の方向と変わらない*/ ? (int)LastSideMove : (LastSideMove == MOVE.LEFT ? (int)MOVE.RIGHT : (int)MOVE.LEFT));
                    // Side step of 60 to 70° with the 71% same-side rule, followed by a 60-call
                    // wait.
                    MoveDirection = MinimumMove_LeftAndRight * 2.0f + UnityEngine.Random.Range(0.0f, 10.0f);
                    _nowSpeed = BossMoveSpeed;
                    AIACtionCount = 60;
                }
            }
        } else {
            if ((AIACtionCount -= 1) <= 0) {
                // Low on health: the same long side orbit as in TypePower, with a 60-call wait.
                MoveState = (MOVE)(UnityEngine.Random.Range(0, 100) <= 70/*70%で移動方向が前の方向と変わらない*/ ? (int)LastSideMove : (LastSideMove == MOVE.LEFT ? (int)MOVE.RIGHT : (int)MOVE.LEFT));
                MoveDirection = (MinimumMove_LeftAndRight * 4.0f) + UnityEngine.Random.Range(0.0f, 10.0f);
                _nowSpeed = BossMoveSpeed;
                AIACtionCount = 60;
            }
        }
    }

    
    /*!
       @brief AI Parts使用関数
       @details 使用方法　Func mov = AIPartsCharacterMove_Type;
       @param _playersideList = プレイヤー側のキャラクターリスト
       @param _nowTargetCharacter = 現在のターゲット
       @return void
    */
    void AIPartsCharacterMove_TypeDeffence(List<Charactor> _playersideList, Charactor _nowTargetCharacter) {

        // Same geometry as TypePower.
        float fieldRadius = FieldData.inCircleRadius + ((FieldData.outCircleRadius - FieldData.inCircleRadius) / 2.0f);
        float CharacterTargetRadius = (NowTargetCharacter.CharacterTransform.position - CharacterTransform.position).magnitude;
        Vector3 bossForward = _nowTargetCharacter.CharacterTransform.TransformDirection(Vector3.forward);
        Vector3 positionWithBossViewdPlayer = CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
        positionWithBossViewdPlayer.y = 0;
        float positionWithPlayerViewdBoss = Vector3.Angle(bossForward, positionWithBossViewdPlayer);

        if (PlayerSideMoveCheck(_playersideList, _nowTargetCharacter, fieldRadius, CharacterTargetRadius, bossForward, positionWithPlayerViewdBoss)) {
            return;
        }

        if ((((float)GetStatus().LifePoint * 1.0f) / ((float)GetDefaultStatus().LifePoint * 1.0f)) * 100.0f >= 40.0f) {

            if ((AIACtionCount -= 1) > 0) {
                return;
            }

            if (CharacterTargetRadius < fieldRadius + 5.0f/*フィールドが判定を起こさなくてもAIが起す行動を判別するためプラス５*/) {
                MoveState = MOVE.BACK;
                // Backs off 300 units, which in practice runs until the raycast or the outer clamp
                // stops it.
                MoveDirection = MinimumMove_BackAndForth * 10.0f;
                _nowSpeed = BossMoveSpeed;
            } else {
                MoveState = (MOVE)(UnityEngine.Random.Range(0, 100) <= 70/*70%で移動方向が前の方向と変わらない*/ ? (int)LastSideMove : (LastSideMove == MOVE.LEFT ? (int)MOVE.RIGHT : (int)MOVE.LEFT));
                // Side step of 60 to 70° with the 71% same-side rule, followed by a 300-call wait.
                MoveDirection = (MinimumMove_LeftAndRight * 2.0f) + UnityEngine.Random.Range(0.0f, 10.0f);
                _nowSpeed = BossMoveSpeed;
                AIACtionCount = 300;
            }
        } else {
            if ((AIACtionCount -= 1) <= 0) {
                MoveState = (MOVE)(UnityEngine.Random.Range(0, 100) <= 70/*70%で移動方向が前の方向と変わらない*/ ? (int)LastSideMove : (LastSideMove == MOVE.LEFT ? (int)MOVE.RIGHT : (int)MOVE.LEFT));
                // Low on health: a 120–130° side orbit, with a 150-call wait.
                MoveDirection = (MinimumMove_LeftAndRight * 4.0f) + UnityEngine.Random.Range(0.0f, 10.0f);
                _nowSpeed = BossMoveSpeed;
                AIACtionCount = 150;
            }
        }
    }

    //AI用パラメータ
    public enum AIPARTS_CHARACTERMOVE : int {
        NEAR_PLAYER,		//近距離行動安定AIパーツ
    };
    public enum AIPARTS_TARGETCHANGE : int {
        RANDOM,				//ランダム追撃
    };
    public enum AIPARTS_USEWEAPON : int {
        ALLWEAPON,//全弾使用
    }
    // 移動用
    enum MOVE {
        STOP,	//! 停止
        FORWORD,	//! 前進
        BACK,	//! 後進
        LEFT,	//! 左移動
        RIGHT,	//! 右移動
    }
}
