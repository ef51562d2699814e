/*
 * Runs a three-guardian boss battle scene: preloading its resources, building the arena, player,
 * guardians, field enemies and UI, then driving the fight from UpdateMain until a clear or failure
 * result is stored and the result scene loads. Awake queues enemy and boss resources. Start
 * prepares collision layers, effects and music, then calls InitializeScene, which must finish
 * before UpdateMain does more than process pause messages. Each UpdateMain call moves through
 * phases in order: start-camera fade, battle-start letterbox, combat, then an end sequence chosen
 * by BossFinishFlag, MissionFailedFlag and BossClear, which ends in GameEndFade. Elapsed battle
 * time is always computed as Time.time minus PauseTime minus BossStartTime, so pauses do not
 * consume the limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ExecuteHantingBattle : BaseBehaviour
{
    /// <summary>
    /// Sounds this battle loads through LoadSound and releases through unLoadSound; both loops walk
    /// this same array, so an entry added here is loaded and unloaded together.
    /// </summary>
    public static readonly SoundController.SOUND[] LoadSoundResources = new SoundController.SOUND[]{
        SoundController.SOUND.BGM_Boss,
        SoundController.SOUND.SE11_JINGLE_TELMERIO_ArrivalP3,
        SoundController.SOUND.SE12_JINGLE_GameStart,
        SoundController.SOUND.SE20_JINGLE_GameClear,
        SoundController.SOUND.SE15_SE_TELMERIO_Move,
        SoundController.SOUND.SE16_SE_TELMERIO_Attack,
        SoundController.SOUND.SE17_SE_TELMERIO_Enemy_Hit,
        SoundController.SOUND.SE18_SE_TELMERIO_Enemy_Destroy,
        SoundController.SOUND.SE19_SE_TELMERIO_Object_Hit,
        SoundController.SOUND.SE20_JINGLE_GameClear,
        SoundController.SOUND.SE21_JINGLE_GameOver,
        SoundController.SOUND.SE23_Charge_Start_2,
        SoundController.SOUND.SE24_Charge_Complete_b,
        SoundController.SOUND.SE25_SpecialWeapon,
        SoundController.SOUND.SE26_Boss_Attack_Cannon,
        SoundController.SOUND.SE27_Boss_Attack_Missile_1,
        SoundController.SOUND.SE27_Boss_Attack_Missile_2,
        SoundController.SOUND.SE28_Boss_Attack_Physical,
        SoundController.SOUND.SE29_Boss_Stomp_1,
        SoundController.SOUND.SE29_Boss_Stomp_2,
        SoundController.SOUND.SE30_Collision_Middle,
        SoundController.SOUND.SE31_Collision_High,
        SoundController.SOUND.SE32_Physical_Attack,
        SoundController.SOUND.SE33_CountDown,
        SoundController.SOUND.SE34_WARNING_1,
        SoundController.SOUND.SE34_WARNING_2,
        SoundController.SOUND.SE36_Get_Material_2,
        SoundController.SOUND.SE04_SE_LoginID_INPUT_OK
    };

    /// <summary>
    /// Half-width of the random jitter CreateFieldObject adds to pop positions; at zero both
    /// Random.Range calls return 0, so enemies appear exactly on the grid points.
    /// </summary>
    static readonly float EnemyPopRamdom = 0f;

    /// <summary>
    /// Evaluates to 270.
    /// </summary>
    static readonly int BossChangeEffectDefaultFrame = 4 * 60 + 30;

    /// <summary>
    /// Setting position handed to the player's constructor in CreatePlayerCharacter.
    /// </summary>
    static readonly Vector3 PopPlayerPos = new Vector3(0, 0, 30);

    /// <summary>
    /// Multiplier on the mission's inner and outer circle sizes before Field.CreateMap; an
    /// in_circle_size of 100 becomes 110.
    /// </summary>
    static readonly float MapSize = 1.1f;

    /// <summary>
    /// Effects loaded in Start by LoadEffect and released by unLoadEffect, both when GameEndFade
    /// finishes and in the exit callback given to the UI controller.
    /// </summary>
    private List<EffectObject.EFFECT_TYPE> LoadEffectResource = new List<EffectObject.EFFECT_TYPE>(){
        EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL,
        EffectObject.EFFECT_TYPE.N_DIRECTEFFECT_A,
        EffectObject.EFFECT_TYPE.N_DIRECTEFFECT_B,
        EffectObject.EFFECT_TYPE.N_SPECIAL_ACTION,
        EffectObject.EFFECT_TYPE.N_SPECIAL_CHARGE,
        EffectObject.EFFECT_TYPE.N_SPECIAL_STATUSUP_EFFECT,
        EffectObject.EFFECT_TYPE.N_EXPLOSION_BIG_CONVERGE,
        EffectObject.EFFECT_TYPE.N_EXPLOSION_BIG_EXPLODE,
        EffectObject.EFFECT_TYPE.N_BOSS_SPECIAL_CHARGE,
        EffectObject.EFFECT_TYPE.N_BOSS_SPECIAL_ACTION_01,
        EffectObject.EFFECT_TYPE.N_BOSS_SPECIAL_ACTION_02,
    };

    /// <summary>
    /// Each two-element array is handed to LayerMaskSupport.ignoreLayerCollision in Start; only
    /// indexes 0 and 1 are read, and pairs naming one layer twice cover members of the same layer.
    /// </summary>
    private List<LayerMaskSupport.LAYERMASK[]> IgnoreLayerCollisionPairs = new List<LayerMaskSupport.LAYERMASK[]>()
    {
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_OBJECT,
                                         LayerMaskSupport.LAYERMASK.ENEMY_OBJECT},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.PLAYER_OBJECT,
                                         LayerMaskSupport.LAYERMASK.PLAYER_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_OBJECT,
                                         LayerMaskSupport.LAYERMASK.ENEMY_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET,
                                         LayerMaskSupport.LAYERMASK.ENEMY_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.PLAYER_BULLET,
                                         LayerMaskSupport.LAYERMASK.PLAYER_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.PLAYER_BULLET,
                                         LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.PLAYER_BULLET,
                                         LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET,
                                         LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET,
                                         LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET,
                                         LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT,
                                         LayerMaskSupport.LAYERMASK.PLAYER_OBJECT},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT,
                                         LayerMaskSupport.LAYERMASK.ENEMY_OBJECT},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT,
                                         LayerMaskSupport.LAYERMASK.PLAYER_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT,
                                         LayerMaskSupport.LAYERMASK.ENEMY_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT,
                                         LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT,
                                         LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT,
                                         LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL,
                                         LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.DUMMY_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL,
                                         LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.DUMMY_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.DUMMY_BULLET,LayerMaskSupport.LAYERMASK.DUMMY_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.ENEMY_OBJECT},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.ENEMY_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.PLAYER_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL},
        new LayerMaskSupport.LAYERMASK[]{LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL,LayerMaskSupport.LAYERMASK.DUMMY_BULLET},
    };

    /// <summary>
    /// Set near the end of InitializeScene; until then UpdateMain only handles input and smartphone
    /// messages and returns.
    /// </summary>
    private bool Initialized;
    private BossMap Field;
    private MapEffecter _mapEffecter;
    /// <summary>
    /// The three guardians built in InitializeScene, in creation order; BossStatusUI bars and the
    /// angle table line up with these indexes.
    /// </summary>
    private List<GuardianEnemy> GuardianEnemys;
    private Vector3 GuardianEnemyUIPos = new Vector3(0, -10, 0);
    private List<EnemyCharactor> FieldObjects;
    private GameObject EnemyDeadEffectRoot;
    /// <summary>
    /// Filled in InitializeScene with 0, 24, 48 … 336: 360 / AnglesNum gives a 24-degree step and
    /// 15 entries.
    /// </summary>
    private List<int> Angles;
    private int AnglesNum = 15;
    private HuntingBattlePlayerCharacter MyPlayer;
    private UIPlayerStatus PlayerStatusUI;
    private Vector3 PlayerStatusUIPositionAdjustment = new Vector3(15, -25, 0);
    private SpecialCutIn CutIn;
    private GameObject FadePlate;
    private float FadeAlphaCount;
    /// <summary>
    /// Holds the same guardian objects as GuardianEnemys; used to grant invulnerability on finish
    /// and to turn dead guardians into kills.
    /// </summary>
    private List<GuardianEnemy> EnemyList;
    private List<EnemyCharactor> SpecialAttackTargetDummy;
    /// <summary>
    /// Angle step and ring count for EnemyPopPositionList: 30 degrees gives 12 spokes, each with 10
    /// points.
    /// </summary>
    private int EnemyPopPositionCreateAngle = 30;
    private int EnemyPopPositionCreateCutLineNum = 10;
    /// <summary>
    /// Indexed as [spoke][ring]; CreateFieldObject reads it either randomly or from a PopPoint
    /// number.
    /// </summary>
    private List<List<Vector3>> EnemyPopPositionList;
    private Dictionary<int, int> EnemyPopIntervalDic;
    private List<Charactor> BossTarget;
    private UIBossLife RootBossUI;
    private List<UIBossLife> BossStatusUI;
    private Vector3 BossStatusUIPositionAdjustment = new Vector3(-19, 30, 10);
    private Vector3 BossStatusUIScale = new Vector3(10, 10, 1);
    private int BattleBossID;
    /// <summary>
    /// Incremented once per guardian when UpdateMain moves it from DEAD to LOST; compared with
    /// AllBossCount in CheckHuntingClear.
    /// </summary>
    private int BossKillCount;
    private int AllBossCount;
    private DropItemController DropController;
    /// <summary>
    /// Time already spent in this mission from user data; subtracted from the boss time limit and
    /// added back into the stored playing time.
    /// </summary>
    private float MissionPlayTime;
    /// <summary>
    /// Start of the battle clock; set in InitializeScene and set again when the battle-start
    /// message finishes.
    /// </summary>
    private float BossStartTime;
    /// <summary>
    /// Elapsed battle time frozen at the moment any finish path fires; shown on the timer
    /// afterwards and used for the result times.
    /// </summary>
    private float BossFinishTime;
    /// <summary>
    /// The limit before MissionPlayTime is subtracted, kept so GameEndFade can derive clear time.
    /// </summary>
    private float DefaultMissionTime;
    private MessagePlate BattleStartMessage;
    /// <summary>
    /// Set only by PlayerDeadEvent; makes the failure sequence wait for the player's death camera
    /// before counting down.
    /// </summary>
    private bool GameOverisPlayerDead;
    private bool BossClear;
    /// <summary>
    /// Once true, CheckHuntingClear stops evaluating, PlayerDeadEvent ignores further deaths, pause
    /// on suspend is skipped, and UpdateMain runs only the end sequence.
    /// </summary>
    private bool BossFinishFlag;
    private bool MissionFailedFlag;
    /// <summary>
    /// Number of UpdateMain calls the clear sequence waits after the finish camera move ends,
    /// before fading out.
    /// </summary>
    private int BossFinishInterval_PlayerEffect = 240;
    /// <summary>
    /// Lets the clear jingle, COMPLETE plate and fade plate activation run on one call only.
    /// </summary>
    private bool PlaySE_Clear = true;
    private EnemyCharacterDummy DummyModelObject;
    private MessagePlate MessagePlateObject;
    /// <summary>
    /// Countdown before the failure fade; set from the message clip length times 30, so a
    /// 1.2-second clip gives ceil 2 × 30 = 60.
    /// </summary>
    private int MessagePlateAnimationInterval;
    /// <summary>
    /// Delay, in UpdateMain calls, between the third guardian explosion and the clear jingle.
    /// </summary>
    private int ClearCount = 15;
    /// <summary>
    /// Sum of damage points from GuardianDamageDelegate and kill scores from
    /// GuardianEnemyDeadEvent.
    /// </summary>
    private int BossScore;
    private Camera UICamera;
    private GameObject UIRootObject;
    private GamePlayUIController UIControl;
    private UIHuntingRader UIRader;
    private GameObject UIRootCamera;
    private GameObject AudioListenerObject;
    /// <summary>
    /// Replaced with 60 in InitializeScene and then reduced by MissionPlayTime; 12.5 seconds
    /// already played leaves 47.5.
    /// </summary>
    private float BossTimeLimit = 60f;
    /// <summary>
    /// Highest Life value among all clear conditions; when positive, CheckHuntingClear fails the
    /// mission once the player's life percentage drops below it.
    /// </summary>
    private float BossLifeLimit;
    private List<MissionClearConditionMasterData> NeedClearCondition;
    private List<MissionClearConditionMasterData> BossCharacterconditions;
    /// <summary>
    /// Accumulates Time.deltaTime while PauseControllBehaviour.Pause is set, so every elapsed-time
    /// formula can subtract it.
    /// </summary>
    private float PauseTime;
    /// <summary>
    /// Filled by the UI factory; entries 0 to 3 are started when remaining time drops below 1, 2, 3
    /// and 10 seconds.
    /// </summary>
    private RemainTimeEffect[] RemainTimeEffects;
    private string NowScene = "HuntingButtle";
    private string NextScene = "Result";
    private bool isBossStartEffectFinish;
    private bool isBossStartEffectEnd;
    private bool isBossStartEffectSkip;
    /// <summary>
    /// Set in StartEffectEnd to the battle-start plate time times 30 and decremented on every
    /// UpdateMain call after the intro, pauses included; the letterbox slides while it is above
    /// zero, and it reaches exactly zero on one call only.
    /// </summary>
    private int StartMessagePlateInterval;
    private MessagePlate StartMessageObject;
    private GameObject StartEffectBattleStartMessage;
    private GameObject StartEffectMovieFrameTop;
    private GameObject StartEffectMovieFrameBot;
    /// <summary>
    /// Scene-assigned object hidden on the first UpdateMain call after the start camera effect
    /// ends.
    /// </summary>
    [SerializeField]
    private GameObject StartEffectInfoText;
    private MissionTutorialPopup _missionTutorialPopup;
    private bool isCantReset;
    /// <summary>
    /// Direction from the player to the guardian whose loss brought BossKillCount to three or more;
    /// the clear camera turns toward it.
    /// </summary>
    private Vector3 LastEnemyVector;
    /// <summary>
    /// Counts calls where a guardian's ExplodeGurdianEnemy returned true; the clear sequence waits
    /// until it equals 3.
    /// </summary>
    private int DeadEffectCount;
    /// <summary>
    /// Decremented on every combat update; MISSION_07 opens on the call where it hits zero, and
    /// afterwards it keeps going negative so the popup does not reopen.
    /// </summary>
    private int TutorialCnt = 90;
    private DamageEffect PlayerDamageEffect;
    /// <summary>
    /// Created on first use by DrawDamageCount under UIRootObject and shared by every damage
    /// number.
    /// </summary>
    private GameObject damageCountRoot;
    /// <summary>
    /// Suffix for field enemy names and incremented per created enemy, so names stay distinct.
    /// </summary>
    private int popcount;

    private void LoadSound()
    {
        // Every listed sound goes through the SoundController singleton; nothing is filtered or
        // de-duplicated.
        foreach (SoundController.SOUND sound in LoadSoundResources)
        {
            SoundController.getInstance().LoadResource(sound);
        }
    }

    private void unLoadSound()
    {
        // Called when GameEndFade finishes and from the UI controller's exit callback.
        foreach (SoundController.SOUND sound in LoadSoundResources)
        {
            SoundController.getInstance().unLoadResource(sound);
        }
    }

    private void LoadEffect()
    {
        // Called once from Start, before InitializeScene creates any effect users.
        foreach (EffectObject.EFFECT_TYPE effect in LoadEffectResource)
        {
            EffectObject.LoadResource(effect);
        }
    }

    private void unLoadEffect()
    {
        foreach (EffectObject.EFFECT_TYPE effect in LoadEffectResource)
        {
            EffectObject.unLoadResource(effect);
        }
    }

    protected override void OnApplicationPause(bool pauseStatus)
    {
        // Suspending the app during combat opens the pause window; resuming does not close it
        // here, and after a finish nothing is opened.
        base.OnApplicationPause(pauseStatus);
        if (BossFinishFlag) return;
        if (pauseStatus)
        {
            UIControl.OpenPauseWindow();
        }
    }

    private void settingIgnoreLayerCollision()
    {
        foreach (LayerMaskSupport.LAYERMASK[] pair in IgnoreLayerCollisionPairs)
        {
            // pair[0] and pair[1] are the two layers whose contacts are switched off.
            LayerMaskSupport.ignoreLayerCollision(pair[0], pair[1]);
        }
    }

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        Field = new BossMap();
        // Enemy IDs already queued; the pop table can name one enemy many times, but its resources
        // are added once.
        List<int> EnemysId = new List<int>();

        foreach (BossEnemyPopMasterData data in MissionConditionDatas.Instance.BossEnemyPopDatas)
        {
            if (EnemysId.Contains(data.PopEnemyID))
            {
                continue;
            }
            // EnemyMasterDatas is indexed by PopEnemyID, so every pop entry must refer to an
            // existing enemy record.
            EnemyMasterData enemydata = MissionConditionDatas.Instance.EnemyMasterDatas[data.PopEnemyID];
            ResourceLoader.Instance.AdditionLoadResourceFromEnemyData(enemydata, true);
            EnemysId.Add(data.PopEnemyID);
        }

        // ボスID読み込み
        List<int> bossId = new List<int>();
        // Same de-duplication as above, keyed on the boss record's ID.
        foreach (BossMasterData bossData in MissionConditionDatas.Instance.BossMasterDatas)
        {
            if (bossId.Contains(bossData.ID))
            {
                continue;
            }
            ResourceLoader.Instance.AdditionLoadResourceFromBossMasterData(bossData);
            bossId.Add(bossData.ID);
        }


    }

    void OpenTutorialPop(MissionTutorialPopup.MISSION_TUTORIAL_TYPE type)
    {
        // The popup's return value is stored on the UI controller as isDedableRetry; UIControl and
        // UIRootObject must exist, so this is only called after InitializeScene.
        UIControl.isDedableRetry = _missionTutorialPopup.OpenTutorialPop(type, UIRootObject);
    }

    private void Start()
    {
        // The UI root is switched on only long enough for GameObject.Find to locate its camera,
        // which Find cannot return while inactive; the camera and root are then switched off and
        // the camera is turned back on when the scene ends.
        TelmerioUtil.Instance._UIRoot.SetActive(true);
        UIRootCamera = GameObject.Find("UI Root/Camera");
        if (UIRootCamera != null)
        {
            UIRootCamera.SetActive(false);
        }
        TelmerioUtil.Instance._UIRoot.SetActive(false);
        // Must exist before InitializeScene, because CreatePlayerCharacter registers this popup's
        // TouchEventEnd as a touch-up handler.
        _missionTutorialPopup = new MissionTutorialPopup(UIRootCamera);
        settingIgnoreLayerCollision();
        LoadEffect();
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Boss, 1f, false);

        // Builds the whole battle from the mission's clear conditions; the list must be non-null,
        // as InitializeScene filters it immediately.
        InitializeScene(MissionConditionDatas.Instance.MissionClearConditions);

    }

    public override void UpdateMain()
    {
        // Keypad and touch state are refreshed before anything reads them, including the skip tap
        // in the intro.
        cmnSystem.SetKeypadUpdateStates();
        cmnSystem.SetInputStatus();

        // Messages from the smartphone side; only a pause-open request sends a reply, reporting
        // whether the window opened.
        if (recvMessage != string.Empty)
        {
            if (recvMessage == "GamePauseOpen")
            {
                SendApplicationMessageToSmartphoneQueue((UIControl.OpenPauseWindow()) ? "GamePauseOpenSuccess" : "GamePauseOpenFailed");
            }
            else if (recvMessage == "GamePauseClose")
            {
                UIControl.ClosePauseWindow();
            }
            else if (recvMessage == "GamePauseRetire")
            {
                UIControl.RetireMission();
            }
        }

        if (!Initialized) return;

        // The map updates on every initialized call, during intro and end sequences as well as
        // combat.
        Field.Update(MyPlayer);

        //ボス開始前カメラ演出
        if (!isBossStartEffectEnd)
        {
            // Intro fade: alpha falls by 1 / StartCameraFadeOutFrame per call, so with 60 frames
            // the plate clears in about 60 calls; nothing below runs until the start camera
            // finishes.
            FadePlate.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, (1f / HuntingBattlePlayerCharacter.StartCameraFadeOutFrame)); ;
            Color color = FadePlate.GetComponent<SpriteRenderer>().color;

            if (color.a <= 0)
            {
                // A tap or touch after the fade sets the start camera's frame to zero, which is
                // how the intro is skipped.
                CmnSystem.INPUTSTATUS inputStatus = cmnSystem.GetInputStatus();
                if (inputStatus == CmnSystem.INPUTSTATUS.TAP || inputStatus == CmnSystem.INPUTSTATUS.TOUCH)
                {
                    MyPlayer.StartCameraAnimationFrame = 0;
                }

                // StartCameraUpdate returns true when the intro camera is done; the plate is
                // forced fully clear, UI slides in, and StartEffectEnd arms the battle-start
                // countdown.
                if (MyPlayer.StartCameraUpdate(GuardianEnemys))
                {
                    FadePlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
                    UIControl.UIPartsSlideInSetting();
                    StartEffectEnd();
                }
            }
            return;
        }

        if (StartEffectInfoText.activeSelf)
            StartEffectInfoText.SetActive(false);
        // Letterbox bars slide apart by 30 / N per call, where N is the battle-start plate time
        // times 30; a 2-second plate gives N = 60 and steps of 0.5. Combat waits until the
        // countdown runs out.
        if (--StartMessagePlateInterval > 0)
        {
            Vector3 posTop = StartEffectMovieFrameTop.transform.localPosition;
            Vector3 posBot = StartEffectMovieFrameBot.transform.localPosition;
            posTop.y += 30f / Mathf.FloorToInt(MessagePlate.PlateAnimationTimes[(int)(MessagePlate.MESSAGE.BATTLESTART)] * 30);
            posBot.y -= 30f / Mathf.FloorToInt(MessagePlate.PlateAnimationTimes[(int)(MessagePlate.MESSAGE.BATTLESTART)] * 30);
            StartEffectMovieFrameTop.transform.localPosition = posTop;
            StartEffectMovieFrameBot.transform.localPosition = posBot;
            return;
        }
        else
        {
            // Unity's object truth test turns false once the destroyed bar is gone, so the destroy
            // calls happen on the first call after the countdown only.
            if (StartEffectMovieFrameTop)
            {
                Object.Destroy(StartEffectMovieFrameBot);
                Object.Destroy(StartEffectMovieFrameTop);
            }
        }

        // While paused, only PauseTime grows; the intro, letterbox and map update above still run.
        if (PauseControllBehaviour.Pause)
        {
            PauseTime += Time.deltaTime;
            return;
        }

        // Checked at the start of combat so a condition met since the last call, such as the timer
        // passing, switches to the end sequence now; the check at the end catches this call's
        // combat results.
        CheckHuntingClear();

        // Guardian explosions are polled on every call, including during the end sequence, which
        // is what lets DeadEffectCount reach 3.
        foreach (GuardianEnemy geuardian in GuardianEnemys)
        {
            if (geuardian.ExplodeGurdianEnemy())
                DeadEffectCount++;
        }

        //撃破
        if (BossFinishFlag)
        {
            //クリア演出
            if (!MissionFailedFlag)
            {
                // Clear path: the player camera looks along LastEnemyVector and everything waits
                // until three guardian explosions have been counted.
                MyPlayer.ClearLockAt(LastEnemyVector);
                if (DeadEffectCount != 3)
                    return;


                if (BossClear)
                {
                    // ClearCount holds the jingle back 15 calls after the third explosion.
                    if (--ClearCount > 0) return;

                    //ジングル再生
                    if (PlaySE_Clear)
                    {
                        PlaySE_Clear = false;
                        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE20_JINGLE_GameClear, 1f, false);
                        MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.COMPLETE_ZOOMOUT);
                        MessagePlateObject.gameObject.transform.parent = UIRootObject.transform;
                        MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
                        AnimationClip clip = Resources.Load("Animation/" + MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_UP_ZOOMOUT)) as AnimationClip;


                        FadePlate.SetActive(true);
                    }

                    // While the finish camera is still moving, the finish animation plays and the
                    // call ends; only afterwards does BossFinishInterval_PlayerEffect count down
                    // to the fade.
                    if (MyPlayer.BossFinishCameraMove())
                    {
                        MyPlayer.PlayAnimationBossFinish();
                        return;
                    }


                    if (--BossFinishInterval_PlayerEffect > 0)
                    {
                        return;
                    }
                }
            }
            else
            {
                // Failure path: after a player death the player's death camera must complete
                // first; the flag is then cleared so the camera move is not repeated while the
                // message countdown runs.
                if (GameOverisPlayerDead && !MyPlayer.SelfDeadCameraMove())
                {
                    return;
                }
                MyPlayer.GetGameObject().SetActive(false);
                GameOverisPlayerDead = false;

                // The test is >= 0, so an interval of 60 waits 61 calls before the fade starts.
                if (--MessagePlateAnimationInterval >= 0)
                {
                    return;
                }
            }
            // Called again on every following call; each call raises the fade alpha until
            // GameEndFade loads the next scene.
            GameEndFade();
            return;
        }

        if (--TutorialCnt == 0)
        {
            OpenTutorialPop(MissionTutorialPopup.MISSION_TUTORIAL_TYPE.MISSION_07);
        }

        UIControl.Update();
        // Gauge scale is SpecialGaugeNum over SPGaugeMax, so 30 of 100 gives 0.3.
        PlayerStatusUI.setSPGaugeScale((float)MyPlayer.SpecialGaugeNum * 1.0f / ((float)MyPlayer.SPGaugeMax * 1.0f));
        PlayerStatusUI.setUseSPGaugeScale((float)MyPlayer.UseSpecialGauge * 1.0f / ((float)MyPlayer.SPGaugeMax * 1.0f), false);
        UIControl.UpdateUI_Score(BossScore);
        // The timer shows a limit whenever BossTimeLimit is non-zero; after failure it displays
        // the frozen BossFinishTime instead of the running clock.
        UIControl.UpdateUI_Time(0 != BossTimeLimit, BossTimeLimit,
                                                        !MissionFailedFlag ? Time.time - PauseTime - BossStartTime : BossFinishTime);

        // Remaining time; a 47.5 limit, battle start at 10, now 40 and 2 seconds paused gives 47.5
        // − 28 = 19.5.
        float remainTime = BossTimeLimit - (Time.time - PauseTime - BossStartTime);

        // Time-up and countdown effects only apply with a positive limit and before failure; when
        // MissionPlayTime is 60 or more the limit is zero or negative, so the countdown objects
        // are destroyed instead.
        if (BossTimeLimit > 0 && !MissionFailedFlag)
        {
            // Time up: both finish flags are set, the clock is frozen, everyone is given 9999
            // invulnerable frames and animations stop; the message plate's clip length then sets
            // the failure countdown.
            if (remainTime <= 0)
            {
                //時間切れ
                PlayerStatusUI.changeUseBarActive(false, false, false, false);
                UIControl.UIPartsSlideOutSetting();
                MissionFailedFlag = true;
                BossFinishFlag = true;
                UIControl.EnableInput = false;
                BossFinishTime = Time.time - PauseTime - BossStartTime;
                MyPlayer.ResetCameraAnimation();
                MyPlayer.SetNonDamageFrame(9999, true);

                foreach (EnemyCharactor enemy in EnemyList)
                {
                    enemy.SetNonDamageFrame(9999, true);
                }

                MyPlayer.StopSpecialSEs();
                MyPlayer.CharacterAnimator.SetFloat("Speed", 0);
                foreach (Charactor enemy in GuardianEnemys)
                {
                    enemy.CharacterAnimator.SetFloat("Speed", 0);
                }

                MyPlayer.ResetModelMaterial();
                MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.TIMEUP);
                MessagePlateObject.gameObject.transform.parent = UIRootObject.transform;
                MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
                AnimationClip clip = Resources.Load("Animation/" + MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_DOWN)) as AnimationClip;

                MessagePlateAnimationInterval = (Mathf.CeilToInt(clip.length) * 30);
                SendApplicationMessageToSmartphoneQueue("GamePauseDisable");
            }
            else if (remainTime < 1 && !RemainTimeEffects[0].isStart)
            {
                //タイマー数字演出
                RemainTimeEffects[0].AnimationStart();
            }
            else if (remainTime < 2 && !RemainTimeEffects[1].isStart)
            {
                //タイマー数字演出
                RemainTimeEffects[1].AnimationStart();
            }
            else if (remainTime < 3 && !RemainTimeEffects[2].isStart)
            {
                //タイマー数字演出
                RemainTimeEffects[2].AnimationStart();
            }
            else if (remainTime < 10 && !RemainTimeEffects[3].isStart)
            {
                //タイマー数字演出
                RemainTimeEffects[3].AnimationStart();
            }

        }
        else
        {
            // Countdown digit and hurry objects are looked up by name and removed when no limit
            // applies or after failure.
            Object.Destroy(GameObject.Find("bft_count1"));
            Object.Destroy(GameObject.Find("bft_count2"));
            Object.Destroy(GameObject.Find("bft_count3"));
            Object.Destroy(GameObject.Find("bft_hurry"));
        }

        UIRader.UpdateMain(MyPlayer);

        // A dead guardian with no life left becomes LOST so it is counted exactly once; the kill
        // that brings the count to three or more records the camera direction for the clear
        // sequence.
        foreach (GuardianEnemy enemy in EnemyList)
        {
            Status enemyStatus = enemy.GetStatus();

            if (enemyStatus.LiveStatus == Status.LIVE_STATUS.DEAD && enemyStatus.LifePoint <= 0)
            {
                enemyStatus.LiveStatus = Status.LIVE_STATUS.LOST;
                enemy.SetStatus(enemyStatus);
                BossKillCount++;
                if (BossKillCount >= 3)
                {
                    LastEnemyVector = enemy.CharacterTransform.position - MyPlayer.CharacterTransform.position;
                }
            }
        }


        // True only on the one call where the battle-start countdown reaches zero: the battle
        // clock restarts and invulnerability is cleared for the player and all three guardians.
        if (StartMessagePlateInterval == 0)
        {
            BossStartTime = Time.time;
            MyPlayer.ResetNonDamageFrame();
            foreach (GuardianEnemy guardian in GuardianEnemys)
            {
                guardian.ResetNonDamageFrame();
            }
        }

        //Guaridan敵が先立って処理されないと何体か倒した時にスコアメーター加算がおかしくなるため

        foreach (GuardianEnemy guardian in GuardianEnemys)
        {
            // Damage taken since the last call spawns a floating number at the guardian's model
            // centre, using font 1.
            int damagenum = guardian.GetDamageCount();
            if (damagenum != 0)
            {
                StartCoroutine(DrawDamageCount(damagenum, guardian.ModelCenterObjectTransform.position, MyPlayer.PlayerCamera, UICamera, 1));
            }

            if (guardian.Active)
                guardian.CharacterUpdate();


            // Progress shown for the guardian is 1 − life / max life; 1500 of 2000 gives 0.25.
            if (guardian != null)
                UIControl.UpdateUI_KillEnemyNum(guardian.CharaId, 0, true, (float)(1.0f - ((float)guardian.GetStatus().LifePoint * 1.0f / ((float)guardian.GetDefaultStatus().LifePoint * 1.0f))));

            // Guardians outside the player's vision skip their weapon check this call.
            Vector3 position = guardian.CharacterTransform.position;
            bool isInVision = MyPlayer.PlayerVision(position);
            if (!isInVision)
            {
                continue;
            }
            guardian.UseWeaponCheck(MyPlayer);

        }

        // Field enemies that died explode once under EnemyDeadEffectRoot and become LOST; only
        // active ones update.
        foreach (EnemyCharactor AField in FieldObjects)
        {
            Status status = AField.GetStatus();
            if (status.LiveStatus == Status.LIVE_STATUS.DEAD)
            {
                AField.ExploadNormalEnemy(EnemyDeadEffectRoot);
                status.LiveStatus = Status.LIVE_STATUS.LOST;
                AField.SetStatus(status);
            }
            if (AField.Active)
                AField.CharacterUpdate();
        }

        if (MyPlayer != null)
        {
            int damagenum = MyPlayer.GetDamageCount();
            if (damagenum != 0)
            {
                // Player damage numbers use a fixed UI-space position without camera conversion
                // and the larger font 2.
                StartCoroutine(DrawDamageCount(damagenum, new Vector3(-20, -17, 10), MyPlayer.PlayerCamera, UICamera, 2, false));
            }

            MyPlayer.CharacterUpdate();
            // The player attacks only while alive; each guardian with life not below zero is
            // offered to UseRangeWeapon.
            if (MyPlayer.GetStatus().LifePoint > 0)
            {
                foreach (Charactor guard in GuardianEnemys.ConvertAll<Charactor>(e => e))
                {
                    if (guard.GetStatus().LifePoint < 0) continue;
                    MyPlayer.UseRangeWeapon(guard);
                }

                // During a special weapon, each dummy target is moved by adding the player's
                // position, then guardians, dummies and the guardians again are collected and
                // passed with BossTarget to UseSpecialWeapon.
                if (MyPlayer.UseSpecialWeaponIndex != -1)
                {
                    List<Charactor> charaDummy = new List<Charactor>();
                    charaDummy.AddRange(GuardianEnemys.ConvertAll<Charactor>(e => e));
                    SpecialAttackTargetDummy.ForEach(e => e.CharacterTransform.position += MyPlayer.CharacterTransform.position);
                    charaDummy.AddRange(SpecialAttackTargetDummy.ConvertAll<Charactor>(e => e));
                    foreach (Charactor dummychara in GuardianEnemys)
                        charaDummy.Add(dummychara);
                    MyPlayer.UseSpecialWeapon(BossTarget, charaDummy);
                }
            }
        }
        if (UICamera != null)
            if (PlayerStatusUI != null)
            {
                Vector3 uiposition = new Vector3(0, 0, 0);
                // The player's viewport position from the UI camera, shifted by
                // PlayerStatusUIPositionAdjustment, places the status UI next to the player.
                uiposition = UICamera.WorldToViewportPoint(MyPlayer.CharacterTransform.position);
                uiposition.z = 10f;//10これじゃないと的へんな場所に出る
                uiposition += PlayerStatusUIPositionAdjustment;
                PlayerStatusUI.gameObject.transform.localPosition = uiposition;
            }
        // When the status UI was hidden before this call, its SP gauges are refreshed and the use
        // gauge cleared as it reappears.
        bool oldActive = PlayerStatusUI.gameObject.activeSelf;
        PlayerStatusUI.gameObject.SetActive(true);
        if (!oldActive && PlayerStatusUI.gameObject.activeSelf)
        {
            PlayerStatusUI.setSPGaugeScale((float)MyPlayer.SpecialGaugeNum * 1.0f / ((float)MyPlayer.SPGaugeMax * 1.0f));
            PlayerStatusUI.setUseSPGaugeScale(0);
        }
        foreach (UIBossLife BossUI in BossStatusUI)
        {
            BossUI.gameObject.SetActive(true);
        }

        // Second check so combat results from this call set the finish flags before the next call.
        CheckHuntingClear();
    }

    /// <summary>
    /// Coroutine that shows one floating damage number for 20 frames, following the target and
    /// fading, then destroys it.
    /// </summary>
    IEnumerator DrawDamageCount(int num, Vector3 objpos, Camera target, Camera gui, int fonttype, bool isConvertCameraPos = true)
    {
        if (damageCountRoot == null)
        {
            damageCountRoot = new GameObject("DamageCountRoot");
            damageCountRoot.transform.parent = UIRootObject.transform;
            damageCountRoot.transform.localPosition = Vector3.zero;
        }

        // World position goes to the target camera's viewport, then into the UI camera's world
        // space, with a random offset in [-2, 2] and a fixed x shift of 5000 and depth divided by
        // 32.
        Vector3 guipos = gui.ViewportToWorldPoint(target.WorldToViewportPoint(objpos));
        float ofsx = UnityEngine.Random.Range(-2f, 2f);
        guipos.x -= 5000 + ofsx;
        guipos.y += 1 + ofsx;
        guipos.z /= 32;
        // With conversion off, objpos is used directly as the local position under the damage
        // root.
        if (!isConvertCameraPos)
        {
            guipos = objpos;
        }

        // Font 2 is drawn at scale 12, font 1 at 8.
        float scale = (fonttype == 2) ? 12 : 8;

        GameObject damageCount = new GameObject("DamageCount" + num);
        damageCount.transform.parent = damageCountRoot.transform;
        damageCount.transform.localPosition = guipos;
        damageCount.transform.localScale = new Vector3(scale, scale);
        SpritePlateController dmgsprite = damageCount.AddComponent<SpritePlateController>();
        dmgsprite.Initialize(SPRITEPLATE_ANCHOR.CENTER, "Textures/Number/mission_number_0" + fonttype, 0.3f);

        dmgsprite.SpriteSetFromString(num.ToString());

        // The position is recomputed each step so the number follows a moving target; it rises 0.1
        // per step and alpha falls from 240 to 12 over 20 steps.
        for (int i = 0; i < 20; i++)
        {
            guipos = gui.ViewportToWorldPoint(target.WorldToViewportPoint(objpos));
            guipos.x -= 5000 + ofsx;
            guipos.y += 1 + ofsx;
            guipos.z /= 32;
            if (!isConvertCameraPos)
            {
                guipos = objpos;
            }
            damageCount.transform.localPosition = guipos + new Vector3(0, 0.1f * i, 0);
            dmgsprite.SpriteChangeColor(new Color32(255, 255, 255, (byte)((20 - i) * 12)));
            yield return null;
        }
        Destroy(damageCount);
    }

    public GuardianEnemy CreateGuadianEnemy(int _index, BossMasterData _vo, float _settingAngle, BossMap _field, System.Action<Charactor> _deadEventDelegate)
    {
        Vector3 startpos = MyPlayer.GetCreatePoint();
        // Setting distance is −(outCircleRadius − 4 × inCircleRadius + start z); with 110, 10 and
        // 30 that is −(110 − 40 + 30) = −100.
        GuardianEnemy enemy = new GuardianEnemy(_index, "GuardianEnemy_" + _index, _vo.ModelName, "Guardian"/*upper*/, new Vector3(0, 0, -(Field.outCircleRadius - Field.inCircleRadius * 4 + startpos.z))/*settingpos*/, _vo.Score, _vo.Type);
        enemy.SetPlayerStartPos(startpos);
        enemy.TelmerioID = _vo.ID;
        // The closure captures this guardian, so its damage always reaches GuardianDamageDelegate
        // with the right guardian.
        enemy.SetEnemyDamageDelegate((_attackChara, _damage) => GuardianDamageDelegate(enemy, _damage));
        enemy.SetEnemyType(_vo.Type);

        // Orbiting the player's start point by the setting angle places the guardian on the
        // circle, and the 180-degree turn faces it back toward the centre.
        enemy.CharacterTransform.RotateAround(startpos, Vector3.up, _settingAngle);
        enemy.CharacterTransform.Rotate(new Vector3(0, 180, 0));
        enemy.setDefaultSidemoveRotate(_settingAngle);
        enemy.SetBossMoveSpeed(_vo.Boss_speed);

        enemy.SetDefaultStatus(new Status(Mathf.FloorToInt(_vo.Life), _vo.SkillID, _vo.Attack, _vo.Defense, _vo.Speed));

        enemy.setFieldData(_field);
        enemy.setDeadDelegate(_deadEventDelegate);
        enemy.SetCollisionDamageRate(_vo.Rate_Normal, _vo.Rate_Soft, _vo.Rate_Hard);
        enemy.SetPlayerStartPos(MyPlayer.GetCreatePoint());
        foreach (WeaponVo wVo in _vo.Weapons)
        {
            // Direct attacks get range plus ceil(inCircleRadius − start z); with radius 44 and
            // start z 30 that adds 14.
            if (wVo.Type == WEAPONCATEGORY.DIRECTATTACK_PLAYERWEAPON)
            {
                WeaponVo addNewVo = new WeaponVo((int)wVo.Type, wVo.Name, wVo.Range + Mathf.CeilToInt(_field.inCircleRadius - startpos.z), wVo.Power, wVo.Interval, wVo.AngelLimit, wVo.AttackAngle, wVo.BulletSpeed, wVo.AnimationTrigger, wVo.MaxBullet, wVo.ForcedRemovalPower, wVo.HitFrame, wVo.VerticalAngleLimit, wVo.ShootingVector, wVo.MountPositionIndex, wVo.WeaponResource, (int)wVo.BulletType, wVo.BulletResource);
                enemy.AddWeapon(Weapon.CreateWeapon(enemy, addNewVo));
            }
            else if (wVo.Type.ToString().IndexOf("SHOOTING") != -1)
            {
                WeaponVo addNewVo = new WeaponVo((int)wVo.Type, wVo.Name, wVo.Range + Mathf.CeilToInt(_field.inCircleRadius), Mathf.FloorToInt(wVo.Power), Mathf.CeilToInt(wVo.Interval), wVo.AngelLimit, wVo.AttackAngle, wVo.BulletSpeed, wVo.AnimationTrigger, wVo.MaxBullet, wVo.ForcedRemovalPower, wVo.HitFrame, wVo.VerticalAngleLimit, wVo.ShootingVector, wVo.MountPositionIndex, wVo.WeaponResource, (int)wVo.BulletType, wVo.BulletResource);
                enemy.AddWeapon(Weapon.CreateWeapon(enemy, addNewVo));
            }
            else
            {
                enemy.AddWeapon(Weapon.CreateWeapon(enemy, wVo));
            }
        }

        return enemy;
    }
    private void InitializeScene(List<MissionClearConditionMasterData> clearConditions = null)
    {

        // クリア条件をボスのみに絞る
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "Need ClearCondition Boss >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        // Only boss-defeat conditions take part in CheckHuntingClear.
        NeedClearCondition = clearConditions.Where(d => d.BossDefeat == 1).ToList();
        foreach (MissionClearConditionMasterData data in NeedClearCondition)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, data.ToString());
        }
        BossTimeLimit = 60;// Def;
        // Max over Life is taken from all conditions, so the list needs at least one element.
        BossLifeLimit = clearConditions.Select(d => d.Life).Max();

        // クリア条件にある敵キャラでのみに絞る
        BossCharacterconditions = NeedClearCondition.Where(d => d.EnemyID > 0).ToList();
        // Ascending by Number.
        BossCharacterconditions.Sort(delegate(MissionClearConditionMasterData a, MissionClearConditionMasterData b) { return a.Number - b.Number; });
        foreach (MissionClearConditionMasterData data in BossCharacterconditions)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "BossCharacterConditions BossEnemyID:" + data.EnemyID + " BossEnemyDefeat:" + data.Defeat);
        }

        BossStartTime = Time.time;
        MissionPlayTime = UserDatas.Instance.missionUserData.playTime;
        // The fade plate is found by name and starts opaque black; CreatePlayerCharacter also
        // writes its colour, so this must come first.
        FadePlate = GameObject.Find("FadeTest").gameObject;
        FadePlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
        FadeAlphaCount = 0.0f;

        Field.CreateMap(TelmerioUtil.Instance._huntingDataVo._missionDetailVo.target_info.target_island_bg_type,
            new Vector3(MissionConditionDatas.Instance.PlayingMissionVo.in_circle_size * MapSize, 1, MissionConditionDatas.Instance.PlayingMissionVo.in_circle_size * MapSize),
            new Vector3(MissionConditionDatas.Instance.PlayingMissionVo.out_circle_size * MapSize, 1, MissionConditionDatas.Instance.PlayingMissionVo.out_circle_size * MapSize));
        _mapEffecter = MapEffecter.GetEffecter();

        // Used by CheckHuntingClear as the kill count that clears the battle.
        AllBossCount = MissionConditionDatas.Instance.BossMasterDatas.Count;

        MyPlayer = CreatePlayerCharacter(Field, UserDatas.Instance.missionUserData, UserDatas.Instance.playerVo, MapEffecter.GetEffecter());
        DropController = new DropItemController(GameObject.Find("Chara").gameObject.transform, MyPlayer, null);

        float[] BossSettingAngles = { 180.0f, 300.0f, 60.0f };

        GuardianEnemys = new List<GuardianEnemy>();
        // Exactly three guardians are built from the first three boss records, so BossMasterDatas
        // needs at least three; the angles 180, 300 and 60 space them 120 degrees apart.
        for (int i = 0; i < 3; i++)
        {
            GuardianEnemys.Add(CreateGuadianEnemy(i, MissionConditionDatas.Instance.BossMasterDatas[i], BossSettingAngles[i], Field, GuardianEnemyDeadEvent));

        }
        int angleInterval = 360 / AnglesNum;
        Angles = new List<int>();
        for (int i = 0; i < 360; i += angleInterval)
        {
            Angles.Add(i);
        }

        EnemyPopPositionList = new List<List<Vector3>>();

        // ポップ座標用の二次元配列
        for (int i = 0; i < 360; i += EnemyPopPositionCreateAngle)
        {
            EnemyPopPositionList.Add(new List<Vector3>());
            for (int j = 0; j < EnemyPopPositionCreateCutLineNum; j++)
            {
                EnemyPopPositionList[i / EnemyPopPositionCreateAngle].Add(Quaternion.Euler(0, i, 0) * new Vector3(0, 0, Field.outCircleRadius / EnemyPopPositionCreateCutLineNum * j));
            }
        }

        FieldObjects = new List<EnemyCharactor>();

        foreach (BossEnemyPopMasterData data in MissionConditionDatas.Instance.BossEnemyPopDatas)
        {
            // Only pop entries with zero interval are created here; the rest are skipped.
            if (data.PopInterval == 0)
            {
                CreateFieldObject(data);
            }
            else
            {
                continue;
            }
        }

        GameObject dummys = new GameObject();
        dummys.name = "DummyEnemys";
        SpecialAttackTargetDummy = new List<EnemyCharactor>();
        // 10 to 14 dummies, as the integer Range excludes its upper bound.
        int DummyCount = UnityEngine.Random.Range(10, 15);
        Vector3 createPos = Vector3.zero;
        for (int i = 0; i < DummyCount; i++)
        {
            // Each coordinate is a value in [75, 85] times a factor from k = 1, 2, 3 giving −1,
            // −1/3 or 1/3; the first result becomes x and the third becomes z.
            float yb = UnityEngine.Random.Range(75f, 85f) * ((UnityEngine.Random.Range(1, 4) * 2 - 5) / 3f);
            float ya = 0;
            float xb = UnityEngine.Random.Range(75f, 85f) * ((UnityEngine.Random.Range(1, 4) * 2 - 5) / 3f);
            createPos = new Vector3(yb, ya, xb);
            SpecialAttackTargetDummy.Add(new EnemyCharacterDummy(dummys, createPos));
        }

        // boss_id1 is shifted to a zero-based index and clamped at zero.
        BattleBossID = MissionConditionDatas.Instance.PlayingMissionVo.boss_id1 - 1;
        if (BattleBossID < 0)
        {
            BattleBossID = 0;
        }

        // Guardians list the player as their opposing side and the guardians as their own side.
        List<Charactor> enemySidechara = new List<Charactor>();
        enemySidechara.Add(MyPlayer);
        List<Charactor> SupportSidechara = new List<Charactor>();

        foreach (Charactor c in GuardianEnemys)
            SupportSidechara.Add(c);
        EnemyList = new List<GuardianEnemy>();
        foreach (GuardianEnemy enemy in GuardianEnemys)
        {
            EnemyList.Add(enemy);
            enemy.setPlayerSideCharacters(SupportSidechara);
            enemy.setEnemySideCharacters(enemySidechara);
        }

        foreach (GuardianEnemy enemy in GuardianEnemys)
        {
            enemy.setAxisTarget(MyPlayer);
        }

        if (MissionConditionDatas.Instance.MoveBossStage)
        {

            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "MissionConditionSetting >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            // 今回受けているミッションのクリア条件のうちボスを抜いたミッションクリア条件を列挙する
            List<MissionClearConditionMasterData> ClearConditions = clearConditions.Where(d => d.BossDefeat == 0).ToList();

            foreach (MissionClearConditionMasterData data in ClearConditions)
            {
                // キャラ情報クリア条件ならば加算する
                if (data.EnemyID > 0 && data.Defeat > 0)
                {
                    UIControl.UpdateUI_KillEnemyNum(data.EnemyID, UserDatas.Instance.GetDestroyEnemyCount(data.EnemyID), false);
                }
                if (data.ItemID > 0 && data.Defeat > 0)
                {
                    UIControl.UpdateUI_ItemNum(data.ItemID, UserDatas.Instance.GetTreasureCount(data.ItemID));
                }
                if (data.Mileage > 0)
                {
                    UIControl.UpdateUI_Distance(data.Mileage);
                }
            }
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        }

        BossStatusUI = new List<UIBossLife>();

        // The factory fills the UI fields passed by ref; the callback repeats the unload and
        // camera restore that GameEndFade performs.
        UIControl = GamePlayUIController.CreateHuntingBossUI(this,
                                                                clearConditions,
                                                                ref UICamera,
                                                                ref UIRootObject,
                                                                ref PlayerStatusUI,
                                                                ref BossStatusUI,
                                                                ref CutIn,
                                                                ref RemainTimeEffects,
                                                                ref StartEffectMovieFrameTop,
                                                                ref StartEffectMovieFrameBot,
                                                                ref PlayerDamageEffect,
                                                                FadePlate,
                                                                MyPlayer,
                                                                GuardianEnemys,
                                                                ref UIRader,
                                                                () =>
                                                                {
                                                                    unLoadSound();
                                                                    unLoadEffect();
                                                                    EffectObject.ClearPool();
                                                                    if (UIRootCamera != null)
                                                                    {
                                                                        UIRootCamera.SetActive(true);
                                                                    }
                                                                }
                                                            );

        // The UI must have supplied at least three boss bars, filled from each guardian's current
        // life.
        for (int i = 0; i < 3; i++)
        {
            BossStatusUI[i].setDefaultLife(GuardianEnemys[i].GetStatus().LifePoint, false);
        }

        // The radar learns the circle sizes and stays hidden until StartEffectEnd.
        UIRader.SetMapSize(Field.outCircleRadius, Field.inCircleRadius);
        UIRader.ActiveFalse();

        // DefaultMissionTime keeps the full 60 while BossTimeLimit becomes what remains of it.
        DefaultMissionTime = BossTimeLimit;
        BossTimeLimit -= MissionPlayTime;
        UIControl.UpdateUI_Time(0 != BossTimeLimit, BossTimeLimit, BossTimeLimit);
        UIControl.UpdateUI_Score(BossScore, false);
        // From here UpdateMain runs its phases; the start camera is prepared for the intro fade.
        Initialized = true;
        MyPlayer.InitStartCamera();

        EnemyDeadEffectRoot = new GameObject();
        EnemyDeadEffectRoot.name = "EnemyDeadEffectRoot";
        EnemyDeadEffectRoot.transform.position = Vector3.zero;
        // Guardians are activated last, once UI and targets are in place.
        foreach (GuardianEnemy enemy in GuardianEnemys)
        {
            enemy.Active = true;
        }
    }

    HuntingBattlePlayerCharacter CreatePlayerCharacter(BossMap _field, MissionUserData _mUserData, PlayerVo _vo, MapEffecter _effe)
    {
        // Player spawns at PopPlayerPos with the map effecter.
        HuntingBattlePlayerCharacter player = new HuntingBattlePlayerCharacter(_field, _vo.id, _vo.name, _vo.model_name, "Player"/*upper*/, PopPlayerPos/*settingpos*/, _effe);
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ExecuteBoss ] CreatePlayerCharacter TelmerioID:" + _vo.player_id);
        player.TelmerioID = _vo.player_id;
        player.setDamageDelegate(new System.Action<Charactor>(PlayerDamageDelegate));
        player.SetDefaultStatus(new Status(_vo.life, _vo.skill_id, _vo.atk, _vo.def, _vo.speed));
        // Rotate speed from data is divided by the player's frame value.
        player.setRotateSpeed(_vo.rotate_speed / player.GetFrame());
        // Damage carried over in the mission user data is applied at creation.
        player.Damage(_mUserData.playerDamage, false, false, true, false);
        // Base SP is granted only when the stage is not a moved-to boss stage; carried SP is added
        // later in every case.
        if (!MissionConditionDatas.Instance.MoveBossStage)
        {
            player.addSpecialGaugeNum(_vo.base_sp);
        }
        player.UseSpecialGaugeChargeSpeed = _vo.agility;
        player.TelmerioType = (TELMERIO_TYPE)_vo.type;
        // Sky and sea types are lifted by FlyingcharacterPosition.
        if (player.TelmerioType == TELMERIO_TYPE.SKY_POWER || player.TelmerioType == TELMERIO_TYPE.SKY_DEFENCE
            || player.TelmerioType == TELMERIO_TYPE.SKY_SPEED || player.TelmerioType == TELMERIO_TYPE.SEA_POWER
            || player.TelmerioType == TELMERIO_TYPE.SEA_DEFENCE || player.TelmerioType == TELMERIO_TYPE.SEA_SPEED)
        {
            player.setAdditionCharacterPosition(new Vector3(0, Charactor.FlyingcharacterPosition, 0), true);
        }
        player.cmnSystem = this.cmnSystem;
        player.setDeadDelegate(PlayerDeadEvent);
        // Touch input reaches the player and the tutorial popup through these delegates.
        cmnSystem.addTouchDownDelegate(player.TouchEventBegin);
        cmnSystem.addStationaryDelegate(player.StationaryDelegate);
        cmnSystem.addTouchUpDelegate(player.TouchEventEnd);
        cmnSystem.addTouchUpDelegate(_missionTutorialPopup.TouchEventEnd);

        // Both branches build a copy with range plus ceil(inCircleRadius); range 15 with radius 44
        // becomes 59. They differ only in what is logged.
        foreach (WeaponVo wVo in _vo.weaponList)
        {
            if (wVo.Type == WEAPONCATEGORY.DIRECTATTACK_PLAYERWEAPON)
            {
                WeaponVo addNewVo = new WeaponVo((int)wVo.Type, wVo.Name, wVo.Range + Mathf.CeilToInt(_field.inCircleRadius), wVo.Power, wVo.Interval, wVo.AngelLimit, wVo.AttackAngle, wVo.BulletSpeed, wVo.AnimationTrigger, wVo.MaxBullet, wVo.ForcedRemovalPower, wVo.HitFrame, wVo.VerticalAngleLimit, wVo.ShootingVector, wVo.MountPositionIndex, wVo.WeaponResource, (int)wVo.BulletType, wVo.BulletResource);
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[MypPlayer AddWeapon]\n" + addNewVo.ToStringDebug());

                player.AddWeapon(Weapon.CreateWeapon(player, addNewVo));
            }
            else
            {
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[MypPlayer AddWeapon]\n" + wVo.ToStringDebug());
                WeaponVo addNewVo = new WeaponVo((int)wVo.Type, wVo.Name, wVo.Range + Mathf.CeilToInt(_field.inCircleRadius), wVo.Power, wVo.Interval, wVo.AngelLimit, wVo.AttackAngle, wVo.BulletSpeed, wVo.AnimationTrigger, wVo.MaxBullet, wVo.ForcedRemovalPower, wVo.HitFrame, wVo.VerticalAngleLimit, wVo.ShootingVector, wVo.MountPositionIndex, wVo.WeaponResource, (int)wVo.BulletType, wVo.BulletResource);
                player.AddWeapon(Weapon.CreateWeapon(player, addNewVo));
            }
        }
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[MypPlayer AddSPWeapon]\n" + _vo.SpecialWeaponData.ToStringDebug());
        player.setSPWeapon(Weapon.CreateWeapon(player, _vo, 0));
        player.addSpecialGaugeNum(_mUserData.playerSpGaugeNum);
        // Repaints the fade plate opaque, so FadePlate must already be set.
        FadePlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);

        return player;
    }
    void PlayerDamageDelegate(Charactor _chara)
    {
        // Each hit starts the damage effect with 15 and rescales HP as life over max life.
        PlayerDamageEffect.SetEffect(15);
        PlayerStatusUI.setHPGaugeScale((float)MyPlayer.GetStatus().LifePoint * 1.0f / ((float)MyPlayer.GetDefaultStatus().LifePoint * 1.0f));
    }
    void PlayerDeadEvent(Charactor _character)
    {
        // Only the first finish counts; a death after a clear or timeout changes nothing.
        if (BossFinishFlag) return;
        BossFinishFlag = true;
        GameOverisPlayerDead = true;
        MissionFailedFlag = true;
        MyPlayer.ResetCameraAnimation();
        BossFinishTime = Time.time - PauseTime - BossStartTime;
        // Guardians become invulnerable and the death camera is reset before the failure plate
        // appears.
        foreach (EnemyCharactor enemy in EnemyList)
        {
            enemy.SetNonDamageFrame(9999, true);
        }

        MyPlayer.StopSpecialSEs();
        MyPlayer.ResetModelMaterial();
        MyPlayer.CharacterAnimator.SetFloat("Speed", 0);
        MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.MISSIONFAILED);
        MessagePlateObject.gameObject.transform.parent = UIRootObject.transform;
        MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
        AnimationClip clip = Resources.Load("Animation/" + MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_UP)) as AnimationClip;


        // The failure countdown is the clip length rounded up times 30.
        MessagePlateAnimationInterval = (Mathf.CeilToInt(clip.length) * 30);
        SendApplicationMessageToSmartphoneQueue("GamePauseDisable");
    }
    void GuardianEnemyDeadEvent(Charactor _chara)
    {
        // The dead character is matched by reference; anything not in GuardianEnemys is ignored.
        for (int i = 0; i < GuardianEnemys.Count; i++)
        {
            if (GuardianEnemys[i] == _chara)
            {
                EnemyCharactor enemyCharata = _chara as EnemyCharactor;
                int Score = enemyCharata.Score;
                //今回の討伐のセーブデータを更新

                UserDatas.Instance.AddDestroyEnemyId((enemyCharata.AI.isBoss) ? enemyCharata.CharaId * -1 : enemyCharata.CharaId);
                UIControl.UpdateUI_KillEnemyNum(enemyCharata.CharaId, UserDatas.Instance.GetDestroyEnemyCount((enemyCharata.AI.isBoss) ? (enemyCharata.CharaId * -1) : enemyCharata.CharaId), enemyCharata.AI.isBoss, 0);
                UIControl.CreateScoreAnimationPlate(Score);

                BossScore += Score;
                break;
            }
        }
    }
    void CheckHuntingClear()
    {
        // Does nothing once a finish has been decided.
        if (!BossFinishFlag)
        {
            // 何らかの条件達成判定
            foreach (MissionClearConditionMasterData data in NeedClearCondition)
            {
                // A condition, once met, stays met and is not re-evaluated.
                if (data.ConditionClear)
                {
                    continue;
                }

                // Condition 0 needs every non-zero criterion to hold; other values are met by any
                // one of them.
                if (data.Condition == 0)
                {
                    bool conditionClear = true;

                    // 撃破数クリア条件のみをチェック
                    // もしデータベースで0セットされている場合はクリア条件に加味しない
                    if (data.EnemyID != 0
                        && data.Defeat > UserDatas.Instance.GetDestroyEnemyCount(data.EnemyID * -1))
                    {
                        conditionClear = false;
                    }

                    // 指定アイテム入手数クリア条件をチェック
                    if (data.ItemID != 0
                        && data.Defeat > UserDatas.Instance.GetTreasureCount(data.ItemID))
                    {
                        conditionClear = false;
                    }

                    // スコア
                    if (data.Score != 0
                        && BossScore < data.Score)
                    {
                        conditionClear = false;
                    }

                    // プレイヤーのライフ
                    if (data.Life != 0
                        && data.Life > Mathf.FloorToInt(MyPlayer.GetStatus().LifePoint * 1.0f / (MyPlayer.GetDefaultStatus().LifePoint * 1.0f) * 100.0f))
                    {
                        conditionClear = false;
                    }

                    // タイマー
                    if (data.OverTime != 0 &&
                        BossTimeLimit - (Time.time - PauseTime - BossStartTime) <= 0)
                    {
                        conditionClear = false;
                    }
                    data.ConditionClear = conditionClear;
                    if (conditionClear)
                    {
                        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ConditionClear ] \n" + data.ToString());
                    }
                }
                else
                {
                    bool conditionClear = false;

                    // 撃破数クリア条件のみをチェック
                    // もしデータベースで0セットされている場合はクリア条件に加味しない
                    if (data.EnemyID != 0
                        && data.Defeat <= UserDatas.Instance.GetDestroyEnemyCount(data.EnemyID * -1))
                    {
                        conditionClear = true;
                    }

                    // 指定アイテム入手数クリア条件をチェック
                    if (data.ItemID != 0
                        && data.Defeat <= UserDatas.Instance.GetTreasureCount(data.ItemID))
                    {
                        conditionClear = true;
                    }

                    // スコア
                    if (data.Score != 0
                        && BossScore >= data.Score)
                    {
                        conditionClear = true;
                    }

                    // プレイヤーのライフ
                    if (data.Life != 0
                        &&
                        data.Life <= Mathf.FloorToInt(MyPlayer.GetStatus().LifePoint * 1.0f / (MyPlayer.GetDefaultStatus().LifePoint * 1.0f) * 100.0f)
                        )
                    {
                        conditionClear = true;
                    }

                    // タイマー
                    if (data.OverTime != 0 && data.Condition == 1 &&
                        BossTimeLimit - (Time.time - PauseTime - BossStartTime) <= 0)
                    {
                        conditionClear = true;
                    }
                    data.ConditionClear = conditionClear;
                    if (conditionClear)
                    {
                        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ConditionClear ] \n" + data.ToString());
                    }
                }
            }

            List<MissionClearConditionMasterData> conditions = null;

            bool destroyConditionClear = true;
            bool specialConditionClear = false;

            // The UNDER group counts only when non-empty and all of its conditions are met.
            conditions = NeedClearCondition.Where(c => c.Condition == (int)TUTORIAL_CLEAR_CONDITION.CLEAR_CONDITION_UNDER).ToList();
            if (conditions.Count > 0)
            {
                foreach (MissionClearConditionMasterData c in conditions)
                {
                    if (c.ConditionClear)
                    {
                    }
                    else
                    {
                        destroyConditionClear = false;
                        break;
                    }
                }
            }
            else
            {
                destroyConditionClear = false;
            }

            // The OR group counts when any one of its conditions is met.
            conditions = NeedClearCondition.Where(c => c.Condition == (int)TUTORIAL_CLEAR_CONDITION.CLEAR_CONDITION_OR).ToList();

            if (conditions.Count > 0)
            {
                foreach (MissionClearConditionMasterData c in conditions)
                {
                    if (c.ConditionClear)
                    {
                        specialConditionClear = true;
                        break;
                    }
                }
            }
            else
            {
                specialConditionClear = false;
            }

            // Losing every boss clears the battle regardless of the groups.
            if (BossKillCount >= AllBossCount)
            {
                specialConditionClear = true;
            }

            bool HitCondition = (destroyConditionClear || specialConditionClear);

            // ゲームオーバークリア条件
            if (!HitCondition
                && BossLifeLimit > 0
                && BossLifeLimit > Mathf.CeilToInt(MyPlayer.GetStatus().LifePoint * 1.0f / (MyPlayer.GetDefaultStatus().LifePoint * 1.0f) * 100.0f)
            )
            {
                BossFinishFlag = true;
                MissionFailedFlag = true;
                BossFinishTime = Time.time - PauseTime - BossStartTime;
                MyPlayer.ResetCameraAnimation();
                MyPlayer.SetNonDamageFrame(9999, true);

                foreach (GuardianEnemy enemy in EnemyList)
                {
                    enemy.SetNonDamageFrame(9999, true);
                }
                MyPlayer.StopSpecialSEs();
                MyPlayer.CharacterAnimator.SetFloat("Speed", 0);
                foreach (GuardianEnemy enemy in GuardianEnemys)
                {
                    enemy.CharacterAnimator.SetFloat("Speed", 0);
                }
                MyPlayer.ResetModelMaterial();
                MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.MISSIONFAILED);
                MessagePlateObject.gameObject.transform.parent = UIRootObject.transform;
                MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
                AnimationClip clip = Resources.Load("Animation/" + MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_UP)) as AnimationClip;

                // This failure waits a fixed 30 calls.
                MessagePlateAnimationInterval = (30);
                SendApplicationMessageToSmartphoneQueue("GamePauseDisable");

            }
            else if (HitCondition)
            {
                // Clear: input is disabled, the clock frozen and the player made invulnerable; the
                // clear sequence in UpdateMain takes over.
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "MissionClear!");
                // 撃破クリア条件
                // クリアを切り替えるこのタイミングでエネルギーバーの演出を無くす
                PlayerStatusUI.changeUseBarActive(false, false, false, false);
                UIControl.UIPartsSlideOutSetting();
                BossClear = true;
                BossFinishFlag = true;
                UIControl.EnableInput = false;
                MyPlayer.ResetCameraAnimation();
                BossFinishTime = Time.time - PauseTime - BossStartTime;
                MyPlayer.SetNonDamageFrame(9999, true);
                MyPlayer.StopSpecialSEs();
                MyPlayer.CharacterAnimator.SetFloat("Speed", 0);
                foreach (GuardianEnemy enemy in GuardianEnemys)
                {
                    enemy.CharacterAnimator.SetFloat("Speed", 0);
                }
                MyPlayer.ResetModelMaterial();
                SendApplicationMessageToSmartphoneQueue("GamePauseDisable");
            }

        }
    }

    void GuardianDamageDelegate(Charactor _damagedGuardian, int Damage)
    {

        // BossStatusUI is paired with GuardianEnemys by creation order, so both lists share
        // indexes.
        int index = 0;
        foreach (GuardianEnemy enemy in GuardianEnemys)
        {
            BossStatusUI[index].setNowLife(enemy.GetStatus().LifePoint);
            // Every guardian's bar is refreshed; the damage is scored once, against the damaged
            // guardian's own max life, with 1000 points for a full bar. 50 damage against 2000
            // life gives ceil(25) = 25.
            float datio = (float)Damage / enemy.GetDefaultStatus().LifePoint;

            int drawscore = Mathf.CeilToInt(1000.0f * datio);
            if (enemy == _damagedGuardian) BossScore += drawscore;

            index++;
        }
    }

    void CreateFieldObject(BossEnemyPopMasterData _data)
    {
        Vector3 PopPosition = Vector3.zero;
        // PopPoint 0 picks a random spoke and ring.
        if (_data.PopPoint == 0)
            PopPosition = EnemyPopPositionList[UnityEngine.Random.Range(0, EnemyPopPositionList.Count)][UnityEngine.Random.Range(0, EnemyPopPositionCreateCutLineNum)];
        else
            PopPosition = EnemyPopPositionList[((_data.PopPoint - 1) / 10)][(_data.PopPoint - 1) % 10];
        PopPosition = PopPosition + new Vector3(UnityEngine.Random.Range(-EnemyPopRamdom, EnemyPopRamdom), 0f, UnityEngine.Random.Range(-EnemyPopRamdom, EnemyPopRamdom));
        EnemyMasterData data = MissionConditionDatas.Instance.EnemyMasterDatas[_data.PopEnemyID];
        // Created at the origin, then placed by local position with its parent reset to the
        // origin.
        EnemyCharactor enemy = new EnemyCharactor(_data.PopEnemyID, "PopEnemy" + popcount, data.ModelName, "Enemy", Vector3.zero , data.Score);
        enemy.SetStatus(new Status(data.Life, 0, data.Attack, data.Defense, data.Speed));
        enemy.SetEnemyType(data.Type);
        enemy.AI.InitializeAI(MyPlayer, BossTarget, Field);
        enemy.Active = true;
        enemy.CharacterTransform.localPosition = PopPosition;
        enemy.CharacterTransform.parent.localPosition = Vector3.zero;
        enemy.CharacterTransform.parent.localEulerAngles = Vector3.zero;
        FieldObjects.Add(enemy);

        popcount++;
        // A roll in [0, 100] above DropItemRate means no drop, so the rate is a percentage.
        if (UnityEngine.Random.Range(0f, 100f) > data.DropItemRate)
            return;
        DropController.addItemDropCharacter(enemy, data.DropItemID, data.DropItemNum, data.DropItemRate);

    }
    void StartEffectEnd()
    {
        // The UI shows and the battle-start effect goes under the UI root.
        UIControl.Update();
        UIControl.gameObject.SetActive(true);

        StartEffectBattleStartMessage = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/Boss/BattleStartEffect"));
        StartEffectBattleStartMessage.gameObject.transform.parent = UIRootObject.transform;
        StartEffectBattleStartMessage.gameObject.transform.localPosition = Vector3.zero;

        // Same countdown length the letterbox in UpdateMain divides by.
        StartMessagePlateInterval = Mathf.FloorToInt(MessagePlate.PlateAnimationTimes[(int)(MessagePlate.MESSAGE.BATTLESTART)] * 30);

        isBossStartEffectEnd = true;
        UIRader.ActiveTrue();
        // Pause from the smartphone side is allowed from this point until a finish disables it.
        SendApplicationMessageToSmartphoneQueue("GamePauseEnable");
        UIRader.UpdateMain(MyPlayer);
        OpenTutorialPop(MissionTutorialPopup.MISSION_TUTORIAL_TYPE.MISSION_06);

        // The start camera animation is dropped and the battle camera set up.
        MyPlayer.ResetCamera();
        MyPlayer.CameraUpdate(0);

    }

    void GameEndFade()
    {
        // Alpha starts from 0 and rises 0.02 per call, so about 51 calls pass before the results
        // are written.
        FadePlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, FadeAlphaCount);
        FadeAlphaCount += 0.020f;
        if (FadeAlphaCount > 1.0f)
        {
            // The difference simplifies to BossFinishTime, so playing time is earlier time plus
            // battle time.
            SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playingTime = MissionPlayTime + (DefaultMissionTime - (DefaultMissionTime - BossFinishTime));
            // Clear time is 60 minus the frozen battle time; finishing at 35 gives 25.
            SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.clearTime = DefaultMissionTime - BossFinishTime;
            SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playerLifePoint = MyPlayer.GetStatus().LifePoint;
            SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.killEnemyScore = BossScore;
            SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear = BossClear;
            SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Boss, 1f, SoundController.FADE_TYPE.OUT, 10, true);
            SoundController.getInstance().UnsetRootParentObject();
            //ゲーム終了まわり
            unLoadSound();
            unLoadEffect();
            EffectObject.ClearPool();
            if (UIRootCamera != null)
            {
                UIRootCamera.SetActive(true);
            }
            // The load call returns, so the previous-scene name is still recorded after it.
            Application.LoadLevel(NextScene);
            TelmerioUtil.Instance.setPrevSceneName(NowScene);
        }
    }
}
