/*
 * Controls one support character on the player side, which circles an axis character and stays
 * inside a ring around it. Each update runs the weapons, then turns the character in place, orbits
 * the axis character, or steps toward or away from it while using up MoveDirection. It then pulls
 * the position back between FieldData's inner and outer radius. Once MoveDirection is used up, the
 * routine in AIParts_CharacterMove picks the next move, first calling PlayerSideMoveCheck to move
 * off a living ally's ring or radial line. The field, both side lists and the axis target must be
 * set before the first update, because the update reads all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/****
 * 機能    ：サポーターのメイン実装クラス
 * 構成ファイル：SupportPartner.cs
 * **/
public class SupportPartner : Charactor
{
    /// <summary>
    /// Puts the root object and every child that has a Collider or Renderer on the support layer,
    /// registers the death handler, and selects the defence movement routine.
    /// </summary>
    public SupportPartner(int id , string name , string charaname , string parent , Vector3 point ) : base( id , name , charaname , parent ,point , false , 0 )
    {
        GetGameObject().name = "SupportObject";

        setDeadDelegate( SupportDeadEvent );

        int _SupportLayerMask = LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT );
        GetGameObject().layer = _SupportLayerMask;

        List<Collider> _childCollider = new List<Collider>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Collider>( GetGameObject() , ref _childCollider );
        foreach( Collider _col in _childCollider )
        {
            _col.gameObject.layer = _SupportLayerMask;
        }

        List<Renderer> _childRender = new List<Renderer>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Renderer>( GetGameObject() , ref _childRender );
        foreach( Renderer _ren in _childRender )
        {
            _ren.gameObject.layer = _SupportLayerMask;
        }

        // Because this delegate is set here, the update takes the AI branch rather than the random
        // lottery.
        AIParts_CharacterMove = AIPartsCharacterMove_TypeDeffence;
    }

    /// <summary>
    /// This setter and the three below must be called before the first update, which dereferences
    /// all four fields without checks.
    /// </summary>
    public void setFieldData( BossMap _field )
    {
        FieldData = _field;
    }
    public void setPlayerSideCharacters( List<Charactor> _playerside )
    {
        PlayerSideCharacters = _playerside;
    }
    public void setEnemySideCharacters( List<Charactor> _enemyside )
    {
        EnemySideCharacters = _enemyside;
    }

    /// <summary>
    /// The axis character is the centre the support orbits and faces, and the character whose
    /// position the AI routine measures from.
    /// </summary>
    public void setAxisTarget( Charactor _target )
    {
        AxisTargetCharacter = _target;
    }

    public Charactor getAxisTarget()
    {
        return AxisTargetCharacter;
    }

    /// <summary>
    /// 現在スピード取得・更新
    /// </summary>
    public float NowSpeed
    {
        get
        {
            // Returns the stored speed scaled by the base class's StatusUpSpeedRate; a stored 3
            // with a rate of 1.5 reads as 4.5.
            return _nowSpeed * StatusUpSpeedRate;
        }
        // Stores the unscaled value, then writes the scaled value into the status so the status
        // always reports the speed actually used.
        set
        {
            _nowSpeed = value;
            Status _s = GetStatus();
            _s.NowSpeed = NowSpeed;
            SetStatus( _s );
        }
    }

    public void SetBossMoveSpeed( float _speed )
    {
        // Every new move the AI starts copies this value into NowSpeed.
        BossMoveSpeed = _speed;
    }

    /// <summary>
    /// サイドバックの初期位置
    /// </summary>
    /// <param name="_default"></param>
    public void setDefaultSidemoveRotate( float _default )
    {
        // SideMoveRotate gives the angle around the axis character where the ring correction puts
        // the character, so this sets its first slot.
        SideMoveRotate = _default;
    }

    /// <summary>
    /// Runs one step of movement and AI; a dead character does nothing.
    /// </summary>
    protected override void abstractCharacterUpdate()
    {
        //死亡時は処理をしない
        if( GetStatus().LifePoint <= 0 )
        {
            return;
        }

        List<Weapon> _weaponList = getWeaponList();
        foreach( Weapon _w in _weaponList )
        {
            _w.WeaponUpdate();
        }

        // The first enemy-side entry is read on every update, so that list must hold at least one
        // character.
        NowTargetCharacter = EnemySideCharacters[0];

        bool _viwed = false;
        Vector3 _look = CharacterTransform.TransformDirection( Vector3.forward );
        Vector3 _working = AxisTargetCharacter.CharacterTransform.position - CharacterTransform.position;

        // When idle but facing more than one degree away from the axis character, the character
        // turns 5 degrees per update instead of snapping, and _viwed stops the Speed parameter and
        // the AI lottery below from overriding that turn.
        if( MoveState == MOVE.STOP && MoveDirection <= 0.0f && ( ( Mathf.Abs( Vector3.Angle( _look , _working ) ) > 1.0f ) ) )
        {
            Anim.SetFloat( "Speed" , 1.0f );
            // Turns with yaw +5 after a left side move and -5 otherwise.
            CharacterTransform.localEulerAngles += new Vector3( 0.0f , LastSideMove == MOVE.LEFT ? 5 : -5 , 0.0f );
            _viwed = true;
        }
        else
        {
            // Facing the axis character on the horizontal plane first makes the local forward and
            // the orbit below both measured from the axis character.
            CharacterTransform.LookAt( new Vector3( AxisTargetCharacter.CharacterTransform.position.x , CharacterTransform.position.y , AxisTargetCharacter.CharacterTransform.position.z ) );

            if( MoveState == MOVE.LEFT || MoveState == MOVE.RIGHT )
            {
                if( MoveDirection > 0 )
                {
                    // Turns NowSpeed into degrees of arc: at distance 20 the circumference is
                    // about 125.7, so a speed of 3 gives about 8.6 degrees per update, and a right
                    // move uses the negative value.
                    float _dis = ( AxisTargetCharacter.CharacterTransform.position - CharacterTransform.position ).magnitude * 2.0f * Mathf.PI;
                    float _eul = NowSpeed / _dis * 360.0f;
                    if( MoveState == MOVE.RIGHT )
                    {
                        _eul *= -1.0f;
                    }
                    SideMoveRotate += _eul;
                    // Only negative angles are brought back by adding 360; positive ones keep
                    // growing.
                    if( SideMoveRotate < 0.0f )
                    {
                        SideMoveRotate = 360.0f + SideMoveRotate;
                    }
                    // RotateAround both moves and turns the character, so after the orbit it still
                    // faces the axis character until the 90-degree turn below.
                    CharacterTransform.RotateAround( AxisTargetCharacter.CharacterTransform.position , Vector3.up , _eul );
                    // The quarter turn points the character along its direction of travel, so the
                    // raycast below checks the path ahead.
                    if( MoveState == MOVE.RIGHT )
                    {
                        CharacterTransform.localEulerAngles += new Vector3( 0.0f , 90.0f , 0.0f );
                    }
                    else
                    {
                        CharacterTransform.localEulerAngles += new Vector3( 0.0f , -90.0f , 0.0f );
                    }

                    // Side moves measure MoveDirection in degrees, so the arc just travelled is
                    // subtracted.
                    MoveDirection -= Mathf.Abs( _eul );
                    if( MoveDirection <= 0 )
                    {
                        ResetMoveState();
                    }

                    //移動先に敵がいた場合は移動適正値など無視して、強制移動終了
                    RaycastHit _rayHit;
                    Vector3 _shootPos = GetShootPosObject().transform.position;
                    // Any collider within 15 units ahead of the shoot position ends the move at
                    // once, whatever amount is left.
                    if( Physics.Raycast( _shootPos , CharacterTransform.TransformDirection( Vector3.forward ) , out _rayHit , 15.0f ) )
                    {
                        MoveDirection = 0.0f;
                        ResetMoveState();
                    }
                }
            }

            if( MoveState == MOVE.FORWORD || MoveState == MOVE.BACK )
            {
                if( MoveDirection > 0.0f )
                {
                    // The forward step below always uses positive z, so a back move first turns
                    // the character away from the axis character.
                    if( MoveState == MOVE.BACK )
                    {
                        CharacterTransform.localEulerAngles += new Vector3( 0.0f , -180.0f , 0.0f );
                    }
                    MoveChara( new Vector3( 0.0f , 0.0f , NowSpeed ) );

                    // Forward and back moves measure MoveDirection in distance units, not degrees.
                    MoveDirection -= NowSpeed;
                    if( MoveDirection <= 0 )
                    {
                        ResetMoveState();
                    }

                    //移動先に敵がいた場合は移動適正値など無視して、強制移動終了
                    RaycastHit _rayHit;
                    Vector3 _shootPos = GetShootPosObject().transform.position;
                    if( Physics.Raycast( _shootPos , CharacterTransform.TransformDirection( Vector3.forward ) , out _rayHit , 15.0f ) )
                    {
                        MoveDirection = 0.0f;
                        ResetMoveState();
                    }
                }
            }
        }

        //中心との距離(補正用のコードである。)
        Vector3 _mekawari = new Vector3( AxisTargetCharacter.CharacterTransform.position.x , 0.0f , AxisTargetCharacter.CharacterTransform.position.z );
        Vector3 _cnt = new Vector3( CharacterTransform.position.x , 0.0f , CharacterTransform.position.z );
        float _em = Mathf.Abs( ( _mekawari - _cnt ).magnitude );

        // Distances are taken on the XZ plane. If the character is closer than the inner radius it
        // is put at radius ceil(inner) around the axis character, at angle SideMoveRotate - 180;
        // if it is farther than the outer radius it is put at radius floor(outer). The current
        // height is kept. An inner radius of 20.4 places it at 21.
        if( _em < FieldData.inCircleRadius )
        {
            ResetMoveState();
            CharacterTransform.position = _mekawari + Quaternion.Euler( 0 , SideMoveRotate - 180.0f , 0 ) * new Vector3( 0.0f , CharacterTransform.position.y , Mathf.CeilToInt( FieldData.inCircleRadius ) );
            ResetForcedRemoval();
        }
        if( _em > FieldData.outCircleRadius )
        {
            ResetMoveState();
            CharacterTransform.position = _mekawari + Quaternion.Euler( 0 , SideMoveRotate - 180.0f , 0 ) * new Vector3( 0.0f , CharacterTransform.position.y , Mathf.FloorToInt( FieldData.outCircleRadius ) );
            ResetForcedRemoval();
        }

        if( !_viwed )
        {
            // While the character is turning in place, the Speed parameter keeps the 1.0 set
            // above.
            GetGameObject().GetComponent<Animator>().SetFloat( Animator.StringToHash( "Speed" ) , NowSpeed );
        }
        if( NowSpeed != 0.0f )
        {
            // Animation playback scales with speed: 2 gives 1.0 and 3 gives about 1.33. At zero
            // speed the last playback rate is kept.
            GetGameObject().GetComponent<Animator>().speed = ( NowSpeed + 1.0f ) / 3.0f;
        }

        // With no AI routine, an idle character starts a move on about 9% of updates, since only
        // results 91 to 99 of Range(0, 100) pass.
        if( AIParts_CharacterMove == null )
        {
            //抽選
            if( !_viwed && DirectAttackFlag == false && MoveDirection == 0 && UnityEngine.Random.Range( 0 , 100 ) > 90 )
            {
                MoveState = ( UnityEngine.Random.Range( 0 , 100 ) > 50 ? ( UnityEngine.Random.Range( 0 , 100 ) > 50 ? MOVE.LEFT : MOVE.RIGHT ) : ( UnityEngine.Random.Range( 0 , 100 ) > 50 ? MOVE.BACK : MOVE.FORWORD ) );

                MoveState = MOVE.FORWORD;
                // A side move gets MinimumMove_LeftAndRight degrees and records its direction; a
                // forward or back move gets twice MinimumMove_BackAndForth, which is 60 units with
                // the defaults.
                if( MoveState == MOVE.LEFT || MoveState == MOVE.RIGHT )
                {
                    MoveDirection = MinimumMove_LeftAndRight;
                    LastSideMove = MoveState;
                }
                else
                {
                    MoveDirection = MinimumMove_BackAndForth * 2;

                }
                NowSpeed = BossMoveSpeed;
            }
        }
        else
        {
            //移動中でないことを確認
            if( MoveDirection <= 0 )
            {
                // The AI only runs once the current move is used up, and it measures from the axis
                // character, not from NowTargetCharacter.
                AIParts_CharacterMove( PlayerSideCharacters , AxisTargetCharacter );
            }
        }
    }

    /// <summary>
    /// 武器使用判定
    /// </summary>
    public bool UseWeaponCheck( Charactor _target )
    {
        //ダミー壁だった場合は攻撃を止める
        if( _target.GetGameObject().layer == LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT ) )
        {
            return false;
        }

        // Weapons are tried in list order, and the first one that fires ends the check, so at most
        // one weapon is used per call. Special weapons are skipped here and are fired through
        // UseSpecialWeapon.
        List<Weapon> _w = getWeaponList();
        foreach( Weapon _ww in _w )
        {
            if( _ww.Type == WEAPONTYPE.SPECIALATTACK )
            {
                //特殊武器

            }
            else
            {
                if( _ww.Type == WEAPONTYPE.SHOOTINGATTACK )
                {
                    //射撃武器

                    ShootingWeapon _shootW = _ww as ShootingWeapon;
                    // A shooting weapon that cannot fire passes the turn to the next weapon; one
                    // that fires plays the attack sound and returns true.
                    if( _shootW.ShootBullet( _target ) == false )
                    {
                        continue;
                    }
                    SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE , SoundController.SOUND.SE16_SE_TELMERIO_Attack , 0.5f , false );

                    return true;
                }
                if( _ww.Type == WEAPONTYPE.DIRECTATTACK )
                {
                    //直接攻撃
                    DirectAttackWeapon _drectW = _ww as DirectAttackWeapon;
                    if( _drectW.DirectAttack( _target , false ) == false )
                    {
                        continue;
                    }

                    return true;
                }
            }
        }

        // No weapon fired.
        return false;
    }

    /// <summary>
    /// /移動状態を戻す
    /// </summary>
    private void ResetMoveState()
    {

        // Zeroing MoveDirection makes the next update treat the character as idle, so the AI can
        // pick a new move.
        NowSpeed = 0.0f;
        MoveDirection = 0.0f;
        MoveState = MOVE.STOP;

        Status _s = GetStatus();
        _s.NowSpeed = NowSpeed;
        SetStatus( _s );
    }

    /// <summary>
    /// 直接攻撃フレーム終了
    /// </summary>
    public void DirectAttacActionFrameFinish()
    {
        // While this flag is set, the random move lottery in the update does not run.
        DirectAttackFlag = false;
    }

    /// <summary>
    /// 特殊攻撃
    /// </summary>
    public void UseSpecialWeapon( List<Charactor> _pCharacters , List<Charactor> _eCharacters )
    {
        // Gives both side lists straight to the special weapon returned by getSPWeapon.
        SpecialWeaponBase _sp = getSPWeapon();
        _sp.UseSPWeapon( _pCharacters , _eCharacters );
    }

    protected override void CollisionEvent_Enter( Collision _collision )
    {
        // Body contact with enemy or field objects deals damage calculated from the character
        // behind the struck object's CollisionEventListenerCharacter, which must be present on
        // that object.
        if( _collision.gameObject.layer == LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.ENEMY_OBJECT )
          || _collision.gameObject.layer == LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.FIELD_OBJECT ) )
        {
            CollisionEventListenerCharacter _targetChara = _collision.gameObject.GetComponent<CollisionEventListenerCharacter>();
            Damage( Charactor.CalcDamage( _targetChara.CollisionCharacter , this ) , true , true , true , false );
            return;
        }
    }

    protected override void CollisionEvent_Exit( Collision _collision )
    {
    }

    protected override void CollisionEvent_Stay( Collision _collision )
    {
    }

    protected override void TriggerEvent_Enter( Collider _collider )
    {
        // A hit from an enemy bullet deals damage calculated from its BulletBase component.
        if( _collider.gameObject.layer == LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.ENEMY_BULLET ) )
        {
            BulletBase _hitBullet = _collider.gameObject.GetComponent<BulletBase>();
            Damage( Charactor.CalcDamage( _hitBullet , this ) , true , true , true , false );
            return;
        }
    }

    protected override void TriggerEvent_Exit( Collider _collider )
    {
    }

    protected override void TriggerEvent_Stay( Collider _collider )
    {
    }

    /// <summary>
    /// サポーターの死亡時のチェック
    /// </summary>
    /// <param name="_c"></param>
    private void SupportDeadEvent( Charactor _c )
    {
        // Hides the character and spawns an explosion effect 10 units above where it stood.
        GetGameObject().SetActive( false );

        EffectObject.Create( EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL , CharacterTransform.position + new Vector3( 0.0f , 10.0f , 0.0f ) , null , 0 );
    }

    /// <summary>
    /// プレイヤーチームと自分との位置により、移動を決める。
    /// </summary>
    /// <param name="_playersideList"></param>
    /// <param name="_nowTargetCharacter"></param>
    /// <param name="_fieldMag"></param>
    /// <param name="_CharacterMag"></param>
    /// <param name="_bossForward"></param>
    /// <param name="_positionWithPlayerViewdBoss"></param>
    /// <returns></returns>
    private bool PlayerSideMoveCheck( List<Charactor> _playersideList , Charactor _nowTargetCharacter , float _fieldMag , float _CharacterMag , Vector3 _bossForward , float _positionWithPlayerViewdBoss )
    {
        // Checks each living ally except this character, stopping at the first match. An ally
        // whose distance to the target is within ConcentricCircleThreshold of ours shares our
        // ring. An ally whose angle from the target's forward is within RadiationThreshold of ours
        // shares our radial line. Returns true after starting a move that clears the conflict, and
        // false if there is no conflict.
        bool _circle = false;
        bool _onPlayerradiation = false;

        //移動可能か、自機から前後左右に敵がいないかチェック
        foreach( Charactor _p in _playersideList )
        {
            //自分なら取る必要なし
            if( _p == this )
            {
                continue;
            }
            //死んでいたら次
            if( _p.GetStatus().LifePoint <= 0 )
            {
                continue;
            }

            //同じ距離のものは許可しない
            float _otherMag = ( _nowTargetCharacter.CharacterTransform.position - _p.CharacterTransform.position ).magnitude;
            // With the default threshold of 10, our distance 40 and an ally at 45 count as the
            // same ring, but an ally at 51 does not.
            if( _CharacterMag < _otherMag + ConcentricCircleThreshold && _CharacterMag > _otherMag - ConcentricCircleThreshold )
            {
                _circle = true;
                break;
            }

            //同じ向きの者も許可しない（ビューを表示で判定を取る単純なの）
            Vector3 _nturalFwdOther = _p.CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
            _nturalFwdOther.y = 0;
            // Vector3.Angle ignores sign, so this compares unsigned angles from 0 to 180 between
            // the target's forward and each character's direction.
            float _positionWith = Vector3.Angle( _bossForward , _nturalFwdOther );
            if( _positionWithPlayerViewdBoss < _positionWith + RadiationThreshold && _positionWithPlayerViewdBoss > _positionWith - RadiationThreshold )
            {
                //ボスから相手に向かって、右に向いているのか、左に向いているのか調べる
                float _viewdPos = Mathf.DeltaAngle( _positionWithPlayerViewdBoss , _positionWith );
                // A negative DeltaAngle picks a left side move and any other value picks a right
                // one; PlayerSideMoveCheck then uses this direction when it starts the side move.
                if( _viewdPos < 0 )
                {
                    LastSideMove = MOVE.LEFT;
                }
                else
                {
                    LastSideMove = MOVE.RIGHT;
                }

                _onPlayerradiation = true;
                break;
            }
        }

        if( _circle )
        {
            // Beyond the ring's midpoint the character steps toward the target, which is forward
            // because it faces the target each update; otherwise it steps away.
            if( _fieldMag < _CharacterMag )
            {
                MoveState = MOVE.FORWORD;
            }
            else
            {
                MoveState = MOVE.BACK;
            }
            // With the default of 30, the step is between 3 and 90 units.
            MoveDirection = MinimumMove_BackAndForth * UnityEngine.Random.Range( 0.1f , 3.0f );
            NowSpeed = BossMoveSpeed;
            return true;
        }
        if( _onPlayerradiation )
        {
            MoveState = LastSideMove;
            // Side moves count in degrees, so this orbits between 3 and 90 degrees.
            MoveDirection = MinimumMove_LeftAndRight * UnityEngine.Random.Range( 0.1f , 3.0f );
            NowSpeed = BossMoveSpeed;
            return true;
        }
        return false;
    }

    /// <summary>
    ///         行動方法 Type火力        基本はサイド＋前後   HPが減って40%以下ならプレイヤーから離れる行動に移行
    /// </summary>
    /// <param name="_playersideList"></param>
    /// <param name="_nowTargetCharacter"></param>
    private void AIPartsCharacterMove_TypePower( List<Charactor> _playersideList , Charactor _nowTargetCharacter )
    {
        // The midpoint of the ring: an inner radius of 20 and an outer radius of 60 give 40.
        float _fieldMag = ( FieldData.inCircleRadius + ( FieldData.outCircleRadius - FieldData.inCircleRadius ) / 2.0f );
        float _CharacterMag;
        Vector3 _bossForward;
        Vector3 _nturalFwd;
        float _positionWithPlayerViewdBoss;

        //ボスに対するプレイヤーチームの前方向ベクトル
        Vector3 _toTargetCharacter = ( _nowTargetCharacter.CharacterTransform.position - CharacterTransform.position );
        _CharacterMag = _toTargetCharacter.magnitude;
        _bossForward = _nowTargetCharacter.CharacterTransform.TransformDirection( Vector3.forward );
        _nturalFwd = CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;

        _nturalFwd.y = 0;
        //自身のViewに対するプレイヤーチームの前方向ベクトルとの角度取得（エネミーから自身に向かっての方向も入れたあとの角度）
        _positionWithPlayerViewdBoss = Vector3.Angle( _bossForward , _nturalFwd );

        //危険チェック
        if( PlayerSideMoveCheck( _playersideList , _nowTargetCharacter , _fieldMag , _CharacterMag , _bossForward , _positionWithPlayerViewdBoss ) )
        {
            return;
        }

        //ランダム生成
        if( ( ( GetStatus().LifePoint * 1.0f / ( GetDefaultStatus().LifePoint * 1.0f ) ) * 100.0f ) >= 40.0f )
        {
            //通常

            if( _CharacterMag > FieldData.inCircleRadius + 2.0f )
            {
                // Reached only with HP at or above 40% of the default. The character closes in
                // when farther than the inner radius plus 2, by 60 to 70 units with the defaults.
                // Otherwise it side-steps only when it stands more than 30 degrees off the
                // target's side axis, that is below 60 or above 120 degrees from its forward;
                // between those angles it does nothing.
                MoveState = MOVE.FORWORD;
                MoveDirection = MinimumMove_BackAndForth * 2 + UnityEngine.Random.Range( 0.0f , 10.0f );
                NowSpeed = BossMoveSpeed;
                return;
            }
            else if( _positionWithPlayerViewdBoss < 60.0f || _positionWithPlayerViewdBoss > 120.0f )
            {
                MoveState = LastSideMove;
                MoveDirection = MinimumMove_LeftAndRight + UnityEngine.Random.Range( 0.0f , 10.0f );
                NowSpeed = BossMoveSpeed;
                return;
            }
        }
        else
        {
            //後退


            if( _CharacterMag < _fieldMag )
            {
                // Below 40% HP the character backs off until it is past the ring's midpoint.
                MoveState = MOVE.BACK;
                MoveDirection = MinimumMove_BackAndForth * 2 + UnityEngine.Random.Range( 0.0f , 10.0f );
                NowSpeed = BossMoveSpeed;
                return;
            }
            // AIACtionCount counts AI calls, which happen only while idle, so with a reset to 60 a
            // side move starts at most once per 60 idle updates.
            if( ( --AIACtionCount ) <= 0 ) //一つ減算して判定
            {
                // Keeps the last side direction when Range(0, 100) is 70 or less, 71 of 100
                // outcomes, and otherwise reverses it; the orbit is 120 to 130 degrees.
                MoveState = ( UnityEngine.Random.Range( 0 , 100 ) <= 70 ? LastSideMove : ( LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT ) );
                MoveDirection = MinimumMove_LeftAndRight * 4 + UnityEngine.Random.Range( 0.0f , 10.0f );
                NowSpeed = BossMoveSpeed;
                AIACtionCount = 60;
                return;
            }
        }
    }

    /// <summary>
    /// 行動方法 Type速度        基本はサイド＋前後   HPが減って40%以下ならプレイヤーから離れる行動に移行
    /// </summary>
    /// <param name="_playersideList"></param>
    /// <param name="_nowTargetCharacter"></param>
    private void AIPartsCharacterMove_TypeSpeed( List<Charactor> _playersideList , Charactor _nowTargetCharacter )
    {
        float _fieldMag = ( FieldData.inCircleRadius + ( FieldData.outCircleRadius - FieldData.inCircleRadius ) / 2.0f );
        float _CharacterMag;
        Vector3 _bossForward;
        Vector3 _nturalFwd;
        float _positionWithPlayerViewdBoss;

        //ボスに対するプレイヤーチームの前方向ベクトル
        Vector3 _toTargetCharacter = ( _nowTargetCharacter.CharacterTransform.position - CharacterTransform.position );
        _CharacterMag = _toTargetCharacter.magnitude;
        _bossForward = _nowTargetCharacter.CharacterTransform.TransformDirection( Vector3.forward );
        _nturalFwd = CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;

        _nturalFwd.y = 0;
        //自身のViewに対するプレイヤーチームの前方向ベクトルとの角度取得（エネミーから自身に向かっての方向も入れたあとの角度）
        _positionWithPlayerViewdBoss = Vector3.Angle( _bossForward , _nturalFwd );

        //危険チェック
        if( PlayerSideMoveCheck( _playersideList , _nowTargetCharacter , _fieldMag , _CharacterMag , _bossForward , _positionWithPlayerViewdBoss ) )
        {
            return;
        }

        //ランダム生成
        if( ( ( GetStatus().LifePoint * 1.0f / ( GetDefaultStatus().LifePoint * 1.0f ) ) * 100.0f ) >= 40.0f )
        {
            // At or above 40% HP every decision waits for the counter, which starts at zero, so
            // the first call acts at once.
            if( ( --AIACtionCount ) > 0 )
            {
                return;
            }
            //1時前方に向かっている、それかフィールド内に入っているか
            if( _CharacterMag < _fieldMag )
            {
                // This branch and the charge below leave the counter at or below zero, so the next
                // idle call decides again at once.
                MoveState = MOVE.BACK;
                MoveDirection = MinimumMove_BackAndForth * 2 + UnityEngine.Random.Range( 0.0f , 10.0f );
                NowSpeed = BossMoveSpeed;
                return;
            }

            // Results 0 to 29 give a 30% chance of a charge.
            if( UnityEngine.Random.Range( 0 , 100 ) < 30 )
            {
                //30%の確率で突撃
                MoveState = MOVE.FORWORD;
                // A charge of 3000 units with the defaults; the inner-ring correction or the
                // forward raycast may reset it first.
                MoveDirection = MinimumMove_BackAndForth * 100;
                NowSpeed = BossMoveSpeed;
                return;
            }
            // Side step of 60 to 70 degrees in the kept or reversed direction, then a 60-call
            // wait.
            MoveState = ( UnityEngine.Random.Range( 0 , 100 ) <= 70 ? LastSideMove : ( LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT ) );
            MoveDirection = MinimumMove_LeftAndRight * 2 + UnityEngine.Random.Range( 0.0f , 10.0f );
            NowSpeed = BossMoveSpeed;
            AIACtionCount = 60;
        }
        else
        {
            //後退


            if( ( --AIACtionCount ) <= 0 ) //一つ減算して判定
            {
                // Below 40% HP, a 120 to 130 degree side move at most once per 60 idle calls, with
                // no distance check.
                MoveState = ( UnityEngine.Random.Range( 0 , 100 ) <= 70 ? LastSideMove : ( LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT ) );
                MoveDirection = MinimumMove_LeftAndRight * 4 + UnityEngine.Random.Range( 0.0f , 10.0f );
                NowSpeed = BossMoveSpeed;
                AIACtionCount = 60;
                return;
            }
        }
    }

    /// <summary>
    /// 行動方法 Type防御        基本はサイド＋前後   HPが減って40%以下ならプレイヤーから離れる行動に移行
    /// </summary>
    /// <param name="_playersideList"></param>
    /// <param name="_nowTargetCharacter"></param>
    private void AIPartsCharacterMove_TypeDeffence( List<Charactor> _playersideList , Charactor _nowTargetCharacter )
    {
        float _fieldMag = ( FieldData.inCircleRadius + ( FieldData.outCircleRadius - FieldData.inCircleRadius ) / 2.0f );
        float _CharacterMag;
        Vector3 _bossForward;
        Vector3 _nturalFwd;
        float _positionWithPlayerViewdBoss;

        //ボスに対するプレイヤーチームの前方向ベクトル
        Vector3 _toTargetCharacter = ( _nowTargetCharacter.CharacterTransform.position - CharacterTransform.position );
        _CharacterMag = _toTargetCharacter.magnitude;
        _bossForward = _nowTargetCharacter.CharacterTransform.TransformDirection( Vector3.forward );
        _nturalFwd = CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;

        _nturalFwd.y = 0;
        //自身のViewに対するプレイヤーチームの前方向ベクトルとの角度取得（エネミーから自身に向かっての方向も入れたあとの角度）
        _positionWithPlayerViewdBoss = Vector3.Angle( _bossForward , _nturalFwd );

        //危険チェック
        if( PlayerSideMoveCheck( _playersideList , _nowTargetCharacter , _fieldMag , _CharacterMag , _bossForward , _positionWithPlayerViewdBoss ) )
        {
            return;
        }

        //ランダム生成
        if( ( ( GetStatus().LifePoint * 1.0f / ( GetDefaultStatus().LifePoint * 1.0f ) ) * 100.0f ) >= 40.0f )
        {
            if( ( --AIACtionCount ) > 0 )
            {
                return;
            }

            //1時前方に向かっている、それかフィールド内に入っているか
            if( _CharacterMag < _fieldMag + 5.0f )
            {
                // Anything inside the ring's midpoint plus 5 backs off 300 units with the
                // defaults, and the counter stays spent so the next idle call re-checks at once.
                MoveState = MOVE.BACK;
                MoveDirection = MinimumMove_BackAndForth * 10;
                NowSpeed = BossMoveSpeed;
                return;
            }

            // Otherwise it side-steps 60 to 70 degrees and then waits 300 idle calls before the
            // next decision.
            MoveState = ( UnityEngine.Random.Range( 0 , 100 ) <= 70 ? LastSideMove : ( LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT ) );
            MoveDirection = MinimumMove_LeftAndRight * 2 + UnityEngine.Random.Range( 0.0f , 10.0f );
            NowSpeed = BossMoveSpeed;
            AIACtionCount = 300;
            return;
        }

        // Below 40% HP there is no distance check: a 120 to 130 degree side move at most once per
        // 150 idle calls.
        if( ( --AIACtionCount ) <= 0 ) //一つ減算して判定
        {
            MoveState = ( UnityEngine.Random.Range( 0 , 100 ) <= 70 ? LastSideMove : ( LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT ) );
            MoveDirection = MinimumMove_LeftAndRight * 4 + UnityEngine.Random.Range( 0.0f , 10.0f );
            NowSpeed = BossMoveSpeed;
            AIACtionCount = 150;
            return;
        }
    }

    /************************定数定義***********************************/
    #region 定数定義

    public enum AIPARTS_CHARACTERMOVE
    {
        NEAR_PLAYER = 0 , //プレイヤーに近づく
    }

    public enum AIPARTS_TARGETCHANGE
    {
        RANDOM = 0 , //ランダムで選ぶ
    }

    public enum AIPARTS_USEWEAPON
    {
        ALLWEAPON = 0 , //すべての武器
    }

    /// <summary>
    /// STOP together with a MoveDirection of zero is the idle state that lets the AI choose; LEFT
    /// and RIGHT orbit the axis character, while FORWORD and BACK move along the line to it.
    /// </summary>
    private enum MOVE
    {
        STOP = 0 ,
        FORWORD ,
        BACK ,
        LEFT ,
        RIGHT ,
    }

    #endregion

    /************************変数定義***********************************/

    private BossMap FieldData;
    private List<Charactor> PlayerSideCharacters;
    private List<Charactor> EnemySideCharacters;

    private Charactor NowTargetCharacter = null; //対象キャラクター
    private Charactor AxisTargetCharacter;  //軸チャラクター

    /// <summary>
    /// Receives the player-side list and the axis character; the constructor sets it to the defence
    /// routine.
    /// </summary>
    private Action<List<Charactor> , Charactor> AIParts_CharacterMove = null;

    /// <summary>
    /// The direction of the last side move, which the turn-in-place step and the AI routines read
    /// to keep or reverse it.
    /// </summary>
    private MOVE LastSideMove = MOVE.LEFT;

    private MOVE MoveState = MOVE.STOP;
    /// <summary>
    /// Base amount for forward and back moves, in distance units; the AI routines multiply it or
    /// add to it.
    /// </summary>
    private float MinimumMove_BackAndForth = 30.0f;
    /// <summary>
    /// Base amount for side moves, in degrees of orbit.
    /// </summary>
    private float MinimumMove_LeftAndRight = 30.0f;
    /// <summary>
    /// The speed given to every new move; SetBossMoveSpeed can change it.
    /// </summary>
    private float BossMoveSpeed = 3.0f;
    /// <summary>
    /// Distance tolerance, in units, for treating an ally as on the same ring around the target.
    /// </summary>
    private float ConcentricCircleThreshold = 10.0f;
    /// <summary>
    /// Angle tolerance, in degrees, for treating an ally as on the same radial line from the
    /// target.
    /// </summary>
    private float RadiationThreshold = 10.0f;
    /// <summary>
    /// Amount still to move, in degrees for side moves and in units for forward and back moves;
    /// zero or less means idle.
    /// </summary>
    private float MoveDirection;
    /// <summary>
    /// Counts down once per idle AI call; the movement routines reset it to 60, 150 or 300 to space
    /// out their decisions.
    /// </summary>
    private int AIACtionCount;

    /// <summary>
    /// サイド、バックは円の上を動く
    /// </summary>
    float SideMoveRotate = 0.0f;

    private Weapon UseDirectWeapon;
    private bool DirectAttackFlag = false;
    /// <summary>
    /// Raw speed before the StatusUpSpeedRate scaling applied by NowSpeed.
    /// </summary>
    protected float _nowSpeed = 2;

}
