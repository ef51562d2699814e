/*
 * Builds the hunting log screen. On Awake it selects the defense tab, and each tab switch restyles
 * both tab buttons, plays a sound when asked, and starts a fresh HuntingLogDataVo request for that
 * tab's history. When the request calls back, HuntingLogDataCallback destroys the previous rows
 * and creates one prefab row per history record down the scroll view, filling its labels, result
 * sprite, icon with stars and stamp. Defense rows get a clickable info button that opens the
 * shared EnemyInfo window for that record. Rows marked for recapture get a button that stores
 * island data and moves to the MissionDetail scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Telmerio.HuntingVo;
using Telmerio.Network.DataType;

/// <summary>
/// 討伐記録シーン
/// </summary>
public class ExecuteHuntingLog : BaseBehaviour {
	private const string itemPrefabPath = "Prefabs/Hunting/HuntingLog";
	
	[SerializeField]
	private UIScrollView itemScrollView;
	
	[SerializeField]
	private PopupViewController normalPopupViewController;
	
	[SerializeField]
	private UIButton backButton;
	
	[SerializeField]
	private UIButton defenseLogButton;
	
	[SerializeField]
	private UIButton attackLogButton;
	
	[SerializeField]
	private GameObject NotDataLabel;

	[SerializeField]
	private GameObject EnemyInfo;
	
	/// <summary>
	/// Row objects created by the last refresh; they are destroyed and cleared at the start of the
	/// next one.
	/// </summary>
	private List<GameObject> contentsList;
	
	/// <summary>
	/// One entry per row holding the record id; cleared together with contentsList.
	/// </summary>
	private List<_buttonContents> contentsValue;
	
	enum TABTYPE
	{
		ATTACK_LOG,
		DEFENSE_LOG
	}
	
	/// <summary>
	/// Starts on the defense tab, so Awake opens the defense log first.
	/// </summary>
	private TABTYPE selectedTab = TABTYPE.DEFENSE_LOG;
	
	// Use this for initialization
	protected override void Awake() {
		base.Awake();

		// The empty-list label stays hidden until a response produces no rows.
		NotDataLabel.SetActive(false);
		contentsList = new List<GameObject>();
		contentsValue = new List<_buttonContents>();
		// Runs after the lists are created, because it starts a request whose callback clears and
		// fills them.
		setTabControl();
	}
	
	private static readonly string TabButtonOnSpriteName = "ranking_button_001_on";
	private static readonly string TabButtonOffSpriteName = "ranking_button_001_off";
	
	private string _resourcePath = "Textures/Common/ModelIcon/";
	private string _iconPrefix   = "modelicon_{0:D6}";
	
	/// <summary>
	/// Applies selectedTab without the click sound, so the initial selection is silent.
	/// </summary>
	private void setTabControl() {
		if (selectedTab == TABTYPE.ATTACK_LOG) {
			// attack
			OnAttackLogTab(false);
		} else {
			// defence
			OnDefenseLogTab(false);
		}
	}
	
	/// <summary>
	/// 戻るボタンが押された時の挙動
	/// </summary>
	public void OnBackButton() {
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel);
	}
	
	/// <summary>
	/// 戦闘防衛記録タブ表示切り替え
	/// </summary>
	public void OnDefenseLogTab(bool _playSE = true) {
		if (_playSE) {
			SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
		}
		
		// The active tab's button is disabled so clicking it again does not resend the request,
		// while the other tab stays clickable.
		defenseLogButton.enabled = false;
		attackLogButton.enabled = true;
		
		// Each tab button needs children named Sprite and HeaderLabel; the selected tab gets the
		// on sprite and a white label.
		defenseLogButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = TabButtonOnSpriteName;
		defenseLogButton.transform.FindChild("HeaderLabel").GetComponent<UILabel>().color = Color.white;
		attackLogButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = TabButtonOffSpriteName;
		// The inactive header label gets an RGB color built from 0–255 components; OnAttackLogTab
		// applies the same color to the other label.
		attackLogButton.transform.FindChild("HeaderLabel").GetComponent<UILabel>().color = new Color(24 / 255f, 186 / 255f, 225 / 255f);
		
		// Set before requestDatas, which reads it to choose the request, and the callback reads it
		// again to pick the history list.
		selectedTab = TABTYPE.DEFENSE_LOG;
		
		requestDatas();
	}
	
	/// <summary>
	/// 攻撃記録タブ表示切り替え
	/// </summary>
	public void OnAttackLogTab(bool _playSE = true) {
		if (_playSE) {
			SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
		}
				
		defenseLogButton.enabled = true;
		attackLogButton.enabled = false;

		defenseLogButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = TabButtonOffSpriteName;
		defenseLogButton.transform.FindChild("HeaderLabel").GetComponent<UILabel>().color = new Color(24 / 255f, 186 / 255f, 225 / 255f);
		attackLogButton.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = TabButtonOnSpriteName;
		attackLogButton.transform.FindChild("HeaderLabel").GetComponent<UILabel>().color = Color.white;
		selectedTab = TABTYPE.ATTACK_LOG;
		
		requestDatas();
	}
	
	public HuntingLogDataVo _huntingLogDataVo;
	private void requestDatas() {
		// Back is blocked while a request is in flight and turned on again when its callback runs.
		backButton.isEnabled = false;
		// Each request gets a new data object, and the callback reads its lists from whatever
		// object this field holds at that moment.
		this._huntingLogDataVo = new HuntingLogDataVo();
		// Request
		if (selectedTab == TABTYPE.ATTACK_LOG) {
			// Attack
			this._huntingLogDataVo.getAttackLogList(()=>{
				this.HuntingLogDataCallback();
				backButton.isEnabled = true;
			});
		} else {
			// Defence
			this._huntingLogDataVo.getDefenceLogList(()=>{
				this.HuntingLogDataCallback();
				backButton.isEnabled = true;
			});
		}
	}
	
	private void HuntingLogDataCallback() {
		backButton.isEnabled = true;
		// Earlier rows are destroyed first, so switching tabs does not stack a second list on top
		// of the first.
		foreach (GameObject record in contentsList) {
			Destroy(record);
		}
		contentsList.Clear();
		contentsValue.Clear();
		
		// Copied into a local list that the info-button closures capture; each button later
		// indexes it by its row number.
		List<HuntingHistory> userRecords = new List<HuntingHistory>();
		
		foreach (HuntingHistory record in (selectedTab == TABTYPE.ATTACK_LOG) ? _huntingLogDataVo.user_attack_history : _huntingLogDataVo.user_defence_history) {
			userRecords.Add(record);
		}
		
		// scrollCurrY is the vertical offset of the next row, and cnt is its index, used to tag
		// info buttons.
		float scrollCurrY = 0;
		int cnt = 0;
		
		string resourcePath = "Textures/Common/ModelIcon/";
		string iconPrefix   = "modelicon_{0:D6}";

		foreach (HuntingHistory record in userRecords) {
			// Each row is a new instance of the HuntingLog prefab loaded from Resources, parented
			// under the scroll view.
			GameObject item = NGUITools.AddChild(itemScrollView.gameObject, Resources.Load<GameObject>(itemPrefabPath));
			
			bool winOrLose = true;
			
			UILabel[] texts = item.GetComponentsInChildren<UILabel>();
			UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
			UITexture[] textures = item.GetComponentsInChildren<UITexture>();
			string logDetail = string.Empty;
			
			// The two tabs read different fields: defense rows show the attacker and the island
			// ownership change, attack rows show boss level and reward.
			if (selectedTab == TABTYPE.DEFENSE_LOG) {
				if (record.winner == (int)Consts.HuntingWinner.LOSE ) {
					winOrLose = false;
				}
				string attackTelmerio = string.Empty;
				// telmerio_name is split on ';'. With three or more fields it shows the first and
				// third fields, so "A;B;C" becomes "A C"; otherwise the whole string is shown.
				if(record.telmerio_name.Split(new char[]{';'}).Length >= 3){
					attackTelmerio = string.Format("{0} {1}", record.telmerio_name.Split(new char[]{';'})[0], record.telmerio_name.Split(new char[]{';'})[2] );
				}else{
					attackTelmerio = record.telmerio_name;
				}
				logDetail = string.Format(Localization.Get("HUNTING_DEFENSE_LOG_DETAIL"),
										  record.opponent_user_name,
										  record.user_rate_new,
										  attackTelmerio,
										  record.telmerio_level,
										  record.island_name,
										  record.island_ruled_last,
										  record.island_ruled_new);
			} else {

				// A reward id of 0 keeps the localized NOTHING text; otherwise the item name and
				// count are formatted.
				string reward = Localization.Get("NOTHING");
				if (record.reward_data.id != 0) {
					reward = string.Format(Localization.Get("HUNTING_LOG_ITEM_COUNT"),
											               record.reward_data.item_name,
					                                       record.reward_data.num);
				}
				logDetail = string.Format(Localization.Get("HUNTING_ATTACK_LOG_DETAIL"),
										  record.opponent_user_name,
										  record.target_rate_new,
										  record.island_name,
										  record.boss_level,
										  reward);
				
				// On this tab the lose sprite is chosen when winner equals WIN, the reverse of the
				// defense-tab test above.
				if (record.winner == (int)Consts.HuntingWinner.WIN) {
					winOrLose = false;
				}
				record.can_revenge = 0;
			}
			
			_buttonContents bc = new _buttonContents();
			bc._revengeLogId = record.id;
			contentsValue.Add(bc);
			
			foreach(UISprite sprite in sprites) {
				// Only the first sprite named WinOrLose is touched: a win just enables it with the
				// prefab's sprite, and a loss swaps in the lose sprite and resizes it to its
				// native pixels.
				if (sprite.name == "WinOrLose") {
					if (winOrLose) {
						sprite.enabled = true;
					} else {
						sprite.spriteName = "hunting_font_lose";
						sprite.MakePixelPerfect();
					}
					break;
				}
			}

			foreach(UITexture _tex in textures) {
				if (_tex.name == "TelmerioIcon") {
					{ // NPO_BLOCK
						// The load callback captures this local and sets its texture when the icon
						// finishes loading.
						UITexture _texture = _tex;
						// D6 pads the id to six digits, so telmerio_id 42 loads
						// "Textures/Common/ModelIcon/modelicon_000042".
						SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(
							string.Format(resourcePath + iconPrefix, record.telmerio_id),
							(UnityEngine.Object bundleobj) => {
								_texture.mainTexture = bundleobj as Texture;
								_texture.fixedAspect = true;
							},
							true);
					}
					// Draws the record's star count on the icon object, using the same arguments
					// as the other model icons.
					TelmerioUtil.Instance.drawStar(record.star, _tex.gameObject, new Vector3(0f, -32f, 0f), 18, 0, -6);
				}
			}
			
			foreach (UILabel text in texts) {
				switch (text.name) {
					case "LogStatus": {
						// Defense rows show the target's rate moving from last to new, and attack
						// rows show the user's own rate.
						if (selectedTab == TABTYPE.DEFENSE_LOG) {
							text.text = string.Format(Localization.Get("HUNTING_LOG_RATE_CHANGE"),
													  record.target_rate_last,
													  record.target_rate_new);
						} else {
							text.text = string.Format(Localization.Get("HUNTING_LOG_RATE_CHANGE"),
													  record.user_rate_last,
													  record.user_rate_new);
						}
						break;
					}
					case "LogDetail": {
						text.text = logDetail;
						break;
					}
					case "TimeLabel" : {
						if(record.regist_time != null){ // NOTE: 現在、たまに値が空日付がなわれてくるため回避。
							DateTime dtPast = DateTime.Parse(record.regist_time);
							// Elapsed time since regist_time, parsed and compared in local time.
							TimeSpan ts = DateTime.Now.Subtract(dtPast);
							// Only the largest non-zero unit is shown: 1 day 5 hours shows as 1
							// day, 0 days 3 hours as 3 hours, and anything under a minute falls
							// through to seconds.
							if (ts.Days != 0) {
								text.text = string.Format(Localization.Get("HUNTING_LOG_PAST_TIME_DAYS"), ts.Days);
							} else if (ts.Hours != 0) {
								text.text = string.Format(Localization.Get("HUNTING_LOG_PAST_TIME_HOURS"), ts.Hours);
							} else if (ts.Minutes != 0) {
								text.text = string.Format(Localization.Get("HUNTING_LOG_PAST_TIME_MINUTES"), ts.Minutes);
							} else {
								text.text = string.Format(Localization.Get("HUNTING_LOG_PAST_TIME_SECONDS"), ts.Seconds);
							}
						}
						break;
					}
				}
			}
			
			foreach (UISprite sprite in item.GetComponentsInChildren<UISprite>()) {
				switch (sprite.name) {
					case "Stamp": {
						// D2 pads the stamp number, so stamp 3 selects hunting_stamp_03.
						sprite.spriteName = string.Format("hunting_stamp_{0:D2}", record.stamp);
						break;
					}
				}
			}
			
			// Rows stack 200 units apart going down: the first at 0, the third at -400.
			item.transform.localPosition += new Vector3(0, scrollCurrY, 0);
			
			scrollCurrY -= 200;
			
			// Event for infoButton
			GameObject infoButton = item.transform.FindChild("BG_middle/EnemyInfo").gameObject;
			if (selectedTab == TABTYPE.DEFENSE_LOG) {
				// The row index is appended to the button name, e.g. EnemyInfo3, and the click
				// handler strips EnemyInfo off again to get 3 and index userRecords.
				infoButton.name += cnt;
				// The 66 by 66 collider lets the newly added UIButton receive clicks.
				infoButton.AddComponent<BoxCollider>().size = new Vector3(66, 66, 0);
				infoButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => { // 模擬戦の敵情報を扱う子ウィンドウを表示する
					// One EnemyInfo window is shared by all rows; it is activated if closed and
					// then refilled from the clicked record.
					if (!EnemyInfo.activeSelf) {
						EnemyInfo.SetActive(true);
					}
					SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
					HuntingLogEnemyInfo _HuntingLogEnemyInfo;
					_HuntingLogEnemyInfo = EnemyInfo.GetComponent<HuntingLogEnemyInfo>();
					_HuntingLogEnemyInfo.Initialize(userRecords[int.Parse(infoButton.name.Replace("EnemyInfo", string.Empty))]);
				}));
			} else {
				// Attack rows turn the info icon into an 84-pixel gear that spins one full turn
				// every 60 seconds, looping.
				UISprite gearSprite = infoButton.GetComponent<UISprite>();
				gearSprite.spriteName = "gear_002";
				gearSprite.width = 84;
				gearSprite.height = 84;
				
				TweenRotation tr = infoButton.AddComponent<TweenRotation>();
				tr.to = new Vector3(0, 0, 360);
				tr.style = UITweener.Style.Loop;
				tr.duration = 60.0f;
			}
			
			// Event for GetBackButton
			GameObject getBuckButton = item.transform.FindChild("BG_right/GetBackButton").gameObject;
			// Only defense rows with is_recapture equal to 1 keep this button; all others hide it.
			if (selectedTab == TABTYPE.DEFENSE_LOG && record.is_recapture == 1) {
				// The island id is carried in the name, so island 15 gives GetBackButton15 and the
				// handler parses 15 back out.
				getBuckButton.name += record.island_id;
				getBuckButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
					// シーン遷移
					SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
					
					DataDelivery_Island_Mission.setData_IslandId(int.Parse(getBuckButton.name.Replace("GetBackButton", string.Empty)));
					
					// The selected island is passed on as a community island.
					DataDelivery_Island_Mission.setData_IslandType((int)Consts.ISLAND_TYPE.COMMUNITY);
					
					IslandData _island = null;
					// Looks up the island in the cached map list; if ids repeat, the last match
					// wins.
					foreach(IslandData _is in TelmerioUtil.Instance._islandMapDataVo.island_list){
						if( _is.id == DataDelivery_Island_Mission.getData_IslandId() ){
							_island = _is;
						}
					}
					DataDelivery_Island_Mission.setData_IslandBgType( _island.bg_type );
					DataDelivery_Island_Mission.setData_IslandName( _island.island_name );
					
					SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("MissionDetail");
				}));
			} else {
				getBuckButton.SetActive(false);
			}
			
			contentsList.Add(item);
			cnt++;
		}

		// Called after all rows are added, so the scroll view is reset against the new content.
		itemScrollView.ResetPosition();
		
		// The empty-list label shows exactly when no rows were created.
		NotDataLabel.SetActive(contentsList.Count <= 0);
	}
	
	/// <summary>
	/// Holds the record id of one row, appended in row order to contentsValue.
	/// </summary>
	private class _buttonContents {
		public long _revengeLogId;
	}
}
