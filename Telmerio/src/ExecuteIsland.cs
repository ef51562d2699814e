/*
 * Runs the island map menu. It fetches the island list from the server into the shared
 * `_islandMapDataVo` on `TelmerioUtil`, builds a grid of island prefabs for the selected mode
 * (smart or cloud), shows the current island as the main island, and sends menu buttons on to
 * other scenes. `Start` calls `InitialAPICall`, and its callback opens a chain of startup popups
 * in a fixed order: purchase resumption, login bonus, support, hunting log, newly released
 * islands, then the event tutorial. Each popup opens the next one when it closes. The current
 * island id is saved per mode in `UserSaveData` and read by the display methods; swipes and arrows
 * move it through the mode's islands. `_isSceneChangeState` is the shared guard that blocks
 * further taps while a scene change or modal is pending, a coroutine refreshes the list every 150
 * seconds, and `UpdateMain` refreshes badges and reads input every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Telmerio.Network.DataType;

public class ExecuteIsland : MenuBehaviour
{
    [SerializeField]
    private GameObject _root3D;

    [SerializeField]
    private Camera _mainCamera;

    public enum ISLAND_RULER
    {
        NONE = -1,
        PLAYER,
        HUNTER,
        REPUBLIC,
        EMPIRE,
        OTHER,
        MATERIAL
    }

    /// <summary>
    /// Mode of the island map. Its integer value is compared with `IslandData.type` and
    /// `EventData.mode`, and it is the key under which `UserSaveData` stores the current island id.
    /// `setBlueDisplay` only styles `SMART_BLUE` (0) and `CLOUD_BLUE` (1).
    /// </summary>
    private enum SELECTED_ISLAND_TYPE
    {
        SMART_BLUE = 0,
        CLOUD_BLUE,
        MULTIPLAY,
        TUTORIAL
    };

    /// <summary>
    /// Static, so the chosen mode outlives this component. When the Island scene is loaded again,
    /// it opens in the mode last selected.
    /// </summary>
    private static SELECTED_ISLAND_TYPE _selectedBlue = SELECTED_ISLAND_TYPE.SMART_BLUE;
    /// <summary>
    /// Grid entries for the current mode, keyed by island id. `resetIslandList` rebuilds this whole
    /// dictionary. `Dictionary.Add` throws if the island list contains the same id twice.
    /// </summary>
    public Dictionary<int, GameObject> _islandObjects = new Dictionary<int, GameObject>();
    public IslandData _islandVo = new IslandData();
    /// <summary>
    /// The last liquid effect spawned by `collectResources`. It is destroyed before a new one is
    /// made, so at most one is alive from this code.
    /// </summary>
    GameObject _splashEffect;
    public GameObject _splashEffectPosition;
    public GameObject _splashIcon;
    public UISprite _cloudButtonSprite;
    public UISprite _messageWindow;
    public UISprite _cloudShopIcon;
    public UILabel _islandDetailText;
    public UILabel _islandName;
    public UILabel _islandDominationPercentage;
    public GameObject _mainIsland;
    public UIScrollView _islandScrollView;
    public UIGrid _islandGrid;
    public UISprite _smartIsland;
    public UISprite _cloudIsland;
    public UILabel _UserLevel;
    public UILabel _UserGold;
    public UILabel _UserZoidsnium;
    public TweenPosition _smartArrow;
    public TweenPosition _cloudArrow;
    public MaterialPopupViewController _materialPopup;

    [SerializeField]
    private GameObject _islandTouchIcon;
    [SerializeField]
    private GameObject _tutorialTouchIsland;
    [SerializeField]
    private GameObject _tutorialTouchHanger;
    [SerializeField]
    private GameObject _tutorialIslandChange;

    public UISprite _rollingObjectA;
    public UISprite _rollingObjectB;
    public UISprite _targetSight;
    public UISprite _leftArrow;
    public UISprite _rightArrow;
    public UIPanel _uiPanel;
    public GameObject IslandViewLayer;
    public GameObject EventViewLayer;

    public UIScrollBar _eventScrollBar;
    public UITexture _eventRewardTexture;
    public UILabel _eventLabel;

    public UIButton _AchievementButton;
    public UIButton _PresentBoxButton;
    public UIButton _HangarButton;
    public UIButton _HuntingButton;
    public UIButton _HuntingLogButton;
    public UIButton _ShopButton;
    public UIButton _MechabonicaButton;
    public UIButton _ConfigButton;
    public UIButton _MaterialButton;

    public UIButton _EventButton;
    public UIButton _EventRankingButton;

    public GameObject _IslandSelectArrowL;
    public GameObject _IslandSelectArrowR;

    public UISprite _receiveEventReward;
    public UILabel _eventCompleted;

    /// <summary>
    /// Blocks `NextIsland`/`PrevIsland` swipes from `UpdateMain`. It is set by the tutorial locks,
    /// the material popup and the splash animation.
    /// </summary>
    private bool _isLockSwipe;
    private bool _isLockButtonForTutorial;
    private bool _isLockSelectIslandForTutorial;
    private bool _isOpenMaterialWindow;
    private bool _isOpenEventWindow;
    /// <summary>
    /// Set by any action that changes scene or opens a modal. Every click handler checks it first,
    /// so a second tap during the transition is ignored. Only the popup callbacks and
    /// `OnCloseEvent` clear it again.
    /// </summary>
    private bool _isSceneChangeState;
    /// <summary>
    /// Whether the ranking button may be shown. `SetMenuButtonActive` only toggles that button when
    /// this is true, so a closed competition keeps it hidden.
    /// </summary>
    private bool _isOpenCompetitionEvent;
    private bool _isOpenEvent;

    [SerializeField]
    private GameObject _InfomationBanner;

    /// <summary>
    /// Counts received command messages that are not "Island" messages. It is reset to zero when an
    /// "Island" message arrives.
    /// </summary>
    private int GCReceiveCount;

    /// <summary>
    /// A single response object reused by every `collectResources` call. Each `getIslandEnergy`
    /// reply is parsed into it, overwriting the previous values.
    /// </summary>
    private Telmerio.Network.DataType.getIslandEnergy collectResource = new Telmerio.Network.DataType.getIslandEnergy();

    /// <summary>
    /// Claims the reward of the first event whose mode matches the selected mode. It relies on
    /// `_eventScrollBar.barSize`, which `SetEventDetail` sets from value/goal, so the bar must have
    /// been filled by `SetEventData` beforehand.
    /// </summary>
    public void OnClickEventRewardReceive()
    {
        foreach (EventData _eventData in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.events)
        {
            EventData eventData = _eventData;
            if (eventData.mode != (int)_selectedBlue)
            {
                continue;
            }
            // The request is only sent when the reward is unclaimed (`got` == 0) and the goal is
            // reached. Otherwise the loop still breaks, so later events of the same mode are never
            // considered.
            if (eventData.reward.got == 0 && _eventScrollBar.barSize >= 1f)
            {
                PlayOKSE();
                ConnectionSupport requestSupport = new ConnectionSupport("EventService.receiveEventReward", new List<object>());
                requestSupport.AddRequestValues(UserSaveData.GetSessionId());
                requestSupport.AddRequestValues((object)eventData.id);
                // On success a reward popup is shown, and either button calls `UpdateEventStatus`.
                // That call fetches the event state again and redraws the event view, so the claim
                // button is replaced by the completed label.
                requestSupport.AddFinishCallBack((responce, support) =>
                {
                    if (responce == ConnectionSupport.Success)
                    {
                        string itemName = eventData.reward.name;
                        string value = string.Empty;
                        switch (eventData.reward.kind)
                        {
                            case "gold":
                            case "zoidsnium":
                            case "material":
                                // Only countable reward kinds get a " x N" suffix. Other kinds,
                                // such as telmerio, show the name alone.
                                value = string.Format(" x {0}", eventData.reward.value);
                                break;
                        }
                        // For a material reward with value 3 the text is the `REWARD_GET_TEXT`
                        // line, a blank line, then "name x 3".
                        SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format("{0}\n\n{1}{2}", Localization.Get("REWARD_GET_TEXT"), itemName, value), delegate
                        {
                            UpdateEventStatus();
                        }, delegate
                        {
                            UpdateEventStatus();
                        }, "NormalPopupView_B");
                    }
                });
                requestSupport.Run();
            }
            break;
        }
    }

    /// <summary>
    /// Clears any mission detail left in the shared `TelmerioUtil` and starts loading the island
    /// music early. `Start` loads it again with a play callback.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo = null;
        SoundController.getInstance().LoadResource(SoundController.SOUND.BGM_Island);
    }

    /// <summary>
    /// Stops the 150-second refresh loop. It was started by name in `Start`, and stopping by name
    /// only works for a coroutine started that way.
    /// </summary>
    private void OnDestroy()
    {
        StopCoroutine("UpdateIslandZoidsnium");
    }

    /// <summary>
    /// Toggles the cloud connection flag through `TelmerioUtil.setConnectToTorraVia` and swaps the
    /// button sprite. `UpdateMain` also sets this sprite from `GConnect` every frame, so the frame
    /// loop decides what is finally shown.
    /// </summary>
    public void OnClickCloudButton()
    {
        if (_isLockButtonForTutorial)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        // Clicks are ignored entirely while `enableClickTorraVia` is false. `NextIsland` and
        // `PrevIsland` use the same flag.
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance.enableClickTorraVia)
        {
            PlayOKSE();
            if (SingletonMonoBehaviour<UserDatas>.Instance.GConnect)
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance.setConnectToTorraVia(false);
                _cloudButtonSprite.spriteName = "menu_button_cloud_off_on";
            }
            else
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance.setConnectToTorraVia(true);
                _cloudButtonSprite.spriteName = "menu_button_cloud_on_on";
            }
        }
    }

    /// <summary>
    /// Applies the mode's look and then rebuilds the island grid. The order matters: the current
    /// island id is fixed first, `resetIslandList` then creates the grid objects, and only then can
    /// `setCurrentIslandData` find the current id in `_islandObjects`. It returns early if the id
    /// is missing from the grid.
    /// </summary>
    private void setBlueDisplay(SELECTED_ISLAND_TYPE _type)
    {
        UISprite onSprite = null;
        UISprite offSprite = null;
        TweenPosition onArrow = null;
        TweenPosition offArrow = null;
        // Each mode swaps the button sprites, the rolling background marks and both arrow sprites,
        // and shows only that mode's arrow tween. For other enum values no sprite is touched, and
        // `onSprite` stays null.
        if (_type == SELECTED_ISLAND_TYPE.CLOUD_BLUE)
        {
            onSprite = _cloudIsland.gameObject.GetComponent<UISprite>();
            onArrow = _cloudArrow;
            offSprite = _smartIsland.gameObject.GetComponent<UISprite>();
            offArrow = _smartArrow;
            onSprite.spriteName = "island_button_cloud_on";
            offSprite.spriteName = "island_button_smart_off";
            _rollingObjectA.spriteName = "bg_mark_05a";
            _rollingObjectB.spriteName = "bg_mark_05c";
            _targetSight.spriteName = "bg_mark_05b";
            _rightArrow.spriteName = (_leftArrow.spriteName = "island_cur_02");
        }
        else if (_type == SELECTED_ISLAND_TYPE.SMART_BLUE)
        {
            onSprite = _smartIsland.gameObject.GetComponent<UISprite>();
            onArrow = _smartArrow;
            offSprite = _cloudIsland.gameObject.GetComponent<UISprite>();
            offArrow = _cloudArrow;
            onSprite.spriteName = "island_button_smart_on";
            offSprite.spriteName = "island_button_cloud_off";
            _rollingObjectA.spriteName = "bg_mark_04a";
            _rollingObjectB.spriteName = "bg_mark_04c";
            _targetSight.spriteName = "bg_mark_04b";
            _rightArrow.spriteName = (_leftArrow.spriteName = "island_cur_01");
        }

        if (onSprite != null)
        {
            onSprite.MakePixelPerfect();
            onArrow.gameObject.SetActive(true);
            offSprite.MakePixelPerfect();
            offArrow.gameObject.SetActive(false);
        }
        // Keeps the saved island if it belongs to this mode. Otherwise it replaces it with the
        // mode's first released island, or the mode's first island, using `getTargetIslandId` with
        // offset 0.
        UserSaveData.SetCurrentIslandId(getTargetIslandId(UserSaveData.GetCurrentIslandId((int)_selectedBlue), _selectedBlue), (int)_selectedBlue);
        resetIslandList(SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list);
        setCurrentIslandData();
    }

    /// <summary>
    /// Resolves an island id within one mode, in `island_list` order. With offset 0 it returns
    /// `_targetId` if that island is in the mode, else the first island with `release_status` 1,
    /// else the first island of the mode. With a nonzero offset it steps through the mode's id
    /// list. For example, with ids [101,102,103], target 102 and offset +1, the index is 1+1=2,
    /// giving 103. Target 103 with +1 gives index 3, which is out of range, so 103 is returned
    /// unchanged.
    /// </summary>
    private int getTargetIslandId(int _targetId, SELECTED_ISLAND_TYPE _type, int _offset = 0)
    {
        List<int> _idList = new List<int>();
        int _currentIdx = -1;
        foreach (IslandData _islandVo in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list)
        {
            if (_islandVo.type != (int)_type)
            {
                continue;
            }
            // The early return only applies with offset 0. For stepping, the loop must finish so
            // that `_idList` holds every id of the mode.
            if (_islandVo.id == _targetId && _offset == 0)
            {
                return _islandVo.id;
            }
            _idList.Add(_islandVo.id);
            // Despite its name, `_currentIdx` holds an island id, not a list index. It keeps the
            // first released island met in list order.
            if (_islandVo.release_status == 1 && _currentIdx < 0 && _offset == 0)
            {
                _currentIdx = _islandVo.id;
            }
        }
        // If `_targetId` is not in the list, `IndexOf` gives -1. With +1 that becomes index 0, the
        // first island; with -1 it becomes -2, so the target is returned unchanged.
        if (_offset != 0)
        {
            int returnIndex = _idList.IndexOf(_targetId) + _offset;
            return _idList.Count > returnIndex && returnIndex >= 0 ? _idList[returnIndex] : _targetId;
        }

        // With no released island of the mode, the first island of the mode is used. `_idList`
        // must then hold at least one id, or indexing it throws.
        if (_currentIdx == -1)
        {
            _currentIdx = _idList[0];
        }
        return _currentIdx;
    }

    /// <summary>
    /// Switches to smart mode only when it is not already selected. This avoids rebuilding the grid
    /// on repeated taps. It is blocked while the tutorial lock is on.
    /// </summary>
    public void OnClickSmartBlue()
    {
        if (_isLockButtonForTutorial)
        {
            return;
        }
        if (_selectedBlue != SELECTED_ISLAND_TYPE.SMART_BLUE)
        {
            PlayOKSE();
            _selectedBlue = SELECTED_ISLAND_TYPE.SMART_BLUE;
            setBlueDisplay(_selectedBlue);
            setIslandTouchIconDisplay();
        }
    }

    public void OnClickCloudBlue()
    {
        if (_isLockButtonForTutorial)
        {
            return;
        }
        if (_selectedBlue != SELECTED_ISLAND_TYPE.CLOUD_BLUE)
        {
            PlayOKSE();
            _selectedBlue = SELECTED_ISLAND_TYPE.CLOUD_BLUE;
            setBlueDisplay(_selectedBlue);
            setIslandTouchIconDisplay();
        }
    }

    /// <summary>
    /// Opens the material popup in place. Swipes and further taps stay blocked until either popup
    /// callback clears both flags.
    /// </summary>
    public void OnClickMaterial()
    {
        if (!_MaterialButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        _isLockSwipe = true;
        _materialPopup.DisplayText(string.Empty, string.Empty, delegate
        {
            _isLockSwipe = false;
            _isSceneChangeState = false;
        }, delegate
        {
            _isLockSwipe = false;
            _isSceneChangeState = false;
        }, NGUIText.Alignment.Center);
        _materialPopup.gameObject.SetActive(true);
        _materialPopup.setMaterialData(SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.item_info, null);
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "OnClickMaterial");
    }

    /// <summary>
    /// Swaps the island layer for the event layer and hides the menu buttons. The scene-change flag
    /// stays set until `OnCloseEvent` clears it, so the menu handlers stay inert while the event
    /// view is open.
    /// </summary>
    public void OnClickEventButton()
    {
        if (!_EventButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        SetMenuButtonActive(false);
        SetEventData();
        IslandViewLayer.SetActive(false);
        EventViewLayer.SetActive(true);
        _messageWindow.gameObject.SetActive(true);
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "OnClickEventButton");
    }

    /// <summary>
    /// Reverses `OnClickEventButton`. The event layer is deactivated before `setCurrentIslandData`,
    /// so that method writes the island's info text rather than event text.
    /// </summary>
    public void OnCloseEvent()
    {
        _isSceneChangeState = false;
        _messageWindow.gameObject.SetActive(false);
        IslandViewLayer.SetActive(true);
        EventViewLayer.SetActive(false);
        SetMenuButtonActive(true);
        setCurrentIslandData();
    }

    /// <summary>
    /// Refreshes the island list before leaving, because the competition may have ended since the
    /// menu was built. The grid entries are redrawn from the new data.
    /// </summary>
    public void OnClickEventRankingButton()
    {
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "OnClickEventRankingButton");
        if (!_EventRankingButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        PlayOKSE();
        _isSceneChangeState = true;
        UpdateIslandList(delegate
        {
            setCurrentIslandData();
            foreach (int _islandId in _islandObjects.Keys)
            {
                IslandData _islandData = getIslandData(_islandId);
                if (_islandData == null)
                {
                    continue;
                }
                setIslandData(_islandObjects[_islandId], _islandData);
            }
            // With no competition left, the button is hidden and a closing notice is shown. Either
            // popup button clears the scene-change flag, so the menu becomes usable again.
            if (SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.competition_info.competitions == 0)
            {
                _EventRankingButton.gameObject.SetActive(false);
                SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("ISLAND_EVENT_CHECK_CLOSE"), delegate
                {
                    _isSceneChangeState = false;
                }, delegate
                {
                    _isSceneChangeState = false;
                }, "NormalPopupView_B");
            }
            else
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_EVENT_DAY);
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_EVENT_EVERY);
                // On the first visit the event-button tutorial texture is shown, and the scene
                // changes only when it is dismissed. Later visits go straight to EventRanking.
                if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_EVENT_BUTTON) == 0)
                {
                    SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_EVENT_BUTTON, delegate
                    {
                        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("EventRanking");
                    });
                }
                else
                {
                    SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("EventRanking");
                }
            }
        });
    }

    /// <summary>
    /// Fills the event view from one `EventData`. It sets remaining time, reward icon, progress
    /// bar, the claim or completed marker, and the message text.
    /// </summary>
    private void SetEventDetail(EventData _eventData)
    {
        System.DateTime dateTime;
        // Remaining time is `end_time` minus local now. A span of 2 days 5 hours shows
        // `timeSpen.Days`=2 and `timeSpen.Hours`=5 in the day and hour formats.
        System.DateTime.TryParse(_eventData.end_time, out dateTime);
        System.TimeSpan timeSpen = dateTime.Subtract(System.DateTime.Now);

        _eventLabel.text = string.Format(Localization.Get("TEXT_30203"), (string.Format(Localization.Get("DAY_FORMAT"), timeSpen.Days) + string.Format(Localization.Get("HOUR_FORMAT"), timeSpen.Hours)));

        Texture itemTexture = null;
        switch (_eventData.reward.kind)
        {
            case "gold":
                itemTexture = Resources.Load<Texture>("Textures/Shop/shop_icon_general_001");
                break;
            case "zoidsnium":
                itemTexture = Resources.Load<Texture>("Textures/Shop/shop_icon_general_015");
                break;
            case "material":
                // Material icons use a two-digit id (7 becomes "07"), and telmerio icons a
                // six-digit id (7 becomes "000007"). Kinds not listed leave the texture null.
                itemTexture = Resources.Load<Texture>(string.Format("Textures/Materials/icon_material_b_{0:D2}", _eventData.reward.id));
                break;
            case "telmerio":
                itemTexture = Resources.Load<Texture>(string.Format("Textures/Common/ModelIcon/modelicon_{0:D6}", _eventData.reward.id));
                break;
        }
        _eventRewardTexture.mainTexture = itemTexture;
        _eventRewardTexture.MakePixelPerfect();

        // Progress is value/goal in floats. For example, 30/40 gives a bar of 0.75, and any value
        // at or above the goal gives 1 or more, which enables the claim state below.
        _eventScrollBar.barSize = (float)_eventData.value / (float)_eventData.goal;
        _receiveEventReward.gameObject.SetActive(false);
        _eventCompleted.gameObject.SetActive(false);
        // Only one of the two markers can be shown. "Receive" appears when the goal is reached and
        // the reward is unclaimed (`got` == 0); "completed" appears when it is already claimed.
        if (_eventScrollBar.barSize >= 1)
        {
            if (_eventData.reward.got == 0)
            {
                _receiveEventReward.gameObject.SetActive(true);
            }
            else
            {
                _eventCompleted.gameObject.SetActive(true);
            }
        }
        _islandDetailText.text = _eventData.message;
    }

    /// <summary>
    /// Shows the first event whose mode equals the selected mode. If none matches, the event view
    /// keeps whatever it showed before.
    /// </summary>
    private void SetEventData()
    {
        foreach (EventData _eventData in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.events)
        {
            if (_eventData.mode != (int)_selectedBlue)
            {
                continue;
            }
            SetEventDetail(_eventData);
            break;
        }
    }

    /// <summary>
    /// Like the other menu handlers, it ignores taps on a disabled button or during a pending scene
    /// change, then sets the scene-change flag before leaving.
    /// </summary>
    public void OnClickAchievement()
    {
        if (!_AchievementButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Achievement");
    }

    public void OnClickPresentBox()
    {
        if (!_PresentBoxButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Present");
    }

    public void OnClickHangar()
    {
        if (!_HangarButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        // Resets the hangar selection to the first slot before entering the Hangar scene.
        SingletonMonoBehaviour<HangerVo>.Instance.selectHangerNo = 0;
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Hanger");
    }

    public void OnClickHunting()
    {
        if (!_HuntingButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        // Two analytics events, per day and every time, are sent before leaving for the battle
        // setup scene.
        SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BATTLE_DAY);
        SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BATTLE_EVERY);
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("ShieldTelmerioSetting");
    }

    public void OnClickHuntingLog()
    {
        if (!_HuntingLogButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("HuntingLog");
    }

    public void OnClickMechabonica()
    {
        if (!_MechabonicaButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Mechabonica");
    }

    public void OnClickConfig()
    {
        if (!_ConfigButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Config");
    }

    public void OnClickShop()
    {
        if (!_ShopButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        if (_isLockButtonForTutorial)
        {
            return;
        }
        PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.Top);
    }

    public void OnClickShopGeneral()
    {
        if (!_ShopButton.isEnabled)
        {
            return;
        }
        if (_isSceneChangeState)
        {
            return;
        }
        _isSceneChangeState = true;
        if (_isLockButtonForTutorial)
        {
            return;
        }
        PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.General);
    }

    /// <summary>
    /// The UI panel stays hidden until `InitialAPICall` has fetched and applied the island data.
    /// The panel is shown again in its callback, after the first island is drawn.
    /// </summary>
    private void Start()
    {
        _uiPanel.gameObject.SetActive(false);
        SingletonMonoBehaviour<TelmerioUtil>.Instance.setFadeScale(0f);
        SingletonMonoBehaviour<TelmerioUtil>.Instance.setPrevSceneName(Application.loadedLevelName);
        if (isMobile || isWinDebug)
        {
            // The load begun in Awake may still be running: the music starts when it finishes.
            SoundController.getInstance().LoadResource(SoundController.SOUND.BGM_Island, () => SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Island, 1f, false));
        }
        SoundController.getInstance().LoadResource(SoundController.SOUND.SE01_SE_OK);
        SoundController.getInstance().LoadResource(SoundController.SOUND.SE02_SE_Cancel);
        SoundController.getInstance().LoadResource(SoundController.SOUND.SE36_Get_Material_2);
        // Announces the Island scene to the connected counterpart. Mobile builds use the
        // `GCConnector` queue; other builds use the base class message queue.
        if (!isMobile)
        {
            SendApplicationMessageToSmartphoneQueue("Island", true);
        }
        else
        {
            SingletonMonoBehaviour<GCConnector>.Instance.GCSendMessageQueue("Island", true);
        }
        // Runs once the server data is in. It starts the scene-in animation and the startup popup
        // chain, draws the current island and arrows, shows the panel, and begins the periodic
        // refresh.
        InitialAPICall(delegate
        {
            StartSceneInAnimation();
            PurchaseResumptionPop();
            setCurrentIslandData();
            setArrowDisplay();
            _uiPanel.gameObject.SetActive(true);
            StartCoroutine("UpdateIslandZoidsnium");
        });
    }

    /// <summary>
    /// First step of the startup popup chain. With no unfinished purchase, it goes straight to the
    /// login bonus popup.
    /// </summary>
    private void PurchaseResumptionPop()
    {
        PaymentInterruptionData data = PaymentInterruptionData.Get();

        // An unfinished purchase is resumed through `PaymentManager`. If its initialization
        // reports failure, nothing else runs, so the rest of the popup chain is not started this
        // time.
        if (!data.FinishedFlag)
        {
            PaymentManager manager = new PaymentManager();
            manager.Setting();
            manager.Initialize((init) =>
            {
                if (!init)
                {
                    return;
                }
                // Shows a waiting popup and closes it through the first callback. The second
                // callback receives the finish state: 0 reloads the Island scene, while 1 and 2
                // continue with the login bonus popup.
                System.Action popview = () =>
                {
                    GameObject popObj = SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("PRODUCTS_RESUME_WAITING_TEXT"), null, null, "NormalPopupView_ProgramHandling");
                    manager.PurchaseResumption(() =>
                    {
                        popObj.GetComponentInChildren<PopupViewController>().ClosePopupView();
                    }, (FinishSatte) =>
                    {
                        if (FinishSatte == 0)
                        {
                            SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Island");
                        }
                        else if (FinishSatte == 1)//返金
                        {
                            LoginBonusInformationPopup();
                        }
                        else if (FinishSatte == 2)//未知
                        {
                            LoginBonusInformationPopup();
                        }
                    });
                };
                //ポップアップ出してから再開作業に入る
                SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("PRODUCTS_RESUME_START"), popview, popview, "NormalPopupView_B");
            });
            return;
        }
        LoginBonusInformationPopup();
    }

    /// <summary>
    /// Shows the login bonus when its count is nonzero, as "count name" followed by a newline.
    /// Either button zeroes the count in the shared data and moves on to the support popup.
    /// </summary>
    private void LoginBonusInformationPopup()
    {
        string loginBonusInfomation = string.Empty;
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.login_info.login_bonus.num != 0)
        {
            // Note the swapped placeholders: the number comes first. A bonus of 100 named gold
            // renders as "100 gold".
            loginBonusInfomation += string.Format("{1} {0}\n", SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.login_info.login_bonus.name, SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.login_info.login_bonus.num);
        }
        if (!string.IsNullOrEmpty(loginBonusInfomation))
        {
            SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format(Localization.Get("LOGINBONUS_TEXT"), loginBonusInfomation), delegate
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.login_info.login_bonus.num = 0;
                SupportTelmerioInformationPopup();
            }, delegate
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.login_info.login_bonus.num = 0;
                SupportTelmerioInformationPopup();
            }, "NormalPopupView_A");
        }
        else
        {
            SupportTelmerioInformationPopup();
        }
    }

    /// <summary>
    /// Shows how many supports arrived and the zoidsnium they added, when `support_num` is above
    /// zero. Closing it zeroes the count and continues with the hunting notice.
    /// </summary>
    private void SupportTelmerioInformationPopup()
    {
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.support_info.support_num > 0)
        {
            SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format(Localization.Get("support_result"), SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.support_info.support_num, SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.support_info.add_zoidsnium), delegate
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.support_info.support_num = 0;
                HuntingNotifyInformationPopup();
            }, delegate
            {
                SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.support_info.support_num = 0;
                HuntingNotifyInformationPopup();
            }, "NormalPopupView_A");
        }
        else
        {
            HuntingNotifyInformationPopup();
        }
    }

    /// <summary>
    /// Builds a scrolling hunting report when `current_rate` is nonzero. Both buttons share the
    /// same logic: the first time, they show the battle-damage tutorial and set its flag. Each path
    /// zeroes `current_rate` before continuing to the new-island popup.
    /// </summary>
    private void HuntingNotifyInformationPopup()
    {
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_info.current_rate != 0)
        {
            GameObject _view = SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Empty, delegate
            {
                if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_DAMAGE) == 0)
                {
                    SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_BATTLE_DAMAGE, delegate
                    {
                        SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_DAMAGE, null);
                        SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_info.current_rate = 0;
                        ReleseNewIslandPop();
                    });
                    SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0070, true);
                }
                else
                {
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_info.current_rate = 0;
                    ReleseNewIslandPop();
                }
            }, delegate
            {
                if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_DAMAGE) == 0)
                {
                    SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_BATTLE_DAMAGE, delegate
                    {
                        SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_DAMAGE, null);
                        SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_info.current_rate = 0;
                        ReleseNewIslandPop();
                    });
                    SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0070, true);
                }
                else
                {
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_info.current_rate = 0;
                    ReleseNewIslandPop();
                }
            }, "NormalPopupView_SubTitleScroll");
            // Every row below is a clone of the popup's `SubTitleLabel`, parented to its Scroll
            // object. The template itself is left as it is.
            GameObject _scroll = _view.transform.FindChild("PopupView").FindChild("Scroll").gameObject;
            UILabel _subText = _scroll.transform.FindChild("SubTitleLabel").gameObject.GetComponent<UILabel>();
            // `i` is the y position of the next row. Rows are 38 units apart and a result row
            // takes 114 (38*3). For example, the header sits at 0, and the first log entry then
            // takes -38 (separator), -76 (title), -114 (result) and -228 (reward). The next entry
            // starts at -266.
            int i = 0;

            UILabel _object = (Instantiate(_subText.gameObject) as GameObject).GetComponent<UILabel>();
            UIWidget _widget = _object.GetComponent<UIWidget>();
            _widget.SetRect(0, 0, 550, 85);
            _object.text = string.Format(Localization.Get("HUNTING_INFORMATION_ISLAND_RATE"), SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_info.last_rate, SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_info.current_rate);
            _object.alignment = NGUIText.Alignment.Left;
            _object.transform.parent = _scroll.transform;
            _object.transform.localPosition = new Vector3(0, i, 0);
            _object.transform.localScale = Vector3.one;
            i -= 38;

            // Each log entry adds a separator, a title with the island name, a result row, and
            // then either a reward row or a guide row.
            foreach (Telmerio.Network.DataType.HuntingInfoLog _huntingInfoLog in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_info.log)
            {
                UILabel _line = (Instantiate(_subText.gameObject) as GameObject).GetComponent<UILabel>();
                UIWidget _lineWidget = _line.GetComponent<UIWidget>();
                _lineWidget.SetRect(0, 0, 680, 85);
                _line.text = "---------------------------------------------";
                _line.transform.parent = _scroll.transform;
                _line.transform.localPosition = new Vector3(0, i, 0);
                _line.transform.localScale = Vector3.one;
                i -= 38;

                UILabel _label = (Instantiate(_subText.gameObject) as GameObject).GetComponent<UILabel>();
                UIWidget _labelWidget = _label.GetComponent<UIWidget>();
                _labelWidget.SetRect(0, 0, 680, 85);
                _label.text = string.Format(Localization.Get("HUNTING_INFORMATION_ISLAND_TITLE"), _huntingInfoLog.island_name);
                _label.transform.parent = _scroll.transform;
                _label.transform.localPosition = new Vector3(0, i, 0);
                _label.transform.localScale = Vector3.one;
                i -= 38;

                // `dmg_status` 1 picks the win text and the reward row. Any other value picks the
                // lose text and the guide row.
                string _dmgStatus = string.Empty;
                if (_huntingInfoLog.dmg_status == 1)
                {
                    _dmgStatus = Localization.Get("HUNTING_INFORMATION_LOG_WIN");
                }
                else
                {
                    _dmgStatus = Localization.Get("HUNTING_INFORMATION_LOG_LOSE");
                }

                // The elapsed time since the log date is shown in its largest nonzero unit. For
                // example, 1 day 3 hours shows 1 day, and 0 days 0 hours 5 minutes shows 5
                // minutes. `DateTime.Parse` throws on a date string it cannot read.
                string _time = _huntingInfoLog.date;
                System.DateTime _dateTime = System.DateTime.Parse(_huntingInfoLog.date);
                System.TimeSpan _pastTime = System.DateTime.Now.Subtract(_dateTime);
                if (_pastTime.Days != 0)
                {
                    _time = string.Format(Localization.Get("HUNTING_LOG_PAST_TIME_DAYS"), _pastTime.Days);
                }
                else if (_pastTime.Hours != 0)
                {
                    _time = string.Format(Localization.Get("HUNTING_LOG_PAST_TIME_HOURS"), _pastTime.Hours);
                }
                else if (_pastTime.Minutes != 0)
                {
                    _time = string.Format(Localization.Get("HUNTING_LOG_PAST_TIME_MINUTES"), _pastTime.Minutes);
                }
                else
                {
                    _time = string.Format(Localization.Get("HUNTING_LOG_PAST_TIME_SECONDS"), _pastTime.Seconds);
                }

                UILabel _resultRow = (Instantiate(_subText.gameObject) as GameObject).GetComponent<UILabel>();
                UIWidget _resultRowWidget = _resultRow.GetComponent<UIWidget>();
                _resultRowWidget.SetRect(0, 0, 550, 85);
                _resultRow.text = string.Format(Localization.Get("HUNTING_INFORMATION_ISLAND_RESULT"), _dmgStatus, _huntingInfoLog.hunter_name, _time);
                _resultRow.alignment = NGUIText.Alignment.Left;
                _resultRow.spacingY = 10;
                _resultRow.transform.parent = _scroll.transform;
                _resultRow.transform.localPosition = new Vector3(0, i, 0);
                _resultRow.transform.localScale = Vector3.one;
                i -= 38 * 3;

                if (_huntingInfoLog.dmg_status == 1)
                {
                    UILabel _rewardRow = (Instantiate(_subText.gameObject) as GameObject).GetComponent<UILabel>();
                    UIWidget _rewardRowWidget = _rewardRow.GetComponent<UIWidget>();
                    _rewardRowWidget.SetRect(0, 0, 550, 85);
                    _rewardRow.text = string.Format(Localization.Get("HUNTING_INFORMATION_ISLAND_REWARD"), _huntingInfoLog.reward_datas.item_name, _huntingInfoLog.reward_datas.num);
                    _rewardRow.alignment = NGUIText.Alignment.Left;
                    _rewardRow.transform.parent = _scroll.transform;
                    _rewardRow.transform.localPosition = new Vector3(0, i, 0);
                    _rewardRow.transform.localScale = Vector3.one;
                }
                else
                {
                    UILabel _rewardRow = (Instantiate(_subText.gameObject) as GameObject).GetComponent<UILabel>();
                    UIWidget _rewardRowWidget = _rewardRow.GetComponent<UIWidget>();
                    _rewardRowWidget.SetRect(0, 0, 680, 85);
                    _rewardRow.text = string.Format(Localization.Get("HUNTING_INFORMATION_ISLAND_GUIDE"));
                    _rewardRow.transform.parent = _scroll.transform;
                    _rewardRow.transform.localPosition = new Vector3(0, i, 0);
                    _rewardRow.transform.localScale = Vector3.one;
                }
                i -= 38;
            }
            // Deactivating and reactivating the popup runs its components' `OnDisable`/`OnEnable`
            // again, after all the rows have been added.
            _view.SetActive(false);
            _view.SetActive(true);
        }
        else
        {
            ReleseNewIslandPop();
        }
    }

    /// <summary>
    /// Lists islands whose `new_release` is 1, grouped as smart or cloud, in one popup. Either
    /// button then continues to `TutorialPopupEvent`. Without new islands it goes straight there.
    /// </summary>
    private void ReleseNewIslandPop()
    {
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ExecuteIsland ] CheckReleaseNewIslad");
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list.Where((d) => d.new_release == 1).Count() > 0)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ExecuteIsland ] NewIslandOpen");
            // The grouping here uses the id, not the `type` field. Ids whose thousands digit is 2
            // or 3 (for example 2005 or 3010) count as cloud, and all others (for example 1005)
            // count as smart.
            List<string> smartList = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list.Where((d) => d.id / 1000 != 2 && d.id / 1000 != 3 && d.new_release == 1).Select((d) => d.island_name).ToList();
            List<string> cloudList = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list.Where((d) => (d.id / 1000 == 2 || d.id / 1000 == 3) && d.new_release == 1).Select((d) => d.island_name).ToList();
            StringBuilder sb = new StringBuilder();
            if (smartList.Count > 0)
            {
                sb.AppendFormat("{0}\n", Localization.Get("SMART_ISLAND_TEXT"));
                foreach (string islandName in smartList)
                {
                    sb.AppendFormat("  {0}\n", string.Format(Localization.Get("RESULT_RELEASED_ISLAND_MESSAGE"), islandName));
                }
                sb.Append("\n");
            }
            if (cloudList.Count > 0)
            {
                sb.AppendFormat("{0}\n", Localization.Get("CLOUD_ISLAND_TEXT"));
                foreach (string islandName in cloudList)
                {
                    sb.AppendFormat("  {0}\n", string.Format(Localization.Get("RESULT_RELEASED_ISLAND_MESSAGE"), islandName));
                }
            }
            System.Action _callback = () =>
            {
                TutorialPopupEvent();
            };

            GameObject returnObj = SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(sb.ToString(), _callback, _callback, "NormalPopupView_B");
            // The popup's label is reached by path and left-aligned, and it is tinted with RGB (0,
            // 255, 253) scaled to 0–1.
            UILabel contents = returnObj.transform.FindChild("PopupView/SubTitleLabel").GetComponent<UILabel>();
            contents.alignment = NGUIText.Alignment.Left;
            contents.color = new Color((0.0f / 255.0f), (255.0f / 255.0f), (253.0f / 255.0f));
        }
        else
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ExecuteIsland ] NotReleaseNewIsland");
            TutorialPopupEvent();
        }
    }

    /// <summary>
    /// イベントバトルチュートリアルポップアップ表示
    /// </summary>
    private void TutorialPopupEvent()
    {
        //バトルの被弾チュートリアスの次にイベントバトルチュートリアルを出す
        if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_EVENT_MISSION) == 0 && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_DAMAGE) == 1)
        {
            // The mission tutorial is shown only after the battle-damage tutorial has been done.
            // When it closes, its flag is set and the roulette tutorial follows, setting its own
            // flag when it in turn closes.
            SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_EVENT_MISSION, delegate
            {
                SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_EVENT_MISSION, null);

                SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_EVENT_ROULETTE, delegate
                {
                    SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_EVENT_ROULETTE, null);
                });

                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0090, true);
            });
            // This analytics event is sent as soon as the mission tutorial opens, and the 0090
            // event is sent once it closes.
            SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0080, true);
        }
    }

    /// <summary>
    /// Restarts `CoApiCallback` by name, so each call cancels a pass still running from an earlier
    /// call.
    /// </summary>
    private void ApiCallback()
    {
        StopCoroutine("CoApiCallback");
        StartCoroutine("CoApiCallback");
    }

    /// <summary>
    /// Rebuilds the grid and loads the island icons. The current island's icon is requested first.
    /// Every other island in `island_list`, of either mode, is then started one per frame, and the
    /// main-island click handler is added last.
    /// </summary>
    private IEnumerator CoApiCallback()
    {
        // The shared texture list is replaced, so textures registered by an earlier pass are
        // dropped before they are loaded again.
        SingletonMonoBehaviour<TelmerioUtil>.Instance._islandTextures = new List<TelmerioUtil.IslandTextureInfo>();
        setBlueDisplay(_selectedBlue);
        IslandData currentntIslandData = getIslandData(UserSaveData.GetCurrentIslandId((int)_selectedBlue));
        // Unreleased islands (`release_status` 0) load the "_off" variant of their resource path.
        StartCoroutine(AsyncSettingIslandIcon(currentntIslandData, currentntIslandData.release_status == 0 ? "_off" : string.Empty));
        yield return null;

        foreach (var _islandData in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list)
        {
            if (currentntIslandData.id == _islandData.id)
            {
                continue;
            }
            StartCoroutine(AsyncSettingIslandIcon(_islandData, _islandData.release_status == 0 ? "_off" : string.Empty));
            yield return null;
        }
        StartCoroutine(AssetBundleLoadFinishWait_IslandButtonEventAddition());
    }

    /// <summary>
    /// Loads one island texture through `ResourceLoader` and polls each frame until the callback
    /// has stored it. It then records the texture by island id in the shared list and redraws the
    /// grid entry, plus the main island if this is the current one.
    /// </summary>
    private IEnumerator AsyncSettingIslandIcon(IslandData _islandData, string _offPrefix)
    {
        Texture iconTexture = null;
        SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(string.Format("Textures/Island/{0}{1}", _islandData.resource, _offPrefix), (Object bundleObj) =>
        {
            iconTexture = bundleObj as Texture;
        }, true, false);
        while (iconTexture == null)
        {
            yield return null;
        }
        TelmerioUtil.IslandTextureInfo info = new TelmerioUtil.IslandTextureInfo();
        info.texture = iconTexture;
        info.id = _islandData.id;
        SingletonMonoBehaviour<TelmerioUtil>.Instance._islandTextures.Add(info);
        // Islands of the other mode have no grid entry. Their texture is still recorded, but
        // nothing is redrawn.
        if (!_islandObjects.ContainsKey(_islandData.id))
        {
            yield break;
        }
        setIslandData(_islandObjects[_islandData.id], _islandData);
        // The current island is looked up again here, because the user may have swiped while the
        // texture was loading.
        IslandData currentntIslandData = getIslandData(UserSaveData.GetCurrentIslandId((int)_selectedBlue));
        if (_islandData.id == currentntIslandData.id)
        {
            setIslandData(_mainIsland, _islandData);
        }
    }

    /// <summary>
    /// Waits until no HTTP request is in progress, then adds `selectIsland` as a click handler on
    /// the main island's `UIEventTrigger`.
    /// </summary>
    private IEnumerator AssetBundleLoadFinishWait_IslandButtonEventAddition()
    {
        while (Telmerio.HttpConnection.HTTPRequestControl.Instance.isConnection)
        {
            yield return null;
        }
        UIEventTrigger _button = _mainIsland.GetComponent<UIEventTrigger>();
        EventDelegate.Add(_button.onClick, delegate ()
        {
            selectIsland();
        });
    }

    /// <summary>
    /// Fetches the island list, copies user values into `UserDatas`, sets button visibility and
    /// tutorial locks, starts the icon loading, and checks the limited roulette. `_callback` runs
    /// only after that roulette check answers.
    /// </summary>
    public void InitialAPICall(System.Action _callback = null)
    {
        UpdateIslandList(delegate
        {
            SingletonMonoBehaviour<TelmerioUtil>.Instance.isReleasedCloudIsland = false;
            foreach (var _islandData in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list)
            {
                // Cloud mode is offered only if at least one island of type 1 is released. The
                // flag is reset first, so a stale true does not survive a refresh.
                if (_islandData.type == 1 && _islandData.release_status == 1)
                {
                    SingletonMonoBehaviour<TelmerioUtil>.Instance.isReleasedCloudIsland = true;
                    break;
                }
            }
            _cloudIsland.gameObject.SetActive(SingletonMonoBehaviour<TelmerioUtil>.Instance.isReleasedCloudIsland);
            // Gold and `max_energy` are stored as strings in `UserDatas`. `UpdateZoidsniumView`
            // parses `max_energy` back with `long.Parse`.
            SingletonMonoBehaviour<UserDatas>.Instance.user_info.g_connect = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.g_connect;
            SingletonMonoBehaviour<UserDatas>.Instance.user_info.user_name = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.user_name;
            SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.gold.ToString();
            SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.energy;
            SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.max_energy.ToString();

            //Hunting
            SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingCost.expense = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.hunting_cost.expense;

            //バトルチュートリアル開始できるかどうかを判定
            if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_EVOLUTION_FINISHED) == 1 && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_CONQUEST) == 0 && SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.max_energy <= 1500)
            {
                // The island tutorial lock applies when the evolution tutorial is done, the
                // conquest tutorial is not, and `max_energy` is at most 1500.
                LockUI_ForIslandTutorial();
            }
            SetEventData();
            // The event button appears when the `events` array has any entry, and the ranking
            // button when `competitions` is nonzero.
            _isOpenEvent = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.events.Length != 0;
            _EventButton.gameObject.SetActive(_isOpenEvent);
            _isOpenCompetitionEvent = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.competition_info.competitions != 0;
            _EventRankingButton.gameObject.SetActive(_isOpenCompetitionEvent);

            // `can_hunting` enables both hunting buttons. The first time hunting becomes
            // available, the battle-release tutorial texture is shown and an analytics event is
            // sent.
            bool _active = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.can_hunting != 0;
            _HuntingButton.isEnabled = _active;
            _HuntingLogButton.isEnabled = _active;
            if (_active && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_RELEASE) == 0)
            {
                SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_BATTLE_RELEASE, delegate
                {
                });
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0010, true);
            }

            UpdateZoidsniumView();
            ApiCallback();
            _UserGold.text = TelmerioUtil.getLimitOverCheckedStringTelmerioGold(SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.gold);
            // The information banner needs non-empty `banner_info` and the conquest tutorial flag
            // set to 1.
            if (SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.banner_info != null && SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.banner_info.Length > 0 && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_CONQUEST) == 1)
            {
                _InfomationBanner.SetActive(true);
            }
            else
            {
                _InfomationBanner.SetActive(false);
            }
            // `ShopVo` is only used here to ask about the limited roulette. Its answer switches
            // the exclamation mark on the shop button.
            ShopVo dummyShopVo = new ShopVo();
            dummyShopVo.GetLimitedRoulete(delegate
            {
                ShopButtonIconControl(dummyShopVo.limited_roulette == 1);
                if (_callback != null)
                {
                    _callback();
                }
            });
        });
    }

    /// <summary>
    /// Fetches `IslandService.getIslandList` with the session id and parses the reply into the
    /// shared `_islandMapDataVo`. The level label is updated each time.
    /// </summary>
    private void UpdateIslandList(System.Action _callback = null)
    {
        ConnectionSupport.SimpleRequest("IslandService.getIslandList", delegate (System.Collections.DictionaryEntry data)
        {

            SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.parseAMFCallbackObjects(data);

            _UserLevel.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.level.ToString();
            if (_callback != null)
            {
                _callback();
            }
        }, UserSaveData.GetSessionId());
    }

    /// <summary>
    /// Fetches the event status into the shared data and redraws the event view. The reward claim
    /// uses it to show the claimed state.
    /// </summary>
    private void UpdateEventStatus(System.Action _callback = null)
    {
        ConnectionSupport.SimpleRequest("EventService.getEventStatus", (System.Collections.DictionaryEntry _data) =>
        {
            SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.parseAMFCallbackObjects(_data);
            SetEventData();
            if (_callback != null)
            {
                _callback();
            }
        }, UserSaveData.GetSessionId());
    }

    private void UpdateZoidsniumView()
    {
        // For example, energy 1234 and `max_energy` "5000" give "1,234 / 5,000". The "#,0" format
        // groups thousands and still prints a zero as "0".
        _UserZoidsnium.text = string.Format("{0:#,0} / {1:#,0}", SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy, long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy));
    }

    /// <summary>
    /// Handles text commands in `recvMessage` on builds that are neither mobile nor Windows debug.
    /// Echo and disconnect messages are ignored without counting.
    /// </summary>
    private void UpdateTorraViaSequence()
    {
        if (!isMobile && !isWinDebug)
        {
            if (recvMessage != string.Empty)
            {
                string command = recvMessage;
                if (command.StartsWith("Island"))
                {
                    GCReceiveCount = 0;
                }
                else
                {
                    if (command == "GC Echo Request" || command == "GC Echo Reply" || command == "DisConnect")
                    {
                        return;
                    }
                    // Commands are "name;argument". For example, "SelectIsland;1005" stores island
                    // 1005 with type 1 and copies its `bg_type` and name. "StartMission;12" stores
                    // mission 12 and opens MissionDetail.
                    switch (command.Split(';')[0])
                    {
                        case "SelectIsland":
                            // `getIslandData` must find the id here, since its `bg_type` and name
                            // are read without a null check.
                            DataDelivery_Island_Mission.setData_IslandId(int.Parse(command.Split(';')[1]));
                            DataDelivery_Island_Mission.setData_IslandType(1);
                            IslandData _island = getIslandData(DataDelivery_Island_Mission.getData_IslandId());
                            DataDelivery_Island_Mission.setData_IslandBgType(_island.bg_type);
                            DataDelivery_Island_Mission.setData_IslandName(_island.island_name);
                            break;
                        case "StartMission":
                            DataDelivery_Island_Mission.setData_SelectMissionId(int.Parse(command.Split(';')[1]));
                            SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("MissionDetail");
                            break;
                    }
                    // Any other command, including one not matched by the switch, is counted.
                    GCReceiveCount++;
                }
            }
        }
    }

    /// <summary>
    /// Updates the badge of a menu button: the first child sprite named `InfoBG`. It is found even
    /// while inactive, because `GetComponentsInChildren` is called with true.
    /// </summary>
    public void SetInformationValue(UIButton _rootButton, string _value, bool dontCheckValue = false)
    {
        if (_rootButton != null)
        {
            UISprite[] _sprites = _rootButton.gameObject.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite _sprite in _sprites)
            {
                if (_sprite.name == "InfoBG")
                {
                    // With dontCheckValue the badge shows even for an empty value. Otherwise empty
                    // or "0" hides just the InfoBG badge, and a later count shows it again (it is
                    // found while hidden too).
                    if (dontCheckValue || (!string.IsNullOrEmpty(_value) && _value.ToInt() != 0))
                    {
                        _sprite.gameObject.SetActive(true);
                        UILabel _val = _sprite.gameObject.GetComponentInChildren<UILabel>();
                        _val.text = _value;
                    }
                    else
                    {
                        _sprite.gameObject.SetActive(false);
                    }
                    break;
                }
            }
        }
    }

    public void NotifyFinishTutorialStep()
    {
    }

    /// <summary>
    /// Shows or hides every menu button at once, and the cloud button with them. The event button
    /// is not touched here. The ranking button is only switched while a competition is open.
    /// </summary>
    public void SetMenuButtonActive(bool isActive)
    {
        _AchievementButton.gameObject.SetActive(isActive);
        _PresentBoxButton.gameObject.SetActive(isActive);
        _HangarButton.gameObject.SetActive(isActive);
        _HuntingButton.gameObject.SetActive(isActive);
        _HuntingLogButton.gameObject.SetActive(isActive);
        _ShopButton.gameObject.SetActive(isActive);
        _MechabonicaButton.gameObject.SetActive(isActive);
        _ConfigButton.gameObject.SetActive(isActive);
        _MaterialButton.gameObject.SetActive(isActive);
        _cloudButtonSprite.gameObject.SetActive(isActive);
        if (_isOpenCompetitionEvent)
        {
            _EventRankingButton.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Locks the menu for the first island tutorial. Every menu button is disabled, both pairs of
    /// arrows are hidden, swipes are blocked and the island touch hint is shown. Only tapping the
    /// island stays possible.
    /// </summary>
    public void LockUI_ForIslandTutorial()
    {
        _isLockButtonForTutorial = true;

        _AchievementButton.isEnabled = false;
        _PresentBoxButton.isEnabled = false;
        _HangarButton.isEnabled = false;
        _HuntingButton.isEnabled = false;
        _HuntingLogButton.isEnabled = false;
        _ShopButton.isEnabled = false;
        _MechabonicaButton.isEnabled = false;
        _ConfigButton.isEnabled = false;
        _MaterialButton.isEnabled = false;
        _EventButton.isEnabled = false;
        _EventRankingButton.isEnabled = false;

        _tutorialTouchIsland.SetActive(true);
        _IslandSelectArrowL.SetActive(false);
        _IslandSelectArrowR.SetActive(false);
        _leftArrow.gameObject.SetActive(false);
        _rightArrow.gameObject.SetActive(false);
        _isLockSwipe = true;
    }

    /// <summary>
    /// Locks the menu for the evolution tutorial. Unlike the island lock, Hangar stays enabled and
    /// its touch hint is shown, and island selection is blocked as well.
    /// </summary>
    public void LockUI_ForEvolutionTutorial()
    {
        _isLockButtonForTutorial = true;
        _isLockSelectIslandForTutorial = true;
        _islandTouchIcon.SetActive(false);
        _tutorialTouchHanger.SetActive(true);

        _AchievementButton.isEnabled = false;
        _PresentBoxButton.isEnabled = false;
        _HuntingButton.isEnabled = false;
        _HuntingLogButton.isEnabled = false;
        _ShopButton.isEnabled = false;
        _MechabonicaButton.isEnabled = false;
        _ConfigButton.isEnabled = false;
        _MaterialButton.isEnabled = false;
        _EventButton.isEnabled = false;
        _EventRankingButton.isEnabled = false;

        _IslandSelectArrowL.SetActive(false);
        _IslandSelectArrowR.SetActive(false);
        _leftArrow.gameObject.SetActive(false);
        _rightArrow.gameObject.SetActive(false);
        _isLockSwipe = true;

        //島を選択できないようにする処理
        IslandController _islandController = _mainIsland.GetComponent<IslandController>();
        // The main island's collider is disabled so taps miss it. `setCurrentIslandData` sets the
        // collider again each time an island is shown, based on `_isLockSelectIslandForTutorial`.
        if (_islandController != null && _islandController._islandTexture != null && _islandController._islandTexture.GetComponent<BoxCollider>() != null)
        {
            _islandController._islandTexture.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Runs every frame. It syncs the cloud button with `GConnect`, refreshes the badges, updates
    /// input, handles received commands, keeps the island-change hint on, and turns swipes into
    /// island changes.
    /// </summary>
    public override void UpdateMain()
    {
        if (!SingletonMonoBehaviour<UserDatas>.Instance.GConnect)
        {
            _cloudButtonSprite.spriteName = "menu_button_cloud_off_on";
            _cloudShopIcon.gameObject.SetActive(false);
        }
        else
        {
            _cloudButtonSprite.spriteName = "menu_button_cloud_on_on";
            _cloudShopIcon.gameObject.SetActive(true);
        }

        SetInformationValue(_AchievementButton, SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.icon_info.achievement.ToString());
        // The hangar badge adds two counters. For example, evolution 2 and hangar 3 show "5".
        SetInformationValue(_HangarButton, (SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.icon_info.evolution + SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.icon_info.hangar).ToString());
        // While a tutorial lock is on, the Mechabonica badge is hidden by passing an empty value.
        if (_MechabonicaButton.gameObject.GetActive())
        {
            if (!_isLockButtonForTutorial)
            {
                SetInformationValue(_MechabonicaButton, SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.icon_info.mechabonica.ToString());
            }
            else
            {
                SetInformationValue(_MechabonicaButton, string.Empty);
            }
        }
        SetInformationValue(_PresentBoxButton, SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.icon_info.present_box.ToString());
        SetInformationValue(_ShopButton, SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.icon_info.shop.ToString());
        // Passing an empty value hides these buttons' badges every frame.
        SetInformationValue(_HuntingLogButton, string.Empty);
        SetInformationValue(_EventButton, string.Empty);
        SetInformationValue(_EventRankingButton, string.Empty);
        SetInformationValue(_MaterialButton, string.Empty);
        SetInformationValue(_ConfigButton, string.Empty);

        cmnSystem.SetKeypadUpdateStates();
        cmnSystem.SetInputStatus(_mainCamera, 0.0027777778f, new Rect(330f, -206f, 310f, 120f));

        UpdateTorraViaSequence();
        // The island-change hint stays on until NextIsland or PrevIsland sets its flag. The banner
        // is switched on with it when there is banner data.
        if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_CONQUEST) == 1 && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_ISLAND_CHANGE) == 0)
        {
            _tutorialIslandChange.SetActive(true);
            if (_InfomationBanner.activeSelf == false && SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.banner_info != null && SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.banner_info.Length > 0)
            {
                _InfomationBanner.SetActive(true);
            }
        }
        // Swipes only move islands on mobile, and only when neither the swipe lock nor the
        // `TutorialTools` lock is set. A left swipe shows the next island and a right swipe the
        // previous one.
        if (isMobile)
        {
            CmnSystem.INPUTSTATUS _inputStatus = cmnSystem.GetInputStatus();
            if (_inputStatus == CmnSystem.INPUTSTATUS.SWIPE && !_isLockSwipe && !SingletonMonoBehaviour<TutorialTools>.Instance.isLock)
            {
                CmnSystem.DIRECTION _Direction = cmnSystem.GetSwipeDirection();
                if (_Direction == CmnSystem.DIRECTION.LEFT)
                {
                    NextIsland();
                }
                else if (_Direction == CmnSystem.DIRECTION.RIGHT)
                {
                    PrevIsland();
                }
            }
        }
    }

    /// <summary>
    /// Every 150 seconds it refetches the island list and redraws the current island and every grid
    /// entry. Ids no longer in the data are skipped.
    /// </summary>
    IEnumerator UpdateIslandZoidsnium()
    {
        while (true)
        {
            yield return new WaitForSeconds(150f);
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ExecuteIsland ] AutoUpdateIslandList");
            UpdateIslandList(delegate ()
            {
                setCurrentIslandData();
                foreach (int _islandId in _islandObjects.Keys)
                {
                    IslandData _islandData = getIslandData(_islandId);
                    if (_islandData == null)
                    {
                        continue;
                    }
                    setIslandData(_islandObjects[_islandId], _islandData);
                }
            });
        }
    }

    /// <summary>
    /// Moves one island forward in the current mode. At the last island the id stays the same, so
    /// no sound plays, but the display is still redrawn. The saved id is written before the redraw,
    /// because the display methods read it back.
    /// </summary>
    public void NextIsland()
    {
        if (_isSceneChangeState)
        {
            return;
        }
        if (!SingletonMonoBehaviour<TelmerioUtil>.Instance.enableClickTorraVia)
        {
            return;
        }
        int _targetId = UserSaveData.GetCurrentIslandId((int)_selectedBlue);
        int _updatedId = getTargetIslandId(_targetId, _selectedBlue, 1);
        if (_targetId != _updatedId)
        {
            PlayOKSE();
        }
        UserSaveData.SetCurrentIslandId(_updatedId, (int)_selectedBlue);
        setCurrentIslandData();
        setIslandTouchIconDisplay();
        setArrowDisplay();

        //キャンペーン案内終了
        if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_CONQUEST) == 1 && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_ISLAND_CHANGE) == 0)
        {
            SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_ISLAND_CHANGE, null);
            _tutorialIslandChange.SetActive(false);
        }
    }

    /// <summary>
    /// Mirror of `NextIsland` with offset -1. At the first island the id does not change.
    /// </summary>
    public void PrevIsland()
    {
        if (_isSceneChangeState)
        {
            return;
        }
        if (!SingletonMonoBehaviour<TelmerioUtil>.Instance.enableClickTorraVia)
        {
            return;
        }
        int _targetId = UserSaveData.GetCurrentIslandId((int)_selectedBlue);
        int _updatedId = getTargetIslandId(_targetId, _selectedBlue, -1);
        if (_targetId != _updatedId)
        {
            PlayOKSE();
        }
        UserSaveData.SetCurrentIslandId(_updatedId, (int)_selectedBlue);
        setCurrentIslandData();
        setIslandTouchIconDisplay();
        setArrowDisplay();

        //キャンペーン案内終了
        if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_CONQUEST) == 1 && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_ISLAND_CHANGE) == 0)
        {
            SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_ISLAND_CHANGE, null);
            _tutorialIslandChange.SetActive(false);
        }
    }

    /// <summary>
    /// Both arrows are hidden under the tutorial lock. Otherwise an arrow is hidden when stepping
    /// in its direction returns the same id. For example, with [101,102,103], island 101 hides the
    /// left arrow and 103 hides the right arrow.
    /// </summary>
    private void setArrowDisplay()
    {
        if (_isLockButtonForTutorial)
        {
            _leftArrow.gameObject.SetActive(false);
            _rightArrow.gameObject.SetActive(false);
            return;
        }
        _leftArrow.gameObject.SetActive(true);
        _rightArrow.gameObject.SetActive(true);

        int _targetId = UserSaveData.GetCurrentIslandId((int)_selectedBlue);
        int _updatedId = getTargetIslandId(_targetId, _selectedBlue, 1);
        if (_updatedId == _targetId)
        {
            _rightArrow.gameObject.SetActive(false);
        }
        _updatedId = getTargetIslandId(_targetId, _selectedBlue, -1);
        if (_updatedId == _targetId)
        {
            _leftArrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the old grid entries and creates one `IslandPrefab` for each island of the selected
    /// mode. Type 0 goes with smart and type 1 with cloud. The grid is then repositioned.
    /// </summary>
    private void resetIslandList(IslandData[] islandDatas)
    {
        foreach (KeyValuePair<int, GameObject> _obj in _islandObjects)
        {
            NGUITools.Destroy(_obj.Value.gameObject);
        }
        _islandObjects.Clear();

        foreach (IslandData _islandData in islandDatas)
        {
            if (_islandData.type == 0 && _selectedBlue == SELECTED_ISLAND_TYPE.SMART_BLUE || _islandData.type == 1 && _selectedBlue == SELECTED_ISLAND_TYPE.CLOUD_BLUE)
            {
                GameObject _GO = NGUITools.AddChild(_islandGrid.gameObject, Resources.Load<GameObject>("Prefabs/Island/IslandPrefab"));
                setIslandData(_GO, _islandData);
                _islandObjects.Add(_islandData.id, _GO);
            }
        }
        _islandGrid.Reposition();
    }

    /// <summary>
    /// The touch hint is shown only for a released current island. If the id is not found, it is
    /// left as it was.
    /// </summary>
    private void setIslandTouchIconDisplay()
    {
        IslandData _vo = getIslandData(UserSaveData.GetCurrentIslandId((int)_selectedBlue));
        if (_vo != null)
        {
            if (_vo.release_status == 1)
            {
                _islandTouchIcon.SetActive(true);
            }
            else
            {
                _islandTouchIcon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Draws the current island. It sets the name and cleared/total mission counts (or "?" and "-"
    /// if unreleased), the info or event text, the main island and the arrows. It then scrolls the
    /// grid to that island's entry.
    /// </summary>
    private void setCurrentIslandData()
    {
        IslandData _vo = getIslandData(UserSaveData.GetCurrentIslandId((int)_selectedBlue));
        if (_vo != null)
        {
            // Nothing is drawn until the grid holds this id, so `resetIslandList` must have run
            // for the current mode.
            if (!_islandObjects.ContainsKey(_vo.id))
            {
                return;
            }
            if (_vo.release_status == 1)
            {
                _islandName.text = string.Format(Localization.Get("ISLAND_NAME_LABEL"), _vo.island_name);
                _islandDominationPercentage.text = string.Format(Localization.Get("ISLAND_DOMINATION_LABEL"), _vo.mission_info.clear_count, _vo.mission_info.count);
            }
            else
            {
                _islandName.text = Localization.Get("QUESTION_MARK");
                _islandDominationPercentage.text = string.Format(Localization.Get("ISLAND_DOMINATION_LABEL"), "-", "-");
            }
            if (!EventViewLayer.activeSelf)
            {
                _islandDetailText.text = _vo.info;
            }
            else
            {
                SetEventData();
            }
            setIslandData(_mainIsland, _vo);
            setArrowDisplay();
            // The scroll view moves by minus the entry's x while the clip offset moves by plus x.
            // This brings the entry into the clipped view. For example, an entry at x=400 gives
            // position -400 and clip offset 400.
            _islandScrollView.transform.localPosition = new Vector3(_islandObjects[_vo.id].transform.localPosition.x * -1, 0, 0);
            UIPanel _panel = _islandScrollView.GetComponent<UIPanel>();
            _panel.clipOffset = new Vector2(_islandObjects[_vo.id].transform.localPosition.x, 0);
            // The grid entry of the current island is hidden, since `_mainIsland` shows it. All
            // other entries are shown.
            foreach (KeyValuePair<int, GameObject> _obj in _islandObjects)
            {
                if (_obj.Key == _vo.id)
                {
                    _obj.Value.SetActive(false);
                }
                else
                {
                    _obj.Value.SetActive(true);
                }
            }

            //島を選択できないようにする処理
            if (_isLockSelectIslandForTutorial)
            {
                // The collider state is set again after `setIslandData` has re-initialized the
                // main island, so an island switch does not undo the selection lock.
                IslandController _islandController = _mainIsland.GetComponent<IslandController>();
                if (_islandController != null && _islandController._islandTexture != null && _islandController._islandTexture.GetComponent<BoxCollider>() != null)
                {
                    _islandController._islandTexture.GetComponent<BoxCollider>().enabled = false;
                }
            }
            //島を選択できるようにする処理
            else
            {
                IslandController _islandController = _mainIsland.GetComponent<IslandController>();
                if (_islandController != null && _islandController._islandTexture != null && _islandController._islandTexture.GetComponent<BoxCollider>() != null)
                {
                    _islandController._islandTexture.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Hands the data to the object's `IslandController`. The object must carry that component.
    /// </summary>
    private void setIslandData(GameObject _obj, IslandData _islandData)
    {
        IslandController _islandController = _obj.GetComponent<IslandController>();
        _islandController.Initialize(_islandData);
    }

    /// <summary>
    /// Linear search of the shared island list. It returns null when the id is absent.
    /// </summary>
    IslandData getIslandData(int islandId)
    {
        foreach (IslandData _islandData in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.island_list)
        {
            if (_islandData.id == islandId)
            {
                return _islandData;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs when the main island is tapped. It collects the island's stored energy, and then either
    /// stays on the map or goes to the mission detail, depending on how full the island was.
    /// </summary>
    void selectIsland()
    {
        if (_isSceneChangeState)
        {
            return;
        }
        IslandData _islandData = getIslandData(UserSaveData.GetCurrentIslandId((int)_selectedBlue));
        GameObject _islandObject = _islandObjects[_islandData.id];
        // Only mobile builds refuse unreleased islands and the tutorial selection lock. Other
        // builds skip both checks.
        if (isMobile)
        {
            if (_islandData.release_status != 1)
            {
                return;
            }
            if (_isLockSelectIslandForTutorial)
            {
                return;
            }
        }
        _isSceneChangeState = true;
        // The fill rate decides the path. For example, 30/200 = 0.15 collects and stays on the
        // map, while 10/200 = 0.05 plays the OK sound and heads for the mission. With 0/0 the rate
        // is NaN, which is treated like a low fill.
        float rate = _islandData.accumulation_energy / _islandData.max_accumulation_energy;
        if (rate < 0.1f || float.IsNaN(rate))
        {
            PlayOKSE();
        }
        // The island data is handed to `DataDelivery_Island_Mission` only after the energy request
        // has answered.
        collectResources(delegate
        {
            DataDelivery_Island_Mission.setData_IslandId(_islandData.id);
            DataDelivery_Island_Mission.setData_IslandType(_islandData.type);
            DataDelivery_Island_Mission.setData_IslandBgType(_islandData.bg_type);
            DataDelivery_Island_Mission.setData_IslandName(_islandData.island_name);
            if (rate < 0.1f || float.IsNaN(rate))
            {
                // When the alert check returns true, `TutorialTools` stays locked until the
                // delegate given to the check runs. That delegate clears the lock and the
                // scene-change flag and deletes the delivered island data. When the check returns
                // false, the scene changes to MissionDetail.
                if (SingletonMonoBehaviour<AlertManager>.Instance.IslandTorraviaCheckIfFailedDisplayTorraviaAlertPopup(delegate
                {
                    _isSceneChangeState = false;
                    SingletonMonoBehaviour<TutorialTools>.Instance.isLock = false;
                    DataDelivery_Island_Mission.delete_IslandId();
                    DataDelivery_Island_Mission.delete_IslandType();
                    DataDelivery_Island_Mission.delete_IslandBgType();
                    DataDelivery_Island_Mission.delete_IslandName();
                }))
                {
                    SingletonMonoBehaviour<TutorialTools>.Instance.isLock = true;
                }
                else
                {
                    NotifyFinishTutorialStep();
                    SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("MissionDetail");
                }
            }
            else
            {
                // On the collect path the flag is cleared at once and the island is redrawn empty.
                _isSceneChangeState = false;
                _islandData.accumulation_energy = 0f;
                setIslandData(_islandObject, _islandData);
            }
        });
    }

    /// <summary>
    /// Plays the collect animation: the icon moves up to the counter, then grows to three times its
    /// size while fading out. It is reset and hidden afterwards, with swipes blocked for the whole
    /// sequence.
    /// </summary>
    IEnumerator CoSplashTelmerioNumeEffect()
    {
        _isLockSwipe = true;
        _splashIcon.gameObject.SetActive(true);
        float movetime = 0.3f;
        // The wait uses `movetime` (0.3 s) before the scale and fade tweens start.
        NGUIHelper.TweenPosition(_splashIcon, new Vector3(0, -284.0022f, 0), new Vector3(386, 42, 0), 0.2f, movetime);
        yield return new WaitForSeconds(movetime);
        float scaletime = 0.2f;
        NGUIHelper.TweenScale(_splashIcon, new Vector3(1, 1, 0), new Vector3(3, 3, 0), 0.0f, scaletime);
        NGUIHelper.TweenAlpha(_splashIcon, 1.0f, 0.0f, 0.0f, scaletime);
        yield return new WaitForSeconds(0.3f);
        // Scale and alpha are put back to 1 with zero-length tweens, so the next run starts from
        // the normal look.
        NGUIHelper.TweenScale(_splashIcon, new Vector3(1, 1, 0), new Vector3(1, 1, 0), 0.0f, 0.0f);
        NGUIHelper.TweenAlpha(_splashIcon, 1.0f, 1.0f, 0.0f, 0.0f);
        _splashIcon.gameObject.SetActive(false);
        _isLockSwipe = false;
        yield return null;
    }

    /// <summary>
    /// Asks `PlayerService.getIslandEnergy` for the current island and parses the reply into
    /// `collectResource`. When energy was gained, it updates the energy view, possibly plays the
    /// splash, and refetches the island list before calling `_callback`.
    /// </summary>
    private void collectResources(System.Action _callback = null)
    {
        IslandData _islandData = getIslandData(UserSaveData.GetCurrentIslandId((int)_selectedBlue));
        ConnectionSupport request = new ConnectionSupport("PlayerService.getIslandEnergy", new List<object>());
        request.AddRequestValues(UserSaveData.GetSessionId());
        request.AddRequestValues(_islandData.id);

        request.AddValueControlCallback(delegate (System.Collections.DictionaryEntry data)
        {
            SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.parseAMFCallbackObjects(data, collectResource);
            // With nothing gained, `_callback` runs straight away, without refreshing the list.
            if (collectResource.get_energy > 0)
            {
                SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy = collectResource.energy;
                UpdateZoidsniumView();
                // The rate comes from the island data read before this request, so the splash
                // matches the fill level the user tapped. At 0.1 or more, the sound, liquid effect
                // and icon animation play.
                float rate = _islandData.accumulation_energy / _islandData.max_accumulation_energy;
                if (rate >= 0.1f)
                {
                    SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE36_Get_Material_2);
                    if (_splashEffect != null)
                    {
                        GameObject.Destroy(_splashEffect);
                        _splashEffect = null;
                    }
                    GameObject _ef = Instantiate(Resources.Load("Prefabs/Effect/effect_liquid/effect_liquid")) as GameObject;
                    _ef.transform.parent = _splashEffectPosition.transform;
                    _ef.transform.position = _splashEffectPosition.transform.position + new Vector3(0, -1.0f, 0);
                    _splashEffect = _ef;
                    StartCoroutine(CoSplashTelmerioNumeEffect());
                }

                // `_callback` waits for the refreshed list, so callers see the new accumulation
                // values.
                UpdateIslandList(delegate ()
                {
                    setCurrentIslandData();
                    if (_callback != null)
                    {
                        _callback();
                    }
                });
            }
            else
            {
                if (_callback != null)
                {
                    _callback();
                }
            }
        });
        request.Run();
    }

    /// <summary>
    /// Toggles the child named "exclamation" on the shop button. It is set from the limited
    /// roulette check in `InitialAPICall`.
    /// </summary>
    private void ShopButtonIconControl(bool exclamationActive)
    {
        _ShopButton.gameObject.transform.FindChild("exclamation").gameObject.SetActive(exclamationActive);
    }
}
