/*
 * Runs the mission detail screen. Awake either builds a new MissionDetailVo on TelmerioUtil or
 * reuses the stored one, then asks the server for data. Every reply lands in
 * GetMissionDetailCallback, which redraws the labels, player model, support views and reward info.
 * Swipes and the arrow buttons move a wrapping index (currentMissionInfoListId) through
 * mission_list and fetch that mission's detail again. An upward swipe checks energy and the event
 * before MissionStart, which chains the turn animation, a screen fade and FadeIn, then hands
 * mission_info to TelmerioUtil.startMission. The disable_touch flag ties MissionStart to
 * OnDisable, and PlayerPrefs keeps each island's last chosen index for the next visit.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Telmerio.Network.DataType;

public class ExecuteMissionDetail : BaseBehaviour
{
	/// <summary>
	/// Loaded in Awake, played by MissionStart and unloaded by Destroy, so the same value is used
	/// for all three calls.
	/// </summary>
	private static readonly SoundController.SOUND MissoinStartSe = SoundController.SOUND.SE08_SE_TELMERIO_Select_1;
	/// <summary>
	/// MakeSaveKey appends the island id, so island 3 is stored under "LastSelectedMissionIndex_3"
	/// and each island keeps its own index.
	/// </summary>
	private static readonly string LAST_SELECTED_MISSION_LIST_INDEX_PREFIX = "LastSelectedMissionIndex_";

	/** here is map missionEvent show sample ui Object **/
	[SerializeField]
	private UILabel missionInfoTitle;
	[SerializeField]
	private UILabel missionNumberInfo;
	[SerializeField]
	private UILabel missionInfoDetail;
	[SerializeField]
	private UIButton _leftArrawButton;
	[SerializeField]
	private UIButton _rightArrawButton;
	[SerializeField]
	private UISprite _newMissionIcon;
	[SerializeField]
	private LevelContloller levelContloller;
	[SerializeField]
	private GameObject telmerioDeployObject;
	[SerializeField]
	private List<SupportTelmerioViewController> supportTelmerioViewList;
	[SerializeField]
	private UIScrollBar liquidParamScrollBar;
	[SerializeField]
	private UILabel liquidParamLabel;
	[SerializeField]
	private UISprite bgFade;
	[SerializeField]
	private GameObject NowLoadingIcon;
	[SerializeField]
	private UITexture Tips;
	[SerializeField]
	private RewardWindow _rewardWindowPosition;
	[SerializeField]
	private UILabel _infoCaption;
	[SerializeField]
	private UILabel _levelCaption;
	[SerializeField]
	private UILabel _levelLabel;
	[SerializeField]
	private UILabel _expCaption;
	[SerializeField]
	private UILabel _expLabel;
	[SerializeField]
	private UILabel _highScoreCaption;
	[SerializeField]
	private UILabel _highScoreLabel;
	[SerializeField]
	private UILabel _rankLabel;
	[SerializeField]
	private UISprite _rankCaptionSprite;
	[SerializeField]
	private UISprite _rankSprite;
	[SerializeField]
	private UIButton _backButton;
	[SerializeField]
	private UIButton _hangerButton;

	private CompetitionDataVo _competitionDataVo = new CompetitionDataVo();
	/// <summary>
	/// True from the moment MissionStart disables touch until the startMission callback or
	/// OnDisable turns touch back on; it tells OnDisable whether it must restore touch.
	/// </summary>
	private bool disable_touch;

    /// <summary>
    /// Takes no arguments, so the Destroy(children.gameObject) calls below resolve to
    /// UnityEngine.Object.Destroy and not to this method.
    /// </summary>
    private void Destroy()
    {
        SoundController.getInstance().unLoadResource(MissoinStartSe);
    }

	protected override void Awake ()
	{
		base.Awake();

		if (isMobile || isWinDebug) {
			SoundController.getInstance().SoundPlay (SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Island);
		}

		SoundController.getInstance().LoadResource(MissoinStartSe, null);
		
		// The empty callback means nothing on this screen waits for the refreshed user
		// information.
		SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation (()=>{});

		// Both arrows stay hidden until GetMissionDetailCallback finds at least two missions to
		// cycle through.
		_leftArrawButton.gameObject.SetActive(false);
		_rightArrawButton.gameObject.SetActive(false);

		// サーバーから敵が来るので戻るボタンではなくてランキングに飛ばす
		if (SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandType == 4)
		{
			GotoScene gotoscene = _backButton.GetComponent<GotoScene>();
			gotoscene.sceneType = GlobalState.SceneType.EventRanking;
		}

		// With no stored VO, mobile and WinDebug run init, then the mission list, then
		// GetLastMissionDetailData to pick a mission; other platforms fetch the list and then the
		// mission id chosen in DataDelivery. With a stored VO, only the leader player is fetched
		// again and the callback redraws from the mission data already held.
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo == null) {
			SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo = new MissionDetailVo ();
			if (isMobile || isWinDebug) {
				// Wrapped in an Action so the list request is sent only after
				// InitMissionDetailExecute has finished, not at the same time.
				Action GetLastMissionDetailDataAction = () => SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetMissionListExecute (GetLastMissionDetailData, UserSaveData.GetSessionId(), SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandId);
				SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.InitMissionDetailExecute (GetLastMissionDetailDataAction, UserSaveData.GetSessionId ());
			} else {
				SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetMissionListExecute (GetMissionDetailData, UserSaveData.GetSessionId(), SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandId);
			}
		} else {
			SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetLeaderPlayerExecute (GetMissionDetailCallback, UserSaveData.GetSessionId());
		}

		// The failure delegate opens the asset bundle error window; the success delegate only
		// logs.
		SingletonMonoBehaviour<ResourceLoader>.Instance.SetLoadFinishDelegate (()=>{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "[ ExecuteMissionDetail ] execMissionRun ResourceLoadFinish Success");
		}, () => {
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR , "[ ExecuteMissionDetail ] execMissionRun ResourceLoadFinish Failure");
			SingletonMonoBehaviour<TelmerioUtil>.Instance.AssetBundleErrorWindowControl(); 
		});
		
		if (isMobile || isWinDebug) {
			if (DataDelivery_Island_Mission.getData_IslandType () == 1) {
				// Sends "SelectIsland;" followed by the island id, for example "SelectIsland;5",
				// and only when the island type is 1.
				SingletonMonoBehaviour<GCConnector>.Instance.GCSendMessageQueue("SelectIsland;"+DataDelivery_Island_Mission.getData_IslandId(), true);
			}
			
			// チュートリアルで次へ進めなくなるためボタン無効化
			if ( SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceON( TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION ) )
			{
				// Only the back and hangar buttons are locked. Both tutorial checks may call this,
				// and a second call changes nothing.
				LockUI_ForMissionTutorial();
			}
			
			// 進化合成のチュートリアルが終わっていてガチ対戦のチュートリアルが終わっていなければUIロックする
			if ( SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_EVOLUTION_FINISHED) == 1
			    && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_CONQUEST) == 0 )
			{
				LockUI_ForMissionTutorial();
			}
		}

		_infoCaption.text = Localization.Get("MISSION_DETAIL_INFO_TITLE");
		_levelCaption.text = Localization.Get("MISSION_DETAIL_INFO_LEVEL");
		// Value labels stay blank and the rank stays hidden until SettingMissionReward fills them
		// from the first server reply.
		_levelLabel.text = string.Empty;
		_expCaption.text = Localization.Get("MISSION_DETAIL_INFO_EXP");
		_expLabel.text = string.Empty;
		_highScoreCaption.text = Localization.Get("MISSION_DETAIL_INFO_HIGHSCORE");
		_highScoreLabel.text = string.Empty;
		_rankLabel.gameObject.SetActive(false);
		_rankCaptionSprite.gameObject.SetActive(false);

		// ミッション詳細 1回目に左右にページ送りするように表示
		if ( SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag( TutorialTools.TUTORIAL_KEY_MISSION_DETAIL_1 ) == 0 )
		{
			// 矢印部分
			GameObject arrowHoverObject = UnityEngine.Resources.Load("Prefabs/Common/TutorialSign") as GameObject;
			// The sign is parented to the Camera under "2DUI Root" and loops from y -40 to y 160
			// every 0.6 s. It is shown only while the mission detail tutorial flag is still 0.
			GameObject arrowHover = NGUITools.AddChild(GameObject.Find("2DUI Root").transform.Find("Camera").gameObject, arrowHoverObject);
			TweenPosition tweenPosition = arrowHover.AddComponent<TweenPosition>();
			tweenPosition.to = new Vector3(16, 160, 0);
		    tweenPosition.from = new Vector3(16, -40, 0);
		    tweenPosition.duration = 0.6f;
		    tweenPosition.style = UITweener.Style.Loop;
		}

		SendApplicationMessageToSmartphoneQueue("MissionDetail", true);

		string path = "Textures/Common/tips/";
		string name = "tips_{0:00}";
		// Random.Range with integers excludes the upper bound, so the index is from 1 to Count
		// (the files are numbered from tips_01) and formatted as two digits; an empty list gives 1.
		int tips_num = UnityEngine.Random.Range(1, SingletonMonoBehaviour<TelmerioUtil>.Instance.TipsFilesList.Count + 1);
		// With 12 tip files the index might be 7, which loads "Textures/Common/tips/tips_07"; the
		// texture is applied only when the loader calls back.
		SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource (string.Format(path + name,	tips_num), (UnityEngine.Object bundleobj) => {
			Tips.mainTexture = bundleobj as Texture;
			Tips.fixedAspect = true;
			Tips.MakePixelPerfect();
		});
	}

	/// <summary>
	/// Only the flag is cleared; touch itself is turned back on by OnDisable or by the startMission
	/// callback.
	/// </summary>
	protected void OnEnable()
	{
		// ミッション開始し、このオブジェクトがOffになって戻ってきた場合はタッチ可能に戻す
		disable_touch = false;
	}

	/// <summary>
	/// Covers the screen being switched off while MissionStart has touch disabled and the
	/// startMission callback has not yet run.
	/// </summary>
	protected void OnDisable()
	{
		// ミッション開始前UI無効化中、画面がOffになる時UIを戻す
		if (disable_touch) {
			SingletonMonoBehaviour<GameManager>.Instance.EnableTouch();
			disable_touch = false;
		}
	}

	private void LockUI_ForMissionTutorial()
	{
		_backButton.isEnabled = false;
		_hangerButton.isEnabled = false;
	}

	/// <summary>
	/// Shared callback for the leader refetch, every mission detail fetch and the mission shuffle,
	/// so each of them redraws the whole screen from the stored VO.
	/// </summary>
	private void GetMissionDetailCallback ()
	{
		// With only one mission the arrows stay hidden, since Awake switched them off.
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list.Length >= 2) {
			if (_leftArrawButton != null) {
				_leftArrawButton.gameObject.SetActive(true);
			}
			if (_rightArrawButton != null) {
				_rightArrawButton.gameObject.SetActive(true);
			}
		}
		SingletonMonoBehaviour<TelmerioUtil>.Instance.isLeaderReload = false;
		MissionDetailVo missionDetailVo = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo;
		levelContloller.SetLevel (missionDetailVo.user_player_info.level);
		// The old player model is removed before a new one is created, so repeated callbacks leave
		// only one model under the deploy object.
		foreach (Transform children in telmerioDeployObject.transform) {
			Destroy (children.gameObject);
		}
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "Prefabs/" + missionDetailVo.user_player_info.model_name);
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "====");
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "====");
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "====");
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "====");
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "PlayerModelName" + missionDetailVo.user_player_info.model_name);
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "PlayerModelName" + missionDetailVo.user_player_info.user_name);
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "====");
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "====");
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "====");
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "====");
		DisplayCharacter.CreateAndSettingNGUI( telmerioDeployObject,missionDetailVo.user_player_info );
		// TEXT_30104 is filled with current energy, max energy and the mission's energy cost, in
		// that order.
		liquidParamLabel.text = string.Format(Localization.Get("TEXT_30104"),
		                                      UserDatas.Instance.user_info.energy,
		                                      UserDatas.Instance.user_info.max_energy,
		                                      missionDetailVo.mission_info.energy
		                                      );
		// Energy over max energy, for example 30 / 120 gives a bar size of 0.25. FixedUpdate keeps
		// this value current afterwards.
		liquidParamScrollBar.barSize = float.Parse (UserDatas.Instance.user_info.energy.ToString ()) / float.Parse (UserDatas.Instance.user_info.max_energy.ToString ());
		SettingMissionInfo ();
		SettingMissionReward ();
		// The first support_num views are filled, and i carries on so every remaining view is
		// hidden; support_num above the view count is caught by UpdateSupportTelmerio.
		int i = 0;
		// With support_num 1 and three views, view 0 is filled and views 1 and 2 are hidden by the
		// second loop.
		for (; i < missionDetailVo.mission_info.support_num; i++) {
			UpdateSupportTelmerio (i);
		}
		for (; i < supportTelmerioViewList.Count; i++) {
			supportTelmerioViewList[i].gameObject.SetActive(false);
		}

		// On other platforms the mission starts as soon as its detail is shown, without waiting
		// for a swipe.
		if (!isMobile && !isWinDebug) {
			MissionStart ();
		}
		// Only a level 1 island matching the mission's island triggers the battle getback
		// tutorial, and only while its flag is still 0.
		foreach (IslandData data in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list) {
			if (data.id == missionDetailVo.mission_info.island_id && data.level == 1) {
				if( SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag( TutorialTools.TUTORIAL_KEY_BATTLE_GETBACK ) == 0 )
				{
					SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture( TutorialTools.TUTORIAL_KEY_BATTLE_GETBACK, null, true, "UI Root", Vector3.zero, Vector3.zero, null, false, "Label", null, false, string.Empty, null );
					
					// バトル開始時のTutorialSignの表示
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0100, true);
				}
				// The search stops at the first matching island, whether or not the tutorial was
				// shown.
				break;
			}
		}
	}

	/// <summary>
	/// Out-of-range indexes are logged and ignored; otherwise the view's old model is removed and
	/// it is rebuilt from support_player_infolist at the same index.
	/// </summary>
	private void UpdateSupportTelmerio(int index)
	{
		if (index < 0 || index >= supportTelmerioViewList.Count) {
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO , "Invalid telmerio index : " + index);
			return;
		}
		foreach (Transform children in supportTelmerioViewList[index].deployPosition.transform) {
			Destroy (children.gameObject);
		}
		MissionDetailVo missionDetailVo = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo;
		supportTelmerioViewList[index].gameObject.SetActive(true);
		supportTelmerioViewList[index].levelcnt.SetLevel (missionDetailVo.support_player_infolist[index].level);
		// The name is split on ';': field 0 goes on the first line and field 2 on the second.
		// "A;B;C" shows "A" and "C", while "A;B" shows "A" and "-".
		supportTelmerioViewList[index].telmerioName.text = string.Format ("{0}\n{1}", missionDetailVo.support_player_infolist[index].name.Split (';') [0],
		                                                            missionDetailVo.support_player_infolist[index].name.Split (';').Length > 2 ? missionDetailVo.support_player_infolist[index].name.Split (';') [2] : "-");
		DisplayCharacter.CreateAndSettingNGUI (supportTelmerioViewList[index].deployPosition, missionDetailVo.support_player_infolist[index]);
	}

	private void SettingMissionInfo ()
	{
		missionInfoTitle.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.mission_name;
		missionInfoDetail.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.tips;

		// PLAYER is kept if no island in the map data matches the mission's island id.
		ExecuteIsland.ISLAND_RULER ruler = ExecuteIsland.ISLAND_RULER.PLAYER;
		foreach(IslandData data in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list){
			if (data.id == SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.island_id) {
				ruler =(ExecuteIsland.ISLAND_RULER)data.ruler;
				break;
			}
		}

		// The new icon shows only when the current mission has clear 0 and the island ruler is not
		// HUNTER.
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list [SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId].clear == 0 
            && ruler != ExecuteIsland.ISLAND_RULER.HUNTER) {
			_newMissionIcon.gameObject.SetActive(true);
		} else {
			_newMissionIcon.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the exp, required level and high score labels, then the rank sprite.
	/// </summary>
	private void SettingMissionReward ()
	{
		_expLabel.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.exp.ToString();
		_levelLabel.text = "Lv." + SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.level_limit.ToString();
		_highScoreLabel.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.high_score.ToString();
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.high_score_rank == 3) {
			// ランクが未取得の場合
			_rankLabel.gameObject.SetActive(false);
			_rankCaptionSprite.gameObject.SetActive(false);
		} else {
			_rankLabel.gameObject.SetActive(true);
			_rankCaptionSprite.gameObject.SetActive(true);
			// A rank of 0 shows S and 1 shows A; any other value except 3, for example 2, shows B.
			if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.high_score_rank == 0) {
				_rankSprite.spriteName = "font_rank_s";
			} else if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.high_score_rank == 1) {
				_rankSprite.spriteName = "font_rank_a";
			} else {
				_rankSprite.spriteName = "font_rank_b";
			}
		}
	}

	/// <summary>
	/// Steps back with wrap-around: with four missions, index 0 becomes 3. The mission at the new
	/// index is then fetched.
	/// </summary>
	public void GetPreviousMissionDetailData ()
	{
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId == 0) {
			SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list.Length - 1;
		} else {
			SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId - 1;
		}
		long missionListId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list [SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId].id;
		GetMissionDetailData (missionListId);

		PlayOKSE();
	}

	/// <summary>
	/// Steps forward with wrap-around: with four missions, index 3 becomes 0.
	/// </summary>
	public void GetNextMissionDetailData ()
	{
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId == SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list.Length - 1) {
			SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId = 0;
		} else {
			SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId + 1;
		}
		long missionListId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list [SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId].id;
		GetMissionDetailData (missionListId);

		PlayOKSE();
	}

	/// <summary>
	/// Needs at least one entry in mission_list, because it reads the last element by index.
	/// </summary>
	private void GetLastMissionDetailData ()
	{
		// 全ミッションクリアしている場合にラストのミッションを表示。          
		long defaultId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list.LastOrDefault ().id;

		// 前回選択されたミッション情報を取得し
		long lastSelectedIndex = GetLastSelectedMissionIndex(DataDelivery_Island_Mission.getData_IslandId());
		// ミッション数が減った場合は0にして戻す
		long lastMissionIndex = SingletonMonoBehaviour<TelmerioUtil>.Instance ._missionDetailVo.mission_list.Length - 1;
		// Example with five missions: a saved index of 7 is reset to 0, while a saved index of 2
		// is kept.
		if (lastSelectedIndex > lastMissionIndex) {
			lastSelectedIndex = 0;
		}
		// 最後のミッションがクリアしてあるかを判定
		if ( SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list[lastMissionIndex].clear <= 0 ) {
			// 最後のミッションがまだクリアしていなければ最後のミッションを表示する
			defaultId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list.LastOrDefault ().id;
			lastSelectedIndex = lastMissionIndex;
		}else {
			defaultId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list [lastSelectedIndex].id;
		}
		// Keeping the index in step with the shown mission lets the arrows and swipes move on from
		// it.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId = lastSelectedIndex;
		GetMissionDetailData (defaultId);
	}

	/// <summary>
	/// The index is not changed here; it keeps whatever value it already had.
	/// </summary>
	private void GetMissionDetailData ()
	{
		// 選択したミッション詳細を受け取る
		GetMissionDetailData(DataDelivery_Island_Mission.getData_SelectMissionId());
	}

	private void GetMissionDetailData (long mission_list_id)
	{
		// Each fetch replies to GetMissionDetailCallback, so changing missions rebuilds the models
		// and support views as well as the labels.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetMissionDetailExecute2 (GetMissionDetailCallback, UserSaveData.GetSessionId(), mission_list_id);
	}

	/// <summary>
	/// Refreshes keypad and input state every frame so swipe direction is current when the flick
	/// handlers read it.
	/// </summary>
	public override void UpdateMain ()
	{
		cmnSystem.SetKeypadUpdateStates ();
		cmnSystem.SetInputStatus ();
	}

	private void FixedUpdate()
	{
		// Recomputed every fixed step, so energy changes made elsewhere show on the bar.
		liquidParamScrollBar.barSize = float.Parse (UserDatas.Instance.user_info.energy.ToString ()) / float.Parse (UserDatas.Instance.user_info.max_energy.ToString ());
	}

	/// <summary>
	/// Input state is refreshed before the swipe direction is read; anything other than an upward
	/// swipe does nothing.
	/// </summary>
	public void UpFlicked()
	{
		cmnSystem.SetKeypadUpdateStates ();
		cmnSystem.SetInputStatus ();
		if (cmnSystem.GetSwipeDirection () == CmnSystem.DIRECTION.UP) {
			// Only max energy is compared with the cost here; for example max 100 and cost 120
			// shows the alert and the mission is not started.
			if (int.Parse (UserDatas.Instance.user_info.max_energy) < SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.energy) {
				SingletonMonoBehaviour<AlertManager>.Instance.MissionPlayEnagyMaxOverErrorPop(int.Parse( UserDatas.Instance.user_info.max_energy), SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.energy);
			} else {
				SingletonMonoBehaviour<TelmerioUtil>.Instance.CheckValidEventMission (() => {
					MissionStart ();
				});
			}
		}
	}

	/// <summary>
	/// A left swipe moves to the next mission and a right swipe to the previous one; an empty
	/// mission list ignores both.
	/// </summary>
	public void LeftRightFlicked()
	{
		cmnSystem.SetKeypadUpdateStates ();
		cmnSystem.SetInputStatus ();
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_list.Length > 0) {
			if (cmnSystem.GetSwipeDirection () == CmnSystem.DIRECTION.LEFT) {
                GetNextMissionDetailData();
			}else if (cmnSystem.GetSwipeDirection () == CmnSystem.DIRECTION.RIGHT) {
                GetPreviousMissionDetailData();
			}
		}
	}

	public void PushMissionShuffleButton ()
	{
		// Sends the current mission id and its shuffle_count; the reply goes through
		// GetMissionDetailCallback, which redraws everything.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetMissionShuffleExecute (GetMissionDetailCallback, UserSaveData.GetSessionId(), SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.id, SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.shuffle_count);
	}

	public void PushSupport01ShuffleButton ()
	{
		// Returns at once while the support connection is busy, so only one shuffle request is in
		// progress at a time.
		if ( SingletonMonoBehaviour<ConnectionSupportParent>.Instance.Busy ) {
			return;
		} else {
			// サポートのシャッフルを先にするのでミッションの更新までしてしまうとプレイヤーが変わってしまうため除外
			SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetSupportPlayerShuffleExecute (() => {
				// Only slot 0 is replaced, by the first shuffle result, and only that view is
				// rebuilt.
				SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist[0] = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist_Shuffle[0];
				UpdateSupportTelmerio(0);
			}, UserSaveData.GetSessionId(), SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist[0].userId.ToString(), SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.id);
		}
	}

	public void PushSupport02ShuffleButton ()
	{
		if ( SingletonMonoBehaviour<ConnectionSupportParent>.Instance.Busy ) {
			return;
		} else {
			// Same as the first support shuffle, but the first shuffle result replaces slot 1 and
			// only view 1 is rebuilt.
			SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetSupportPlayerShuffleExecute (() => {
				SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist[1] = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist_Shuffle[0];
				UpdateSupportTelmerio(1);
			}, UserSaveData.GetSessionId(), SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist[1].userId.ToString(), SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.id);
		}
	}

	public void PushSupport01PlayerInfomationButton ()
	{
		// Passes the support player's id and its player_id to the shared information popup.
		long userPlayerId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist [0].id;
		long playerMasterId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist [0].player_id;
		PushSupportPlayerInformationButton (userPlayerId, playerMasterId);
	}
	public void PushSupport02PlayerInfomationButton ()
	{
		long userPlayerId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist [1].id;
		long playerMasterId = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist [1].player_id;
		PushSupportPlayerInformationButton (userPlayerId, playerMasterId);
	}
	private void PushSupportPlayerInformationButton (long userPlayerId, long playerMasterId)
	{
		SingletonMonoBehaviour<TelmerioUtil>.Instance.DisplayPlayerInfomation (userPlayerId, playerMasterId, ()=>{});
	}
	

	public void PushHangarButton ()
	{
		// The hangar selection is reset to slot 0 before the scene changes.
		SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo = 0;
		SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene (GlobalState.SceneType.Hanger.ToString ());
	}

	/// <summary>
	/// Undoes what MissionStart left on screen: it makes the fade sprite clear, turns the model
	/// back to a fixed rotation and hides the loading icon.
	/// </summary>
	private void DisplayClear()
	{
		if (bgFade.color.a > 0f) {
			bgFade.color = new Color(0f, 0f, 0f, 0f);
		}
		
		if (telmerioDeployObject.transform.eulerAngles.y != -140f) {
			// Sets the fixed rotation (-15, -140, -10), undoing any turn made by LaunchAnimation.
			telmerioDeployObject.transform.eulerAngles = new Vector3 (-15f, -140f, -10f);
		}
		
		if (NowLoadingIcon.activeSelf) {
			NowLoadingIcon.SetActive (false);
		}
	}
	/// <summary>
	/// Raises alpha by 0.1 each frame until it reaches 1, about ten frames from clear. Then it
	/// shows the loading icon and runs the callback.
	/// </summary>
	private IEnumerator FadeIn(Action _callback = null)
	{
		while (true) {
			if(bgFade.color.a < 1f){
				bgFade.color += new Color(0f, 0f, 0f, 0.1f);
			}else{
				break;
			}
			yield return null;
		}
		
		if (!NowLoadingIcon.activeSelf) {
			NowLoadingIcon.SetActive(true);
		}
		if (_callback != null) {
			_callback ();
		}
	}

	public void MissionStart ()
	{
		// Plays the start sound before the level check, so it is heard even when the level popup
		// blocks the start.
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE , MissoinStartSe , 1.0f , true);

		// 対戦で使用されるユーザー情報セット
		SingletonMonoBehaviour<UserDatas>.Instance.playerVo.parseplayerInfo(SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_player_info);
		
		// ミッションのプレイレベル制限
		if (SingletonMonoBehaviour<UserDatas>.Instance.playerVo.level < SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.level_limit) {
			// The level must reach level_limit: a level 9 player on a limit 10 mission gets only
			// the popup and nothing starts.
			SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup (Localization.Get ("MISSION_DETAIL_ALERT_LIMIT_LEVEL"), null, null, null, PopupViewController.ButtonType.OK, true);
		} else {
			// Touch is turned off for the launch sequence, and the flag is set so OnDisable can
			// turn it back on.
			SingletonMonoBehaviour<GameManager>.Instance.DisableTouch();
			disable_touch = true;

			// Order: the turn animation runs to its midpoint, then GCScreenFade, then FadeIn
			// starts, the battle data is stored and startMission is called.
			StartCoroutine (LaunchAnimation( () =>
			{
				StartCoroutine (GCScreenFade (() => {
					StartCoroutine (FadeIn ());
			        Dictionary<int, PlayerVo> supportPlayerVoList = new Dictionary<int, PlayerVo> ();
			        // Support players are keyed from 1 in list order, so the first support entry
			        // is key 1.
			        int i = 1;
			        foreach (playerInfo info in SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist) {
			          PlayerVo vo = new PlayerVo ();
			          vo.parseplayerInfo (info);
			          supportPlayerVoList.Add (i++, vo);
			        }

			        SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList = supportPlayerVoList;
			        SingletonMonoBehaviour<UserDatas>.Instance.UserToken = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_info.token;
			        SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType = GlobalState.SceneType.MissionDetail;
			        SingletonMonoBehaviour<TelmerioUtil>.Instance.isMissionTutorialDone = false;
					if (isMobile || isWinDebug) {
						// Saved only on mobile and WinDebug, the same platforms where
						// GetLastMissionDetailData reads it back.
						SaveLastSelectedMissionIndex(DataDelivery_Island_Mission.getData_IslandId(), SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.currentMissionInfoListId);
					}
			        SingletonMonoBehaviour<TelmerioUtil>.Instance.startMission (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info, false, () => {
						StopCoroutine(FadeIn());
						// Runs when startMission calls back, resetting the fade, rotation and
						// loading icon on this screen.
						DisplayClear();
						if ( isMobile ) {
						    foreach (Transform children in telmerioDeployObject.transform) {
						        // モデルのアニメーションの動きを止める
								DisplayCharacter dcTemp = children.gameObject.GetComponent<DisplayCharacter>();
						        // Resets the isTurn and Speed parameters that LaunchAnimation set,
						        // for each model that has a model object.
						        if (dcTemp.TelmerioModelObject != null)
						        {
						            Animator animator = dcTemp.TelmerioModelObject.GetComponent<Animator>();
						            animator.SetBool(GlobalState.TelmerioAnimationType.isTurn.ToString(), false);
						            animator.SetFloat(GlobalState.TelmerioAnimationType.Speed.ToString(), 0f);
						        }
						    }
						}
						// 対戦画面に遷移してもミッションリストのタッチを無効のままにしておくとエラーがあった時等に戻った時触れなくなるので戻す
						SingletonMonoBehaviour<GameManager>.Instance.EnableTouch();
						disable_touch = false;
			        });
			    }));
			}));
		}
	}

	private string MakeSaveKey(int islandId) {
		string key = LAST_SELECTED_MISSION_LIST_INDEX_PREFIX + islandId.ToString();
		return key;
	}

	private void SaveLastSelectedMissionIndex(int islandId, long missionIndex) {
		string key = MakeSaveKey(islandId);
		// Stored as a string and read back with long.Parse in GetLastSelectedMissionIndex.
		PlayerPrefs.SetString(key, missionIndex.ToString());
	}

	private long GetLastSelectedMissionIndex(int islandId) {
		string key = MakeSaveKey(islandId);
		string savedValue = PlayerPrefs.GetString(key);
		// No saved value returns index 0, the first mission.
		if (string.IsNullOrEmpty(savedValue)) {
			return 0;
		}
		return long.Parse(savedValue);
	}

	/// <summary>
	/// On mobile and WinDebug it starts the first model's turn and waits; on other platforms it
	/// runs the callback at once.
	/// </summary>
	private IEnumerator LaunchAnimation( Action _callback = null )
	{
		if ( isMobile || isWinDebug )
		{
		    // The first DisplayCharacter under the deploy object is the player model built by
		    // GetMissionDetailCallback.
		    DisplayCharacter dc = telmerioDeployObject.GetComponentsInChildren<DisplayCharacter>()[0]; 
		    // When the model object is null the turn animation is skipped and the callback runs
		    // at once.
		    if (dc.TelmerioModelObject != null)
		    {
				Animator zoidAnimator = dc.TelmerioModelObject.GetComponent<Animator>();
				zoidAnimator.SetBool(GlobalState.TelmerioAnimationType.isTurn.ToString(), true);
				zoidAnimator.SetFloat(GlobalState.TelmerioAnimationType.Speed.ToString(), 1f);
				
				while (true)
				{
		            AnimatorStateInfo animstateinfo = zoidAnimator.GetCurrentAnimatorStateInfo(0);
		            // Waits frame by frame until the "turn" state on layer 0 is active and its
		            // normalizedTime is greater than half of the state's length.
		            if (animstateinfo.IsName("turn") && animstateinfo.normalizedTime > animstateinfo.length / 2f)
					{
						break;
					}
					yield return null;
				}
					
				if (_callback != null) {
					_callback ();
				}
			}
			else if (_callback != null)
			{
				_callback ();
			}
		}
		else if (_callback != null)
		{
			_callback ();
		}
	}
}
