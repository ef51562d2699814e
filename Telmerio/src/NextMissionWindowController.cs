/*
 * Drives the window after a mission, which offers a return to the island, the mission detail or a
 * retry, by tap or by swipe. Init registers touch callbacks with CmnSystem, builds a ButtonInfo
 * per choice and uses tutorial state to decide which choices are enabled. Each Goto method checks
 * its ButtonInfo, turns off further swipes and passes a scene name to GameManager. UpdateMain, run
 * each frame, shows retry once the result allows it. It also turns a swipe longer than 30 pixels,
 * measured by the touch callbacks, into a choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

public class NextMissionWindowController : BaseBehaviour
{
    /// <summary>
    /// Keeps a choice's enable flag and its arrow's visibility in step. Goto methods and swipe
    /// handling test the flag.
    /// </summary>
    class ButtonInfo
    {
        public bool enable { get; set; }
        public UISprite _arrow;

        public ButtonInfo(UISprite sprite)
        {
            enable = true;
            _arrow = sprite;
        }

        public void SetActive(bool active)
        {
            enable = active;
            _arrow.gameObject.SetActive(active);
        }

        public void StartDecideAnim()
        {
        }
    };

    [SerializeField]
    GameObject retryGameObject;
    [SerializeField]
    GameObject islandGameObject;
    [SerializeField]
    GameObject missionGameObject;
    [SerializeField]
    PopupViewController _retryFailedPopup;

    [SerializeField]
    UISprite _retryArrow;
    [SerializeField]
    UISprite _islandArrow;
    [SerializeField]
    UISprite _missionArrow;

    //気持ち悪いけど対症療法的な処置
    private Texture SettingBGTexture;

    /// <summary>
    /// Created in Init, so tapping or UpdateMain before Init finds these null.
    /// </summary>
    ButtonInfo _retryButton;
    ButtonInfo _islandButton;
    ButtonInfo _missionButton;

    bool _enableSwipe = true;

    bool _isWin;
    private Vector3 TouchStartPosition = Vector3.zero;
    /// <summary>
    /// Screen-pixel distance between the last press and release, reset to 0 on each press.
    /// </summary>
    private float TouchSwipeMag = 0;

    void TouchDown()
    {
        TouchSwipeMag = 0;
        TouchStartPosition = Input.mousePosition;
    }

    void TouchMove()
    {

    }

    void TouchUp()
    {
        TouchSwipeMag = (TouchStartPosition - Input.mousePosition).magnitude;
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ NextMissionWindoe ] TouchUp SwipeMag:" + TouchSwipeMag);
    }

    /// <summary>
    /// Puts SettingBGTexture, the texture Init stores, on the child "PopUpBase(Sprite)". If that
    /// child is missing, FindChild returns null and GetComponent throws.
    /// </summary>
    void Awake()
    {
        base.Awake();
        UITexture spriteBG = transform.FindChild("PopUpBase(Sprite)").GetComponent<UITexture>();
        spriteBG.mainTexture = SettingBGTexture;
    }

    static Action adt;
    static Action adu;

    public void Init(CmnSystem cmn, Texture bgTexture, bool isWin )
    {
        // TouchDown and TouchUp feed TouchSwipeMag, which UpdateMain checks.
        cmn.addTouchDownDelegate(new Action(TouchDown));
        cmn.addStationaryDelegate(new Action(TouchMove));
        cmn.addTouchUpDelegate(new Action(TouchUp));

        _retryButton = new ButtonInfo(_retryArrow);
        _islandButton = new ButtonInfo(_islandArrow);
        _missionButton = new ButtonInfo(_missionArrow);
        _isWin = isWin;

        _enableSwipe = true;

        // Retry starts hidden and disabled. Only UpdateMain turns it on.
        retryGameObject.SetActive(false);
        _retryButton.SetActive(false);

        SettingBGTexture = bgTexture;

        // Until the mission tutorial sequence is finished, a win leaves only the island choice and
        // marks the sequence finished. A loss disables island and mission, so only retry can
        // become usable. After the sequence both island and mission are enabled.
        if (!SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceFinished(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION))
        {   
            if (isWin)
            {
                _missionButton.SetActive(false);
                _retryButton.SetActive(false);
                SingletonMonoBehaviour<TutorialTools>.Instance.finishTutorialSequence(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_MISSION);
            }
            else
            {
                _missionButton.SetActive(false);
                _islandButton.SetActive(false);
            }
        }
        else
        {
            _missionButton.SetActive(true);
            _islandButton.SetActive(true);
        }

        // A Count is never negative, so this test rests on the conquest tutorial flag alone. While
        // that flag is 0, mission stays disabled whatever the branch above set.
        if (SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas.Count >= 0
            && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_CONQUEST) == 0)
        {
            _missionButton.SetActive(false);
        }
    }

    /// <summary>
    /// Goes home. A result carrying a unit name passes through ResultTelmerio, and island type 1 goes
    /// to ReturnTelmerio unless isWinDebug is set.
    /// </summary>
    public void GotoIsland()
    {
        // Both taps and swipes pass through this guard.
        if (!_islandButton.enable)
        {
            return;
        }

        _islandButton.StartDecideAnim();

        PlayOKSE();

        // Stops UpdateMain from starting a second move by swipe. Only Init turns it back on.
        _enableSwipe = false;
        // Records the destination, because the scene loaded below may be ResultTelmerio or
        // ReturnTelmerio instead.
        SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene = GlobalState.SceneType.Island.ToString();

        // A null or empty unit name counts as no unit. _resultVo and its telmerio_data are read
        // here without a null check.
        if ( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name != null
        && SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name.Length > 0 ) {
            if( SingletonMonoBehaviour < UserDatas > .Instance.islandUserData.IslandType == 1 && !isWinDebug ) {
                SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( GlobalState.SceneType.ReturnTelmerio.ToString() );
            } else {
                SingletonMonoBehaviour < GameManager > .Instance.GotoNextScene( GlobalState.SceneType.ResultTelmerio.ToString() );
            }
        }
        else if( SingletonMonoBehaviour < UserDatas > .Instance.islandUserData.IslandType == 1 && !isWinDebug ) {
            SingletonMonoBehaviour < GameManager > .Instance.GotoNextScene( GlobalState.SceneType.ReturnTelmerio.ToString() );
        } else {
            SingletonMonoBehaviour < GameManager > .Instance.GotoNextScene( GlobalState.SceneType.Island.ToString() );
        }
    }

    public void GotoMissionDetail()
    {
        if (!_missionButton.enable)
        {
            return;
        }

        _missionButton.StartDecideAnim();

        PlayOKSE();
        _enableSwipe = false;

        // Clears any previous mission detail before the scene that shows one.
        SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo = null;
        SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene = GlobalState.SceneType.MissionDetail.ToString();
        
        // The same three-way choice as GotoIsland, with MissionDetail as the plain destination.
        if ( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name != null
        && SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name.Length > 0 ) {
            if( SingletonMonoBehaviour < UserDatas > .Instance.islandUserData.IslandType == 1 && !isWinDebug ) {
                SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( GlobalState.SceneType.ReturnTelmerio.ToString() );
            } else {
                SingletonMonoBehaviour < GameManager > .Instance.GotoNextScene( GlobalState.SceneType.ResultTelmerio.ToString() );
            }
        }
        else if( SingletonMonoBehaviour < UserDatas > .Instance.islandUserData.IslandType == 1 && !isWinDebug ) {
            SingletonMonoBehaviour < GameManager > .Instance.GotoNextScene( GlobalState.SceneType.ReturnTelmerio.ToString() );
        } else {
            SingletonMonoBehaviour < GameManager > .Instance.GotoNextScene( GlobalState.SceneType.MissionDetail.ToString() );
        }
    }

    /// <summary>
    /// Runs in two server steps. The event-mission check comes first, then, inside its callback,
    /// the retry request with the session id and the retry token. Errcode 0 starts the mission and
    /// errcode 1 shows a popup that leads home. Any other errcode does nothing further, and swipes
    /// stay off.
    /// </summary>
    public void GotoRetry()
    {
        if (!_retryButton.enable)
        {
            return;
        }

        _retryButton.StartDecideAnim();

        /// #2463 リトライ前にミッション情報を確認に行かせたいんだそうな
        SingletonMonoBehaviour<TelmerioUtil>.Instance.CheckValidEventMission( () => {
            PlayOKSE();
            _enableSwipe = false;

            /// プロフィールが変更されてたらスタートできないからしゃーなし
            SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.GetMissionRetryExecute( () => {
                if ( SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.errcode == 0 ) {
                    Dictionary<int, PlayerVo> supportPVoList = new Dictionary<int, PlayerVo>();
                    // Support players are keyed from 1 upward in the order the response lists
                    // them.
                    int i = 1;
                    foreach ( playerInfo pinfo in SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.support_player_infolist ) {
                        PlayerVo ptmpVo = new PlayerVo();
                        ptmpVo.parseplayerInfo( pinfo );
                        supportPVoList.Add( i++, ptmpVo );
                    }
                    SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList = supportPVoList;
                    // The user token is replaced by the one returned with the retry.
                    SingletonMonoBehaviour<UserDatas>.Instance.UserToken = SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_info.token;
                    SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType = GlobalState.SceneType.MissionDetail;

                    SingletonMonoBehaviour<TelmerioUtil>.Instance.isMissionTutorialDone = false;

                    SingletonMonoBehaviour<TelmerioUtil>.Instance.startMission( SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.mission_info );

                } else if ( SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.errcode == 1 ) {
                    _retryFailedPopup.gameObject.SetActive( true );
                    // Both popup buttons go to the same place: ReturnTelmerio for island type 1,
                    // Island otherwise, with no isWinDebug test.
                    _retryFailedPopup.DisplayText( string.Empty, Localization.Get("RETRY_ZOIDSNIUM_EMPTY_MESSAGE"), () => {
                        if ( SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandType == 1 ) {
                            SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( GlobalState.SceneType.ReturnTelmerio.ToString() );
                        } else {
                            SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( GlobalState.SceneType.Island.ToString() );
                        }
                    }, () => {
                        if ( SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandType == 1 ) {
                            SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( GlobalState.SceneType.ReturnTelmerio.ToString() );
                        } else {
                            SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( GlobalState.SceneType.Island.ToString() );
                        }
                    }, NGUIText.Alignment.Center );
                }
            },
            UserSaveData.GetSessionId(),
            SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.retry_info.token );
        } );

    }

    /// <summary>
    /// Main
    /// </summary>
    public override void UpdateMain()
    {
        // Retry appears only after a loss and when retry_info.can is 1. The activeSelf check makes
        // this run once.
        if ( !_isWin && SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.retry_info.can == 1 && !retryGameObject.activeSelf  )
        {
            retryGameObject.SetActive(true);
            _retryButton.SetActive(true);
        }

        // The input status is refreshed each frame before it is read.
        cmnSystem.SetInputStatus();
        CmnSystem.INPUTSTATUS status = cmnSystem.GetInputStatus();

        if (status == CmnSystem.INPUTSTATUS.SWIPE && _enableSwipe )
        {
            CmnSystem.DIRECTION swipeDir = cmnSystem.GetSwipeDirection();

            // TouchSwipeMag is set on touch-up, so this tests the last finished touch. A movement
            // of 30 pixels or less is not a choice.
            if ( TouchSwipeMag <= 30)
            {
                return;
            }


            // Each choice is taken only if its ButtonInfo is enabled. A frame has one direction,
            // so at most one of these runs.
            if (swipeDir == CmnSystem.DIRECTION.LEFT && _islandButton.enable)
            {
                GotoIsland();
            }

            if (swipeDir == CmnSystem.DIRECTION.RIGHT && _missionButton.enable)
            {
                GotoMissionDetail();
            }

            if (swipeDir == CmnSystem.DIRECTION.UP && _retryButton.enable)
            {
                // After a win an upward swipe is ignored even if retry is enabled.
                if(_isWin) { return; }
                GotoRetry();
            }
        }
    }
}
