/*
 * Runs the post-mission result scene. Awake stops the leftover charge sounds, starts the result
 * BGM and requests the item list. It then builds and sends the result request, and the request's
 * callback either jumps to the hunting result scene or starts the display. StartAllAnimation is a
 * coroutine state machine, tracked in the coroutine field, that plays the score, high-score, rank
 * and per-material reward stages in order. Its waits depend on the shared SequentialAction, which
 * advances only when UpdateMain runs sequence.Exec. Taps go to PushButtonNextWindow, which either
 * cuts the current stage short or moves sequenceType through the experience, resource, rank-up and
 * deprived popups to the next mission window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telmerio.Network.DataType;

/*
 * リザルトの管理
 */
public class ExecuteResult : BaseBehaviour {
    /// <summary>
    /// Cleared just before each jump to the hunting result scene, so OnDestroy leaves the music
    /// playing across that transition; in every other case OnDestroy stops all sounds.
    /// </summary>
    private bool isStopBGM = true; //! シーン遷移時にBGMを停止するか.
	#region リザルトの窓管理
	/// <summary>
	/// Steps of the tap-driven window flow, held in sequenceType. The value stays None while the
	/// intro coroutine runs, becomes Result1 when it finishes, and ends at MissionEnd, which
	/// PushButtonNextWindow has no branch for, so later taps do nothing there.
	/// </summary>
	public enum WindowType {
		None,
		Result1,
		TelmerioGet1,
		RuletConfirm,
		Rulet,
		Bingo,
		Result2,
		Levelup,
		Result3,
		Rankup,
        DeprivedPopup,
		MissionEnd,
	}
	#endregion
	/// <summary>
	/// Stage that StartAllAnimation is currently in. StopAllAnimation reads it to decide which
	/// animation to cut short when the player taps.
	/// </summary>
	public enum NowCoroutine {
		None,
		Score,
		HighScore,
		Rank,
		RewordDisplay,
		RewordAdd,
		End
	}
    //! リザルトのウィンドウの出現拡縮アニメ時間.
	private const float WINANIM_TIME = 0.2f;
	/// <summary>
	/// First window of the result flow; for mission detail results it is closed and chained into
	/// the experience popup.
	/// </summary>
	[SerializeField] private GameObject _outLine;
	[SerializeField] private ResultRewordController resultRewordController;
	[SerializeField] private ExpPopupController expPopupController;
	[SerializeField] private ResoucePopupController resoucePopupController;
	[SerializeField] private NextMissionWindowController nextMissionWindowCtl;
	[SerializeField] private LevelupPopupController levelupPopup;
	[SerializeField] private RankupPopupController rankupPopup; 
    [SerializeField] private DeprivedPopupController deprivedPopup;
	[SerializeField] private GameObject _deployModelParentGameObject;
	[SerializeField] private GameObject _DisplayRoot;
	[SerializeField] private Result01LeftWindowController _result01LeftWindowCtl;

	[SerializeField] private GameObject _rankTitleGameobject;
	[SerializeField] private UISprite _rankSprite;
	[SerializeField] private GameObject _LevelUpTextSprite;
	[SerializeField] private GameObject _RankUpTextSprite;
	[SerializeField] private GameObject _HighScoreTextSprite;
	[SerializeField] private GameObject _RewardWindowGomCap;

	/// <summary>
	/// Handle of the running StartAllAnimation coroutine. It stays null until ResultDataCallback
	/// reaches the clear branch, and until then PushButtonNextWindow ignores taps in the None
	/// state.
	/// </summary>
	IEnumerator enumerator = null;

	/// <summary>
	/// Step queue shared by the high-score, rank and reward animations. The Simple steps queued
	/// here return true while they still need to wait and false when they are done, and the queue
	/// only moves forward when UpdateMain calls Exec.
	/// </summary>
	SequentialAction sequence;
	/// <summary>
	/// Makes sure IntervalRankAnimation starts only once, whether it is started by the queued rank
	/// step or by a tap that skips the rank stage.
	/// </summary>
	private bool start_IntervalRankAnimation = false;
	/// <summary>
	/// Controller of the reward item view currently on screen. CreateMaterialDisplayAnimation01
	/// sets it, and its queued step resets it to null after destroying the view's root.
	/// </summary>
	ResultItemgetViewController itemGetViewCtl = null;
	NowCoroutine coroutine = NowCoroutine.None;
	/// <summary>
	/// Position of the next entry in material_list. Only MaterialDisplayAnimation02 advances it,
	/// and every stage transition compares it with the list length to choose between another reward
	/// and the end.
	/// </summary>
	int materialIndex = 0;
	/// <summary>
	/// One-shot tap latch. PushButtonNextWindow sets it, and UpdateMain clears it only when input
	/// reads NONE, so a touch that is held down advances the flow only once.
	/// </summary>
	bool trigOn = false;
	#region Unityイベント
	//テスト作成用
	private void CreateTestData() {
		// Fills the singletons with fixed values and issues the mission detail request and then
		// the result request directly, without going through ConnectionAPI. The nesting is needed
		// because the result request uses the token that arrives in the mission detail response.
		SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType = GlobalState.SceneType.MissionDetail;
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear = true;
		string sessionId = "805210159";
		long missionId = 1002005;
		string destroy_enemy = "1_0";
		string destroy_boss = "100201_1";
		float playerLifePercent = 0.6136364F;
		float clearTime = 44.71383F;
		int missionClear = 1;
		string userToken = string.Empty;    // データ作成時には存在しない
		string supportUserIds = "700003;800001";

		SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo = new MissionDetailVo();
		SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetMissionDetailExecute2(() =>
		{
			userToken = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_info.token;
			SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo = new ResultVo();
			SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.GetResultDataExecute(() =>
			{
				ResultDataCallback();
				// カメラのCulling Mask設定
				Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
				var length = cameras.Length;
				for(int i = 0; i < length; i++) {
					// ORs the UI layer into every camera's culling mask, so each camera keeps the
					// layers it already had.
					cameras[i].cullingMask |= 1 << LayerMask.NameToLayer("UI");
				}
			}, sessionId, missionId, destroy_enemy, destroy_boss, playerLifePercent, clearTime, missionClear, userToken, supportUserIds, -1);
		}, sessionId, missionId);
	}
	/// <summary>
	/// Shows the score tutorial only while its flag reads 0, and sends the matching PT event
	/// together with it.
	/// </summary>
	private void CheckAndShowScoreTutorial() {
		if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_RESULT_SCORE) == 0) {
			SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_RESULT_SCORE, () => {});
			//PT
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0090, true);
		}
	}
    /// <summary>
    /// Material version of the tutorial check; StartAllAnimation calls it for hunting results in
    /// place of the score tutorial.
    /// </summary>
    private void CheacAndShowMatTutorial()
    {
        if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_RESULT_MAT) == 0)
        {
            SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_RESULT_MAT, () => { });
            //PT
            SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0060, true);
        }
    }

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void Awake() {
		base.Awake();
		// Stays hidden until ResultDataCallback activates it, so nothing is drawn before result
		// data exists.
		_DisplayRoot.SetActive(false);

		// Stops charge sound effects that may still be playing from the previous scene.
		SoundController.getInstance().SoundStopSE(SoundController.SOUND.SE23_Charge_Start_1);
		SoundController.getInstance().SoundStopSE(SoundController.SOUND.SE23_Charge_Start_2);
		SoundController.getInstance().SoundStopSE(SoundController.SOUND.SE24_Charge_Complete_a);
		SoundController.getInstance().SoundStopSE(SoundController.SOUND.SE24_Charge_Complete_b);
		// Preloads the level-up effect that ShowHighScore and the Result2 step play; OnDestroy
		// unloads it.
		SoundController.getInstance().LoadResource(SoundController.SOUND.SE38_TelmerioLevelUp, null);

		SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo = null;

		// The BGM plays looped only once its load callback fires.
		SoundController.getInstance().LoadResource(SoundController.SOUND.BGM_Result, () => SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Result, 1F, true));
		enumerator = null;
		sequence = new SequentialAction();
		start_IntervalRankAnimation = false;

		// ConnectionAPI and the next mission window setup wait for the item list callback.
		// MaterialDisplayAnimation02 later reads owned counts from the same LabVo instance.
		SingletonMonoBehaviour<LabVo>.Instance.GetItemListExecute(() =>
		{
			ConnectionAPI();
			// result_bg_001.binを一時的に使ってみる
			nextMissionWindowCtl.Init(cmnSystem, SingletonMonoBehaviour<TelmerioUtil>.Instance.LoadBGImage("result_bg_001.bin"), SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear);
			//一時的にフェードイーン追加
			TweenAlpha.Begin(nextMissionWindowCtl.gameObject, WINANIM_TIME * 2.5F, 1.0F);
			// from is set after Begin so that the fade always starts from fully transparent,
			// whatever alpha the window had.
			nextMissionWindowCtl.gameObject.GetComponent<TweenAlpha>().from = 0.0F;
		}, UserSaveData.GetSessionId());

		// Runs at Awake, independently of the result request and of whether the mission was
		// cleared.
		checkPartyTrackMission();
	}
    public void OnDestroy()
    {
        // See isStopBGM: hunting transitions keep the current music running.
        if( isStopBGM ) {
			SoundController.getInstance().AllSoundStop();
        }
        // Releases the two sounds that Awake loaded.
        SoundController.getInstance().unLoadResource(SoundController.SOUND.SE38_TelmerioLevelUp);
		SoundController.getInstance().unLoadResource(SoundController.SOUND.BGM_Result);
    }

	/// <summary>
	/// リザルトAPIを叩く
	/// </summary>
	void ConnectionAPI() {
		// Collects the request parameters and sends the result request; ResultDataCallback
		// continues once the response arrives.
		string supportUserIds = string.Empty;
		int index = 0;
		// お手伝いボスが存在しているか
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.support_num >= 1) {
			foreach (playerInfo support_info in SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist) {
				// ID文字列を作る
				supportUserIds += support_info.userId + ";";
				index++;
			}
			// 最後の「;」削除
			supportUserIds = supportUserIds.Remove(supportUserIds.Length - 1);
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, supportUserIds);
		}

		/*
		destroy_enemyとdestroy_bossはプレイヤーが倒したエネミーの情報
		1_0;2_3;3_6
		エネミーID_その回数
		*/
		Dictionary<int, int> dict_destroycount = new Dictionary<int, int>();	// value用の一度辞書型を作る
		// Counts how often each id appears in the destroy list. For example, [3, 3, -5, 2] becomes
		// {3:2, -5:1, 2:1}.
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.destroyEnemyList.ForEach(id => {
			if (dict_destroycount.ContainsKey(id) == true) {
				dict_destroycount[id]++;
			} else {
				dict_destroycount[id] = 1;
			}
		});
		string destroy_enemy = string.Empty;
		string destroy_boss = string.Empty;
		// Negative keys are bosses and are written without their sign. In the dictionary's
		// enumeration order, the example above gives destroy_enemy "3_2;2_1" and destroy_boss
		// "5_1", as id_count pairs joined by ';'.
		foreach (KeyValuePair<int, int> pair in dict_destroycount) {
			if (pair.Key < 0) {
				if (destroy_boss != string.Empty) {
					destroy_boss += ";";
				}
				destroy_boss = destroy_boss + string.Empty + Math.Abs(pair.Key) + "_" + pair.Value;
			} else {
				if (destroy_enemy != string.Empty) {
					destroy_enemy += ";";
				}
				destroy_enemy = destroy_enemy + string.Empty + pair.Key + "_" + pair.Value;
			}
		}
		// An empty enemy or boss list is sent as "1_0" instead of an empty string.
		if (destroy_enemy == string.Empty) {
			destroy_enemy = "1_0";
		}
		if (destroy_boss == string.Empty) {
			destroy_boss = "1_0";
		}
		// 共闘ユーザーリストの作成(「;」区切りの文字列にする)
		string supportPlayerIds = string.Empty;
		// Builds a separate ';'-joined id list from supportPlayerVoList; only ids greater than
		// zero are written.
		if (SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList != null) {
			foreach (PlayerVo vo in SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList.Values) {
				if (supportPlayerIds.Length > 0) {
					supportPlayerIds += ";";
				}
				if (vo.userId > 0) {
					supportPlayerIds += vo.userId.ToString();
				}
			}
		}
		// A fresh ResultVo replaces the previous one, so the callback reads only this response.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo = new ResultVo();
		SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.GetResultDataExecute(() =>
		{
			ResultDataCallback();
		},
		UserSaveData.GetSessionId(),
		SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.id,
		destroy_enemy,
		destroy_boss,
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playerLifePoint < 0 ? 0 : SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playerLifePoint,
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.clearTime,
		SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear ? 1 : 0,
		SingletonMonoBehaviour<UserDatas>.Instance.UserToken,
        supportPlayerIds,
        SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.bossRestLife
        );
		// Issued right after the result request, without waiting for its response.
		SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(null);
	}

	/// <summary>
	/// リザルトAPIのコールバック
	/// </summary>
	void ResultDataCallback() {
		// ハンティング任務結果表示
		if (!SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear && SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType==GlobalState.SceneType.Hunting) {
            isStopBGM = false;
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.HuntingResult.ToString());
			return;
		}

		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "ResultDataCallback");
		_DisplayRoot.SetActive(true);
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "===GetItemList===");
		// Debug listing of the received materials, sorted by item_id.
		foreach (var item in SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.OrderBy(n => n.item_id).ToArray()) {
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, string.Format("item_id = {0} : {1} : x{2}",
				item.item_id,
				item.item_name,
				item.count));
		}
		HuntingRewardItemData rewardItem = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.reward_datas;
		// When a hunting reward exists, material_list is replaced by a single entry built from it,
		// so the reward stages show the reward in place of the materials.
		if (rewardItem.type != HuntingRewardItemData.te_Type.REWORD_NONE) {
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, string.Format("RewardType = {0} : item_id = {1} : {2} : x{3}",
				rewardItem.type,
				rewardItem.id,
				rewardItem.item_name,
				rewardItem.num));
			// 報酬の表示のためにリザルト側のデータを置き換える
			SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list = new materialList[1];
			SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list[0] = new materialList();
			SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list[0].item_id = (int)rewardItem.id;
			SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list[0].item_name = rewardItem.item_name;
			SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list[0].count = rewardItem.num;
		}
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "= = = = = = = = = = = = =");
		// Entries with a count below 1 are dropped here, so materialIndex comparisons only see
		// items worth showing; an empty list skips the reward stages altogether.
		SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.Where(c => c.count >= 1).ToArray();
		// A failed mission detail opens the next mission window at once and sets MissionEnd, which
		// stops any further tap handling.
		if (!SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear) {
			if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.MissionDetail) {
				nextMissionWindowCtl.gameObject.SetActive(true);
				sequenceType = WindowType.MissionEnd;
			}else if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.Hunting) {
                SingletonMonoBehaviour<TelmerioUtil>.Instance.startBlackIn(0f, () =>{});
                isStopBGM = false;
                SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.HuntingResult.ToString());
			}

		} else {
			// Sets the first stage before starting the coroutine, because the coroutine picks its
			// stage from this field.
			coroutine = NowCoroutine.Score;
			enumerator = StartAllAnimation();
			StartCoroutine(enumerator);

			// Hunting results never show the resource popup, so it is only prepared for other
			// scene types.
			if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType != GlobalState.SceneType.Hunting) {
				resoucePopupController.Init(SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.rule_situation);
			}

		}
	}

	/// <summary>
	/// Loops until sequenceType becomes Result1, testing the stages in order on each pass, so a
	/// stage chosen by an earlier block starts in the same frame. Example: mission detail, no high
	/// score, two materials gives Score, Rank, Display(0), Add(0→1), Display(1), Add(1→2), then the
	/// score tutorial and Result1. Hunting goes from Score or HighScore straight to the rewards
	/// without Rank.
	/// </summary>
	IEnumerator StartAllAnimation() {
		while (sequenceType != WindowType.Result1) {
			//Score
			if (coroutine == NowCoroutine.Score) {
				_result01LeftWindowCtl.StartAnimation(SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.score_list);
				// Waits one frame at a time. A tap calls StopAllAnimation, which stops the score
				// animation so this wait can end.
				while (_result01LeftWindowCtl.IsBusy) {
					yield return 0;
				}
				//ハイスコア
				if (SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.score_list.is_high_score != 1) {
					if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.Hunting) {
						if (materialIndex < SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.Length) {
							_RewardWindowGomCap.SetActive(false);
							coroutine = NowCoroutine.RewordDisplay;
						} else if (materialIndex >= SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.Length) {
							CheacAndShowMatTutorial();
							sequenceType = WindowType.Result1;
							coroutine = NowCoroutine.End;
						}
					} else {
						coroutine = NowCoroutine.Rank;
					}
				} else {
					coroutine = NowCoroutine.HighScore;
				}
			}
			//ハイスコア演出
			if (coroutine == NowCoroutine.HighScore) {
				ShowHighScore();
				while (sequence.IsBusy) {
					yield return 0;
				}
				if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.Hunting) {
					if (materialIndex < SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.Length) {
						_RewardWindowGomCap.SetActive(false);
						coroutine = NowCoroutine.RewordDisplay;
					} else if (materialIndex >= SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.Length) {
						CheacAndShowMatTutorial();
						sequenceType = WindowType.Result1;
						coroutine = NowCoroutine.End;
					}
				} else {
					coroutine = NowCoroutine.Rank;
				}
			}
			//Rank演出
			if (coroutine == NowCoroutine.Rank) {
				// The rank stage ends when the queued step that starts the repeating pulse has
				// run.
				StartTweenRankTitleAnimation();
				while (sequence.IsBusy) {
					yield return 0;
				}
				if (materialIndex < SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.Length) {
					_RewardWindowGomCap.SetActive(false);
					coroutine = NowCoroutine.RewordDisplay;
				} else if (materialIndex >= SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.Length) {
                    if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.Hunting) {
                        CheacAndShowMatTutorial();
                    } else {
                        CheckAndShowScoreTutorial();
                    }
					sequenceType = WindowType.Result1;
					coroutine = NowCoroutine.End;
					// Leaves the loop as soon as the final state has been set.
					break;
				}
			}
			//リワード出現演出
			if (coroutine == NowCoroutine.RewordDisplay) {
				// Each reward is shown in two stages; the index advances only in the second one.
				CreateMaterialDisplayAnimation01();
				while (sequence.IsBusy) {
					yield return 0;
				}
				coroutine = NowCoroutine.RewordAdd;
			}
			//リワード加算演出
			if (coroutine == NowCoroutine.RewordAdd) {
				MaterialDisplayAnimation02();
				while (sequence.IsBusy) {
					yield return 0;
				}
				// MaterialDisplayAnimation02 has already incremented materialIndex, so this check
				// tests whether any entry is left to show.
				if (materialIndex >= SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list.Length) {
                    if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.Hunting) {
                        CheacAndShowMatTutorial();
                    } else {
                        CheckAndShowScoreTutorial();
                    }
                    sequenceType = WindowType.Result1;
                    coroutine = NowCoroutine.End;
                    break;
				} else {
					coroutine = NowCoroutine.RewordDisplay;
				}
			}
			yield return null;
		}
		yield break;
	}
	/// <summary>
	/// Cuts only the current stage short. The coroutine's wait can then end and move on, so each
	/// tap in the None state skips one stage.
	/// </summary>
	void StopAllAnimation() {
		if (coroutine == NowCoroutine.Score) {
			_result01LeftWindowCtl.StopAnimation(SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.score_list);
		} else if (coroutine == NowCoroutine.HighScore) {
			HideHighScore();
		} else if (coroutine == NowCoroutine.Rank) {
			StopTweenRankTitleAnimation();
		} else if (coroutine == NowCoroutine.RewordDisplay) {
			DestroyMaterialDisplayAnimation01();
		} else if (coroutine == NowCoroutine.RewordAdd) {
			DestroyMaterialDisplayAnimation02();
		}
	}
	#endregion
	#region リザルトについてのアニメーション
	void ShowHighScore() {
		// Uses the level-up sound at volume 2.0 as the high-score cue.
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE38_TelmerioLevelUp, 2.0F, false);
		_HighScoreTextSprite.SetActive(true);
		_HighScoreTextSprite.GetComponent<Animator>().SetTrigger("Open");

		// Queued timeline: hold for 1 second, start a 0.2 second fade, wait those 0.2 seconds,
		// then hide the text. Steps that return false finish on the pass that runs them.
		sequence.WaitInSeconds(1);
		sequence.Simple(() => {
			TweenAlpha.Begin(_HighScoreTextSprite, WINANIM_TIME, 0);
			return false;
		});
		sequence.WaitInSeconds(WINANIM_TIME);
		sequence.Simple(() => {
			_HighScoreTextSprite.SetActive(false);
			return false;
		});
	}
	void HideHighScore() {
		// Dropping the queued steps also drops the pending fade and hide, so the text is hidden
		// here directly.
		sequence.Clear();
		_HighScoreTextSprite.SetActive(false);
	}
	/// <summary>
	/// Slides the rank title in from 100 units to the right of its current position while fading it
	/// in over 0.2 seconds. It then queues the pulse to start 0.7 seconds later.
	/// </summary>
	void StartTweenRankTitleAnimation() {
		float timer = WINANIM_TIME;
		_rankTitleGameobject.SetActive(true);
		//動き
		Vector3 leftOffset = (Vector3.right * 100.0F);
		TweenPosition tweenpos = TweenPosition.Begin(_rankTitleGameobject, timer, _rankTitleGameobject.gameObject.transform.localPosition);
		tweenpos.from = _rankTitleGameobject.transform.localPosition + leftOffset;
		//不透明
		TweenAlpha tweenalpha = TweenAlpha.Begin(_rankTitleGameobject, timer, 1.0F);
		tweenalpha.from = 0.0F;
		//ランクによってSpriteの入れ替え
		_rankSprite.gameObject.SetActive(true);
		// The rename gives the rank sprite a name its spawned pulse copies don't share, and
		// IntervalRankAnimation relies on that to find and remove old copies.
		_rankSprite.gameObject.name = "RankMaster";
		// score_rank 0 shows the S sprite, 1 the A sprite, and any other value the B sprite.
		if (SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.score_list.score_rank == 0) {
			_rankSprite.spriteName = "font_rank_s";
		} else if (SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.score_list.score_rank == 1) {
			_rankSprite.spriteName = "font_rank_a";
		} else {
			_rankSprite.spriteName = "font_rank_b";
		}
		sequence.WaitInSeconds(timer + 0.5f);
		sequence.Simple(() => {
			StartCoroutine("IntervalRankAnimation");
			start_IntervalRankAnimation = true;
			return false;
		});
	}
	void StopTweenRankTitleAnimation() {
		// Jumps the slide and fade to their final state and destroys those tweener components
		// before the queued start step is dropped.
		SetTweenToEnd(_rankTitleGameobject);
		sequence.Clear();
		// The queue was cleared, so the pulse is started here unless the queued step had already
		// started it.
		if (start_IntervalRankAnimation == false) {
			StartCoroutine("IntervalRankAnimation");
			start_IntervalRankAnimation = true;
		}
	}
	/// <summary>
	/// Every 5 seconds it retires the previous copies, which are hidden at once and destroyed a
	/// second later, and adds a new RankMark copy at half alpha. That copy scales from 1 to 2.5
	/// over 0.2 seconds, then fades from 0.5 to 0 over 0.1 seconds. The loop has no exit, so it
	/// runs until the behaviour's coroutines stop.
	/// </summary>
	IEnumerator IntervalRankAnimation() {
		while (true) {
			foreach (Transform child in _rankSprite.gameObject.transform) {
				if (_rankSprite.name != child.name) {
					StartCoroutine(DestroySequence(child.gameObject));
				}
			}
			GameObject rankObject = NGUITools.AddChild(_rankSprite.gameObject, Resources.Load("Prefabs/Result/RankMark") as GameObject);
			rankObject.SetActive(true);
			rankObject.GetComponent<UISprite>().spriteName = _rankSprite.spriteName;
			rankObject.GetComponent<UISprite>().alpha = 0.5F;
			TweenScale tws = TweenScale.Begin(rankObject, WINANIM_TIME, Vector3.one * 2.5F);
			tws.from = Vector3.one;
			TweenAlpha twa = TweenAlpha.Begin(rankObject, 0.1F, 0.0F);
			twa.from = 0.5F;
			twa.delay = WINANIM_TIME;
			yield return new WaitForSeconds(5F);
		}
	}
	/// <summary>
	/// Reads the entry at materialIndex without advancing it. The queued step keeps the sequence
	/// busy while the view animates, then destroys the view's root.
	/// </summary>
	void CreateMaterialDisplayAnimation01() {
		//演出の素材データ
		materialList data = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list[materialIndex];
		//演出の素材の生成
		GameObject root = NGUITools.AddChild(_DisplayRoot);
		itemGetViewCtl = root.AddComponent<ResultItemgetViewController>();
		itemGetViewCtl.StartAnimation(data);
		sequence.Simple(() => {
			if (itemGetViewCtl.IsBusy) {
				return true;
			}
			Destroy(root);
			itemGetViewCtl = null;
			return false;
		});
	}
	void DestroyMaterialDisplayAnimation01() {
		// The queued step from CreateMaterialDisplayAnimation01 stays in place and still destroys
		// the root once the view is no longer busy.
		if (itemGetViewCtl != null) {
			itemGetViewCtl.StopAnimation();
		}
	}
	void MaterialDisplayAnimation02() {
		// The post-increment reads the current entry and then advances the index for the next
		// pass.
		materialList data = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.material_list[materialIndex++];
        //アイテムやチケットの場合、所持数追加。
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.reward_datas.type <= HuntingRewardItemData.te_Type.REWORD_TICKET)
        {
            resultRewordController.StartRewordDataAnimation(data, SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get()[data.item_id].num);
        }
        else
        {
            resultRewordController.StartRewordDataAnimation(data, -1);
        }
		// Keeps the sequence busy while the reward controller animates, then adds a 0.2 second
		// pause.
		sequence.Simple(() => {
			return resultRewordController.IsBusy;
		});
		sequence.WaitInSeconds(WINANIM_TIME);
	}
	void DestroyMaterialDisplayAnimation02() {
		if (itemGetViewCtl != null) {
			itemGetViewCtl.StopAnimation();
		}
	}
	/// <summary>
	/// Hides the object at once and destroys it one second later.
	/// </summary>
	IEnumerator DestroySequence(GameObject destroyGameObject) {
		destroyGameObject.SetActive(false);
		yield return new WaitForSeconds(1.0F);
		Destroy(destroyGameObject);
	}
	#endregion
	#region Update処理
	/// <summary>
	/// Update処理
	/// </summary>
	public override void UpdateMain () {
		cmnSystem.SetKeypadUpdateStates();
		cmnSystem.SetInputStatus();
		CmnSystem.INPUTSTATUS iptStts = cmnSystem.GetInputStatus();
		// Taps are accepted only while GConnect is true and the latch is open.
		if ((SingletonMonoBehaviour<UserDatas>.Instance.GConnect == true) && (trigOn == false)) {
			if (iptStts == CmnSystem.INPUTSTATUS.TAP || iptStts == CmnSystem.INPUTSTATUS.TOUCH) {
				CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "TAP");
				PushButtonNextWindow(true);
			}
		}
			
		// Only a frame with no input re-arms tapping.
		if (iptStts == CmnSystem.INPUTSTATUS.NONE) {
			trigOn = false;
		}
		if (sequence != null) {
			sequence.Exec();
		}
		UpdateResultWindow();
	}
	#endregion
	#region リザルトの窓管理
	/// <summary>
	/// Hides the experience, resource and rank-up popups at once.
	/// </summary>
	void ViewAllClear() {
		expPopupController.gameObject.SetActive(false);
		resoucePopupController.gameObject.SetActive(false);
		rankupPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Together these four fields describe the single window tween in progress: status 0 means
	/// idle, 1 means opening and 2 means closing.
	/// </summary>
	int winanim_status = 0;
	GameObject winanim_target;
	InterpolateUtil.Basef winanim_exec = null;
	Action winanim_callback = null;

	/// <summary>
	/// Any running tween is finished first, so only one window animates at a time. The Y scale then
	/// eases from 0 to 1 over 0.2 seconds, and UpdateResultWindow activates the window on its next
	/// frame.
	/// </summary>
	void OpenResultWindow(GameObject window, Action callback = null) {
		SkipResultWindow();
		winanim_exec = new InterpolateUtil.EaseOutf(0, 1, WINANIM_TIME);
		winanim_target = window;
		winanim_status = 1;
		winanim_callback = callback;
	}

	/// <summary>
	/// Eases the Y scale from 1 to 0 over 0.2 seconds; the window is deactivated when the tween
	/// ends.
	/// </summary>
	void CloseResultWindow(GameObject window, Action callback = null) {
		SkipResultWindow();
		winanim_exec = new InterpolateUtil.EaseInf(1, 0, WINANIM_TIME);
		winanim_target = window;
		winanim_status = 2;
		winanim_callback = callback;
	}

	/// <summary>
	/// The open starts from the close's callback, so the two windows animate one after the other,
	/// and callback runs after the open finishes.
	/// </summary>
	void ChainResultWindow(GameObject closewin, GameObject openwin, Action callback = null) {
		CloseResultWindow(closewin, () => {
			OpenResultWindow(openwin, callback);
		});
	}

	/// <summary>
	/// Jumps the tween to its end value and active state. The status is reset before the callback
	/// runs, so an OpenResultWindow chained inside it starts a new tween and does not re-enter this
	/// skip.
	/// </summary>
	void SkipResultWindow() {
		if (winanim_status == 0) {
			return;
		}
		winanim_target.transform.localScale = new Vector3(1, winanim_exec.EndValue, 1);
		if (winanim_status == 1) {
			winanim_target.SetActive(true);
		} else if (winanim_status == 2) {
			winanim_target.SetActive(false);
		}
		winanim_status = 0;
		if (winanim_callback != null) {
			winanim_callback();
		}
	}

	/// <summary>
	/// Applies the eased value to the Y scale every frame. At the end it clears the state before
	/// running the callback, so a chained tween set up in the callback is not overwritten.
	/// </summary>
	void UpdateResultWindow() {
		if (winanim_exec == null) {
			return;
		}
		if (winanim_status == 1 && winanim_target.activeSelf == false) {
			winanim_target.SetActive(true);
		}
		float val = winanim_exec.Current;
		winanim_target.transform.localScale = new Vector3(1, val, 1);
		if (winanim_exec.IsEnd) {
			if (winanim_status == 2) {
				winanim_target.SetActive(false);
			}
			winanim_exec = null;
			winanim_status = 0;
			if (winanim_callback != null) {
				winanim_callback();
			}
		}
	}

	void FadeOutObject(GameObject obj) {
		TweenAlpha ta = TweenAlpha.Begin(obj, WINANIM_TIME, 0.0f);
		// EventDelegate.Set replaces the tween's onFinished delegates with this single deactivate
		// step.
		EventDelegate.Set(ta.onFinished, () => {
			obj.SetActive(false);
		});
	}

	void FadeInObject(GameObject obj) {
		TweenAlpha.Begin(obj, WINANIM_TIME, 1.0f);
		// from is set after Begin so the fade starts fully transparent, and the object is then
		// activated so it can be drawn.
		obj.GetComponent<TweenAlpha>().from = 0.0f;
		obj.SetActive(true);
	}

	void OpenNextMissionWindow() {
		nextMissionWindowCtl.gameObject.SetActive(true);
	}

	/// <summary>
	/// True as soon as any deprived_islands entry has a nonzero id; an empty list gives false.
	/// </summary>
	bool DeprivedIsland() {
		foreach (var island in SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.rule_situation.deprived_islands) {
			if (island.id != 0) {
				return true;
			}
		}
		return false;
	}

	static void SetTweenToEnd_<Type>(GameObject obj, bool destroy) where Type : UITweener {
		UITweener tween = obj.GetComponent<Type>();
		if (tween != null) {
			// Sample(1, true) puts the tweener at its final value. With destroy set, the tweener
			// component is then removed so it cannot play again.
			tween.Sample(1, true);
			if (destroy) {
				Destroy(tween);
			}
		}
	}

	/// <summary>
	/// Finishes the position, scale and alpha tweens on obj; by default it also destroys those
	/// components.
	/// </summary>
	static public void SetTweenToEnd(GameObject obj, bool destroy = true) {
		SetTweenToEnd_<TweenPosition>(obj, destroy);
		SetTweenToEnd_<TweenScale>(obj, destroy);
		SetTweenToEnd_<TweenAlpha>(obj, destroy);
	}
	/// <summary>
	/// Current step of the tap flow; only PushButtonNextWindow moves it forward after Result1.
	/// </summary>
	WindowType sequenceType = WindowType.None;
	public void PushButtonNextWindow(bool isSubmit)
	{
		// The latch is set before any other check, so a tap that is ignored still uses up the
		// touch until input reads NONE.
		if (trigOn)
		{
			return;
		}
		trigOn = true;

        // Taps made while a window is scaling are ignored.
        if (winanim_status != 0) {
			return;
		}

		// A None state with no coroutine means the result response hasn't arrived, so there is
		// nothing to skip.
		if (sequenceType == WindowType.None)
        {
			if (enumerator == null) {
				return;
			}
			StopAllAnimation();
		} else if (sequenceType == WindowType.Result1) {
            PlayOKSE();

            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType.ToString());

			// Mission detail fades the rank marks out and chains _outLine into the experience
			// popup; hunting leaves for its result scene; any other scene type returns with
			// ReturnTelmerio.
			if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.MissionDetail) {
				FadeOutObject(_rankTitleGameobject);
				FadeOutObject(_rankSprite.gameObject);
				expPopupController.InitData(SingletonMonoBehaviour<UserDatas>.Instance.playerVo.name, SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.exp_info);
				ChainResultWindow(_outLine, expPopupController.gameObject, () => {
					expPopupController.StartAnimation();
				});
				sequenceType = WindowType.Result2;
			} else if (SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.Hunting) {
                isStopBGM = false;
                SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.HuntingResult.ToString());
			} else {
				SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.ReturnTelmerio.ToString());
			}
		} else if (sequenceType == WindowType.Result2) {
            PlayOKSE();

            // A level increase that isn't finished animating shows the level-up text and sound
            // first, and the next tap then continues from Levelup.
            if ( !expPopupController.isFinishAnimation && SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.exp_info.before_level < SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.exp_info.after_level ) {
				if (_LevelUpTextSprite.activeSelf==false) {
					_LevelUpTextSprite.SetActive(true);
					_LevelUpTextSprite.GetComponent<Animator>().SetTrigger("toDefault");
				}
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE38_TelmerioLevelUp, 2.0F, false);
				sequenceType = WindowType.Levelup;

			} else {
				CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, string.Concat(new string[] { 
							"[ ExecuteResult ] Finish Sequence Result2", 
							" IslandType:" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandType }));
					
					// With IslandType 4 or a hunting result, the resource popup is skipped. The
					// next mission window is opened at once while the experience popup closes.
					if (SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandType == 4
						|| SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType == GlobalState.SceneType.Hunting) {
						CloseResultWindow(expPopupController.gameObject, () => {
						});
						OpenNextMissionWindow();
						sequenceType = WindowType.MissionEnd;
					} else {
						ChainResultWindow(expPopupController.gameObject, resoucePopupController.gameObject, () => {
							resoucePopupController.StartAnimation();
						});
						sequenceType = WindowType.Result3;
					}
			}

		} else if (sequenceType == WindowType.Levelup) {
            // Same routing as the non-level-up branch of Result2, except that only IslandType is
            // checked.
            PlayOKSE();
            
            if (SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandType == 4)
            {
				CloseResultWindow(expPopupController.gameObject, () => {
				});
				OpenNextMissionWindow();
				sequenceType = WindowType.MissionEnd;
			}else{
				ChainResultWindow(expPopupController.gameObject, resoucePopupController.gameObject, () =>
				{
					resoucePopupController.StartAnimation();
				});
				sequenceType = WindowType.Result3;
			}
		} else if (sequenceType == WindowType.Result3) {
			
			PlayOKSE();

			// A rank rise (a_hunter_rank above b_hunter_rank) comes first, then deprived islands,
			// and otherwise the flow goes straight to the next mission window.
			if (SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.rule_situation.a_hunter_rank > SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.rule_situation.b_hunter_rank) {
                rankupPopup.InitData(SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.rule_situation);
                ChainResultWindow(resoucePopupController.gameObject, rankupPopup.gameObject, () =>
				{
				});
				sequenceType = WindowType.Rankup;
            }
            else if (DeprivedIsland())
            {
                deprivedPopup.InitData(SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.rule_situation);
                ChainResultWindow(resoucePopupController.gameObject, deprivedPopup.gameObject, () =>
                {
                });
                sequenceType = WindowType.DeprivedPopup;
            }
            else
            {
				CloseResultWindow(resoucePopupController.gameObject, () => {
				});
				OpenNextMissionWindow();
				sequenceType = WindowType.MissionEnd;
            }
		} else if (sequenceType == WindowType.Rankup) {
            PlayOKSE();

            // After the rank-up popup, the deprived popup is still shown if any island was lost.
            if (DeprivedIsland())
            {
                deprivedPopup.InitData(SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.rule_situation);
                ChainResultWindow(rankupPopup.gameObject, deprivedPopup.gameObject, () =>
                {
                });
                sequenceType = WindowType.DeprivedPopup;
            }
            else
            {
                CloseResultWindow(rankupPopup.gameObject, () =>
                {
                });
                OpenNextMissionWindow();
                sequenceType = WindowType.MissionEnd;
            }
        }
        else if (sequenceType == WindowType.DeprivedPopup)
        {
            // Last popup in the flow; closing it ends at MissionEnd.
            PlayOKSE();
            CloseResultWindow(deprivedPopup.gameObject, () =>
            {
            });
            OpenNextMissionWindow();
            sequenceType = WindowType.MissionEnd;
        }
	}
	#endregion

	private void checkPartyTrackMission() {
		// Sends the end event for the selected mission; any id not listed here sends nothing.
		int id = SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionId;
		switch (id) {
		case 1001004:
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1001004_END, true);
			break;
		case 1002005:
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1002005_END, true);
			break;
		case 1003008:
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1003008_END, true);
			break;
		case 1004009:
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1004009_END, true);
			break;
		case 1005009:
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1005009_END, true);
			break;
		case 1006009:
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1006009_END, true);
			break;
		case 1007009:
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1007009_END, true);
			break;
		case 1008009:
			SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1008009_END, true);
			break;
        case 1010009:
            SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_MISSION1010009_END, true);
            break;
        }
	}
}
