/*
 * Builds the event ranking screen, with a reward view and a ranking view that slide sideways past
 * each other. Awake asks _competitionDataVo for the competition info. Its callback fills the event
 * labels, reward plates and own-data plates, and only then requests the ranking for
 * _currentEventId, so the id set by SetupEventInfo is the one used. The ranking callback then
 * builds one row per entry. UpdateMain moves the views one step per call, started by the buttons
 * or by a swipe.
 */
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

public class ExecuteEventRanking : BaseBehaviour
{
	private const string itemPrefabPath = "Prefabs/EventRanking/RankingPlate";

	// 現在表示しているイベントのID
	private int _currentEventId = 0;

	[SerializeField]
	GameObject _eventRewardView;

	[SerializeField]
	GameObject _rankingView;

	[SerializeField]
	UIScrollView _rewardScrollView;

	[SerializeField]
	UIScrollView _itemScrollView;

	[SerializeField]
	private PopupViewController _normalPopupViewController;

	[SerializeField]
	UIButton _backButton;

	// イベント報酬の画面に表示される自分のデータプレート
	[SerializeField]
	GameObject _myDataPlateForRewardView;

	// イベントランキングの画面に表示される自分のデータプレート
	[SerializeField]
	GameObject _myDataPlateForRankingView;

	// イベント条件文
	[SerializeField]
	private UILabel _eventCondition;

	// 開催日時
	[SerializeField]
	private UILabel _periodLabel;

	// 自分の情報
	[SerializeField]
	private UILabel _myDataLabel;

	[SerializeField]
	private GameObject GotoRankingButton;

	[SerializeField]
	private GameObject GotoRewardButton;

	[SerializeField]
	private GameObject GotoEventMissionDetailButton;

	[SerializeField]
	private GameObject ViewChangeAnimationTemp;
	
	private CompetitionDataVo _competitionDataVo = new CompetitionDataVo();

	private List<GameObject> _rewardList;

	private List<GameObject> _contentsList;

	private bool ChangeAnimation_Ranking = false;

	private bool ChangeAnimation_Reward = false;

	/// <summary>
	/// Collects every island of type 4 keyed by its id as a string. It then looks up the first
	/// competition's island_id the same way, hands that island's fields and the competition info to
	/// DataDelivery_Island_Mission, and changes scene.
	/// </summary>
	public void GotoEventMissionDetail()
	{
		Dictionary<string, IslandData> IslandDataDic = new Dictionary<string, IslandData>();
		foreach (IslandData data in TelmerioUtil.Instance._islandMapDataVo.island_list)
		{
			if (data.type== 4)
			{
				// Dictionary.Add throws if two type-4 islands share an id. The key is built as a
				// string here and at the lookup below, so both sides must use the same conversion.
				IslandDataDic.Add(""+data.id, data);
			}
		}

		// Nothing happens if there is no competition or no type-4 island with that id.
		if (_competitionDataVo._competitionInfo.competitions.Length == 0)
		{
			return;
		}
		IslandData Target;
		if (!IslandDataDic.TryGetValue(""+_competitionDataVo._competitionInfo.competitions[0].info.island_id, out Target))
		{
			return;
		}
		
		// All values are stored before GotoNextScene, so they are in place when the scene changes.
		DataDelivery_Island_Mission.setData_IslandId(Target.id);
		DataDelivery_Island_Mission.setData_IslandType(Target.type);
		
		DataDelivery_Island_Mission.setData_IslandBgType(Target.bg_type);
		DataDelivery_Island_Mission.setData_IslandName(Target.island_name);
		
		DataDelivery_Island_Mission.setData_CompetitioEventInfo(_competitionDataVo._competitionInfo.competitions[0].info);
		
		//遷移
		GameManager.Instance.GotoNextScene("MissionDetail");
	}

	/// <summary>
	/// The lists are created before the request is sent because both callbacks destroy and clear
	/// their contents.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// 表示するコンテンツの保管配列
		_contentsList = new List<GameObject>();

		// 報酬一般情報の保管配列
		_rewardList =  new List<GameObject>();

		// ランキング情報取得
		_competitionDataVo.GetCompetitionInfo(
			() =>
		{
				// 開催イベントの取得とUIへの反映
				EventDataCallback();

				// 取得したイベント情報からランキング情報を取得する
				_competitionDataVo.GetCompetitionRanking(_currentEventId,
				                                         () =>
			                                             {
								// Runs only after the info callback has finished, so ranking rows
								// are built after the event data.
								RankingDataCallback();
				});
			});
	}


	/// <summary>
	/// イベント表示にかかわるデータの取得
	/// </summary>
	private void EventDataCallback()
	{
		// With no competitions nothing is shown, and the ranking request then uses event id 0.
		if (_competitionDataVo._competitionInfo.competitions.Length > 0)
		{
			// イベント情報(一つしか取れてこないので一つ目のものを使用する)
			CompetitioEventInfo eventInfo = _competitionDataVo._competitionInfo.competitions[0].info;
			// Also sets _currentEventId and rebuilds the reward list.
			SetupEventInfo(eventInfo);

			// 自分のランキング情
			CompetitioUserInfo myData = _competitionDataVo._competitionInfo.competitions[0].user;
			// The same user data goes to both plates so that each view shows it.
			SetupMyData(_myDataPlateForRewardView, myData);
			SetupMyData(_myDataPlateForRankingView, myData);

			// 開催期間外の場合は詳細ボタンを非表示にする
			if (_competitionDataVo._competitionInfo.competitions[0].info.during == 0)
			{
				// This button is only ever hidden here and is not shown again in this class.
				GotoEventMissionDetailButton.SetActive(false);
			}
		}

	}

	/// <summary>
	/// イベント情報を表示データに反映する
	/// </summary>
	/// <param name="eventInfo"></param>
	private void SetupEventInfo(CompetitioEventInfo eventInfo)
	{
		// A null info returns before _currentEventId changes, so the ranking request keeps the
		// previous id, 0 at first.
		if (eventInfo == null)
		{
			return;
		}

		_currentEventId = eventInfo.id;

		// 期間情報
		_periodLabel.text = Localization.Get("TEXT_180005") +"  "+eventInfo.begin_time + " ～ " + eventInfo.end_time;

		// コンディション
		_eventCondition.text = eventInfo.title;

		SetupRewardList(eventInfo);
	}

	/// <summary>
	/// 報酬一覧を表示データに反映する
	/// </summary>
	/// <param name="eventInfo"></param>
	private void SetupRewardList(CompetitioEventInfo eventInfo)
	{
		// Old plates are destroyed first so that a repeated callback does not stack duplicates.
		foreach (GameObject rewardObj in _rewardList)
		{
			GameObject.Destroy(rewardObj);
		}
		_rewardList.Clear();

		// Running offset: with plates 120 high, the first sits at 0 and the second at -130.
		float syncObjPositY = 0.0f;
		foreach (CompetitionReward reward in eventInfo.reward)
		{
			GameObject go = EventRankingRewardPlateController.Build(_rewardScrollView.gameObject, reward);
			go.transform.localPosition += new Vector3(0, syncObjPositY, 0);
			// Each plate goes below the previous one by its own height, which can have grown in
			// Setup, plus a 10 gap.
			syncObjPositY -= go.GetComponent<EventRankingRewardPlateController>().ObjectHeight+10;
			_rewardList.Add(go);
		}
		// Called after all plates are placed so the scroll view's bounds cover them.
		_rewardScrollView.ResetPosition();
	}

	/// <summary>
	/// 自身のランキング情報を表示データに保管する
	/// </summary>
	/// <param name="target"></param>
	/// <param name="myData"></param>
	private void SetupMyData(GameObject target, CompetitioUserInfo myData)
	{
		if (target != null)
		{
			EventRankingMyDataPlateController plateVC = target.GetComponent<EventRankingMyDataPlateController>();
			if (plateVC != null)
			{
				plateVC.Setup(myData);
			}
		}

	}

	/// <summary>
	/// ランキングデータをコールバックする
	/// </summary>
	private void RankingDataCallback()
	{
		foreach (GameObject rankingObj in _contentsList)
		{
			GameObject.Destroy(rankingObj);
		}
		_contentsList.Clear();

		// ランキング情報を取得
		CompetitionRankingInfo[] ranking = _competitionDataVo.GetRanking();
		// Example with scores 100, 100, 90, 80: the first row gets rank 1, and the equal second
		// sets sameHitCounter to 1 and stays 1. The lower 90 adds 1 plus 1 for rank 3 and resets
		// the counter, and 80 gets 4. A score higher than the one before matches neither branch
		// and keeps the rank.
		float deltaY = 0.0f;
		int count = 0;

		//ただのスコア表示と同一スコアの者たちの処理のために必要
		int rankingCounter = 1;
		int sameHitCounter = 0;
		// oldScore is not read; ties are detected through oldData.
		long oldScore=0;
		CompetitionRankingInfo oldData=null;

		foreach (CompetitionRankingInfo rankingData in ranking)
		{
			// 前のスコアより低い場合は順位を進め、同一スコアの場合は同順位とする
			if(oldData!=null && oldData.score>rankingData.score){
				rankingCounter++;
				rankingCounter+=sameHitCounter;
				sameHitCounter=0;
			}else if(oldData!=null && oldData.score==rankingData.score){
				sameHitCounter++;
			}
			oldData=rankingData;

			// ランキング情報のプレートをインスタンス化
			GameObject go = NGUITools.AddChild(_itemScrollView.gameObject,Resources.Load<GameObject>(itemPrefabPath));

			// ランキング情報のプレートに情報を埋め込む
			UILabel[] rankingInfos =  go.GetComponentsInChildren<UILabel>();
			foreach (UILabel info in rankingInfos)
			{
				// Every label is cleared first, so a blank name shows as empty, not as prefab
				// text.
				info.text = string.Empty;
				// Labels are matched by their GameObject names, so renaming one in the prefab
				// leaves it blank.
				if (info.name == "Rank")
				{
					info.text = string.Format ("{0}",rankingCounter);
				}
				else if (info.name == "RankingName")
				{
					if (!string.IsNullOrEmpty(rankingData.name))
					{
						info.text = rankingData.name;
					}
				}
				else if (info.name == "RankingScore")
				{
					info.text = rankingData.score.ToString ();
				}
			}

			go.transform.localPosition += new Vector3(0, deltaY, 0);
			// Rows are a fixed 70 units apart.
			deltaY -= 70;

			_contentsList.Add(go);
			count++;
		}
		_itemScrollView.ResetPosition();
	}

	/// <summary>
	/// Input is sampled only while no slide runs, and each active slide moves once per call.
	/// </summary>
	public override void UpdateMain()
	{
		// Swipes are ignored while a view slide is running.
		if(!ChangeAnimation_Ranking && !ChangeAnimation_Reward){
			cmnSystem.SetInputStatus();

			CmnSystem.INPUTSTATUS status = cmnSystem.GetInputStatus();
			if(status == CmnSystem.INPUTSTATUS.SWIPE){
				CmnSystem.DIRECTION rightSwipe = cmnSystem.GetSwipeDirection();

				// A right swipe opens the reward view only if its button is showing, that is, when
				// that view is not already on screen; a left swipe does the same for the ranking
				// view.
				if(rightSwipe == CmnSystem.DIRECTION.RIGHT && GotoRewardButton.activeSelf){
					OnGotoRewardViewButton();
				}else if(rightSwipe == CmnSystem.DIRECTION.LEFT && GotoRankingButton.activeSelf)
				{
					OnGotoRankingViewButton();
				}
			}
		}

		if(ChangeAnimation_Ranking) {
			// The slide moves 240 per frame and snaps to -1200 for the ranking view or 0 for the
			// reward view.
			ViewChangeAnimationTemp.transform.localPosition -= new Vector3 (240f, 0f, 0f);

			// Starting from 0, five steps of 240 reach -1200 and end the slide.
			if(ViewChangeAnimationTemp.transform.localPosition.x <= -1200f) {
				ViewChangeAnimationTemp.transform.localPosition = new Vector3 (-1200f, 0f, 0f);
				ChangeAnimation_Ranking = false;
			}
		}

		if(ChangeAnimation_Reward) {
			ViewChangeAnimationTemp.transform.localPosition += new Vector3 (240f, 0f, 0f);

			// The test is strict, so from -1200 the fifth step lands on exactly 0 and the slide
			// goes on. The sixth step reaches 240, which is clamped back to 0 in the same call.
			if(ViewChangeAnimationTemp.transform.localPosition.x > 0f) {
				ViewChangeAnimationTemp.transform.localPosition = new Vector3 (0f, 0f, 0f);
				ChangeAnimation_Reward = false;
			}
		}
	}

	// ランキングビューを表示する
	public void OnGotoRankingViewButton()
	{
		// A new switch is refused while either slide is running, so the two flags are never set
		// together.
		if(ChangeAnimation_Ranking || ChangeAnimation_Reward){
			return;
		}

		// The flag starts the slide in UpdateMain, and the button swap marks which view is
		// showing. Both UpdateMain's swipe test and the button states rely on this.
		ChangeAnimation_Ranking = true;

		GotoRewardButton.SetActive(true);
		GotoRankingButton.SetActive(false);

		// The same two events are sent for either direction.
		TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_EVENT_PAGE_SWITCH_DAY, false);
		TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_EVENT_PAGE_SWITCH_EVERY, false);

	}

	// 報酬ビューを表示する
	public void OnGotoRewardViewButton()
	{
		if(ChangeAnimation_Ranking || ChangeAnimation_Reward){
			return;
		}

		ChangeAnimation_Reward = true;

		GotoRewardButton.SetActive(false);
		GotoRankingButton.SetActive(true);

		TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_EVENT_PAGE_SWITCH_DAY, false);
		TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_EVENT_PAGE_SWITCH_EVERY, false);
	}

	// イベント報酬ビューを表示する
	public void OnGotoEventViewButton()
	{
		// 現在のビューを非表示に
		_rankingView.SetActive(false);

		// イベントビューを表示
		_eventRewardView.SetActive(true);
	}

	public void OnBackButton()
	{
		// Only plays the cancel sound; no scene change or view change happens here.
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel, 1.0f,false);
		return;
	}
}
