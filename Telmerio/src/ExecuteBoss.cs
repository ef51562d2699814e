/*
 * Runs the boss battle of a mission, from setup to the hand-off to the result scene. Start sets
 * the layer collision rules, loads effects and calls InitializeScene. InitializeScene builds the
 * map, the player, up to three support partners, the first boss and the pop enemies, then hands
 * them to the UI controller. UpdateMain then works in stages each frame: relayed pause messages,
 * the boss intro (skippable by touch), the start-message countdown that lifts the opening
 * invulnerability, and then clear and fail checks, boss change-over, combat and timed spawning.
 * BossFinishFlag, set by time-up, player death or CheckBossClear, switches every later frame into
 * a finish sequence that fades out, writes the result data to UserDatas and loads the next scene;
 * elapsed battle time is computed everywhere as Time.time minus PauseTime minus BossStartTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

/// <summary>
/// The fields below are scene state shared between UpdateMain, the creation helpers and the
/// delegates handed to characters. The code shown never resets them, because the scene ends by
/// loading another level.
/// </summary>
public class ExecuteBoss : BaseBehaviour
{
	#region DataMember
	/// <summary>
	/// Effect types that LoadEffect loads in Start and unLoadEffect releases on both exit paths
	/// (the UI controller's callback and the final fade-out). Listing an effect here puts it under
	/// both calls.
	/// </summary>
	readonly List<EffectObject.EFFECT_TYPE> LoadEffectResource = new List<EffectObject.EFFECT_TYPE>()
	{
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
		EffectObject.EFFECT_TYPE.N_BOSS_SPECIAL_ACTION_02
	};
	
	/// <summary>
	/// Sound IDs that unLoadSound releases on both exit paths. Because the array is public static,
	/// other code can read the same list without an instance.
	/// </summary>
	public static readonly SoundController.SOUND[] LoadSoundResources = 
	{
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
	/// Timed pops are skipped while EnemyList holds this many entries. The boss counts toward the
	/// total, and so do defeated bosses, since only dead non-boss enemies are ever removed from the
	/// list. Pops with interval 0, made once at setup, are not checked against this cap.
	/// </summary>
	private static int EnemyLimit = 21;
	/// <summary>
	/// Half-width of the random x/z jitter added to each pop position. At 0, Random.Range(-0, 0)
	/// returns 0, so enemies land exactly on grid points.
	/// </summary>
	private static float EnemyPopRamdom = 0.0f;
	
	#region LoadResource
	private void LoadSound()
	{
		foreach(SoundController.SOUND _iter in LoadSoundResources)
		{ SoundController.getInstance().LoadResource(_iter); }
	}
	
	/// <summary>
	/// Called from both exit paths, the UI controller callback set up in InitializeScene and the
	/// fade-out branch of UpdateMain, so sounds are released however the scene is left.
	/// </summary>
	private void unLoadSound()
	{
		foreach(SoundController.SOUND _iter in LoadSoundResources)
		{ SoundController.getInstance().unLoadResource(_iter); }
	}
	
	/// <summary>
	/// Start calls this before InitializeScene, so the effect resources are registered before any
	/// character or weapon is built.
	/// </summary>
	private void LoadEffect()
	{
		foreach(EffectObject.EFFECT_TYPE _iter in LoadEffectResource)
		{ EffectObject.LoadResource(_iter); }
	}
	
	/// <summary>
	/// Each exit path calls this and then EffectObject.ClearPool, which releases the types first
	/// and clears the pool second.
	/// </summary>
	private void unLoadEffect()
	{
		foreach(EffectObject.EFFECT_TYPE _iter in LoadEffectResource)
		{ EffectObject.unLoadResource(_iter); }
	}
	#endregion
	
	/// <summary>
	/// 当たり判定を行わないオブジェクトのレイヤーペア
	/// </summary>
	readonly List<LayerMaskSupport.LAYERMASK[]> IgnoreLayerCollisionPairs = new List<LayerMaskSupport.LAYERMASK[]>()
	{
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_OBJECT				,LayerMaskSupport.LAYERMASK.ENEMY_OBJECT },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.PLAYER_OBJECT				,LayerMaskSupport.LAYERMASK.PLAYER_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_OBJECT             ,LayerMaskSupport.LAYERMASK.ENEMY_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET				,LayerMaskSupport.LAYERMASK.ENEMY_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.PLAYER_BULLET				,LayerMaskSupport.LAYERMASK.PLAYER_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.PLAYER_BULLET				,LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.PLAYER_BULLET				,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET	,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET   ,LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET   ,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT         ,LayerMaskSupport.LAYERMASK.PLAYER_OBJECT },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT         ,LayerMaskSupport.LAYERMASK.ENEMY_OBJECT }, 
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT         ,LayerMaskSupport.LAYERMASK.PLAYER_BULLET },
        new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT         ,LayerMaskSupport.LAYERMASK.ENEMY_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT   ,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET },
        new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT         ,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_OBJECT },
        new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT         ,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET },
	   	new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL		,LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL      ,LayerMaskSupport.LAYERMASK.DUMMY_BULLET },
        new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL 		,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL },
        new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL  ,LayerMaskSupport.LAYERMASK.DUMMY_BULLET },
        new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.DUMMY_BULLET		,LayerMaskSupport.LAYERMASK.DUMMY_BULLET },
        new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL		,LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL },
	  	new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL       ,LayerMaskSupport.LAYERMASK.ENEMY_OBJECT },
        new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL       ,LayerMaskSupport.LAYERMASK.DUMMY_ENEMY_OBJECT },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL       ,LayerMaskSupport.LAYERMASK.ENEMY_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL       ,LayerMaskSupport.LAYERMASK.PLAYER_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL       ,LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL       ,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL       ,LayerMaskSupport.LAYERMASK.SUPPORT_CHARACTER_BULLET_SPECIAL },
		new LayerMaskSupport.LAYERMASK[]{ LayerMaskSupport.LAYERMASK.ENEMY_BULLET_SPECIAL       ,LayerMaskSupport.LAYERMASK.DUMMY_BULLET },
	};
	
	/// <summary>
	/// Each pair in IgnoreLayerCollisionPairs goes to LayerMaskSupport.ignoreLayerCollision in list
	/// order. Start runs this before any character exists, so the rules already hold when the first
	/// objects are placed.
	/// </summary>
	private void settingIgnoreLayerCollision()
	{
		// Only the first two entries of each pair array are read, so every entry needs at least
		// two layers.
		foreach(LayerMaskSupport.LAYERMASK[] _pair in IgnoreLayerCollisionPairs)
		{ LayerMaskSupport.ignoreLayerCollision(_pair[0], _pair[1]); }
	}
	
	/// <summary>
	/// Set true only as the last step of InitializeScene. Until then UpdateMain still relays pause
	/// messages but returns before it touches Field, the player or the boss.
	/// </summary>
	bool Initialized = false;
	
	#region BossStartEffect
	/// <summary>
	/// Turns true once the intro has finished, either played or skipped, including the camera move.
	/// After that the whole intro block in UpdateMain is bypassed.
	/// </summary>
	bool isBossStartEffectFinish = false;
	/// <summary>
	/// Latched true by the first tap or touch during the intro and never cleared. From then on the
	/// skip fade path replaces the boss start animation.
	/// </summary>
	bool isBossStartEffectSkip;
	/// <summary>
	/// Set once the skip fade has reached full black, so later frames go straight to the camera
	/// move instead of fading again.
	/// </summary>
	bool StartEffectSkipFadeFinish = false;
	/// <summary>
	/// Frames left until the battle proper begins. It is set when the intro ends and is decremented
	/// on every later frame, so it keeps going negative after it passes zero.
	/// </summary>
	int StartMessagePlateInterval = 0;
	MessagePlate StartMessageObject;
	GameObject StartEffectBattleStartMessage;
	/// <summary>
	/// Filled through ref by CreateAndSettingBossUI and destroyed when the intro ends, on both the
	/// played and the skipped path.
	/// </summary>
	GameObject StartEffectMovieFrame;
	/// <summary>
	/// Assigned in the Unity inspector through SerializeField. It is hidden the first frame the
	/// intro ends or is skipped.
	/// </summary>
	[SerializeField]private GameObject StartEffectInfoText;
	#endregion

	/// <summary>
	/// Built in InitializeScene from supportPlayerVoList keys 1 to 3. Missing keys are skipped, so
	/// the list can hold zero to three partners.
	/// </summary>
	List<SupportPartner> SupportPartners = null;
	Vector3 SupportStatusUIPositionAdjustment = new Vector3(0,-10,0);
	
	/// <summary>
	/// The arena. Its inCircleRadius and outCircleRadius set the start positions, the added weapon
	/// ranges, the pop grid and the positions of the special-attack dummies.
	/// </summary>
	BossMap Field;
	
	/// <summary>自機</summary>
	BossScenePlayerCharactor MyPlayer;
	/// <summary>
	/// Filled through ref by CreateAndSettingBossUI. It is written by PlayerDamageDelegate and on
	/// every combat frame.
	/// </summary>
	UIPlayerStatus PlayerStatusUI;
	/// <summary>
	/// Added to the player's viewport point each frame to place the player status UI.
	/// </summary>
	Vector3 PlayerStatusUIPositionAdjustment = new Vector3(15,-25,0);
	
	/// <summary>スペシャル演出（略して、特演）</summary>
	SpecialCutIn CutIn;
	
	/// <summary>リスポーンするボスのマスタデータリスト</summary>
	List<BossMasterData> AppearBossDatas = null;
	/// <summary>
	/// The boss that is fighting now, replaced by each CreateNextBoss call. During a change-over it
	/// is set to null once the old boss has finished exploding, so code that reads it at that time
	/// checks for null first.
	/// </summary>
	EnemyCharactor BossCharacter;
	/// <summary>
	/// Holds the bosses and the pop enemies together. It is re-sorted by z every combat frame, and
	/// dead normal enemies are removed after the weapon pass.
	/// </summary>
	List<EnemyCharactor> EnemyList = null;
	/// <summary>
	/// Extra targets, 10 to 14 of them, that are moved around the current axis target each time the
	/// special weapon fires. They are never added to EnemyList.
	/// </summary>
	List<EnemyCharactor> SpecialAttackTargetDummy = null;
	
	/// <summary>
	/// Degrees between the spokes of the pop grid; 360 / 30 gives 12 spokes.
	/// </summary>
	int EnemyPopPositionCreateAngle = 30;
	/// <summary>
	/// Number of points on each spoke of the pop grid.
	/// </summary>
	int EnemyPopPositionCreateCutLineNum = 10;
	/// <summary>
	/// Indexed as [spoke][step]. Step 0 on every spoke is the map centre.
	/// </summary>
	List<List<Vector3>> EnemyPopPositionList = null;
	
	
	/// <summary>
	/// Frames left for each pop entry with a non-zero PopInterval, keyed by the entry's Number.
	/// Dictionary.Add throws if two such entries share a Number.
	/// </summary>
	Dictionary<int, int> EnemyPopIntervalDic = null;
	
	/// <summary>
	/// The player first, then the partners. It goes to boss and pop-enemy AIs, each enemy tries its
	/// weapons on every member, and the special weapon receives it as the friendly side.
	/// </summary>
	List<Charactor> BossTarget = null;
	UIBossLife BossStatusUI;
	Vector3 BossStatusUIPositionAdjustment = new Vector3(-19,30,10);
	Vector3 BossStatusUIScale = new Vector3(10,10,1);
	int BattleBossID = 0;
	
	/// <summary>
	/// Counts defeated bosses and doubles as the BossMasterDatas index of the next boss to create.
	/// </summary>
	int BossKillCount = 0;
	/// <summary>
	/// Total number of boss entries. When BossKillCount reaches it, no change-over is started.
	/// </summary>
	int AllBossCount = 0;
	
	DropItemController DropController;
	
	/// <summary>
	/// Play time spent before this stage, read from missionUserData.playTime. It is taken off the
	/// time limit and added back into the result time.
	/// </summary>
	float MissionPlayTime = 0;
	/// <summary>
	/// Set once at setup and set again when the start countdown reaches zero, so intro time never
	/// counts against the limit.
	/// </summary>
	float BossStartTime = 0;
	/// <summary>
	/// Elapsed battle seconds, frozen when the finish begins. The timer UI shows this value during
	/// the finish sequence.
	/// </summary>
	float BossFinishTime = 0;
	/// <summary>
	/// The full time limit before MissionPlayTime is subtracted. It is used only for the result
	/// sums.
	/// </summary>
	float DefaultMissionTime = 0;
	
	/// <summary>
	/// The object named "FadeTest". It starts opaque black, and it is used for the intro fade, the
	/// skip fade and the final fade-out.
	/// </summary>
	GameObject FadePlate;
	/// <summary>
	/// Rises by 0.04 each frame of the final fade, so it passes 1 after about 25 to 26 frames and
	/// triggers the scene change.
	/// </summary>
	float FadeAlphaCount;
	
	/// <summary>
	/// Updated on every frame after the intro, the finish sequence included.
	/// </summary>
	MapEffecter _mapEffecter;
	Material uvMagmaAnimation;
	
	MessagePlate BattleStartMessage;
	/// <summary>
	/// Set by PlayerDeadEvent. While it is true, the finish branch plays the death camera and the
	/// explosions. It is cleared once the player object is hidden, which lets the message-plate
	/// wait run.
	/// </summary>
	bool GameOverisPlayerDead = false;
	/// <summary>
	/// Set only by the clear branch of CheckBossClear. It picks the clear path of the finish
	/// sequence and becomes missionClear in the result data.
	/// </summary>
	bool BossClear = false;
	/// <summary>
	/// The single switch into the finish sequence, set by time-up, player death, the two failure
	/// checks or a clear. Nothing resets it.
	/// </summary>
	bool BossFinishFlag = false;
	/// <summary>
	/// Holds the BossFinishFlag value seen last frame, so that a change is handled only once.
	/// </summary>
	bool BossFinishFlagBakup = false;
	/// <summary>
	/// Frames waited after the clear camera move before the fade starts; 210 frames is 7 seconds at
	/// the 30 frames per second used elsewhere in this class.
	/// </summary>
	int BossFinishInterval_PlayerEffect = 210;
	/// <summary>
	/// Guards the clear jingle and plate so they are created on the first frame after the boss
	/// explosion only.
	/// </summary>
	bool PlaySE_Clear = true;
	
	/// <summary>
	/// True from the kill of a boss that is not the last one until the next boss has been created.
	/// </summary>
	bool AppearNextBoss = false;
	/// <summary>
	/// An aim target placed at a defeated boss's model centre, so the player and partners have
	/// something to face during the change-over.
	/// </summary>
	EnemyCharacterDummy DummyModelObject;
	readonly int BossChangeEffectDefaultFrame = 270;
	/// <summary>
	/// Counts down only while BossCharacter is null, so the 270 frames start after the old boss's
	/// explosion has finished.
	/// </summary>
	int BossChangeEffectFrame = 0;
	
	/// <summary>
	/// The plate currently shown for time-up, failure or clear.
	/// </summary>
	MessagePlate MessagePlateObject;
	/// <summary>
	/// Frames the failure or time-up path waits before it fades out.
	/// </summary>
	int MessagePlateAnimationInterval;
	/// <summary>
	/// Boss damage share plus the score of each normal enemy killed. It is shown each frame and
	/// written to the result data as killEnemyScore.
	/// </summary>
	int BossScore = 0;
	
	//---ここからUIコントロール周りのデータ--------------------
	private Camera UICamera;
	/// <summary>
	/// Parent for message plates, the battle start message and the damage-number root.
	/// </summary>
	private GameObject UIRootObject;
	private GamePlayUIController UIControl;
	//----------------------------------------------
	private GameObject UIRootCamera;
	private int NowViewHP;
	private GameObject AudioListenerObject = null;
	/// <summary>
	/// Replaced by the largest OverTime in InitializeScene and then reduced by MissionPlayTime. A
	/// value of 0 turns off the countdown, the warnings and time-up, because the checks require it
	/// to be greater than 0.
	/// </summary>
	float BossTimeLimit = 60;
	/// <summary>
	/// Life percentage below which the mission fails while no clear condition has passed; 0 turns
	/// the check off.
	/// </summary>
	float BossLifeLimit  = 0;
	/// <summary>
	/// Minimum number of living partners while no clear condition has passed; 0 turns the check
	/// off.
	/// </summary>
	float BossSupportSurvivalLimit = 0;
	
	/// <summary>
	/// The conditions with BossDefeat 1. CheckBossClear evaluates these and latches ConditionClear
	/// on each one.
	/// </summary>
	List<MissionClearConditionMasterData> NeedClearCondition = null;
	List<MissionClearConditionMasterData> BossCharacterconditions = null;
	/// <summary>
	/// Opens the tutorial popup under the UI root and reports the dialog event through TelmerioUtil
	/// in the same call.
	/// </summary>
	private void OpenTutorialPop(MissionTutorialPopup.MISSION_TUTORIAL_TYPE type) { _missionTutorialPopup.OpenTutorialPop(type, UIRootObject); SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0140, true); }
	/// <summary>
	/// Created in Start with UIRootCamera, which may be null when "UI Root/Camera" is not found. It
	/// also receives touch-up events from CreatePlayerCharacter.
	/// </summary>
	private MissionTutorialPopup _missionTutorialPopup;
	
	/// <summary>
	/// Seconds spent paused, added up while PauseControllBehaviour.Pause is set.
	/// </summary>
	float PauseTime = 0;
	
	/// <summary>
	/// Filled through ref by the UI controller. Indices 0 to 3 serve the under-1, 2, 3 and 10
	/// second warnings, so the array needs at least four entries.
	/// </summary>
	private RemainTimeEffect[] RemainTimeEffects;
	/// <summary>
	/// NextScene is loaded at the end of the fade, and NowScene is then recorded as the previous
	/// scene name.
	/// </summary>
	private string NowScene = "Boss";
	private string NextScene = "Result";
	/// <summary>
	/// Suffix for pop enemy names. It goes up by one per pop, so each spawned name is distinct.
	/// </summary>
	private int popcount;
	/// <summary>
	/// Created on the first DrawDamageCount call and reused by every later one.
	/// </summary>
	private GameObject damageCountRoot;
	#endregion
	
	#region PostStateMethod
	/// <summary>ポーズ状態で呼ばれる</summary>
	protected override void OnApplicationPause(bool pauseStatus)
	{
		base.OnApplicationPause(pauseStatus);
		
		// Pause is refused during the finish sequence and the cut-in, so neither is frozen
		// halfway.
		if (this.BossFinishFlag) { return; } /** ゲームオーバー､クリア演出が終わるのを待つ */
		if (this.CutIn.PlayingEffect) { return; }
		// Only the pausing direction acts; when pauseStatus is false nothing here closes the
		// window.
		if (pauseStatus)
		{
			this.UIControl.OpenPauseWindow(false);
		}
	}
	#endregion
	
	#region SceneMethod
	public void Start()
	{
		//---------UI部分の読み込み-----------------
		SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.SetActive(true);
		// GameObject.Find returns only active objects, so the UI root is switched on just long
		// enough to find its camera. The camera is then turned off and given to the tutorial
		// popup.
		UIRootCamera = GameObject.Find("UI Root/Camera");
		if (UIRootCamera != null) UIRootCamera.SetActive(false);
		SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.SetActive(false);
		this._missionTutorialPopup = new MissionTutorialPopup(UIRootCamera);
		
		// The collision rules and effects are set up before InitializeScene creates any character.
		this.settingIgnoreLayerCollision();
		this.LoadEffect();
		
		//----------------
		SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Boss, 1.0f, false);
		InitializeScene(SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions);
		SendApplicationMessageToSmartphoneQueue("MissionBossStart", true);
	}
	
	/// <summary>
	/// Builds the scene in an order that the calls depend on. Field must exist before the pop grid
	/// and the characters. The player must exist before DropController and the partners. The
	/// partners and DummyModelObject must exist before CreateNextBoss, which aims them and copies
	/// into the dummy. The UI is created last because it receives all of these objects.
	/// clearConditions must not be empty.
	/// </summary>
	private void InitializeScene(List<MissionClearConditionMasterData> clearConditions) {
		CmnSystem.DebugLog(0, "Need ClearCondition Boss >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
		// Only boss-stage conditions (BossDefeat 1) decide clear here. The rest are only redrawn
		// on the UI further down.
		this.NeedClearCondition = clearConditions.Where(d => d.BossDefeat == 1).ToList();
		foreach (MissionClearConditionMasterData msm in this.NeedClearCondition) {
			CmnSystem.DebugLog(0, msm.ToString());
		}
		// Max over all conditions means the strictest time, life and survival limits apply; an
		// empty list would throw here.
		this.BossTimeLimit = clearConditions.Select(d => d.OverTime).Max();
		this.BossLifeLimit = clearConditions.Select(d => d.Life).Max();
		this.BossSupportSurvivalLimit = clearConditions.Select(d => d.Support).Max();
		CmnSystem.DebugLog(0, "Boss TimeLimit:" + this.BossTimeLimit + " LifeLimit:" + this.BossLifeLimit + " SurvivalLimit:" + this.BossSupportSurvivalLimit);
		this.BossCharacterconditions = clearConditions.Where(d => d.BossDefeat == 1).ToList().Where(d => d.EnemyID > 0).ToList();
		this.BossCharacterconditions.Sort((a, b) => a.Number - b.Number);
		foreach (MissionClearConditionMasterData msm in this.BossCharacterconditions) {
			CmnSystem.DebugLog(0, "BossCharacterConditions BossEnemyID:" + msm.EnemyID + " BossEnemyDefeat:" + msm.Defeat);
		}
		CmnSystem.DebugLog(0, ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
		// A first value so that time maths work before the battle starts. It is set again when the
		// start countdown reaches zero.
		this.BossStartTime = Time.time;
		this.MissionPlayTime = SingletonMonoBehaviour<UserDatas>.Instance.missionUserData.playTime;
		this.FadePlate = GameObject.Find("FadeTest").gameObject;
		// Opaque black, so the scene stays hidden until the intro or the skip path fades the
		// plate.
		this.FadePlate.GetComponent<SpriteRenderer>().color = new Color(0,0,0,1);
		this.FadeAlphaCount = 0;
		
		this.Field = new BossMap();
		// The inner and outer circle sizes from the playing mission go in as x/z scale vectors
		// with y fixed at 1.
		this.Field.CreateMap(SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType,
		                 new Vector3(SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.in_circle_size, 1, SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.in_circle_size),
		                 new Vector3(SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.out_circle_size, 1, SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.out_circle_size),
		                                                         false
		                 );
		this._mapEffecter = MapEffecter.GetEffecter();
		
		this.EnemyPopPositionList = new List<List<Vector3>>();
		for (int i = 0; i < 360; i += this.EnemyPopPositionCreateAngle) {
			this.EnemyPopPositionList.Add(new List<Vector3>());
			for (int j=0; j<this.EnemyPopPositionCreateCutLineNum; j++) {
				// This builds 12 spokes (one every 30 degrees) of 10 points each, from the centre
				// out toward the outer radius; with radius 100 the points on spoke 0 run along +z
				// at 0, 10, ... 90.
				this.EnemyPopPositionList[i / this.EnemyPopPositionCreateAngle].Add(Quaternion.Euler(0, i, 0) * new Vector3(0,0,this.Field.outCircleRadius / this.EnemyPopPositionCreateCutLineNum * j));
			}
		}
		
		// Placed on the -z axis halfway across the ring. All touch input for the battle is wired
		// inside this call.
		this.MyPlayer = this.CreatePlayerCharacter(this.Field, SingletonMonoBehaviour<UserDatas>.Instance.missionUserData, SingletonMonoBehaviour<UserDatas>.Instance.playerVo, MapEffecter.GetEffecter());
		this.MyPlayer.SettingRunningEffect(SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType);
		// The drop controller needs the player, so it is created right after it.
		this.DropController = new DropItemController(GameObject.Find("Chara").gameObject.transform, this.MyPlayer, null);
		
		// Partner key i+1 uses angle i: key 1 at 90, key 2 at 180 and key 3 at 270 degrees around
		// the centre, with the player at 0. A missing key leaves its angle unused, so a lone key 2
		// still stands at 180.
		float[] SupportSettingAngle = new float[]{90,180,270};
		this.SupportPartners = new List<SupportPartner>();
		for (int i=0; i<3; i++) {
			if (!SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList.ContainsKey(i+1)) continue;
			this.SupportPartners.Add(this.CreateSupportPartner(i+1, SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList[i+1], SupportSettingAngle[i], this.Field, new System.Action<Charactor>(this.SupportDeadEvent)));
		}
		
		// boss_id1 is stored 1-based and becomes a 0-based index, clamped at 0.
		this.BattleBossID = SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.boss_id1 - 1;
		if (this.BattleBossID < 0) this.BattleBossID = 0;
		
		this.EnemyList = new List<EnemyCharactor>();
		// Parent object for every dummy character created below.
		GameObject DummyEnemysData = new GameObject();
		DummyEnemysData.name = "DummyEnemys";
		this.SpecialAttackTargetDummy = new List<EnemyCharactor>();
		// The loop header both picks a random dummy count (10 to 14, since Random.Range on ints
		// excludes the upper bound) and runs that many times; the dummies are extra targets spread
		// around the boss when the special weapon fires.
		for(int i=UnityEngine.Random.Range(10,15), j=0;j<i;j++) {
			this.SpecialAttackTargetDummy.Add( new EnemyCharacterDummy(DummyEnemysData, new Vector3(0, 0, 0)) );
		}
		
		// Must exist before CreateNextBoss, which copies the boss's model-centre offset into it.
		this.DummyModelObject = new EnemyCharacterDummy(DummyEnemysData, new Vector3(0,0,0));
		this.DummyModelObject.CharacterTransform.localPosition = Vector3.zero;
		this.AllBossCount = SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas.Count;
		// Index 0 is the first boss, since BossKillCount is still 0. This call also sets
		// BossCharacter.
		EnemyCharactor BossEnemy = this.CreateNextBoss(this.BossKillCount, this.Field);
		
		this.EnemyPopIntervalDic = new Dictionary<int, int>();
		// Entries with PopInterval 0 spawn once now and never again. The others go into the
		// countdown dictionary and spawn on timer during combat.
		foreach (BossEnemyPopMasterData popMasterdata in SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossEnemyPopDatas) {
			if (popMasterdata.PopInterval == 0) {
				this.CreatePopEnemy(popMasterdata);
			} else {
				CmnSystem.DebugLog(0, "AddPopEnemyData Number:"+popMasterdata.Number+" Interval:"+popMasterdata.PopInterval+" ID:"+popMasterdata.PopEnemyID);
				this.EnemyPopIntervalDic.Add(popMasterdata.Number, popMasterdata.PopInterval);
			}
		}
		
		// BossTarget is built only after the first boss was created, so the boss AI received it
		// before the list existed. SetTargetCharacters hands it over here.
		this.BossTarget = new List<Charactor>();
		this.BossTarget.Add( this.MyPlayer );
		foreach (SupportPartner _charactor in this.SupportPartners) { this.BossTarget.Add(_charactor); }
		if (BossEnemy.AI.isBoss) { (BossEnemy.AI as EnemyAI_BossBase).SetTargetCharacters(this.BossTarget); }
		
		//--------------------------------------
		List<Charactor> rcharacters = new List<Charactor>();
		rcharacters.Add(this.MyPlayer);
		foreach(Charactor _charactor in this.SupportPartners) { rcharacters.Add(_charactor); }
		List<Charactor> echaracters = new List<Charactor>();
		echaracters.Add(BossEnemy);
		foreach (SupportPartner _charactor in this.SupportPartners) {
			_charactor.setPlayerSideCharacters(rcharacters);
			_charactor.setEnemySideCharacters(echaracters);
		}
		//--------------------------------------
		
		this.UIControl = GamePlayUIController.CreateAndSettingBossUI(/* Resourcesクラス */ this,
		                                                             clearConditions,
		                                                             /* UI_Root        */ ref this.UICamera, ref UIRootObject,
		                                                             /* プレイヤーHP   */ ref this.PlayerStatusUI,
		                                                             /* ボスHP         */ ref this.BossStatusUI,
		                                                             /* 特演           */ ref this.CutIn,
		                                                             /* 制限時間       */ ref RemainTimeEffects,
		                                                             /* 開始演出       */ ref this.StartEffectMovieFrame,
		                                                             /* アニメーション */ FadePlate,
		                                                             /* プレイヤー     */ MyPlayer,
		                                                             /* 味方キャラ     */ SupportPartners,
		                                                             /* ボス           */ BossCharacter,
		                                                             () =>
		                                                             {
																		// The callback given to the UI controller. It runs
																		// the same release steps as the normal fade-out,
																		// turns the UI root camera back on and stores the
																		// boss's remaining life in the result data.
																		unLoadSound();
																		unLoadEffect();
																		EffectObject.ClearPool();
		                                                             	
		                                                             	if (this.UIRootCamera != null) this.UIRootCamera.SetActive(true);
		                                                             	
		                                                             	SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.bossRestLife = this.BossCharacter.GetStatus().LifePoint;
		                                                             }
		                                                             );
		// The boss life bar's full value is taken from the boss that CreateNextBoss just stored.
		this.BossStatusUI.setDefaultLife(this.BossCharacter.GetDefaultStatus().LifePoint, false);
		this.DefaultMissionTime = this.BossTimeLimit;
		// BossTimeLimit becomes the time left after the play time spent before this stage.
		// DefaultMissionTime keeps the full value for the result sums.
		this.BossTimeLimit -= this.MissionPlayTime;
		// Both the limit and the current value start at the remaining time. The first argument
		// turns the timer display off when there is no limit.
		this.UIControl.UpdateUI_Time(this.BossTimeLimit != 0, this.BossTimeLimit, this.BossTimeLimit);
		this.UIControl.UpdateUI_Score(this.BossScore, false);
		
		// When the player arrives from the earlier stage, the progress of the non-boss conditions
		// (kill counts, items, distance) is redrawn from UserDatas.
		if(SingletonMonoBehaviour<MissionConditionDatas>.Instance.MoveBossStage){
			CmnSystem.DebugLog(0, "MissionConditionSetting >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
			List<MissionClearConditionMasterData> NonBossconditions = clearConditions.Where(d => d.BossDefeat == 0).ToList();
			foreach (MissionClearConditionMasterData d in NonBossconditions) {
				if (d.EnemyID > 0 && d.Defeat > 0) {
					this.UIControl.UpdateUI_KillEnemyNum(d.EnemyID, SingletonMonoBehaviour<UserDatas>.Instance.GetDestroyEnemyCount(d.EnemyID), false, 0);
				}
				if (d.ItemID > 0 && d.Defeat > 0) {
					this.UIControl.UpdateUI_ItemNum(d.ItemID, SingletonMonoBehaviour<UserDatas>.Instance.GetTreasureCount(d.ItemID));
				}
				if (d.Mileage > 0) {
					this.UIControl.UpdateUI_Distance(d.Mileage);
				}
			}
			CmnSystem.DebugLog(0, ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
		}
		// All fighters stay invulnerable through the intro; ResetNonDamageFrame clears this when
		// the start message ends.
		this.MyPlayer.SetNonDamageFrame( 18000, true );
		foreach(SupportPartner _charactor in this.SupportPartners) { _charactor.SetNonDamageFrame( 18000, true ); }
		this.BossCharacter.SetNonDamageFrame( 18000, true );
		// The boss life bar is filled with the boss's current life.
		this.BossStatusUI.setNowLife(this.BossCharacter.GetStatus().LifePoint, true);
		
		Initialized = true;
	}
	
	/// <summary>
	/// The start position is on the -z axis midway between the two circles; with radii 20 and 100
	/// it is z = -60. The carried-over damage, special gauge and colour come from the mission user
	/// data.
	/// </summary>
	private BossScenePlayerCharactor CreatePlayerCharacter(BossMap _field, MissionUserData _mUserData, PlayerVo _vo, MapEffecter _effe) {
		BossScenePlayerCharactor tmp = new BossScenePlayerCharactor(
				_field,
				_vo.id,
				_vo.name,
				_vo.model_name,
				"Player",
				new Vector3(0, 0, -(((this.Field.outCircleRadius-this.Field.inCircleRadius) / 2) + this.Field.inCircleRadius)),
				_effe,
				0
		);
		
		CmnSystem.DebugLog(0, "[ ExecuteBoss ] CreatePlayerCharacter TelmerioID:"+_vo.player_id);
		tmp.TelmerioID = _vo.player_id;
		
		tmp.setDamageDelegate(this.PlayerDamageDelegate);
		tmp.SetDefaultStatus(new Status(
			_vo.life,
			_vo.skill_id,
			_vo.atk,
			_vo.def,
			_vo.speed,
			0
			)
		);
		tmp.setBossSpeed(_vo.BossSpeed);
		// Applies the damage taken in the earlier stage, so the player begins with the life left
		// there.
		tmp.Damage(_mUserData.playerDamage, false, false, true, false);
		
		// ドカクエストで付いたスペシャルゲージ増えすぎ対策
		// スタート時にスペシャルゲージが上がらないようにする
		if(!SingletonMonoBehaviour<MissionConditionDatas>.Instance.MoveBossStage){
			tmp.addSpecialGaugeNum(_vo.base_sp);
		}
		
		tmp.UseSpecialGaugeChargeSpeed = _vo.agility;
		tmp.TelmerioType = (TELMERIO_TYPE)_vo.type;
		// The sky and sea types are raised by FlyingcharacterPosition. The same test appears for
		// the partners.
		if (	
			tmp.TelmerioType == TELMERIO_TYPE.SKY_POWER ||
			tmp.TelmerioType == TELMERIO_TYPE.SKY_DEFENCE ||
			tmp.TelmerioType == TELMERIO_TYPE.SKY_SPEED ||
			tmp.TelmerioType == TELMERIO_TYPE.SEA_POWER ||
			tmp.TelmerioType == TELMERIO_TYPE.SEA_DEFENCE ||
			tmp.TelmerioType == TELMERIO_TYPE.SEA_SPEED
		   )
		{
			tmp.setAdditionCharacterPosition(new Vector3(0,Charactor.FlyingcharacterPosition,0),true);
		}
		
		// Touch begin, stationary and end go to the player, and touch-up also goes to the tutorial
		// popup.
		tmp.cmnSystem = cmnSystem;
		tmp.setDeadDelegate(this.PlayerDeadEvent);
		cmnSystem.addTouchDownDelegate(tmp.TouchEventBegin);
		cmnSystem.addStationaryDelegate(tmp.StationaryDelegate);
		cmnSystem.addTouchUpDelegate(tmp.TouchEventEnd);
		cmnSystem.addTouchUpDelegate(this._missionTutorialPopup.TouchEventEnd);
		
		
		SingletonMonoBehaviour<TelmerioUtil>.Instance.setModelColor( _mUserData.playerColorNum, tmp.GetGameObject(), _vo.model_name );
		
		// Direct-attack weapons get their range increased by ceil(inCircleRadius); range 30 with
		// radius 12.3 becomes 43. Other weapons are added unchanged.
		foreach(WeaponVo _vo2 in _vo.weaponList){
			if(_vo2.Type == WEAPONCATEGORY.DIRECTATTACK_PLAYERWEAPON){
				WeaponVo wvo = new WeaponVo(
				(int)_vo2.Type,
				_vo2.Name,
				_vo2.Range + Mathf.CeilToInt(_field.inCircleRadius),
				_vo2.Power,
				_vo2.Interval,
				_vo2.AngelLimit,
				_vo2.AttackAngle,
				_vo2.BulletSpeed,
				_vo2.AnimationTrigger,
				_vo2.MaxBullet,
				_vo2.ForcedRemovalPower,
				_vo2.HitFrame,
				_vo2.VerticalAngleLimit,
				_vo2.ShootingVector,
				_vo2.MountPositionIndex,
				_vo2.WeaponResource,
				(int)_vo2.BulletType,
				_vo2.BulletResource
				);
				
				CmnSystem.DebugLog(0, "[MypPlayer AddWeapon]\n" + wvo.ToStringDebug());
				tmp.AddWeapon(Weapon.CreateWeapon(tmp,wvo));
			}else{
				CmnSystem.DebugLog(0, "[MypPlayer AddWeapon]\n" + _vo2.ToStringDebug());
				tmp.AddWeapon(Weapon.CreateWeapon(tmp,_vo2));
			}
		}
		CmnSystem.DebugLog(0, "[MypPlayer AddSPWeapon]\n" + _vo.SpecialWeaponData.ToStringDebug());
        // The special weapon is built from the whole PlayerVo, not from a WeaponVo.
        tmp.setSPWeapon(Weapon.CreateWeapon(tmp,_vo));
		// The gauge carried over from the mission is added after any base_sp, so both amounts add
		// up.
		tmp.addSpecialGaugeNum( _mUserData.playerSpGaugeNum );
		tmp.setDefaultSidemoveRotate( 180 );
		
		return tmp;
	}
	
	/// <summary>
	/// Creates a partner at the player's start point and then rotates it about the origin by
	/// _settingAngle; 180 puts it at z = +60 when the player is at z = -60. Life is halved and its
	/// speed stat comes from BossSpeed.
	/// </summary>
	public SupportPartner CreateSupportPartner( int _index,
	                                            PlayerVo _vo,
	                                            float _settingAngle,
	                                            BossMap _field,
	                                            System.Action<Charactor> _deadEventDelegate
		                                        ) {
		SupportPartner tmp = new SupportPartner(
			0,
			"SupportCharacter_"+_index,
			_vo.model_name,
			"Support",
			new Vector3(0, 0, -(((this.Field.outCircleRadius-this.Field.inCircleRadius) / 2) + this.Field.inCircleRadius)));
		
		CmnSystem.DebugLog(0, "[ ExecuteBoss ] CreateSupportPartner TelmerioID:"+_vo.player_id);
		tmp.TelmerioID = _vo.player_id;
		tmp.TelmerioType = (TELMERIO_TYPE)_vo.type;
		if (	
			tmp.TelmerioType == TELMERIO_TYPE.SKY_POWER ||
			tmp.TelmerioType == TELMERIO_TYPE.SKY_DEFENCE ||
			tmp.TelmerioType == TELMERIO_TYPE.SKY_SPEED ||
			tmp.TelmerioType == TELMERIO_TYPE.SEA_POWER ||
			tmp.TelmerioType == TELMERIO_TYPE.SEA_DEFENCE ||
			tmp.TelmerioType == TELMERIO_TYPE.SEA_SPEED
		   )
		{
			tmp.setAdditionCharacterPosition(new Vector3(0,Charactor.FlyingcharacterPosition,0),true);
		}
		tmp.CharacterTransform.RotateAround(Vector3.zero,Vector3.up,_settingAngle);
		tmp.setDefaultSidemoveRotate(_settingAngle);
		
		tmp.SetBossMoveSpeed(_vo.BossSpeed);
		SingletonMonoBehaviour<TelmerioUtil>.Instance.setModelColor( 0, tmp.GetGameObject(), _vo.model_name );
		// Life is halved and rounded down, so 101 becomes 50.
		tmp.SetDefaultStatus(new Status(
			Mathf.FloorToInt(_vo.life/2f),
			_vo.skill_id,
			_vo.atk,
			_vo.def,
			_vo.BossSpeed,
			0));
		tmp.setFieldData(_field);
		tmp.setDeadDelegate(_deadEventDelegate);
		foreach(WeaponVo vo in _vo.weaponList){
			// Partner direct-attack weapons get twice the player's bonus: ceil(2 *
			// inCircleRadius), which is 25 for radius 12.3.
			if(vo.Type == WEAPONCATEGORY.DIRECTATTACK_PLAYERWEAPON){
				WeaponVo wvo = new WeaponVo(
				(int)vo.Type,
				vo.Name,
				vo.Range + Mathf.CeilToInt(_field.inCircleRadius*2f),
				vo.Power,
				vo.Interval,
				vo.AngelLimit,
				vo.AttackAngle,
				vo.BulletSpeed,
				vo.AnimationTrigger,
				vo.MaxBullet,
				vo.ForcedRemovalPower,
				vo.HitFrame,
				vo.VerticalAngleLimit,
				vo.ShootingVector,
				vo.MountPositionIndex,
				vo.WeaponResource,
				(int)vo.BulletType,
				vo.BulletResource
				);
				
				tmp.AddWeapon(Weapon.CreateWeapon(tmp,wvo));
			}else{
				CmnSystem.DebugLog(0, "[Support AddWeapon]\n" + vo.ToStringDebug());
				// Support shooting weapons get a tenth of the power and ten times the interval.
				if(vo.Type.ToString().IndexOf("SHOOTING") != -1){
					WeaponVo wvo = new WeaponVo(
					(int)vo.Type,
					vo.Name,
					vo.Range + Mathf.CeilToInt(_field.inCircleRadius),
					Mathf.FloorToInt(vo.Power / 10f),
					Mathf.CeilToInt(vo.Interval * 10f),
					vo.AngelLimit,
					vo.AttackAngle,
					vo.BulletSpeed,
					vo.AnimationTrigger,
					vo.MaxBullet,
					vo.ForcedRemovalPower,
					vo.HitFrame,
					vo.VerticalAngleLimit,
					vo.ShootingVector,
					vo.MountPositionIndex,
					vo.WeaponResource,
					(int)vo.BulletType,
					vo.BulletResource
					);
					tmp.AddWeapon(Weapon.CreateWeapon(tmp,wvo));
				}else{
					tmp.AddWeapon(Weapon.CreateWeapon(tmp,vo));
				}
			}
		}
		// As with the player, the special weapon is built from the whole PlayerVo.
		tmp.setSPWeapon(Weapon.CreateWeapon(tmp,_vo));
		return tmp;
	}
	
	/// <summary>
	/// Returns early when the enemy ID has no master data, so such an entry never spawns while its
	/// timer still reloads.
	/// </summary>
	private void CreatePopEnemy(BossEnemyPopMasterData _data) {
		
		if (!SingletonMonoBehaviour<MissionConditionDatas>.Instance.EnemyMasterDatas.ContainsKey(_data.PopEnemyID)) return;
		
		Vector3 _pos = Vector3.zero;
		if (_data.PopPoint == 0) {
			// The 12 and 10 bounds match the grid built in InitializeScene, so changing
			// EnemyPopPositionCreateAngle or CutLineNum means changing these too.
			_pos = this.EnemyPopPositionList[UnityEngine.Random.Range(0, 12)][UnityEngine.Random.Range(0,10)];
		} else {
			// PopPoint is 1-based and read as spoke*10 + step: PopPoint 25 gives spoke 2 and step
			// 4.
			_pos = this.EnemyPopPositionList[Mathf.FloorToInt((_data.PopPoint-1) / 10)][(_data.PopPoint-1) % 10];
		}
		_pos += new Vector3(UnityEngine.Random.Range(-EnemyPopRamdom,EnemyPopRamdom), 0,UnityEngine.Random.Range(-EnemyPopRamdom,EnemyPopRamdom));
		EnemyMasterData _emdata = SingletonMonoBehaviour<MissionConditionDatas>.Instance.EnemyMasterDatas[_data.PopEnemyID];
		// The enemy is created at the origin and moved below.
		EnemyCharactor tmp = new EnemyCharactor(_data.PopEnemyID, "PopEnemy"+popcount, _emdata.ModelName, "Enemy", new Vector3(0,0,0), _emdata.Score);
		tmp.SetStatus(new Status(_emdata.Life, 0, _emdata.Attack, _emdata.Defense, _emdata.Speed, 0));
		tmp.SetEnemyType(_emdata.Type);
		tmp.setDeadDelegate(this.EnemyCharacterDead);
		// The AI receives the player, BossTarget and the map, like the boss AI.
		tmp.AI.InitializeAI(this.MyPlayer,this.BossTarget, this.Field);
		tmp.Active = true;
		
		tmp.CharacterTransform.localPosition = _pos;
		// The parent is reset to zero position and rotation, so _pos is the offset from the
		// parent's own origin.
		tmp.CharacterTransform.parent.localPosition = Vector3.zero;
		tmp.CharacterTransform.parent.localEulerAngles = Vector3.zero;
		
		// The enemy is listed and counted before the drop roll, so enemies with no drop still join
		// combat and the spawn cap.
		this.EnemyList.Add(tmp);
		popcount++;
		// The drop roll runs against DropItemRate as a percent; on a miss the enemy is never
		// registered with the drop controller.
		if (UnityEngine.Random.Range(0,100f) > _emdata.DropItemRate) return;
		// The chance is DropItemRate out of 100, so a rate of 25 registers about one pop in four.
		this.DropController.addItemDropCharacter(tmp, _emdata.DropItemID, _emdata.DropItemNum, _emdata.DropItemRate);
	}
	/// <summary>
	/// Builds boss _bossIndex from BossMasterDatas, which must be below Count. It points the player
	/// and every partner at the new boss, stores it in BossCharacter and appends it to EnemyList.
	/// It returns null without changes only when there is no boss data.
	/// </summary>
	private EnemyCharactor CreateNextBoss(int _bossIndex, BossMap _field) {
		if (SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas == null ||
			SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas.Count <= 0) {
			return null;
		}
		
		BossMasterData _data = SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas[_bossIndex];
		CmnSystem.DebugLog(0, "CreateBossID:"+_data.ID);
		EnemyCharactor tmp = new EnemyCharactor(_data.ID, _data.Name, _data.ModelName, "Enemy", new Vector3(0,0,0), _data.Score);
		tmp.SetEnemyDamageDelegate(this.BossDamageDelegate);
		// The sixth Status value is the boss's RestLife.
		tmp.SetDefaultStatus(new Status(_data.Life, _data.SkillID, _data.Attack, _data.Defense, _data.Speed, _data.RestLife));
		tmp.SetEnemyType(_data.Type);
		// Boss types of 2000 and above get the flying height offset.
		if(_data.Type >= 2000){
			tmp.setAdditionCharacterPosition(new Vector3(0,Charactor.FlyingcharacterPosition,0),true);
		}
		tmp.CharaId = _data.ID;
		
		tmp.AI.InitializeAI(this.MyPlayer,this.BossTarget, this.Field);
		if (tmp.AI.isBoss) {
			(tmp.AI as EnemyAI_BossBase).SetTargetCharacters(this.BossTarget);
			(tmp.AI as EnemyAI_BossBase).setOneSecRotateSpeed(_data.RotateSpeed);
			// A special weapon is attached only when the boss data has a skill type other than 0.
			if (_data.SkillData.type != 0) (tmp.AI as EnemyAI_BossBase).SetSPWeapon(Weapon.CreateWeapon(tmp, _data));
			tmp.SetCollisionDamageRate(_data.Rate_Normal, _data.Rate_Soft, _data.Rate_Hard);
		}
		
		foreach(WeaponVo vo in _data.Weapons) {
			// These three categories get the same range bonus as the player's direct attacks,
			// ceil(inCircleRadius); all other boss weapons are added unchanged.
			if(vo.Type == WEAPONCATEGORY.DIRECTATTACK_BOSS_RANGEATTACK ||
				vo.Type == WEAPONCATEGORY.DIRECTWEAPON_BOSS_MOTIONATTACK ||
				vo.Type == WEAPONCATEGORY.DIRECTATTACK_PLAYERWEAPON) {
				WeaponVo wvo = new WeaponVo(
				(int)vo.Type,
				vo.Name,
				vo.Range + Mathf.CeilToInt(_field.inCircleRadius),
				vo.Power,
				vo.Interval,
				vo.AngelLimit,
				vo.AttackAngle,
				vo.BulletSpeed,
				vo.AnimationTrigger,
				vo.MaxBullet,
				vo.ForcedRemovalPower,
				vo.HitFrame,
				vo.VerticalAngleLimit,
				vo.ShootingVector,
				vo.MountPositionIndex,
				vo.WeaponResource,
				(int)vo.BulletType,
				vo.BulletResource
				);
				
				CmnSystem.DebugLog(0, "[ BossWeapon ]\n" + wvo.ToStringDebug() + "\n" + tmp.ToString());
				tmp.AddWeapon(Weapon.CreateWeapon(tmp, wvo));
			} else {
				CmnSystem.DebugLog(0, "[ BossWeapon ]\n" + vo.ToStringDebug());
				tmp.AddWeapon(Weapon.CreateWeapon(tmp, vo));
			}
		}
		
		// Weapons are sorted by range, shortest first; the comparer floors the difference, so
		// ranges less than one apart count as equal.
		tmp.getWeaponList().Sort( (Weapon a, Weapon b) => { return Mathf.FloorToInt(a.Range - b.Range); } );
		
		// Aim moves to the new boss. During a change-over it had been on DummyModelObject.
		this.MyPlayer.setAxisTarget( tmp );
		foreach (SupportPartner _charactor in this.SupportPartners) { _charactor.setAxisTarget( tmp ); }
		
		tmp.Active = true;
		tmp.setDeadDelegate(this.EnemyCharacterDead);
		
		// The dummy copies the boss's model-centre offset, so that an aim at the dummy points
		// where the boss's centre was.
		this.DummyModelObject.ModelCenterObjectTransform.localPosition = tmp.ModelCenterObjectTransform.localPosition;
		
		this.BossCharacter = tmp;
		this.EnemyList.Add(tmp);
		// Scale applies to all three axes alike.
		tmp.CharacterTransform.localScale = new Vector3( _data.Scale, _data.Scale, _data.Scale );
		return tmp;
	}
	#endregion
	
	
	/// <summary>
	/// 毎フレーム更新される
	/// </summary>
	public override void UpdateMain()
	{
		// Input state is refreshed first, so the intro skip check below reads this frame's touch.
		cmnSystem.SetKeypadUpdateStates();
		cmnSystem.SetInputStatus();
		// Pause commands relayed from the smartphone are handled before the Initialized check, so
		// they act even while the scene is still being built.
		if (BaseBehaviour.recvMessage != string.Empty) {
			if (BaseBehaviour.recvMessage == "GamePauseOpen") {
				if (this.UIControl.OpenPauseWindow(false)) {
					SendApplicationMessageToSmartphoneQueue("GamePauseOpenSuccess", true);
				} else {
					SendApplicationMessageToSmartphoneQueue("GamePauseOpenFailed", true);
				}
			} else if (BaseBehaviour.recvMessage == "GamePauseClose") {
				this.UIControl.ClosePauseWindow();
			} else if (BaseBehaviour.recvMessage == "GamePauseRetire") {
				this.UIControl.RetireMission();
			}
		}
		if (!this.Initialized) {
			return;
		}
		// The map updates on every initialized frame, during the intro and the finish sequence
		// included.
		this.Field.Update(this.MyPlayer);
		
		#region　MissionStart演出
		// The intro has three stages: the boss start animation (or the skip fade), then the camera
		// moving from the intro camera to the player, then the hand-over to battle UI and the
		// start message.
		if(!this.isBossStartEffectFinish){
			CmnSystem.INPUTSTATUS _input = this.cmnSystem.GetInputStatus();
			if(_input == CmnSystem.INPUTSTATUS.TAP || _input == CmnSystem.INPUTSTATUS.TOUCH){
				this.isBossStartEffectSkip = true;
			}
			if(!this.isBossStartEffectSkip){
				// StartAnimation returns false while the boss intro plays. During that time the
				// player camera copies the intro camera's pose, and the frame ends there.
				if(!(this.BossCharacter.AI as EnemyAI_BossBase).StartAnimation(this.FadePlate)){
					this.MyPlayer.PlayerCameraParent.transform.position = (this.BossCharacter.AI as EnemyAI_BossBase).StartEffectCamera.transform.position;
					this.MyPlayer.PlayerCameraParent.transform.eulerAngles = (this.BossCharacter.AI as EnemyAI_BossBase).StartEffectCamera.transform.eulerAngles;
					// During the intro only the ENEMY_OBJECT and DEFAULT layers are rendered.
					this.MyPlayer.PlayerCamera.cullingMask =  0 | 1 << LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT) | 1 << LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.DEFAULT);
					return;
				}else{
					if(this.StartEffectInfoText.activeSelf){
						this.StartEffectInfoText.SetActive(false);
					}
					// The expression sets every bit, so the camera renders all layers again.
					this.MyPlayer.PlayerCamera.cullingMask = ~(1 << LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT)) | 1 << LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT);
					GameObject.Destroy(this.StartEffectMovieFrame);
					// StartCameraUpdate returns false while the camera is still moving, and the
					// frame ends until it reports done.
					if(!this.MyPlayer.StartCameraUpdate((this.BossCharacter.AI as EnemyAI_BossBase).StartEffectCamera.transform.position, this.FadePlate)){
						return;
					}
				}
			}else{
				//演出スキップ時のカメラ挙動
				if(!this.StartEffectSkipFadeFinish){
					Color _fadecolor = this.FadePlate.GetComponent<SpriteRenderer>().color;
					if( _fadecolor.a < 1 ){
						// Each frame adds 1/StartCameraFadeOutFrame to alpha, so the plate turns
						// opaque after that many frames and the camera move starts from black.
						this.FadePlate.GetComponent<SpriteRenderer>().color += new Color(0,0,0,1/(BossScenePlayerCharactor.StartCameraFadeOutFrame * 1.0f));
						return;
					}
				}
				if(this.StartEffectInfoText.activeSelf){
					this.StartEffectInfoText.SetActive(false);
				}
				this.StartEffectSkipFadeFinish = true;
				// Only the skip path restores Skybox clearing before the camera move.
				this.MyPlayer.PlayerCamera.clearFlags = CameraClearFlags.Skybox;
				this.MyPlayer.PlayerCamera.cullingMask = ~(1 << LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT)) | 1 << LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.ENEMY_OBJECT);
				GameObject.Destroy(this.StartEffectMovieFrame);
				if(!this.MyPlayer.StartCameraUpdate((this.BossCharacter.AI as EnemyAI_BossBase).StartEffectCamera.transform.position, this.FadePlate)){
					return;
				}
			}
			// Runs once when the camera move is done: tutorial popup, UI slide-in, battle start
			// message, start countdown and the signal that pause is allowed.
			this.OpenTutorialPop(MissionTutorialPopup.MISSION_TUTORIAL_TYPE.MISSION_05);
			this.isBossStartEffectFinish = true;
			this.UIControl.UIPartsSlideInSetting(null);
			this.UIControl.Update();
			/* カメラの移動が終わったらUIを更新して、ユーザインタフェースが表示されるようにする */
			this.UIControl.gameObject.SetActive(true);
			this.StartEffectBattleStartMessage = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Boss/BattleStartEffect")as GameObject) as GameObject;
			this.StartEffectBattleStartMessage.gameObject.transform.parent = this.UIRootObject.transform;
			this.StartEffectBattleStartMessage.gameObject.transform.localPosition = Vector3.zero;
			// The countdown is the third plate animation time in 30 fps frames; 1.5 seconds gives
			// 45.
			this.StartMessagePlateInterval = Mathf.FloorToInt(MessagePlate.PlateAnimationTimes[2]*30);
			SendApplicationMessageToSmartphoneQueue("GamePauseEnable", true);
		}
		
		// The counter keeps dropping every frame after the intro. It hits exactly zero only once,
		// which resets BossStartTime and removes the invulnerability set at init; after that it
		// stays negative and falls through.
		if (--this.StartMessagePlateInterval>0) { return; }
		#endregion
		//ここから下はゲームスタートと同時に始まる
		else if(this.StartMessagePlateInterval == 0){
			// Resetting the start time here keeps intro time out of the limit. Every elapsed-time
			// check counts from this frame.
			this.BossStartTime = Time.time;
			this.MyPlayer.ResetNonDamageFrame();
			foreach(SupportPartner _charactor in this.SupportPartners) { _charactor.ResetNonDamageFrame(); }
			this.BossCharacter.ResetNonDamageFrame();
		}
		
		#region Pause
		// Paused seconds are added up so every elapsed-time formula (Time.time - PauseTime -
		// BossStartTime) leaves out pause time.
		if (PauseControllBehaviour.Pause) { this.PauseTime += Time.deltaTime; /* ポーズ時間足し合わせ */ return; }
		#endregion
		
		// CheckBossClear runs before the change-over and combat code, so a clear or failure found
		// this frame already takes the finish branch below.
		this.CheckBossClear();
		if (this.AppearNextBoss) {
			// A defeated boss stays on screen while it explodes; the aim goes to the dummy at its
			// position so nothing targets a null boss.
			if (this.BossCharacter != null) { /* 爆発中のボスは表示のみTarget不可能とする */
				// ExploadBossEnemy returning true is taken to mean the explosion is over, as in
				// the clear wait of the finish branch.
				if (this.BossCharacter.ExploadBossEnemy()) {
					this.MyPlayer.setAxisTarget( this.DummyModelObject );
					foreach (SupportPartner _charactor in this.SupportPartners) { _charactor.setAxisTarget( this.DummyModelObject ); }
					this.DummyModelObject.NonMovedPositionCenterObject.transform.position = this.BossCharacter.ModelCenterObjectTransform.position;
					this.BossCharacter = null;
				}
			} else {
				// After BossChangeEffectDefaultFrame frames (270) of gap the next boss is made
				// from BossKillCount, which is already the next index.
				if (--this.BossChangeEffectFrame == 0) {
					this.AppearNextBoss = false; /* 次のボス登場！ */
					// The new boss is appended to EnemyList. The defeated one stays in the list
					// because only dead non-boss enemies are removed.
					this.CreateNextBoss(this.BossKillCount, this.Field);
					this.MyPlayer.setAxisTarget( this.BossCharacter );
					foreach (SupportPartner _charactor in this.SupportPartners) { _charactor.setAxisTarget( this.BossCharacter ); }
					this.BossStatusUI.gameObject.SetActive (true);
				}
			}
		}
		
		
		//スペシャルゲージ
		this.PlayerStatusUI.setSPGaugeScale(this.MyPlayer.SpecialGaugeNum*1.0f / (this.MyPlayer.SPGaugeMax*1.0f));
		// Both gauges are fractions of SPGaugeMax; 45 of 150 gives 0.3.
		this.PlayerStatusUI.setUseSPGaugeScale(this.MyPlayer.UseSpecialGauge*1.0f / (this.MyPlayer.SPGaugeMax*1.0f), false);
		// NowSpeed is taken per frame at 30 frames per second and turned into units per hour
		// divided by 1000; 0.5 per frame shows as 54.
		this.PlayerStatusUI.setSpeed( Mathf.FloorToInt(this.MyPlayer.GetStatus().NowSpeed * 30f * 60f * 60f / 1000f ) );
		
		this.UIControl.UpdateUI_Score(this.BossScore, true);
		// During the finish the timer shows the frozen BossFinishTime instead of live time.
		this.UIControl.UpdateUI_Time(this.BossTimeLimit != 0, BossTimeLimit, this.BossFinishFlag ? BossFinishTime : Time.time - this.PauseTime - BossStartTime);
		// Boss progress is 1 minus the life share; 2500 left of 10000 shows 0.75.
		if (this.BossCharacter != null) this.UIControl.UpdateUI_KillEnemyNum(this.BossCharacter.CharaId, 0, true, 1f - this.BossCharacter.GetStatus().LifePoint * 1f / (this.BossCharacter.GetDefaultStatus().LifePoint * 1f));
		
		//ラスト数秒から警告音
		float StartTime = this.BossTimeLimit - (Time.time - this.PauseTime - BossStartTime);
		// The countdown runs only with a positive limit and before any finish has started.
		if (this.BossTimeLimit > 0 && !this.BossFinishFlag) {
			if (StartTime <= 0) {
				
				// The time-up sequence: UI out, input off, finish time frozen, everyone made
				// invulnerable, animation stopped, TIMEUP plate shown and pause disabled.
				this.PlayerStatusUI.changeUseBarActive(false,false,false,false);
				this.UIControl.UIPartsSlideOutSetting(null);
				this.BossFinishFlag = true;
				this.UIControl.EnableInput = false;
				this.BossFinishTime = Time.time - this.PauseTime - BossStartTime;
				this.MyPlayer.ResetCameraAnimation();
				this.MyPlayer.SetNonDamageFrame(9999, true);
				foreach(EnemyCharactor _chara in this.EnemyList) { _chara.SetNonDamageFrame(9999, true); }
				this.MyPlayer.StopSpecialSEs();
				this.MyPlayer.CharacterAnimator.SetFloat( "Speed", 0.0f );
				foreach(Charactor _chara in this.SupportPartners) { _chara.CharacterAnimator.SetFloat( "Speed", 0.0f ); }
				
				this.MyPlayer.ResetModelMaterial();
				this.MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.TIMEUP);
				this.MessagePlateObject.gameObject.transform.parent = this.UIRootObject.transform;
				this.MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
				AnimationClip _anim2 = Resources.Load("Animation/"+MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_DOWN))as AnimationClip;
				// The plate wait is the clip length rounded up to whole seconds at 30 frames each,
				// so a 1.2 s clip waits 60 frames.
				this.MessagePlateAnimationInterval = Mathf.CeilToInt(_anim2.length)*30;
				SendApplicationMessageToSmartphoneQueue("GamePauseDisable", true);
			} else if (StartTime < 1 && !this.RemainTimeEffects[0].isStart) {
				this.RemainTimeEffects[0].AnimationStart();
			} else if (StartTime < 2 && !this.RemainTimeEffects[1].isStart) {
				this.RemainTimeEffects[1].AnimationStart();
			} else if (StartTime < 3 && !this.RemainTimeEffects[2].isStart) {
				this.RemainTimeEffects[2].AnimationStart();
			} else if (StartTime < 10 && !this.RemainTimeEffects[3].isStart) {
				this.RemainTimeEffects[3].AnimationStart();
			}
		} else {
			// With no limit or after a finish, the countdown and hurry objects are looked up by
			// name and destroyed on every such frame.
			UnityEngine.Object.Destroy(GameObject.Find("bft_count1"));
			UnityEngine.Object.Destroy(GameObject.Find("bft_count2"));
			UnityEngine.Object.Destroy(GameObject.Find("bft_count3"));
			UnityEngine.Object.Destroy(GameObject.Find("bft_hurry"));
		}
		// This runs once on the frame the finish flag first turns on, to stop any special-attack
		// map effect.
		if(this.BossFinishFlagBakup != this.BossFinishFlag){
			this._mapEffecter.endSpecialAttack(30,0);
			this._mapEffecter.EnableSpecialAttackEffect = false;
			this.BossFinishFlagBakup = this.BossFinishFlag;
		}
		// The map effecter keeps updating through the finish sequence.
		this._mapEffecter.update();
		
		// The finish sequence moves through three waits: the death camera (player death only), the
		// plate or boss-explosion wait, and on clear the finish camera and 210 frames. The
		// fade-out and the scene change come after these.
		if (this.BossFinishFlag) {
			
			this.MyPlayer.RunningEffectActiveControl(false);
			if (this.GameOverisPlayerDead){
				// Small explosions repeat every frame until the death camera move ends.
				this.MyPlayer.RandomExplode( Charactor.RANDOM_EXPLOSION_SIZE.SMALL , 2);
			}
			// SelfDeadCameraMove returns false while the camera is still moving.
			if(this.GameOverisPlayerDead && !this.MyPlayer.SelfDeadCameraMove() ) { return; }
					
			if(this.GameOverisPlayerDead){
				// Hiding the player and clearing the flag sends the next frames to the plate wait.
				// That wait did not count down during the death camera.
				this.MyPlayer.GetGameObject().SetActive(false);
				this.GameOverisPlayerDead = false;
			}else{
				// The interval counts down on every frame of this wait, but only the failure and
				// time-up paths check it.
				this.MessagePlateAnimationInterval -= 1;
				// On clear, wait for the boss explosion; on failure or time-up, wait for the
				// message plate animation.
				if (
					(this.BossClear && !this.BossCharacter.ExploadBossEnemy()) ||
					(!this.BossClear && this.MessagePlateAnimationInterval>0)
					) {
					return;
				}
				if(this.BossClear){
					// The clear jingle, the COMPLETE plate and a transparent, active fade plate
					// are set up on the first frame after the boss explosion ends.
					if(this.PlaySE_Clear){
						this.PlaySE_Clear = false;
						SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE20_JINGLE_GameClear, 1.0f, false );
						this.MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.COMPLETE_ZOOMOUT);
						this.MessagePlateObject.gameObject.transform.parent = this.UIRootObject.transform;
						this.MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
						AnimationClip _anim2 = Resources.Load("Animation/"+this.MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_UP_ZOOMOUT))as AnimationClip;
						this.MessagePlateAnimationInterval = Mathf.CeilToInt(_anim2.length)*30;
						FadePlate.renderer.material.color = new Color(0,0,0,0);
						FadePlate.SetActive(true);
					}
					// While the finish camera is moving, the player plays its finish animation and
					// the frame ends.
					if(this.MyPlayer.BossFinishCameraMove()){
						this.MyPlayer.PlayAnimationBossFinish();
						return;
					}
					// After the camera move there is a further 210-frame wait before the fade.
					if(--this.BossFinishInterval_PlayerEffect > 0) { return; }
					/* プレイヤーのムーブ時間が終わり次第 > ボスの爆発時間が終わり次第 */
				}
				// Both clear and failure reach this fade. Alpha goes up by 0.04 on each frame.
				FadePlate.renderer.material.color = new Color(0,0,0,FadeAlphaCount);
				FadeAlphaCount += 0.04f;
				if(FadeAlphaCount > 1){
					// The expression comes down to MissionPlayTime + BossFinishTime: time before
					// this stage plus time spent here.
					SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playingTime = MissionPlayTime + (DefaultMissionTime - ((DefaultMissionTime - BossFinishTime)));
					// Time left at the finish against the full limit; a limit of 120 with 30
					// seconds fought here gives 90.
					SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.clearTime = this.DefaultMissionTime - this.BossFinishTime;
					SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playerLifePoint = this.MyPlayer.GetStatus().LifePoint * 1.0f;
					SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.killEnemyScore = this.BossScore;
					SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear = this.BossClear;
					// The boss can be null only if the finish started during a change-over.
					if (this.BossCharacter != null) SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.bossRestLife = this.BossCharacter.GetStatus().LifePoint;
					
					// The BGM fades out, sounds and effects are released and the UI root camera
					// comes back before the next scene is loaded.
					SoundController.getInstance().SoundPlayFade( SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Boss, 1.0f, SoundController.FADE_TYPE.OUT, 10, true );
					SoundController.getInstance().UnsetRootParentObject();
					this.unLoadSound();
					this.unLoadEffect();
					EffectObject.ClearPool();
					if (this.UIRootCamera != null) this.UIRootCamera.SetActive (true);
					
					Application.LoadLevel(this.NextScene);
					SingletonMonoBehaviour<TelmerioUtil>.Instance.setPrevSceneName(this.NowScene);
				}
			}
			// This return keeps the combat code from running during the finish.
			return;
		}else{
			// Combat runs in this order: updates with damage numbers, dead-enemy clean-up, enemy
			// attacks, player and partner attacks, UI placement, then timed spawns.
			this.MyPlayer.CharacterUpdate();
			foreach (Charactor _chara in this.EnemyList) {
				if (!((EnemyCharactor)_chara).Active) { continue; }
				// A non-zero damage count starts a floating number using font 1 for enemies;
				// partners use font 2.
				int _damage = _chara.GetDamageCount();
				if (_damage != 0) {
					StartCoroutine(this.DrawDamageCount(_damage, _chara.ModelCenterObjectTransform.position, this.MyPlayer.PlayerCamera, this.UICamera, 1));
				}
				_chara.CharacterUpdate();
			}
			for(int i=0;i<this.SupportPartners.Count;i++){
				int _damage = this.SupportPartners[i].GetDamageCount();
				if (_damage != 0) {
					StartCoroutine(this.DrawDamageCount(_damage, this.SupportPartners[i].ModelCenterObjectTransform.position, this.MyPlayer.PlayerCamera, this.UICamera, 2));
				}
				this.SupportPartners[i].CharacterUpdate();
			}
			
			
			
			// The comparer floors the z difference, so enemies less than one unit apart count as
			// equal and their order is not fixed.
			this.EnemyList.Sort( (EnemyCharactor a, EnemyCharactor b) => { return Mathf.FloorToInt(a.CharacterTransform.position.z - b.CharacterTransform.position.z); } );
			// Despite the name, this collects the normal enemies that died this frame.
			List<Charactor> dieBossTarget = new List<Charactor>();
			foreach(EnemyCharactor _chara in this.EnemyList) {
				Status _state = _chara.GetStatus();
				// Marking them LOST means the same enemy is not exploded or queued twice.
				if (_state.LiveStatus == Status.LIVE_STATUS.DEAD && !_chara.AI.isBoss) {
					/* 死んだボスは消さない(別の処理) */
					_chara.ExploadNormalEnemy();
					_state.LiveStatus = Status.LIVE_STATUS.LOST;
					_chara.SetStatus( _state );
					dieBossTarget.Add( _chara );
				}
			}
			
			// Each living, active enemy tries its weapons on the player and on every partner.
			foreach (EnemyCharactor _ecahra in this.EnemyList) {
				if (!_ecahra.Active) { continue; }
				if (_ecahra.GetStatus().LifePoint <= 0) { continue; } /* 死んだザコは攻撃しないよ */
				foreach (Charactor _tchara in this.BossTarget) { _ecahra.UseWeaponCheck(_tchara); }
			}
			
			// Dead normal enemies are removed only after the weapon loop, so EnemyList is never
			// changed while being iterated.
			foreach(Charactor _chara in dieBossTarget) {
				EnemyList.Remove(_chara as EnemyCharactor);
				GameObject.Destroy(_chara.GetGameObject());
			}
			
			/*---------ここからプレイヤーへの攻撃ルーチン-----------*/
			
			List<EnemyCharactor> nowShowCharacters = this.EnemyList.Where( (EnemyCharactor a) => {
				bool ret;
				// Enemies that are alive and active but out of the player's greatest weapon range
				// are left out; inactive or dead ones stay in the list.
				if (a.Active && a.GetStatus().LifePoint > 0 &&
				    (a.CharacterTransform.position - this.MyPlayer.ModelCenterObjectTransform.position).sqrMagnitude > (this.MyPlayer.getMaxWeaponRange()*this.MyPlayer.getMaxWeaponRange()))
				{ ret = false; }
				else { ret = true; }
				return ret;
			} ).ToList();
			// Sorts nearest first by squared distance. Both distances are floored before
			// subtracting, so they are compared as whole numbers.
			nowShowCharacters.Sort( (EnemyCharactor a, EnemyCharactor b) => {
				float _kyori1 = (a.CharacterTransform.position - this.MyPlayer.ModelCenterObjectTransform.position).sqrMagnitude;
				float _kyori2 = (b.CharacterTransform.position - this.MyPlayer.ModelCenterObjectTransform.position).sqrMagnitude;
				return Mathf.FloorToInt(_kyori1) - Mathf.FloorToInt(_kyori2);
			} );
			// The player attacks and uses the special weapon only while alive.
			if (this.MyPlayer.GetStatus().LifePoint > 0) {
				int _damage = this.MyPlayer.GetDamageCount();
				if (_damage != 0) {
					// The player's damage number goes at a fixed UI position, without the camera
					// conversion.
					StartCoroutine(this.DrawDamageCount(_damage, new Vector3(0,-22,10), this.MyPlayer.PlayerCamera, this.UICamera, 2, false));
				}
				
				// Weapon checks run nearest enemy first because of the sort above.
				foreach(EnemyCharactor _chara in nowShowCharacters)
				{
					this.MyPlayer.UseWeaponCheck(_chara);
				}
				// An index other than -1 means a special weapon was triggered. The attack itself
				// runs in the cut-in callback, after the cut-in.
				if (this.MyPlayer.UseSpecialWeaponIndex != -1) {
					this.CutIn.StartCutIN(true, true, () =>
					                      {
						List<Charactor> attacktarget = new List<Charactor>();
						attacktarget.AddRange(this.EnemyList.ConvertAll<Charactor>( (EnemyCharactor e) => { return e; } ));
						for(int i=0;i<this.SpecialAttackTargetDummy.Count;i++) {
							EnemyCharactor dummy = this.SpecialAttackTargetDummy[i];
							// Each dummy is placed around the axis target. Its x is a random value
							// between the mid-ring radius and the outer radius, mirrored left and
							// right by index. Its z is between 0 and -100, rotated by the target's
							// y angle. With radii 20 and 100, |x| falls between 60 and 100.
							dummy.CharacterTransform.position =
								this.MyPlayer.getAxisTarget().CharacterTransform.position +
									Quaternion.Euler(0,this.MyPlayer.getAxisTarget().CharacterTransform.eulerAngles.y,0) *
									new Vector3( (UnityEngine.Random.Range((this.Field.outCircleRadius - ((this.Field.outCircleRadius-this.Field.inCircleRadius)/2f)),this.Field.outCircleRadius) * (i%2==0 ? -1 : 1)),0,UnityEngine.Random.Range(0f,-100f) );
						}
						attacktarget.AddRange(this.SpecialAttackTargetDummy.ConvertAll<Charactor>( (EnemyCharactor e) => { return e; } ));
						// The targets are every listed enemy, all dummies and the current boss, in
						// that order.
						attacktarget.Add(this.BossCharacter);
						this.MyPlayer.UseSpecialWeapon(this.BossTarget, attacktarget);
					} );
				}
			}
			foreach (SupportPartner _shara in this.SupportPartners) {
				foreach (EnemyCharactor _chara in nowShowCharacters) {
					if (!_chara.Active) { continue; }
					if (_chara.GetStatus().LifePoint <= 0) { continue; } /* 死んだザコは攻撃しないよ */
					_shara.UseWeaponCheck(_chara);
				}
			}
			
			// The status UI follows the player: viewport point (0.5, 0.4) plus the (15, -25, 0)
			// offset, with z set to 10, gives (15.5, -24.6, 10).
			if (this.UICamera != null && this.PlayerStatusUI != null) {
				Vector3 screenpos = Vector3.zero;
				screenpos = this.UICamera.WorldToViewportPoint (MyPlayer.CharacterTransform.position);
				
				screenpos.z = 10f;
				screenpos += this.PlayerStatusUIPositionAdjustment;
				this.PlayerStatusUI.gameObject.transform.localPosition = screenpos;
			}
			
			for (int i=0; i<this.SupportPartners.Count; i++) {
				Vector3 screenpos = Vector3.zero;
				screenpos = this.MyPlayer.PlayerCamera.WorldToScreenPoint (SupportPartners[i].CharacterTransform.position);
				screenpos.z = 30f - (i * 5);
			}
			
			bool FirstActive = this.PlayerStatusUI.gameObject.activeSelf;
			this.PlayerStatusUI.gameObject.SetActive( true );
			// When the status UI turns on, the special gauge is redrawn once and the use gauge is
			// reset to zero.
			if( !FirstActive && this.PlayerStatusUI.gameObject.activeSelf ) {
				this.PlayerStatusUI.setSPGaugeScale(this.MyPlayer.SpecialGaugeNum*1.0f / (this.MyPlayer.SPGaugeMax*1.0f));
				this.PlayerStatusUI.setUseSPGaugeScale(0, true);
	        }
			this.BossStatusUI.gameObject.SetActive (true);
			
			foreach(BossEnemyPopMasterData data in SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossEnemyPopDatas) {
				if (data.PopInterval == 0) continue;
				// Each timed pop entry counts down one frame at a time and reloads its interval on
				// firing; a spawn is skipped, not queued, while EnemyList is at EnemyLimit.
				this.EnemyPopIntervalDic[data.Number]--;
				if (this.EnemyPopIntervalDic[data.Number] <= 0) {
					// The interval reloads, so an entry with interval 300 tries to spawn every 300
					// frames.
					this.EnemyPopIntervalDic[data.Number] = data.PopInterval;
					if (this.EnemyList.Count < EnemyLimit) {
						CreatePopEnemy(data);
					}
				}
			}
		}
	}
	/// <summary>
	/// The HP gauge is current life over full life; 30 of 120 gives 0.25.
	/// </summary>
	private void PlayerDamageDelegate(Charactor _chara) { this.PlayerStatusUI.setHPGaugeScale(this.MyPlayer.GetStatus().LifePoint*1.0f/(this.MyPlayer.GetDefaultStatus().LifePoint*1.0f)); }
	private void PlayerDeadEvent(Charactor _character) {
		// The guard keeps a death after another finish from starting a second finish sequence.
		if (this.BossFinishFlag) return;
		this.BossFinishFlag = true;
		this.GameOverisPlayerDead = true;
		this.UIControl.EnableInput = false;
		this.PlayerStatusUI.changeUseBarActive(false,false,false,false);
		this.UIControl.UIPartsSlideOutSetting(null);
		this.MyPlayer.ResetCameraAnimation();
		this.BossFinishTime = Time.time - this.PauseTime - this.BossStartTime;
		foreach(EnemyCharactor _chara in this.EnemyList) { _chara.SetNonDamageFrame(9999, true); }
		this.MyPlayer.StopSpecialSEs();
		this.MyPlayer.ResetModelMaterial();
		this.MyPlayer.CharacterAnimator.SetFloat( "Speed", 0.0f );
		
		this.MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.MISSIONFAILED);
		this.MessagePlateObject.gameObject.transform.parent = this.UIRootObject.transform;
		this.MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
		AnimationClip _anim2 = Resources.Load("Animation/"+this.MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_UP))as AnimationClip;
		// The plate wait starts only after the death camera move has ended.
		this.MessagePlateAnimationInterval = Mathf.CeilToInt(_anim2.length)*30;
		
		SendApplicationMessageToSmartphoneQueue("GamePauseDisable", true);
	}
	private void SupportDeadEvent(Charactor _chara) {
		for (int i = 0; i < this.SupportPartners.Count; i++) {
			if (this.SupportPartners[i] != _chara) continue;
		}
	}
	
	private void BossDamageDelegate(Charactor _character, int _damage) {
		this.BossStatusUI.setNowLife(this.BossCharacter.GetStatus().LifePoint, true);
		// Every hit updates the boss bar, but only the player's hits earn score.
		if (_character != this.MyPlayer) { return; }
		int lifepoint = this.BossCharacter.GetDefaultStatus().LifePoint;
		float hpParcent = (float)_damage/(float)lifepoint;
		// Score is paid in proportion to the damage share: with 10000 boss life and score 5000, a
		// 300 hit gives ceil(150) = 150.
		int Score = (int)Mathf.CeilToInt((float)this.BossCharacter.Score * hpParcent);
		this.BossScore += Score;
	}
	private void EnemyCharacterDead(Charactor _character) {
		CmnSystem.DebugLog(0, "[ Boss ] EnemyID:"+_character.CharaId);
		EnemyCharactor ezachara = (_character as EnemyCharactor);
		int enemyScore = ezachara.Score;
		
		/* 勝利条件の更新 */
		SingletonMonoBehaviour<UserDatas>.Instance.AddDestroyEnemyId(ezachara.AI.isBoss ? ezachara.CharaId * -1 : ezachara.CharaId);
		this.UIControl.UpdateUI_KillEnemyNum(ezachara.CharaId, SingletonMonoBehaviour<UserDatas>.Instance.GetDestroyEnemyCount(ezachara.AI.isBoss ? ezachara.CharaId * -1 : ezachara.CharaId), ezachara.AI.isBoss, 0);
		
		/*アイテムドロップ*/
		this.DropController.ItemDrop(ezachara);
		
		// Normal enemies pay their full score at once with a score plate. Bosses already paid
		// their score through the damage share.
		if (!ezachara.AI.isBoss) {
			this.UIControl.CreateScoreAnimationPlate(enemyScore);
			this.BossScore += enemyScore;
			return;
		}
		
		// The count also becomes the index of the next boss to create.
		this.BossKillCount++;
		// After the last boss no change-over is started, so BossCharacter stays set for the clear
		// sequence and the result data.
		if (this.BossKillCount >= this.AllBossCount) { return; }
		// The change-over waits for the explosion and then 270 frames.
		this.AppearNextBoss = true;
		this.BossChangeEffectFrame = this.BossChangeEffectDefaultFrame;
	}
	
	System.Collections.IEnumerator DrawDamageCount(int num,Vector3 objpos,Camera target,Camera gui,int fonttype,bool isConvertCameraPos=true){
		// The root is created on the first call and parented under the UI root.
		if(this.damageCountRoot == null){
			this.damageCountRoot = new GameObject("DamageCountRoot");
			this.damageCountRoot.transform.parent = this.UIRootObject.transform;
			this.damageCountRoot.transform.localPosition = Vector3.zero;
		}
		// The world point becomes a viewport point of the game camera and then a world point of
		// the UI camera.
		Vector3 guipos = gui.ViewportToWorldPoint(target.WorldToViewportPoint(objpos));
		float ofsx = UnityEngine.Random.Range(-2f,2f);
		// The fixed offsets place the number inside the damage root's space; the random ofsx
		// shifts both x and y so stacked hits don't overlap.
		guipos.x -= (5000 + ofsx);
		guipos.y += (1 + ofsx);
		guipos.z /= 32;
		// With the conversion off, objpos is used as is, as a local position under the root.
		if(!isConvertCameraPos){guipos = objpos;}
		
		// Font 2 is drawn at scale 12 and other fonts at 8; the texture path ends with the font
		// number.
		float _scr = fonttype == 2 ? 12 : 8;
		GameObject damageCount = new GameObject("DamageCount"+num);
		damageCount.transform.parent = this.damageCountRoot.transform;
		damageCount.transform.localPosition = guipos;
		damageCount.transform.localScale = new Vector3(_scr,_scr);
		
		SpritePlateController dmgsprite = (SpritePlateController)damageCount.AddComponent<SpritePlateController>();
		dmgsprite.Initialize(SPRITEPLATE_ANCHOR.CENTER, "Textures/Number/mission_number_0"+fonttype, 0.3f, 0);
		dmgsprite.SpriteSetFromString(num.ToString());
		
		// The position is recomputed every frame, so the number follows a moving target and rises
		// 0.1 per frame.
		for(int i=0;i<20;i++){
			guipos = gui.ViewportToWorldPoint(target.WorldToViewportPoint(objpos));
			guipos.x -= (5000 + ofsx);
			guipos.y += (1 + ofsx);
			guipos.z /= 32;
			if(!isConvertCameraPos){guipos = objpos;}
			damageCount.transform.localPosition = guipos + new Vector3(0,0.1f * i,0);
			// Alpha falls by 12 per frame over 20 frames, from 240 toward 12, before the object is
			// destroyed.
			dmgsprite.SpriteChangeColor(new Color32(255,255,255,(byte)((20-i)*12)));
			yield return null;
		}
		GameObject.Destroy(damageCount);
	}

	//答え合わせ
	void CheckBossClear(){
		// Once a finish has begun, nothing is re-evaluated.
		if(!this.BossFinishFlag){
			foreach(MissionClearConditionMasterData clearconditionData in this.NeedClearCondition){
				// A condition that has cleared stays cleared, even if its values later fall back.
				if(clearconditionData.ConditionClear) continue;
				// Condition 0 is an AND clause: every non-zero field must be met. For example,
				// EnemyID 5 with Defeat 1 and Score 3000 needs boss 5 killed once and BossScore of
				// at least 3000.
				if(clearconditionData.Condition == 0){
					bool isFinish = true;
					if(clearconditionData.EnemyID != 0) {
						if(clearconditionData.Defeat > SingletonMonoBehaviour<UserDatas>.Instance.GetDestroyEnemyCount(clearconditionData.EnemyID * -1)) isFinish = false;
					}
					if(clearconditionData.ItemID != 0) {
						if(clearconditionData.Defeat > SingletonMonoBehaviour<UserDatas>.Instance.GetTreasureCount(clearconditionData.ItemID)) isFinish = false;
					}
					if(clearconditionData.Score != 0) {
						if(this.BossScore < clearconditionData.Score) isFinish = false;
					}
					if(clearconditionData.Life != 0) {
						// Life is compared as a whole percentage, rounded down; 59 of 120 counts
						// as 49.
						if(clearconditionData.Life > Mathf.FloorToInt(this.MyPlayer.GetStatus().LifePoint * 1f / (this.MyPlayer.GetDefaultStatus().LifePoint * 1f) * 100)) isFinish = false;
					}
					if(clearconditionData.OverTime != 0) {
						// Under the AND rule the time clause fails once the remaining time reaches
						// zero, so the other clauses must all be met before the timer runs out.
						if(this.BossTimeLimit - (Time.time - this.PauseTime - BossStartTime) <= 0) isFinish = false;
					}
					clearconditionData.ConditionClear = isFinish;
					if(isFinish) CmnSystem.DebugLog(0, "[ ConditionClear ] \n" + clearconditionData.ToString());
				}else{ /* OR条件節 */
					// Any other Condition value is an OR clause: meeting any one non-zero field
					// clears it.
					bool isFinish = false;
					if(clearconditionData.EnemyID != 0) {
						if(clearconditionData.Defeat <= SingletonMonoBehaviour<UserDatas>.Instance.GetDestroyEnemyCount(clearconditionData.EnemyID * -1)) isFinish = true;
					}
					if(clearconditionData.ItemID != 0) {
						/* 全て取らないと、つーか、取るものが違うと駄目 */
						if(clearconditionData.Defeat <= SingletonMonoBehaviour<UserDatas>.Instance.GetTreasureCount(clearconditionData.ItemID)) isFinish = true;
					}
					if(clearconditionData.Score != 0) {
						if(this.BossScore >= clearconditionData.Score) isFinish = true;
					}
					if(clearconditionData.Life != 0) {
						if(clearconditionData.Life <= Mathf.FloorToInt(this.MyPlayer.GetStatus().LifePoint * 1f / (this.MyPlayer.GetDefaultStatus().LifePoint * 1f) * 100)) isFinish = true;
					}
					if(clearconditionData.OverTime != 0 && clearconditionData.Condition == 1) { // 夕焼けスカイの制限時間OR条件対応部分なので処理追加(OR条件ではConditionが1になるため)
						// Under the OR rule the time clause passes once the remaining time reaches
						// zero, so surviving until time-up counts as clear.
						if(this.BossTimeLimit - (Time.time - this.PauseTime - BossStartTime) <= 0) isFinish = true;
					}
					clearconditionData.ConditionClear = isFinish;
					if(isFinish) CmnSystem.DebugLog(0, "[ ConditionClear ] \n" + clearconditionData.ToString());
				}
			}
			
			//クリア出来てるかどうか
			List<MissionClearConditionMasterData> ConditionAndClears = null;
			List<MissionClearConditionMasterData> ConditionORClears = null;
			bool AndConditionCriticalPass = true;
			bool ORConditionCriticalPass = false;
			ConditionAndClears = this.NeedClearCondition.Where( (MissionClearConditionMasterData c) => { return c.Condition == 0; } ).ToList();
			if (ConditionAndClears.Count > 0) {
				foreach (MissionClearConditionMasterData c in ConditionAndClears) {
					if (c.ConditionClear) continue;
					AndConditionCriticalPass = false;
				}
			} else { AndConditionCriticalPass = false; }
			ConditionORClears = this.NeedClearCondition.Where( (MissionClearConditionMasterData c) => { return c.Condition == 1; } ).ToList();
			if (ConditionORClears.Count > 0) {
				foreach (MissionClearConditionMasterData c in ConditionORClears) {
					if (!c.ConditionClear) continue;
					ORConditionCriticalPass = true;
				}
			} else { ORConditionCriticalPass = false; }
			
			bool ConditionCriticalPass = AndConditionCriticalPass || ORConditionCriticalPass;
			
			// The life failure check runs only when nothing has cleared yet. The ratio is rounded
			// up here but rounded down in the clear clauses, so a player at, say, 49.5% counts as
			// 50 here and 49 there.
			if (!ConditionCriticalPass && this.BossLifeLimit > 0 && (this.BossLifeLimit > Mathf.CeilToInt(this.MyPlayer.GetStatus().LifePoint * 1f / (this.MyPlayer.GetDefaultStatus().LifePoint * 1f) * 100))) {
				this.PlayerStatusUI.changeUseBarActive(false,false,false,false);
				this.UIControl.UIPartsSlideOutSetting(null);
				this.BossFinishFlag = true;
				this.UIControl.EnableInput = false;
				this.BossFinishTime = Time.time  - this.PauseTime - BossStartTime;
				this.MyPlayer.ResetCameraAnimation();
				this.MyPlayer.SetNonDamageFrame(9999, true);
				foreach(EnemyCharactor _chara in this.EnemyList) { _chara.SetNonDamageFrame(9999, true); }
				this.MyPlayer.StopSpecialSEs();
				this.MyPlayer.CharacterAnimator.SetFloat( "Speed", 0.0f );
				foreach(Charactor _chara in this.SupportPartners) { _chara.CharacterAnimator.SetFloat( "Speed", 0.0f ); }
				this.MyPlayer.ResetModelMaterial();
				this.MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.MISSIONFAILED);
				this.MessagePlateObject.gameObject.transform.parent = this.UIRootObject.transform;
				this.MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
				AnimationClip _anim2 = Resources.Load("Animation/"+this.MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_UP))as AnimationClip;
				this.MessagePlateAnimationInterval = Mathf.CeilToInt(_anim2.length)*30;
				SendApplicationMessageToSmartphoneQueue("GamePauseDisable", true);
				return;
			} else if (!ConditionCriticalPass && this.BossSupportSurvivalLimit > 0 && this.BossSupportSurvivalLimit > (from s in this.SupportPartners where s.GetStatus().LifePoint > 0 select s).ToList().Count) {
				this.PlayerStatusUI.changeUseBarActive(false,false,false,false);
				this.UIControl.UIPartsSlideOutSetting(null);
				this.BossFinishFlag = true;
				this.UIControl.EnableInput = false;
				this.BossFinishTime = Time.time  - this.PauseTime - BossStartTime;
				this.MyPlayer.ResetCameraAnimation();
				this.MyPlayer.SetNonDamageFrame(9999, true);
				foreach(EnemyCharactor _chara in this.EnemyList) { _chara.SetNonDamageFrame(9999, true); }
				this.MyPlayer.StopSpecialSEs();
				this.MyPlayer.CharacterAnimator.SetFloat( "Speed", 0.0f );
				foreach(Charactor _chara in this.SupportPartners) { _chara.CharacterAnimator.SetFloat( "Speed", 0.0f ); }
				this.MyPlayer.ResetModelMaterial();
				this.MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.MISSIONFAILED);
				this.MessagePlateObject.gameObject.transform.parent = this.UIRootObject.transform;
				this.MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
				AnimationClip _anim2 = Resources.Load("Animation/"+this.MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_UP))as AnimationClip;
				this.MessagePlateAnimationInterval = Mathf.CeilToInt(_anim2.length)*30;
				SendApplicationMessageToSmartphoneQueue("GamePauseDisable", true);
				return;
			}
			// The failure checks require no passing condition, so when a condition passes the
			// clear always wins. On clear, enemies are not made invulnerable, and the finish
			// branch waits for the boss explosion.
			if (ConditionCriticalPass) {
				CmnSystem.DebugLog(0, "MissionClear!");
				this.PlayerStatusUI.changeUseBarActive(false,false,false,false);
				this.UIControl.UIPartsSlideOutSetting(null);
				this.BossClear = true;
				this.BossFinishFlag = true;
				this.UIControl.EnableInput = false;
				this.MyPlayer.ResetCameraAnimation();
				this.BossFinishTime = Time.time  - this.PauseTime - BossStartTime;
				this.MyPlayer.SetNonDamageFrame(9999, true);
				this.MyPlayer.StopSpecialSEs();
				this.MyPlayer.CharacterAnimator.SetFloat( "Speed", 0.0f );
				foreach(Charactor _chara in this.SupportPartners) { _chara.CharacterAnimator.SetFloat( "Speed", 0.0f ); }
				this.MyPlayer.ResetModelMaterial();
				SendApplicationMessageToSmartphoneQueue("GamePauseDisable", true);
			}
		}
	}
}
