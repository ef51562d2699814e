/*
 * Plays the run-in to the boss scene. Start switches the BGM, builds the map, player, camera, boss
 * and warning sprite, and moves the menu off-screen. Once Initialized is set, UpdateMain runs the
 * player forward with the camera following and blinks the warning. After the player stops, or
 * after a tap, it fades to black and moves to the Boss scene. With a Pro license that scene is
 * preloaded in Start and only activated when the fade ends; otherwise it is loaded at that point.
 */
using UnityEngine;
using System.Collections;

public class ExecuteJointScene : BaseBehaviour {
	private GameObject ObjMyPlayer;
	private GameObject ObjBossCharacter;
	private GameObject ObjCamera;
	private GameObject ObjWarning;

	/// <summary>
	/// Forward step along z per frame: 2 until z reaches 600, then 1, and 0 once the animator heads
	/// into its standing state.
	/// </summary>
	private float RunSpeed	= 2.0f;

	/// <summary>
	/// Frames counted by UpdateMain; drives the warning blink and the 120-frame timeout.
	/// </summary>
	private float FrameCount;
	/// <summary>
	/// Offset added to a base of 0.4 when drawn, so the warning's alpha cycles between 0.4 and 1.0.
	/// </summary>
	private float AlphaValue;
	private float FrameCountOld;
	/// <summary>
	/// Fade alpha, raised 0.02 per frame, so it reaches 1 after about 50 frames.
	/// </summary>
	private float fadecount;
	private bool  SkipTrigger;

	private AsyncOperation asyncOpe;
	private string NowScene = "Boss";
	private BossMap Field;
	/// <summary>
	/// Set at the end of Start; UpdateMain does nothing until then.
	/// </summary>
	private bool Initialized;

	void Start () {
		CmnSystem.DebugLog(0, "StartJointScene >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");

		if (Application.HasProLicense())
        {
			// Loads Boss in the background but holds activation until the fade in UpdateMain
			// finishes.
			asyncOpe = Application.LoadLevelAsync("Boss");
			asyncOpe.allowSceneActivation = false;
		}
		
        //	演出中のBGMを変更
		SoundController.getInstance().SoundStopBGM(SoundController.SOUND.BGM_Island);
		SoundController.getInstance().LoadResource(SoundController.SOUND.BGM_Boss);
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Boss);

		//	背景作成
		Field = new BossMap();
		// The mission's inner and outer circle sizes scale x and z; y stays 1.
		Field.CreateMap(SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType, 
                        new Vector3( SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.in_circle_size, 1.0f, SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.in_circle_size ),
                        new Vector3( SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.out_circle_size,1.0f, SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo.out_circle_size ),
                        true );
		
		SkipTrigger	= false;

		//	プレイヤー作成--------------------
		CmnSystem.DebugLog(0, "[ ExecuteJointScene ] CallBackCreatePlayer");
		ObjMyPlayer	= DisplayCharacter.Create(SingletonMonoBehaviour<UserDatas>.Instance.playerVo).TelmerioModelObject;
		CmnSystem.removePhotonObject(ObjMyPlayer);
		// Set before parenting, so this is a world position; assigning the parent keeps it and
		// recomputes localPosition against Player.
		ObjMyPlayer.transform.localPosition	= new Vector3( 0.0f, 0.0f, 350.0f );						//	座標位置
		ObjMyPlayer.transform.parent		= GameObject.Find("Player").transform;
		ObjMyPlayer.AddComponent<AnimationEventListener>();
		
		//	カメラの設定
		ObjCamera	= GameObject.Find("Player/Camera");						
		// The camera is also under Player, so both local positions share a frame; UpdateMain
		// reapplies this offset every frame.
		ObjCamera.transform.localPosition	= ObjMyPlayer.transform.localPosition + new Vector3(0.0f, 15.0f, -18.0f );

		//	演出中の警告作成
		ObjWarning	= new GameObject("Warning");
		ObjWarning.transform.parent			= GameObject.Find("2D/GUI").transform;
		ObjWarning.transform.localPosition	= new Vector3( 0.0f, 0.0f, 10.0f );
        ObjWarning.AddComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Info/bft_warning" , typeof(Sprite)) as Sprite;

        //	移動演出ではない場合
		if(!SingletonMonoBehaviour<MissionConditionDatas>.Instance.MoveBossStage) {
			Destroy(ObjWarning);
			
			var uiMissionCutIn	= UIMissionDataCutIn.CreateMissionDataCutIn(string.Empty);
			uiMissionCutIn.gameObject.transform.parent		= GameObject.Find("2D/GUI").transform;
			uiMissionCutIn.transform.localPosition			= new Vector3(0, 0, 8.0f );
			uiMissionCutIn.transform.localScale				= new Vector3(1, 1, 1 );
		}

        //	メニューを画面外に退避
		GameObject.Find("2D").transform.localPosition	+= new Vector3( -5000.0f, 0.0f, 0.0f );

        //  ボスの生成
		CmnSystem.DebugLog(0, "[ ExecuteJointScene ] CallBackCreateBoss");
		// The boss is built from the first entry of BossMasterDatas and scaled by that entry's
		// Scale.
		ObjBossCharacter			  = DisplayCharacter.Create(SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas[0]).TelmerioModelObject;
		CmnSystem.removePhotonObject(ObjBossCharacter);
		ObjBossCharacter.transform.localPosition	= new Vector3( 0,0, 800 );	                                    //	座標位置
		ObjBossCharacter.transform.localRotation	= new Quaternion( 0, 180, 0, 1 );                               //	向き
		ObjBossCharacter.transform.localScale		= Vector3.one * SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas[0].Scale;	//	大きさ
		ObjBossCharacter.transform.parent			= GameObject.Find("Enemy").transform;	                        //	親子付け
		ObjBossCharacter.AddComponent<AnimationEventListener>();
		Initialized					= true;

        //	インカム通信からのスマートフォンに対しての通知キュー
		SendApplicationMessageToSmartphoneQueue( "MissionBossStart" );
	}

	IEnumerator InitializeStartCheck () {
		yield return null;
		while(true) {
			yield return null;
			if(!SingletonMonoBehaviour<ResourceLoader>.Instance.isAllLoadComplete) {
				continue;
			}
			CmnSystem.DebugLog(0, "[ ExecuteJointScene ] CallBackCreatePlayer");
			ObjMyPlayer	= DisplayCharacter.Create(SingletonMonoBehaviour<UserDatas>.Instance.playerVo).TelmerioModelObject;
			CmnSystem.removePhotonObject(ObjMyPlayer);
			ObjMyPlayer.transform.localPosition	= new Vector3( 0.0f, 0.0f, 350.0f );
			ObjMyPlayer.transform.parent		= GameObject.Find("Player").transform;
			ObjMyPlayer.AddComponent<AnimationEventListener>();
			
			ObjCamera	= GameObject.Find("Player/Camera");						
			ObjCamera.transform.localPosition	= ObjMyPlayer.transform.localPosition + new Vector3(0.0f, 15.0f, -18.0f );
			
			ObjWarning				= new GameObject("Warning");
			ObjWarning.transform.parent		= GameObject.Find("2D/GUI").transform;
			ObjWarning.transform.localPosition	= new Vector3( 0.0f, 0.0f, 10.0f );
			ObjWarning.AddComponent<SpriteRenderer>().sprite = Resources.Load("Textures/Info/bft_warning" , typeof(Sprite)) as Sprite;

			if(!SingletonMonoBehaviour<MissionConditionDatas>.Instance.MoveBossStage) {
				Destroy(ObjWarning);
				
				var uiMissionCutIn	= UIMissionDataCutIn.CreateMissionDataCutIn(string.Empty);
				uiMissionCutIn.gameObject.transform.parent		= GameObject.Find("2D/GUI").transform;
				uiMissionCutIn.transform.localPosition			= new Vector3(0, 0, 8.0f );
				uiMissionCutIn.transform.localScale				= new Vector3(1, 1, 1 );
			}
			
			GameObject.Find("2D").transform.localPosition	+= new Vector3( -5000.0f, 0.0f, 0.0f );
			CmnSystem.DebugLog(0, "[ ExecuteJointScene ] CallBackCreateBoss");
			ObjBossCharacter			  = DisplayCharacter.Create(SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas[0]).TelmerioModelObject;
			CmnSystem.removePhotonObject(ObjBossCharacter);
			ObjBossCharacter.transform.localPosition	= new Vector3( 0.0f, 0.0f, 800.0f );
			ObjBossCharacter.transform.localRotation	= new Quaternion( 0.0f, 180.0f, 0.0f, 1.0f );
			ObjBossCharacter.transform.localScale		= Vector3.one * SingletonMonoBehaviour<MissionConditionDatas>.Instance.BossMasterDatas[0].Scale;
			ObjBossCharacter.transform.parent			= GameObject.Find("Enemy").transform;
			ObjBossCharacter.AddComponent<AnimationEventListener>();
			Initialized					= true;
			yield break;
		}
	}

	public override void UpdateMain() {
		if(!Initialized) {
			return;
		}
        //  入力系の情報を内部で更新してもらう
		cmnSystem.SetKeypadUpdateStates();

        //	入力情報を取得
        cmnSystem.SetInputStatus();    
		// A tap sets SkipTrigger, which stays set and starts the fade below at once.
		if( cmnSystem.GetInputStatus() == CmnSystem.INPUTSTATUS.TAP ) {
			SkipTrigger = true;
		}

        //	走る速度の指定
		if ( RunSpeed > 0.0f ){
			ObjMyPlayer.GetComponent<Animator>().SetBool( Animator.StringToHash("IsRun"), true );
			FrameCountOld = FrameCount;						//	経過時間を保存
		}

		ObjMyPlayer.GetComponent<Animator>().SetFloat( Animator.StringToHash("Speed"), RunSpeed );

        //  プレイヤーがある一定の座標になったら終了
		if( ObjMyPlayer.transform.localPosition.z == 600.0f ) {
			ObjMyPlayer.GetComponent<Animator>().SetTrigger( Animator.StringToHash("ToStop"));
			RunSpeed = 1;
			FrameCountOld = FrameCount;
		}

        //	自プレイヤーの移動
		ObjMyPlayer.transform.localPosition += new Vector3( 0.0f, 0.0f, RunSpeed );					

        //  カメラの向きの位置調整
		ObjCamera.transform.localPosition = ObjMyPlayer.transform.localPosition + new Vector3( 0.0f, 15.0f, -18.0f );

        //	前方
		if ( ObjMyPlayer.GetComponent<Animator>().GetNextAnimatorStateInfo(0).IsName("Wait")  //正面向いて立ちモーション
         	|| ObjMyPlayer.GetComponent<Animator>().GetNextAnimatorStateInfo(0).IsName("stand")) { //正面向いて構えるモーション
         	RunSpeed = 0.0f;					  
		}				
		
		//	boss警報の点滅
        if (FrameCount % 200.0f > 170.0f) {
        }else if ( FrameCount % 200.0f > 110.0f ) {
			AlphaValue -= 0.01f;
		}
		else if ( FrameCount % 200.0f > 70.0f ) {
		}
		else if ( FrameCount % 200.0f > 10.0f ) {
			AlphaValue += 0.01f;
		}

        //	オブジェクトが存在しているか
		if ( ObjWarning != null ) {
			ObjWarning.transform.GetComponent<SpriteRenderer>().color = new Color( 1.0f, 1.0f, 1.0f, AlphaValue + 0.4f);														//	ボスマーク演出ON
		}
		
		FrameCount ++;

        //	演出を素早く終了
		if ( FrameCount > FrameCountOld + 120.0f || SkipTrigger == true )
        {
		    if( fadecount < 1)
            {
                // An object named FadeTest must exist with a Renderer; its material alpha goes
                // from 0 to 1.
                GameObject.Find("FadeTest").GetComponent<Renderer>().material.color = new Color(0, 0, 0, fadecount);
				fadecount += 0.02f;
			}
            else
            {
				// Same check as in Start, which is where asyncOpe is assigned.
				if(Application.HasProLicense()) {
					asyncOpe.allowSceneActivation = true;
				}
				else {
					Application.LoadLevel("Boss");
				}
				// Records this scene as the previous one for the next scene.
				SingletonMonoBehaviour<TelmerioUtil>.Instance.setPrevSceneName( NowScene );
			}
		}
	}
}
