/*
 * Drives a boss enemy that circles and strafes on a ring-shaped arena around the world origin. The
 * constructor picks one of three movement routines by type and prepares two hidden explosion
 * effects. Each frame, abstractCharacterUpdate ticks the weapons and then either turns toward the
 * axis target or spends the current move budget. When the budget runs out, it hands control to the
 * chosen routine, and at the end it pushes the boss back inside the BossMap ring. MoveState,
 * MoveDirection, AIACtionCount, LastSideMove, isMoveTargetFront and PlayerSight are the shared
 * state that these methods read and overwrite in turn. setFieldData, setEnemySideCharacters and
 * setAxisTarget must run before the first update, because the update dereferences all three
 * without checks.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// ボス戦専用のコンピューター敵
/// </summary>
public class GuardianEnemy : EnemyCharactor
{


    public enum AIPARTS_CHARACTERMOVE
    {
        NEAR_PLAYER ,
    }


    public enum AIPARTS_TARGETCHANGE
    {
        RANDOM ,
    }


    public enum AIPARTS_USEWEAPON
    {
        ALLWEAPON,
    }

    /// <summary>
    /// コンピューター側の移動状態
    /// </summary>
    private enum MOVE
    {
        /// <summary>止まった状態</summary>
        STOP = 0,

        /// <summary>前に移動</summary>
        FORWORD ,

        /// <summary>後ろに移動</summary>
        BACK ,

        /// <summary>左に移動</summary>
        LEFT ,

        /// <summary>右に移動</summary>
        RIGHT ,
    }



    #region -------- 移動系 data -------

    //このフィールドはVSみたいに偶像じゃなくて範囲ありけり
    private BossMap FieldData;

    // プレイヤー側のキャラクターリスト
    private List<Charactor> PlayerSideCharacters;

    // コンピューター側のキャラクターリスト
    private List<Charactor> EnemySideCharacters;

    // 攻撃 , 設定 の対象のキャラクター
    private Charactor NowTargetCharacter;

    /// <summary>
    /// Character the boss turns to face; its position and facing drive every angle test in the
    /// update and the movement routines.
    /// </summary>
    private Charactor AxisTargetCharacter;

    /// <summary>
    /// Raw speed before the status multiplier; AI routines overwrite it with BossMoveSpeed whenever
    /// they start a move, and ResetMoveState sets it to zero.
    /// </summary>
    protected float _nowSpeed = 2.0f;
    /// <summary>
    /// 現在の移動ベクトルのスピード
    /// </summary>
    public float NowSpeed
    {
        // Returns the raw speed scaled by StatusUpSpeedRate; for example, a raw value of 3 with a
        // rate of 1.5 gives 4.5.
        get { return _nowSpeed * StatusUpSpeedRate; }
        // Stores the unscaled value but writes the scaled result into the status, so the status
        // always holds the effective speed.
        set {
            _nowSpeed = value;
            var status = GetStatus();
            status.NowSpeed = NowSpeed;
            SetStatus( status );
        }
    }

    /// <summary>
    /// Movement routine chosen in the constructor for the three ground types; for any other type it
    /// stays null and the update falls back to random moves instead.
    /// </summary>
    private System.Action<List<Charactor> , Charactor> AIParts_CharacterMove = null;

    /// <summary>
    /// Side direction that the routines repeat about 71 times in 100; PlayerSideMoveCheck also sets
    /// it so the boss strafes away from a blocking character.
    /// </summary>
    private MOVE LastSideMove = MOVE.LEFT;
    /// <summary>
    /// Current movement mode; STOP together with a non-positive MoveDirection is the idle state in
    /// which the boss turns toward its target.
    /// </summary>
    private MOVE MoveState = MOVE.STOP;

    /// <summary>
    /// Remaining budget of the current move: degrees of arc around the origin for LEFT and RIGHT,
    /// and distance for FORWORD and BACK; zero or below means the move is finished.
    /// </summary>
    private float MoveDirection = 0;
    /// <summary>
    /// Base forward/back distance; the routines multiply it, so 30 becomes 60 or 90 with
    /// multipliers of 2 or 3.
    /// </summary>
    private float MinimumMove_BackAndForth = 30;
    /// <summary>
    /// Base side-move budget in degrees; with a multiplier of 4 a strafe covers 120 degrees around
    /// the origin.
    /// </summary>
    private float MinimumMove_LeftAndRight = 30;

    /// <summary>
    /// Cooldown in routine calls; each routine subtracts one per call and waits while the result
    /// stays positive, and ResetMoveState can preload it.
    /// </summary>
    private float AIACtionCount = 0; //アクションまでの猶予

    /// <summary>
    /// Running angle around the origin, raised or lowered by each side step and lifted by 360
    /// whenever it drops below zero.
    /// </summary>
    private float SideMoveRotate = 0; //中心を軸に何度移動してるか

    /// <summary>
    /// While true, a side move ignores its degree budget and keeps circling until the boss enters
    /// the target's PlayerSight cone; the Defence routine's wait does not check this flag.
    /// </summary>
    private bool isMoveTargetFront = false;
    /// <summary>
    /// Half-angle in degrees of the cone in front of the target that ends a run to the front; the
    /// routines pick it from 20 to 44, or set it to zero.
    /// </summary>
    private int PlayerSight=0;

    /// <summary>
    /// Speed that every AI-chosen move assigns to NowSpeed.
    /// </summary>
    private float BossMoveSpeed  = 3;
    /// <summary>
    /// Distance tolerance for PlayerSideMoveCheck: another character counts as sharing the boss's
    /// ring if its distance is within this many units of the boss's own.
    /// </summary>
    private float ConcentricCircleThreshold = 10; //探知範囲 指定した範囲より 少なかったらその方向に寄るように登録
    /// <summary>
    /// Angular tolerance for PlayerSideMoveCheck; it is doubled to give the 60-call cooldown after
    /// a run to the target's front ends.
    /// </summary>
    private float RadiationThreshold = 30; //探知範囲 指定した範囲より 少なかったらその方向に寄るように登録

    public GuardianEnemy(
            int id ,
            string name , 
            string charaname ,
            string parent ,
            Vector3 point , 
            int score ,
            int AiType ,
            int	Multiplay = 0
        )
        : base(
            id , name , charaname , parent , point , score , Multiplay )
    {
        // Registers the death callback so that isDeadFlg gets set, which ExplodeGurdianEnemy
        // requires before it does anything.
        isGuardian = true;
        GetGameObject().name = "GuardianEnemy";
        setDeadDelegate( SupportDeadEvent );

        // The enemy layer goes on the root and then on every child collider and renderer, so child
        // hits and rendering follow the enemy mask too.
        int layer = LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.ENEMY_OBJECT );
        GetGameObject().layer = layer;
        // タイプは別れるから
        TelmerioType = (TELMERIO_TYPE)AiType;

        //空とか水の中ならここでになりますわ
        if (TelmerioType == TELMERIO_TYPE.SKY_POWER || TelmerioType == TELMERIO_TYPE.SKY_DEFENCE || TelmerioType == TELMERIO_TYPE.SKY_SPEED || TelmerioType == TELMERIO_TYPE.SEA_POWER || TelmerioType == TELMERIO_TYPE.SEA_DEFENCE || TelmerioType == TELMERIO_TYPE.SEA_SPEED)
        {
            // Sky and sea types are lifted by the shared flying height offset; ground types keep
            // their spawn height.
            setAdditionCharacterPosition( new Vector3(0 , Charactor.FlyingcharacterPosition , 0) , true );
        }

        // コントローラーに直下にレイヤーいれるからこれで広げる

        var cols = new List<Collider>();
        // Gathers colliders on the root and on all of its children into cols.
        CmnSystem.getTypeComponentFromAllChildAndObject<Collider>( GetGameObject() , ref cols );
        foreach (var col in cols)
        {
            col.gameObject.layer = layer;
        }

        var rends = new List<Renderer>();
        CmnSystem.getTypeComponentFromAllChildAndObject<Renderer>( GetGameObject() , ref rends );
        foreach (var rend in rends)
        {
            rend.gameObject.layer = layer;
        }

        // AIの思考AIを設定していく
        {
            // Only GROUND_POWER, GROUND_DEFENCE and GROUND_SPEED get a routine; every other type
            // leaves AIParts_CharacterMove null.
            switch (TelmerioType)
            {

                // パワー
                case TELMERIO_TYPE.GROUND_POWER:
                    {
                        AIParts_CharacterMove = AIPartsCharacterMove_TypePower;
                        break;
                    }
                // ディフェンス系
                case TELMERIO_TYPE.GROUND_DEFENCE:
                    {
                        AIParts_CharacterMove = AIPartsCharacterMove_TypeDeffence;
                        break;
                    }
                // スピード系
                case TELMERIO_TYPE.GROUND_SPEED:
                    {
                        AIParts_CharacterMove = AIPartsCharacterMove_TypeSpeed;
                        break;
                    }
            }

            // Both effects are created at the model centre's X/Z and the character's Y, then
            // hidden; ExplodeGurdianEnemy moves them to the current position and shows them during
            // the death sequence.
            DeadEffect = new EffectObject(
            EffectObject.EFFECT_TYPE.N_EXPLOSION_BIG_EXPLODE , // 大爆発爆発
            getCharacterRoot() , // ポジションが変わらなくても常に生存できるパパを設定　同じ位置上限の距離を生成
            new Vector3(ModelCenterObjectTransform.position.x , CharacterTransform.position.y , ModelCenterObjectTransform.position.z ) // 生成位置とかだべいいですかね
            );
            // Hidden until the last 60 frames of the death countdown.
            DeadEffect.Effect.SetActive( false );
            DeadEffect.Effect.transform.localScale = new Vector3( 0.45f , 0.45f , 0.45f ) ;
            DeadEffect.SettingEffectDatasRate( 0.6f , 1f , 1f , 1f , 1f ) ;

            //爆発エフェクト

            ExplodeEffect = new EffectObject(
            EffectObject.EFFECT_TYPE.N_EXPLOSION_BIG_CONVERGE , // 小爆発
            getCharacterRoot(), // ポジションが変わらなくても常に生存できるパパを設定　同じ位置上限の距離を生成
            new Vector3( ModelCenterObjectTransform.position.x , CharacterTransform.position.y , ModelCenterObjectTransform.position.z ) // 生成位置とかだべいいですかね
            );
            // Hidden until the first frame of the death countdown; it is hidden again when
            // DeadEffect appears.
            ExplodeEffect.Effect.SetActive( false );
            ExplodeEffect.Effect.transform.localScale = new Vector3( 0.3f , 0.3f , 0.3f );
            ExplodeEffect.SettingEffectDatasRate( 0.2f , 1f , 1f , 1f, 1f );

        }
    }

    /// <summary>
    /// Arena ring data; the boundary clamp and every movement routine read its inner and outer
    /// radius, so it must be set before the first update.
    /// </summary>
    public void setFieldData(BossMap _field)
    {
        FieldData = _field;
    }

    /// <summary>
    /// List that is passed to the movement routine as its first argument whenever a new move is
    /// chosen.
    /// </summary>
    public void setPlayerSideCharacters(List<Charactor> _playerside)
    {
        PlayerSideCharacters = _playerside;
    }


    /// <summary>
    /// Its first entry becomes NowTargetCharacter on every active frame, so the list must contain
    /// at least one entry before updates run.
    /// </summary>
    public void setEnemySideCharacters(List<Charactor> _enemyside)
    {
        EnemySideCharacters = _enemyside;
    }


    // 目標を変更する
    public void setAxisTarget( Charactor _target )
    {
        // Replaces the character the boss faces; it must not be null during updates.
        AxisTargetCharacter = _target;
    }


    public Charactor getAxisTarget()
    {
        return AxisTargetCharacter;
    }



    /// <summary>
    /// Applies only to moves chosen after this call, because the routines copy it into NowSpeed
    /// when a move starts.
    /// </summary>
    public void SetBossMoveSpeed( float _speed )
    {
        BossMoveSpeed = _speed;
    }

    /// <summary>
    /// 軸足で中心にいく感じしたい場合の初期位置
    /// </summary>
    public void setDefaultSidemoveRotate(float _default)
    {
        // Seeds the accumulated orbit angle that side moves add to.
        SideMoveRotate = _default;
    }

    /// <summary>
    /// True once the death callback has fired.
    /// </summary>
    public bool GetDeadFlg()
    {
        return isDeadFlg;
    }

    #endregion




    #region ---------------- メイン更新 -----------------

    /// <summary>
    /// Per-frame boss logic. A living boss updates its weapons, then runs the AI unless a stop
    /// counter is active, and finally clamps its distance from the origin to the arena ring.
    /// </summary>
    protected override void abstractCharacterUpdate()
    {
        // A dead boss skips everything, including the boundary clamp; its death is handled by
        // ExplodeGurdianEnemy.
        if (GetStatus().LifePoint <= 0)
        {
            return;
        }

        // Weapons tick every living frame, even while movement is paused by StopMove.
        var weapons = getWeaponList();
        foreach (var weapon in weapons)
        {
            int result = weapon.WeaponUpdate();
            if (weapon is DirectAttackWeaponBase && UseDirectWeapon == weapon as DirectAttackWeaponBase && result == 0)
            {
            }
        }

        // Set when this frame is spent turning toward the target; it blocks both the new-move
        // decision and the boundary clamp for that frame.
        bool DirectRotationFlag = false;

        //操作停止
        if (Time <= 0)
        {
            // Reached only when the stop counter is zero or below; otherwise the else branch
            // counts it down by one frame.
            Vector3 worldForward = CharacterTransform.TransformDirection(Vector3.forward);
            Vector3 targetDifferentVec = AxisTargetCharacter.CharacterTransform.position - CharacterTransform.position;
            targetDifferentVec.y = 0;
            // Unsigned angle, 0 to 180, between the boss's facing and the flat direction to the
            // axis target.
            float targetAngle = Vector3.Angle(worldForward , targetDifferentVec);
            // The whole AI block is skipped while a direct attack is running;
            // DirectAttacActionFrameFinish or ResetMoveState clears the flag.
            if (DirectAttackFlag == false)
            {
                // Indexing throws if the enemy-side list is empty, so it needs at least one entry.
                NowTargetCharacter = EnemySideCharacters[0];
                // ターゲットがなかったらエラー投げる
                if (NowTargetCharacter == null)
                {
                    CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_ERROR , "Target Null" );
                }

                // ロックオン時の自動追跡
                if ( MoveState == MOVE.STOP && MoveDirection <= 0 && isForcedRemoval == false && targetAngle > 5 )
                {

                    // The boss turns only when idle, with no move budget left, not being forcibly
                    // removed, and more than 5 degrees off target. Slerp closes a fixed fraction
                    // of the gap each frame: 100 degrees off at 0.15 turns about 15 degrees.
                    float RotationChangeRate = 0.15f;

                    // ターゲットが前方にいる時は回転スピードを上昇させる
                    if (targetAngle < 90)
                    {
                        // Inside 90 degrees the fraction rises to a quarter, so a gap of 60
                        // degrees closes by about 15 degrees in one frame.
                        RotationChangeRate = 0.25f;
                    }

                    // 前向きの軸を基準に コントローラーの前方向を適用して回転する
                    {
                        Anim.SetFloat( "Speed" , NowSpeed );
                        CharacterTransform.rotation =
                            Quaternion.Slerp(
                                CharacterTransform.rotation , // 前回の角度
                                Quaternion.LookRotation( targetDifferentVec ) , // 現在の角度
                                RotationChangeRate // 変化の大きさ
                            );
                        // Marks the frame as a turning frame, which skips the animator update
                        // below, the new-move decision and the boundary clamp.
                        DirectRotationFlag = true;
                    }
                }
                else
                {
                    // ロックオンされてる場合は特殊移動に入る
                    CharacterTransform.LookAt( new Vector3( AxisTargetCharacter.CharacterTransform.position.x , CharacterTransform.position.y , AxisTargetCharacter.CharacterTransform.position.z ) );

                    //横に何度移動しているか  真横に移動してただシンプルに真横に移動するだけ

                    //最終的に Update でキャラクターを移動する 前方向に移動 + 
                    if (MoveState == MOVE.LEFT || MoveState == MOVE.RIGHT)
                    {
                        // The LookAt just above resets the facing every frame, so the 90-degree
                        // side offset added after the orbit step never accumulates across frames.
                        if (MoveDirection > 0)
                        {
                            // 円周率　半径分
                            float allCircleDif = (-CharacterTransform.position).magnitude * 2 * Mathf.PI;
                            // Converts the arc length NowSpeed into degrees of the circle around
                            // the origin; at radius 50 the circumference is about 314.16, so a
                            // speed of 3 gives about 3.44 degrees per frame.
                            float rotateDigri = (NowSpeed / allCircleDif) * 360;

                            if (MoveState == MOVE.RIGHT)
                            {
                                // RIGHT orbits in the opposite direction to LEFT.
                                rotateDigri *= -1;
                            }

                            // 足軸での現在の時計回りの角度を換算する
                            SideMoveRotate += rotateDigri;
                            // Lifts a negative angle by 360; for example, -4 becomes 356.
                            if (SideMoveRotate < 0)
                            {
                                SideMoveRotate = 360 + SideMoveRotate;
                            }

                            // RotateAround both moves the boss along the circle about the origin
                            // and turns it, and the yaw offset that follows then points the model
                            // along the side direction.
                            CharacterTransform.RotateAround( Vector3.zero , Vector3.up , rotateDigri );
                            if (MoveState == MOVE.RIGHT)
                            {
                                CharacterTransform.localEulerAngles += new Vector3( 0 , 90 , 0 ); // 真横向こうって考える
                            }
                            else
                            {
                                CharacterTransform.localEulerAngles += new Vector3( 0 , -90 , 0 ); // 真横向こうって考える
                            }

                            // 正面に向かうBoolが立っている場合
                            if (isMoveTargetFront == true)
                            {

                                // The angle between the target's forward and the vector from
                                // target to boss is small when the boss stands in front of the
                                // target.
                                Vector3 targetForwad = AxisTargetCharacter.CharacterTransform.TransformDirection( Vector3.forward );
                                Vector3 targetPosition = CharacterTransform.position - AxisTargetCharacter.CharacterTransform.position;
                                float angle2 = Vector3.Angle( targetForwad , targetPosition );

                                // Once inside the cone, the run ends and the cooldown is set to 60
                                // calls (RadiationThreshold times two) before the next routine
                                // decision.
                                if(angle2 <= PlayerSight )
                                {
                                    MoveDirection = 0;
                                    PlayerSight = 0;
                                    isMoveTargetFront = false;
                                    AIACtionCount = RadiationThreshold * 2;//次の回転に入るまで
                                }

                            }
                            else
                            {
                                // Spends the budget in degrees; a 60-degree budget at about 3.44
                                // degrees per frame lasts roughly 18 frames.
                                MoveDirection -= Mathf.Abs( rotateDigri );
                            }

                            if (MoveDirection <= 0)
                            {
                                // Passes the current cooldown through so that finishing a side
                                // move does not zero it.
                                ResetMoveState(AIACtionCount);
                            }
                        }
                    }

                    if (MoveState == MOVE.FORWORD || MoveState == MOVE.BACK)
                    {
                        if (MoveDirection > 0)
                        {

                            // ロック時は前後するとき後ろ足はない 方向を反転させる
                            if (MoveState == MOVE.BACK)
                            {
                                // For BACK the boss turns 180 degrees from the target, so the same
                                // forward step passed to MoveChara moves it away; the next frame's
                                // LookAt restores the facing.
                                CharacterTransform.localEulerAngles += new Vector3( 0 , -180 , 0 ) ;
                            }

                            MoveChara( new Vector3( 0 , 0 , NowSpeed ) );

                            // Forward and back budgets are spent in distance, one NowSpeed per
                            // frame; 60 units at speed 3 take 20 frames.
                            MoveDirection -= NowSpeed;

                            if (MoveDirection <= 0)
                            {
                                // Ends the move with the cooldown zeroed, so the routine can
                                // decide on the very next frame.
                                ResetMoveState();
                            }
                        }
                    }
                }

                // コンピューターの移動はAIが思考した挙動で変えていく
                {
                    // The turning branch already set the same animator parameter through Anim.
                    if (!DirectRotationFlag)
                    {
                        GetGameObject().GetComponent<Animator>().SetFloat( Animator.StringToHash( "Speed" ) , NowSpeed );
                    }
                    
                    // アニメーションの更新は カスタムした方が早かった
                    // ボリデン持ちたいし動かない時はこどーんとした動き方
                    if(NowSpeed != 0)
                    {
                        // Playback rate follows speed, (speed + 1) / 3: speed 2 plays at 1.0 and
                        // speed 3 at about 1.33; at speed 0 the previous rate is left unchanged.
                        GetGameObject().GetComponent<Animator>().speed = (NowSpeed + 1 )/3 ;
                    }

                       
                    // 何かしら方向を曲げてるときはは
                    // ここは下位モードのときしかつどうしない
                    if (DirectRotationFlag == false && isMoveTargetFront == false)
                    {

                        // Types without a routine start a random move on roughly 9 frames in 100
                        // (values 91 to 99) while idle and not attacking. The return below then
                        // leaves the update early, so for these types the boundary clamp runs only
                        // on frames that skip this block.
                        if (AIParts_CharacterMove == null)
                        {
                            // ターゲットの正面に向かうのがBoolが立ってたら来ない  MoveDirection == 0とアクションディレイするのは移動してなければって動き

                            //アニメーションの再生中は行動できないように もろもろ確認
                            if (DirectRotationFlag == false )
                            {
                                // NONE の場合は 30帧移動
                                if (DirectAttackFlag == false && MoveDirection == 0 && UnityEngine.Random.Range( 0 , 100 ) > 90)
                                {
                                    MoveState = UnityEngine.Random.Range( 0 , 100 ) > 50 ? UnityEngine.Random.Range( 0 , 100 ) > 50 ? MOVE.LEFT : MOVE.RIGHT : UnityEngine.Random.Range( 0 , 100 ) > 50 ? MOVE.FORWORD : MOVE.BACK;
                                    MoveState = MOVE.FORWORD;


                                    if (MoveState == MOVE.LEFT || MoveState == MOVE.RIGHT)
                                    {
                                        // Side moves use the base degree budget and remember the
                                        // chosen side as LastSideMove.
                                        MoveDirection = MinimumMove_LeftAndRight; // これをMinimunではなくMaximumにすれば全タイプストラテジが出来る

                                        //前回移動の反対が入るようにする
                                        LastSideMove = MoveState;
                                    }
                                    else
                                    {
                                        // Forward and back moves use the base distance budget.
                                        MoveDirection = MinimumMove_BackAndForth;
                                    }

                                    // スピードをAI側で設定する
                                    NowSpeed = BossMoveSpeed;

                                }
                            }
                            return;
                        }
                        else
                        {
                            // A new move is chosen only after the previous budget is used up; each
                            // routine still applies its own cooldown before it commits.
                            if (MoveDirection <= 0)
                            {
                                AIParts_CharacterMove( PlayerSideCharacters , AxisTargetCharacter );
                            }
                        }
                    }
                }

            }
        }
        else 
        {
            // Counts down the pause set by StopMove, one frame per update.
            Time--;
        }




        //枠外に出ていたら制御する
        if (DirectRotationFlag == false)
        {
            // The boundary check uses the flat distance from the world origin, the arena's centre.
            Vector3 ForwardAxis = Vector3.zero;
            Vector3 characterAxist = new Vector3(CharacterTransform.position.x , 0 , CharacterTransform.position.z);
            float rootMagPoint = Mathf.Abs((ForwardAxis - characterAxist).magnitude);

            //フィールドの範囲
            float innerRed = Mathf.CeilToInt(FieldData.inCircleRadius);
            // The inner radius rounds up and the outer one rounds down, so inner 20.3 and outer
            // 80.7 give a ring from 21 to 80.
            float outerRed = Mathf.FloorToInt(FieldData.outCircleRadius);

            // Too close to the centre: the move stops and the last position is scaled by 1.02 away
            // from the origin; the Y value is scaled too.
            if (rootMagPoint < innerRed)
            {
                ResetMoveState();
                CharacterTransform.position = OneBefPos*1.02f; // ヤられてる場合はやられるから直接ベクトルいじったらあれだべ
                ResetForcedRemoval();
            }

            if (rootMagPoint > outerRed)
            {
                // Outside the ring: the move stops with a 30-call cooldown and the last position
                // is pulled 2 percent toward the origin.
                ResetMoveState( 30 );
                CharacterTransform.position = OneBefPos * 0.98f; // ヤられてる場合はやられるから直接ベクトルいじったらあれだべ
                ResetForcedRemoval();
            }
        }
    }

    /// <summary>
    /// 敵がこのキャラに軸があってるか見る
    /// 2D の見方をしている
    /// </summary>
    /// <param name="_playersideList"></param>
    /// <param name="_nowTargetCharacter"></param>
    /// <param name="_fieldMag"></param>
    /// <param name="_CharacterMag"></param>
    /// <param name="_bossForward"></param>
    /// <param name="_positionWithPlayerViewdBoss"></param>
    /// <returns></returns>
    private bool PlayerSideMoveCheck(List<Charactor> _playersideList , Charactor _nowTargetCharacter , float _fieldMag , float _CharacterMag , Vector3 _bossForward , float _positionWithPlayerViewdBoss ) {

        // セットしていたら適当に走る (ここでいいのかってのはある) し 攻撃タイミングでガ行きたいから
        if ( DirectAttackFlag ) {
            // While a direct attack runs, the boss stops and the method reports that no avoidance
            // move was set.
            MoveState = MOVE.STOP;
            return false;
        }

        // ユニットが何かでグループ分けしたいもんね
        bool Concentric_CircleFlag = false;
        // Only the first character that triggers either test decides the result, because each test
        // breaks out of the loop.
        bool Radiation_Flag = false;
       
        foreach (Charactor character in _playersideList) {

            //自分と比べている時はから
            if (character == this) {
                // Skips this boss itself and any defeated characters.
                continue;
            }

            // やられててきになっていない場合は無視 ( やられててきになってる場合は適当にリムーブ呼んでください)
            if (character.GetStatus().LifePoint <= 0) {
                continue;
            }

            //-- 結果的に 0 以上になったら前方向にあるって風になる 
            //-- こいつをマイナスにすれば後ろにある感じ

            //斜め後ろの対象を図る なす と 円らにできるかな

            // 同心円状
            // ターゲットを対象に 対象が正面にあるかをの当たりを付け
            // その位置の 自分自身と相手までの長さが自分自身とターゲットまで長い  短い分 動く ( 長い ベクトル差分＝ いたい  )
            // 相手が 正面の +-45度にいて 自分と相手の距離の幅が 範囲の分からなかったら
            Vector3 targetPosition = character.CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
            targetPosition.y = 0; //平面座標だけの判定においてな
            // Angle between the given boss forward and the flat direction from the current target
            // to the other character; 45 degrees or less counts as in front.
            float angle = Vector3.Angle( _bossForward , targetPosition );
            if (angle <= 45)
            {
                float positionWithTarget = (_nowTargetCharacter.CharacterTransform.position - character.CharacterTransform.position).magnitude;
                // True when the boss's distance lies within 10 units of the other character's
                // distance to the target; for example, a boss distance of 40 against 35 passes
                // because 25 < 40 < 45.
                if (_CharacterMag < positionWithTarget + ConcentricCircleThreshold && _CharacterMag > positionWithTarget - ConcentricCircleThreshold)
                {
                    Concentric_CircleFlag = true;
                    // 同心円状にあるから 上下スピード
                    break;
                }
            }
           
            //輻射 進行方向にいる場合は式続けている left にいる時は right に移動する
            {
                // This test runs for any angle once the ring test has failed: the given viewing
                // angle must lie within 30 degrees of the character's angle.
                if (_positionWithPlayerViewdBoss < angle + RadiationThreshold && _positionWithPlayerViewdBoss > angle - RadiationThreshold)
                {
                    Radiation_Flag = true;

                    // この先に対象がいるので対象を回避したいので
                    float deltaAngle = Mathf.DeltaAngle( _positionWithPlayerViewdBoss , angle );

                    // DeltaAngle gives the signed shortest turn from the viewing angle to the
                    // character's angle; from 40 to 50 it is +10, which picks RIGHT.
                    if (deltaAngle < 0)
                    {
                        LastSideMove = MOVE.LEFT;
                    }
                    else
                    {
                        LastSideMove = MOVE.RIGHT;
                    }
                    break;
                }
            }
            
        }

        //近づくか遠のくかはフィールドの大きさと自分の大きさで測定 同心円状にいたらタイプ分で方向を定める
        if ( Concentric_CircleFlag )
        {
            // Moves forward when the arena's middle radius is smaller than the boss's distance,
            // and back otherwise; the budget is 30 to 90.
            if (_fieldMag < _CharacterMag)
            {
                MoveState = MOVE.FORWORD;
            }
            else
            {
                MoveState = MOVE.BACK;
            }

            MoveDirection = MinimumMove_BackAndForth*Random.Range(1.0f , 3.0f); //ランダムを渡して移動させ続けていく
            NowSpeed = BossMoveSpeed;
            return true;
        }

        // 輻射にいたら反対方向に動く
        if (Radiation_Flag)
        {
            // Strafes to the side chosen in the loop with a budget of 30 to 90 degrees.
            MoveState = LastSideMove;
            MoveDirection = MinimumMove_LeftAndRight * Random.Range( 1.0f , 3.0f ); 
            NowSpeed = BossMoveSpeed;
            return true;
        }

        // No blocking character was found, and the movement state is left unchanged.
        return false;
    }

    #endregion

    #region ----------- Power ----------

    /// <summary>
    /// Chooses the next move for the Power type. At 40 percent health or more it closes in, backs
    /// off or circles depending on where it stands relative to the target; below that it only
    /// strafes after each cooldown.
    /// </summary>
    private void AIPartsCharacterMove_TypePower(List<Charactor> _playersideList , Charactor _nowTargetCharacter)
    {
        //クルクルまわり続けるように 真横に動き続けるように 上限をもたないおかしなイメー
        //1週 30秒くらいだったらいいな

        // フィールドの大きさ
        float fieldMag = FieldData.inCircleRadius + ( FieldData.outCircleRadius - FieldData.inCircleRadius ) /2.0f;

        // キャラクターの軸
        float characterMag = ((-CharacterTransform.position).magnitude);

        //自分がターゲットから向いてる方向 　1.0ぐらいだったらかならずこっち向いてる
        Vector3 worldForward = _nowTargetCharacter.CharacterTransform.TransformDirection(Vector3.forward);
        // The flat vector from the target to the boss measures how far the boss stands from the
        // target's line of sight: 0 degrees is straight ahead of the target.
        Vector3 targetCharacterPosition = this.CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
        targetCharacterPosition.y = 0; //平面座標だけの判定においてな
        float angle = Vector3.Angle(worldForward == null ? new Vector3(0 , 0 , 1) : worldForward , targetCharacterPosition);

        // At 60 degrees or more off the target's front, cooldowns in the high-health branch are
        // halved.
        float safetyRange = 1.0f;

        //ターゲットの対象に対して多角に撃ってくる場合
        if (angle >= 60)
        {
            safetyRange=0.5f;
        }

        //体力が 40 まで下がったら別での行動をしていく
        if (GetStatus().LifePoint * 1.0f / (GetDefaultStatus().LifePoint * 1.0f)* 100f  >= 40 )
        {
            // True なら スルー
            if (isMoveTargetFront == false) {
    
                // 移動判定が終わるまで待つ
                if ((AIACtionCount -= 1) > 0) {
                    // Waits out the cooldown unless a run to the target's front is in progress.
                    return;
                }
            }


            //  向いてる方向が 斜め前くらいで 消費体力のほうが大きかったら進む
            //  ターゲットとの距離が遠く ターゲットの前方向に旧ってかもう来ている場合は 斜めに来る
            if (angle <= 50 && characterMag >= FieldData.inCircleRadius + 10 && DirectAttackFlag == false)
            {
                // Charges in when the boss is within 50 degrees of the target's front and at least
                // 10 units beyond the inner radius; it moves 60 to 70 units and then waits 30
                // calls.
                MoveState = MOVE.FORWORD;
                MoveDirection = MinimumMove_BackAndForth * 2 + Random.Range(0f , 10f);
                NowSpeed = BossMoveSpeed;
                AIACtionCount = 30;//次の移動に入るまで
                return;
            }

            // ターゲットの前方向にいるバージョン
            // ターゲットに対して後方へ 真後ろだったら近い後方へ 
            if ( characterMag <= fieldMag && angle >= 90)
            {
                // Backs off 60 units and waits 120 calls when it is inside the middle radius and
                // behind the target (90 degrees or more).
                MoveState = MOVE.BACK;
                MoveDirection = MinimumMove_BackAndForth*2;
                NowSpeed = BossMoveSpeed;
                AIACtionCount = 120;//次の移動に入るまで
                return;
            }

            // 枠外改以外
            // 枠にいる場合は中心部点へぐるりぐるり と移動する 但し移動は一定
            // AIACtionCountはいい感じで調整しないと 最低限回れるブレも考慮

            
            // プレイヤー側にベクトル渡すかどうか
            if (Random.Range( 0 , 100 ) <= 70)
            {
                // PlayerSight 20 < 45の間でランダムにさせる
                PlayerSight = Random.Range( 20 , 45 );
                // About 71 times in 100, a cone of 20 to 44 degrees is picked; the run to the
                // front starts only if the boss is currently outside that cone.
                if(angle >= PlayerSight )
                {
                    isMoveTargetFront = true;
                }
                else
                {
                    PlayerSight =0;
                }

            }

            // Keeps the last side about 71 times in 100 and otherwise flips it; the budget is 60
            // to 70 degrees and the cooldown is 120, or 60 when the boss is far off the target's
            // front.
            MoveState = Random.Range( 0 , 100 ) <= 70 ? LastSideMove : LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT ;
            MoveDirection = MinimumMove_LeftAndRight * 2 + Random.Range( 0f , 10f );
            NowSpeed = BossMoveSpeed;
            AIACtionCount = 120*safetyRange;
            return;
        }

        // Low-health branch: on each call the cooldown drops by one, and a new strafe is chosen
        // once it reaches zero.
        if ((AIACtionCount -= 1) <= 0)
        {
            //AIの移動先での方向ベクトル 前方向を確認し相手の向きと外積を取って差分を確認
            Vector3 worldForwardAim = CharacterTransform.TransformDirection( Vector3.forward );
            Vector3 targetDifferentVec = AxisTargetCharacter.CharacterTransform.position - CharacterTransform.position;
            float targetAngle = Vector3.Angle( worldForwardAim , targetDifferentVec );

            // プレイヤー側にベクトル渡すかどうか
            if (Random.Range( 0 , 100 ) <= 30 )
            {
                isMoveTargetFront = true;
                // PlayerSight 20 < 45の間でランダムにさせる
                PlayerSight = Random.Range( 20 , 45 );
            }

            int moveMultiple = 2;
            // Far off the target's front, about 31 times in 100 the strafe doubles to 120 to 130
            // degrees, with a cooldown of 210 instead of 150.
            if (angle >= 60 && Random.Range( 0 , 100 ) <= 30)
            {
                moveMultiple = 4;
            }

            MoveState = Random.Range( 0 , 100 ) <= 70 ? LastSideMove : LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT;
            MoveDirection = MinimumMove_LeftAndRight * moveMultiple + Random.Range( 0f , 10f );
            NowSpeed = BossMoveSpeed;
            AIACtionCount = 30 * (moveMultiple+3) ;//次の移動に入るまで 少しランダム振っとく

            // Remembers the side so the next strafe is likely to continue in the same direction.
            LastSideMove = MoveState;
        }
    }

    #endregion 

    #region ----------- Speed ----------

    /// <summary>
    /// Movement routine for the Speed type, built like the Power one but with shorter cooldowns, a
    /// chance to charge from the front, and a higher chance of long strafes.
    /// </summary>
    private void AIPartsCharacterMove_TypeSpeed(List<Charactor> _playersideList , Charactor _nowTargetCharacter)
    {
        //クルクルまわり続けるように 真横に動き続けるように 上限をもたないおかしなイメー
        //1週 30秒くらいだったらいいな

        // フィールドの大きさ
        float fieldMag = FieldData.inCircleRadius + (FieldData.outCircleRadius - FieldData.inCircleRadius) / 2.0f;

        // キャラクターの軸
        float characterMag = ((-CharacterTransform.position).magnitude);

        //自分がターゲットから向いてる方向 　1.0ぐらいだったらかならずこっち向いてる
        Vector3 worldForward = _nowTargetCharacter.CharacterTransform.TransformDirection( Vector3.forward );
        // Flat vector from the target to the boss; 0 degrees means the boss is straight ahead of
        // the target.
        Vector3 targetCharacterPosition = this.CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
        targetCharacterPosition.y = 0; //平面座標だけの判定においてな
        float angle = Vector3.Angle( worldForward == null ? new Vector3( 0 , 0 , 1 ) : worldForward , targetCharacterPosition );

        float safetyRange = 1.0f;

        //ターゲットの対象に対して多角に撃ってくる場合
        if (angle >= 60)
        {
            safetyRange=0.5f;
        }

        //体力が 40 まで下がったら別での行動をしていく
        if (GetStatus().LifePoint * 1.0f / (GetDefaultStatus().LifePoint * 1.0f) * 100f >= 40)
        {

            // 後ろに残っていてかつ移動が終わったんだったらスピードの前に戻れる
            if (angle <= 20 && MoveState == MOVE.LEFT && MoveState == MOVE.RIGHT)
            {
                ResetMoveState();
            }

            // True なら スルー
            if (isMoveTargetFront == false) {
                
                // 移動判定が終わるまで待つ
                if ((AIACtionCount -= 1) > 0) {
                    // Waits out the cooldown unless a run to the target's front is in progress.
                    return;
                }
            }

            //どれかの条件が揃ったら通常移動に戻る
            if (angle <= 45)
            {

                //近い場合は離れる
                if (characterMag < fieldMag )
                {
                    // Within 45 degrees of the target's front and inside the middle radius, it
                    // backs off 60 units and waits 60 calls.
                    MoveState = MOVE.BACK;
                    MoveDirection = MinimumMove_BackAndForth * 2;
                    NowSpeed = BossMoveSpeed;
                    AIACtionCount = 60;//次の移動に入るまで
                    return;
                }

                // 3割くらいの確率でこっちによってくる
                if ( Random.Range( 0 , 100 ) < 30)
                {
                    // Otherwise, about 30 times in 100, it charges 120 units toward the target.
                    MoveState = MOVE.FORWORD;
                    MoveDirection = MinimumMove_BackAndForth *4;
                    NowSpeed = BossMoveSpeed;
                    AIACtionCount = 60;//次の移動に入るまで
                    return;
                }
            }

            // 後ろにいるので真横の移動に入ります

            // プレイヤー側にベクトル渡すかどうか
            if (Random.Range( 0 , 100 ) <= 70)
            {
                // About 71 times in 100, a cone of 20 to 44 degrees is picked, and the run to the
                // front starts if the boss is outside it.
                PlayerSight = Random.Range( 20 , 45 );
                if(angle >= PlayerSight)
                {
                    isMoveTargetFront=true;
                }
                else
                {
                    PlayerSight=0;
                }
            }

            int moveMultiple = 2;
            // Far off the target's front, about 71 times in 100 the strafe is 120 degrees instead
            // of 60.
            if (angle >= 60 && Random.Range( 0 , 100 ) <= 70)
            {
                moveMultiple = 4;
            }

            MoveState = Random.Range( 0 , 100 ) <= 70 ? LastSideMove : LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT;
            MoveDirection = MinimumMove_LeftAndRight * moveMultiple;
            NowSpeed = BossMoveSpeed;
            // The cooldown is 60 calls, or 30 when the boss is far off the target's front.
            AIACtionCount = 60 * safetyRange;//次の移動に入るまで 少しランダム振っとく

            // Stores the chosen side for the next decision.
            LastSideMove = MoveState;
            return;
        }

        // 移動後の確認
        if ((AIACtionCount -= 1) <= 0)
        {
            //AIの移動先での方向ベクトル 前方向を確認し相手の向きと外積を取って差分を確認
            Vector3 worldForwardAim = CharacterTransform.TransformDirection( Vector3.forward );
            Vector3 targetDifferentVec = AxisTargetCharacter.CharacterTransform.position - CharacterTransform.position;
            float targetAngle = Vector3.Angle( worldForwardAim , targetDifferentVec );

            // プレイヤー側にベクトル渡すかどうか
            if (Random.Range( 0 , 100 ) <= 30)
            {
                // About 31 times in 100, a run to the front starts without checking the cone.
                isMoveTargetFront = true;
                // PlayerSight 20 < 45の間でランダムにさせる
                PlayerSight = Random.Range( 20 , 45 );
            }

            int moveMultiple = 2;
            if (angle >= 60 && Random.Range( 0 , 100 ) <= 30)
            {
                // Far off the target's front, about 31 times in 100 the strafe doubles to 120 to
                // 130 degrees.
                moveMultiple = 4;
            }

            MoveState = Random.Range( 0 , 100 ) <= 70 ? LastSideMove : LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT;
            MoveDirection = MinimumMove_LeftAndRight * moveMultiple + Random.Range( 0f, 10f);
            NowSpeed = BossMoveSpeed;
            AIACtionCount = 90* safetyRange;//次の移動に入るまで //周回するから近く

            LastSideMove = MoveState;
        }


    }

    #endregion

    #region ----------- Deffence ----------

    /// <summary>
    /// Movement routine for the Defence type: it keeps away from the centre and strafes with long
    /// cooldowns, and at low health its strafes are longer still.
    /// </summary>
    private void AIPartsCharacterMove_TypeDeffence(List<Charactor> _playersideList , Charactor _nowTargetCharacter)
    {
        //クルクルまわり続けるように 真横に動き続けるように 上限をもたないおかしなイメー
        //1週 30秒くらいだったらいいな

        // フィールドの大きさ
        float fieldMag = FieldData.inCircleRadius + (FieldData.outCircleRadius - FieldData.inCircleRadius) / 2.0f;

        // キャラクターの軸
        float characterMag = ((-CharacterTransform.position).magnitude);

        //自分がターゲットから向いてる方向 　1.0ぐらいだったらかならずこっち向いてる
        Vector3 worldForward = _nowTargetCharacter.CharacterTransform.TransformDirection( Vector3.forward );
        // Flat vector from the target to the boss; 0 degrees means the boss is straight ahead of
        // the target.
        Vector3 targetCharacterPosition = this.CharacterTransform.position - _nowTargetCharacter.CharacterTransform.position;
        targetCharacterPosition.y = 0; //平面座標だけの判定においてな
        float angle = Vector3.Angle( worldForward == null ? new Vector3( 0 , 0 , 1 ) : worldForward , targetCharacterPosition );

        float safetyRange = 1.0f;

        //ターゲットの対象に対して多角に撃ってくる場合
        if (angle >= 60)
        {
            safetyRange=0.5f;
        }

        //体力が 40 まで下がったら別での行動をしていく
        if (GetStatus().LifePoint * 1.0f / (GetDefaultStatus().LifePoint * 1.0f) * 100f >= 40)
        {

            // 移動判定が終わるまで待つ
            if ((AIACtionCount -= 1) > 0)
            {
                // Unlike the other types, the wait here applies even during a run to the target's
                // front.
                return;
            }

            // 中心地もっと近くの周りを等角で撃ってくる 近づいてきたら後方へ移動
            if (characterMag < fieldMag + 5)
            {
                // Retreats 90 units whenever it is closer than 5 units past the middle radius; no
                // cooldown is set, so the next decision comes as soon as the retreat ends.
                MoveState = MOVE.BACK;
                MoveDirection = MinimumMove_BackAndForth * 3;
                NowSpeed = BossMoveSpeed;
                return;
            }

            if (Random.Range( 0 , 100 ) <= 70)
            {
                PlayerSight = Random.Range( 20 , 45 );
                if(angle >= PlayerSight)
                {
                    // Starts a run to the front only if the boss is outside the randomly picked
                    // cone.
                    isMoveTargetFront = true;
                }
                else
                {
                    PlayerSight=0;
                }
            }

            int moveMultiple = 2;
            if (angle >= 60 && Random.Range( 0 , 100 ) <= 70)
            {
                moveMultiple = 4;
            }

            MoveState = Random.Range( 0 , 100 ) <= 70 ? LastSideMove : LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT;
            MoveDirection = MinimumMove_LeftAndRight * moveMultiple;
            NowSpeed = BossMoveSpeed;
            // The cooldown is 30 × (multiplier + 3) × the safety factor: a multiplier of 2 at full
            // factor gives 150, and 4 at half gives 105.
            AIACtionCount = 30 * (moveMultiple+3) * safetyRange;//ディフェンスはうろうろさせ続ける

            return;
        }

        //AIACTION すべてでの管理したいからこことう用する
        if ((AIACtionCount -= 1 )<= 0)
        {
            // Low-health branch: the same retreat check runs first after each cooldown.
            if (characterMag < fieldMag + 5)
            {
                MoveState = MOVE.BACK;
                MoveDirection = MinimumMove_BackAndForth * 3;
                NowSpeed = BossMoveSpeed;
                return;
            }

            // プレイヤー側にベクトル渡すかどうか
            if (Random.Range( 0 , 100 ) <= 30)
            {
                PlayerSight = Random.Range( 20 , 45 );
                if(angle >= PlayerSight)
                {
                    isMoveTargetFront = true;
                }
                else
                {
                    PlayerSight=0;
                }
            }

            // At low health, strafes are 120 degrees, or 240 when the boss is far off the target's
            // front (about 31 times in 100).
            int moveMultiple = 4;
            if (angle >= 60 && Random.Range( 0 , 100 ) <= 30)
            {
                moveMultiple = 8;
            }

            MoveState = Random.Range( 0 , 100 ) <= 70 ? LastSideMove : LastSideMove == MOVE.LEFT ? MOVE.RIGHT : MOVE.LEFT;
            MoveDirection = MinimumMove_LeftAndRight * moveMultiple;
            NowSpeed = BossMoveSpeed;
            // With multipliers of 4 or 8, the cooldown is 210 or 330 calls before the safety
            // factor is applied.
            AIACtionCount = 30 * (moveMultiple+3) * safetyRange;//ディフェンスはうろうろさせ続ける

        }

    }

    #endregion


    //--------------------------------  武器発射部分は一緒  ----------------------------

    public bool UseWeaponCheck( Charactor _target )
    {

        // Targets on the dummy enemy layer are never attacked.
        if (_target.GetGameObject().layer == LayerMaskSupport.getLayerNumber( LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT ))
        {
            return false;
        }

        var weapons = getWeaponList();

        // Weapons are tried in list order, and the first one that fires ends the search; special
        // attacks are skipped here and are used through UseSpecialWeapon.
        foreach (var weapon in weapons)
        {
            if (weapon.Type == WEAPONTYPE.SPECIALATTACK)
            {
                continue;
            }

            if(weapon.Type == WEAPONTYPE.SHOOTINGATTACK)
            {
                ShootingWeapon shootWeapon = weapon as ShootingWeapon;

                //バックとかしてない場合は最初弾のやつから動き続ける撃ち終わり次第撃つのかな では回復挟んで順番を変えんギミック注意 だったら for を全部回して一発も出せない
                if (shootWeapon.ShootBullet( _target ) == false)
                {
                    // A shooting weapon that cannot fire now lets the next weapon try.
                    continue;
                }
                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE , SoundController.SOUND.SE16_SE_TELMERIO_Attack , 0.5f , false);
                // A successful shot plays the attack sound at half volume.
                return true;
            }
            
            // ダイレクトだったらこちらにしかいれん
            if (weapon.Type == WEAPONTYPE.DIRECTATTACK)
            {
                DirectAttackWeapon directAttackWeapon = weapon as DirectAttackWeapon;
                if (directAttackWeapon.DirectAttack( _target, true ) == false)
                {
                    continue;
                }

                // A started direct attack pauses the AI block in the update until
                // DirectAttacActionFrameFinish or ResetMoveState clears this flag.
                DirectAttackFlag = true;
                UseDirectWeapon = directAttackWeapon;

                return true;
            }
            
        }

        // No weapon fired, including when the list is empty.
        return false;
    }

    /// <summary>
    /// 移動状態を整える こっちのキャラクター達の移動はこっちでコントロールしたいから 
    /// </summary>
    private void ResetMoveState( float count = 0 )
    {
        // Clears the move, the run to the front and the direct-attack flag, and loads the given
        // cooldown; for example, a count of 30 makes the routines wait 30 calls.
        NowSpeed = 0;
        MoveDirection = 0;
        MoveState = MOVE.STOP;
        AIACtionCount = count;
        isMoveTargetFront = false;
        DirectAttackFlag = false;

        // Writes the zero speed into the status as well.
        var status = GetStatus();
        status.NowSpeed = NowSpeed;
        SetStatus( status );
    }

    /// <summary>
    /// Direct-attack weapon started by the last successful UseWeaponCheck.
    /// </summary>
    private Weapon UseDirectWeapon; // ロック中に発射した直接攻撃系武器

    /// <summary>
    /// While true, the update skips turning and move selection, and PlayerSideMoveCheck forces
    /// STOP.
    /// </summary>
    private bool DirectAttackFlag = false;

    /// <summary>
    /// Called when the direct attack's action ends, which lets the AI block resume.
    /// </summary>
    public void DirectAttacActionFrameFinish()
    {
        DirectAttackFlag=false;
    }


    /// <summary>
    /// Set once by the death callback; it gates ExplodeGurdianEnemy.
    /// </summary>
    private bool isDeadFlg = false;

    private EffectObject DeadEffect;

    private EffectObject ExplodeEffect;

    /// <summary>
    /// Only stored by SetPlayerStartPos.
    /// </summary>
    private Vector3 PlayerStartPos;

    /// <summary>
    /// Frames left in a pause; while positive, turning and move selection are skipped, but weapon
    /// ticks and the boundary clamp still run.
    /// </summary>
    private int Time = 0;
    
    /// <summary>
    /// Passes both sides' character lists to this boss's special weapon.
    /// </summary>
    public void UseSpecialWeapon( List<Charactor> _pCharacters, List<Charactor> _eCharacters )
    {
        SpecialWeaponBase specialweapon = getSPWeapon();
        specialweapon.UseSPWeapon( _pCharacters, _eCharacters );
    }

    public void SetPlayerStartPos( Vector3 _pos )
    {
        PlayerStartPos = _pos;
    }

    /// <summary>
    /// Death callback registered in the constructor; it only sets the dead flag.
    /// </summary>
    private void SupportDeadEvent(Charactor _c)
    {
        isDeadFlg = true;
    }

    /// <summary>
    /// Countdown of the death sequence in calls, starting at 180.
    /// </summary>
    private int BossExploadFrame = 180;

    /// <summary>
    /// ボスキャラのみ使えるとてもナイスなユーティリティ
    /// </summary>
    public bool ExplodeGurdianEnemy()
    {
        // Must be polled once per frame after death; before death it always returns false.
        if (isDeadFlg == false)
        {
            return false;
        }

        // Forced removal is reset on every call during the sequence.
        ResetForcedRemoval();

        if(BossExploadFrame <= 0)
        {
            // After the sequence has finished, later calls return false.
            return false;

        }

        // The first call shows the converging effect at the model's current centre.
        if(BossExploadFrame == 180)
        {
            ExplodeEffect.Effect.transform.localPosition = new Vector3(ModelCenterObjectTransform.position.x , CharacterTransform.position.y , ModelCenterObjectTransform.position.z);
            ExplodeEffect.Effect.SetActive( true );
        }

        // On the 121st call (60 left), the converging effect gives way to the big explosion, other
        // sound effects stop, the destroy sound plays and the character is marked inactive.
        if(BossExploadFrame == 60)
        {
            DeadEffect.Effect.transform.localPosition = new Vector3(ModelCenterObjectTransform.position.x , CharacterTransform.position.y , ModelCenterObjectTransform.position.z);
            DeadEffect.Effect.SetActive( true );
            ExplodeEffect.Effect.SetActive( false );

            SoundController.getInstance().SoundStopSE( SoundController.SOUND.NonSound );
            SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE , SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy , 1.0f , false );
            Active = false;
        }

        // The 180th call brings the counter to zero and is the only one that returns true.
        BossExploadFrame -- ;
        if (BossExploadFrame > 0)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Pauses turning and move selection for the given number of frames.
    /// </summary>
    public void StopMove( int time)
    {
        Time = time;
    }
}
