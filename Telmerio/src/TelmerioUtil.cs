using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;
using Telmerio.HttpConnection;
using Telmerio.HuntingVo;

/// <summary>
/// Most members reach shared state through SingletonMonoBehaviour&lt;TelmerioUtil&gt;.Instance
/// rather than through this, so they act on the registered instance even when called on another
/// one.
/// </summary>
public class TelmerioUtil : SingletonMonoBehaviour<TelmerioUtil>
{
	/// <summary>
	/// Pairs a loaded texture with an integer id; instances are kept in the public _islandTextures
	/// list.
	/// </summary>
	public class IslandTextureInfo
	{
		public Texture texture { get; set; }
		public int id { get; set; }
	}
	/// <summary>
	/// Tick period for updateTorraViaStatus. The counter resends the login message at counts 0, 90,
	/// 180 and 270 and gives up at 90*4-1 = 359, so at most four login messages go out per attempt.
	/// </summary>
	private const int GCLoginTimeout = 90;
	private const int RetryCount = 4;	// リトライをかける回数

	/// <summary>
	/// Selects which edge CreateSpacerAtPosition fills; NONE makes that method return without
	/// creating anything.
	/// </summary>
	private enum SpacerPosition : byte
	{
		NONE = 0,
		TOP = 1,
		BOTTOM = 2,
		LEFT = 3,
		RIGHT = 4
	}


	/**
	*	バトルログ実装 - 課金ログ書き出し
	*/
	public const int RECORD_LOG_TYPE_PURCHASE = 1;

	// 暗号化パラメータ
	private const string aes_key = "YOUR_AES_KEY_32_CHARACTERS______";
	/// <summary>
	/// Used with aes_key by LoadBGImage to decrypt cached background files, so both must match the
	/// parameters those files were encrypted with.
	/// </summary>
	private const string aes_iv  = "YOUR_AES_IV_32_CHARACTERS_______";
	/// <summary>
	/// Written only by setPrevSceneName and read only by getPrevSceneName; it stays null until the
	/// first set.
	/// </summary>
	private string prevSceneName;	// 前のページの名前

	// ----図鑑の詳細用
	public long telmerioDetailUserPlayerId;
	public long telmerioDetailPlayerMasterId;
	// ----ハンガーでリーダー変更が行われたか
	public bool isLeaderReload = false;
	// ----留置場放出されたか
	public bool isReleasedCloudIsland;
	// ----島背景画像保持
	public List<IslandTextureInfo> _islandTextures;
	// ----報復機会ログID保持
	public long _reserveHuntingRevengeLogId;
	// ----ショップ抽選ルーレットで抽選されたアイテムID保持
	public int _shopTelmerioRouletteId = 0;

	public IslandMapDataVo _islandMapDataVo = new IslandMapDataVo();
	/// <summary>
	/// Filled by GetCompetitionInfo in CheckValidEventMission; its _competitionInfo is read only
	/// inside that request's completion callback.
	/// </summary>
	private CompetitionDataVo _competitionDataVo = new CompetitionDataVo();

	/// <summary>
	/// Created inactive by InitializeRetryWindow. startBlackIn, startBlackOut and
	/// DisplayMaintenance dereference it without a null check, so they need the UI root to have
	/// been built first.
	/// </summary>
	public UITexture _fadeGameObject;	// フェードに使用するUITexture.
	/// <summary>
	/// A single NetworkErrorPopup instance shared by network retries and asset-bundle errors; the
	/// button handlers are rebound every time it is shown, so they act on the most recent failure.
	/// </summary>
	private PopupViewController ConnectionRetryWindow;
	/// <summary>
	/// The camera found under the generated UI root. DisplayMaintenance switches its
	/// orthographicSize between 1 and 36.
	/// </summary>
	public GameObject Root2DFrontCamera;
	public GlobalState.SceneType resultSceneType = GlobalState.SceneType.Hunting;

	public ResultVo _resultVo = new ResultVo();
	
	/// <summary>
	/// Built once and marked DontDestroyOnLoad, so later OnEnable calls find it non-null and skip
	/// rebuilding.
	/// </summary>
	public GameObject _UIRoot;
	public GameObject _sceneRoot;			// シーンのルートBoxColliderを保持している。
	public GameObject _3DObjectsParent;	// モデル生成箇所
	public GameObject _3DObjectsParent2;	// モデル生成箇所(背面)
	public MissionDetailVo _missionDetailVo;
	/// <summary>
	/// Busy overlay created on demand by ShowBusyAnimation and destroyed at the end of
	/// HideBusyAnimation's fade.
	/// </summary>
	private GameObject objProcessing;

	/// <summary>
	/// Read on the hunting path: its _missionDetailVo.target_info supplies the boss list in
	/// startMission and the field background type in execMissionRun.
	/// </summary>
	public HuntingDataVo _huntingDataVo;

	public bool isMissionTutorialDone = false;
	public string _tutorialHookNextScene = null;
	public string _resultHookNextScene = null;
	/// <summary>
	/// Stored by startMission and read later by execMissionRun and BattleCheckAndStart, which run
	/// from callbacks. Inside startMission the parameter of the same name shadows this field.
	/// </summary>
	private bool isHunting = false;

	public getHuntingCost _huntingCost = new getHuntingCost();
	/// <summary>
	/// Sends HuntingService.getHuntingCost with the session id and parses the reply into
	/// _huntingCost. _callback runs only after that parse, so callers should read the refreshed
	/// cost there.
	/// </summary>
	public void UpdateHuntingCost(Action _callback = null)
	{
		var cs = new ConnectionSupport(
			"HuntingService.getHuntingCost",
			new List<System.Object>(),
			null,
			null,
			3);
		// 引数を追加
		cs.AddRequestValues(UserSaveData.GetSessionId());
		// The parser writes into _huntingCost itself (it is passed as both target and source), so
		// the same object is updated in place rather than replaced.
		cs.AddValueControlCallback((DictionaryEntry data) =>
		{
			_huntingCost.parseAMFCallbackObjects(data, _huntingCost);
			if (_callback != null)
				_callback();
		});
		cs.Run();
	}

	/// <summary>
	/// Only these four kinds have icons; LoadItemTexture returns null for any other kind, including
	/// an empty string.
	/// </summary>
	private Dictionary<string, string> ItemTexturePaths = new Dictionary<string, string>()
	{
		{"gold", "Textures/Common/icon_coin_002"},
		{"zoidsnium", "Textures/Common/icon_liquid_002"},
		{"material", "Textures/Common/icon_material"},
		{"telmerio", "Textures/Common/icon_telmerio"}
	};


	/// <summary>
	/// D2 pads ids to at least two digits: itemId 7 gives icon_material_b_07, while 123 gives
	/// icon_material_b_123.
	/// </summary>
	string MaterialTextureLoadFormat = "Textures/Materials/icon_material_b_{0:D2}";

	/// <summary>
	/// Thickness of each letterbox spacer in UI units. It is also added on both ends of its length,
	/// so the top spacer is 1280 + 2*800 = 2880 wide and covers the corners.
	/// </summary>
	private int SPACER_SIZE = 800;

	//--------------------------------------------------
	//	アイテムアイコンのテクスチャをロードする
	//--------------------------------------------------
	public Texture LoadItemTexture(string itemKind, int itemId = -1)
	{
		// A null kind is rejected before the dictionary lookup, which would otherwise throw on a
		// null key.
		if (itemKind == null) {CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ TelmerioUtil ] LoadItemTexture( itemKind:" +((string.IsNullOrEmpty(itemKind))? "null":itemKind) + " itemId:" + itemId + " ) itemKind is Null !"); return null;}
		if (!ItemTexturePaths.ContainsKey(itemKind)) {CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ TelmerioUtil ] LoadItemTexture( itemKind:" +((string.IsNullOrEmpty(itemKind))? "null":itemKind) + " itemId:" + itemId + " ) itemKind is NotTexturePath !"); return null;}
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ TelmerioUtil ] LoadItemTexture( itemKind:" + ((string.IsNullOrEmpty(itemKind))? "null":itemKind) + " itemId:" + itemId + " ) Set TexturePath : " + ItemTexturePaths[itemKind]);

		// The generic icon for the kind is loaded first; for materials it is only a fallback when
		// no itemId is given.
		Texture itemTex = Resources.Load<Texture>(ItemTexturePaths[itemKind]);
		// With an explicit id the material icon is replaced by the numbered one. Resources.Load
		// returns null for a missing asset, so an unknown id yields null rather than the generic
		// icon.
		if (itemKind == "material" && itemId != -1)
		{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ TelmerioUtil ] LoadItemTexture( itemKind:" + ((string.IsNullOrEmpty(itemKind))? "null":itemKind) + " itemId:" + itemId + " ) Item is Material Set TexturePath : " + string.Format(MaterialTextureLoadFormat, itemId));
			itemTex = Resources.Load<Texture>(string.Format(MaterialTextureLoadFormat, itemId));
		}

		return itemTex;
	}

	/// <summary>
	/// Initializes the tutorial singleton and preloads the OK and Cancel sound effects once, when
	/// the component first starts.
	/// </summary>
	void Start()
	{
		SingletonMonoBehaviour<TutorialTools>.Instance.Initialize();

		SoundController.getInstance().LoadResource(SoundController.SOUND.SE01_SE_OK);
		SoundController.getInstance().LoadResource(SoundController.SOUND.SE02_SE_Cancel);
	}

	/// <summary>
	/// Uniform scale for the fade texture; this is a no-op until the fade object exists.
	/// </summary>
	public void setFadeScale(float _fScale)
	{
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject != null)
			SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.gameObject.transform.localScale = Vector3.one * _fScale;
	}


	/// <summary>
	/// 拡張コンポーネントの有効時に実行されます
	/// </summary>
	void OnEnable()
	{
		// Stopping all coroutines on enable drops any pending fade or executeLazy callback, so
		// those callbacks never run. "Chara" and "Player" are looked up again, and become null if
		// the current scene has no such objects.
		this.StopAllCoroutines();
		this._3DObjectsParent = GameObject.Find("Chara");
		this._3DObjectsParent2 = GameObject.Find("Player");

		ConfigData.SetLanguage(ConfigData.Language, false);

		InitializeRetryWindow(); // Retry Window 初期化
	}
	/// <summary>
	/// OnDisable and OnDestroy also stop coroutines, so a fade or delayed callback started here is
	/// lost if the component is disabled before it finishes.
	/// </summary>
	void OnDisable()
	{
		this.StopAllCoroutines();
	}

	void OnDestroy()
	{
		this.StopAllCoroutines();
	}

	/*
	 * [ blackfade ]
	 */
	public void startBlackIn(float _duration, Action _callback)
	{
		// startBlackIn fades alpha from 1 to 0, uncovering the screen. The callback is invoked
		// through a wrapper, so it must be non-null even though CoFade checks for null. Neither
		// fade method deactivates the fade object afterwards.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.gameObject.SetActive(true);
		this.StartCoroutine(CoFade(_duration, 1.0f, 0.0f, () => { _callback(); }));
	}
	/// <summary>
	/// startBlackOut fades alpha from 0 to 1, covering the screen with black.
	/// </summary>
	public void startBlackOut(float _duration, Action _callback)
	{
		SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.gameObject.SetActive(true);
		this.StartCoroutine(CoFade(_duration, 0.0f, 1.0f, () => { _callback(); }));
	}
	/// <summary>
	/// Alpha is lerped by elapsed time divided by duration, and Mathf.Lerp clamps the ratio. For
	/// example, with duration 0.5 and 0.25 s elapsed, a black-out shows alpha 0.5.
	/// </summary>
	IEnumerator CoFade(float _duration, float _start, float _end, Action _callback)
	{
		float _startTime = Time.time;

		while (true)
		{
			var _passed = Time.time - _startTime;
			var _ratio = _passed / _duration;
			// A tap forces the ratio to 1, so the fade jumps straight to its end color on that
			// frame.
			if (SingletonMonoBehaviour<TelmerioUtil>.Instance.cmnSystem.GetInputStatus() == CmnSystem.INPUTSTATUS.TAP) _ratio = 1;
			var _color = Mathf.Lerp(_start, _end, _ratio);
			SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.color = new Color(0,0,0,_color);

			// ここに待ち処理.
			yield return null;

			// The ratio is checked after the yield, so the end color is rendered for one frame
			// before the callback runs.
			if (_ratio >= 1.0f)
				break;
		}
		if (_callback != null)
			_callback();
	}
	///<summary>
	/// リトライウィンドウを作成
	///</summary>
	private void InitializeRetryWindow()
	{
		// Unity's null check also treats a destroyed root as null. The whole overlay is built only
		// when no root exists.
		if ( !_UIRoot )
		{
			// Root UI Create
			this._UIRoot = NGUITools.CreateUI(false).gameObject;
			// Panel depth 20 and a 1280x720 clip region, matching the UIRoot's manual size set
			// below.
			var p = _UIRoot.GetComponent<UIPanel>();
			p.depth = 20;
			p.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
			p.baseClipRegion = new Vector4(0,0,1280f,720f);
			
			this._UIRoot.layer = 0; // Initialize -> 0.(8 -> UI of Camera2D | 0 -> absolute resolution)
			this._UIRoot.name = "UI Root";
			var _uiroot = this._UIRoot.GetComponent<UIRoot>();
			// With both fitWidth and fitHeight at 1280x720, the 16:9 design area is fitted inside
			// the screen; CreateSpacer covers whatever screen area falls outside it.
			_uiroot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
			_uiroot.fitHeight = true;
			_uiroot.manualHeight = 720;
			_uiroot.fitWidth = true;
			_uiroot.manualWidth = 1280;
			
			// SceneRoot is a child of the persistent UI root.
			SingletonMonoBehaviour<TelmerioUtil>.Instance._sceneRoot = NGUITools.AddChild(this._UIRoot.gameObject);
			SingletonMonoBehaviour<TelmerioUtil>.Instance._sceneRoot.name = "SceneRoot";
			DontDestroyOnLoad(this._UIRoot);
			
			// Spacer作成
			CreateSpacer();
			
			//make fade object
			GameObject fadeObj = NGUITools.AddChild(this._UIRoot, Resources.Load("Prefabs/UI/FadeObject") as GameObject);
			// The fade texture starts at the root's origin at unit scale and inactive; the
			// startBlack methods activate it when needed.
			SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject = fadeObj.GetComponent<UITexture>();
			SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.gameObject.transform.localPosition = new Vector3(0,0,0);
			SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.gameObject.transform.localScale = new Vector3(1,1,1);
			SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.gameObject.SetActive(false);
			
			// The camera is the one NGUITools.CreateUI created under the root. It is moved to the
			// root's origin and drawn at depth 10.
			this.Root2DFrontCamera = this._UIRoot.GetComponentInChildren<Camera>().gameObject;
			this.Root2DFrontCamera.transform.localPosition = Vector3.zero; // Initialize -> Parent: UIRoot -> Child: Root2DFrontCamera
			this.Root2DFrontCamera.camera.depth = 10.0f;
			this.Root2DFrontCamera.camera.orthographicSize = 1.0f; // Initialize -> 1.0f
			
			
			// The camera's own AudioListener is disabled and a new one is added to the persistent
			// root object instead.
			var camAudioListener = this.Root2DFrontCamera.GetComponent<AudioListener>();
			camAudioListener.enabled = false;
			this._UIRoot.AddComponent<AudioListener>();
			
			this.Root2DFrontCamera.layer = LayerMask.NameToLayer("TelmerioUtilLayer");
			// The camera renders only TelmerioUtilLayer. That is why the spacers and popup are put on
			// that layer.
			this.Root2DFrontCamera.camera.cullingMask = LayerMask.GetMask("TelmerioUtilLayer");
			// Clearing the tag keeps Camera.main, which searches by the MainCamera tag, from
			// returning this overlay camera.
			this.Root2DFrontCamera.tag = "Untagged";

			// The popup is instantiated active so its texts can be set, then hidden.
			// RetryWindowControl and AssetBundleErrorWindowControl reactivate it.
			var popup = NGUITools.AddChild(_UIRoot, Resources.Load("Prefabs/Common/Popup/NetworkErrorPopup") as GameObject);
			popup.layer = LayerMask.NameToLayer("TelmerioUtilLayer");
			popup.SetActive(true);
			this.ConnectionRetryWindow = popup.GetComponent<PopupViewController>();
			this.ConnectionRetryWindow.DisplayText(Localization.Get("NETWORK_RETRY"), Localization.Get("NETWORK_RETRY_DETAIL"));
			popup.SetActive(false);
			
			// Each transform found under the root, except the one whose name matches the root, is
			// reparented directly under the camera. Nested objects end up as direct children of
			// the camera too.
			foreach (Transform transform in _uiroot.transform.GetComponentsInChildren<Transform>())
			{
				if (transform.name != _uiroot.name) 
				{
					transform.parent = Root2DFrontCamera.transform;
				} 
			}
		}
	}

	//シーンの描画領域を超えたマージンを作る
	private void CreateSpacer()
	{
		// screenAspect and displayAspect hold the size of one 16:9 unit based on width and on
		// height.
		Vector2 aspectSize = new Vector2(16.0f, 9.0f); //16:9固定
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float screenAspect = screenWidth / aspectSize.x;
		float displayAspect = screenHeight / aspectSize.y;
		
		// The screen is wider than 16:9. For example, at 2340x1080 one unit is 1080/9 = 120, and
		// 120*16 = 1920 < 2340, so left and right spacers are made. At exactly 16:9 neither branch
		// runs.
		if (screenWidth > displayAspect * aspectSize.x)
		{
			CreateSpacerAtPosition(SpacerPosition.LEFT);
			CreateSpacerAtPosition(SpacerPosition.RIGHT);

		}
		// The screen is taller than 16:9. At 1024x768 one unit is 1024/16 = 64, and 64*9 = 576 <
		// 768, so top and bottom spacers are made. Spacers reflect the screen size only at the
		// moment the root was built.
		if (screenHeight > screenAspect * aspectSize.y)
		{
			CreateSpacerAtPosition(SpacerPosition.TOP);

			CreateSpacerAtPosition(SpacerPosition.BOTTOM);
		}

	}

	/// <summary>
	/// Builds one black sliced sprite on the overlay layer outside the 1280x720 area. Its edges are
	/// placed relative to the UIRoot's manual width and height.
	/// </summary>
	private void CreateSpacerAtPosition(SpacerPosition spPosition = SpacerPosition.NONE)
	{
		if(spPosition == SpacerPosition.NONE)
		{
			return;
		}

		GameObject spacer = NGUITools.AddChild(this._UIRoot.gameObject);
		spacer.layer = LayerMask.NameToLayer("TelmerioUtilLayer");
			
		UISprite sprite = spacer.AddComponent<UISprite>();
		sprite.atlas = Resources.Load<UIAtlas>("Atlas/Common/Frame");
		sprite.spriteName = "black";
		sprite.type = UIBasicSprite.Type.Sliced;
		//width and height leta be set before anything else
		sprite.depth = 2000;
		int width = this._UIRoot.GetComponent<UIRoot>().manualWidth;
		int height = this._UIRoot.GetComponent<UIRoot>().manualHeight;

		if(spPosition == SpacerPosition.TOP)
		{
			spacer.name = "HeaderSpacer";
			sprite.pivot = UIWidget.Pivot.Bottom;
			// The horizontal spacers span the full width plus SPACER_SIZE on each side: 1280 +
			// 1600 = 2880.
			sprite.width = (int)width + SPACER_SIZE * 2;
			sprite.height = SPACER_SIZE;
			// Pivot is Bottom, so the bottom edge sits at 720/2 - 1 = 359, overlapping the design
			// area by one unit so no seam shows.
			sprite.gameObject.transform.localPosition = Vector3.up * (height / 2) - new Vector3(0, 1, 0);
		}
		else if(spPosition == SpacerPosition.BOTTOM)
		{
			spacer.name = "FotterSpacer";
			sprite.pivot = UIWidget.Pivot.Top;
			sprite.width = (int)width + SPACER_SIZE * 2;
			sprite.height = SPACER_SIZE;
			// Mirror of the top spacer: the top edge is at -359.
			sprite.gameObject.transform.localPosition = Vector3.down * (height / 2) + new Vector3(0, 1, 0);
		}
		else if(spPosition == SpacerPosition.LEFT)
		{
			spacer.name = "LeftSpacer";
			sprite.pivot = UIWidget.Pivot.Right;
			sprite.width = SPACER_SIZE;
			sprite.height = (int)height + SPACER_SIZE * 2;
			// The vertical spacers meet the design area exactly at x = -640 and x = 640, with no
			// one-unit overlap, and are 720 + 1600 = 2320 tall.
			sprite.gameObject.transform.localPosition = Vector3.left * (width / 2);
		}
		else if(spPosition == SpacerPosition.RIGHT)
		{
			spacer.name = "RightSpacer";
			sprite.pivot = UIWidget.Pivot.Left;
			sprite.width = SPACER_SIZE;
			sprite.height = (int)height + SPACER_SIZE * 2;
			sprite.gameObject.transform.localPosition = Vector3.right * (width / 2);
		}
	}

	//シーンの描画領域を超えたマージンを作る
	private void CreateHeaderSpacer()
	{
		// A fixed-size variant of the top spacer: a 1280x500 fade sprite with its bottom edge at y
		// = 359. It uses no screen-size check and no depth override.
		GameObject spacer = NGUITools.AddChild(this._UIRoot.gameObject);
		spacer.name = "HeaderSpacer";
		spacer.layer = LayerMask.NameToLayer("TelmerioUtilLayer");
		
		UISprite sprite = spacer.AddComponent<UISprite>();
		sprite.atlas = Resources.Load<UIAtlas>("Atlas/Common/Frame");
		sprite.spriteName = "mission_frame_fade";
		sprite.type = UIBasicSprite.Type.Sliced;
		sprite.pivot = UIWidget.Pivot.Bottom;
		sprite.width = 1280;
		sprite.height = 500;
		sprite.gameObject.transform.localPosition = Vector3.up * 359f;
	}

	//シーンの描画領域を超えたマージンを作る
	private void CreateFotterSpacer()
	{
		// Bottom counterpart of CreateHeaderSpacer, with its top edge at y = -358.
		GameObject spacer = NGUITools.AddChild(this._UIRoot.gameObject);
		spacer.name = "FotterSpacer";
		spacer.layer = LayerMask.NameToLayer("TelmerioUtilLayer");
		
		UISprite sprite = spacer.AddComponent<UISprite>();
		sprite.atlas = Resources.Load<UIAtlas>("Atlas/Common/Frame");
		sprite.spriteName = "mission_frame_fade";
		sprite.type = UIBasicSprite.Type.Sliced;
		sprite.pivot = UIWidget.Pivot.Top;
		sprite.width = 1280;
		sprite.height = 500;
		sprite.gameObject.transform.localPosition = Vector3.up * -358f;

	}

	//毎フレームの先頭で呼ばれる(無駄な呼び出しは可能な限りしない)
	public override void UpdateMain()
	{
		// The fade and delay coroutines later read cmnSystem.GetInputStatus() to detect taps.
		if(cmnSystem != null)
		{
			cmnSystem.SetInputStatus();
		}
	
		// Outside the Mission scene the persistent root is forced active every frame. In Mission
		// it keeps whatever active state other code gives it.
		if (Application.loadedLevelName != "Mission" && this._UIRoot != null)
			this._UIRoot.SetActive(true);

		// The root is reset to the origin every frame, undoing any movement applied to it.
		this._UIRoot.transform.localPosition = Vector3.zero;
	}

	///<summary>
	/// 指定の相手にダメージ与えた時のログをStringとして返します
	///</summary>
	public Dictionary<string, string> getMissionDefeats()
	{
		// Builds the two defeat strings the server expects from the mission's destroyEnemyList.
		// Each id is counted, and negative ids are treated as bosses.
		Dictionary<string, string> returns = new Dictionary<string, string>();
		string defestr_enemy = string.Empty;
		string defestr_boss = string.Empty;
		
		// Each occurrence increments that id's count. For example, the list [12, 12, -3, 5] gives
		// {12:2, -3:1, 5:1}.
		Dictionary<int,int> dict_destroycount = new Dictionary<int, int>();
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.destroyEnemyList.ForEach( id => 
		{
			if(dict_destroycount.ContainsKey(id))
			{
				dict_destroycount[id] += 1;
			}
			else
			{
				dict_destroycount[id] = 1;
			}
		});

		// Entries are joined with ";" in dictionary enumeration order. The example gives
		// destroy_enemy "12_2;5_1" and destroy_boss "3_1".
		foreach(var key in dict_destroycount)
		{
			if(key.Key < 0)
			{
				if(defestr_boss != string.Empty)	{defestr_boss += ";";}
				defestr_boss += string.Empty + (Mathf.Abs(key.Key)) + "_" + key.Value; // BossIDが-で記録されているので戻す。
			}
			else
			{
				if(defestr_enemy != string.Empty)	{defestr_enemy += ";";}
				defestr_enemy += string.Empty + key.Key + "_" + key.Value;
			}
		}
		
		// An empty category is sent as "1_0", never as an empty string.
		if(defestr_enemy == string.Empty)	{defestr_enemy = "1_0";}
		if(defestr_boss == string.Empty)	{defestr_boss = "1_0";}
		
		returns.Add("destroy_enemy", defestr_enemy);
		returns.Add("destroy_boss", defestr_boss);
		return returns;
	}
	
	///<summary>
	/// 記憶しているモデルがあれば破棄。 -> モデルを作成する
	///</summary>
	public GameObject createModel(GameObject useObj, string objName, string parentName, string resourceName, Vector3 pos, float scale, Quaternion rot)
	{
		// The previous instance passed in is destroyed first. The container named objName is
		// reused if it exists; otherwise it is created under the object named parentName, which
		// must exist.
		if (useObj != null) GameObject.Destroy(useObj);

		var obj = GameObject.Find(objName);
		if (obj == null)
		{
			obj = new GameObject(objName);
			obj.transform.parent = GameObject.Find(parentName).transform;
			obj.transform.localPosition = Vector3.zero;			
		}
		
		// The prefab is loaded from Prefabs/ plus resourceName. When it is missing, model stays
		// null and null is returned.
		GameObject model = (GameObject)Resources.Load("Prefabs/" + resourceName);
		if (model != null)
		{
			model = (GameObject)Instantiate(model, model.transform.position, Quaternion.identity);
			CmnSystem.removePhotonObject(model);
			model.transform.parent = obj.transform;
			model.transform.localPosition = pos;
			model.transform.localScale *= scale;
			model.transform.localRotation = rot;
		}
		// NORMAL coloring is applied to every model created here. It uses the last segment of
		// resourceName, as setModelColor shows.
		SingletonMonoBehaviour<TelmerioUtil>.Instance.setModelColor((int)MissionConfig.ColorType.NORMAL, model, resourceName);
		
		return model;				
	}

	/// <summary>
	/// Confirmation flow for the unlock: fetch the cost, ask, request the unlock, then branch on
	/// the returned errcode. _callback runs on cancel, on success, and when the player declines the
	/// shop prompt. It does not run on errcode 2 or when the player goes to the shop.
	/// </summary>
	public void ShowReleaseLockPopupView(Action _callback)
	{
		// LAB画面-Vo呼び出し
		LabVo _labVo = SingletonMonoBehaviour<LabVo>.Instance;
		_labVo.GetUnlockEvoluitonEngineerCostExecute(()=>
		{
			GameObject ui2dRoot = null;
			
			// The popup is parented to the first UIRoot named "2D UI Root"; ui2dRoot stays null if
			// none exists.
			foreach(UIRoot _root in UIRoot.list)
			{
				if(_root.gameObject.name == "2D UI Root")
				{
					ui2dRoot = _root.gameObject;
					break;
				}
			}

			// ポップアップ表示
			NomalPopupViewContloller01 popup = NGUITools.AddChild (ui2dRoot, Resources.Load ("Prefabs/Popup/NomalPopup_01") as GameObject).GetComponent<NomalPopupViewContloller01>();
			// The first prompt formats the unlock cost and the current gold into TEXT_90901.
			popup.ShowPopupView(
			// 確認ダイアログの表示
			(isSubmit)=>
			{
				if(isSubmit)
				{
					// 解放処理実行
					_labVo.RequestUnlockEvoluitonEngineerExecute(()=>
					{
						// On errcode 1 the same popup object is reused for a second prompt instead
						// of a new one, so it is destroyed only in that prompt's decline branch.
						if(_labVo.errcode == 1)
						{
							CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "Unlock NG Gold None");
							// ポップアップ表示
							popup.ShowPopupView((isGotoShop)=>
							{
								// Going to the shop leaves the popup alive and skips _callback;
								// the scene change is left to handle cleanup.
								if(isGotoShop)
								{
									// GO SHOP
									SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.Top);
								}
								else
								{
									GameObject.Destroy(popup.gameObject);
									if(_callback != null)
										_callback();
								}
							},
							string.Format(Localization.Get("TEXT_91101"), _labVo.unlockEvoluitonEngineerCost, _labVo.unlockEvoluitonEngineerCurrentGold));
						}
						else if(_labVo.errcode == 2)
						{
							// On errcode 2 the popup is closed and the alert replaces it, with no
							// callback.
							GameObject.Destroy(popup.gameObject);
							// torravia連携を促すポップアップ表示
							SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraviaAlertPopup(Localization.Get("TORRAVIA_INFO_TEXT"));
						}
						else
						{
							// Any errcode other than 1 or 2 counts as success.
							CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "Unlock OK");
							GameObject.Destroy(popup.gameObject);
							if(_callback != null)
								_callback();
						}
					}
					, UserSaveData.GetSessionId());
				}
				else
				{
					// Declining the first prompt closes it and still calls _callback.
					GameObject.Destroy(popup.gameObject);
					if(_callback != null)
						_callback();
				}
			}
			, string.Format(Localization.Get("TEXT_90901"), _labVo.unlockEvoluitonEngineerCost, _labVo.unlockEvoluitonEngineerCurrentGold));
		}
		, UserSaveData.GetSessionId());
	}

	/// <summary>
	/// duration秒の間（コルーチンにつき慎重に！
	/// </summary>
	public void executeLazy(float _duration, Action _callback, bool isEnableTouch = false)
	{
		// Runs _callback once _duration seconds have passed, or on a tap when isEnableTouch is
		// set. It is a coroutine, so disabling this component cancels it.
		this.StartCoroutine(CoExecuteLazy(_duration, _callback, isEnableTouch));
	}
	/// <summary>
	/// With _duration 0 the loop breaks before the first yield, and StartCoroutine runs the
	/// callback synchronously inside executeLazy. With 2 s it runs on the first frame where at
	/// least 2 s have elapsed.
	/// </summary>
	IEnumerator CoExecuteLazy(float _duration, Action _callback, bool isEnableTouch = false)
	{
		float _startTime = Time.time;

		while (true)
		{
			if ((Time.time - _startTime) >= _duration || (isEnableTouch && cmnSystem.GetInputStatus() == CmnSystem.INPUTSTATUS.TAP)) break;

			yield return null;
		}
		if (_callback != null)
			_callback();
	}

	/// <summary>
	/// Acts only when modelName is non-null and ColorType is a key of _colorTables. Otherwise, or
	/// when the texture asset is missing, the model's material is left unchanged.
	/// </summary>
	public void setModelColor(int ColorType, GameObject obj, string modelName)
	{
		//Colortypeが存在するか
		if (modelName != null && SingletonMonoBehaviour<TelmerioUtil>.Instance._colorTables.ContainsKey(ColorType))
		{
			string shop = "CA_";
			string[] splitModelName = modelName.Split( '/' );
			// This takes the last path segment. For "Telmerio/Abc" with NORMAL, the path is
			// "3DModels/CA_Abc/tex/CA_Abc_col_b". If the name already contains "CA_", no prefix is
			// added.
			string data = splitModelName.Last( it => true );
			string texture = data + SingletonMonoBehaviour<TelmerioUtil>.Instance._colorTables[ColorType];	
			// The prefix check matches "CA_" anywhere in the segment, not only at its start.
			if (data.Contains(shop)) shop = string.Empty;

			//存在しないパスの場合はnull
			string path = "3DModels/" + shop + data + "/tex/" + shop + texture;
				
			//texpathからTexture2D取得
			Texture tex = Resources.Load<Texture>(path);
			// Only the first Renderer found in the hierarchy is changed. Reading Renderer.material
			// gives that renderer its own material instance, so other models are unaffected.
			if (tex != null)
			{
				var render = obj.GetComponentInChildren<Renderer>();
				if (render != null) render.material.SetTexture("_MainTex", tex);
			}
		}
	}

	/// <summary>
	/// Stores the name only; nothing else reads or changes the scene here.
	/// </summary>
	public void setPrevSceneName(string _scenename)
	{
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "set Prev = " + _scenename);

		this.prevSceneName = _scenename;
	}

	public string getPrevSceneName()
	{
		return this.prevSceneName;
	}

	///<summary>
	/// ConnectinoRetryWindow制御用
	///</summary>
	public void RetryWindowControl(ConnectionSupport _cs, string _errorMessage = null)
	{
		// Mockでない場合
		if(isMobile || isWinDebug)
		{
			// An empty or null message falls back to the failed connection's own _message, which
			// is shown as the debug text.
			if( string.IsNullOrEmpty(_errorMessage) )
				_errorMessage = _cs._message;
		
			// The popup is reactivated and its texts are reset each time, because the asset-bundle
			// path rewrites them with different keys.
			if(this.ConnectionRetryWindow != null)
			{
				this.ConnectionRetryWindow.gameObject.SetActive(true);
				this.ConnectionRetryWindow.setDebugMessage(_errorMessage);
				this.ConnectionRetryWindow.DisplayText(Localization.Get("NETWORK_RETRY"), Localization.Get("NETWORK_RETRY_DETAIL"));
				UIButton[] buttons = this.ConnectionRetryWindow.gameObject.GetComponentsInChildren<UIButton>();
				// Buttons are found by object name. Only "RetryButton" and "GotoTitle" get
				// handlers; any other button keeps its existing ones.
				foreach (UIButton button in buttons)
				{
					//リトライ
					if (button.name == "RetryButton") 
					{
						// EventDelegate.Set replaces the list, so retry re-runs only the latest
						// failed ConnectionSupport after the popup closes.
						button.onClick.Clear();
						EventDelegate.Set(button.onClick, () => {
							this.ConnectionRetryWindow.ClosePopupView(() => {
								_cs.Retry();
							});
						});
					}
					//TOPへ戻る
					else if (button.name == "GotoTitle")
					{
						// Going to the title first clears all pending connections through
						// ConnectionSupportParent.ForceClear, then changes scene.
						EventDelegate.Set(button.onClick, () => {
							this.ConnectionRetryWindow.ClosePopupView(() => {
								SingletonMonoBehaviour<ConnectionSupportParent>.Instance.ForceClear();
								SingletonMonoBehaviour<GameManager>.instance.GotoNextScene("Title");
							});
						});
					}
				}
			}
			else
			{
				// When the popup was never created, the failure surfaces as a plain Exception
				// instead of being ignored.
				throw new Exception();
			}
		}
		// Mockの場合は強制的にTitleに帰る
		else
		{
			// When neither isMobile nor isWinDebug is set, no popup is shown: pending connections
			// are cleared and the BackToTitleScene coroutine is started.
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "network error!");
			SingletonMonoBehaviour<ConnectionSupportParent>.Instance.ForceClear();
			StartCoroutine( BackToTitleScene() );
		}
	}

	///<summary>
	///リトライウインドウ閉じるだけ
	///</summary>
	public void DisableRetryWindow()
	{
		if( this.ConnectionRetryWindow != null )
			this.ConnectionRetryWindow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reuses the network popup with the ASSETLOAD texts. Retry hides it immediately, with no close
	/// animation, and asks ResourceLoader to reload.
	/// </summary>
	public void AssetBundleErrorWindowControl(string _errorMessage = null)
	{
		if( string.IsNullOrEmpty(_errorMessage) )
			_errorMessage = "AssetBundleError!!";

		if(this.ConnectionRetryWindow != null)
		{
			this.ConnectionRetryWindow.gameObject.SetActive(true);
			this.ConnectionRetryWindow.setDebugMessage(_errorMessage);
			this.ConnectionRetryWindow.DisplayText(Localization.Get("ASSETLOAD_RETRY"), Localization.Get("ASSETLOAD_RETRY_DETAIL"));
			UIButton[] buttons = this.ConnectionRetryWindow.gameObject.GetComponentsInChildren<UIButton>();
			foreach (UIButton button in buttons)
			{
				//リトライ
				if (button.name == "RetryButton") 
				{
					// Clear followed by Add leaves exactly one retry handler, the same effect as
					// Set.
					button.onClick.Clear();
					EventDelegate.Add(button.onClick, () => {
						this.ConnectionRetryWindow.gameObject.SetActive(false);
						CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>AssetBundleLoadRetry!!");
						SingletonMonoBehaviour<ResourceLoader>.Instance.ReloadResource();
					});
				}
				//TOPへ戻る
				else if (button.name == "GotoTitle")
				{
					// Unlike the network case, going to the title here also stops every HTTP
					// connection before leaving.
					EventDelegate.Set(button.onClick, () => {
						this.ConnectionRetryWindow.ClosePopupView(() => {
							SingletonMonoBehaviour<ConnectionSupportParent>.Instance.ForceClear();
							HTTPRequestControl.Instance.StopConnectionAll();
							SingletonMonoBehaviour<GameManager>.instance.GotoNextScene("Title");
						});
					});
				}
			}
		}
		else
		{
			throw new Exception();
		}
	}

	///<summary>
	///リトライウインドウ閉じるだけ
	///</summary>
	public void DisableAssetBundleErrorWindow()
	{
		// Unlike DisableRetryWindow, this requires the popup to exist.
		this.ConnectionRetryWindow.gameObject.SetActive(false);
	}

	///<summary>
	/// 選択されたミッション情報のバトルロジック前初期化メソッドを呼ぶ。
	/// ミッションからのロジック前初期化メソッドを呼んで、シーンを開始する。
	///</summary>
	public void startMission(MissionVo _missionVo, bool isHunting = false, Action failedCallback = null)
	{
		// NullObjectパターン生成.
		if (failedCallback == null)
			failedCallback = ()=>{};


		// Kept in the field because execMissionRun and BattleCheckAndStart run later from
		// callbacks and read it there.
		this.isHunting = isHunting;

		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ TelmerioUtil ] startMission @@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");

		//ミッション詳細情報取得
		var Connection_execMission = new ConnectionSupport(
			"MissionService.execMission",
			new List<System.Object>(),
			null,
			null,
			3);
	
		// プレイヤーのミッションIDを保存しておく
		DataDelivery_Island_Mission.setData_SelectMissionId(_missionVo.id);
		
		// The selected mission and map ids are stored before any request. The master-data fetches
		// below read them back from UserDatas.
		SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionId = _missionVo.id;
		SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionMapId = _missionVo.map_id;
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "MissionConnection" + 
		                  			" MissionID:" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionId + 
		                           	" MissionMapID:" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionMapId);

		// On mobile, island types 1 and 2 are handed to the GCController scene instead of going
		// through the server chain, and the method returns either way.
		if(isMobile)
		{
			// Energy and level limits are checked locally here. If the alert check answers false,
			// nothing further runs, including failedCallback.
			if (DataDelivery_Island_Mission.getData_IslandType() == 1 || DataDelivery_Island_Mission.getData_IslandType() == 2)
			{
				/*
				 * ここでTorravia側にデータをとばす
				 */
				SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo = _missionVo;
				SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType = DataDelivery_Island_Mission.getData_IslandBgType();
				// _missionDetailVo must already be loaded, since its player id is read without a
				// check.
				long telmerioId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_player_info.player_id;

				SingletonMonoBehaviour<AlertManager>.Instance.EvolutionCheckIfEvolutionNowDisplayAlertPopup(telmerioId, (isAnser) => {
					if(isAnser)
					{
						//スタミナが足りていない
						if(_missionVo.energy > SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy)
						{
							failedCallback();
							//ダイアログを表示してショップへのリンクを作る
							SingletonMonoBehaviour<AlertManager>.Instance.DisplayResouceZoidniumAlertPopup();
						}
						else if(_missionVo.level_limit > SingletonMonoBehaviour<UserDatas>.Instance.playerVo.level)
						{
							failedCallback();
							SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("MISSION_DETAIL_ALERT_LIMIT_LEVEL"));
						}
						else
						{
							SoundController.getInstance().AllSoundStop();
							SoundController.getInstance().UnsetRootParentObject();
							// The mission id travels as "StartMission;" plus the id, queued before
							// the scene switch.
							SingletonMonoBehaviour<GCConnector>.Instance.GCSendMessageQueue("StartMission;" + _missionVo.id, true);
							Application.LoadLevel("GCController");
						}
					}
				});

				return;
			}
		}

		//セッションIDとミッションIDをCallBackで使用
		var requests = new List<object>();
		requests.Add(UserSaveData.GetSessionId());
		requests.Add(_missionVo.id);
		// The request is reset before its two arguments (session id, mission id) and its callbacks
		// are added, so no values from an earlier use remain.
		Connection_execMission.ClearRequestValues();
		Connection_execMission.ResetValueControlCallback();
		Connection_execMission.ResetFinishCallBack();
		Connection_execMission.AddRequestValues(UserSaveData.GetSessionId());
		Connection_execMission.AddRequestValues(_missionVo.id);
		// Only the errcode entry of the reply is kept. BattleCheckAndStart later treats 1 as the
		// resource alert case and 2 as the level-limit case.
		Connection_execMission.AddValueControlCallback((DictionaryEntry data) =>
         {
			foreach (DictionaryEntry item in (AMF.AMFObject)(data.Value))
			{
				if(data.Value == null)
					continue;

				if (item.Key.Equals("errcode"))
				{
					// If the value fails to parse, TryParse stores 0, which BattleCheckAndStart
					// treats as no error.
					Int32.TryParse(item.Value.ToString(), out SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.errcode);
				}
			}
		});
		//アラートがあるか
		if(SingletonMonoBehaviour<AlertManager>.Instance.MissionStartTorraviaCheckIfFailedDisplayTorraviaAlertPopup())
		{
			// The alert check runs before any data is reset or requested, so a blocked start
			// leaves previous mission data untouched.
			failedCallback();
			return;
		}

		// This callback fires only after execMissionRun finally calls Run, once all assets have
		// loaded.
		Connection_execMission.AddFinishCallBack((string s, ConnectionSupport cs) => {
			if (s.Equals(ConnectionSupport.Failure))
			{
				RetryWindowControl(cs);
				failedCallback();
			}
			else
			{
				StartCoroutine( BattleCheckAndStart( cs, failedCallback ) );
			}
		});

		// Both singletons are reset only after the early returns above, so an aborted start keeps
		// the previous data.
		SingletonMonoBehaviour<UserDatas>.Instance.ResetData();
		SingletonMonoBehaviour<MissionConditionDatas>.Instance.ResetData();
		/*	遡し前のデータが残らないよう初期化
		 *	※注意※ 	SingletonMonoBehaviour<MissionConditionDatas>.Instance.ResetData(); よりさきにPlayingMissionVo.set(は宣言しないこと)
		 */
		SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo = _missionVo;
		
		// ゲームクリアの条件マスターデータを取得
		MissionConditionDatas.StartConnectionServer_MissionClearConditionMaster(UserSaveData.GetSessionId(), SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionId, (mc_s, mc_cs) => {
			// The clear conditions fetched here decide the branch: any condition with BossDefeat
			// == 1 takes the boss path.
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>Finish StartConnectionServer_MissionClearConditionMaster : " + mc_s);
			if(mc_s.Equals(ConnectionSupport.Failure)) 
			{
				RetryWindowControl(mc_cs);
				failedCallback();
			}
			else
			{
				// ボス戦かどうか
				if(	SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions.Where(d => d.BossDefeat == 1).ToList().Count > 0)
				{
					// A non-hunting boss mission fetches the boss master from the server. Hunting
					// builds boss data locally from the hunting target instead.
					if(!isHunting)
					{
						MissionConditionDatas.StartConnectionServer_BossMaster(SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionId, SingletonMonoBehaviour<UserDatas>.instance.sessionId, (bm_s, bm_cs) =>
						{
							CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>Finish StartConnectionServer_MissionMapMaster : " + bm_s);
							if(bm_s.Equals(ConnectionSupport.Failure))
							{
								RetryWindowControl(bm_cs);
								failedCallback();
							}
							else
							{
								initializeBossMission( Connection_execMission, failedCallback );
							}
						});
					}
					else
					{
						foreach (MissionClearConditionMasterData d in SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions)
						{
							// Every condition with a nonzero EnemyID is given the fixed id
							// 999999999.
							if (d.EnemyID != 0)
								d.EnemyID = 999999999;
						}
						// Boss data from any earlier mission is cleared before the hunting bosses
						// are added.
						SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas.Clear();
						int idx = 0;
						foreach(var order in SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.boss_list)
						{
							// The ids are assigned in order: the first boss gets 999999997, the
							// second 999999998 and the third 999999999. The loop then stops, so at
							// most three bosses are kept.
							order.id = 999999997 + idx++;
							SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas.Add(new BossMasterData(order));
							// 暫定対策で 0 ～ 2 までで抑える。
							if (idx >= 3) break;
						}

						initializeBossMission(Connection_execMission, failedCallback);

					}
				}
				else
				{
					// ミッション戦
					MissionConditionDatas.StartConnectionServer_MissionMapMaster(UserSaveData.GetSessionId(), SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionMapId, (mm_s, mm_cs) => {
						CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>Finish StartConnectionServer_MissionMapMaster : " + mm_s);
						// For an ordinary mission, the map master is fetched, then the enemy
						// master, then execMissionRun.
						if(mm_s.Equals(ConnectionSupport.Failure))
						{
							RetryWindowControl(mm_cs);
							failedCallback();
						}
						else
						{
							// The enemy ids are joined with ";", so ids 101 and 102 are sent as
							// "101;102".
							MissionConditionDatas.StartConnectionServer_EnemyMaster(string.Join(";", SingletonMonoBehaviour<MissionConditionDatas>.Instance.getUseEnemyIDs().ToArray()), (e_s, e_cs) => {
								CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>Finish StartConnectionServer_EnemyMaster : " + e_s);
								if(e_s.Equals(ConnectionSupport.Failure))
								{
									RetryWindowControl(e_cs);
									failedCallback();
								}
								else
								{
									execMissionRun( Connection_execMission );
								}
							});
						}
					});
				}
			}
		});
	}


	/// <summary>
	/// Fetches the boss pop master for PlayingMissionVo.boss_pop_id. A pure boss stage (no
	/// BossDefeat == 0 condition and MoveBossStage false) then needs enemy masters only when
	/// boss_pop_id is nonzero; otherwise it goes straight to execMissionRun. A stage with ordinary
	/// conditions, or one moving to the boss stage, also loads the map and enemy masters first.
	/// </summary>
	private void initializeBossMission( ConnectionSupport Connection_execMission, Action failedCallback )
	{
		// ボス出現情報マスターデータを取得
		MissionConditionDatas.StartConnectionServer_BossEnemyPopMaster(SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.boss_pop_id, (bepm_s, bepm_cs) => {
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>Finish StartConnectionServer_BossEnemyPopMaster : " + bepm_s);
			// Every failure in this chain shows the retry window for the failed request and
			// notifies the caller; a retry re-runs only that request.
			if(bepm_s.Equals(ConnectionSupport.Failure))
			{
				RetryWindowControl(bepm_cs);
				failedCallback();
			}
			else
			{
				// ボス戦確認
				if( (SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions.Where(d => d.BossDefeat == 0)).ToList().Count <= 0 && SingletonMonoBehaviour<MissionConditionDatas>.Instance.MoveBossStage == false)
				{
					// 雑魚出現情報があれば入れる
					if(SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.boss_pop_id != 0)
					{
						// The enemy master covers the extra enemies the boss pop data refers to;
						// execMissionRun looks them up without a key check.
						MissionConditionDatas.StartConnectionServer_EnemyMaster(string.Join(";", SingletonMonoBehaviour<MissionConditionDatas>.Instance.getUseEnemyIDs().ToArray()), (e_s, e_cs) => {
							CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>Finish StartConnectionServer_EnemyMaster : " + e_s);
							if(e_s.Equals(ConnectionSupport.Failure))
							{
								RetryWindowControl(e_cs);
								failedCallback();
							}
							else
							{
								execMissionRun( Connection_execMission );
							}
						});
					}
					else
					{
						// With boss_pop_id 0 no enemy master is requested.
						execMissionRun( Connection_execMission );
					}
				}
				else
				{
					// 地面ミッションマップシートを読む
					MissionConditionDatas.StartConnectionServer_MissionMapMaster(UserSaveData.GetSessionId(), SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionMapId, (mm_s, mm_cs) => {
						// The map and enemy masters are loaded in order, because getUseEnemyIDs is
						// read after the map master completes.
						CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>Finish StartConnectionServer_MissionMapMaster : " + mm_s);
						if(mm_s.Equals(ConnectionSupport.Failure))
						{
							RetryWindowControl(mm_cs);
							failedCallback();
						}
						else
						{
							// 敵情報マスターデータを取得
							MissionConditionDatas.StartConnectionServer_EnemyMaster(string.Join(";", SingletonMonoBehaviour<MissionConditionDatas>.Instance.getUseEnemyIDs().ToArray()), (e_s, e_cs) => {
								CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, ">>>>>Finish StartConnectionServer_EnemyMaster : " + e_s);
								if(e_s.Equals(ConnectionSupport.Failure))
								{
									RetryWindowControl(e_cs);
									failedCallback();
								}
								else
								{
									execMissionRun( Connection_execMission );
								}
							});
						}
					});
				}
			}
		});
	}


	/// <summary>
	/// Queues every asset the battle needs and sends execMission only after ResourceLoader reports
	/// that loading finished. The parallel request limit is raised to 50 during loading, and both
	/// the success and failure delegates restore the default.
	/// </summary>
	private void execMissionRun( ConnectionSupport Connection_execMission )
	{
		// execMissionの接続を時間を考えて、同時数は上げておく。
		HTTPConnectionSetting.ParallelRunningRequest = 50;
		
		// assetのロードが終わってからExecMissionを呼ぶ
		SingletonMonoBehaviour<ResourceLoader>.Instance.ClearLoadFinishDelegate();
		// The delegate clears itself before calling Run, so a later load completion does not send
		// execMission again.
		SingletonMonoBehaviour<ResourceLoader>.Instance.SetLoadFinishDelegate(() => {
			HTTPConnectionSetting.ParallelRunningRequest = HTTPConnectionSetting.DefaultParallelRunningRequest;
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ TelmerioUtl ] execMissionRun ResourceLoadFinish Success");
			SingletonMonoBehaviour<ResourceLoader>.Instance.ClearLoadFinishDelegate();
			Connection_execMission.Run();
		}, 
		() => 
		{
			// On a load failure, input is re-enabled and the asset-bundle error window is shown;
			// execMission is not sent.
			UICamera.enableInput = true;
			HTTPConnectionSetting.ParallelRunningRequest = HTTPConnectionSetting.DefaultParallelRunningRequest;
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ TelmerioUtl ] execMissionRun ResourceLoadFinish Failure");
			AssetBundleErrorWindowControl();
		});

		// サウンドも読み込んでおく
		if(	SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions.Where(d => d.BossDefeat == 0).ToList().Count > 0)
		{
			// Mission sounds load when any ordinary condition exists. Boss sounds load when any
			// boss condition exists, so a mixed stage loads both sets.
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ TelmerioUtil ] SoundLoad - Mission");
			foreach(SoundController.SOUND _sound in ExecuteMission.LoadSoundResources)
			{
				SoundController.getInstance().LoadResource(_sound);
			}
		}
		if(	SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions.Where(d => d.BossDefeat == 1).ToList().Count > 0)
		{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ TelmerioUtil ] SoundLoad - Boss");
			foreach(SoundController.SOUND _sound in ExecuteBoss.LoadSoundResources)
			{
				SoundController.getInstance().LoadResource(_sound);
			}
		}
		
		// The field assets come from the player's island background type, or from the hunting
		// target's background type when hunting.
		if (!isHunting)
		{
			//Field/FieldSetting_XXをロード
			SingletonMonoBehaviour<ResourceLoader>.Instance.AddLoadResource("Field/FieldAsset_" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType, null, true, true);
			SingletonMonoBehaviour<ResourceLoader>.Instance.AddLoadResource("Field/FieldSetting_" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType, null, true, true);
		}
		else
		{
			//Field/FieldSetting_XXをロード
			SingletonMonoBehaviour<ResourceLoader>.Instance.AddLoadResource("Field/FieldAsset_" + SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.target_island_bg_type, null, true, true);
			SingletonMonoBehaviour<ResourceLoader>.Instance.AddLoadResource("Field/FieldSetting_" + SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.target_island_bg_type, null, true, true);
		}
		
		/**
		 * モデルデータを登録
		 */
		SingletonMonoBehaviour<ResourceLoader>.Instance.AdditionLoadResourceFromPlayerVo(SingletonMonoBehaviour<UserDatas>.Instance.playerVo, true);
		// Each player's model-icon texture is queued by player_id alongside its model resources.
		SingletonMonoBehaviour<ResourceLoader>.Instance.AddLoadResource("Textures/Common/ModelIcon/modelicon_" + SingletonMonoBehaviour<UserDatas>.Instance.playerVo.player_id, null, true, false ); // テクスチャリソースを先にキュッー	

		//サポートゾイド
		for(int i=1; i<=3; i++)
		{
			// Support slots 1 to 3 are optional; a missing key is skipped.
			if(SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList.ContainsKey(i))
			{
				SingletonMonoBehaviour<ResourceLoader>.Instance.AdditionLoadResourceFromPlayerVo(SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList[i], true);
				SingletonMonoBehaviour<ResourceLoader>.Instance.AddLoadResource("Textures/Common/ModelIcon/modelicon_" + SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList[i].player_id, null, true, false ); // テクスチャリソースを先にキュッー	
			}
		}

		/**
		 * 敵情報取得し、登録
		 */
		//敵情報を取得してローディングに登録する
		List<int> useEmemyIDs = new List<int>();
		// useEmemyIDs removes duplicates across all map lines, so each enemy's resources are
		// queued once.
		foreach(var misMaster in SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionMapLines)
		{
			for(var index = 0; index < misMaster.LineDatas.Length; index++)
			{
				if(useEmemyIDs.Contains(misMaster.LineDatas[index]))
				{
					continue;
				}
				// Ids with no entry in EnemyMasterDatas are skipped here.
				if(!SingletonMonoBehaviour<MissionConditionDatas>.Instance.EnemyMasterDatas.ContainsKey(misMaster.LineDatas[index]))
				{
					continue;
				}
				EnemyMasterData _enemMasterData = SingletonMonoBehaviour<MissionConditionDatas>.Instance.EnemyMasterDatas[misMaster.LineDatas[index]];
				SingletonMonoBehaviour<ResourceLoader>.Instance.AdditionLoadResourceFromEnemyData(_enemMasterData, true);
				useEmemyIDs.Add(misMaster.LineDatas[index]);
			}
		}
		foreach(var bepMaster in SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossEnemyPopDatas)
		{
			if(useEmemyIDs.Contains(bepMaster.PopEnemyID))
			{
				continue;
			}
			// Unlike the map loop, this lookup has no ContainsKey check, so every PopEnemyID must
			// already be in EnemyMasterDatas.
			EnemyMasterData _enemMasterData = SingletonMonoBehaviour<MissionConditionDatas>.Instance.EnemyMasterDatas[bepMaster.PopEnemyID];
			SingletonMonoBehaviour<ResourceLoader>.Instance.AdditionLoadResourceFromEnemyData(_enemMasterData, true);
			useEmemyIDs.Add(bepMaster.PopEnemyID);
		}
		// Bosses are removed as duplicates by ID and queued with false as the final argument,
		// unlike the other resources.
		List<long> bossIDs = new List<long>();
		foreach(var bMaster in SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas)
		{
			if(bossIDs.Contains(bMaster.ID))
			{
				continue;
			}
			SingletonMonoBehaviour<ResourceLoader>.Instance.AdditionLoadResourceFromBossMasterData(bMaster, false);
			bossIDs.Add(bMaster.ID);
		}	
	}

	///<summary>
	/// バトルロジック情報を取得して、バトルシーンへ遷移するメソッドを呼ぶ
	///</summary>
	IEnumerator BattleCheckAndStart(ConnectionSupport cs, Action failedCallback)
	{
		// Picks the next scene: "Mission" when any BossDefeat == 0 condition exists, otherwise
		// "Boss", or "HuntingBattle" when hunting. Island type 2 overrides the choice with
		// "MultiPlay". For example, only boss conditions, not hunting and island type 1 gives
		// "Boss".
		Action execMissionAssemblyAction = () =>
		{
			string nextScene = "Mission";
			// ボス戦か確認 
			if(	SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions.Where(d => d.BossDefeat == 0).ToList().Count <= 0)
			{
				nextScene = "Boss";
				if(isHunting)
				{
					nextScene = "HuntingBattle";

					// A hunting battle with no conditions at all reaches this point, and it is
					// treated as a failed start.
					if( SingletonMonoBehaviour<MissionConditionDatas>.Instance.MissionClearConditions.Where(d => d.BossDefeat == 1).ToList().Count <= 0 )
					{
						RetryWindowControl(cs);
						failedCallback();
						return;
					}
				}
			}

			// The island-type override runs last, so it also replaces "Boss" and "HuntingBattle".
			if (DataDelivery_Island_Mission.getData_IslandType() == 2)
			{
				nextScene = "MultiPlay";
			}
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "ChangeScene : " + nextScene);

			// 次のシーンで帯が再生できるようにrootParentObjectを消去
			SoundController.getInstance().UnsetRootParentObject();
			Application.LoadLevel (nextScene);
		};

		// The parameterless check can stop the start on its own, before the per-player check
		// below.
		if (SingletonMonoBehaviour<AlertManager>.Instance.EvolutionCheckIfEvolutionNowDisplayAlertPopup())
		{
			failedCallback();
			yield break;
		}

		long telmerioId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_player_info.player_id;

		// errcode here was written by execMission's value callback: 1 shows the resource alert, 2
		// the level-limit message, anything else changes scene.
		SingletonMonoBehaviour<AlertManager>.Instance.EvolutionCheckIfEvolutionNowDisplayAlertPopup(telmerioId, (isAnser) => {
			if(isAnser)
			{
				//スタミナが足りていない
				if(SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.errcode == 1)
				{
					failedCallback();
					//ダイアログを表示してショップへのリンクを作る
					SingletonMonoBehaviour<AlertManager>.Instance.DisplayResouceZoidniumAlertPopup();
				}
				else if(SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.errcode == 2)
				{
					failedCallback();
					SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("MISSION_DETAIL_ALERT_LIMIT_LEVEL"));
				}
				else
				{
					execMissionAssemblyAction();
				}
			}
		});

		// The scene change happens inside the alert callback; the coroutine only yields once and
		// ends.
		yield return null;
	}

	/// <summary>
	/// 秒で渡された時間を整形して返す
	/// 残り時間が0の場合は空文字を返す
	/// </summary>
	/// <param name="seconds"></param>
	/// <returns></returns>
	public string FixedTimeFormat(int seconds)
	{
		// Builds the text from the first nonzero unit downward. Once a unit is written, the next
		// two units are written even when they are zero; any later unit appears only if nonzero.
		TimeSpan time = new TimeSpan(0, 0, seconds);
		string str = string.Empty;
		int _nEnableOver = 0;
		
		// Traces: 3661 gives hours, minutes and seconds (1, 1, 1). 86400 gives 1 day, 0 hours and
		// 0 minutes, then stops because seconds are 0. 45 gives only seconds. 0 or a negative
		// value gives an empty string.
		if ((_nEnableOver != 0 && _nEnableOver <= 2) || time.Days > 0)
		{
			_nEnableOver++;
			str += String.Format(Localization.Get("DAYS_FORMAT"), time.Days);
		}
		if ((_nEnableOver != 0 && _nEnableOver <= 2) || time.Hours > 0)
		{
			_nEnableOver++;
			str += String.Format(Localization.Get("HOUR_FORMAT"), time.Hours);
		}
		if ((_nEnableOver != 0 && _nEnableOver <= 2) || time.Minutes > 0)
		{
			_nEnableOver++;
			str += String.Format(Localization.Get("MINUTE_FORMAT"), time.Minutes);
		}
		if ((_nEnableOver != 0 && _nEnableOver <= 2) || time.Seconds > 0)
		{
			_nEnableOver++;
			str += String.Format(Localization.Get("SECOND_FORMAT"), time.Seconds);
		}
		return str;
	}

	///<summary>
	///StaticTexture用
	///</summary>
	public Rect FixedRect(float x, float y, float w, float h)
	{
		// Scales design coordinates from 1280x720 to the screen. At 1920x1080 both ratios are 1.5,
		// so (100, 50, 200, 40) becomes (150, 75, 300, 60).
		float _wRatio = Screen.width / 1280f;
		float _hRatio = Screen.height / 720f;
		return new Rect( x * _wRatio, y * _hRatio, w * _wRatio, h * _hRatio );
	}

	private PlayerInfoController playerInfoController;

	/**
	 *	プレイヤー情報ダイアログ
	 */
	public void DisplayPlayerInfomation(long playerMasterId)
	{
		// A new popup opens only when none is tracked. After the popup object is destroyed,
		// Unity's null check makes the field read null again, so the next call can open another.
		if(playerInfoController == null)
		{
			// A fresh ShopVo fetches the data. The (int) cast keeps only the low 32 bits of ids
			// outside the int range.
			ShopVo shopVo = new ShopVo();
			shopVo.GetShopPlayerInfoExecute(() => {
				// ロードが終了したらポップアップを表示
				GameObject playerInfoView = NGUITools.AddChild(SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot, Resources.Load("Prefabs/Common/Popup/PlayerInfoPopupView") as GameObject);
				if(playerInfoView != null)
				{
					// コンポーネントを取得
					playerInfoController = playerInfoView.GetComponent<PlayerInfoController>();
					// 初期化
					playerInfoController.Init();
					playerInfoController.setPlayerInformation(shopVo.player_info);
				}
			}, (int)playerMasterId);
		}
	}
	/**
	 *	プレイヤー情報ダイアログ
	 */
	public void DisplayPlayerInfomation(long userPlayerId, long playerMasterId, Action closeCallback = null)
	{
		// This variant loads through LabVo, but fills the popup from
		// HangerVo._extraVo.hangarPlayerInfomation.
		if(playerInfoController == null)
		{
			LabVo _labVo = SingletonMonoBehaviour<LabVo>.Instance;
			_labVo.GetPlayerInfomationExecute(() => {
				// ロードが終了したらポップアップを表示
				GameObject playerInfoView = NGUITools.AddChild(SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot, 
				              Resources.Load("Prefabs/Common/Popup/PlayerInfoPopupView") as GameObject);
				if(playerInfoView != null)
				{
					// コンポーネントを取得
					playerInfoController = playerInfoView.GetComponent<PlayerInfoController>();
					// The caller's closeCallback is wrapped so a null one is ignored when the
					// popup closes.
					playerInfoController.closeCallback = () => {
						//閉じた時のコールバック
						if(closeCallback != null)
							closeCallback();
					};
					// 初期化
					playerInfoController.Init();
					HangarUserPlayerData setData = SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation;

					playerInfoController.setPlayerInformation(setData);
				}
			}, (int)userPlayerId, (int)playerMasterId);
		}
	}

	private GameObject _NormalPopup;
	/**
	 *	シンプルなダイアログ
	 */
	public void ShowPopup(string detail, Action doneCallback = null)
	{
		// One popup is created lazily and reused for later calls, so each call replaces the
		// previous text and callbacks.
		if(_NormalPopup == null)
		{
			_NormalPopup = NGUITools.AddChild (SingletonMonoBehaviour<TelmerioUtil>.instance._UIRoot, Resources.Load ("Prefabs/Popup/NormalPopupView_A") as GameObject);
		}
		if(_NormalPopup != null)
		{
			_NormalPopup.SetActive(true);
			var panel = _NormalPopup.GetComponent<UIPanel>();
			// Depth 50 puts the popup above the overlay panel's depth of 20.
			panel.depth = 50;
			PopupViewController popupController = _NormalPopup.GetComponent<PopupViewController>();
			// Both of the popup's closing actions run doneCallback, so callers get one signal
			// however it is dismissed.
			popupController.DisplayText ("", detail, () => {
				// 閉じた後の処理を追加
				if(doneCallback!= null)
					doneCallback();
			}, () =>
			{
				// 閉じた後の処理を追加
				if(doneCallback!= null)
					doneCallback();
			});
		}
	}

	//-------------------------------------------------------------------------------
	//	メンテナンスシーンのポップアップ表示
	//-------------------------------------------------------------------------------
	public GameObject DisplayMaintenance()
	{
		// The fade texture is disabled and the overlay camera set to size 1 while the maintenance
		// popup shows; both close actions restore the fade, set size 36 and go to the title scene.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.enabled = false;
		Root2DFrontCamera.camera.orthographicSize = 1.0f;
		
		return SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("MAINTENANCE_TEXT"), () =>
		{
			SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.enabled = true;
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Title");
			Root2DFrontCamera.camera.orthographicSize = 36.0f;
		}
		, () =>
		{
			SingletonMonoBehaviour<TelmerioUtil>.Instance._fadeGameObject.enabled = true;
			Root2DFrontCamera.camera.orthographicSize = 36.0f;
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Title");
		}
		, "NormalPopupView_B");
	}

	/// <summary>
	/// Comparison for sorting by MaterialSortIndex.id in ascending order; ids 3 and 7 return -4, so
	/// 3 sorts first. Every transform must carry that component.
	/// </summary>
	public int MaterialSort(Transform a, Transform b)
	{
		int ai = a.gameObject.GetComponent<MaterialSortIndex>().id;
		int bi = b.gameObject.GetComponent<MaterialSortIndex>().id;
		// The subtraction can wrap for ids far apart near the int limits.
		return ai - bi;
	}

	/// <summary>
	/// Suffixes that setModelColor appends to the model name to build the texture name.
	/// </summary>
	public Dictionary<int,string> _colorTables = new Dictionary<int,string>(){
		{ (int)MissionConfig.ColorType.NORMAL,  "_col_b" },
		{ (int)MissionConfig.ColorType.BLACK,  "_col_k" },
		{ (int)MissionConfig.ColorType.RED,  "_col_r" },
		{ (int)MissionConfig.ColorType.YELLOW,  "_col_y" },
	};

	/// <summary>
	/// Draws count star sprites under a new "stars" child and returns the parent, not that child.
	/// Calling it again adds another "stars" object.
	/// </summary>
	public GameObject drawStar(int count, GameObject parent, Vector3 position, int fontheight = 0, int align = 0,int spacing = 0, int depth = 0, bool drawbg = false)
	{
		string count_color = "star_";
		// Color tier by count: 9 or more is gold, 7 or 8 silver, 5 or 6 bronze, anything lower
		// grey.
		if (count > 8)
		{
			count_color += "gold_";
		}
		else if (count > 6)
		{
			count_color += "silver_";
		}
		else if (count > 4)
		{
			count_color += "bronze_";
		} else {
			count_color += "grey_";
		}
		
		// The size suffix follows fontheight: above 37 "4", 33 to 37 "3", 24 to 32 "1", otherwise
		// "2". For example, count 7 with fontheight 30 gives "star_silver_1".
		if (fontheight > 37){
			count_color += "4";
		} else if (fontheight > 32){
			count_color += "3";
		} else if (fontheight > 23){
			count_color += "1";
		} else {
			count_color += "2";
		}
		
		GameObject star_param =  new GameObject("stars");
		star_param.transform.parent = parent.transform;
		star_param.transform.localPosition = Vector3.zero;
		star_param.transform.localScale = Vector3.one;
		int dph = 0;
		// With depth 0, stars draw one above the parent's widget depth, or the grandparent's
		// widget depth when the parent has no UIWidget.
		if (depth == 0)
		{
			UIWidget parent_data = parent.GetComponent<UIWidget>();
			if(parent_data == null)
			{
				parent_data = parent.transform.parent.GetComponent<UIWidget>();
			}
			dph = parent_data.depth + 1;
		}else{
			dph = depth;
		}
		
		
		if(drawbg == true)
		{
			// The background is (count + 1) * fontheight wide, and the stars take the next depth
			// above it.
			GameObject star_bg =  new GameObject("star_bg");
			star_bg.transform.parent = star_param.transform;
			UITexture sprite = star_bg.AddComponent<UITexture>();
			sprite.mainTexture = Resources.Load("Textures/Common/star_window") as Texture;
			sprite.MakePixelPerfect();
			sprite.width = (count + 1) * fontheight;
			sprite.pivot = UIWidget.Pivot.Top;
			star_bg.transform.localPosition = position;
			sprite.depth = dph;
			dph++;
		}

		for(int i = 0; i < count; i++)
		{
			GameObject star =  new GameObject("digit" + i);
			star.transform.parent = star_param.transform;
			UISprite symbol = star.AddComponent<UISprite>();
			symbol.atlas = Resources.Load("Atlas/Common/GUI") as UIAtlas;
			symbol.spriteName = count_color;
			symbol.MakePixelPerfect();
			
			if(fontheight != 0)
			{
				symbol.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				symbol.height = fontheight;
			}
			star.transform.localScale = Vector3.one;
			
			// 位置合わせ
			float x = position.x;
			float y = position.y;
			// Star i steps by its width plus spacing. Modes -1, 0, 1 and 2 set the pivot and
			// anchor; any other value stacks every star at position.
			switch(align)
			{
			case -1:
				symbol.pivot = UIWidget.Pivot.TopLeft;
				// With align -1, star 0 is the rightmost and star count-1 sits at position.x.
				x = x + (count - 1 - i) * (symbol.width + spacing);
				break;
			case 0:
				symbol.pivot = UIWidget.Pivot.Top;
				// With align 0 the row is centered. For count 3, width 20 and spacing 4 the step
				// is 24, so the stars sit at +24, 0 and -24.
				x = x + (0 - (i) * (symbol.width  + spacing));
				x = x + (count - 1) * (symbol.width + spacing)/2.0f;
				break;
			case 1:
				symbol.pivot = UIWidget.Pivot.TopRight;
				x = x + (0 - (i) * (symbol.width  + spacing));
				break;
			// Mode 2 uses the same centered offsets as mode 0, but with a Center pivot.
			case 2:
				symbol.pivot = UIWidget.Pivot.Center;
				x = x + (0 - (i) * (symbol.width  + spacing));
				x = x + (count - 1) * (symbol.width + spacing)/2.0f;
				break;
			default:
				break;
			}
			star.transform.localPosition = new Vector3 (x ,y);
			symbol.depth = dph;
		}
		// The parent is returned so calls can be chained on the same object.
		return parent;
	}

	/**
	*	数字のスプライトを置く
	*/
	public GameObject drawGraphicFontNumber(int number, GameObject parent, Vector3 position, int fontheight = 0, int align = 0,int spacing = 0, int fontcol = 0, int depth = 0)
	{
		// Digit count comes from log10. 0 is treated as one digit, 7 gives 1, and 345 gives log10
		// ≈ 2.54, so 3.
		int digitnum = (number == 0) ? 1 : (int)Mathf.Log10(number) + 1;
		int dph = 0;
		if (depth == 0)
		{
			UIWidget parent_data = parent.GetComponent<UIWidget>();
			if(parent_data == null)
			{
				parent_data = parent.transform.parent.GetComponent<UIWidget>();
			}
			dph = parent_data.depth + 1;
		}else{
			dph = depth;
		}
		
		// Digits left over from a longer earlier number are removed.
		foreach (Transform child in parent.transform)
		{
			// The text after the five-character "digit" prefix is read as the index; only indices
			// at or above the new count are removed here.
			if (child.name.StartsWith("digit") && child.name.Substring(5).ToInt() >= digitnum)
			{
				GameObject.Destroy(child.gameObject);
			}
		}
		for(int i = 0; i < digitnum; i++)
		{
			// Digit objects are named digit0, digit1, ... with index 0 as the least significant
			// digit. Redrawing on the same parent replaces the digits up to the new count.
			Transform already_exist = parent.transform.FindChild ("digit" + i);
			if(already_exist != null)
			{
				GameObject.Destroy(already_exist.gameObject);
			}
			// Each digit is recreated rather than updated, so stale sprite settings from an
			// earlier call do not carry over.
			GameObject digit =  new GameObject("digit" + i);
			digit.transform.parent = parent.transform;
			UISprite sprite = digit.AddComponent<UISprite>();
			sprite.atlas = Resources.Load("Atlas/Common/Font") as UIAtlas;
			if(fontcol == 1)
			{
				// Digit i is number / 10^i % 10, so 345 gives 5, 4 and 3 for i = 0, 1, 2, named
				// for example "param_n_5". fontcol 1 selects the g set, 2 the r set, and anything
				// else n.
				sprite.spriteName = "param_g_" + number / (int)Mathf.Pow(10,i) % 10;	//緑数字プレフィックス
			}
			else if(fontcol == 2){
				sprite.spriteName = "param_r_" + number / (int)Mathf.Pow(10,i) % 10;	//赤数字プレフィックス
			}
			else
			{
				sprite.spriteName = "param_n_" + number / (int)Mathf.Pow(10,i) % 10;
			}
			sprite.MakePixelPerfect();
			
			if(fontheight != 0)
			{
				sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				sprite.height = fontheight;
			}
			digit.transform.localScale = Vector3.one;
			
			// 位置合わせ
			float x = position.x;
			float y = position.y;
			// Digit i steps by its sprite width plus spacing; values other than -1, 0 and 1 leave
			// every digit at position.
			switch(align)
			{
			case -1:
				sprite.pivot = UIWidget.Pivot.TopLeft;
				// With align -1 the most significant digit sits at position.x. For 345 with width
				// 16 and spacing 2, the digits 3, 4 and 5 sit at +0, +18 and +36.
				x = x + (digitnum - 1 - i) * (sprite.width + spacing);
				break;
			case 0:
				sprite.pivot = UIWidget.Pivot.Top;
				// With align 0 the number is centered: for three digits with an 18-unit step, 5 is
				// at +18, 4 at 0 and 3 at -18.
				x = x + (0 - (i) * (sprite.width  + spacing));
				x = x + (digitnum - 1) * (sprite.width + spacing)/2.0f;
				break;
			// With align 1 the least significant digit sits at position.x and the rest extend to
			// the left.
			case 1:
				sprite.pivot = UIWidget.Pivot.TopRight;
				x = x + (0 - (i) * (sprite.width  + spacing));
				break;
			default:
				break;
			}
			digit.transform.localPosition = new Vector3 (x ,y);
			sprite.depth = dph;
		}
		// As with drawStar, the parent is returned.
		return parent;
	}

	/// <summary>
	/// Acts as a guard against repeated taps: setConnectToTorraVia clears it on entry, and each
	/// completion path sets it back to true.
	/// </summary>
	public bool enableClickTorraVia = true;

	public void setConnectToTorraVia(bool connect, bool tutorialskip = false)
	{
		// Only the branch for mobile without isWinDebug uses the guard and the connector;
		// otherwise the status is simply reported to the server.
		if (isMobile && !isWinDebug)
		{
			if (enableClickTorraVia)
			{
				// While the guard is false, further calls on mobile do nothing.
				enableClickTorraVia = false;
				
				if(connect)
				{
					// If the connector is already enabled, the call only releases the guard.
					if(!SingletonMonoBehaviour<GCConnector>.Instance.isEnableGCConnect)
					{
						// When an access token exists, GetSessionInfo is requested and the guard
						// stays false for that path to release later.
						if(SingletonMonoBehaviour<GCConnector>.Instance.ExistAccessToken())
						{
							SingletonMonoBehaviour<GCConnector>.Instance.GetSessionInfo();
						}
						else
						{
							// The explanatory tutorial shows only until its success flag is set,
							// and only when not skipped. Its buttons close it (sending an event
							// and releasing the guard), open the pairing-code dialog, or open
							// Connection.SellTorraViaURL.
							if(SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GCCONNECT_SUCCESS) == 0 && !tutorialskip)
							{
								SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(
									TutorialTools.TUTORIAL_KEY_GCCONNECT_SUCCESS,
									() => 
									{
									  PTSendEvent(PT_EVENT_GC_HELP_CLOSE);
									  enableClickTorraVia = true;
									},
									false,
									"UI Root",
									Vector3.zero,
									Vector3.zero,
									null,
									SingletonMonoBehaviour<TelmerioUtil>.Instance.isReleasedCloudIsland,
									Localization.Get("TORRAVIA_CONNECT_TEXT"),
									() =>
									{
                                      PTSendEvent(PT_EVENT_GC_HELP_CLOSE);
									  showInputPairingCodeDialog();
									},
									true,
									Localization.Get("TORRAVIA_CONNECT_URL_TEXT"),
									() =>
									{
									  Application.OpenURL(Connection.SellTorraViaURL);
									});
							}
							else
							{
								showInputPairingCodeDialog();
							}
						}
					}
					else
					{
						enableClickTorraVia = true;
					}

				}
				else
				{
					// Disconnecting first notifies the connector when it is enabled. The server is
					// told in every case, and the guard is released only after the server reports
					// success.
					if(SingletonMonoBehaviour<GCConnector>.Instance.isEnableGCConnect)
					{
						SingletonMonoBehaviour<GCConnector>.Instance.GCSendMessageQueue("DisConnect", true);
						StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.DisConnect());
					}
					sendTorraViaStatus(connect, () => {
						enableClickTorraVia = true;
					});
				}
			}
		}
		else	// win_debugの場合
		{
			// The guard is not touched in this branch.
			sendTorraViaStatus(connect);
		}
	}


	#region AccountLinkProccess
	private void showInputPairingCodeDialog()
	{
		// Only the dialog's second callback releases the guard; the first does nothing.
		SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraViaPairingCodePopup(
			Localization.Get("INPUT_PAIRING_CODE"), 
			string.Empty, 
			() => {
		    	// NOP
		    }, 
			() => {
				enableClickTorraVia = true;
			}
		);
	}
	#endregion

	/// <summary>
	/// Does nothing without an open dialog. Otherwise it releases the guard and destroys the
	/// dialog, and in the Shop scene it reloads the shop top.
	/// </summary>
	public void CloseGCLoginStatusDialog()
	{
		if(GCLoginStatusDialog != null)
		{
			enableClickTorraVia = true;
			// After Destroy, Unity's null check makes GCLoginStatusDialog read null, so a later
			// login attempt creates a new dialog.
			GameObject.Destroy(GCLoginStatusDialog.gameObject);
			if(Application.loadedLevelName == "Shop")
			{
				SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.Top);
			}
		}
	}

	#region private TorraViaConnect
	/// <summary>
	/// Counts calls to updateTorraViaStatus while connected but not logged in; it is reset on
	/// success, error, timeout, or any call outside that state.
	/// </summary>
	private int GCLoginTimeCount = 0;
	/// <summary>
	/// Status dialog shown during login; it is closed on error, timeout, or when an "Island"
	/// message arrives after login.
	/// </summary>
	private NomalPopupViewContloller01 GCLoginStatusDialog;
	/**
	 *	Island画面のGCSceneから送られてくるメッセージを受信する.
	 */
	public void updateTorraViaStatus(string recvMsg)
	{
		// Each incoming message advances the login timer by one tick. At count 0, 90, 180 and 270
		// the dialog is ensured and the login message is sent. At remainders 1 to 88 the message
		// is examined. At remainder 89 nothing is done. Reaching 359 times out.
		if(isMobile || isWinDebug)
		{
			// 接続中
			if(SingletonMonoBehaviour<GCConnector>.Instance.isEnableGCConnect == true && SingletonMonoBehaviour<GCConnector>.Instance.isGCLogin == false)
			{
				// The login message is "userId;sessionId;host", all joined with ";".
				if(GCLoginTimeCount % GCLoginTimeout == 0)
				{
					// ポップアップ表示
					if(GCLoginStatusDialog == null)
					{
						GameObject ui2dRoot = null;
						foreach(UIRoot _root in UIRoot.list)
						{
							if(_root.gameObject.name == "UI Root")
							{
								ui2dRoot = _root.gameObject;
								break;
							}
						}
						GCLoginStatusDialog = NGUITools.AddChild (ui2dRoot, Resources.Load ("Prefabs/Popup/NomalPopup_02") as GameObject).GetComponent<NomalPopupViewContloller01>();
						GCLoginStatusDialog.ShowPopupView(null, Localization.Get("TORRAVIA_CONNECTING_TEXT"));
					}
					// ログイン
                    SingletonMonoBehaviour<GCConnector>.Instance.GCSendMessageQueue(SingletonMonoBehaviour<UserDatas>.Instance.userId + ";" +
					                                                                SingletonMonoBehaviour<UserDatas>.Instance.sessionId + ";" +
					                                                                Connection.host);
				}
				// -1にすることで、リトライ時に即座にループを抜けるのを防ぐ
				else if(GCLoginTimeCount % GCLoginTimeout < 89)
				{
					// Success requires the "LoginSuccess" tag and a user id in the second field
					// that matches the local user.
					if(recvMsg.Split(';')[0] == "LoginSuccess")
					{
						// Because isGCLogin becomes true, the next message takes the else branch,
						// where "Island" closes the status dialog.
						if(SingletonMonoBehaviour<UserDatas>.Instance.userId == recvMsg.Split(';')[1])
						{
							SingletonMonoBehaviour<GCConnector>.Instance.isGCLogin = true;
							GCLoginTimeCount = 0;
							sendTorraViaStatus(true, () => {
								//GクラスタのログインAPIが呼ばれたら通る。acs_tokenの有無に関わらない。
								PTSendEvent(PT_EVENT_GCLOGIN);
								if(SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GCCONNECT_SUCCESS) == 0)
								{
									SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_GCCONNECT_SUCCESS);
								}
								CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "TorraVia Login Success!");
							});
						}
					}
					else if(recvMsg == "UnknownError")
					{
						// An error resets the counter and connector flag and closes the dialog,
						// but only after the server accepts the false status.
						sendTorraViaStatus(false, ()=>{
							GCLoginTimeCount = 0;
							SingletonMonoBehaviour<GCConnector>.Instance.isEnableGCConnect = false;
							enableClickTorraVia = true;
							CloseGCLoginStatusDialog();
						});
					}
					CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "wait 4 login : " + GCLoginTimeCount);
				}
				
				// On timeout the counter is reset and connection disabled at once; the dialog
				// closes and the guard is released once the server accepts the status. A separate
				// error popup is shown regardless.
				if(GCLoginTimeCount >= GCLoginTimeout*4 - 1)
				{
					sendTorraViaStatus(false, ()=>{
						enableClickTorraVia = true;
						CloseGCLoginStatusDialog();
					});
					GCLoginTimeCount = 0;
					SingletonMonoBehaviour<GCConnector>.Instance.isEnableGCConnect = false;
					GameObject ui2dRoot = null;
					foreach(UIRoot _root in UIRoot.list)
					{
						if(_root.gameObject.name == "UI Root")
						{
							ui2dRoot = _root.gameObject;
							break;
						}
					}
					NomalPopupViewContloller01 GCLoginErrorDialog = NGUITools.AddChild (ui2dRoot, Resources.Load ("Prefabs/Popup/NomalPopup_01") as GameObject).GetComponent<NomalPopupViewContloller01>();
					GCLoginErrorDialog.ShowPopupView((isOk)=>{
						GameObject.Destroy(GCLoginErrorDialog.gameObject);
					}
					, Localization.Get("TORRAVIA_CONNECT_ERRTEXT2"));
					
					CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "TorraVia Login Timeout!");
				}
				else
				{
					GCLoginTimeCount++;
				}
			}
			else
			{
				// Outside the waiting state, the "Island" message closes any status dialog, and
				// the counter is zeroed.
				if(recvMsg == "Island") 
				{
					CloseGCLoginStatusDialog();
				}
				if(GCLoginTimeCount != 0)
				{
					GCLoginTimeCount = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Reports the connection flag to PlayerService.updateTorraViaStatus as 1 or 0 with the session
	/// id.
	/// </summary>
	private void sendTorraViaStatus(bool connectionStatus, Action _callback = null)
	{
		// With no user id nothing is sent and _callback is never called, so any guard release
		// inside it does not happen.
		if(string.IsNullOrEmpty(SingletonMonoBehaviour<UserDatas>.Instance.userId))
		{
			return;
		}
		
		var requests = new List<System.Object>();
		requests.Add(UserSaveData.GetSessionId());
		// true is sent as 1, false as 0.
		requests.Add(connectionStatus?1:0);
		Action<string, ConnectionSupport> _finishCallback = (string s, ConnectionSupport cs) =>
		{
			if (s.Equals(ConnectionSupport.Failure))
			{
				CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "===== TorraViaStatus " +
				                  				(connectionStatus?"Connected":"DisConnected") +
				                  				" Failure =====");
				SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl(cs);
			}
			else if(s == ConnectionSupport.Success)
			{
				// On success, _callback runs before GConnect is updated. On failure it is not run
				// and the retry window is shown instead.
				if(_callback != null)
				{
					_callback();
				}
				SingletonMonoBehaviour<UserDatas>.Instance.GConnect = connectionStatus;

				CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "===== TorraViaStatus " +
				                  				(connectionStatus?"Connected":"DisConnected") +
				                  				" Success =====");
			}
		};

		var cs = new ConnectionSupport(
			"PlayerService.updateTorraViaStatus",
			requests,
			null,
			_finishCallback,
			3);
		
		cs.Run();
	}
	#endregion

	#region PartyTrackPlugin
	public Connection.SERVERNAME GetPartyTrackConnectionAddress()
	{
		// Production is chosen when the current host equals entry 5 of Connection.hosts.
		// PTAccessPoint records the choice (0 for production, 1 otherwise) and indexes every
		// PT_EVENT pair.
		if(Connection.hosts[5] == Connection.host)
		{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "PartyTrack : Connect to Production");
			PTAccessPoint = 0;
			return Connection.SERVERNAME.BM_PRODUCTION;
		}
		else
		{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "PartyTrack : Connect to Staging");
			PTAccessPoint = 1;
			return Connection.SERVERNAME.BM_STAGING;
		}
	}
	
	/// <summary>
	/// CheckPartyTrackExist treats only -1 as an unset app id.
	/// </summary>
	protected int PartyTrackAppId = 0;
	protected string PartyTrackAppKey = "YOUR_PARTYTRACK_APP_KEY";
	protected int PartyTrackAppId_Staging = 0;
	protected string PartyTrackAppKey_Staging = "YOUR_PARTYTRACK_STAGING_APP_KEY";

	/// <summary>
	/// Defaults to the second element of each event pair until GetPartyTrackConnectionAddress sets
	/// it.
	/// </summary>
	private int PTAccessPoint = 1;

	/// <summary>
	/// Each event constant holds two ids: element 0 is sent for production, element 1 otherwise. A
	/// -1 element means nothing is sent for that environment.
	/// </summary>
	public static readonly int[] PT_EVENT_GCLOGIN = { 34268, 40511};	//Gclogin
	public static readonly int[] PT_EVENT_GC_HELP_CLOSE = {34428, 40512};	//gc_help

	//ショップ関連
	public static readonly int[] PT_EVENT_SHOP_MAIN_VIEW = {-1, -1};		//ショップトップを開いた
	public static readonly int[] PT_EVENT_SHOP_GOLD_VIEW = {34430, 40514};	//ゴールドショップを開いた
	public static readonly int[] PT_EVENT_SHOP_HANGAR_VIEW = {34431, 40515};	//留置場拡張を開いた
	public static readonly int[] PT_EVENT_SHOP_HANGAR_ADD = {34432, 40516};	//留置場拡張を実行
	public static readonly int[] PT_EVENT_SHOP_GACHA_VIEW = {34433, 40517};	//ゾイドルーレットを開いた
	public static readonly int[] PT_EVENT_SHOP_GACHA_BACK = {-1, -1};		//ゾイドルーレット準備画面から戻った
	public static readonly int[] PT_EVENT_SHOP_GACHA_ACTION = {34435, 40519};	//ゾイドルーレット実行
	public static readonly int[] PT_EVENT_HANGAR_ADD = {34436, 40520};		//留置場拡張を実行
	public static readonly int[] PT_EVENT_SHOP_BUY_ENERGY = {37301, 39758};	//エナジーを使って全回復

	//チュートリアル関連--ここから
	public static readonly int[] PT_EVENT_TUTORIAL_MISSION_01 = { 34692, 40521 };//オタコミッションミッション開始時 
	public static readonly int[] PT_EVENT_TUTORIAL_MISSION_02 = { 34693, 40522 };//オタコミッション通常攻撃2回目以降で攻撃した時
	public static readonly int[] PT_EVENT_TUTORIAL_MISSION_03 = { 34694, 40523 };//オタコミッションスペシャル終了時
	public static readonly int[] PT_EVENT_TUTORIAL_MISSION_04 = { 34695, 40524 };//オタコミッション通常攻撃5回目以降で攻撃した時
	public static readonly int[] PT_EVENT_TUTORIAL_EVOLUTION_FINISH = { 34696, 40525 };//オタコの進化完了演出時 
	public static readonly int[] PT_EVENT_TUTORIAL_CLEAR = { 34697, 40526 };//オタコの進化完了演出終了時
	//----
	//今日のイベント
	public static readonly int[] PT_EVENT_EVENT_DAY	= { 35328, 40527 };	//今日のイベントサマリ表示
	//期間限定イベント
	public static readonly int[] PT_EVENT_EVENT_EVERY = { 35329, 40528 };	//期間限定イベントサマリ表示
	//今日のイベントサマリから今日のイベント個別にスワイプしたとき
	public static readonly int[] PT_EVENT_EVENT_PAGE_SWITCH_DAY = { 35441, 40529 };
	//期間限定イベントからスワイプしたとき
	public static readonly int[] PT_EVENT_EVENT_PAGE_SWITCH_EVERY = { 35442, 40530 };
	//----
	public static readonly int[] PT_EVENT_START_RESOURCE_DL = {40599, 40531};//通信が必要ですのポップアップ時
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0010 = {40600, 40532};//チュートリアル_001_0010
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0020 = {40601, 40533};//チュートリアル_001_0020
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0030 = {40602, 40534};//チュートリアル_001_0030
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0040 = {40603, 40535};//チュートリアル_001_0040
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0050 = {40604, 40536};//チュートリアル_001_0050
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0060 = {40605, 40537};//チュートリアル_001_0060
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0070 = {40606, 40538};//チュートリアル_001_0070
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0080 = {40607, 40539};//チュートリアル_001_0080
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0090 = {40608, 40540};//チュートリアル_001_0090
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0100 = {40609, 40541};//チュートリアル_001_0100
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0110 = {40610, 40542};//チュートリアル_001_0110
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0120 = {40611, 40543};//チュートリアル_001_0120
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0130 = {40612, 40544};//チュートリアル_001_0130
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0140 = {40613, 40545};//チュートリアル_001_0140
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0150 = {40614, 40546};//チュートリアル_001_0150
	public static readonly int[] PT_EVENT_MISSION1001001_START = {40615, 40547};//1001001-ミッション
	public static readonly int[] PT_EVENT_MISSION1001004_END = {40616, 40548};//1001004-ボスミッション
	public static readonly int[] PT_EVENT_MISSION1002001_START = {40617, 40549};//1002001-ミッション
	public static readonly int[] PT_EVENT_MISSION1002005_END = {40618, 40550};//1002005-ボスミッション
	public static readonly int[] PT_EVENT_MISSION1003001_START = {40619, 40551};//1003001-ミッション
	public static readonly int[] PT_EVENT_MISSION1003008_END = {40620, 40552};//1003008-ボスミッション
	public static readonly int[] PT_EVENT_MISSION1004001_START = {40621, 40553};//1004001-ミッション
	public static readonly int[] PT_EVENT_MISSION1004009_END = {40622, 40554};//1004009-ボスミッション
	public static readonly int[] PT_EVENT_MISSION1005001_START = {40623, 40555};//1005001-ミッション
	public static readonly int[] PT_EVENT_MISSION1005009_END = {40624, 40556};//1005009-ボスミッション
	public static readonly int[] PT_EVENT_MISSION1006001_START = {40625, 40557};//1006001-ミッション
	public static readonly int[] PT_EVENT_MISSION1006009_END = {40626, 40558};//1006009-ボスミッション
	public static readonly int[] PT_EVENT_MISSION1007001_START = {40627, 40559};//1007001-ミッション
	public static readonly int[] PT_EVENT_MISSION1007009_END = {40628, 40560};//1007009-ボスミッション
	public static readonly int[] PT_EVENT_MISSION1008001_START = {40629, 40561};//1008001-ミッション
	public static readonly int[] PT_EVENT_MISSION1008009_END = {40630, 40562};//1008009-ボスミッション
	public static readonly int[] PT_EVENT_MISSION1010001_START = {40631, 40563};//1010001-ミッション
	public static readonly int[] PT_EVENT_MISSION1010009_END = {40632, 40564};//1010009-ボスミッション
	//チュートリアル関連--ここまで
	
	//対戦関連
	public static readonly int[] PT_EVENT_BATTLE_DAY = {43836, 43794};
	public static readonly int[] PT_EVENT_BATTLE_EVERY = {43837, 43795};
	public static readonly int[] PT_EVENT_BATTLE_START_DAY	= {43838, 43796};
	public static readonly int[] PT_EVENT_BATTLE_START_EVERY = {43839, 43797};
	
	//チュートリアル関連　対戦ミッション
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0160 = {43840, 43798};//チュートリアル_001_0160
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0170 = {43841, 43799};//チュートリアル_001_0170
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0180 = {43842, 43800};//チュートリアル_001_0180
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0190 = {43843, 43801};//チュートリアル_001_0190
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0200 = {43844, 43802};//チュートリアル_001_0200
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0210 = {43845, 43803};//チュートリアル_001_0210
	public static readonly int[] PT_EVENT_TUTRIAL_DIALOG_0220 = {43846, 43804};//チュートリアル_001_0220
	public static readonly int[] PT_EVENT_TUTRIAL_ENERGY_DIALOG_0010 = {43847, 43805};//エナジー不足ポップアップ表示時
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0010 = {43848, 43806};//チュートリアル_004_0010
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0020 = {43849, 43807};//チュートリアル_004_0020
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0030 = {43850, 43808};//チュートリアル_004_0030
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0040 = {43851, 43809};//チュートリアル_004_0040
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0050 = {43852, 43810};//チュートリアル_004_0050
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0060 = {43853, 43811};//チュートリアル_004_0060
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0070 = {43854, 43812};//チュートリアル_004_0070
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0080 = {43855, 43813};//チュートリアル_004_0080
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0090 = {43856, 43814};//チュートリアル_004_0090
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0035 = {44252, 44250};
	public static readonly int[] PT_EVENT_TUTRIAL_BATTLE_DIALOG_0100 = {44500, 44502};
	
	//トップバナー関連
	public static readonly int[] PT_EVENT_BANNER_OPEN_BATTELE_DAY = {47237, 47213};
	public static readonly int[] PT_EVENT_BANNER_OPEN_BATTELE_EVERY = {47238, 47214};
	public static readonly int[] PT_EVENT_BANNER_JUMP_BATTELE_DAY = {47239, 47215};
	public static readonly int[] PT_EVENT_BANNER_JUMP_BATTELE_EVERY = {47240, 47216};
	public static readonly int[] PT_EVENT_BANNER_OPEN_ROULETTE_DAY = {47241, 47217};
	public static readonly int[] PT_EVENT_BANNER_OPEN_ROULETTE_EVERY = {47242, 47218};
	public static readonly int[] PT_EVENT_BANNER_JUMP_ROULETTE_DAY = {47243, 47219};
	public static readonly int[] PT_EVENT_BANNER_JUMP_ROULETTE_EVERY = {47244, 47220};
	public static readonly int[] PT_EVENT_BANNER_OPEN_EVENT_DAY = {47245, 47221};
	public static readonly int[] PT_EVENT_BANNER_OPEN_EVENT_EVERY = {47246, 47222};
	public static readonly int[] PT_EVENT_BANNER_JUMP_EVENT_DAY = {47247, 47223};
	public static readonly int[] PT_EVENT_BANNER_JUMP_EVENT_EVERY = {47248, 47224};

	/// <summary>
	/// Static, so PTStart starts the plugin once for the life of the process, across scene loads.
	/// </summary>
	private static bool PartyTrackInitFlag = false;

	public bool CheckPartyTrackExist()
	{
		if(PartyTrackAppId == -1)
		{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "PartyTrack : AppID is not set");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Picks the app id and key from TelmerioEnv.PartyTrackConnection, not from PTAccessPoint.
	/// </summary>
	public void PTStart()
	{
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "PartyTrack : PTStart");
		if(CheckPartyTrackExist())
		{
			if(!PartyTrackInitFlag)
			{
				if(TelmerioEnv.PartyTrackConnection == Connection.SERVERNAME.BM_PRODUCTION)
				{
					Partytrack.start(PartyTrackAppId, PartyTrackAppKey);
				}
				else
				{
					Partytrack.start(PartyTrackAppId_Staging, PartyTrackAppKey_Staging);
				}
				PartyTrackInitFlag = true;
				
				CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "PartyTrack : initialized");
			}
		}
	}
	
	/// <summary>
	/// The id is indexed before any check, so eventId must have at least two elements.
	/// </summary>
	public void PTSendEvent(int[] eventId, bool onceEvent = false)
	{
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "PartyTrack : PTSendEvent sendEvent ID = " + eventId[PTAccessPoint]);
		if(CheckPartyTrackExist())
		{
			// A -1 id is skipped silently.
			if(eventId[PTAccessPoint] == -1)
			{
				return;
			}
			
			// A once-only event is marked in PlayerPrefs under "PTEvent_" plus its id before
			// sending, so later calls on the same device never send it again.
			if(onceEvent)
			{
				if(PlayerPrefs.GetInt("PTEvent_" + eventId [PTAccessPoint], 0) == 1)
				{
					return;
				}
				PlayerPrefs.SetInt("PTEvent_" + eventId [PTAccessPoint], 1);
			}
			Partytrack.sendEvent(eventId [PTAccessPoint]);
		}
	}
	
	/// <summary>
	/// The purchase is always written to the server action log first; the plugin payment, with
	/// quantity 1, is sent only when CheckPartyTrackExist passes.
	/// </summary>
	public void PTSendPayment(PaymentItemData pid)
	{
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "PartyTrack : PTSendPayment sendPayment title = " + pid.title + " . priceCurrency = " + pid.priceCurrencyCode + " . price = " + pid.price) ;
		RecordLog(RECORD_LOG_TYPE_PURCHASE, MakeRecordLogParam(
 				"PartyTrackEventType","Payment",
				"UserId",SingletonMonoBehaviour<UserDatas>.instance.userId,
				"Item Name",pid.title,
				"Item Price", "" + pid.price,
				"Item Currency Code",pid.priceCurrencyCode));
		if(CheckPartyTrackExist() == true)
		{
			Partytrack.sendPayment (pid.title, 1, pid.priceCurrencyCode, pid.price);
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "PartyTrack : PaymentData sent");
		}
	}
	#endregion

	/// <summary>
	/// A new overlay fades in from alpha 0; an existing one tweens from its current alpha to 0.7
	/// over 0.2 s.
	/// </summary>
	public static void ShowBusyAnimation()
	{
		bool newForFlg = false;	
		if(SingletonMonoBehaviour<TelmerioUtil>.Instance.objProcessing == null)
		{	
			SingletonMonoBehaviour<TelmerioUtil>.Instance.objProcessing = NGUITools.AddChild (
				SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot, 
				Resources.Load("Prefabs/Common/Popup/ProcessingView") as GameObject);
			newForFlg = true;
		}
		
		TweenAlpha tween = TweenAlpha.Begin(SingletonMonoBehaviour<TelmerioUtil>.Instance.objProcessing, 0.2f, 0.7f);
		// Clearing onFinished cancels a destroy still pending from HideBusyAnimation, so showing
		// during a fade-out keeps the overlay.
		tween.onFinished.Clear ();
		
		if(newForFlg)
		{
			tween.from = 0; 
		}
	}
	
	/// <summary>
	/// Does nothing when no overlay exists. Otherwise it fades to alpha 0 over 0.2 s and then
	/// destroys the object, after which objProcessing reads null again.
	/// </summary>
	public static void HideBusyAnimation()
	{
		if(SingletonMonoBehaviour<TelmerioUtil>.Instance.objProcessing == null)
		{
			return;
		}
		
		TweenAlpha tween = TweenAlpha.Begin(SingletonMonoBehaviour<TelmerioUtil>.Instance.objProcessing, 0.2f, 0f);
		tween.onFinished.Clear();
		
		
		// The destroy runs only if the fade finishes without ShowBusyAnimation clearing it first.
		tween.SetOnFinished(new EventDelegate.Callback(delegate() {
			GameObject.Destroy(SingletonMonoBehaviour<TelmerioUtil>.Instance.objProcessing);
		}));
		
	}

	/// <summary>
	/// Largest gold value shown as a number; larger amounts are shown capped.
	/// </summary>
	public static readonly int LimitTelmerioGold = 9999999;
	
	public static string getLimitOverCheckedStringTelmerioGold(int gold)
	{
		return getLimitOverCheckedStringTelmerioGold((long)gold);
	}
	
	/// <summary>
	/// Uses "#,0" grouping from the current culture: 1234567 gives "1,234,567", while 12345678
	/// gives "▲9,999,999". The int overload widens to long and delegates here.
	/// </summary>
	public static string getLimitOverCheckedStringTelmerioGold(long gold)
	{
		return (gold <= LimitTelmerioGold)
				? string.Format("{0:#,0}", gold)
				: string.Format("▲{0:#,0}", LimitTelmerioGold);
	}
	
	///<summary>
	/// ゲームユーザが島画面でのイベント、アクションのログを記録するために叩く
	///</summary>
	///<param name="record_log_type">各イベント、アクションごとに決まった数値が入る</param>
	///<param name="log_data">各イベント、アクションごとに決まったStringが入る</param>
	public void RecordLog(int record_log_type, string log_data)
	{	
		// A null payload (for example from MakeRecordLogParam with an odd argument count) is only
		// logged; nothing is sent.
		if(log_data == null)
		{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "log param error");
			return;
		}

		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO ,log_data);

		var requests = new List<System.Object>();
		requests.Add(SingletonMonoBehaviour<UserDatas>.instance.sessionId);
		requests.Add(record_log_type);
		requests.Add(log_data);
		
		// Sends session id, log type and payload to UserService.recordActionLog with no callbacks,
		// so failures are not reported to the caller.
		var cs = new ConnectionSupport(
			"UserService.recordActionLog",
			requests,
			null,
			null,
			3);

		cs.Run();
	}
	
	///<summary>
	///	args keyとvalueを連続で受け取ってbmへ渡すフォーマットになるように、string前提のdynamicな仮引数です。
	///</summary>
	public string MakeRecordLogParam(params string[] args)
	{
		// Arguments are key, value pairs; an odd count returns null.
		if(args.Length % 2 != 0)
		{
			//formatが正しくありません
			return null;
		}
		string format = "{";
		for(int i = 0; i < args.Length; i = i + 2)
		{						
			format += (i == 0) ? "" : ",";
			// Keys get a space and "@" inside the quotes, and values are inserted with no
			// escaping. ("A","1","B","2") gives {" @A":"1"," @B":"2"," @Platform":"Android" }.
			format += "\" @" + args[i] +"\":\"" + args[i+1] +"\"";
		}
		// The platform pair is always appended after a comma, so no arguments give {,"
		// @Platform":"Android" }.
		format += ",\" @Platform\":\"Android\" " ;
		format += "}";
		return format;
	}

	/// <summary>
	/// 暗号化ファイル取得用
	/// </summary>
	public byte[] ReadBinaryFile(string path)
	{
		// Reads the whole file in one call. File.OpenRead throws when the file is missing, and the
		// length is cast to int.
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "full path = " + path);
		
		// The using block closes the stream even if reading throws.
		using (Stream stream = File.OpenRead(path))
		{
			BinaryReader binaryReader = new BinaryReader(stream);
			byte[] bytes = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
			binaryReader.Close();
			return bytes;
		}
	}

	/**
	 * 暗号化BG画像取得用
	 */
	public Texture2D LoadBGImage(string fileName)
	{
		// The 1x1 texture is a placeholder; LoadImage replaces its size and format with the
		// decoded image. The file comes from temporaryCachePath and is decrypted with aes_key and
		// aes_iv before decoding.
		Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false, false);

		// ファイル取得
		byte[] encrypted		= SingletonMonoBehaviour<TelmerioUtil>.Instance.ReadBinaryFile(Application.temporaryCachePath + "/" + fileName);

		// 復号化
		byte[] decrypted		= AesCryptography.Decrypt(encrypted, aes_key, aes_iv);

		// テクスチャーを生成
		texture.LoadImage(decrypted);
	
		return texture;
	}

	/**
	 *	モノカラーの画像を生成する
	 */
	public Texture2D CreateMonoColorTexture(Color color, int width, int height)
	{
		// Fills every pixel with SetPixel; the later Apply uploads the pixels to the GPU, and
		// without it the texture would not show the color.
		Texture2D _texture = new Texture2D(width, height, TextureFormat.RGB24, false);

		// 画像のサイズ分、回す
		for (int y = 0; y < height; ++y) {
			for (int x = 0; x < width; ++x) {
				_texture.SetPixel (x, y, color);
			}
		}
		
		// アプライ
		_texture.Apply();

		return _texture;
	}

	/**
	 *	モノカラーのスプライトを生成する
	 */
	public Sprite CreateMonoColorSprite(Color color, int width, int height, Vector2 pivot, int pixelperunit)
	{
		// The sprite uses the whole texture, and Sprite.Create reads pivot in normalized 0 to 1
		// coordinates.
		Sprite _sprite = Sprite.Create(CreateMonoColorTexture(color, width, height), new Rect(0, 0, width, height), 
		                               pivot, pixelperunit);

		return _sprite;
	}

	public void CheckValidEventMission(Action callback)
	{
		// A null callback makes the whole check do nothing.
		if(callback == null)
			return;

		// 取得したIslandTypeが4つまりイベント系
		if( DataDelivery_Island_Mission.getData_IslandType() == 4 )
		{
			// イベント情報を取得
			_competitionDataVo.GetCompetitionInfo(()=>{
				// For island type 4, the stored event mission is invalid when no competition
				// exists, when either info is null, when either has during 0, or when the event id
				// or island id differ. Only the first competition is compared.
				bool isInvalid = false;

				if( _competitionDataVo._competitionInfo.competitions.Length <= 0 )
				{
					isInvalid = true;
				}
				else
				{
					CompetitioEventInfo comp = _competitionDataVo._competitionInfo.competitions[0].info;
					CompetitioEventInfo mission = DataDelivery_Island_Mission.getData_CompetitioEventInfo();
					if(comp == null || mission == null)
					{
						isInvalid = true;
					}
					else
					{
						if(comp.during == 0 || mission.during == 0)
						{	// トップのサマリ情報です
							isInvalid = true;
						}
						if(comp.id != mission.id)
						{
							isInvalid = true;	// 再戦
						}
						if(comp.island_id != mission.island_id)
						{
							isInvalid = true;	// 別の島
						}
					}
				}

				// On an invalid mission, both popup actions go to the Island scene and the
				// callback is not run.
				if(isInvalid)
				{
					Action invalidCallback = () =>{
						SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.Island.ToString());
					};

					SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("MISSION_DETAIL_ALERT_EVENT_MISSION_FINISHED"), invalidCallback, invalidCallback);
				}
				else
				{
					callback();
				}
			} );
		}
		else
		{
			// Non-event islands skip the request and continue immediately.
			callback();
		}
	}

	private string TipsFilePrefix = "tips_";
	private string TipsFileSuffix = ".unity3d";
	/// <summary>
	/// Filled by loadTipsFiles with names without the .unity3d suffix.
	/// </summary>
	public List<string> TipsFilesList = new List<string>();

	/**
	 *	キャッシュにあるTipsファイルを連番で探して登録する
	 */
	public void loadTipsFiles()
	{
		// Probes tips_01, tips_02 and so on in the cache and stops at the first missing number:
		// files 01, 02 and 04 add only tips_01 and tips_02. Entries are appended, so calling twice
		// lists them twice.
		int index = 1;
		while (true)
		{
			// The index is padded to two digits, so 9 becomes "09" and 100 stays "100".
			string path = Application.temporaryCachePath + "/" + TipsFilePrefix + string.Format("{0:00}", index) + TipsFileSuffix;
			if (File.Exists(path))
			{
				TipsFilesList.Add(TipsFilePrefix + string.Format("{0:00}", index));
				index++;
			}
			else
			{
				break;
			}
		}
	}
}
