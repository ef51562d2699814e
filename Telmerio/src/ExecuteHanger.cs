/*
 * Drives the hangar screen: it loads the player's hangar slots from the server, shows the selected
 * slot's character model, details and action buttons, and runs sell, leader, unlock, evolution and
 * island-guard actions on that slot. Loading chains two requests: ConnectionAPI fetches the hangar
 * list, its callback fetches island data, and only then does Init pick a slot and UpdateHanger
 * draw it. A change of slot goes through LeaveChangeTelmerioAnimation, which slides the side
 * windows out before UpdateHanger rebuilds the slot and HangarPlayerInfoExecuteCallBack slides
 * them back in. The selected slot lives in HangerVo.selectHangerNo, and most handlers here read it
 * rather than take a parameter.
 */
using UnityEngine;
using System;
using System.Linq;

using Telmerio.HuntingVo;
using Telmerio.Network.DataType;


/**
 * 実行・ハンガー
 */
public class ExecuteHanger : MenuBehaviour 
{
		/// <summary>
		/// Set to true before this scene opens to play the evolution show once. Awake turns the
		/// filter on early, and Init clears the flag as it starts the effect, so a later Init after
		/// a ConnectionAPI reload does not replay it.
		/// </summary>
		public static bool PlayEvolutionEffect = false;


		/// <summary>
		/// Overlay that Awake turns on while an evolution show is pending; the show's finish
		/// callback in Init turns it off.
		/// </summary>
		[SerializeField] private GameObject		_evolutionFilter;

		[SerializeField] GameObject				_hangerUI;
		[SerializeField] Transform				modelDeployTransform;
		[SerializeField] GameObject				setLeaderButtonGameObject;
		[SerializeField] PopupViewController	hangerWindowPopup;
		[SerializeField] PopupViewController	gLockhangerWindowPopup;
		[SerializeField] PopupViewController	evolutionShortCutWindowPopup;
		[SerializeField] EvolutionPopupViewController _evolutionCompletePopupView;
		[SerializeField] PopupViewController	notTelmerioGoldPopup;
		[SerializeField] PopupViewController	sellPopup;
		[SerializeField] UISprite				leaderIconSprite;
		[SerializeField] ButtonComponent		evolutionInfoButton;
		[SerializeField] PlayerInfoController	playerInfoController;
		[SerializeField] HangarListViewContloller hangarListViewContloller;
		
		[SerializeField] UIButton				sellButton;
		[SerializeField] UIButton				evolutionButton;

		[SerializeField] UIButton				_backButton;
		[SerializeField] UIButton				_selectArrowL;
		[SerializeField] UIButton				_selectArrowR;
		[SerializeField] UIButton				_subSlotButton;

		[SerializeField] GameObject				_tutorialArrowHanger;

		[SerializeField] GameObject				_tutorialArrowHangerBack;
		[SerializeField] UILabel				_hangerNo;

		[SerializeField] UIRoot					_uiRoot;
		
		//change Telmerio animation
		[SerializeField] GameObject _objLeaderWindow;
		[SerializeField] GameObject _objButtonWindow;
		[SerializeField] GameObject _objRightFrame;
		/// <summary>
		/// Hold the inspector-assigned windows. UpdateShieldLayout may point _objLeaderWindow and
		/// _objButtonWindow at the shield island views, and it restores them from these copies
		/// before each slot is drawn, so the slide tweens move the right objects.
		/// </summary>
		private GameObject LeaderWindowTemp;
		private GameObject ButtonWindowTemp;
		private EvolutionEffectController _evolutionEffectController;
		
		//Shield Island 
		[SerializeField] ShieldIslandTopLabel ShieldIslandTopLabelController;
		[SerializeField] ShieldIslandInfo ShieldIslandInfoController;
		[SerializeField] ShieldIslandButtonController ShieldIslandButtonViewController;

		// -------------------------------------------------------------------
		// instance fields.
		// -------------------------------------------------------------------
		private bool	_enableSwipeHangerList	= true;
		/// <summary>
		/// Model built under modelDeployTransform for the current slot; UpdateHanger destroys it
		/// and builds the next one.
		/// </summary>
		private GameObject playerObj;
		// -------------------------------------------------------------------
		// MonoBehaviour's methods.
		// -------------------------------------------------------------------

		/**
		 * 初期化.
		 */
		protected override void Awake ()
		{
				base.Awake();
				// The flag is checked here as well as in Init so the filter already shows while
				// the hangar data loads, before the effect object exists.
				if(PlayEvolutionEffect)
				{
						_evolutionFilter.SetActive(true);
				}


				_enableSwipeHangerList	= true;
				_needsSceneInAnimation	= true;

				// Slot-dependent buttons start hidden; UpdateButtons shows the right ones once the
				// first slot is known.
				leaderIconSprite.gameObject.SetActive(false);
				setLeaderButtonGameObject.SetActive(false);

				sellButton.gameObject.SetActive(false);
				evolutionButton.gameObject.SetActive(false); 
				evolutionInfoButton.gameObject.SetActive(false);
				hangarListViewContloller.gameObject.SetActive(false);
		
				ShieldIslandTopLabelController.gameObject.SetActive(false);
				LeaderWindowTemp = _objLeaderWindow;
				ButtonWindowTemp = _objButtonWindow;
		
				// An NGUI EventDelegate built from a target and a method name finds the method by
				// name, so renaming setPrevIndex or setNextIndex breaks the arrows without a
				// compile error.
				_selectArrowL.onClick.Add(new EventDelegate(this, "setPrevIndex"));
				_selectArrowR.onClick.Add(new EventDelegate(this, "setNextIndex"));

				// Parks the windows and sets the status to 0, so the first
				// EnterChangeTelmerioAnimation is not skipped.
				ResetChangeTelmerioAnimation();
		
				// Starts the load chain; nothing is drawn until both requests in
				// HangarListExecuteCallBack have returned.
				ConnectionAPI();
		
				// Resets these two ExecuteLab002 statics to -1 and 1.0 each time the hangar screen
				// wakes.
				ExecuteLab002.focus_id = -1;
				ExecuteLab002.initial_scale = 1.0f;
		}

		/**
		 * API接続(ハンガー情報取得)
		 */
		public void ConnectionAPI()
		{
				// The callback runs after HangerVo has refreshed hangarUserPlayerData. The unlock,
				// evolution shortcut and evolution popup handlers reuse this method to reload and
				// redraw the whole screen, which runs Init again.
				SingletonMonoBehaviour<HangerVo>.Instance.GetHangarListExecute(HangarListExecuteCallBack, UserSaveData.GetSessionId());
		}

		/**
		 * API接続コールバック
		 */
		private void HangarListExecuteCallBack()
		{
			// Island data is fetched second because UpdateShieldLayout, reached from Init, reads
			// Result_HuntingPrepare.island_info.
			SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.callGetHuntingPrepare(SingletonMonoBehaviour<UserDatas>.Instance.sessionId,1,delegate() {
				
				// Keeps the island being set up for InitializeShieldLayout and
				// ShieldPlaceCallBack; each reload replaces it.
				delivalyData = SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.settingIslandData;
				
				// Only when the player arrives from the guard-setting scene with island data does
				// the selection move to that island's slot before Init, so Init draws that slot.
				// Both branches run StartSceneInAnimation before Init.
				if ((delivalyData != null)  && (SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName == GlobalState.SceneType.ShieldTelmerioSetting.ToString())) { 
					InitializeShieldLayout();
					StartSceneInAnimation ();
					Init();
				} else {
					StartSceneInAnimation ();
					Init();
				}
			});			
		}
		
		//////////////////
		/// Shield Island
		/// /////////////////
		
		private readonly Vector3 LEADER_WINDOW_DEFAULT_POS = new Vector3(-1000, 170, 0);
		/// <summary>
		/// Parked positions. EnterChangeTelmerioAnimation slides the leader and button windows from
		/// x -1000 and -1030 to -640, and the right frame from 1040 to 640, keeping each y.
		/// </summary>
		private readonly Vector3 BUTTON_WINDOW_DEFAULT_POS = new Vector3(-1030, -75, 0);
		private readonly Vector3 RIGHT_WINDOW_DEFAULT_POS = new Vector3(1040, 45, 0);
		
		/// <summary>
		/// Snaps every window, both shield island views included, back to the parked positions
		/// without tweening, and marks the status 0.
		/// </summary>
		void ResetChangeTelmerioAnimation() {
			
			_objLeaderWindow.transform.localPosition 			  = LEADER_WINDOW_DEFAULT_POS;
			_objButtonWindow.transform.localPosition 			  = BUTTON_WINDOW_DEFAULT_POS;
			_objRightFrame.transform.localPosition   			  = RIGHT_WINDOW_DEFAULT_POS;
			ShieldIslandInfoController.gameObject.transform.localPosition 	  = LEADER_WINDOW_DEFAULT_POS;
			ShieldIslandButtonViewController.gameObject.transform.localPosition = BUTTON_WINDOW_DEFAULT_POS;
			_objLeaderWindow.SetActive(true);
			_objButtonWindow.SetActive(true);
			ShieldIslandInfoController.gameObject.SetActive(true);
			ShieldIslandButtonViewController.gameObject.SetActive(true);
			_objRightFrame.SetActive(true);
			
			windowAnimationStatus = 0;
		}
		
		/// <summary>
		/// windowAnimationStatus is 0 when parked, 1 while sliding in, 2 when shown and 3 while
		/// sliding out. A call made while sliding in or shown is ignored.
		/// </summary>
		void EnterChangeTelmerioAnimation() {
			if ((windowAnimationStatus == 1) || (windowAnimationStatus 	== 2))
				return;
			
			windowAnimationStatus = 1;
			StartTweenPosition(_objLeaderWindow, new Vector3(-640, 170, 0), 0.2f, 0, null);
			StartTweenPosition(_objButtonWindow,  new Vector3(-640, -75, 0), 0.1f, 0, null);
			// Only the right frame's tween reports completion. It shares the 0.2 s duration with
			// the leader window and the button window takes 0.1 s, so status 2 means all three
			// have arrived.
			StartTweenPosition(_objRightFrame, new Vector3(640, 45, 0), 0.2f, 0, delegate() {
				windowAnimationStatus = 2;
			});
		}
		
		/// <summary>
		/// When the windows are already parked the callback runs at once. A call made during a
		/// slide-out only replaces the stored callback, so when that slide-out ends only the latest
		/// callback runs. This is how rapid slot changes collapse into one UpdateHanger for the
		/// last selection.
		/// </summary>
		void LeaveChangeTelmerioAnimation(Action callback = null) {
			if (windowAnimationStatus == 0) {
				callback();
				return;
			}
			callbackWindowAnimation = callback;
			
			if (windowAnimationStatus == 3)
				return;
			
			windowAnimationStatus = 3;
			StartTweenPosition(_objLeaderWindow, LEADER_WINDOW_DEFAULT_POS, 0.2f, 0, null);
			StartTweenPosition(_objButtonWindow,  BUTTON_WINDOW_DEFAULT_POS, 0.1f, 0, null);
			// The status is reset before the callback runs, so the callback's later
			// EnterChangeTelmerioAnimation is not rejected as already entering.
			StartTweenPosition(_objRightFrame, RIGHT_WINDOW_DEFAULT_POS, 0.2f, 0, delegate() {
				windowAnimationStatus = 0;
				
				if (callbackWindowAnimation != null) {
					callbackWindowAnimation();
					callbackWindowAnimation = null;
				}
			});
		}
		
		/// <summary>
		/// Wraps NGUI TweenPosition.Begin, which reuses the object's existing TweenPosition
		/// component. SetOnFinished replaces earlier handlers, and a call with no callback clears
		/// them, so a later tween on the same object cancels the earlier tween's completion
		/// callback.
		/// </summary>
		private void StartTweenPosition(GameObject obj, Vector3 to, float duration, float delay = 0, EventDelegate.Callback callback = null)
		{
			var tp = TweenPosition.Begin(obj, duration, to);
			// With ignoreTimeScale false, the slide follows Time.timeScale, so a zero timescale
			// freezes it.
			tp.ignoreTimeScale = false;
			tp.delay = delay;
			
			if (callback != null) {
				EventDelegate ed = new EventDelegate(callback);
				// oneShot drops the delegate after it fires once, so a restarted tween does not
				// run a stale callback.
				ed.oneShot = true;
				tp.SetOnFinished(ed);
			}
			else {
				tp.onFinished.Clear();
			}
		}
		
		
		
		/// <summary>
		/// Adds nothing to the base behaviour; HangarListExecuteCallBack calls it right before
		/// Init.
		/// </summary>
		protected override void StartSceneInAnimation()
		{
			base.StartSceneInAnimation();

		}
		
		
		int windowAnimationStatus;
		/// <summary>
		/// Continuation waiting on the current slide-out; each LeaveChangeTelmerioAnimation call
		/// made during that slide-out overwrites it.
		/// </summary>
		System.Action callbackWindowAnimation = null;
		
		private bool _needsSceneInAnimation = true;
		
		private bool touchColider = true;

		/**
		 * 画面初期化.
		 */
		public void Init ()
		{
				///　ハンガー数を取得する
				var kpDictionaryHangerData = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get();

				///　何もハンガー番号が収納されてない場合、リーダーの番号で一致
				long number = SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo;
				// Zero means no slot has been chosen yet, so the leader's slot is used; isLeader
				// is compared as the string "True". A nonzero number that is not a key in the
				// hangar data throws instead of drawing a wrong slot.
				if (number == 0) {
						number = kpDictionaryHangerData.FirstOrDefault(c => c.Value.isLeader == "True").Key;
						SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo = (int)number;
				} else if (!kpDictionaryHangerData.ContainsKey(number)) {
						throw new UnityException("Invalid hanger number: " + number);
				}

				CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ExecuteHangar ] Init HangarNumber:" + number + " Selection:" + SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo);

				hangarListViewContloller.gameObject.SetActive(true);

				// The last argument is false while the evolution tutorial sequence is on and true
				// otherwise.
				hangarListViewContloller.Init(this, hangerWindowPopup, number, kpDictionaryHangerData, !SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceON(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION));

				// Parks the windows again so the slide-in after UpdateHanger starts from the
				// default positions, even when Init reruns after a reload.
				ResetChangeTelmerioAnimation();
				UpdateHanger(number);
				
				// The arrows, back button, sub-slot button and swiping stay locked until the
				// evolution show's finish callback below unlocks them.
				if (SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceON(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION)==true){
					LockUI_ForTutorialEvolution();
				}
				
				// Shows the HANGER02 guardian tutorial when the battle-ready flag is set, the
				// HANGER02 flag is not, and the player came from the guard-setting scene; the back
				// button is disabled while it shows. ShieldPlaceCallBack sets the HANGER02 flag
				// later.
				if(SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_READY) == 1 && 
			     SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02) == 0 && SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName == GlobalState.SceneType.ShieldTelmerioSetting.ToString()){
					SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02, delegate() {}, false, "UI Root", new Vector3(), new Vector3(), null, false, "Label", null, false);
					_backButton.isEnabled = false;
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0035, true);
				}

				if(PlayEvolutionEffect)
				{
						// Show evolution effect.
						PlayEvolutionEffect = false;

						// Destroy if exist effect controller.
						if(_evolutionEffectController != null)
						{
								// Any earlier effect object is destroyed first, so only one exists
								// under the UI root.
								GameObject.Destroy(_evolutionEffectController.gameObject);
								_evolutionEffectController = null;
						}

						// Create evolution effect.
						var effectObj = NGUITools.AddChild(_uiRoot.gameObject, Resources.Load<GameObject>("Prefabs/Hanger/EvolutionEffect"));
						_evolutionEffectController = effectObj.GetComponent<EvolutionEffectController>();

						// The hangar model is hidden for the length of the show, and the finish
						// callback shows it again.
						modelDeployTransform.gameObject.SetActive(false);
						// Passes the pre-evolution data saved in HangerVo along with the current
						// slot's data; the popup then pairs the old name with the slot's new name.
						_evolutionEffectController.StartEvolutionShow(SingletonMonoBehaviour<HangerVo>.Instance.EvolutionBeforTelmerioData,
								_hangerUI, _evolutionFilter, SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get()[SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo], () =>
						{
								// is over.
								var playerUserData = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get()[SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo];

								// Activate Telmerio.
								modelDeployTransform.gameObject.SetActive(true);

								// Open the popup when evolving is complete.
								_evolutionCompletePopupView.DisplayText(
										SingletonMonoBehaviour<HangerVo>.Instance.EvolutionBeforTelmerioData.name, playerUserData.name, null, () => {}, NGUIText.Alignment.Center);
								_evolutionCompletePopupView.gameObject.SetActive(true);
								
								_evolutionFilter.SetActive(false);

								// Finishing the show ends the evolution tutorial and unlocks the
								// controls that Init locked.
								if (SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceON(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION)==true)
								{
									SingletonMonoBehaviour<TutorialTools>.Instance.finishTutorialSequence(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION);
									UnlockUI_ForTutorialEvolution();
								}


								
						});
				}
		}
		
	
		

		/**
		 * ハンガー情報更新・表示
		 * @param hangarNo ハンガー番号
		 */
		private void UpdateHanger(long hangarNo)
		{
				var kpDictionaryHangerData = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get();
				// "{1:00}" pads the number to two digits, so slot 3 shows the NUMBER_TEXT prefix
				// followed by "03".
				_hangerNo.text = string.Format("{0}{1:00}", Localization.Get("NUMBER_TEXT").ToCyan(), hangarNo);

				HangarUserPlayerData data = kpDictionaryHangerData[hangarNo];

				// HangerVo and LabVo both get the slot's id; the sell, leader, shortcut and
				// guardian requests in this class read HangerVo.selectUserPlayerId.
				SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId  = kpDictionaryHangerData[hangarNo].id;
				SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerId	  = kpDictionaryHangerData[hangarNo].id; 				

				// The previous model is always destroyed. A slot with an empty model_name leaves
				// no model, and StartTelmerioAnimation then does nothing.
				Destroy(playerObj);
				if(!string.IsNullOrEmpty(data.model_name)) {
						playerObj = DisplayCharacter.CreateAndSettingNGUI(modelDeployTransform.gameObject, (playerInfo)data);
				}
				
				
				
				// UpdateShieldLayout runs before the slide-in because it decides which objects
				// _objLeaderWindow and _objButtonWindow refer to.
				UpdateShieldLayout(hangarNo);
				UpdateButtons(data); 

				// Only an unlocked slot holding a character (player_id nonzero) needs the detail
				// request. In every other case the callback runs directly, so the windows still
				// slide in.
				if(kpDictionaryHangerData[hangarNo].lock_status == "unlocked" && kpDictionaryHangerData[hangarNo].player_id != 0) {
						SingletonMonoBehaviour<HangerVo>.Instance.GetHangarSlotInfomationExecute(HangarPlayerInfoExecuteCallBack, SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId);
				} else {
					HangarPlayerInfoExecuteCallBack();
				}
		}

		/// <summary>
		/// For an occupied slot this shows the leader icon or the set-leader button, plus sell and
		/// evolution; for an empty slot it hides them all. Any lock_status other than "unlocked"
		/// throws.
		/// </summary>
		private void UpdateButtons(HangarUserPlayerData kpUserData) {
				evolutionInfoButton.gameObject.SetActive(false);
				setLeaderButtonGameObject.SetActive(false);
				leaderIconSprite.gameObject.SetActive(false);
				
				if(kpUserData.lock_status == "unlocked") {
						if(string.IsNullOrEmpty(kpUserData.name)) {
								sellButton.gameObject.SetActive(false);
								evolutionButton.gameObject.SetActive(false);
								evolutionInfoButton.gameObject.SetActive(false);
						} else {
								// isLeader is a string field, and only the exact text "True"
								// counts.
								bool isLeader = (kpUserData.isLeader == "True") ? true : false;
								
								leaderIconSprite.gameObject.SetActive(isLeader);
								setLeaderButtonGameObject.SetActive(!isLeader);
								
								sellButton.gameObject.SetActive(true);
								evolutionButton.gameObject.SetActive(true);
								evolutionInfoButton.gameObject.SetActive(false);
								
								// The leader cannot be sold, so its sell button is shown but
								// disabled.
								sellButton.isEnabled = !isLeader;
								evolutionButton.isEnabled = true;
								evolutionInfoButton.GetComponent<UIButton>().isEnabled = true;
								
								SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId = kpUserData.player_id;
						}
				} else {
						throw new UnityException("Invalid hanger status : " + kpUserData.lock_status);
				}
		}

		/// <summary>
		/// Reverses LockUI_ForTutorialEvolution control by control.
		/// </summary>
		private void UnlockUI_ForTutorialEvolution()
		{
				_tutorialArrowHanger.SetActive(false);
				_backButton.isEnabled	 = true;
				_selectArrowL.isEnabled  = true;
				_selectArrowR.isEnabled  = true;
				_subSlotButton.isEnabled = true;
				_enableSwipeHangerList	 = true;
		}
		private void LockUI_ForTutorialEvolution()
		{
				_tutorialArrowHanger.SetActive(true);
				_backButton.isEnabled	 = false;
				_selectArrowL.isEnabled  = false;
				_selectArrowR.isEnabled  = false;
				_subSlotButton.isEnabled = false;
				_enableSwipeHangerList	 = false;
		}
		private void HangarPlayerInfoExecuteCallBack()
		{
				// Reads selectHangerNo fresh instead of taking a number, so it shows whichever
				// slot is selected when the response arrives.
				long hangarNo			 = SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo;
				var kpDictionaryHangerData = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get();
				// Clears the previous slot's details before deciding what to show, so an empty
				// slot leaves the panel blank.
				playerInfoController.OnDestroy();

				if(kpDictionaryHangerData[hangarNo].lock_status == "unlocked" && kpDictionaryHangerData[hangarNo].player_id != 0) {
						hangarListViewContloller.gameObject.SetActive(true);
						playerInfoController.Init();
						// The detail record from the response has its name replaced by the hangar
						// list's name before it is shown.
						HangarUserPlayerData playerUserInfomationdata = SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation;
						playerUserInfomationdata.name = kpDictionaryHangerData[hangarNo].name;

						playerInfoController.setPlayerInformation(playerUserInfomationdata);
				}
				
				// Runs for occupied and empty slots alike, so the windows come back in either way.
				EnterChangeTelmerioAnimation();
		}

		/**
		 * 進化ボタンの状態設定
		 */
		private void SetEndEvolutionButton()
		{
				// Swaps the evolution button for the info button labelled STATUS_END_EVOLUTION;
				// tapping it replays the effect for the current slot.
				evolutionButton.gameObject.SetActive(false);
				evolutionInfoButton.gameObject.SetActive(true);

				evolutionInfoButton.text = Localization.Get("STATUS_END_EVOLUTION");
				evolutionInfoButton.sendDelegate = (ButtonComponent buttonComponent) => {

						// Destroy if exist effect controller.
						if(_evolutionEffectController != null)
						{
								GameObject.Destroy(_evolutionEffectController.gameObject);
								_evolutionEffectController = null;
						}
						
						// Create evolution effect.
						var effectObj = NGUITools.AddChild(_uiRoot.gameObject, Resources.Load<GameObject>("Prefabs/Hanger/EvolutionEffect"));
						_evolutionEffectController = effectObj.GetComponent<EvolutionEffectController>();

						modelDeployTransform.gameObject.SetActive(false);
						// Unlike the show in Init, this passes only the current slot, and the
						// popup pairs its name with dest_player_name.
						_evolutionEffectController.StartEvolutionShow(SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get()[SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo],
								_hangerUI, _evolutionFilter, () =>
						{
								// is over.
								var playerUserData = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get()[SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo];

								// Activate Telmerio.
								modelDeployTransform.gameObject.SetActive(true);

								// Open the popup when evolving is complete.
								_evolutionCompletePopupView.DisplayText(
										playerUserData.name, playerUserData.dest_player_name, null, () => {}, NGUIText.Alignment.Center);
								_evolutionCompletePopupView.gameObject.SetActive(true);
						});
				};
		}

		/**
		 * ゾイド攻撃アニメーションを再生
		 */
		private void StartTelmerioAnimation()
		{
				if(playerObj == null)
						return;

				Animator animator = playerObj.GetComponent<DisplayCharacter>().TelmerioModelObject.GetComponent<Animator>();

				// A new animation starts only from the "Wait" or "stand" states on layer 0, so
				// taps during an attack are ignored.
				if (animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.Wait") ||
						animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.stand")) {

						// 1~3のランダム値を生成(1:通常回転, 2:必殺技, 3:通常攻撃)
						int value = UnityEngine.Random.Range(1, 4);

						// Random.Range with int arguments excludes the upper bound, so value is 1,
						// 2 or 3 with equal chance.
						if (value == 1) {
								// 通常回転を再生
								animator.SetBool(GlobalState.TelmerioAnimationType.isTurn.ToString(), true);
						} else if(value == 2) {
								// 必殺技を再生
								animator.SetBool(GlobalState.TelmerioAnimationType.SpecialAttack.ToString(), true);
						} else if(value == 3) {
								// 通常攻撃を再生
								animator.SetBool(GlobalState.TelmerioAnimationType.IsAttack.ToString(), true);
						}
				}
		}

		/**
		 * ゾイド攻撃アニメーションを再生 : ボタンコールバック用
		 */
		public void OnClickTelmerioAnimation()
		{
				StartTelmerioAnimation();
		}

		/**
		 * 再生
		 */
		public override void UpdateMain ()
		{
				// Refreshes the input state each frame before reading it.
				cmnSystem.SetInputStatus();
				CmnSystem.INPUTSTATUS status = cmnSystem.GetInputStatus();
				if((status == CmnSystem.INPUTSTATUS.TOUCH || status == CmnSystem.INPUTSTATUS.TAP) && touchColider) {
				} else if(status == CmnSystem.INPUTSTATUS.SWIPE && touchColider && _enableSwipeHangerList) {
						// A swipe scrolls the list only when it begins inside the rectangle
						// FixedRect returns for these arguments and swiping is not locked by the
						// evolution tutorial.
						Vector3 forvec = (Vector3)cmnSystem.GetTouchBeginPoint();

						if(SingletonMonoBehaviour<TelmerioUtil>.Instance.FixedRect(10, 34, 1170, 94).Contains(forvec)) {
								CmnSystem.DIRECTION dir = cmnSystem.GetSwipeDirection();

								int incrementValue = 0;
								// A left swipe moves to the next slot (+1) and a right swipe to
								// the previous one (-1). Any other direction plays no sound but
								// still passes 0 to RotateIconList.
								if(dir == CmnSystem.DIRECTION.LEFT) {
										PlayOKSE();
										incrementValue = 1;
								} else if(dir == CmnSystem.DIRECTION.RIGHT) {
										PlayOKSE();
										incrementValue = -1;
								}
								
									setHangarInflectionIndex(incrementValue);
						} else {
						}
				}
				
				// Shows the back-button tutorial arrow once evolution is finished and mission 5 is
				// not; this class never hides it again.
				if((SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_EVOLUTION_FINISHED) == 1) &&
				   (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_MISSION_5) == 0)){
					_tutorialArrowHangerBack.SetActive(true);
				}
		}

		/**
		 * 右ボタンを押した時の処理
		 */
		public void setNextIndex()
		{
				// Handler that Awake registers by name for the right arrow; it plays the OK sound
				// and rotates the list forward one slot.
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE,
						SoundController.SOUND.SE01_SE_OK, 1.0f, false);
				setHangarInflectionIndex(1);
		}

		/**
		 * 左ボタンを押した時の処理
		 */
		public void setPrevIndex()
		{
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE,
						SoundController.SOUND.SE01_SE_OK, 1.0f, false);
				setHangarInflectionIndex(-1);
		}

		/**
		 * ハンガー一覧のスクロール
		 * @param incrementValue 移動インデックス
		 */
		private void setHangarInflectionIndex(int incrementValue)
		{
				// Only rotates the icon list; the drawn slot changes through
				// OnChangeCurrentHanger, not here.
				hangarListViewContloller.RotateIconList(incrementValue);
		}

		/**
		 * 指定回転したらハンガー情報を更新する
		 * @param number 選択ハンガー番号
		 */
		public void OnChangeCurrentHanger(long number)
		{
		// A repeated number is ignored, so the windows do not slide out and back for the same
		// slot. The new number is stored before the slide-out so other handlers see it at once,
		// while UpdateHanger waits until the windows are parked.
		if (SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo == (int)number)
			return;
			SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo = (int)number;
		
		LeaveChangeTelmerioAnimation(delegate {
					UpdateHanger(number);
		});
		}

		/**
		 * ゾイド進化ショートカット実行
		 */
		public void StartEvolutionShortcutExecute()
		{
				// Gold is checked locally against the cached cost, and the shortcut popup closes
				// either way. After a successful request, ConnectionAPI reloads the whole screen.
				if(SingletonMonoBehaviour<HangerVo>.Instance.shortcutEvoluitonCost <= SingletonMonoBehaviour<HangerVo>.Instance.currentGold) {
						evolutionShortCutWindowPopup.gameObject.SetActive(false);

						SingletonMonoBehaviour<HangerVo>.Instance.RequestEvolutionShortcutExecute(() => ConnectionAPI(), UserSaveData.GetSessionId(), SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId,SingletonMonoBehaviour<HangerVo>.Instance.token);
				} else {
						evolutionShortCutWindowPopup.gameObject.SetActive(false);
						notTelmerioGoldPopup.gameObject.SetActive(true);
				}
		}
		/**
		 * ハンガーの解放
		 */
		public void StartHangerUnlockExecute()
		{
				// Same pattern as the evolution shortcut: a local gold check, then a full reload
				// after the unlock request returns.
				if(SingletonMonoBehaviour<HangerVo>.Instance.unlockHangarCost <= SingletonMonoBehaviour<HangerVo>.Instance.currentGold) {
						hangerWindowPopup.gameObject.SetActive(false);

						SingletonMonoBehaviour<HangerVo>.Instance.UnlockHangarExecute(() => ConnectionAPI(), UserSaveData.GetSessionId());
				} else {
						hangerWindowPopup.gameObject.SetActive(false);
						notTelmerioGoldPopup.gameObject.SetActive(true);
				}
		}

		/**
		 * 進化完了ポップアップを閉じる
		 */
		public void ConfirmEvolutionWindow() {
				// The popup is deactivated and the screen reloaded only after ClosePopupView calls
				// back.
				_evolutionCompletePopupView.ClosePopupView(() => {
						_evolutionCompletePopupView.gameObject.SetActive(false);
						ConnectionAPI();
				});
		}

		/**
		 * ゾイドをリーダーにする。
		 */
		public void SetLeader()
		{
				// The windows slide out first, and the leader request is sent only once they are
				// parked.
				LeaveChangeTelmerioAnimation(delegate {
						/// まずはリーダーを設定する
						SingletonMonoBehaviour<HangerVo>.Instance.SetLeaderPlayertExecute(() => {
								// reset leader.
								long tmpLeaderHangarNo = SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo;
								// Marks only the selected slot as leader in local data and
								// remembers the previous leader's key so both list icons refresh.
								// With no previous leader, the selected slot's icon is refreshed
								// twice.
								var tmpDictionaryHangarData = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get();
								foreach(var hangarData in tmpDictionaryHangarData) {
										if(hangarData.Value.isLeader == "True") {
												tmpLeaderHangarNo = hangarData.Key;
										}
										if(hangarData.Key == SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo) {
												hangarData.Value.isLeader = "True";
										} else {
												hangarData.Value.isLeader = "False";
										}
								}


								UpdateButtons(tmpDictionaryHangarData[SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo]);
							
								// Slides the windows back in without running UpdateHanger again,
								// since only the leader state changed.
								EnterChangeTelmerioAnimation();
								hangarListViewContloller.UpdateIcon(tmpLeaderHangarNo);
								hangarListViewContloller.UpdateIcon(SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo);
						}, UserSaveData.GetSessionId(), SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId);
				});
		}

		/**
		 * ハンガーアップグレードボタン押下
		 */
		public void PushHangerUpgradeButton()
		{
				hangerWindowPopup.gameObject.SetActive(false);
				// Unlike StartHangerUnlockExecute, this sends the unlock without a local gold
				// check.
				SingletonMonoBehaviour<HangerVo>.Instance.UnlockHangarExecute(ConnectionAPI, UserSaveData.GetSessionId());
		}

		/**
		 * ゾイド売却ポップアップ表示
		 */
		public void ShowSellPlayerPopup()
		{
				// Sell flow: a price request, then the confirmation popup, then
				// FinalizeSellPlayerExecute on confirm, then the local slot is cleared.
				SingletonMonoBehaviour<HangerVo>.Instance.GetSellPriceExecute(ShowSellPlayerPopupCallback, SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId);
		}

		/**
		 * ゾイド売却情報取得コールバック
		 */
		public void ShowSellPlayerPopupCallback()
		{
				string title = Localization.Get("SELL_CONFORM");

				// sellPlayerInfomation.name is split on ';' and must hold at least two parts; for
				// example "A;B" passes A as the first argument and B as the second.
				string msg = string.Format(Localization.Get("SELL_CONFORM_MESSAGE"), 
						SingletonMonoBehaviour<HangerVo>.Instance.sellPlayerInfomation.name.Split(';')[0], //name / owner
						SingletonMonoBehaviour<HangerVo>.Instance.sellPlayerInfomation.name.Split(';')[1], //robot name
						SingletonMonoBehaviour<HangerVo>.Instance.sellPlayerInfomation.level, //robot level
						SingletonMonoBehaviour<HangerVo>.Instance.sellPlayerInfomation.price //sell price
				);
				// ConnectgetSellPlayer is the popup's confirm action.
				sellPopup.DisplayText(title, msg, ConnectgetSellPlayer, null, NGUIText.Alignment.Center);
				sellPopup.gameObject.SetActive(true);
		}

		/**
		 * ゾイド売却処理開始
		 */
		public void ConnectgetSellPlayer()
		{
				SingletonMonoBehaviour<HangerVo>.Instance.FinalizeSellPlayerExecute(FinalizeSellPlayerExecuteCallback, SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId, UserSaveData.GetSessionId());
		}

		/**
		 * ゾイド売却処理結果コールバック
		 */
		public void FinalizeSellPlayerExecuteCallback()
		{
				sellPopup.gameObject.SetActive(false);
				///メモリには情報を残しておくため削除は不要
				var tmpDictHanger = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get();
				long hangerNo = SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo;

				// The slot stays in the dictionary but is emptied. player_id 0 makes UpdateHanger
				// skip the detail request, the empty name hides sell and evolution, and the empty
				// model_name leaves no model.
				tmpDictHanger[hangerNo].player_id	 = 0L;
				tmpDictHanger[hangerNo].name		 = string.Empty;
				tmpDictHanger[hangerNo].model_name   = string.Empty;
				UpdateHanger(hangerNo);

				hangarListViewContloller.UpdateIcon(hangerNo);
		}
		/**
		 * ハンガー情報初期化
		 */
		public void ResetHanngarNo() {
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE,
						SoundController.SOUND.SE02_SE_Cancel, 1.0f, false);
				// Sets the selection to slot 1 with the cancel sound; it does not redraw.
				SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo = 1;
		}
		
		 /// <summary>
		 /// Selects the slot whose id equals the island's setting_id; when nothing matches,
		 /// FirstOrDefault yields key 0 and the leader's slot is used. It also shows the island
		 /// name label and hides the AddHangarSlot child.
		 /// </summary>
		 void InitializeShieldLayout() {
				var kpDictionaryHangerData = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get();
				long hangerNo = SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo;
		        hangerNo = (long)kpDictionaryHangerData.FirstOrDefault(c=> c.Value.id == delivalyData.setting_id).Key;
            if(hangerNo == 0) {
                    hangerNo = (long)kpDictionaryHangerData.FirstOrDefault(c=> c.Value.isLeader == "True").Key;
            }
            SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo = (int)hangerNo;
		        ShieldIslandTopLabelController.gameObject.SetActive(true);
				ShieldIslandTopLabelController.setLabel(delivalyData.island_name);

				_hangerUI.transform.FindChild ("HangarList/AddHangarSlot").gameObject.SetActive(false);
		}
				
		/**
		 * ハンガーの情報から政局状態を変更する
		 * @param hangerNumber
		 */
		void UpdateShieldLayout(long hangerNumber) {
				// Restores the inspector windows and their positions first, so a slot drawn
				// earlier in shield mode does not leave the shield views as slide targets.
				_objLeaderWindow = LeaderWindowTemp;
				_objButtonWindow = ButtonWindowTemp;
				_objLeaderWindow.transform.localPosition 			    = LEADER_WINDOW_DEFAULT_POS;
				_objButtonWindow.transform.localPosition 			    = BUTTON_WINDOW_DEFAULT_POS;
				ShieldIslandInfoController.gameObject.transform.localPosition 	    = LEADER_WINDOW_DEFAULT_POS;
				ShieldIslandButtonViewController.gameObject.transform.localPosition = BUTTON_WINDOW_DEFAULT_POS;
				_objButtonWindow.SetActive(true);
				_objLeaderWindow.SetActive(true);
				
				ShieldIslandInfoController.gameObject.SetActive(true);
				ShieldIslandButtonViewController.gameObject.SetActive(true);
				// Each draw puts the evolution button back under the default button window; the
				// guarding branch below may move it.
				evolutionButton.gameObject.transform.parent = _objButtonWindow.transform;
				
				var kpDictionaryHangerData = SingletonMonoBehaviour<HangerVo>.Instance.hangarUserPlayerData.Get();
				HangarUserPlayerData clientData = null;
				if (kpDictionaryHangerData.ContainsKey(hangerNumber)){
						clientData = kpDictionaryHangerData[hangerNumber];
				}
				// Empty slot, meaning no entry or player_id of 0 or below. Outside the
				// guard-setting flow the default windows stay.
				if ((clientData == null) || (clientData != null) && (clientData.player_id <= 0)) {
					
					if (SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName != GlobalState.SceneType.ShieldTelmerioSetting.ToString()) {
										return;
					}
					_objLeaderWindow = ShieldIslandInfoController.gameObject;
					_objButtonWindow = ShieldIslandButtonViewController.gameObject;
					CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "clientDataNothing leaderWindow:" + _objLeaderWindow.name);
					ShieldIslandInfoController.setInfo("Empty",SingletonMonoBehaviour<UserDatas>.Instance.user_info.user_name);
					ShieldIslandButtonViewController.setLayout(ShieldIslandButtonController.Layout.Non,hangerNumber.ToString(),ShieldPlaceCallBack,ShieldRemoveCallBack);
						return;
				}
			// For the leader, only the button window is swapped, to a Disable layout, and only
			// when coming from the guard-setting scene; the leader window stays the default one.
			if (clientData.isLeader == "True")
			{
				
				if (SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName != GlobalState.SceneType.ShieldTelmerioSetting.ToString()) {
					return;
				}
					_objButtonWindow = ShieldIslandButtonViewController.gameObject;
					ShieldIslandButtonViewController.setLayout(ShieldIslandButtonController.Layout.Disable,hangerNumber.ToString(),ShieldPlaceCallBack,ShieldRemoveCallBack);
						return;
			}
			// A robot already guarding any island shows that island's name. Release is offered only
			// when coming from the guard setup; from anywhere else it is Disable.
			foreach (shieldIslandData islandGuard in SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.island_info)
				{
						foreach (shieldIslandTelmerioData guard in islandGuard.guardians_info)
						{
								if (guard.player_no == clientData.id)
								{
										_objLeaderWindow = ShieldIslandInfoController.gameObject;
										_objButtonWindow = ShieldIslandButtonViewController.gameObject;
										
										if (SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName != GlobalState.SceneType.ShieldTelmerioSetting.ToString()) {
										// Outside guard setup the evolution button moves onto the
										// shield button view, which is now the window that slides.
										evolutionButton.gameObject.transform.parent = _objButtonWindow.transform;
										}
											
										ShieldIslandInfoController.setInfo(islandGuard.island_name,SingletonMonoBehaviour<UserDatas>.Instance.user_info.user_name);
										ShieldIslandButtonViewController.setLayout(SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName == GlobalState.SceneType.ShieldTelmerioSetting.ToString() ? ShieldIslandButtonController.Layout.Release : ShieldIslandButtonController.Layout.Disable, hangerNumber.ToString(),ShieldPlaceCallBack,ShieldRemoveCallBack);
										return;
								}
						}
				}
				// A character not guarding any island gets the shield views with the Appoint
				// layout only inside the guard-setting flow; elsewhere the default windows remain.
				if (SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName != GlobalState.SceneType.ShieldTelmerioSetting.ToString()) {
						return;
				}
				_objLeaderWindow = ShieldIslandInfoController.gameObject;
				_objButtonWindow = ShieldIslandButtonViewController.gameObject;
				ShieldIslandInfoController.setInfo(String.Empty,SingletonMonoBehaviour<UserDatas>.Instance.user_info.user_name);
				ShieldIslandButtonViewController.setLayout(ShieldIslandButtonController.Layout.Appoint,hangerNumber.ToString(),ShieldPlaceCallBack,ShieldRemoveCallBack);
		}
		
		/// <summary>
		/// Island taken from ShieldIslandDataVo.settingIslandData on each reload;
		/// InitializeShieldLayout runs only when it is non-null.
		/// </summary>
		shieldIslandData delivalyData; 

		/// <summary>
		/// When setting_id is nonzero, that id is removed from guard first and local guard entries
		/// holding the selected character are cleared; only then is the selected character placed,
		/// so the two requests run in sequence. Both paths set the two guardian tutorial flags if
		/// unset and then load the ShieldTelmerioSetting scene.
		/// </summary>
		public void ShieldPlaceCallBack() {
				if (delivalyData.setting_id != 0) {
					SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.callRemoveGuardian(SingletonMonoBehaviour<UserDatas>.Instance.sessionId, delivalyData.setting_id, delegate() {
						foreach (shieldIslandData islandGuard in SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.island_info) {
							foreach (shieldIslandTelmerioData guard in islandGuard.guardians_info) {
							if (guard.player_no == SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId)
							{
									guard.player_no = 0;
									guard.name = string.Empty;
							}
						}		
					}
					SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.callPlaceGuardian(SingletonMonoBehaviour<UserDatas>.Instance.sessionId,delivalyData.id,SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId,delegate() {
						//shield 'tutorial_'
						if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN) == 0)
						{
							SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN);
						}
						if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02) == 0)
						{
							SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02);
						}

						SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.ShieldTelmerioSetting.ToString());});
				});
				
				}
				else {
						SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.callPlaceGuardian(SingletonMonoBehaviour<UserDatas>.Instance.sessionId,
						delivalyData.id,SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId, delegate() {
						//shield 'tutorial_'
						if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN) == 0)
						{
							SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN);
						}
						if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02) == 0)
						{
							SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02);
						}
						
						SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.ShieldTelmerioSetting.ToString());});
				}
		}
		
		public void ShieldRemoveCallBack() {

				// Removes the selected character from guard. On success it clears the local guard
				// entries naming it, blanks the island info, switches to the Appoint layout and
				// refreshes the slot's icon without reloading from the server.
				SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.callRemoveGuardian(SingletonMonoBehaviour<UserDatas>.Instance.sessionId,
						SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId,delegate() {
						
						foreach (shieldIslandData islandGuard in SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.island_info) {
							foreach (shieldIslandTelmerioData guard in islandGuard.guardians_info) {
							if (guard.player_no == SingletonMonoBehaviour<HangerVo>.Instance.selectUserPlayerId)
							{
									guard.player_no = 0;
									guard.name = string.Empty;
							}
						}		
					}
					ShieldIslandInfoController.setInfo(String.Empty,SingletonMonoBehaviour<UserDatas>.Instance.user_info.user_name);
					ShieldIslandButtonViewController.changeLayout(ShieldIslandButtonController.Layout.Appoint);
		      				hangarListViewContloller.UpdateIcon(SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo);
				});
		}
}
