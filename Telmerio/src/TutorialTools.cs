/*
 * Tracks which tutorial popups the player has seen by storing one PlayerPrefs value per key, and
 * shows those popups. Every frame Update runs checkTutorial, which picks tutorials from the loaded
 * scene name and the island data held by TelmerioUtil, and then calls showTutorialTexture. That
 * method takes the shared isLock so only one popup is built at a time. A coroutine then
 * instantiates the popup prefab and waits for the texture from ResourceLoader. When the popup
 * closes it releases the lock and, unless told not to, marks the flag. Plain keys hold 0 or 1,
 * while sequence keys move through 0, 1 and 2.
 */
using UnityEngine;
using System.Collections;
using System;

public class TutorialTools : SingletonMonoBehaviour<TutorialTools> {
	public static readonly string TUTORIAL_KEY_STORY = "tutorialStory";
	public static readonly string TUTORIAL_KEY_ROULETTE = "tutorialStartGame";
	public static readonly string TUTORIAL_KEY_ISLAND = "tutorialIsland";
	public static readonly string TUTORIAL_KEY_ISLAND_SELECT_MISSION = "tutorialIsland_SelectMission";
	
	public static readonly string TUTORIAL_KEY_EVOLUTION_TUTORIAL_CHECK = "tutorialStartEvolution";
	public static readonly string TUTORIAL_KEY_EVOLUTION = "tutorialEvolution";
	public static readonly string TUTORIAL_KEY_EVOLUTION_FINISHED = "tutorialEvolutionFinished";
	
	/// <summary>
	/// Holds the same string as TUTORIAL_KEY_EVOLUTION_FINISHED, so both names read and write one
	/// PlayerPrefs entry.
	/// </summary>
	public static readonly string TUTORIAL_KEY_IDLAND = "tutorialEvolutionFinished";

	public static readonly string TUTORIAL_KEY_EVOLUTION_TOUCH_LOCK = "tutorialTouchLockEvolution";
	
	public static readonly string TUTORIAL_KEY_MISSION_1 = "tutorialInMission1";
	public static readonly string TUTORIAL_KEY_MISSION_2 = "tutorialInMission2";
	public static readonly string TUTORIAL_KEY_MISSION_3 = "tutorialInMission3";
	public static readonly string TUTORIAL_KEY_MISSION_4 = "tutorialInMission4";
	public static readonly string TUTORIAL_KEY_MISSION_5 = "tutorialInMission5";
	public static readonly string TUTORIAL_KEY_MISSION_6 = "tutorialInMission6";
	public static readonly string TUTORIAL_KEY_MISSION_7 = "tutorialInMission7";
	public static readonly string TUTORIAL_KEY_RESULT_MAT = "tutorialResultMat";

	public static readonly string TUTORIAL_KEY_MISSION_DETAIL_1 = "tutorialMission";
	public static readonly string TUTORIAL_KEY_MISSION_DETAIL_2 = "tutorialShuffle";

	public static readonly string TUTORIAL_KEY_CONQUEST = "tutorialConquest";

	public static readonly string TUTORIAL_KEY_MATERIAL_DROP = "tutorialMaterialDrop";
	public static readonly string TUTORIAL_KEY_MATERIAL_GET = "tutorialMaterialGet";
	
	public static readonly string TUTORIAL_KEY_GCCONNECT_SUCCESS = "tutorialGCConnectSuccess";

	public static readonly string TUTORIAL_KEY_RESULT_SCORE = "tutorialResultScore";

	public static readonly string TUTORIAL_KEY_EVENT_BUTTON = "tutorialEventButton";

	public static readonly string TUTORIAL_KEY_RESULT_EXP = "tutorialResultExp";

	public static readonly string TUTORIAL_KEY_ISLAND_CHANGE = "tutorialIslandChange";

	public static readonly string TUTORIAL_KEY_BATTLE_RELEASE = "tutorialBattleRelease";
	public static readonly string TUTORIAL_KEY_BATTLE_READY = "tutorialBattleReady";
	public static readonly string TUTORIAL_KEY_BATTLE_DETAIL = "tutorialBattleDetail";

	public static readonly string TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN = "tutorialGuardianSettingBegin";
	public static readonly string TUTORIAL_KEY_GUARDIAN_SETTING_HANGER01 = "tutorialGuardianSettingHanger01";
	public static readonly string TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02 = "tutorialGuardianSettingHanger02";
	public static readonly string TUTORIAL_KEY_BATTLE_GO_MISSION = "tutorialBattleGoMission";
	public static readonly string TUTORIAL_KEY_BATTLE_DAMAGE = "tutorialBattleDamage";
	public static readonly string TUTORIAL_KEY_BATTLE_GETBACK = "tutorialBattleGetBack";

	public static readonly string TUTORIAL_KEY_EVENT_MISSION = "tutorialEventMission";
	public static readonly string TUTORIAL_KEY_EVENT_ROULETTE = "tutorialEventRoulette";

	/// <summary>
	/// Values stored under sequence keys. A key that was never written reads as 0, so a fresh
	/// sequence starts OFF, and setTutorialFlag's value of 1 equals ON.
	/// </summary>
	public static readonly int TUTORIAL_SEQUENCE_OFF = 0;
	public static readonly int TUTORIAL_SEQUENCE_ON = 1;
	public static readonly int TUTORIAL_SEQUENCE_FINISHED = 2;

	// ミッションのロックが解除される距離　
	public static readonly int[] MissionTutorialOpenDistance = { 50, 310, 550, 750 }; 

	// ミッションを解除した（行った）際に見れるチュートリアル
	public static readonly string[] MissionOpenTutorialKey = { 
		TUTORIAL_KEY_MISSION_1,
		TUTORIAL_KEY_MISSION_2,
		TUTORIAL_KEY_MISSION_3,
		TUTORIAL_KEY_MISSION_4,
		TUTORIAL_KEY_MISSION_5,
		TUTORIAL_KEY_MISSION_6,
		TUTORIAL_KEY_MISSION_7
	};

	// ミッションの規定回数を行った場合に見れるチュートリアル
	public static readonly string MissionSPMaxTutorialKey = TUTORIAL_KEY_MISSION_4;

	// チュートリアル連動チェック用キー
	public static readonly string TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION = "tutorialMissionSequence";
	/// <summary>
	/// Moved to ON by checkTutorial once the mission sequence is FINISHED and the player owns
	/// material 1.
	/// </summary>
	public static readonly string TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION = "tutorialEvolutionSequence";

	/// <summary>
	/// Sequence keys holding 0/1/2 states; clearTutorialFlags and setTutorialFlags set them to OFF
	/// or FINISHED rather than deleting them or writing 1.
	/// </summary>
	public static readonly string[] TUTORIAL_KEY_TRANSACTION_LIST = { 
		TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION,
		TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION
	};

	// チュートリアルのリスト 
	public static readonly string[] TOTURIAL_KEY_LIST = { 
		TUTORIAL_KEY_STORY, 
		TUTORIAL_KEY_ROULETTE, 
		TUTORIAL_KEY_ISLAND, 
		TUTORIAL_KEY_MISSION_DETAIL_1, 
		TUTORIAL_KEY_MISSION_DETAIL_2, 
		TUTORIAL_KEY_MISSION_1, 
		TUTORIAL_KEY_MISSION_2, 
		TUTORIAL_KEY_MISSION_3, 
		TUTORIAL_KEY_MISSION_4, 
		TUTORIAL_KEY_MISSION_5, 
		TUTORIAL_KEY_MISSION_6, 
		TUTORIAL_KEY_MISSION_7, 
		TUTORIAL_KEY_RESULT_MAT, 
		TUTORIAL_KEY_CONQUEST, 
		TUTORIAL_KEY_EVOLUTION_TUTORIAL_CHECK,
		TUTORIAL_KEY_EVOLUTION, 
		TUTORIAL_KEY_MATERIAL_DROP,
		TUTORIAL_KEY_MATERIAL_GET,
		TUTORIAL_KEY_EVOLUTION_FINISHED,
		TUTORIAL_KEY_EVOLUTION_TOUCH_LOCK,
		TUTORIAL_KEY_GCCONNECT_SUCCESS,
		TUTORIAL_KEY_RESULT_SCORE,
		TUTORIAL_KEY_EVENT_BUTTON,
		TUTORIAL_KEY_RESULT_EXP,
		TUTORIAL_KEY_ISLAND_CHANGE,
		TUTORIAL_KEY_BATTLE_RELEASE,
		TUTORIAL_KEY_BATTLE_READY,
		TUTORIAL_KEY_BATTLE_DETAIL,
		TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN,
		TUTORIAL_KEY_GUARDIAN_SETTING_HANGER01,
		TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02,
		TUTORIAL_KEY_BATTLE_DAMAGE,
		TUTORIAL_KEY_BATTLE_GETBACK,
		TUTORIAL_KEY_EVENT_MISSION,
		TUTORIAL_KEY_EVENT_ROULETTE
	};

	/// <summary>
	/// Prefix of every value in _tutorialData; for example TUTORIAL_KEY_ISLAND maps to
	/// "Textures/Tutorial/tutorial_11", which is passed to ResourceLoader.
	/// </summary>
	private const string _texturePath = "Textures/Tutorial/tutorial_";

	/// <summary>
	/// _root is the UI parent of the current popup and _obj is the popup itself; _obj is destroyed
	/// before a new popup is built and when its button is pressed.
	/// </summary>
	private GameObject _root		= null;
	private GameObject _obj			= null;

	/// <summary>
	/// Invoked once after the next popup is activated and then cleared, so it must be set again for
	/// each popup that needs it.
	/// </summary>
	public Action InitilaizedCallback {get;set;}

	/// <summary>
	/// Set by showTutorialTexture and cleared only by the popup's close callback or its button, so
	/// requests made while a popup is open are dropped, not queued.
	/// </summary>
	public bool isLock = false;

	/// <summary>
	/// Resets the callback, the popup references and the lock without destroying a popup that may
	/// still exist.
	/// </summary>
	public void Initialize(){
		InitilaizedCallback = null;
		_root 			= null;		
		_obj 			= null;
		isLock = false;
	}

	// 更新
	void Update () {
		// Calls through the singleton Instance, so the scene checks run every frame against that
		// instance's flags and lock.
		SingletonMonoBehaviour<TutorialTools>.Instance.checkTutorial();
	}

	// チュートリアルフラグを全てOFFにする
	public void clearTutorialFlags(){
		// Deleting a key makes getTutorialFlag read it as 0 again; only keys in TOTURIAL_KEY_LIST
		// are removed, so keys outside it, such as TUTORIAL_KEY_ISLAND_SELECT_MISSION and
		// TUTORIAL_KEY_BATTLE_GO_MISSION, keep their values.
		foreach(string key in TOTURIAL_KEY_LIST){
			PlayerPrefs.DeleteKey(key);
		}

		foreach(string key in TUTORIAL_KEY_TRANSACTION_LIST){
			clearTutorialSequence(key);
		}
		CmnSystem.DebugLog(1,"||||||| TutorialFlags Clear |||||||");
	}

	// チュートリアルフラグを全てONにする
	public void setTutorialFlags(){
		// Marks every listed tutorial as seen with 1 and every sequence key as FINISHED (2), so
		// checkTutorial starts neither sequence afterwards.
		foreach(string key in TOTURIAL_KEY_LIST){
			PlayerPrefs.SetInt(key,1);
		}
		foreach(string key in TUTORIAL_KEY_TRANSACTION_LIST){
			finishTutorialSequence(key);
		}
		CmnSystem.DebugLog(1,"||||||| TutorialFlags All On |||||||");
	}

	// チュートリアル：実際にテクスチャ表示
	public void showTutorialTexture(string flagName,Action _callback=null,bool _setTutoFlg=true,string UIRootTarget="UI Root",Vector3 _vScale=new Vector3(),Vector3 _vTranslate=new Vector3(),GameObject _rootObj=null,bool _useButton=false,string _btnTitle = "Label",EventDelegate.Callback _onClick=null,bool _useURLLink=false, string _urlTitle = "",EventDelegate.Callback _onURLClick=null){
		// A call made while isLock is set returns at once and is not retried here.
		if(isLock){
			return;
		}else{
			isLock = true;
		}

		 // With the default arguments, flagName is marked seen on close, the popup is placed under
		 // "UI Root", and a zero scale becomes (1,1,1).
		 StartCoroutine(CoShowTutorialTextureImpl(flagName,_callback,_setTutoFlg,UIRootTarget,_vScale,_vTranslate,_rootObj,_useButton,_btnTitle,_onClick,_useURLLink,_urlTitle,_onURLClick));
	}


	// チュートリアル：実際にテクスチャ表示
	IEnumerator CoShowTutorialTextureImpl(string flagName,Action _callback=null, bool setTutoFlg = true,string UIRootTarget="UI Root",Vector3 _vScale=new Vector3(),Vector3 _vTranslate=new Vector3(),GameObject _rootObj=null,bool _useButton=false, string _btnTitle = "Label",EventDelegate.Callback _onClick=null,bool _useURLLink=false, string _urlTitle = "",EventDelegate.Callback _onURLClick=null)
	{
		// The default argument new Vector3() has zero length, so an unspecified scale becomes
		// Vector3.one instead of shrinking the popup to nothing.
		if(_vScale.magnitude == 0){
			_vScale = Vector3.one;
		}

		// An explicit parent object wins; otherwise the popup goes under the active object named
		// by UIRootTarget, and the coroutine ends if there is none.
		if(_rootObj != null){
			_root = _rootObj;
		}else{

			_root = GameObject.Find(UIRootTarget);
			if(_root == null){
				yield break;
			}
		}

		UIPanel _panel = _root.GetComponent<UIPanel>();
		if(_panel != null){
			// Raises the parent panel to depth 10; the popup texture is later set to depth 20.
			_panel.depth = 10;
		}

		GameObject loaingLabel=GameObject.Find("LoadingLabel");
		if(loaingLabel!=null){
			Destroy(loaingLabel);
		}

		// Removes the previous popup, if any, so _obj refers to the single live one.
		Destroy(_obj);

		// Instantiates the TutorialPopup prefab as a child of _root, then applies the scale and
		// local offset.
		_obj = NGUITools.AddChild(_root, Resources.Load<GameObject>("Prefabs/Popup/TutorialPopup"));
		_obj.transform.localScale = _vScale;
		_obj.transform.localPosition = _vTranslate;

		PopupViewController _controller = _obj.GetComponent<PopupViewController>();

		// View設定
		GameObject viewGameObject = _obj.transform.FindChild("PopupView").gameObject;
		if(viewGameObject!=null){
			UISprite view = viewGameObject.GetComponent<UISprite>();
			_controller.popupViewEntity = view;
		}
		// ボタン設定
		GameObject buttonObject =   viewGameObject.transform.FindChild("Button").gameObject;
		if(buttonObject != null){
			// Pressing this button releases isLock, calls _onClick and destroys the popup, which
			// gives a second way to close besides the controller's close callback.
			if(_useButton){
				UIButton button = buttonObject.GetComponent<UIButton>();
				button.transform.FindChild("Label").GetComponent<UILabel>().text = _btnTitle;

				EventDelegate.Add(button.onClick, delegate(){

					Action __callback = ()=>{
						isLock = false;

						if(_onClick!=null){
							_onClick();	
						}
						Destroy(_obj);
					};
					__callback();
				});
			}else{
				buttonObject.SetActive(false);
			}
		}
		GameObject urlObject =   viewGameObject.transform.FindChild("LinkURL").gameObject;
		if(urlObject != null){
			// The link button only forwards clicks to _onURLClick; it does not touch isLock or the
			// popup.
			if(_useURLLink){
				UIButton button = urlObject.GetComponent<UIButton>();
				button.transform.FindChild("Label").GetComponent<UILabel>().text = _urlTitle;
				EventDelegate.Add(button.onClick,_onURLClick);
			} else {
				urlObject.SetActive(false);
			}
		}

		// 背景設定
		GameObject blackGameObject = _obj.transform.FindChild("Black").gameObject;
		// The Black child is handed to the controller as popupBack, next to popupViewEntity set
		// above.
		if(blackGameObject!=null){
			UISprite black = blackGameObject.GetComponent<UISprite>();
			_controller.popupBack = black;
		}
		// ロード
		Texture texture = null;
		// The loader reports its result through this callback; the local stays null until it
		// delivers a Texture.
		SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(getTutorialTextureName(flagName),(UnityEngine.Object bundleObj) =>{
			texture = bundleObj as Texture;
		});
		// The coroutine yields one frame at a time until the callback has stored a texture, so
		// everything below runs only after loading completes.
		while (texture == null) {
			yield return null;
		}

		_controller.setTexture(texture);
		_controller.setTextureDepth(20);
		// Runs when the popup closes: isLock is cleared first, then setTutorialFlag writes 1 and
		// invokes the caller's callback, or, with setTutoFlg false, the callback runs and the flag
		// is left for the caller.
		_controller.DisplayText(String.Empty, String.Empty, null, () => {

			Action _theCallback = ()=>{
				isLock = false;
				
				if(_callback != null){
					_callback();
				}
			};

			if( setTutoFlg ){
				setTutorialFlag(flagName,_theCallback);
			}
			else{
				_theCallback();
			}



		});

		// Starts the controller's close countdown and only then activates the popup, after which
		// the one-shot InitilaizedCallback runs.
		_controller.ReqStartCountDownCloseFrame ();
		_obj.SetActive(true);
		if( InitilaizedCallback != null ){
			InitilaizedCallback();
			InitilaizedCallback = null;
		}
	}

	/// <summary>
	/// Stops checkTutorial from reopening the island or evolution popup every frame; it is set to
	/// true on the Title scene and when a sequence begins.
	/// </summary>
	public bool needsShowTutorialTexture = true;
	public void checkTutorial(){

		// Dispatches on the scene name; NameEntry, Mission, MissionTutorial and unlisted scenes do
		// nothing.
		switch(Application.loadedLevelName){
		case "Title":
			needsShowTutorialTexture = true;
			break;
		case "NameEntry":
			break;
		case "Island":

			// On an Island visit, a mission sequence still at OFF (0) is moved to ON (1) and the
			// island popup is armed.
			if( isTutorialSequenceOFF(TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION) ){
				beginTutorialSequence(TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION);
				needsShowTutorialTexture = true;
			}

			// Shown with setTutoFlg false, so TUTORIAL_KEY_ISLAND is not written and the popup can
			// appear again after a Title visit while the sequence stays ON; on close,
			// ExecuteIsland locks its UI for the island tutorial.
			if(isTutorialSequenceON(TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION) && needsShowTutorialTexture
			){
				needsShowTutorialTexture = false;
				showTutorialTexture(TUTORIAL_KEY_ISLAND,()=>{

					var execute = GameObject.Find("Execute");
					if(execute!=null){
						var exClass = execute.GetComponent<ExecuteIsland>();
						if(exClass!=null){
							exClass.LockUI_ForIslandTutorial();
						}
					}
				}, false);

				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent( TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0030, true );
			}


			// While the conquest flag is 0, the first island with rule_situation of at least 100
			// triggers the conquest popup, which writes the flag on close so the check stops.
			if( getTutorialFlag(TUTORIAL_KEY_CONQUEST ) == 0 ){
				foreach(IslandData d in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list){
				if(d.rule_situation>=100){
						showTutorialTexture(TUTORIAL_KEY_CONQUEST,()=>{
							SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent( TelmerioUtil.PT_EVENT_TUTORIAL_CLEAR, false );
						});

						SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent( TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0150, true );

						break;
					}
				}
			}
			// The evolution tutorial waits until the mission sequence reaches FINISHED (2); when
			// isMobile is false this check is always true.
			if(isTutorialSequenceFinished(TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION)){
				if( getTutorialFlag(TUTORIAL_KEY_EVOLUTION_TUTORIAL_CHECK) == 0 ){
					foreach(Telmerio.Network.DataType.ItemData i in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.item_info){
						// Owning at least one MATERIAL item with id 1 sets the check flag and
						// begins the evolution sequence, so this scan repeats only until it
						// succeeds.
						if(i.type==ItemType.MATERIAL && i.id == 1 && i.num >= 1){
							setTutorialFlag(TUTORIAL_KEY_EVOLUTION_TUTORIAL_CHECK);

							beginTutorialSequence(TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION);
							needsShowTutorialTexture = true;
							break;
						}
					}

				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent( TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0110, true );
				}

				// Unlike the island branch, this also tests isLock, so needsShowTutorialTexture is
				// not used up while another popup is open.
				if(isTutorialSequenceON(TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION) && needsShowTutorialTexture && !isLock
				){
					needsShowTutorialTexture = false;
					showTutorialTexture(TUTORIAL_KEY_EVOLUTION,()=>{
						
						var execute = GameObject.Find("Execute");
						if(execute!=null){
							var exClass = execute.GetComponent<ExecuteIsland>();
							if(exClass!=null){
								exClass.LockUI_ForEvolutionTutorial();
							}
						}
					}, false);
				}
			}
			break;
		case "MissionDetail":
			// The 3DCamera is hidden while the popup is up and reactivated in the close callback.
			if(getTutorialFlag(TUTORIAL_KEY_MISSION_DETAIL_1) == 0 ){
				var _camera = GameObject.Find("3DCamera");
				if(_camera!=null){
					_camera.SetActive(false);
				}
				
				showTutorialTexture(TUTORIAL_KEY_MISSION_DETAIL_1,()=>{
					if(_camera!=null){
						_camera.SetActive(true);
					}
				});

				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent( TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0040, true );
			}
			// Needs at least one cleared mission; if the first detail popup started this frame,
			// this call is dropped by isLock and tried again on later frames.
			if( getTutorialFlag(TUTORIAL_KEY_MISSION_DETAIL_2) == 0 && SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.clear_mission_num > 0 ){
				
				var _camera = GameObject.Find("3DCamera");
				if(_camera!=null){
					_camera.SetActive(false);
				}
				showTutorialTexture(TUTORIAL_KEY_MISSION_DETAIL_2,()=>{
					if(_camera!=null){
						_camera.SetActive(true);
					}
				});


				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent( TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0130, true );

			}
			break;
		case "Mission":
			break;
		case "MissionTutorial":
			break;
		}

	}

	// フラグ名から表示テクスチャファイルパスを取得
	public string getTutorialTextureName(string flagName){
		// Dictionary indexer, so a flag with no entry in _tutorialData, for example
		// TUTORIAL_KEY_ISLAND_CHANGE, throws KeyNotFoundException.
		return _tutorialData[flagName];
	}

	
	//フラグ名のチュートリアルを表示済みにする
	public void setTutorialFlag(string flagName,Action _callback=null){
		// Writes 1, the same value as TUTORIAL_SEQUENCE_ON, and then runs the callback
		// synchronously.
		PlayerPrefs.SetInt(flagName,1);
		if(_callback!=null){
			_callback();
		}
	}
	//フラグ名のチュートリアルを未表示に戻す
	public void removeTutorialFlag(string flagName,Action _callback=null){
		PlayerPrefs.SetInt(flagName,0);
		if(_callback!=null){
			_callback();
		}
	}

	//フラグ名から表示済みかどうかを取得
	public int getTutorialFlag(string flagName){

		// When isMobile is false every flag reads as 2 (FINISHED), so checks against 0 never fire;
		// otherwise a missing key reads as 0.
		if( !isMobile ){ return TUTORIAL_SEQUENCE_FINISHED; }

		return PlayerPrefs.GetInt(flagName);
	}

	// key判定メソッド
	public bool isTutorialSequenceOFF(string key){
		int nowFlag = getTutorialFlag(key);
		return nowFlag == TUTORIAL_SEQUENCE_OFF;
	}
	public bool isTutorialSequenceON(string key){
		int nowFlag = getTutorialFlag(key);
		return nowFlag == TUTORIAL_SEQUENCE_ON;
	}
	public bool isTutorialSequenceFinished(string key){
		// Returns true off mobile, which matches getTutorialFlag's value of 2 there.
		if( !isMobile ){ return true; }

		int nowFlag = getTutorialFlag(key);
		return nowFlag == TUTORIAL_SEQUENCE_FINISHED;
	}

	// tutorial動作メソッド
	public void clearTutorialSequence(string key){
		// Each transition writes its state directly and nothing enforces the OFF, ON, FINISHED
		// order, so callers must keep it.
		PlayerPrefs.SetInt(key,TUTORIAL_SEQUENCE_OFF);
	}
	public void beginTutorialSequence(string key){
		PlayerPrefs.SetInt(key,TUTORIAL_SEQUENCE_ON);
	}
	public void finishTutorialSequence(string key){
		PlayerPrefs.SetInt(key,TUTORIAL_SEQUENCE_FINISHED);
	}

	// 表示テクスチャファイルKEY
	private System.Collections.Generic.Dictionary<string,string> _tutorialData = new System.Collections.Generic.Dictionary<string,string>(){
		{TUTORIAL_KEY_STORY,					_texturePath + "story"},		// ストーリー
		{TUTORIAL_KEY_ROULETTE,					_texturePath + "08"},			// ガチャ
		{TUTORIAL_KEY_ISLAND,					_texturePath + "11"},			// 島選択
		{TUTORIAL_KEY_MISSION_DETAIL_1,			_texturePath + "mission_detail"},
		{TUTORIAL_KEY_MISSION_1,				_texturePath + "17"},
		{TUTORIAL_KEY_MATERIAL_DROP,			_texturePath + "material_drop"},
		{TUTORIAL_KEY_MATERIAL_GET,				_texturePath + "material_get"},
		
		{TUTORIAL_KEY_EVOLUTION,				_texturePath + "35"},
		{TUTORIAL_KEY_EVOLUTION_FINISHED,		_texturePath + "42"},
		{TUTORIAL_KEY_MISSION_DETAIL_2,			_texturePath + "45"},
		{TUTORIAL_KEY_MISSION_2,				_texturePath + "19"},
		{TUTORIAL_KEY_MISSION_3,				_texturePath + "21"},
		{TUTORIAL_KEY_MISSION_4,				_texturePath + "23"},
		{TUTORIAL_KEY_MISSION_5,				_texturePath + "in_mission_4"},
		{TUTORIAL_KEY_MISSION_6,				_texturePath + "battle_16"},
		{TUTORIAL_KEY_MISSION_7,				_texturePath + "battle_18"},
		{TUTORIAL_KEY_RESULT_MAT,				_texturePath + "battle_21"},
		{TUTORIAL_KEY_CONQUEST,					_texturePath + "53"},
		{TUTORIAL_KEY_GCCONNECT_SUCCESS,		_texturePath + "gc"},
		{TUTORIAL_KEY_RESULT_SCORE,				_texturePath + "result_score"},
		{TUTORIAL_KEY_EVENT_BUTTON,				_texturePath + "event_button"},
		{TUTORIAL_KEY_RESULT_EXP,				_texturePath + "30"},
		
		{TUTORIAL_KEY_BATTLE_RELEASE,			_texturePath + "battle_01"},
		{TUTORIAL_KEY_BATTLE_READY,				_texturePath + "battle_07"},
		{TUTORIAL_KEY_BATTLE_DETAIL,			_texturePath + "battle_12"},

		{TUTORIAL_KEY_BATTLE_DAMAGE,			_texturePath + "battle_25"},
		{TUTORIAL_KEY_BATTLE_GETBACK,			_texturePath + "battle_35"},

		{TUTORIAL_KEY_EVENT_MISSION,			_texturePath + "battle_28"},
		{TUTORIAL_KEY_EVENT_ROULETTE,			_texturePath + "battle_29"},


		{TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02,	_texturePath + "battle_32"}
	};

}
