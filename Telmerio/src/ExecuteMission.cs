/*
 * Runs one mission scene. Start loads effects and message plates, then InitializeExecuteMission
 * builds the player, drop controller, map, enemies and UI; when only boss clear conditions exist,
 * it jumps straight to the Boss scene instead. UpdateMain then drives a per-frame state machine.
 * START plays the entry animation of a separate model; PLAY updates enemies, targeting, timers and
 * clear checks; CLEAR and GAMEOVER run frame-counted message and fade sequences before SceneChange
 * loads the scene chosen by SceneChangeSetting. Player and enemy callbacks change the shared
 * state, score and result data kept in the UserDatas singleton. Elapsed time is always Time.time
 * minus PauseTime minus MissionStartTime, so paused frames never count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// 仮作成ゾイドミッション制御
/// </summary>
public class ExecuteMission : BaseBehaviour
{
	/// <summary>
	/// 必須音リソース群
	/// </summary>
	public static readonly SoundController.SOUND[] LoadSoundResources = new [] {
		SoundController.SOUND.BGM_Title,
		SoundController.SOUND.BGM_Main,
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
		SoundController.SOUND.SE30_Collision_Middle,
		SoundController.SOUND.SE31_Collision_High,
		SoundController.SOUND.SE33_CountDown,
		SoundController.SOUND.SE34_WARNING_1,
		SoundController.SOUND.SE34_WARNING_2,
		SoundController.SOUND.SE36_Get_Material_2,
		SoundController.SOUND.SE32_Physical_Attack,
		SoundController.SOUND.SE04_SE_LoginID_INPUT_OK,
		SoundController.SOUND.SE38_TelmerioLevelUp
	};

	/// <summary>
	/// ダメージ表示フォント種別(敵)
	/// </summary>
	private const int DMG_ENEMY = 1;
	/// <summary>
	/// ダメージ表示フォント種別(プレイヤー)
	/// </summary>
	private const int DMG_PLAYER = 2;
	/// <summary>
	/// ダメージ表示フレーム数
	/// </summary>
	private const int DMGCOUNT_DISPCOUNT = 20;

	/// <summary>
	/// ミッションシーン音声データ制御
	/// </summary>
	private void LoadSound()
	{
		// Registers each entry of the static LoadSoundResources array with the shared
		// SoundController. unLoadSound walks the same array, so a sound added there is covered by
		// both load and release.
		foreach (SoundController.SOUND LoadSoundResource in LoadSoundResources)
		{
			SoundController.getInstance().LoadResource(LoadSoundResource);
		}
	}

	/// <summary>
	/// ミッションシーン音声データ破棄
	/// </summary>
	private void unLoadSound()
	{
		// Releases the same list that LoadSound registers. SceneChange and the retire callback
		// call this before leaving the scene.
		foreach (SoundController.SOUND LoadSoundResource in LoadSoundResources)
		{
			SoundController.getInstance().unLoadResource(LoadSoundResource);
		}
	}

	/// <summary>
	/// 必須エフェクトリソース群
	/// </summary>
	private List<EffectObject.EFFECT_TYPE> LoadEffectResource =
	new List<EffectObject.EFFECT_TYPE>()
	{
		EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL,
		EffectObject.EFFECT_TYPE.N_DIRECTEFFECT_A,
		EffectObject.EFFECT_TYPE.N_DIRECTEFFECT_B,
		EffectObject.EFFECT_TYPE.N_EXPLOSION_NORMAL,
		EffectObject.EFFECT_TYPE.N_SPECIAL_ACTION,
		EffectObject.EFFECT_TYPE.N_SPECIAL_CHARGE,
		EffectObject.EFFECT_TYPE.N_SPECIAL_STATUSUP_EFFECT,
		EffectObject.EFFECT_TYPE.N_MATERIAL,
	};

	/// <summary>
	/// ミッションシーンエフェクトデータ制御
	/// </summary>
	private void LoadEffect()
	{
		// Loads each effect type in LoadEffectResource through EffectObject. Start calls this
		// before InitializeExecuteMission builds the map and characters.
		foreach (EffectObject.EFFECT_TYPE eft in this.LoadEffectResource)
		{
			EffectObject.LoadResource(eft);
		}
	}

	/// <summary>
	///  ミッションシーンエフェクトデータ破棄
	/// </summary>
	private void unLoadEffect()
	{
		// Mirrors LoadEffect over the same list. Both callers follow it with
		// EffectObject.ClearPool.
		foreach (EffectObject.EFFECT_TYPE eft in this.LoadEffectResource)
		{
			EffectObject.unLoadResource(eft);
		}
	}

	/// <summary>
	/// レイヤーマスク間の当たり判定制限情報
	/// </summary>
	private List<LayerMaskSupport.LAYERMASK[]> IgnoreLayerCollisionPairs =
	new List<LayerMaskSupport.LAYERMASK[]>()
	{
		new [] { LayerMaskSupport.LAYERMASK.ENEMY_OBJECT, LayerMaskSupport.LAYERMASK.ENEMY_OBJECT },
		new [] { LayerMaskSupport.LAYERMASK.PLAYER_OBJECT, LayerMaskSupport.LAYERMASK.PLAYER_BULLET },
		new [] { LayerMaskSupport.LAYERMASK.ENEMY_OBJECT, LayerMaskSupport.LAYERMASK.ENEMY_BULLET },
		new [] { LayerMaskSupport.LAYERMASK.PLAYER_BULLET, LayerMaskSupport.LAYERMASK.PLAYER_BULLET },
		new [] { LayerMaskSupport.LAYERMASK.ENEMY_BULLET, LayerMaskSupport.LAYERMASK.ENEMY_BULLET },
		new [] { LayerMaskSupport.LAYERMASK.ENEMY_BULLET, LayerMaskSupport.LAYERMASK.ENEMY_BULLET },
		new [] { LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL, LayerMaskSupport.LAYERMASK.PLAYER_BULLET_SPECIAL }
	};
	/// <summary>
	/// レイヤーマスク間あたり判定制限設定
	/// </summary>
	private void settingIgnoreLayerCollision()
	{
		// Passes each pair to LayerMaskSupport.ignoreLayerCollision as first and second element,
		// so every entry must hold at least two layers. Called once from InitializeExecuteMission,
		// after the player and map exist.
		foreach (LayerMaskSupport.LAYERMASK[] layer in this.IgnoreLayerCollisionPairs)
		{
			LayerMaskSupport.ignoreLayerCollision(layer[0], layer[1]);

		}
	}

	/// <summary>
	/// 同シーンにて使用するか
	/// </summary>
	private bool JointSceneEnable = true;

	/// <summary>
	/// TorraViaか
	/// </summary>
	private bool isTorraVia;

	/// <summary>
	/// 初期化済みか
	/// </summary>
	private bool isInitialized;

	/// <summary>
	/// ミッションステート
	/// </summary>
	private MISSION_STATE State;

	/// <summary>
	/// プレイヤーキャラクター制御
	/// </summary>
	private PlayerCharactor MyPlayer;
	/// <summary>
	/// プレイヤーステータスUI
	/// </summary>
	private UIPlayerStatus PlayerStatusUI;
	/// <summary>
	/// プレイヤーステータスUI位置調整
	/// </summary>
	private Vector3 PlayerStatusUIPositionAdjustment = new Vector3(-25f, -15f, 0f);

	/// <summary>
	/// カットイン制御
	/// </summary>
	private SpecialCutIn CutIn;

	/// <summary>
	/// 敵キャラクタリスト
	/// </summary>
	private List<EnemyCharactor> EnemyList = new List<EnemyCharactor>();
	/// <summary>
	/// 撃破敵キャラクタデッドエフェクト保存場所
	/// </summary>
	private GameObject EnemyDeadEffectRoot;

	/// <summary>
	/// ミッションスタート時刻
	/// </summary>
	private float MissionStartTime;
	/// <summary>
	/// ミッション制限時間
	/// </summary>
	private float MissionTimeLimit = 60.0f;
	/// <summary>
	/// ミッション距離制限
	/// </summary>
	private float MissionRoadLimit = 1000.0f;
	/// <summary>
	/// ミッションスコア
	/// </summary>
	private int MissionScore;

	/// <summary>
	/// フェードカウント
	/// </summary>
	private float fadecount = 0f;
	/// <summary>
	/// ゾイドドライブ演出作動判定
	/// </summary>
	private bool TransfarTrigger;
	/// <summary>
	/// ゾイドドライブ演出完了判定
	/// </summary>
	private bool IsTransfarTELMERIO;
	/// <summary>
	/// ゾイドドライブ演出用ゾイドオブジェクト
	/// </summary>
	private GameObject TransfarTELMERIOObj;
	/// <summary>
	/// タイトルイメージオブジェクト
	/// </summary>
	private GameObject TitleImage;
	/// <summary>
	/// ゾイドドライブ進捗カウント
	/// </summary>
	private int TelmerioInFrame = 0;

	/// <summary>
	/// アイテムドロップ制御
	/// </summary>
	private DropItemController ItemDropControl;
	/// <summary>
	/// マップ制御
	/// </summary>
	private MissionMapController MMC;

	/// <summary>
	/// GUIカメラ
	/// </summary>
	private Camera UICamera;
	/// <summary>
	/// ゲーム内UIルートオブジェクト
	/// </summary>
	private GameObject UIRootObject;
	/// <summary>
	/// メッセージプレート
	/// </summary>
	private MessagePlate MessagePlateObject;
	/// <summary>
	/// ゲーム内UI制御
	/// </summary>
	private GamePlayUIController UIControl;
	/// <summary>
	/// メッセージプレートリソース
	/// </summary>
	private List<GameObject> MessagePlateResource;

	/// <summary>
	/// UIルートに付属するカメラ
	/// </summary>
	private GameObject UIRootCamera;

	/// <summary>
	/// 編成に渡す、クリアに必要な条件
	/// </summary>
	private List<MissionClearConditionMasterData> NeedClearCondition;

	/// <summary>
	/// ゲームオーバー時制御群
	/// </summary>
	private bool GameOverisPlayerDead;
	/// <summary>
	/// ゲームオーバー時制御群
	/// </summary>
	private bool PlayerDeadGameOver;
	/// <summary>
	/// ゲームオーバー時制御群
	/// </summary>
	private bool PlayerDeadGameOverHole;
	/// <summary>
	/// ゲームオーバー時制御群
	/// </summary>
	private bool TimeUpGameOver;
	/// <summary>
	/// ゲームオーバー時制御群
	/// </summary>
	private bool MissionConditionfailed;
	/// <summary>
	/// ゲームオーバー時制御群
	/// </summary>
	private int PlayerDeadInterval = 60;
	/// <summary>
	/// ゲームオーバー時制御群
	/// </summary>
	private int FadeInStartInterval = 30;
	/// <summary>
	/// ゲームオーバー時制御群
	/// </summary>
	private int MessagePlateAnimationInterval;

	/// <summary>
	/// シーンチェンジ関連群
	/// </summary>
	private AsyncOperation SceneAsyncOperation;

	/// <summary>
	/// シーンチェンジ関連群
	/// </summary>
	private string NowScene = "Mission";
	/// <summary>
	/// AudioListenerオブジェクト
	/// </summary>
	private GameObject AudioListenerObject;
	/// <summary>
	/// コンボ計算
	/// </summary>
	private ComboCalculation Combo = new ComboCalculation();
	/// <summary>
	/// コンボ演出
	/// </summary>
	private ComboStatus ComboUI;
	/// <summary>
	/// ポーズ時間
	/// </summary>
	private float PauseTime;

	/// <summary>
	/// 残り時間演出
	/// </summary>
	private RemainTimeEffect[] RemainTimeEffects;

	/// <summary>
	/// Built in Start from the UI root camera, which may be null. Its TouchEventEnd is registered
	/// there as a touch-up handler, and OpenTutorialPop shows popups through it under UIRootObject.
	/// </summary>
	private MissionTutorialPopup _missionTutorialPopup;

	/// <summary>
	/// アプリケーション一時停止時処理
	/// </summary>
	/// <param name="pauseStatus">Pause status.</param>
	protected override void OnApplicationPause(bool pauseStatus)
	{
		// The base handler runs first. The pause window opens only while the mission is in PLAY,
		// only when no special cut-in effect is playing, and only on the pausing side of the
		// event. Resuming the application does nothing here.
		base.OnApplicationPause(pauseStatus);
		if (State != MISSION_STATE.PLAY)
		{
			return;
		}
		if (CutIn.PlayingEffect)
		{
			return;
		}
		if (pauseStatus)
		{
			UIControl.OpenPauseWindow(false);
		}
	}

	// Use this for initialization
	private void Start()
	{


		// GameObject.Find returns only active objects, so the shared UI root is switched on just
		// long enough to find its camera. The camera is then disabled and the root hidden again;
		// SceneChange and the retire callback turn both back on.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.SetActive(true);
		this.UIRootCamera = GameObject.Find("UI Root/Camera");
		if (this.UIRootCamera != null)
		{
			this.UIRootCamera.SetActive(false);
		}
		SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.SetActive(false);

		this._missionTutorialPopup = new MissionTutorialPopup(this.UIRootCamera);


		// Stops the island BGM before InitializeExecuteMission fades in the mission BGM, and
		// resets the mission shuffle counter.
		SoundController.getInstance().SoundStopBGM(SoundController.SOUND.BGM_Island);
		SingletonMonoBehaviour<UserDatas>.Instance.missionShuffleCount=0;

		// UpdateMain skips all game logic until InitializeExecuteMission sets this to true at its
		// end. If that method returns early, the flag stays false and the scene only handles input
		// messages.
		this.isInitialized = false;

		VolData.Init_Data();

		this.LoadEffect();


		// The title sprite exists only in TorraVia mode. UpdateMain destroys it on the swipe that
		// starts the entry animation.
		if (this.isTorraVia)
		{
			this.TitleImage = new GameObject("TitleImage");
			this.TitleImage.transform.parent = GameObject.Find("2D/GUI").transform;
			this.TitleImage.transform.localPosition = new Vector3(0f, 0f, 10f);
			this.TitleImage.AddComponent<SpriteRenderer>().sprite = Resources.Load("Graphics/Title", typeof(Sprite)) as Sprite;
		}


		// Parent object for enemy death effects, passed to ExploadNormalEnemy in UpdateMain.
		this.EnemyDeadEffectRoot = new GameObject();
        this.EnemyDeadEffectRoot.name = "EnemyDeadEffectRoot";
		this.EnemyDeadEffectRoot.transform.position = Vector3.zero;

		// Loads one prefab per path in MessagePlate.PlateResources, keeping their order. Game-over
		// code indexes this list by (int)MessagePlate.MESSAGE, and the clear path uses a fixed
		// index, so the order matters.
		this.MessagePlateResource = new List<GameObject>();
		foreach (string Platepath in MessagePlate.PlateResources)
		{
			this.MessagePlateResource.Add(Resources.Load(Platepath) as GameObject);
		}


		// Registered before CreatePlayerCharacter adds the player's own touch handlers.
		this.cmnSystem.addTouchUpDelegate(this._missionTutorialPopup.TouchEventEnd);

		// Reads player, enemy master, map and clear-condition data from the UserDatas and
		// MissionConditionDatas singletons. This call may load the Boss scene instead of leaving a
		// ready mission.
		InitializeExecuteMission(SingletonMonoBehaviour<UserDatas>.Instance.playerVo, SingletonMonoBehaviour<MissionConditionDatas>.Instance.EnemyMasterDatas, SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionMapLines, SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions);

		// Sends the start event for the selected mission id. It runs even when initialization
		// returned early or moved to the Boss scene.
		this.checkPartyTrackMission();
	}

	/// <summary>
	/// ミッションシーンの全体処理生成
	/// </summary>
	/// <param name="playerVo">Player vo.</param>
	/// <param name="_enemyMaster">Enemy master.</param>
	/// <param name="_mapLines">Map lines.</param>
	/// <param name="clearConditions">Clear conditions.</param>
	private void InitializeExecuteMission(PlayerVo playerVo, Dictionary<int, EnemyMasterData> _enemyMaster, List<MissionMapMasterData> _mapLines, List<MissionClearConditionMasterData> clearConditions)
	{
		// Clear conditions without a boss requirement (BossDefeat 0) drive this scene. Only when
		// none exist are boss conditions (BossDefeat 1) checked.
		this.NeedClearCondition = clearConditions.Where(d => d.BossDefeat == 0).ToList();
		if (this.NeedClearCondition == null || this.NeedClearCondition.Count <= 0)
		{
			//ザコ敵指定されたクリア条件が無い場合はボスクリア条件が存在するか確認
			this.NeedClearCondition = clearConditions.Where(d => d.BossDefeat == 1).ToList();

			if (this.NeedClearCondition == null || this.NeedClearCondition.Count <= 0)
			{
				//ボス敵指定されたクリア条件が無い場合という事は
				//クリア不可能のはずだが、ボススキップが不完全な場合クリア不可能にしてしまう為
				//ボスクリア条件が存在しない場合このまま次シーンへ移行
				//ボスが設定したクリア時間までの間に撃破しなかった場合でもシーン移行してしまう為
				return;
			}

			// Boss-only missions skip this scene entirely: the target is set and SceneChange loads
			// it at once, before any player or UI is created.
			SceneChangeSetting("Boss");
			SceneChange();
			return;
		}
		foreach (MissionClearConditionMasterData NeedCondition in this.NeedClearCondition)
		{
			CmnSystem.DebugLog(0,NeedCondition.ToString());
		}



        // LINQ Max throws on an empty sequence, but both lists are non-empty once the checks above
        // pass. The time limit is the largest OverTime over all conditions, boss ones included.
        // The road limit is the largest Mileage over the non-boss ones: for Mileage 500 and 800,
        // the player must reach z 800.
        MissionTimeLimit = clearConditions.Select(d => d.OverTime).Max();
        MissionRoadLimit = NeedClearCondition.Select(d => d.Mileage).Max();

		// The player must exist before the drop controller and the map, since both take it.
		MyPlayer = CreatePlayerCharacter(playerVo, MapEffecter.GetEffecter());
		ItemDropControl = new DropItemController(GameObject.Find("Chara").gameObject.transform, MyPlayer, ItemGetDelegate);
		// Preloads a drop prefab for every enemy master entry, not only for enemies placed on this
		// map.
		foreach (EnemyMasterData _d in SingletonMonoBehaviour<MissionConditionDatas>.Instance.EnemyMasterDatas.Values)
		{
			ItemDropControl.LoadItemPrefab(_d.DropItemID);
		}
		MMC = new MissionMapController();
		// InitializeMap fills EnemyList and the combo target list through ref. It receives the
		// camera's far clip distance rounded up, and EnemyCharacterDead as the callback for a
		// destroyed enemy.
		MMC.InitializeMap(SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType,ref EnemyList, ref Combo.ComboTargetCharacters, _mapLines, _enemyMaster, MyPlayer, Mathf.CeilToInt(MyPlayer.PlayerCamera.farClipPlane), EnemyCharacterDead);
		foreach (EnemyCharactor _ec in EnemyList)
		{
			// The dictionary indexer throws KeyNotFoundException if an enemy's CharaId has no
			// master entry.
			EnemyMasterData ems = SingletonMonoBehaviour<MissionConditionDatas>.Instance.EnemyMasterDatas[_ec.CharaId];
			CmnSystem.DebugLog(0, string.Format("[ ExecuteMission ] DropItemSettingCheck EnemyID:{0} DropItemID:{1} DropItemNum:{2} DropItemRate:{3}", _ec.CharaId, ems.DropItemID, ems.DropItemNum, ems.DropItemRate));
			// An enemy with DropItemID 0 drops nothing. Otherwise the roll passes when a value
			// drawn from 0 to 100 is not above DropItemRate: a rate of 30 passes about 30 percent
			// of the time, and 100 or more always passes. The roll is made once per enemy, at load
			// time.
			if (ems.DropItemID == 0)
			{
				continue;
			}
			if (UnityEngine.Random.Range(0f, 100f) > ems.DropItemRate)
			{
				continue;
			}
			CmnSystem.DebugLog(0, "[ ExecuteMission ] ItemDropCharacter!!");
			ItemDropControl.addItemDropCharacter( _ec, ems.DropItemID, ems.DropItemNum, ems.DropItemRate);
		}

		// A separate display model plays the entry animation while the real player stays hidden.
		// Subtracting (0, -22, 45) raises it 22 units and moves it 45 units back in z; UpdateMain
		// then moves it forward until z reaches 0.
		TransfarTELMERIOObj = DisplayCharacter.Create(playerVo, null).TelmerioModelObject;
		TransfarTELMERIOObj.transform.position = TransfarTELMERIOObj.transform.position - new Vector3(0f, -22f, 45f);
		CmnSystem.removePhotonObject(TransfarTELMERIOObj);


		TransfarTELMERIOObj.transform.parent = GameObject.Find("3D").transform;

		// Hides every renderer on the player and its children. UpdateMain re-enables the same set
		// when the entry animation ends.
		List<Renderer> prlist = new List<Renderer>();
		CmnSystem.getTypeComponentFromAllChildAndObject(MyPlayer.GetGameObject(), ref prlist);

		foreach (Renderer r in prlist)
		{
			r.gameObject.renderer.enabled = false;
		}

		// The start time is set again when PLAY begins, so entry time is not charged to the
		// mission.
		MissionStartTime = Time.time;
		State = MISSION_STATE.START;
		// TorraVia fades in the title BGM now and switches to the main BGM after the entry. Other
		// modes start the main BGM here.
		if (this.isTorraVia)
		{
			SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Title, 1f, SoundController.FADE_TYPE.IN,30,true);
		}
		else
		{
			SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Main, 1f, SoundController.FADE_TYPE.IN,30,true);

		}
		this.settingIgnoreLayerCollision();
		// Builds the mission UI and returns UICamera, UIRootObject, ComboUI, PlayerStatusUI,
		// RemainTimeEffects and CutIn through ref. UpdateMain uses all of these once isInitialized
		// is set below. The delegate is the retire cleanup: it repeats SceneChange's teardown but
		// loads no scene itself.
		UIControl = GamePlayUIController.CreateAndSettingMissionUI(this, clearConditions, ref this.UICamera, ref this.UIRootObject, ref this.ComboUI, ref this.PlayerStatusUI, ref this.RemainTimeEffects, ref this.CutIn, GameObject.Find("FadeTest").gameObject, MyPlayer, EnemyList, delegate
		{
			// ミッションリタイア時の後処理
			SingletonMonoBehaviour<UserDatas>.Instance.ResetTreasureList();
			SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.SetActive(true);
			if (this.UIRootCamera != null)
			{
				this.UIRootCamera.SetActive(true);
			}
			SoundController.getInstance().SoundStopBGM(SoundController.SOUND.BGM_Main);
			this.unLoadSound();
			this.unLoadEffect();
			EffectObject.ClearPool();
		});

		UIControl.UpdateUI_Distance(Mathf.FloorToInt(MyPlayer.CharacterTransform.position.z));
		// A limit of 0 means no time limit. The first argument is then false, and UpdateMain never
		// triggers time-up or countdown effects.
		UIControl.UpdateUI_Time(!(MissionTimeLimit == 0f), MissionTimeLimit, Time.time - PauseTime - MissionStartTime);
		// Input stays off through the entry animation and is switched on when PLAY begins.
		UIControl.EnableInput = false;
		this.isInitialized = true;
		// Tells the message queue the mission has started; GamePauseEnable is sent only when PLAY
		// begins.
		SendApplicationMessageToSmartphoneQueue("MissionStart", true);
		// Renamed after every setup Find for "Chara" has run, so later GameObject.Find calls for
		// "Player" or "Chara" no longer match these objects.
		GameObject.Find("Player").gameObject.name = (GameObject.Find("Player").gameObject.name + "_");
		GameObject.Find("Chara").gameObject.name = (GameObject.Find("Chara").gameObject.name + "_");
		// Sets the first unseen tutorial index. Until it runs, opendTutorialPopIndex stays at the
		// key count and no tutorial opens.
		InitializeTutorialPop();
	}
	/// <summary>
	/// Popups are parented under UIRootObject, which exists only after InitializeExecuteMission has
	/// built the UI.
	/// </summary>
	private void OpenTutorialPop( MissionTutorialPopup.MISSION_TUTORIAL_TYPE type){
		this._missionTutorialPopup.OpenTutorialPop(type, this.UIRootObject );
	}

	/// <summary>
	/// プレイヤーキャラクタ生成
	/// </summary>
	/// <returns>The player character.</returns>
	/// <param name="_vo">Vo.</param>
	/// <param name="_mEffe">_m effe.</param>
	private PlayerCharactor CreatePlayerCharacter(PlayerVo _vo, MapEffecter _mEffe)
	{
		// Builds the player from PlayerVo in this order: base status, speed curve, starting
		// special gauge and charge speed, then height by type, callbacks, touch handlers, model
		// color and weapons.
		PlayerCharactor _pc = new PlayerCharactor(_vo.id, _vo.name, _vo.model_name, "Player", Vector3.zero, _mEffe, 0);

		_pc.SetDefaultStatus(new Status(_vo.life, _vo.skill_id, _vo.atk, _vo.def, _vo.speed));
		_pc.SetSpeed(_vo.InitialVelocity, _vo.TopSpeed, _vo.VariableSpeed);

		_pc.addSpecialGaugeNum(_vo.base_sp);
		_pc.UseSpecialGaugeChargeSpeed = _vo.agility;

		_pc.TelmerioType = (TELMERIO_TYPE)_vo.type;
		// The six sky and sea types get an extra vertical offset of
		// Charactor.FlyingcharacterPosition; every other type keeps the default position.
		if (_pc.TelmerioType == TELMERIO_TYPE.SKY_POWER || _pc.TelmerioType == TELMERIO_TYPE.SKY_DEFENCE || _pc.TelmerioType == TELMERIO_TYPE.SKY_SPEED ||
			_pc.TelmerioType == TELMERIO_TYPE.SEA_POWER || _pc.TelmerioType == TELMERIO_TYPE.SEA_DEFENCE || _pc.TelmerioType == TELMERIO_TYPE.SEA_SPEED)
		{
			_pc.setAdditionCharacterPosition(new Vector3(0f, Charactor.FlyingcharacterPosition, 0f));
		}


		// Death and falling into a hole route to PlayerDeadEvent and PlayerHoleDeadEvent, which
		// switch the mission to GAMEOVER.
		_pc.setDeadDelegate(PlayerDeadEvent);
		_pc.setHoleCollisionDelegate(PlayerHoleDeadEvent);
		
		//端末長押しで一定時間後に知らせるのに使用
		this.cmnSystem.addStationaryDelegate(_pc.StationaryDelegate);
		// The player receives touch-down and touch-up events from the shared CmnSystem and keeps a
		// reference to it.
		this.cmnSystem.addTouchDownDelegate(_pc.TouchEventBegin);
		this.cmnSystem.addTouchUpDelegate(_pc.TouchEventEnd);
		_pc.cmnSystem = this.cmnSystem;

		SingletonMonoBehaviour<TelmerioUtil>.Instance.setModelColor(SingletonMonoBehaviour<UserDatas>.Instance.missionUserData.playerColorNum, _pc.GetGameObject(), _vo.model_name);

		foreach (WeaponVo _wvo in _vo.weaponList)
		{
			//// 試験的に、スタンドアローンでプレイヤーのみ装備する武器を撃たないようにする
			if (_wvo.Type == WEAPONCATEGORY.DIRECTATTACK_PLAYERWEAPON)
			{
				continue;
			}
			// Each remaining weapon is created for this player. The special weapon is kept apart
			// by setSPWeapon and fired through the cut-in in UpdateMain.
			_pc.AddWeapon(Weapon.CreateWeapon(_pc, _wvo));
		}
		_pc.setSPWeapon(Weapon.CreateWeapon(_pc, _vo, 0));
		return _pc;
	}

	public override void UpdateMain()
	{
		// Input state and received messages are handled every frame, before the initialization and
		// pause checks, so pause, close and retire requests still work while paused.
		this.cmnSystem.SetKeypadUpdateStates();
		this.cmnSystem.SetInputStatus();
		
		
		if (BaseBehaviour.recvMessage != string.Empty)
			{
				if(BaseBehaviour.recvMessage == "GamePauseOpen")
				{
					// Replies with success or failure depending on whether OpenPauseWindow reports
					// that it opened.
					this.SendApplicationMessageToSmartphoneQueue( this.UIControl.OpenPauseWindow() == true ? "GamePauseOpenSuccess" :"GamePauseOpenFailed" ,true);
				}
				else if(BaseBehaviour.recvMessage == "GamePauseClose")
				{
					this.UIControl.ClosePauseWindow();
				}
				else if(BaseBehaviour.recvMessage == "GamePauseRetire")
				{
					this.UIControl.RetireMission();
				}
			}
		if (!isInitialized)
		{
			return;
		}
		// While paused, the frame time is added to PauseTime, which every elapsed-time calculation
		// subtracts, and nothing else advances.
		if (PauseControllBehaviour.Pause == true)
		{
			PauseTime += Time.deltaTime;
			return;
		}
		// Map streaming and combo timing update in every state once the scene is initialized and
		// unpaused, including START, CLEAR and GAMEOVER.
		MMC.UpdateMap(ref EnemyList, ref Combo.ComboTargetCharacters, MyPlayer);
		// コンボ処理更新
		Combo.ComboUpdate(MyPlayer);
		// START runs the entry sequence. TorraVia waits for a swipe and removes the title image;
		// other modes begin at once. TransfarTrigger makes the trigger fire only once.
		if (State == MISSION_STATE.START && IsTransfarTELMERIO == false)
		{
			if (TransfarTrigger == false && isTorraVia && cmnSystem.GetInputStatus() == CmnSystem.INPUTSTATUS.SWIPE)
			{
				TransfarTrigger = true;
				Destroy(TitleImage);

				if (TransfarTELMERIOObj != null)
				{
					TransfarTELMERIOObj.GetComponent<Animator>().SetTrigger(Animator.StringToHash("ToDive"));
				}
				// The arrival jingle plays and, in TorraVia, the title BGM fades out; the main BGM
				// fades in when the model arrives.
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE11_JINGLE_TELMERIO_ArrivalP3);
				SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Title, 1f, SoundController.FADE_TYPE.OUT,10,true);

				UIControl.UIPartsSlideInSetting();
			}
			if (TransfarTrigger == false && !isTorraVia)
			{
				TransfarTrigger = true;
				if (TransfarTELMERIOObj != null)
				{
					TransfarTELMERIOObj.GetComponent<Animator>().SetTrigger(Animator.StringToHash("ToDive"));
				}
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE11_JINGLE_TELMERIO_ArrivalP3);
				UIControl.UIPartsSlideInSetting();
			}
			if (TransfarTrigger == true)
			{
				// Each frame moves the model 1 unit forward in z and down 0.327 units for the
				// first 30 frames, then 0.654 units. Starting at z -45, it arrives after 45
				// frames, having dropped 30 × 0.327 + 15 × 0.654, about 19.6 units.
				Vector3 transfarPos = TransfarTELMERIOObj.transform.position;
				if (transfarPos.z < 0f)
				{
					TransfarTELMERIOObj.transform.position += new Vector3(0f, -0.327f * (TelmerioInFrame<30?1:2), 1f);
					TelmerioInFrame++;
				}
				else
				{
					if (this.isTorraVia)
					{
						SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Main, 1f, SoundController.FADE_TYPE.IN,10,true);
					}

					// Arrival ends START. Input turns on, the gauges are shown, the real player's
					// renderers are restored, the display model is destroyed, the mission data
					// cut-in is added and the clock restarts for PLAY.
					IsTransfarTELMERIO = true;
					UIControl.EnableInput = true;

					PlayerStatusUI.changeUseBarActive(true, true, true, true);
					PlayerStatusUI.setSPGaugeScale((MyPlayer.SpecialGaugeNum * 1f) / (MyPlayer.SPGaugeMax * 1f));
					PlayerStatusUI.setUseSPGaugeScale(0f, true);

					List<Renderer> prlist = new List<Renderer>();
					CmnSystem.getTypeComponentFromAllChildAndObject(MyPlayer.GetGameObject(), ref prlist);

					foreach (Renderer r in prlist)
					{
						r.gameObject.renderer.enabled = true;
					}

					UnityEngine.Object.Destroy(TransfarTELMERIOObj.gameObject);

					UIMissionDataCutIn _cutIN = UIMissionDataCutIn.CreateMissionDataCutIn("");
					
					_cutIN.gameObject.transform.parent = UIRootObject.transform;
					_cutIN.transform.localPosition = new Vector3(0f, 0f, 8f);
					_cutIN.transform.localScale = new Vector3(1f, 1f, 1f);
					
					MissionStartTime = Time.time;
					State = MISSION_STATE.PLAY;
					SendApplicationMessageToSmartphoneQueue("GamePauseEnable", true);
				}
			}
			// Until the entry finishes, the rest of the frame (enemies, UI, player) is skipped.
			if (IsTransfarTELMERIO == false)
			{
				return;
			}

		}

		// 敵オブジェクトの制御更新
		EnemyList.Sort(
		delegate(EnemyCharactor a, EnemyCharactor b)
		{
			// Sorts enemies by ascending z so the loop below can stop at the first enemy beyond
			// the camera's far clip plane.
			return Mathf.FloorToInt(a.CharacterTransform.position.z - b.CharacterTransform.position.z);
		});
		// Enemies to drop are collected here and removed after the loop, because removing from a
		// List during foreach throws InvalidOperationException.
		List<EnemyCharactor> releaceCharacter = new List<EnemyCharactor>();
		foreach (EnemyCharactor _ec in EnemyList)
		{
			// カメラの描画範囲より先の敵は処理しない
			if (_ec.CharacterTransform.position.z > MyPlayer.CharacterTransform.position.z + MyPlayer.PlayerCamera.farClipPlane)
			{
				// Because of the sort, every later enemy is farther still, so the loop ends here.
				break;
			}
				// フィールドオブジェクト敵はターゲットゲージ表示しない
				if (_ec.AIType != ENEMYAI.NONACTION_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.NONACTION_CANNOT_TARGET_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.NONACTION_NOROTATION_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_LOW_NONACTION_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_LOW_NONACTION_CANNOT_TARGET_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_LOW_NONACTION_NOROTATION_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_LOW_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_MIDDLE_NONACTION_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_MIDDLE_NONACTION_CANNOT_TARGET_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_MIDDLE_NONACTION_NOROTATION_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_MIDDLE_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_HIGH_NONACTION_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_HIGH_NONACTION_CANNOT_TARGET_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_HIGH_NONACTION_NOROTATION_FIELDOBJECT
				    && _ec.AIType != ENEMYAI.FLY_HIGH_NONACTION_NOROTATION_CANNOT_TARGET_FIELDOBJECT)
				{
					// Only non-field-object enemies show an HP gauge and damage numbers. Outside
					// PLAY, the gauge is drawn and then erased in the same frame.
					_ec.DisplayHPGauge(MyPlayer.PlayerCamera, UICamera);

					//敵に与えてたらダメージ数を表示
					int damage = _ec.GetDamageCount();
					if ( damage != 0)
					{
						StartCoroutine(DrawDamageCount( damage,
						                               _ec.ModelCenterObjectTransform.position ,
						                               MyPlayer.PlayerCamera,
						                               UICamera,
						                               DMG_ENEMY));
					}
					
					if (State != MISSION_STATE.PLAY)
					{
						_ec.EraseHPGauge();
					}
				}
			// A DEAD enemy explodes once, is marked LOST so it cannot explode again, and is queued
			// for removal. Any enemy with no life left skips AI and weapons.
			Status _status = _ec.GetStatus();
			if (_status.LiveStatus == Status.LIVE_STATUS.DEAD)
			{
				_ec.ExploadNormalEnemy(EnemyDeadEffectRoot);
				_status.LiveStatus = Status.LIVE_STATUS.LOST;
				_ec.SetStatus(_status);
				releaceCharacter.Add(_ec);
			}
			if (_status.LifePoint <= 0)
			{
				continue;
			}

			// Enemies flagged isNearReangeOutDelete activate at once. Others stay inactive until
			// their z is more than 20 units below the camera's z.
			if (_ec.Active == false && _ec.AI.isNearReangeOutDelete == true)
			{
				_ec.Active = true;
			}
			if (_ec.Active == false && _ec.AI.isNearReangeOutDelete == false)
			{
				if(_ec.CharacterTransform.position.z < this.MyPlayer.PlayerCamera.transform.position.z - 20f)
				{
					_ec.Active = true;
				}
			}
			_ec.CharacterUpdate();
			// An active enemy with isNearReangeOutDelete that falls behind the camera's z is
			// deactivated and removed instead of firing.
			if (_ec.Active == true && _ec.AI.isNearReangeOutDelete == true)
			{
				if (_ec.CharacterTransform.position.z < this.MyPlayer.PlayerCamera.transform.position.z)
				{
					_ec.Active = false;
					releaceCharacter.Add(_ec);
					continue;
				}
			}
			// Surviving enemies then decide whether to fire at the player.
			_ec.UseWeaponCheck(MyPlayer);
		}
		
		//後処理
		foreach (EnemyCharactor ec in releaceCharacter)
		{
			EnemyList.Remove(ec);
			ec.Active = false;
		}
		
		// UI処理更新
		Vector3 UIpos = Vector3.zero;
		UIpos = MyPlayer.CharacterTransform.position;
		// The status panel follows the player. The player's world position is converted to
		// viewport coordinates with UICamera, depth is forced to 10, and
		// PlayerStatusUIPositionAdjustment (-25, -15, 0) is added.
		Vector3 p = UICamera.WorldToViewportPoint(UIpos);
		p.z = 10;
		p += PlayerStatusUIPositionAdjustment;
		PlayerStatusUI.gameObject.transform.localPosition = p;
		if (State != MISSION_STATE.GAMEOVER)
		{
			// Distance stops updating once GAMEOVER is set, so the shown value freezes at the
			// point of failure.
			UIControl.UpdateUI_Distance(Mathf.FloorToInt(MyPlayer.CharacterTransform.position.z));
		}
		// The shown speed is NowSpeed × 30 × 60 × 60 / 1000, floored; a NowSpeed of 0.5 displays
		// 54.
		PlayerStatusUI.setSpeed(Mathf.FloorToInt((MyPlayer.GetStatus().NowSpeed * 30f * 60f * 60f) / 1000f));
		// The HP bar is current life over default life, so 30 of 120 gives 0.25.
		PlayerStatusUI.setHPGaugeScale((MyPlayer.GetStatus().LifePoint * 1f) / (MyPlayer.GetDefaultStatus().LifePoint * 1f));
		UIControl.UpdateUI_Score(MissionScore);

		//プレイヤーにダメージ与えてたら表示
		if(MyPlayer!=null)
		{
			int damage = MyPlayer.GetDamageCount();
			if ( damage != 0)
			{
				// Player damage numbers spawn at an offset of (-2, 5, 20) from the player's
				// position.
				StartCoroutine(DrawDamageCount( damage,
				                               MyPlayer.GetGameObject().transform.position+new Vector3(-2,5,20),
				                               MyPlayer.PlayerCamera,
				                               UICamera,
				                               DMG_PLAYER));
			}

			// The player updates after the enemies have acted, and the tutorial check reads the
			// updated z.
			MyPlayer.CharacterUpdate();
			
			Vector3 _CharaPos = MyPlayer.CharacterTransform.position;
			TutorialOpenCheck(_CharaPos.z);

			if(MyPlayer.GetStatus().LifePoint>0)
			{
				// Targets are enemies within the player's longest weapon range, compared by
				// squared distance; a range of 30 admits squared distances below 900. They are
				// tried nearest first, skipping inactive enemies, those behind the player in z,
				// and those with no life.
				List<EnemyCharactor> enemyList = EnemyList.Where(a => (a.CharacterTransform.position - MyPlayer.CharacterTransform.position).sqrMagnitude < MyPlayer.getMaxWeaponRange()*MyPlayer.getMaxWeaponRange()).ToList();
				enemyList.Sort(
				delegate(EnemyCharactor a, EnemyCharactor b)
				{
					return Mathf.FloorToInt((a.CharacterTransform.position - MyPlayer.CharacterTransform.position).sqrMagnitude - (b.CharacterTransform.position - MyPlayer.CharacterTransform.position).sqrMagnitude);
				});
				foreach (EnemyCharactor _ec in enemyList)
				{
					if (_ec.Active == false || _ec.CharacterTransform.position.z < MyPlayer.CharacterTransform.position.z || _ec.GetStatus().LifePoint <= 0)
					{
						continue;
					}
					MyPlayer.UseWeaponCheck(_ec);
				}
				// A special weapon request (any index other than -1) starts the cut-in. The weapon
				// fires in its callback against the enemy list converted to Charactor, with the
				// player as the only ally.
				if (MyPlayer.UseSpecialWeaponIndex != -1)
				{
					CutIn.StartCutIN(true, true, delegate
					{
						List<Charactor> pList = new List<Charactor>();
						pList.Add(MyPlayer);
						MyPlayer.UseSpecialWeapon(pList, EnemyList.ConvertAll(delegate(EnemyCharactor e) { return (Charactor) e; }));
					});
				}
			}
		}

		// ミッションクリア中処理
		if (State == MISSION_STATE.CLEAR)
		{
			// CLEAR first waits out the finish plate's frame count, then fades the FadeTest sprite
			// to black at 0.02 per frame (about 50 frames) before SceneChange. When moving to the
			// Boss stage no plate is made, so the counter is not positive and the fade starts at
			// once.
			if ((MessagePlateAnimationInterval -= 1) > 0)
			{
				return;
			}

			if (fadecount < 1f)
			{
				GameObject.Find("FadeTest").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, fadecount);
				fadecount += 0.02f;
				return;
			}
			SceneChange();
			return;
		}

		// ゲームオーバー中処理
		if (State == MISSION_STATE.GAMEOVER)
		{
			// GAMEOVER runs in this order: wait for the hole camera animation if the player fell;
			// hide a dead player's object once; wait PlayerDeadInterval (60) frames after a death;
			// show the message plate once and wait out its animation; play the jingle; wait
			// FadeInStartInterval (30) frames; fade to black. Last, it fades out the BGM, resets
			// the treasure list and changes scene.
			if (PlayerDeadGameOverHole)
			{
				if (MyPlayer.HoleDeadCameraAnimation() != true)
				{
					return;
				}
			}
			if (this.GameOverisPlayerDead)
			{
				MyPlayer.GetGameObject().SetActive(false);
				this.GameOverisPlayerDead = false;
			}
			if (PlayerDeadGameOver)
			{
				if ((PlayerDeadInterval -= 1) > 0)
				{
					return;
				}
			}
			// These flags are cleared once the plate is created, so the plate is built only on the
			// first frame that reaches here.
			if (PlayerDeadGameOver || PlayerDeadGameOverHole || TimeUpGameOver || MissionConditionfailed)
			{
		
				// Plate 0 covers death, hole and failed conditions, and plate 1 covers time-up.
				// The same index picks the resource, the animation and its length.
				MessagePlate.MESSAGE MessageIndex =(MessagePlate.MESSAGE)((PlayerDeadGameOver || PlayerDeadGameOverHole || MissionConditionfailed) ? 0 : 1);
				this.MessagePlateObject = MessagePlate.CreateMessagePlate(MessageIndex, this.MessagePlateResource[(int)MessageIndex]);
				this.MessagePlateObject.gameObject.transform.parent = this.UIRootObject.transform;
				this.MessagePlateObject.gameObject.transform.localPosition = Vector3.zero;
				this.MessagePlateObject.AnimationPlay((MessagePlate.ANIMATION)((PlayerDeadGameOver || PlayerDeadGameOverHole || MissionConditionfailed) ? 0 : 1));
				// The plate time is multiplied by 30 to count update frames: a time of 2.5 gives
				// 75 frames.
				this.MessagePlateAnimationInterval = Mathf.FloorToInt(MessagePlate.PlateAnimationTimes[(int)MessageIndex] * 30f);
				PlayerDeadGameOver = false;
				PlayerDeadGameOverHole = false;
				TimeUpGameOver = false;
				MissionConditionfailed = false;
			}

			if ((MessagePlateAnimationInterval -= 1) > 0)
			{
				return;
			}
			// The counter keeps going negative after reaching 0, so the jingle plays only on the
			// frame it hits 0.
			if (MessagePlateAnimationInterval == 0)
			{
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE21_JINGLE_GameOver);
			}

			if ((FadeInStartInterval -= 1) > 0)
			{
				return;
			}

			// This fade writes the renderer's material colour, while the CLEAR fade writes the
			// SpriteRenderer colour.
			if (fadecount < 1f)
			{
				GameObject.Find("FadeTest").renderer.material.color = new Color(0f, 0f, 0f, fadecount);
				fadecount += 0.02f;
				return;
			}
			SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Main, 1f, SoundController.FADE_TYPE.OUT,10,true);
			SingletonMonoBehaviour<UserDatas>.Instance.ResetTreasureList();
			SceneChange();
			return;
		}

		// ミッションクリア未完了時の処理
		if (State == MISSION_STATE.PLAY)
		{
			//ミッションクリアしてるかチェック
			CheckMissionClear();

			//必殺ゲージUI反映
			PlayerStatusUI.setSPGaugeScale((MyPlayer.SpecialGaugeNum * 1f) / (MyPlayer.SPGaugeMax * 1f));
			PlayerStatusUI.setUseSPGaugeScale((MyPlayer.UseSpecialGauge * 1f) / (MyPlayer.SPGaugeMax * 1f), false);

			// UI制御
			UIControl.UpdateUI_Time(!(MissionTimeLimit == 0f), MissionTimeLimit, Time.time - PauseTime - MissionStartTime);
			// time is the number of seconds remaining. With a 60 second limit and 51 seconds
			// elapsed, time is 9 and effect 3 starts. Because the branches are else-if, at most
			// one effect starts per frame, and time-up applies only when TimeOverIsGameOver is
			// set.
			float time = (MissionTimeLimit - (Time.time - PauseTime - MissionStartTime));
			if (MissionTimeLimit > 0f && SingletonMonoBehaviour<MissionConditionDatas>.Instance.TimeOverIsGameOver && time < 0f)
			{
				// Time-up sets the Result target, makes the player and every enemy immune to
				// damage, and records the remaining time, now negative, as the result time.
				SceneChangeSetting("Result");
				State = MISSION_STATE.GAMEOVER;
				UIControl.EnableInput = false;
				MyPlayer.SetNonDamageFrame(9000, true);
				TimeUpGameOver = true;

				PlayerStatusUI.changeUseBarActive(false, false, false, false);
				CreateMissionResult(time, (MyPlayer.GetStatus().LifePoint * 1f), MissionScore, false, false);
				foreach (EnemyCharactor _ec in EnemyList)
				{
					_ec.SetNonDamageFrame(9000, true);
				}
				SendApplicationMessageToSmartphoneQueue("GamePauseDisable",true);

			}
			else if (MissionTimeLimit > 0f && time < 1f && !RemainTimeEffects[0].isStart)
			{
				RemainTimeEffects[0].AnimationStart();
			}
			else if (MissionTimeLimit > 0f && time < 2f && !RemainTimeEffects[1].isStart)
			{
				RemainTimeEffects[1].AnimationStart();
			}
			else if (MissionTimeLimit > 0f && time < 3f && !RemainTimeEffects[2].isStart)
			{
				RemainTimeEffects[2].AnimationStart();
			}
			else if (MissionTimeLimit > 0f && time < 10f && !RemainTimeEffects[3].isStart)
			{
				RemainTimeEffects[3].AnimationStart();
			}
			return;
		}
	}

	/// <summary>
	/// Parent for damage numbers under UIRootObject, created on first use and shared by all
	/// DrawDamageCount coroutines.
	/// </summary>
	private GameObject damageCountRoot;
	/// <summary>
	/// Coroutine that shows one damage number for DMGCOUNT_DISPCOUNT frames. Each frame it maps the
	/// world position through the target camera's viewport into the GUI camera's world space,
	/// shifts x by 300 plus a random offset fixed for its life, divides z by 32, lifts it 0.1 units
	/// per elapsed frame and lowers its alpha.
	/// </summary>
	private IEnumerator DrawDamageCount ( int num , Vector3 objpos , Camera target , Camera gui , int fonttype )
	{
		if ( damageCountRoot == null )
		{
			damageCountRoot = new GameObject ( "DamageCountRoot" ) ;
			damageCountRoot.transform.parent = UIRootObject.transform ;
			damageCountRoot.transform.localPosition = Vector3.zero ;
		}
		
		Vector3 guipos = gui.ViewportToWorldPoint ( target.WorldToViewportPoint ( objpos ) ) ;
		float ofsx = UnityEngine.Random.Range ( -1.5f , 1.5f ) ;
		guipos.x += 300 + ofsx;
		guipos.z /= 32 ;
		
		// Player numbers use scale 12 and enemy numbers scale 8. fonttype also picks the texture
		// by suffix, so 1 and 2 load mission_number_01 and mission_number_02.
		float scale = fonttype == DMG_PLAYER ? 12 : 8;
		
		GameObject damageCount = new GameObject ( "DamageCount" + num ) ;
		damageCount.transform.parent = damageCountRoot.transform ;
		damageCount.transform.localPosition = guipos ;
		damageCount.transform.localScale = new Vector3( scale , scale );
		SpritePlateController dmgsprite = damageCount.AddComponent< SpritePlateController >() ;
		dmgsprite.Initialize( SPRITEPLATE_ANCHOR.CENTER , "Textures/Number/mission_number_0"+fonttype , 0.3f , 0 , null , 0 , 0f ) ;
		
		dmgsprite.SpriteSetFromString ( num.ToString() ) ;
		
		for ( int cnt = 0 ; cnt < DMGCOUNT_DISPCOUNT ; ++cnt )
		{
			guipos = gui.ViewportToWorldPoint ( target.WorldToViewportPoint ( objpos ) ) ;
			guipos.x += 300 + ofsx;
			guipos.z /= 32 ;
			
			damageCount.transform.localPosition = guipos + new Vector3( 0 , 0.1f * cnt , 0 );
			
			// Alpha is (20 - cnt) × 12: 240 on the first frame and 12 on the last, so the byte
			// cast never wraps.
			dmgsprite.SpriteChangeColor( new Color32 ( 255 , 255 , 255 , (byte) ( ( DMGCOUNT_DISPCOUNT - cnt ) * 12 ) ) );
			
			yield return null ;
		}
		// Destroys only this number after its last frame; the shared root stays.
		Destroy ( damageCount ) ;
	}
	/// <summary>
	/// ミッション達成確認
	/// </summary>
	private void CheckMissionClear()
	{
		// Clear is by distance only: with a positive road limit, reaching z MissionRoadLimit ends
		// the mission, and a limit of 0 or less never clears here. Both JointSceneEnable branches
		// pick Boss when MoveBossStage is set and Result otherwise.
		if (MissionRoadLimit > 0f)
		{
			if (MyPlayer.CharacterTransform.position.z >= MissionRoadLimit)
			{
				if (JointSceneEnable)
				{
					if (SingletonMonoBehaviour<MissionConditionDatas>.Instance.MoveBossStage)
					{//ボスステージへ
						SceneChangeSetting("Boss");
					}
					else
					{//結果リザルトステージへ
						SceneChangeSetting("Result");
					}


				}
				else
				{
					if (SingletonMonoBehaviour<MissionConditionDatas>.Instance.MoveBossStage)
					{//ボスステージへ
						SceneChangeSetting("Boss");
					}
					else
					{//結果リザルトステージへ
						SceneChangeSetting("Result");
					}
				

				}
	
				// CheckMissionClear is called only in PLAY, so switching to CLEAR stops further
				// checks.
				State = MISSION_STATE.CLEAR;
				UIControl.EnableInput = false;

				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE20_JINGLE_GameClear, 1f, false);

				MyPlayer.SetNonDamageFrame(999, true);
				MyPlayer.FinishCameraAction(delegate
				{
				});

				PlayerStatusUI.changeUseBarActive(false, false, false, false);

				SendApplicationMessageToSmartphoneQueue("GamePauseDisable",true);
				// Without a boss stage, the finish plate plays and the final result is recorded
				// with the combo UI's perfect flag. With a boss stage, carry-over data is saved
				// instead: time, score, damage taken (default minus current life, so 120 and 85
				// give 35), special gauge and color.
				if (!SingletonMonoBehaviour<MissionConditionDatas>.Instance.MoveBossStage)
				{
					MessagePlateObject = MessagePlate.CreateMessagePlate(MessagePlate.MESSAGE.FINISH_ZOOMOUT, MessagePlateResource[6]);
					MessagePlateObject.gameObject.transform.parent = UIRootObject.transform;
					MessagePlateObject.gameObject.transform.localPosition = new Vector3(0, -21, 0);
					MessagePlateObject.AnimationPlay(MessagePlate.ANIMATION.IN_UP_ZOOMOUT);
					MessagePlateAnimationInterval = Mathf.FloorToInt(MessagePlate.PlateAnimationTimes[3] * 30);

					CreateMissionResult(Time.time - PauseTime - MissionStartTime, (MyPlayer.GetStatus().LifePoint * 1f), MissionScore, true, ComboUI.GotPerfect);
				}
				else
				{
					CreateDeliveryData(Time.time - PauseTime - MissionStartTime, MissionScore, (MyPlayer.GetDefaultStatus().LifePoint) - MyPlayer.GetStatus().LifePoint, MyPlayer.SpecialGaugeNum, SingletonMonoBehaviour<UserDatas>.Instance.missionUserData.playerColorNum);
				}

			}
		}
	}

	/// <summary>
	/// プレイヤーキャラクター撃破時動作
	/// </summary>
	/// <param name="_character">_character.</param>
	private void PlayerDeadEvent(Charactor _character)
	{
		// ステートがPlayでない場合ゲームオーバー等の処理に入ってるのでリターン
		if (State != MISSION_STATE.PLAY)
		{
			return;
		}

		// The PLAY guard above means only the first failure is handled. The result gets the
		// remaining time, limit minus elapsed; with a 60 second limit and 40 elapsed, playingTime
		// becomes 20 and clearTime 40.
		State = MISSION_STATE.GAMEOVER;
		UIControl.EnableInput = false;
		PlayerDeadGameOver = true;
		GameOverisPlayerDead = true;

		PlayerStatusUI.changeUseBarActive(false, false, false, false);
		CreateMissionResult(MissionTimeLimit - (Time.time - PauseTime - MissionStartTime), (MyPlayer.GetStatus().LifePoint * 1f), MissionScore, false, false);
		SendApplicationMessageToSmartphoneQueue("GamePauseDisable",true);
		SceneChangeSetting("Result");
	}

	/// <summary>
	/// プレイヤー穴に落下時動作
	/// </summary>
	private void PlayerHoleDeadEvent()
	{
		// Same guard as PlayerDeadEvent, so a hole fall after another failure is ignored.
		if (State != MISSION_STATE.PLAY)
		{
			return;
		}

		State = MISSION_STATE.GAMEOVER;
		UIControl.EnableInput = false;
		PlayerDeadGameOverHole = true;

		PlayerStatusUI.changeUseBarActive(false, false, false, false);
		// Life is forced to 0 so the HP bar empties and UpdateMain's targeting block stops. The
		// result records 0 life.
		Status _playerStatus = MyPlayer.GetStatus();
		_playerStatus.LifePoint = 0;
		MyPlayer.SetStatus(_playerStatus);

		CreateMissionResult(MissionTimeLimit - (Time.time - PauseTime - MissionStartTime), 0f, MissionScore, false, false);
		SendApplicationMessageToSmartphoneQueue("GamePauseDisable",true);
		SceneChangeSetting("Result");
	}

	/// <summary>
	/// 敵キャラクター撃破時動作
	/// </summary>
	/// <param name="_character">_character.</param>
	private void EnemyCharacterDead(Charactor _character)
	{
		
		// _character must be an EnemyCharactor, since the as-cast yields null otherwise. Earned
		// score is Score × combo rate rounded up, so 100 × 1.234 gives 124, and it is computed
		// before the combo count is shown below.
		EnemyCharactor enemyCharacter = _character as EnemyCharactor;
		//クエスト関連情報蓄積
		SingletonMonoBehaviour<UserDatas>.Instance.AddDestroyEnemyId(_character.CharaId);
		//アイテムドロップ動作
		ItemDropControl.ItemDrop(enemyCharacter);
		//スコアを与えてからコンボ数の更新(獲得スコアの計算)
		//獲得スコアの計上
		int earnScore = Mathf.CeilToInt((enemyCharacter.Score * Combo.GetComboRate(_character)));
		// Score accumulates in every state; it reaches the result only through the
		// CreateMissionResult or CreateDeliveryData calls.
		MissionScore += earnScore;
		//敵撃破情報UI反映
		UIControl.UpdateUI_KillEnemyNum(_character.CharaId, SingletonMonoBehaviour<UserDatas>.Instance.GetDestroyEnemyCount(_character.CharaId), enemyCharacter.AI.isBoss);
		//獲得スコア表示
		UIControl.CreateScoreAnimationPlate(earnScore);
		//コンボ表示
		ComboUI.SetComboCount(Combo.NowComboCount);
	}

	/// <summary>
	/// ミッション結果データの作成
	/// </summary>
	/// <param name="_clearTime"></param>
	/// <param name="_lifePoint"></param>
	/// <param name="_score"></param>
	/// <param name="_clear"></param>
	private void CreateMissionResult(float _clearTime, float _lifePoint, int _score, bool _clear, bool _perfect = false)
	{
		// _clearTime is stored as given and also subtracted from the limit. On clear the caller
		// passes elapsed time, so clearTime becomes the time left; on failure callers pass the
		// time left, so clearTime becomes the elapsed time.
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playingTime = _clearTime;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.clearTime = MissionTimeLimit - _clearTime;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playerLifePoint = _lifePoint;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.killEnemyScore = _score;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear = _clear;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.perfect = _perfect;
	}
	/// <summary>
	/// ボス戦に引き継ぐデータを作成
	/// </summary>
	/// <param name="_missionPlayTime"></param>
	/// <param name="_score"></param>
	/// <param name="_playerDamage"></param>
	/// <param name="_playerSpecialGauge"></param>
	private void CreateDeliveryData(float _missionPlayTime, int _score, int _playerDamage, int _playerSpecialGauge, int _color_idx)
	{
		// Written to missionUserData for the Boss scene. CheckMissionClear calls this instead of
		// CreateMissionResult when MoveBossStage is set.
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserData.playTime = _missionPlayTime;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserData.score = _score;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserData.playerDamage = _playerDamage;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserData.playerSpGaugeNum = _playerSpecialGauge;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserData.playerColorNum = _color_idx;
	}

	/// <summary>
	/// ドロップアイテム獲得時処理
	/// </summary>
	private void ItemGetDelegate()
	{
	}

	/// <summary>
	/// 次シーンのデータをセットしておく
	/// </summary>
	/// <param name="_changeTargetScene"></param>
	private void SceneChangeSetting(string _changeTargetScene)
	{
		// Only stores the scene name. SceneChange loads it later, so this must be called before
		// SceneChange.
		changeSceneTarget = _changeTargetScene;
	}
	private string changeSceneTarget;
	private void SceneChange()
	{
		// Undoes Start's hiding of the UI root and its camera, stops the mission BGM, releases
		// sounds and effects, and records this scene's name before loading the target.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.SetActive(true);
		if (this.UIRootCamera != null)
		{
			this.UIRootCamera.SetActive(true);
		}
		SoundController.getInstance().SoundStopBGM(SoundController.SOUND.BGM_Main);
		this.unLoadSound();
		this.unLoadEffect();
		EffectObject.ClearPool();

		SingletonMonoBehaviour<TelmerioUtil>.Instance.setPrevSceneName(this.NowScene);
		Application.LoadLevel(changeSceneTarget);
	}

	/// <summary>
	/// チュートリアルポップ初期化
	/// </summary>
	private void InitializeTutorialPop()
	{
		// The index is set to the first mission tutorial not yet seen. If all have been seen, it
		// stays past the last key, so none opens.
		for (int i = 0; i < TutorialTools.MissionOpenTutorialKey.Length; i++)
		{
			if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.MissionOpenTutorialKey[i]) > 0)
			{
				continue;
			}
			opendTutorialPopIndex = i;
			break;
		}
	}

	/// <summary>
	///  チュートリアルポップの処理。鍵を握っているのはTutorialを見ているかどうか。
	/// </summary>
	/// <param name="distance"></param>
	private void TutorialOpenCheck ( float distance )
	{
		// At most one tutorial opens per call, when distance reaches the threshold for the current
		// index; the index then moves on. TorraVia mode never shows tutorials.
		if (this.isTorraVia)
		{
			return;
		}

		// MissionOpenTutorialKey and MissionTutorialOpenDistance are read by the same index; this
		// guard checks the distance array.
		if (opendTutorialPopIndex >= TutorialTools.MissionTutorialOpenDistance.Length)
		{
			return;
		}

		if (distance < TutorialTools.MissionTutorialOpenDistance[opendTutorialPopIndex])
		{
			return;
		}
		//Open
		this.OpenTutorialPop(MissionTutorialPopup.TutorialMatchingData[TutorialTools.MissionOpenTutorialKey[opendTutorialPopIndex]]);

		// The special-gauge tutorial also fills the gauge by adding 9999.
		if (TutorialTools.MissionSPMaxTutorialKey == TutorialTools.MissionOpenTutorialKey[opendTutorialPopIndex])
		{
			MyPlayer.addSpecialGaugeNum(9999);
		}

		opendTutorialPopIndex++;
	}
	/// <summary>
	/// Starts past the last key, so nothing opens before InitializeTutorialPop runs.
	/// </summary>
	private int opendTutorialPopIndex = TutorialTools.MissionOpenTutorialKey.Length;

	/// <summary>
	/// START lasts until the entry animation ends, then PLAY. PLAY moves to CLEAR on reaching the
	/// road limit, or to GAMEOVER on death, a hole fall or time-up.
	/// </summary>
	private enum MISSION_STATE
	{
		START,
		PLAY,
		CLEAR,
		GAMEOVER
	}

	private void checkPartyTrackMission()
	{
		// Only the listed mission ids send a start event; any other id sends none.
		int missionid = SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionId;
		switch(missionid)
		{
			case 1001001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1001001_START,true);
				break;
			case 1002001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1002001_START,true);
				break;
			case 1003001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1003001_START,true);
				break;
			case 1004001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1004001_START,true);
				break;
			case 1005001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1005001_START,true);
				break;
			case 1006001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1006001_START,true);
				break;
			case 1007001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1007001_START,true);
				break;
			case 1008001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1008001_START,true);
				break;
			case 1010001:
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1010001_START,true);
				break;
		}
	}
}
