/*
 * Runs the player-controlled character on top of Charactor. Each frame, abstractCharacterUpdate
 * shakes the camera after damage and drives the special-charge sounds from _UseSpecialGauge
 * against SPGaugeMax. It also updates every weapon, clears the direct-attack state once the active
 * direct weapon returns 0, and then calls PlayerCharacterUpdate in the derived class. Attacks go
 * through methods that walk getWeaponList and skip special weapons, and UseSpecialWeapon fires the
 * special weapon on its own. Collision and trigger callbacks apply damage, feed the special gauge
 * and call the hole delegate on map holes or walls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレイヤーキャラクターベース
/// </summary>

public abstract class PlayerCharacterBase : Charactor
{
    //定数定義------------------------------------
    private enum CAMERAANIMATION
    {
        NON,
        DAMAGE
    };

    /// <summary>
    /// Length of a damage shake in frames for PlayerCharactor. SetDamageCameraAnimation multiplies
    /// it by CameraAnimationBossRate for every other subclass, so 10 * 2.0 gives 20 frames.
    /// </summary>
    private int CameraAnimationFrameDefault = 10;
    private float CameraAnimationBossRate = 2.0f;


    //速度
    protected int SpeedSplit = 5;                   //速度５段階
    /// <summary>
    /// MinSpeed and MaxSpeed bound every write through the NowSpeed setter, and SetSpeed replaces
    /// both.
    /// </summary>
    protected float MinSpeed = 2.0f;                  //最低速度
    protected float MaxSpeed = 3.6f;                 //最高速度

    /// <summary>
    /// Backing field for NowSpeed. It starts equal to MinSpeed, so the constructor's assignment
    /// passes the clamp unchanged.
    /// </summary>
    protected float _nowSpeed = 2.0f;

    //ロングタップで移動できてるかどうかの判定
    protected bool LongTapMoveActive = false;

    //カメラのアニメーション用オブジェクトーーーーーーーーー
    //カメラ親
    protected GameObject PlayerCameraParentObject;
    protected Transform PlayerCameraParentObjectTransform;
    
    // カメラ
    public Camera PlayerCamera;

    //カメラアニメーションフレーム
    protected int CameraAnimationFrame;
    /// <summary>
    /// Kind of shake now playing. While it is DAMAGE, a new hit cannot restart the frame count; it
    /// goes back to NON when the count reaches zero.
    /// </summary>
    private CAMERAANIMATION CameraAnimationType;
    private bool _isCameraAnimation;

    //特殊武器使用用オブジェクトーーーーーーーーーーーーーー

    protected int _useSpecialWeaponIndex = -1;
    protected int _UseSpecialGaugeChargeSpeed = 2;


    /// <summary>
    /// Set when the charge loop sound starts and cleared on release or by StopSpecialSEs, so the
    /// loop starts only once per charge.
    /// </summary>
    private bool SpecialWeaponChargeSE_Playing = false;
    /// <summary>
    /// Set when the gauge reaches SPGaugeMax. On release it chooses the special-weapon sound
    /// instead of a fade-out of the loop.
    /// </summary>
    private bool SpecialWeaponChargeCompSE_Playing = false;

    /// <summary>
    /// While true, addSpecialGaugeNum drops every gain.
    /// </summary>
    protected bool _SpecialGaugeNonCharge=false; 

    //使用スペシャルゲージ
    protected int _UseSpecialGauge = 0;

    //スペシャルゲージ用
    protected int _SpecialGaugeNum = 0;

    //オブジェクト

    //ランエフェクト
    protected EffectObject RunningEffect;
   
    //チャージエフェクト
    protected EffectObject SpecialChargeEffect;
    
    //アクションエフェクト
    protected EffectObject SpecialUseEffect;

    /// <summary>
    /// When false, enemy and field collisions still shake the camera and play a sound, but deal no
    /// damage and add no gauge.
    /// </summary>
    protected bool CanUseCollisionEvent = true;
    /// <summary>
    /// When false, enemy bullet triggers are ignored entirely, while map hole and wall checks still
    /// run.
    /// </summary>
    protected bool CanUseTriggerEvent = true;

    //攻撃処理の除外
    protected bool IgnoreCheckDirectAttackWeapon = false;
    /// <summary>
    /// When either flag is true, the attack methods skip that weapon type.
    /// </summary>
    protected bool IgnoreCheckShootAttackWeapon = false;

    //直接攻撃で使用した武器
    private Weapon UseDirectWeapon = null;

    //直接攻撃フラグ
    private bool DirectAttackFlag = false;
    /// <summary>
    /// DirectAttackFlag can be cleared early by DirectAttacActionFrameFinish, but
    /// DirectAttackInterval stays true until the used weapon's WeaponUpdate returns 0.
    /// </summary>
    private bool DirectAttackInterval = false;

    //穴に落ちたデリゲード
    private Action HoleCollisionDelegate = null;

    //自分死亡時のカメラアニメーションインターバル
    private int SelfDeadCameraAnimationInterval = 90;

    //派生クラスのアップデート
    protected abstract void PlayerCharacterUpdate();

    //初期化

    public PlayerCharacterBase(
        int id,
        string name,
        string charaname,
        string parent,
        Vector3 point,
        MapEffecter mapEffecter,
        int isMultiPlay
        )
        : base(
            id,
            name,
            charaname,
            parent,
            point,
            true,
            isMultiPlay
            )
    {
        //オブジェクト名変更
        GetGameObject().name = "PlayerObject";

        //移動速度設定
        NowSpeed = _nowSpeed;

        //スペシャウゲージエフェクトインスタンス

        SpecialChargeEffect = new EffectObject(EffectObject.EFFECT_TYPE.N_SPECIAL_CHARGE, ModelCenterObjectTransform.parent.gameObject, ModelCenterObjectTransform.position);
        // The charge effect is parented to the model center's parent and starts hidden.
        SpecialChargeEffect.Effect.SetActive(false);

        //スペシャルゲージアクションインスタンス

        SpecialUseEffect = new EffectObject(EffectObject.EFFECT_TYPE.N_SPECIAL_ACTION, GetGameObject(), ModelCenterObjectTransform.position);
        // The action effect is parented to the character root and also starts hidden.
        SpecialUseEffect.Effect.SetActive(false);

        //ダメージデリゲート
        setDamageDelegate(PlayerDamageDelegate);

        //死亡デリゲート
        setDeadDelegate(PlayerDeadDelegate);

        //レイヤーを変更する
        LayerMaskSupport.LAYERMASK playerLayer = LayerMaskSupport.LAYERMASK.PLAYER_OBJECT;
        // The player layer is applied to the root and to the object of every collider found below
        // it, so layer-based checks see the whole player as PLAYER_OBJECT.
        int playernumber = LayerMaskSupport.getLayerNumber(playerLayer);
GetGameObject().layer = playernumber;

        List<Collider> list=new List<Collider>();
        // Fills list with the Collider components of the root and its children.
        CmnSystem.getTypeComponentFromAllChildAndObject(GetGameObject(),ref list);

        foreach (Collider _col in list)
        {
            _col.gameObject.layer=playernumber;
        }

        //アニメーションイベント
        AnimEvent.setAnimationDelegate(RunAnimationEventStart, RunAnimationEventEnd);
    }

    public GameObject PlayerCameraParent
    {
        get
        {
            return PlayerCameraParentObject;
        }
    }

    public bool isCameraAnimation
    {
        get
        {
            return _isCameraAnimation;
        }
    }

    /// <summary>
    /// Stops any shake at once and puts the camera back at its parent's origin. PlayerCamera must
    /// be assigned before this is called.
    /// </summary>
    public void ResetCameraAnimation()
    {
        CameraAnimationType = CAMERAANIMATION.NON;
        CameraAnimationFrame = 0;
        PlayerCamera.transform.localPosition = Vector3.zero;
    }

    //速度設定
    public void SetSpeed(
        float _minSpeed,
        float _maxSpeed,
        int _speedSprit
        )
    {
        MinSpeed = _minSpeed;
        MaxSpeed = _maxSpeed;
        SpeedSplit = _speedSprit;

        // Writing through the property clamps the speed to the new range and stores it in Status.
        NowSpeed = MinSpeed;
    }

    //各プロパティ

    public float NowSpeed
    {
        get
        {
            // In a boss scene, an active boost above 1 returns a scaled speed without storing it,
            // so 3.0 * 1.5 gives 4.5, which may pass MaxSpeed.
            if (this is BossScenePlayerCharactor)
            {
                if (StatusUpSpeedRate > 1.0f)
                {
                    return _nowSpeed * StatusUpSpeedRate;
                }
            }

            // For other players the getter itself writes the field. A boost pins _nowSpeed at
            // MaxSpeed, and the value stays there after the rate returns to 1 until something sets
            // NowSpeed again.
            if (StatusUpSpeedRate > 1.0f)
            {
                _nowSpeed = MaxSpeed;
            }


            return _nowSpeed;
        }
        set
        {
            // The Status is read, changed and written back with SetStatus, so the status speed
            // always matches the clamped field.
            Status _status = GetStatus();

            _nowSpeed = value;

            // These comparisons call the NowSpeed getter, so a boost can raise the value first.
            // With no boost, min 2.0 and max 3.6, writing 5 stores 3.6 and writing 1 stores 2.0.
            _nowSpeed = (NowSpeed > MaxSpeed) ? MaxSpeed : _nowSpeed;
            _nowSpeed = (NowSpeed < MinSpeed) ? MinSpeed : _nowSpeed;


            _status.NowSpeed = _nowSpeed;

            SetStatus(_status);
        }
    }

    public bool SpecialGaugeNonCharge
    {
        get
        {
            return _SpecialGaugeNonCharge;
        }
        set
        {
            _SpecialGaugeNonCharge = value;
        }
    }


    /// <summary>
    /// Reset to -1 by UseSpecialWeapon after each use.
    /// </summary>
    public int UseSpecialWeaponIndex
    {
        get
        {
            return _useSpecialWeaponIndex;
        }
    }

    public int UseSpecialGaugeChargeSpeed
    {
        get
        {
            return _UseSpecialGaugeChargeSpeed;
        }
        set
        {
            _UseSpecialGaugeChargeSpeed = value;
        }
    }

    /// <summary>
    /// Charge held toward the special weapon. abstractCharacterUpdate compares it with SPGaugeMax
    /// to start, complete and end the charge sounds.
    /// </summary>
    public int UseSpecialGauge
    {
        get
        {
            return _UseSpecialGauge;
        }
    }

    /// <summary>
    /// Gauge built up from hits taken. It is capped at SPGaugeMax on gain and reduced by UseGauge
    /// on use.
    /// </summary>
    public int SpecialGaugeNum
    {
        get
        {
            return _SpecialGaugeNum;
        }
    }



    //ゲージ加算
    public void addSpecialGaugeNum(int _add)
    {
        // A gain is dropped when charging is off, when there is no special weapon, or while any
        // status rate is not exactly 1.0, meaning any buff or debuff is active.
        if(_SpecialGaugeNonCharge)
        {
            return;
        }

        if (getSPWeapon() == null)
        {
            return;
        }

        if(StatusUpPowerRate != 1.0f ||StatusUpDefenceRate != 1.0f
            ||StatusUpSpeedRate != 1.0f || StatusChangeWeaponIntervalRate != 1.0f
            )
        {
            return;
        }

        _SpecialGaugeNum+=_add;

        // The total is capped at the weapon's UseGauge, so 95 + 10 with UseGauge 100 stores 100. A
        // negative _add is not floored here.
        _SpecialGaugeNum = _SpecialGaugeNum > getSPWeapon().UseGauge
            ? getSPWeapon().UseGauge : _SpecialGaugeNum;
    }

    public int SPGaugeMax
    {
        get
        {
            // Returns 0 when there is no special weapon. The charge-sound checks compare against
            // this value.
            if (getSPWeapon() == null)
            {
                return 0;
            }

            return getSPWeapon().UseGauge;
        }
    }

    public void SettingRunningEffect(int _mapType)
    {
        // Map types outside 0 to 3 keep the plain dust effect.
        EffectObject.EFFECT_TYPE _effecttype = EffectObject.EFFECT_TYPE.N_RUN_DUST;
        switch (_mapType)
        {
            case 0:
                _effecttype=EffectObject.EFFECT_TYPE.N_RUN_DUST_MAP1;
                break;
            case 1:
                _effecttype = EffectObject.EFFECT_TYPE.N_RUN_DUST_MAP2;             
                break;
            case 2:
                _effecttype = EffectObject.EFFECT_TYPE.N_RUN_DUST_MAP3;
                break;
            case 3:
                _effecttype = EffectObject.EFFECT_TYPE.N_RUN_DUST_MAP4;
                break;
        }

        // Each call builds a new effect and replaces the reference held in RunningEffect.
        RunningEffect = new EffectObject(_effecttype, GetGameObject(), ModelCenterObjectTransform.position);

    }

    public void RunningEffectActiveControl(bool _active)
    {
        // Does nothing until SettingRunningEffect has created an effect.
        if (RunningEffect != null)
        {
            RunningEffect.Effect.gameObject.SetActive(_active); ;
        }
    }

    //直接攻撃で使用中の武器
    public Weapon NowUseDirectAttackWeapon
    {
        get
        {
            return UseDirectWeapon;
        }
    }

    public bool isDirectAttack
    {
        get
        {
            return DirectAttackFlag;
        }
    }

    public bool isDirectAttackInterval
    {
        get
        {
            return DirectAttackInterval;
        }
    }

    public void setHoleCollisionDelegate(Action _a)
    {
        // Uses multicast +=, so adding the same action twice makes it run twice, and each unset
        // call removes one copy.
        HoleCollisionDelegate += _a;
    }

    public void unsetHoleCollisionDelegate(Action _a)
    {
        HoleCollisionDelegate -= _a;
    }


    //アニメーションイベント

    //アクション
    public void RunAnimationEventStart(string _animationName)
    {
        // Names without "Run" return at once, and names with it reach the end with no further
        // work.
        if (_animationName.IndexOf("Run") == -1)
        {
            return;
        }
    }

    public void RunAnimationEventEnd(string _animationName)
    {
        if (_animationName.IndexOf("Run") == -1)
        {
            return;
        }
    }
    //特殊ゲージ停止 強制的にゲージ操作されたときの為に
    public void StopSpecialSEs()
    {
        // Stops both charge sounds and clears the charge state. The next update then finds the
        // gauge at 0 with both flags false, so neither the release fade nor the special-weapon
        // sound plays.
        SoundController.getInstance().SoundStopSE(SoundController.SOUND.SE23_Charge_Start_2);
        SoundController.getInstance().SoundStopSE(SoundController.SOUND.SE24_Charge_Complete_b);
        _UseSpecialGauge = 0;
        SpecialWeaponChargeSE_Playing = false;
        SpecialWeaponChargeCompSE_Playing = false;

    }


    //アップデート
    protected override void abstractCharacterUpdate()
    {
        //カメラ揺れアニメーション
        if (CameraAnimationFrame > 0)
        {
            //フレームを減らす
            CameraAnimationFrame = ((CameraAnimationFrame -= 1) < 0)
                ? 0 : CameraAnimationFrame;


            // Frames are counted down first. With 10 frames the switch sees 9 down to 0, so the
            // every-third-frame offset fires at 7, 4 and 1.
            switch (CameraAnimationType)
            {
                case CAMERAANIMATION.NON:
                    break;

                case CAMERAANIMATION.DAMAGE:
                    // PlayerCharactor shakes by a random positive offset of 0 to 3 on x and y.
                    // Boss scene and hunting battle players use 0 to 6.
                    if (this is PlayerCharactor && CameraAnimationFrame % 3 == 1)
                    {
                        PlayerCamera.transform.localPosition = Vector3.zero 
                           + new Vector3(UnityEngine.Random.Range(0f, 3f),
                           UnityEngine.Random.Range(0f, 3f),
                               0);
                    }
                    if (this is BossScenePlayerCharactor && CameraAnimationFrame % 3 == 1)
                    {
                        PlayerCamera.transform.localPosition = Vector3.zero 
                           + new Vector3(UnityEngine.Random.Range(0f, 6f),
                           UnityEngine.Random.Range(0f, 6f),
                               0);
                    }
                    if (this is HuntingBattlePlayerCharacter && CameraAnimationFrame % 3 == 1)
                    {
                        PlayerCamera.transform.localPosition = Vector3.zero 
                           + new Vector3(UnityEngine.Random.Range(0f, 6f),
                           UnityEngine.Random.Range(0f, 6f),
                               0);
                    }

                    // On the last frame the shake ends and the camera returns to its origin, which
                    // lets SetDamageCameraAnimation accept a new hit.
                    if (CameraAnimationFrame == 0)
                    {
                        CameraAnimationType = CAMERAANIMATION.NON;
                        PlayerCamera.transform.localPosition = Vector3.zero;
                    }
                    break;
            }
        }

        // The charge loop starts when the held charge is above 30% of SPGaugeMax. With a maximum
        // of 100, 31 starts it and 30 does not.
        if (!SpecialWeaponChargeSE_Playing && _UseSpecialGauge > 0
          && ((((_UseSpecialGauge * 1.0f) / ((SPGaugeMax * 1.0f))) > 0.3f)))
        {
            SpecialWeaponChargeSE_Playing = true;
            SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_LOOP_SE, SoundController.SOUND.SE23_Charge_Start_2, 1, SoundController.FADE_TYPE.IN, 15, true);
        }

        // At a full charge the loop fades out and the completion sound starts, and the flag keeps
        // this from repeating every frame.
        if (SpecialWeaponChargeSE_Playing && !SpecialWeaponChargeCompSE_Playing
         && _UseSpecialGauge == SPGaugeMax)
        {
            SpecialWeaponChargeCompSE_Playing = true;
            SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_LOOP_SE, SoundController.SOUND.SE23_Charge_Start_2, 1, SoundController.FADE_TYPE.OUT, 5, true);


            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_LOOP_SE, SoundController.SOUND.SE24_Charge_Complete_b, 1, false);

        }

        // Release is detected as the gauge returning to 0 after the loop started. An unfinished
        // charge only fades out, while a full one plays the special-weapon sound. Both paths stop
        // the completion sound and clear the flags.
        if (SpecialWeaponChargeSE_Playing && _UseSpecialGauge == 0)
        {
            if (!SpecialWeaponChargeCompSE_Playing)
            {
                SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_LOOP_SE, SoundController.SOUND.SE23_Charge_Start_2, 1, SoundController.FADE_TYPE.OUT, 10, true);
            }
            else
            {
                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE25_SpecialWeapon, 1, false);
            }

             SoundController.getInstance().SoundStopSE(SoundController.SOUND.SE24_Charge_Complete_b);
            SpecialWeaponChargeSE_Playing = false;
            SpecialWeaponChargeCompSE_Playing = false;
        }


        //使用武器のアニメーションが終わっていれば、使用フラグを変更する

        List<Weapon> weapons = getWeaponList();

        //通常、直接、射撃

        foreach (Weapon _weapon in weapons)
        {
            // Every weapon is updated each frame. The returned action is checked only for the
            // direct weapon currently in use.
            int action = _weapon.WeaponUpdate();

            // The stored weapon is compared by reference with this weapon cast to
            // DirectAttackWeaponBase. When that weapon returns 0, the attack flags and stored
            // weapon are all cleared.
            if (_weapon.Type == WEAPONTYPE.DIRECTATTACK
                && UseDirectWeapon == (_weapon as DirectAttackWeaponBase)
                )
            {
                if (action == 0)
                {
                    DirectAttackFlag = false;
                    DirectAttackInterval = false;
                    UseDirectWeapon = null;
                }
            }
        }

        //スペシャル武器にアクション種別がない
        if (getSPWeapon() != null)
        {
            // The special weapon is updated separately, and its return value is not used.
            getSPWeapon().WeaponUpdate();
        }

        // The derived update runs last, after camera, sound and weapon state for this frame are
        // already set.
        PlayerCharacterUpdate();
    }

    public void DirectAttacActionFrameFinish()
    {
        // Clears only the attack flag. DirectAttackInterval and UseDirectWeapon remain until the
        // weapon update returns 0.
        DirectAttackFlag = false;
    }


    //攻撃処理
    public bool UseWeaponCheck(Charactor _target)
    {
        //攻撃できないオブジェクトの場合
        if ((_target.GetGameObject().tag ==
            ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_CANNOT_TARGET))
            || (_target.GetGameObject().tag ==
            ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO))
            )
        {
            // Targets tagged as not targetable or as combo field objects are never attacked.
            // _target must not be null, since its object is read directly.
            return false;
        }

        bool _use = false;

        List<Weapon> weapons = getWeaponList();

        //通常、直接、射撃

        foreach (Weapon _weapon in weapons)
        {
            if (_weapon.Type == WEAPONTYPE.SPECIALATTACK)
            {
                continue;
            }

            // Any shooting weapon sets _use to true even when ShootBullet returns false. Only a
            // shot that succeeds sets ShootingStop and plays the attack sound.
            if (!IgnoreCheckShootAttackWeapon && _weapon.Type == WEAPONTYPE.SHOOTINGATTACK)
            {
                ShootingWeapon _shootingWeapon = (_weapon as ShootingWeapon);
                if (_shootingWeapon.ShootBullet(_target))
                {
                    _shootingWeapon.ShootingStop = true;
                        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE16_SE_TELMERIO_Attack, 0.5f, false);
                }
                _use = true;
            }
            else if (!IgnoreCheckDirectAttackWeapon && _weapon.Type == WEAPONTYPE.DIRECTATTACK)
            {
                // A direct weapon that refuses the target is skipped. If several accept, the last
                // one is kept in UseDirectWeapon.
                DirectAttackWeapon _direcAtkWeapon = (_weapon as DirectAttackWeapon);

                if (!_direcAtkWeapon.DirectAttack(_target))
                {
                    continue;
                }

                DirectAttackFlag = true;
                DirectAttackInterval = true;

                UseDirectWeapon = _direcAtkWeapon;
                _use = true;
            }
            else 
            {

            }
        }

        // True when at least one shooting weapon was tried or any direct weapon accepted the
        // target.
        return _use;
    }

    //攻撃処理
    public bool UseRangeWeapon(Charactor _target)
    {
        //攻撃できないオブジェクトの場合
        if (_target == null
            || (_target.GetGameObject().tag ==
            ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_CANNOT_TARGET))
            || (_target.GetGameObject().tag ==
            ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO))
            )
        {
            // Unlike UseWeaponCheck, this accepts null and returns false for it, and only shooting
            // weapons take part.
            return false;
        }

        bool _use = false;

        List<Weapon> weapons = getWeaponList();

        //通常、直接、射撃

        foreach (Weapon _weapon in weapons)
        {
            if (_weapon.Type == WEAPONTYPE.SPECIALATTACK)
            {
                continue;
            }

            if (!IgnoreCheckShootAttackWeapon && _weapon.Type == WEAPONTYPE.SHOOTINGATTACK)
            {
                ShootingWeapon _shootingWeapon = (_weapon as ShootingWeapon);
                if (_shootingWeapon.ShootBullet(_target))
                {
                    _shootingWeapon.ShootingStop = true;
                    SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE16_SE_TELMERIO_Attack, 0.5f, false);
                }
                _use = true;
            }
            else 
            {

            }
        }

        return _use;
    }

    //攻撃処理


    public bool UseDirectAttackWeapon()
    {

        // Starts a direct attack with no target.
        bool _use = false;

        List<Weapon> weapons = getWeaponList();

        //通常、直接、射撃

        foreach (Weapon _weapon in weapons)
        {
            if (_weapon.Type == WEAPONTYPE.SPECIALATTACK)
            {
                continue;
            }

            if (!IgnoreCheckDirectAttackWeapon && _weapon.Type == WEAPONTYPE.DIRECTATTACK)
            {
                DirectAttackWeapon _direcAtkWeapon = (_weapon as DirectAttackWeapon);

                if (!_direcAtkWeapon.NonTargetDirectAttack())
                {
                    // The first direct weapon that refuses ends the call with false, even if an
                    // earlier one already set the attack flags.
                    return false;
                }

                DirectAttackFlag = true;
                DirectAttackInterval = true;

                UseDirectWeapon = _direcAtkWeapon;
                _use = true;
            }
            else
            {

            }
        }

        return _use;
    }

    //弾発射のダミー
    public void ShootBulletDummy()
    {
        // Fires every shooting weapon with a null target and plays the attack sound for each,
        // whatever ShootBullet returns.
        List<Weapon> weapons = getWeaponList();

        //通常、直接、射撃

        foreach (Weapon _weapon in weapons)
        {
            if (_weapon.Type == WEAPONTYPE.SPECIALATTACK)
            {
                continue;
            }

            if (_weapon.Type == WEAPONTYPE.DIRECTATTACK)
            {
                continue;
            }

            if (!IgnoreCheckShootAttackWeapon && _weapon.Type == WEAPONTYPE.SHOOTINGATTACK)
            {
                ShootingWeapon _shootingWeapon = (_weapon as ShootingWeapon);
                _shootingWeapon.ShootBullet(null);
                    SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE16_SE_TELMERIO_Attack, 0.5f, false);
            }
        }
    }


    //特殊処理
    public void UseSpecialWeapon(
            List<Charactor> _pCharacters,
            List<Charactor> _eCharacters
        )
    {
        // A special weapon must be equipped, because its result is used without a null check.
        SpecialWeaponBase _sp = getSPWeapon();

        _sp.UseSPWeapon(
                _pCharacters,
                _eCharacters
            );
        //使用時はスペシャルゲージを０にしていましたが
        //累積仕様に変更しましたのでゲージの減少処理に変更しました

         _SpecialGaugeNum -= _sp.UseGauge;
        // The gauge is reduced and floored at 0: 100 - 100 gives 0, and 60 - 100 gives -40, stored
        // as 0.
        _SpecialGaugeNum = _SpecialGaugeNum < 0 ? 0 : _SpecialGaugeNum;

         _useSpecialWeaponIndex = -1;
    }



    //自分が死亡したときのみ使用する動き
    public bool SelfDeadCameraMove()
    {
        // Any positive interval is set to 0, so the first call takes the final branch. It drops
        // the counter to -1, hides the player, spawns an explosion 5 units up, plays the sound and
        // returns true, and every later call returns false.
        if (SelfDeadCameraAnimationInterval > 0)
        {
            SelfDeadCameraAnimationInterval = 0;
        }

        if (SelfDeadCameraAnimationInterval == 0)
        {
            //最後のフレーム
            SelfDeadCameraAnimationInterval--;
            GetGameObject().SetActive(false);
            EffectObject.Create(EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL, CharacterTransform.position + new Vector3(0,5,0), null,0);
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 1,false);

            return true;
        }

       return false;
    }


    //プレイヤー用ダメージデリゲート
    private void PlayerDamageDelegate(Charactor _this)
    {
        //カメラ移動
        SetDamageCameraAnimation();
    }

    //プレイヤー用死亡デリゲート
    protected virtual void PlayerDeadDelegate(Charactor _chara)
    {
        // Default death: the player is hidden, with an explosion 10 units above and the destroy
        // sound. Subclasses may override it.
        GetGameObject().SetActive(false);
        EffectObject.Create(EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL, CharacterTransform.position + new Vector3(0, 10, 0), null,0);
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 1,false);
    }


    //ダメージアニメーション
    protected void SetDamageCameraAnimation()
    {
        //振動中だったら無効
        if (CameraAnimationType == CAMERAANIMATION.DAMAGE) return;

        // PlayerCharactor shakes for 10 frames, and any other subclass for CeilToInt(10 * 2.0) =
        // 20.
        CameraAnimationFrame = this is PlayerCharactor ? CameraAnimationFrameDefault : Mathf.CeilToInt(CameraAnimationFrameDefault*CameraAnimationBossRate);
        CameraAnimationType = CAMERAANIMATION.DAMAGE;
    }



    //イベント系

    //タッチ しっかり周辺のシーンから呼び出されるように
    public virtual void TouchEventBegin()
    {

    }

    /// <summary>
    /// Empty hooks that subclasses override to react to touch input.
    /// </summary>
    public virtual void TouchEventEnd()
    {

    }

    //定点でタッチしてたら
    public virtual void StationaryDelegate()
    {

    }

    //当たり判定開始
    protected override void CollisionEvent_Enter(Collision _collision)
    {
        // Only objects on the enemy or field-object layer cause a reaction.
        if (_collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT)
            || _collision.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.FIELD_OBJECT))
        {
            //連続攻撃の固定物体は処理しない
            if (_collision.gameObject.tag ==
                ObjectTagSupport.getTag(ObjectTagSupport.TAG.ENEMY_FIELDOBJECT_COMBO))
            {
                // Combo field objects get no shake, sound, damage or gauge at all.
                return;
            }

            //ここにイベント衝突は入る
            SetDamageCameraAnimation();

            // A collision during a direct attack plays the high impact sound, and any other
            // collision plays the middle one.
            if (isDirectAttack)
            {

                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE31_Collision_High, 1,false);
            }
            else
            {
                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE30_Collision_Middle, 1,false);
            }


            // The shake and sound above have already run before this check stops the damage.
            if (!CanUseCollisionEvent)
            {
                return;
            }

            //衝突イベントを起こすオブジェクトからキャラクター情報取得

            CollisionEventListenerCharacter _colliEventCharacter = _collision.gameObject.GetComponent<CollisionEventListenerCharacter>();

            //ダメージ処理
            Damage(CalcDamage(

                //相手
                _colliEventCharacter.CollisionCharacter,

                //自分
                this

            ), true);

            // The colliding object must carry CollisionEventListenerCharacter. The gauge gains a
            // tenth of its character's Power rounded up, so Power 25 gives 3.
            addSpecialGaugeNum(Mathf.CeilToInt(_colliEventCharacter.CollisionCharacter.GetStatus().Power / 10.0f));
        }
    }

    /// <summary>
    /// Exit and stay collisions get no reaction from the player.
    /// </summary>
    protected override void CollisionEvent_Exit(Collision _collision)
    {
        
    }

    protected override void CollisionEvent_Stay(Collision _collision)
    {
       
    }

    //トリガーイベント
    protected override void TriggerEvent_Enter(Collider _collider)
    {
        // Only enemy bullets, normal or special, deal damage here.
        if (_collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_BULLET)
            || _collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL)
            )
        {
            if (!CanUseTriggerEvent)
            {
                return;
            }

            SetDamageCameraAnimation();

            //弾に当たった場合
            BulletBase _bullet = _collider.gameObject.GetComponent<BulletBase>();

            Damage(CalcDamage(

                //相手
                _bullet,

                //自分
                this

            ), true);

            // The gauge gain uses the same rule with the bullet's weapon Power, so 40 gives 4.
            addSpecialGaugeNum(Mathf.CeilToInt(_bullet.getWeaponData().Power / 10.0f));
        }

        // This map check applies only to PlayerCharactor and runs whether or not the bullet check
        // matched.
        if (this is PlayerCharactor && _collider.gameObject.layer == LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.MAP))
        {
            if (_collider.gameObject.tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_HOLE))
            {
                // The hole panel is hidden and the delegate called only when some handler is
                // registered; with none, the hole has no effect.
                if (HoleCollisionDelegate != null)
                {
                    //穴に落ちる
                    _collider.gameObject.SetActive(false);

                    HoleCollisionDelegate();
                }
            }

            //マップの壁にプレイヤーが接触したとき
            if (_collider.tag == ObjectTagSupport.getTag(ObjectTagSupport.TAG.MAPPANEL_WALL) && this.isJump)
            {
            
                // Touching a map wall while jumping destroys the player with an explosion and
                // sound. If a hole handler exists, the wall panel is also hidden and the handler
                // called.
                EffectObject.Create(EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL, CharacterTransform.position + new Vector3(0, 5, 0), null,
                0);
                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy, 1,false);
                GetGameObject().SetActive(false);
                if (HoleCollisionDelegate != null)
                {
                    //穴に落ちる
                    _collider.gameObject.SetActive(false);

                    HoleCollisionDelegate();
                }
            }
        }
    }

    /// <summary>
    /// Trigger exit and stay get no reaction from the player.
    /// </summary>
    protected override void TriggerEvent_Exit(Collider _collider)
    {

    }

    protected override void TriggerEvent_Stay(Collider _collider)
    {

    }

}
