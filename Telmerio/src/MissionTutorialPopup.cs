/*
 * Shows one-time mission tutorial popups through the TutorialTools singleton. OpenTutorialPop
 * looks up the type's key in MissionTutorialFlags and returns false if that tutorial was already
 * seen. Otherwise it pauses the game, turns on the UI root and its camera, registers an init
 * callback, and asks TutorialTools to show the window. When the callback runs, it copies the shown
 * popup under a temporary root, destroys the source object, turns the UI camera off, and sets
 * CanClosePop after a one-second delay. TouchEventEnd closes the popup only once that flag is set,
 * then unpauses and unlocks TutorialTools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionTutorialPopup
{
    /// <summary>
    /// Each value's number is an index into MissionTutorialFlags, so the order must match that
    /// array; for example MISSION_03 is 4, which selects TUTORIAL_KEY_MISSION_3.
    /// </summary>
    public enum MISSION_TUTORIAL_TYPE
    {
        MATERIAL_DROP = 0,
        MATERIAL_GET,
        MISSION_01,
        MISSION_02,
        MISSION_03,
        MISSION_04,
        MISSION_05,
        MISSION_06,
        MISSION_07,
    }

    /// <summary>
    /// Entries must stay in the same order as MISSION_TUTORIAL_TYPE, because the enum value is cast
    /// to int and used as the index.
    /// </summary>
    static public readonly string[] MissionTutorialFlags = new string[] {
        "tutorialMaterialDrop",
        "tutorialMaterialGet",
        TutorialTools.TUTORIAL_KEY_MISSION_1,
        TutorialTools.TUTORIAL_KEY_MISSION_2,
        TutorialTools.TUTORIAL_KEY_MISSION_3,
        TutorialTools.TUTORIAL_KEY_MISSION_4,
        TutorialTools.TUTORIAL_KEY_MISSION_5,
        TutorialTools.TUTORIAL_KEY_MISSION_6,
        TutorialTools.TUTORIAL_KEY_MISSION_7,
    };

    // TutorialToolsへ渡すデータを指定するKey値
    static public readonly System.Collections.Generic.Dictionary<string, MissionTutorialPopup.MISSION_TUTORIAL_TYPE> TutorialMatchingData =
        new System.Collections.Generic.Dictionary<string, MissionTutorialPopup.MISSION_TUTORIAL_TYPE>
    {
        { TutorialTools.TUTORIAL_KEY_MISSION_1, MISSION_TUTORIAL_TYPE.MISSION_01 },
        { TutorialTools.TUTORIAL_KEY_MISSION_2, MISSION_TUTORIAL_TYPE.MISSION_02 },
        { TutorialTools.TUTORIAL_KEY_MISSION_3, MISSION_TUTORIAL_TYPE.MISSION_03 },
        { TutorialTools.TUTORIAL_KEY_MISSION_4, MISSION_TUTORIAL_TYPE.MISSION_04 },
        { TutorialTools.TUTORIAL_KEY_MISSION_5, MISSION_TUTORIAL_TYPE.MISSION_05 },
        { TutorialTools.TUTORIAL_KEY_MISSION_6, MISSION_TUTORIAL_TYPE.MISSION_06 },
        { TutorialTools.TUTORIAL_KEY_MISSION_7, MISSION_TUTORIAL_TYPE.MISSION_07 },
    };

    /********** 変  数 ***********/
    // チュートリアルボックスオブジェクトを格納
    private GameObject TutorialPopObject = null;
    // UI Root カメラ制御用
    GameObject UIRootCamera;
    // 閉じ可能フラグ
    bool CanClosePop = false;

    /********** プロトタイプ ***********/
    /// <summary>
    /// コンストラクタ
    /// </summary> 
    public MissionTutorialPopup( GameObject uiRootCamera )
    {
        // May be null; OpenTutorialPop then looks up "UI Root/Camera" by name instead.
        UIRootCamera = uiRootCamera;
        TutorialPopObject = null;
    }

    /// <summary>
    /// チュートリアルポップアップを開く
    /// </summary> 
    public bool OpenTutorialPop( MISSION_TUTORIAL_TYPE type, GameObject root )
    {
        // 既に見たチュートリアルだったら開かない
        if( SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(MissionTutorialFlags[(int)type]) > 0 )
        {
            // An already-seen tutorial changes nothing: the game is not paused and no callback is
            // registered.
            return false;
        }

        // 閉じタイミング初期化
        CanClosePop = false;

        // カメラを有効化
        SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.SetActive( true);


        // UI Rootカメラを取得する
        GameObject _UICamera = UIRootCamera;
        if( _UICamera == null )
        {
            // Fallback lookup by hierarchy path when no camera was given to the constructor.
            _UICamera = GameObject.Find( "UI Root/Camera" );
        }
        // The camera is moved to y = -500000, the same offset passed below as the tutorial
        // object's own position.
        if( _UICamera != null )
        {
            // カメラを有効化
            _UICamera.SetActive( true );

            // 座標をアクティブに配置
            _UICamera.transform.position = new Vector3( 0f, -500000f, 0f);
        }

        // ポーズ
        PauseControllBehaviour.Pause = true;

        // チュートリアル初期化時コールバック
        System.Action tinitBack = delegate()
        {
            // デバッグログ出力
            CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO, "[ MissionTutorialPopup ] Initialized CallBack;" );

            // プレハブ取得
            GameObject _prefab = GameObject.Find( "TutorialPopup(Clone)" ).gameObject;

            // 一時親ルートを探す
            GameObject _tempRoot = GameObject.Find( "tempTutorialWindowRoot" );
            // An existing temporary root is reused, so root is only read when the temporary root
            // has to be created.
            if( _tempRoot == null )
            {
                // 無かったら作る
                _tempRoot = new GameObject();
                _tempRoot.name = "tempTutorialWindowRoot";

                // 親を設定する
                _tempRoot.transform.parent = root.transform;

                // 座標を設定する
                _tempRoot.transform.localPosition = new Vector3( 0f, 0f, 5f );

                // The popup copy is placed at local scale 1 under this root, so it ends up at one
                // tenth of root's scale, 5 units forward.
                _tempRoot.transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f );
            }

            // マスター配置
            TutorialPopObject = GameObject.Instantiate( _prefab ) as GameObject;

            // 格納先を親にする
            TutorialPopObject.transform.parent = _tempRoot.transform;

            // 座標を初期化する
            TutorialPopObject.transform.localPosition = new Vector3( 0f, 0f, 0f );

            // The source object is destroyed next, so from here on this copy is the only popup
            // that TouchEventEnd can close.
            TutorialPopObject.transform.localScale = new Vector3( 1f, 1f, 1f );

            // マスターは破棄する
            GameObject.Destroy( _prefab );

            // 不要になったのでUI RootカメラをDisableにしておく
            GameObject _UI_Camera = GameObject.Find( "UI Root/Camera" );
            // The camera is put back at the origin before being disabled, undoing the offset set
            // in OpenTutorialPop.
            if( _UI_Camera != null )
            {
                _UI_Camera.transform.position = new Vector3( 0f, 0f, 0f );
                _UI_Camera.SetActive( false );
            }

            // カメラを無効化
            SingletonMonoBehaviour<TelmerioUtil>.Instance._UIRoot.SetActive( false);

            // 猶予を与えて閉じ可能にする
            SingletonMonoBehaviour<TelmerioUtil>.Instance.executeLazy(
                1.0f,
                delegate()
                {
                    // 閉じ可能にしておく
                    CanClosePop = true;
                },
                false
            );
        };

        // 複数チュートリアルのInitCallBackで同じチュートリアルキーが使われているので初期化時にキーを設定する
        // ロックを解除する

        SingletonMonoBehaviour<TutorialTools>.Instance.InitilaizedCallback = tinitBack;
        SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag( MissionTutorialFlags[(int)type], null );
        SingletonMonoBehaviour<TutorialTools>.Instance.isLock = false;

        // 文言ウィンドウ表示
        SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(
            MissionTutorialFlags[(int)type],            // チュートリアル共通キー
            null,
            true,
            "UI Root",                                  // 親にするオブジェクト
            new Vector3(),                              // チュートリアルウィンドウの座標
            new Vector3( 0f, -500000f, 0f),             // チュートリアルオブジェクト自身の座標
            null,                                       // ズームを実行するターゲットポジション(NULL有効)
            false,                                      // ズームを実行するかどうか
            "Label",                                    // ウィンドウラベルの座標用のオブジェクト名
            null,                                       // ズームを行うカメラオブジェクト(これがnullなら、現在ズーム対象でカメラオブジェクトで一番最初に見つかるオブジェクトを対象とする）
            false,                                      // 表示時に付加演出権にするかどうか
            string.Empty,                               // 付加演出名
            null                                        // 表示時的演出終了コールバック
        );
        // イベント送信
        switch( type )
        {
            // MATERIAL_DROP, MATERIAL_GET and MISSION_05 have no case here, so they send no event.
            case MISSION_TUTORIAL_TYPE.MISSION_01:
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0050, true);
                break;
            case MISSION_TUTORIAL_TYPE.MISSION_02:
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0060, true);
                break;
            case MISSION_TUTORIAL_TYPE.MISSION_03:
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0070, true);
                break;
            case MISSION_TUTORIAL_TYPE.MISSION_04:
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0080, true);
                break;
            case MISSION_TUTORIAL_TYPE.MISSION_06:
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0040, true);
                break;
            case MISSION_TUTORIAL_TYPE.MISSION_07:
                SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0050, true);
                break;
        }

        // True only means the window was requested; it cannot be closed until the init callback
        // runs and its one-second delay passes.
        return true;
    }

    /// <summary>
    /// Closes the popup on a touch. Touches are ignored until the delayed callback sets
    /// CanClosePop, and also while TutorialPopObject is still null.
    /// </summary>
    public void TouchEventEnd()
    {
        // 閉じてよい状況ではない
        if( CanClosePop == false )
        {
            return;
        }

        if( TutorialPopObject != null )
        {
            TutorialPopObject.GetComponentInChildren<PopupBase>().popUpClose();
    
            // 背景を消去
            TutorialPopObject.transform.FindChild( "Black").gameObject.SetActive( false );
    
            // Cleared so a repeated touch does not close the same popup or play the sound again.
            TutorialPopObject = null;

            // Undoes the pause set in OpenTutorialPop.
            PauseControllBehaviour.Pause = false;
            SingletonMonoBehaviour<TutorialTools>.Instance.isLock = false;

            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel, 1f, false);

        }
    }
}
