/*
 * Builds and shows the game's modal popups. Each Display method creates a prefab from
 * Resources/Prefabs/Common/Popup under the shared UI root through CreatePopup, gets its controller
 * component, sets the button type and text, and passes lambdas that destroy the popup before
 * running the caller's callback. When the popup or its expected controller is missing, the method
 * returns quietly, with null for the methods that return a GameObject. The check methods read
 * mission, user and hangar state from other singletons. They report whether they showed a blocking
 * alert, so the caller can stop its flow.
 */
using UnityEngine;
using System;
using Telmerio.Network.DataType;
using System.Collections.Generic;

public class AlertManager : SingletonMonoBehaviour<AlertManager> {

	/// <summary>
	/// ポップアップの生成
	/// リソースフォルダからプレハブを取得する
	/// </summary>
	private GameObject CreatePopup(string fileName)
	{
		// Creates the prefab as a child of TelmerioUtil's UI root. When it carries a
		// PopupViewController, the dialog sprite and the dimmed backdrop are each looked up under
		// either of two child names and handed to the controller. A missing child only leaves that
		// part unset.
		var popup = NGUITools.AddChild(SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot, Resources.Load<GameObject>("Prefabs/Common/Popup/" + fileName));
		var contloller = popup.GetComponent<PopupViewController>();
		if(contloller != null) {
			// The first name found wins, so "PopupView" takes precedence over "BG(Sprite)" when a
			// prefab has both.
			var popupView = FindPopupChild(popup, "PopupView", "BG(Sprite)");
			if(popupView != null) {
				var popupEntity = popupView.GetComponent<UISprite>();
				contloller.SetPopupViewEntity(popupEntity);
			}
			var popupViewBack = FindPopupChild(popup, "Black", "BG_Filter");
			if(popupViewBack != null) {
				var popupBackEntity = popupViewBack.GetComponent<UISprite>();
				contloller.SetPopupViewBack(popupBackEntity);
			}
		}
		return popup;
	}
	
	/// <summary>
	/// 指定した親が持つ複数の候補名リストから、存在する最初の子を返却する
	/// </summary>
	/// <param name="popupGameobject"></param>
	/// <param name="names"></param>
	/// <returns></returns>
	private GameObject FindPopupChild(GameObject popupGameobject, params string[] names) {
		// Tries the names in the order given and returns the first direct child that exists.
		// Returns null when none match or when names is empty.
		for(int i = 0; i < names.Length; i++) {
			var t = popupGameobject.transform.FindChild(names[i]);
			if(t && t.gameObject) {
				return t.gameObject;
			}
		}
		return null;
	}
	
	//---------------------------------------------------------------------------------------
	//  各ポップアップ表示
	//---------------------------------------------------------------------------------------
	
	/// <summary>
	/// Display Config Changeing Language
	/// 設定画面の言語切り替え画面を表示
	/// </summary>
	public void DisplayLanguageSelectPopup (List<ConfigLanguageSelectContainer> _languageList, string message, Action closeCallback = null) {
		
		var popup = CreatePopup("LanguageSelectPopup");
		if(popup == null) return;
		
		var contloller = popup.GetComponent<PopupViewController>();
		if(contloller == null) return;
		
		// The prefab is expected to have a UIGrid somewhere beneath it, because every language row
		// is parented to it.
		UIGrid parentGrid = popup.GetComponentInChildren<UIGrid>() as UIGrid;
		
		
		// For each entry, the LanguageLabel prefab's ConfigLanguageSelect fields are filled before
		// AddChild clones it into the grid. Each clone therefore carries that entry's container,
		// index, text and a reference to this popup.
		foreach (ConfigLanguageSelectContainer _container in _languageList) {
			GameObject _labelPrefab = Resources.Load<GameObject>("Prefabs/Config/LanguageLabel");
			ConfigLanguageSelect _configLanguageSelect = _labelPrefab.GetComponent<ConfigLanguageSelect>();
			_configLanguageSelect._dataContainer = _container;
			_configLanguageSelect._languageIndex = _container._languageIndex;
			_configLanguageSelect._parentPopupWindow = contloller.gameObject;
			_configLanguageSelect._languageLabel.text = _container._text;
			
			NGUITools.AddChild(parentGrid.gameObject, _labelPrefab);
		}
		
		contloller.buttonType = PopupViewController.ButtonType.OK;
		
		// Only a close action is given, with submit left null. Closing destroys the popup first
		// and then runs closeCallback.
		contloller.DisplayText(string.Empty, message, null, () => {
			Destroy(contloller.gameObject);
			
			if(closeCallback != null) closeCallback();
		});
	}
	
	/// <summary>
	/// Displays the G cluster pairing code popup.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="errorMessage">Error message.</param>
	/// <param name="submitCallback">Submit callback.</param>
	/// <param name="closeCallback">Close callback.</param>
	public void DisplayTorraViaPairingCodePopup(string message, string errorMessage, Action submitCallback = null, Action closeCallback = null)
	{
		var popup = CreatePopup("TorraViaPairingCodePopup");
		if(popup == null) return;
		
		var popupController = popup.GetComponent<TorraViaPairingCodePopupViewController>();
		if(popupController == null) return;
		
		// On a rejected submit, this method calls itself again with the localized
		// INPUT_PAIRING_CODE_ERROR text in this slot and the same callbacks, so the user sees a
		// fresh popup with the error.
		popupController.SetErrorStr(errorMessage);
		popupController.DisplayText(string.Empty, message, ()=>{

			string pairingCodeString = popupController.GetPairingCodeString();

			// An 8-character string whose parsed value is 0 is rejected the same way as a string
			// of the wrong length.
			int pairingCode = popupController.GetPairingCode();
			// A code with a length other than 8 reopens a fresh popup carrying the error text;
			// this popup is destroyed on that path.
			if(pairingCodeString.Length != 8) {
				PlayCancelSE();
				Destroy(popupController.gameObject);
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraViaPairingCodePopup(message, Localization.Get("INPUT_PAIRING_CODE_ERROR"), submitCallback, closeCallback);
			} else if(pairingCode == 0){
				PlayCancelSE();
				Destroy(popupController.gameObject);
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraViaPairingCodePopup(message, Localization.Get("INPUT_PAIRING_CODE_ERROR"), submitCallback, closeCallback);
			} else {
				// Only on a valid code is submitCallback run.
				SingletonMonoBehaviour<GCConnector>.Instance.InputPairingCode(popupController.GetPairingCode());
				Destroy(popupController.gameObject);
				if(submitCallback != null) submitCallback();
			}

		}, () => {
			// On the close path no code is sent, and only closeCallback runs.
			Destroy(popupController.gameObject);
			if(closeCallback != null) closeCallback();
		});

	}
	
	public GameObject DisplayNormalPopup(string message, Action submitCallback = null, Action closeCallback = null, string prefabName = null, PopupViewController.ButtonType _buttonType = PopupViewController.ButtonType.OK, bool closeButtonEnabled = true)
	{
        // A null or empty prefabName falls back to CloseAndSubmitPopup. The created GameObject is
        // returned so that callers can restyle it, for example with AddTitleToNormanPopup or
        // ChangeMessageType.
        if (string.IsNullOrEmpty(prefabName))
        {
            prefabName = "CloseAndSubmitPopup";
        }

        var popup = CreatePopup(prefabName);
		if(popup == null) return null;
		
		var popupController = popup.GetComponent<PopupViewController>();
		if(popupController == null) return null;

		popupController.buttonType = _buttonType;
		
		popupController.DisplayText(string.Empty, message, () => {
			Destroy(popupController.gameObject);
			if(submitCallback != null) submitCallback();
		}, () => {
			Destroy(popupController.gameObject);
			if(closeCallback != null) closeCallback();
		});
        // With closeButtonEnabled false, the close button stays visible, but its UIButton and
        // BoxCollider are disabled so it takes no clicks. The prefab must then have
        // PopupView/CloseButton, or the .gameObject access throws a NullReferenceException.
        if (!closeButtonEnabled)
        {
            var closeButton = popupController.transform.FindChild("PopupView/CloseButton").gameObject;
            closeButton.GetComponent<UIButton>().enabled = false;
            closeButton.GetComponent<BoxCollider>().enabled = false;
        }
		return popup;
	}

	public void AddTitleToNormanPopup(GameObject _popupobj, string _titlemsg, int _fontsize = 30) {
				// Adds a centred title label 170 units above the centre of the popup's direct
				// child BG(Sprite), which must exist. Width is estimated as characters times font
				// size, so a 10-character title at size 30 gets width 300 and height 35 before
				// MakePixelPerfect adjusts it. Depth 4 places it relative to the popup's other
				// widgets.
				GameObject _child = new GameObject("Title");
				_child.transform.parent = _popupobj.transform.FindChild("BG(Sprite)").transform;
				_child.transform.localPosition = new Vector3(0, 170, 0);
				UILabel _titleLabel = _child.AddComponent<UILabel>();
				_titleLabel.trueTypeFont = Resources.Load("Font/mplus-2m-medium") as Font;
				_titleLabel.fontSize = _fontsize;
				_titleLabel.alignment = NGUIText.Alignment.Center;
				_titleLabel.depth = 4;
				_titleLabel.width = _titlemsg.Length * _fontsize;
				_titleLabel.height = _fontsize + 5;
				_titleLabel.text = _titlemsg;
				_titleLabel.MakePixelPerfect();
		}

	public void ChangeMessageType(GameObject _popupobj, int _fontsize = 30, NGUIText.Alignment _alignment = NGUIText.Alignment.Center) {
			// Passing true includes inactive children, so every label named MainText gets the new
			// size and alignment even if it is currently hidden.
			UILabel[] _labels = _popupobj.GetComponentsInChildren<UILabel>(true);
			foreach (UILabel _label in _labels) {
				if (_label.name == "MainText") {
						_label.fontSize = _fontsize;
						_label.alignment = _alignment;
				}
			}
		}


	public void DisplayTorraviaAlertPopup(string message, Action _closeCallback = null, Action _submitCallback = null, Action _buyTorraviaCallback = null)
	{
		// No destroy lambdas are built here. The message and all three callbacks pass straight to
		// TorraviaPopupViewController in the order close, submit, buy.
		var popup = CreatePopup("TorraviaAlertPopup");
		if(popup == null) return;
		var popupController = popup.GetComponent<TorraviaPopupViewController>();
		if(popupController == null) return;

		popupController.DisplayText(message, _closeCallback, _submitCallback, _buyTorraviaCallback);
	}

	/// <summary>
	/// Displays the serial code input popup. シリアルコード入力ポップアップを表示する。
	/// </summary>
	/// <param name="_data">Data.</param>
	/// <param name="_closeCallback">_close callback.</param>
	/// <param name="_submitCallback">_submit callback.</param>
	public void DisplaySieralCodeInput(Campain _data, Action _closeCallback = null, Action<Campain, string> _submitCallback = null)
	{
		// Uses the same pass-through pattern. The campaign and callbacks go to
		// SerialCodePopupController, whose submit callback receives the campaign and a string.
		var popup = CreatePopup("SerialCodePopup");
		if(popup == null) return;
		var popupController = popup.GetComponent<SerialCodePopupController>();
		if(popupController == null) return;

		popupController.DisplayText(_data, _closeCallback, _submitCallback);
	}

	/// <summary>
	/// ミッション参加中に必要エネルギーが足りないときに表示する
	/// </summary>
	public void DisplayResouceZoidniumAlertPopup(string _displayText = null)
	{
		var popup = CreatePopup("CloseAndSubmitPopup");
		if(popup != null) {			
			// Without caller text, the message comes from MISSION_START_FAILED_FORMAT, with the
			// mission's required energy as {0} and the user's current energy as {1}. Both are read
			// from TelmerioUtil's current mission details.
			if(string.IsNullOrEmpty(_displayText)){
				_displayText = string.Format(Localization.Get("MISSION_START_FAILED_FORMAT"),SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.energy,SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_info.energy);
			}	
			
			// The UI root is reactivated so the popup, which is parented under it, becomes visible
			// even if the root had been hidden.
			SingletonMonoBehaviour<TelmerioUtil>.instance._UIRoot.SetActive(true);
			
			var _energyEmptyPopupViewContloller = popup.GetComponent<PopupViewController>();
			if(_energyEmptyPopupViewContloller == null)
				return;
			
			string message = _displayText;
			
			// With the SHOP button type, submit destroys the popup and opens the general shop
			// scene, while close only destroys it.
			_energyEmptyPopupViewContloller.buttonType = PopupViewController.ButtonType.SHOP;
			
			_energyEmptyPopupViewContloller.DisplayText(string.Empty, message,()=>{
				Destroy(_energyEmptyPopupViewContloller.gameObject);
				SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.General);
			},()=>{
				Destroy(_energyEmptyPopupViewContloller.gameObject);
			});
		}
	}

	/// <summary>
	/// ミッション参加中に必要ゾイドゴールドが足りないときに表示する
	/// </summary>
	public void DisplayResouceZoidGoldAlertPopup(int needTelmerioGold, long currentTelmerioGold)
	{
		var popup = CreatePopup("CloseAndSubmitPopup");
		if(popup != null) {			
			// Follows the same flow as the energy alert. TEXT_30801 takes the needed gold as {0}
			// and the current gold as {1}.
			string _displayText = string.Format(Localization.Get("TEXT_30801"),needTelmerioGold, currentTelmerioGold);
			
			SingletonMonoBehaviour<TelmerioUtil>.instance._UIRoot.SetActive(true);
			
			var _energyEmptyPopupViewContloller = popup.GetComponent<PopupViewController>();
			if(_energyEmptyPopupViewContloller == null)
				return;
			
			string message = _displayText;
			
			_energyEmptyPopupViewContloller.buttonType = PopupViewController.ButtonType.SHOP;
			
			_energyEmptyPopupViewContloller.DisplayText(string.Empty, message,()=>{
				Destroy(_energyEmptyPopupViewContloller.gameObject);
				SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.General);
			},()=>{
				Destroy(_energyEmptyPopupViewContloller.gameObject);
			});
		}
	}

	/// <summary>
	/// Displays the default alert popup. エヴォリューションのアラートを表示する
	/// </summary>
	/// <param name="message">Message.</param>
	public void DisplayEvolutionAlertPopup(string message)
	{
		var popup = CreatePopup("CloseAndSubmitPopup");
		if(popup == null) return;
		
		var contloller = popup.GetComponent<PopupViewController>();
		if(contloller == null) return;
		
		contloller.buttonType = PopupViewController.ButtonType.OK;
		
		contloller.DisplayText(string.Empty, message, ()=>{
			// Destroying popup is the same as destroying the controller's GameObject, since the
			// controller was taken from popup itself.
			Destroy(popup);
		},()=>{
			Destroy(popup);
		});
	}
	
	/// <summary>
	/// アイテムの購入期限が過ぎているときに表示する
	/// </summary>
	public void BuyTimeLimitOverPop ()
	{
		// Both buttons go to the Shop scene, so either way of dismissing this popup leaves the
		// current screen.
		SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("ITEM_BUY_TIMELIMIT_OVER"),
		                                                                 () => {
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Shop");
		},
		                                                                 () => {
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Shop");
		},
		                                                                 "NormalPopupView_B");
	}

	
	/// <summary>
	/// ミッションの属性とゾイドの属性が合わないときに表示する
	/// </summary>
	public void DisplayMissionTypeTelmerioTypeFailedAlertPopup(string typeText)
	{
		var popup = CreatePopup("CloseAndSubmitPopup");
		if(popup != null) {
			
			SingletonMonoBehaviour<TelmerioUtil>.instance._UIRoot.SetActive(true);
			
			var _MissionTypeTelmerioTypeFailedPopupViewContloller = popup.GetComponent<PopupViewController>();
			if(_MissionTypeTelmerioTypeFailedPopupViewContloller == null)
				return;
			
			// typeText fills MISSION_FAILED_TYPE_FORMAT. Both buttons only destroy the popup.
			string _displayText = string.Format(Localization.Get("MISSION_FAILED_TYPE_FORMAT"),typeText);
			
			_MissionTypeTelmerioTypeFailedPopupViewContloller.buttonType = PopupViewController.ButtonType.OK;
			
			_MissionTypeTelmerioTypeFailedPopupViewContloller.DisplayText(string.Empty, _displayText,()=>{
				Destroy(_MissionTypeTelmerioTypeFailedPopupViewContloller.gameObject);
			},()=>{
				Destroy(_MissionTypeTelmerioTypeFailedPopupViewContloller.gameObject);
			});
		}
	}

    /// <summary>
    /// Torraviaのチェック
    /// </summary>
    /// <returns><c>true</c> Torraviaが未接続のアラートを表示した場合, <c>false</c> otherwise.</returns>
    public bool MissionStartTorraviaCheckIfFailedDisplayTorraviaAlertPopup(Action closeButtonActionCallback = null)
    {
        // Only the EinSof and EinSof_Boss islands require the connection. On other islands, or
        // when UserDatas.GConnect is true, nothing is shown and false is returned.
        // closeButtonActionCallback becomes the alert's close callback.
        if (DataDelivery_Island_Mission.getData_IslandType() == (int)IslandType.EinSof ||
		    DataDelivery_Island_Mission.getData_IslandType() == (int)IslandType.EinSof_Boss) {
            if (!SingletonMonoBehaviour<UserDatas>.Instance.GConnect)
            {
                DisplayTorraviaAlertPopup(Localization.Get("TORRAVIA_ALERT_MESSAGE_01"), closeButtonActionCallback);
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// Torravia接続チェックとポップアップ
	/// </summary>
	/// <returns></returns>
	public bool IslandTorraviaCheckIfFailedDisplayTorraviaAlertPopup(Action _callback)
	{
		// Returns true whenever the island needs a connection that is missing, whichever of the
		// two prompts is shown.
		if (DataDelivery_Island_Mission.getData_IslandType() == (int)IslandType.EinSof ||
			DataDelivery_Island_Mission.getData_IslandType() == (int)IslandType.EinSof_Boss) {
            if (! SingletonMonoBehaviour<UserDatas>.Instance.GConnect)
			{

				// While the GCCONNECT_SUCCESS tutorial flag reads 0, a tutorial texture with
				// connect and purchase actions is shown instead of the alert. Once the flag is
				// nonzero, the TorraviaAlertPopup appears.
				if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag (TutorialTools.TUTORIAL_KEY_GCCONNECT_SUCCESS) == 0) {
					SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture (
						TutorialTools.TUTORIAL_KEY_GCCONNECT_SUCCESS, 
						delegate() {
							// Both the close delegate and the connect delegate send the help-close
							// event and run _callback. Only the connect delegate then calls
							// setConnectToTorraVia.
							SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent (TelmerioUtil.PT_EVENT_GC_HELP_CLOSE, false);

							if (_callback != null) {
								_callback ();
							}
						}, // クローズ
						false,
						"UI Root", // 親
						new Vector3(), new Vector3(),
						null, // スプライトフレーム名
						(SingletonMonoBehaviour<TelmerioUtil>.Instance.isReleasedCloudIsland ? true : false),
						Localization.Get("TORRAVIA_CONNECT_TEXT"), // 文章
						delegate() {
							SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent (TelmerioUtil.PT_EVENT_GC_HELP_CLOSE, false);

							if (_callback != null) {
								_callback ();
							}

							// 移動
							SingletonMonoBehaviour<TelmerioUtil>.Instance.setConnectToTorraVia (true, true);
						}, // 閉じるボタンを押した際の処理
						true,
						Localization.Get("TORRAVIA_CONNECT_URL_TEXT"), // 文章
						delegate() {
							Application.OpenURL(Connection.SellTorraViaURL);
						} // 購入ページを開く
					);

				} else {
					// Torravia連動を促すチュートリアルの表示が終わったあと
					var popup = CreatePopup("TorraviaAlertPopup");
					if(popup != null) {
						var popupController = popup.GetComponent<TorraviaPopupViewController>();
						if(popupController != null) {
							// _callback goes in the position DisplayTorraviaAlertPopup uses for
							// its buy callback, and close and submit are null.
							popupController.DisplayText(Localization.Get("TORRAVIA_ALERT_MESSAGE_01"), null, null, _callback);
						}
					}	
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ミッションの属性とプレイヤーゾイドの属性をチェックし、戦えない場合はアラートを表示する。
	/// ミッション開始時に使用する
	/// </summary>
	/// <returns><c>true</c>, アラートを表示した場合, <c>false</c> otherwise.</returns>
	public bool EvolutionCheckIfEvolutionNowDisplayAlertPopup()
	{
		// This overload checks whether the mission type and the player type are compatible. Type 0
		// accepts any player. Type 1 accepts only player types 20, 21 or 22 and otherwise shows
		// the alert with TYPE_SKY text; for example, mission 1 with player 5 shows the alert and
		// returns true. Every other mission type returns false.
		int missionZoidType = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info.type;
		int playerZoidType = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_player_info.type;

		//無属性の場合は、どんなプレイヤーゾイドでも戦闘可能
		if (missionZoidType == 0) {
			return false;

		//空属性の場合はSky属性のゾイド以外は戦えない
		}else if (missionZoidType == 1) {
			if (playerZoidType == 20 || playerZoidType == 21 || playerZoidType == 22){
				return false;
			}else{
				DisplayMissionTypeTelmerioTypeFailedAlertPopup(Localization.Get("TYPE_SKY"));
				return true;
			}
		}
		return false;
	}
	public void EvolutionCheckIfEvolutionNowDisplayAlertPopup(long userPlayerId, System.Action<bool> callback)
	{
		// Refreshes the hangar list through GetHangarListExecute and then scans hangar_list for
		// userPlayerId. Status "1" shows the remaining time, status "2" shows the end message, and
		// both report false. Any other status, or no matching entry, reports true. callback is
		// always invoked, so it must not be null. Note that true here means the player may
		// proceed, the opposite sense of the other overload's return.
		string _sessionId = UserSaveData.GetSessionId();
		Action _action = new Action(()=>{
			foreach(var item in SingletonMonoBehaviour<HangerVo>.instance._extraVo.hangar_list)
			{
				if(userPlayerId == item.player_id)
				{
					if(item.evolution_status == "1"){
						string _displayText = string.Format(Localization.Get("MISSION_EVOLUTION_ALEART_FORMAT") , SingletonMonoBehaviour<TelmerioUtil>.Instance.FixedTimeFormat (item.remain_time));
						DisplayEvolutionAlertPopup(_displayText);
						callback(false);
						return;
					}else if(item.evolution_status == "2"){
						string _displayText = Localization.Get ("MISSION_EVOLUTION_END_ALEART_MESSAGE");
						DisplayEvolutionAlertPopup(_displayText);
						callback(false);
						return;
					}
				}
			}
			callback(true);

		});

		SingletonMonoBehaviour<HangerVo>.Instance.GetHangarListExecute (_action, _sessionId);
	}

	/// <summary>
	/// ミッションで使用するエネルギーが上限を超えているときに表示する
	/// </summary>
	public GameObject MissionPlayEnagyMaxOverErrorPop (int maxEnergy, int playEnergy)
	{
        // playEnergy fills {0} and maxEnergy fills {1}. Both buttons only close the popup, and the
        // popup GameObject from DisplayNormalPopup is returned.
        return SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup (string.Format (Localization.Get ("NEED_USE_ENERGY_OVER_MAX"), playEnergy, maxEnergy),
                                                                () => {
		},
                                                                () => {
		},
                                                                "NormalPopupView_B");

    }
}
