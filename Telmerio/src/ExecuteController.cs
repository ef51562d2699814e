/*
 * Drives a scene that waits for a start message, then forwards touch input as button codes through
 * GCConnector and reacts to the messages it reads from recvMessage, and finally plays a short
 * walk-in of the player's model before loading the next scene. Start builds the field, the model,
 * the pause button and the pause window. UpdateMain steps through the integer Phase every frame: 0
 * waits for the start, 1 handles input and messages, and 2 and 3 run the walk-in. After that,
 * Phase 4 idles while MoveNextScene waits. The pause window opens only after a
 * GamePauseOpenSuccess reply to the request sent from TouchUpDelegate, but it is closed locally.
 */
using UnityEngine;
using System.Collections;


public class ExecuteController : BaseBehaviour
{
	/// <summary>
	/// UpdateMain and TransfarModel use only the values 0 to 4: 0 waits for a start message, 1 is
	/// play, 2 sets up the walk-in for one frame, 3 moves the model, and 4 has no branch, so
	/// UpdateMain then only refreshes input.
	/// </summary>
	private int    Phase;					//進行状況
	private int    NowTransfar;				//何モード目か
	private GameObject    ObjShieldLiger;			//トランスフォームしたゾイド
	private Animator    animShieldLiger;
	private bool           TurnFlag;
	private GameObject    ObjWallPaper;//壁紙
    /// <summary>
    /// Set true only when a GamePauseOpenSuccess reply arrives, not when the request is sent; while
    /// it is true, touches are not forwarded, but messages are still read.
    /// </summary>
    private bool IsOpenPauseWindow = false;      //ポーズ画面表示中か
    private MissionUIButton UIPauseButton;       //ポーズボタン
    private bool EnableTorraVia = true;
    private UIMissionPauseWindow PauseWindow;           //ポーズ画面
    Camera _2DCam;                                //ゾイドやフィールドを表示しているカメラ
    /// <summary>
    /// Set together with Phase 2 by one of the three scene messages and read once by MoveNextScene;
    /// a value MoveNextScene does not match loads nothing.
    /// </summary>
    private string nextScene = string.Empty;    //次のSceneName
    string returnMessage = string.Empty;    //メッセージ保存用

	protected override void Awake()
	{
		base.Awake ();

		// Loaded ahead of time so that the sound played on entering Phase 2 is ready.
		SoundController.getInstance().LoadResource(SoundController.SOUND.SE10_SE_TelmerioTransfar, null);
	}

	void Destroy()
	{
		// Releases the sound loaded in Awake.
		SoundController.getInstance().unLoadResource(SoundController.SOUND.SE10_SE_TelmerioTransfar);
	}
	void Start ()
    {	
		_2DCam = GameObject.Find("2D/Camera").GetComponent<Camera>();

		ObjWallPaper = GameObject.Find("WallPaper");

		//フィールドの生成
		SingletonMonoBehaviour<ResourceLoader>.Instance.AddLoadResource("Field/FieldAsset_" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType.ToString(),
			delegate(AssetBundle bundle) {

			// Runs once the field bundle has loaded; the same key string, built from IslandBgType,
			// fetches the loaded object, so the two strings must match.
			GameObject FieldAssetBundle = SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource("Field/FieldAsset_" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType.ToString()) as GameObject;
			for (int i = 0; i < FieldAssetBundle.transform.childCount; i++) {
				CmnSystem.DebugLog (0, "[ CheckLog ] FieldAssetBundleInObject : " + FieldAssetBundle.transform.GetChild (i).name);
			}
		    
			// This second load is started from inside the first callback, so it begins only after
			// the field bundle is ready.
			SingletonMonoBehaviour<ResourceLoader>.Instance.AddLoadResource("Field/FieldSetting_" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType.ToString(),
				delegate(AssetBundle settingbundle)
			    {
					TextAsset FieldSetting = SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource("Field/FieldSetting_" + SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType.ToString()) as TextAsset;
					MapSettingData mapsetting = new MapSettingData(FieldSetting);
					return;
			    }, true);

			// Only the child named BossField is cloned; it is placed under 3D/Map at the world
			// origin.
			GameObject Field = Instantiate (FieldAssetBundle.transform.FindChild ("BossField").gameObject) as GameObject;
			Field.transform.parent = GameObject.Find ("3D/Map").transform;
			Field.transform.position = new Vector3 (0, 0, 0);

            // Field is reused to hold the directional light: background type 1 dims it to grey,
            // type 3 tints the light, fog and ambient, and other types keep the scene's lighting.
            if (SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType == 1)
            {
                Field = GameObject.Find("3D/Map/Directional light");
                Field.GetComponent<Light>().color = new Color(0.55f, 0.55f, 0.55f);
            }
            else if (SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType == 3)
            {
                Field = GameObject.Find("3D/Map/Directional light");
                Field.GetComponent<Light>().color = new Color32(31, 168, 183, 255);
                RenderSettings.fogColor = new Color32(3, 191, 247, 255);
                RenderSettings.ambientLight = new Color32(35, 95, 164, 255);
            }
		},true);

		string modelName = SingletonMonoBehaviour<UserDatas>.Instance.playerVo.model_name;
		if(modelName == null)
		{
			modelName = "SHIELDLIGER";
		}
		// The model goes under 3D at local z 20, the same z at which the Phase 3 walk-in stops,
		// turned round by 180 degrees.
		ObjShieldLiger = DisplayCharacter.Create(SingletonMonoBehaviour<UserDatas>.Instance.playerVo).TelmerioModelObject;
		ObjShieldLiger.transform.parent = GameObject.Find("3D").transform;
		ObjShieldLiger.transform.localPosition = new Vector3(0f, 0f, 20f);
		ObjShieldLiger.transform.localRotation = Quaternion.Euler(new Vector3(0f, -180f, 0f));

		//アニメーションの準備
		ObjShieldLiger.AddComponent<ShieldLigerAnimationEvent>();
		ObjShieldLiger.GetComponent<ShieldLigerAnimationEvent>().FinishAnimation = false;
		animShieldLiger = ObjShieldLiger.GetComponent<Animator>();
		// Speed 0 holds the animation still until Phase 2 sets it to 1.
		animShieldLiger.SetFloat("Speed",0.0f);

        //ポーズボタン、ポーズ画面の生成
        UIPauseButton = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Mission/UI/MissionPauseButton_Pause"))).GetComponent<MissionUIButton>();
        UIPauseButton.gameObject.transform.parent = ObjWallPaper.transform;
        UIPauseButton.gameObject.transform.localPosition = new Vector3(-59, 31, 0);
        UIPauseButton.gameObject.transform.localScale = new Vector3(10, 10, 10);
        // Kept hidden until a GamePauseEnable message arrives.
        UIPauseButton.gameObject.SetActive(false);

        PauseWindow = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Mission/UI/MissionPauseWindow") as GameObject)).GetComponent<UIMissionPauseWindow>();
        PauseWindow.gameObject.transform.parent = ObjWallPaper.transform;
        PauseWindow.gameObject.transform.localPosition = new Vector3(0, 0, -10);
        PauseWindow.gameObject.transform.localScale = new Vector3(1, 1, 1);
        // Created closed, so PauseWindow.isOpen starts false and TouchUpDelegate at first only
        // looks for the pause button.
        PauseWindow.CloseWindow();
		// TouchUpDelegate runs on every touch-up, whatever the Phase and whatever
		// IsOpenPauseWindow holds.
		cmnSystem.addTouchUpDelegate(TouchUpDelegate);
    }

    public override void UpdateMain ()
    {
		// The input status is refreshed every frame in every phase, but only Phase 1 acts on it.
		cmnSystem.SetInputStatus();
		CmnSystem.INPUTSTATUS Status = cmnSystem.GetInputStatus();

        if (Phase == 0)
        {
            // Any message other than the two start messages leaves Phase at 0.
            returnMessage = recvMessage;
            if (returnMessage == "MissionStart" || returnMessage == "MissionBossStart")
            {
                Phase = 1;
            }
        }
        else if (Phase == 1)
		{
            //ポーズ画面が表示されていない時のみClusterの分岐を通る。
            if (IsOpenPauseWindow == false)
            {                
                // Status holds one value per frame, so at most one of these branches runs; presses
                // are started as coroutines, while the releases for LONGTOUCHEND and
                // LONGTOUCHSWIPEEND are called directly.
                if (Status == CmnSystem.INPUTSTATUS.TOUCH)
                {
                    StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButton(2));        //2で射程切り替え
                }
                else if (Status == CmnSystem.INPUTSTATUS.TAP)
                {
                    StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButton(1));        //1で射撃
                }                
                else if (Status == CmnSystem.INPUTSTATUS.LONGTOUCH)
                {
                    StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonDown(1));    //1で射撃
                }
                else if (Status == CmnSystem.INPUTSTATUS.LONGTOUCHSWIPE)
                {
                    switch (cmnSystem.GetSwipeDirection())
                    {
                        case CmnSystem.DIRECTION.UP:
                            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonDown(10000));    //前進
                            break;
                        case CmnSystem.DIRECTION.RIGHT:
                            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonDown(19000));    //前進右
                            break;
                        case CmnSystem.DIRECTION.DOWN:
                            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonDown(28000));    //後退
                            break;
                        case CmnSystem.DIRECTION.LEFT:
                            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonDown(37000));    //後退左
                            break;
                    }
                }
                else if (Status == CmnSystem.INPUTSTATUS.LONGTOUCHEND)
                {
                    SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonUp(1);
                }
                else if (Status == CmnSystem.INPUTSTATUS.LONGTOUCHSWIPEEND)
                {
                    // The release code is picked from the direction reported at release, using the
                    // same four codes as the press.
                    switch (cmnSystem.GetSwipeDirection())
                    {
                        case CmnSystem.DIRECTION.UP:
                            SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonUp(10000);    //前進
                            break;
                        case CmnSystem.DIRECTION.RIGHT:
                            SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonUp(19000);    //前進右
                            break;
                        case CmnSystem.DIRECTION.DOWN:
                            SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonUp(28000);    //後退
                            break;
                        case CmnSystem.DIRECTION.LEFT:
                            SingletonMonoBehaviour<GCConnector>.Instance.CallPushButtonUp(37000);    //後退左
                            break;
                    }
                }

                // A plain swipe sends a single press with the same direction codes that a held
                // swipe uses.
                if (Status == CmnSystem.INPUTSTATUS.SWIPE)
                {
                    switch (cmnSystem.GetSwipeDirection())
                    {
                        case CmnSystem.DIRECTION.UP:
                            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButton(10000));    //前進
                            break;
                        case CmnSystem.DIRECTION.RIGHT:
                            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButton(19000));    //前進右
                            break;
                        case CmnSystem.DIRECTION.DOWN:
                            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButton(28000));    //後退
                            break;
                        case CmnSystem.DIRECTION.LEFT:
                            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButton(37000));    //後退左
                            break;
                    }
                }
                  
            }

            //メッセージを受取る
            returnMessage = recvMessage;
            // Messages are read even while the pause window is open, so the pause replies and
            // scene messages still arrive then.
            if (returnMessage != string.Empty)
            {
                // The ToRoulette message is semicolon separated: the name holds a ';' of its own
                // (the reveal screen splits it), so it spans from field 3 to the ten fields sent
                // after it. A non-numeric field throws FormatException from Parse.
                string[] fields = returnMessage.Split(';');
                if (fields[0] == "ToRoulette")
                {
                    // Fields 1, and no and player_id after the name, are parsed as long, type and
                    // the four costs as int, and the others are kept as strings.
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.id = long.Parse(fields[1]);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.model_name = fields[2];
                    // Example: if the name holds one ';', the message splits into 15 fields, so
                    // the name is fields 3 and 4 joined (count 15 - 13 = 2), and no comes from
                    // field 5; with 13 fields the name is empty, and with fewer, Join throws
                    // ArgumentOutOfRangeException.
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name = string.Join(";", fields, 3, fields.Length - 13);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.no = long.Parse(fields[fields.Length - 10]);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.player_id = long.Parse(fields[fields.Length - 9]);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.type = int.Parse(fields[fields.Length - 8]);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.user_name = fields[fields.Length - 7];
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.userId = fields[fields.Length - 6];
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost.current.current_gold = int.Parse(fields[fields.Length - 5]);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost.current.zoidsnium = int.Parse(fields[fields.Length - 4]);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost.require.gold = int.Parse(fields[fields.Length - 3]);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost.require.zoidsnium = int.Parse(fields[fields.Length - 2]);
                    // The last field is stored as given, while the scene loaded below is always
                    // ResultTelmerio.
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene = fields[fields.Length - 1];
                    // Phase 2 starts the walk-in, and nextScene picks which scene MoveNextScene
                    // loads when it ends.
                    Phase = 2;
                    nextScene = "Roulette";
                }
                else if (returnMessage == "NextSceneIsland")
                {
                    Phase = 2;
                    nextScene = "Island";
                }
                else if (returnMessage == "NextSceneMissionDetail")
                {
                    Phase = 2;
                    // _missionDetailVo is cleared only on this path.
                    SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo = null;
                    nextScene = "MissionDetail";
                }
                else if (returnMessage == "GamePauseOpenSuccess")
                {
                    IsOpenPauseWindow = true;
                    // The button stays hidden while the window is open; ClosePauseWindow shows it
                    // again.
                    UIPauseButton.SettingButtonState(false);
                    UIPauseButton.gameObject.SetActive(false);
                    PauseWindow.OpenWindow(SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo, false);
                }
                else if (returnMessage == "GamePauseOpenFailed")
                {
                    // A refused open leaves the window closed and touch forwarding on.
                    IsOpenPauseWindow = false;
                }
                else if (returnMessage == "GamePauseEnable")
                {
                    UIPauseButton.gameObject.SetActive(true);
                }
                else if (returnMessage == "GamePauseDisable")
                {
                    UIPauseButton.gameObject.SetActive(false);
                }
            }
		}

		else if (Phase == 2)
		{
			// Runs for one frame: it hides the wallpaper, restarts the animation, moves the model
			// to world z 140 and plays the sound, then hands over to Phase 3.
			ObjWallPaper.renderer.enabled = false;

			animShieldLiger.SetFloat("Speed",1.0f);
			ObjShieldLiger.transform.position = new Vector3(0f,0f,140f);
			// A Euler y of 180 gives the same facing as the -180 used in Start.
			ObjShieldLiger.transform.localRotation = Quaternion.Euler(new Vector3(0f,180f,0f));

			NowTransfar = 0;
			Phase = 3;
			TurnFlag = false;

			SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE10_SE_TelmerioTransfar);
		}

		else if (Phase == 3)			//モデルが変わる演出
		{
			// The model moves 4 units per frame, so from z 140 it reaches z 20 after 30 frames;
			// the speed depends on the frame rate.
			ObjShieldLiger.transform.position -= new Vector3(0f,0f,4*1f);

			if (ObjShieldLiger.transform.position.z <= 20)
			{
				ObjShieldLiger.GetComponent<ShieldLigerAnimationEvent>().FinishAnimation = false;
				animShieldLiger.SetFloat("Speed",0.0f);
				// Snapped to exactly 20 in case the last step overshoots.
				ObjShieldLiger.transform.position = new Vector3(0f,0f,20f);
				// Phase 4 has no branch, so the coroutine is started only once.
				Phase = 4;
				StartCoroutine(MoveNextScene());
			}
		}
	}

	/// <summary>
	/// While TurnFlag is true, each call moves the model 4 units forward; past z 140 it shows the
	/// wallpaper and sets NowTransfar to 2, and the next call returns to Phase 1 and sends button
	/// code 1.
	/// </summary>
	void TransfarModel()				//モデルを変身させる
	{
		if (NowTransfar == 1)
		{
			if (TurnFlag == true)
			{
				ObjShieldLiger.transform.position += new Vector3(0f,0f,4*1f);
			}

			if (ObjShieldLiger.transform.position.z > 140)
			{
				NowTransfar = 2;
				ObjWallPaper.renderer.enabled = true;
			}
		}
		else if (NowTransfar == 2)
		{
			Phase = 1;

            StartCoroutine(SingletonMonoBehaviour<GCConnector>.Instance.CallPushButton(1));			//遊び制御が始まる
		}
	}

    /// <summary>
    /// Scene遷移コルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator MoveNextScene()
    {
        // Waits one second of scaled time after the walk-in stops before loading.
        yield return new WaitForSeconds(1.0f);

        //Sceneを遷移させる
        if (this.nextScene == "Island")
        {
            GameManager.Instance.GotoNextScene(GlobalState.SceneType.Island.ToString());
        }
        else if (this.nextScene == "MissionDetail")
        {
            GameManager.Instance.GotoNextScene(GlobalState.SceneType.MissionDetail.ToString());
        }
        else if (this.nextScene == "Roulette")
        {
            // The Roulette value loads the ResultTelmerio scene.
            GameManager.Instance.GotoNextScene(GlobalState.SceneType.ResultTelmerio.ToString());
        }
    }

    /// <summary>
    /// タップアップ時の挙動制御
    /// </summary>
    void TouchUpDelegate()
    {
        // Focus and the pause button state are reset on every touch-up, before any hit test.
        PauseWindow.SettingFocusButton(UIMissionPauseWindow.BUTTON.NON);
        UIPauseButton.SettingButtonState(false);

        Vector2 point = _2DCam.ScreenToWorldPoint(Input.mousePosition);
        // The touch point is converted to world space through the 2D camera and must lie on some
        // 2D collider; otherwise nothing happens.
        var collider = Physics2D.OverlapPoint(point);

        //何も当たらなければ、処理しない
        if (collider == null)
        {
            return;
        }

        // The object acted on is the one hit by a ray cast downward from the point.
        RaycastHit2D hit = Physics2D.Raycast(point, -Vector2.up);

        if (hit)
        {
            //ポーズ画面表示状態の分岐
            if (PauseWindow.isOpen == true)
            {
                UIMissionPauseWindow.BUTTON pushedButton = PauseWindow.CheckButtonPush(hit.collider.gameObject);
                if (pushedButton == UIMissionPauseWindow.BUTTON.RETIRED)
                {
                    RetireMission();           
                }
                else if (pushedButton == UIMissionPauseWindow.BUTTON.RETURNGAME)
                {
                    ClosePauseWindow();
                }
            }
            else
            {
                // With the window closed, only a tap on the pause button does anything.
                if (hit.collider.gameObject == UIPauseButton.gameObject)
                {
                    OpenPauseWindow();
                }
            }
        }
    }

    //ポーズ画面を開く
    public void OpenPauseWindow()
    {
        // Only sends the request; the window opens when UpdateMain reads GamePauseOpenSuccess.
        SingletonMonoBehaviour<GCConnector>.Instance.GCSendMessageQueue("GamePauseOpen", true);
        
    }

    //ポーズ画面を閉じる
    public void ClosePauseWindow()
    {
        // The window is closed locally before GamePauseClose is sent, and no reply is awaited.
        UIPauseButton.gameObject.SetActive(true);
        PauseWindow.CloseWindow();
        SingletonMonoBehaviour<GCConnector>.Instance.GCSendMessageQueue("GamePauseClose", true);
        IsOpenPauseWindow = false;
 
    }

    //ギブアップ（リタイア）
    public void RetireMission()
    {        
        // Unlike ClosePauseWindow, this leaves the pause button hidden.
        SingletonMonoBehaviour<GCConnector>.Instance.GCSendMessageQueue("GamePauseRetire",true);
        PauseWindow.CloseWindow();
        IsOpenPauseWindow = false;
    }

}
