/*
 * Builds the return scene and flies the player's model out of it before leaving. Start picks a
 * field prefab, lighting and sky texture by the user's IslandBgType, plays a one-shot jingle, and
 * asks DisplayCharacter for the model through a callback. UpdateMain waits for that callback's
 * flag. It then moves the model 2 units along negative z per frame, switching to a climbing dive
 * once z drops below 45. When z reaches -20 it sends one smartphone message, changes to the Island
 * scene, and sets SendFlag so later frames do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExecuteReturnTelmerio : BaseBehaviour
{
	/// <summary>
	/// Passed to setPrevSceneName when the scene is left.
	/// </summary>
	private	string	NowScene = "ReturnTelmerio";

	private GameObject TransfarTELMERIOObj;
	private Animator AnimationTELMERIO;
	/// <summary>
	/// Once true, each movement step also raises y by 0.75.
	/// </summary>
	private bool NowDive;
	private AsyncOperation asyncOpe;
	/// <summary>
	/// Set in the same frame as the scene change; every later UpdateMain call returns at once.
	/// </summary>
	private bool SendFlag;

	private bool TransfarTELMERIOObjInit;

	/// <summary>
	/// Both arrays are indexed by the same IslandBgType, so only values 0 to 3 are valid; any other
	/// value throws IndexOutOfRangeException in Start.
	/// </summary>
	private static readonly string[] FieldModelResources =  { "Prefabs/ReturnTelmerio/grassy","Prefabs/ReturnTelmerio/snow","Prefabs/ReturnTelmerio/volcano","3DModels/bg/dangyon/loop_map" };
	private static readonly string[] BackGroundSkyResources =  { "3DModels/bg/background/grassy_sky","3DModels/bg/snow/snow_sky", "3DModels/bg/volcano/tex/volcano_cloud", "3DModels/bg/snow/snow_sky" };

	void Start()
	{
		GameObject srcObj = Resources.Load(FieldModelResources[SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType]) as GameObject;
		GameObject fieldObj = Instantiate(srcObj) as GameObject;

		fieldObj.transform.parent = GameObject.Find("3D/Map").transform;

		fieldObj.transform.position = Vector3.zero;


		// Type 1 only dims the directional light to grey 0.55. Type 3 also tints fog and ambient
		// light. Other types keep the scene's defaults.
		if( SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType == 1 )
		{
			fieldObj = GameObject.Find("3D/Map/Directional light");
			fieldObj.GetComponent<Light>().color =  new Color(0.55f,0.55f,0.55f);

		}else if( SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType == 3 )
		{
			fieldObj = GameObject.Find("3D/Map/Directional light");
			fieldObj.GetComponent<Light>().color =new Color32(31,168,183,255);

			RenderSettings.fogColor = new Color32(3,191,247,255);
			RenderSettings.ambientLight = new Color32(35,95,164,255);

		}


		GameObject srcObj2 = Instantiate(Resources.Load("Prefabs/BackGroundView") as GameObject) as GameObject;

		GameObject BackObj = srcObj2.transform.FindChild("grassy_sky").gameObject;
		GameObject BackObj2 = srcObj2.transform.FindChild("grassy_enkei").gameObject;

		// Only the sky child gets a per-type texture, taken from the entry of
		// BackGroundSkyResources matching the field prefab's index.
		BackObj.renderer.material.mainTexture = Resources.Load( BackGroundSkyResources[SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType] ) as Texture2D;

		// The callback sets TransfarTELMERIOObjInit last, so UpdateMain never moves a model that is
		// still being set up.
		TransfarTELMERIOObj = DisplayCharacter.Create(
			SingletonMonoBehaviour<UserDatas>.Instance.playerVo,
			delegate(DisplayCharacter telmerioObj) {
				//初回ロード時にモデルが生成できるタイミングがないと怪しいので直接読み込んでいます
				TransfarTELMERIOObj = telmerioObj.TelmerioModelObject;
				// The run starts at z 100, facing back along the y axis by a 180 degree turn.
				TransfarTELMERIOObj.transform.localPosition = new Vector3(0f, 0f, 100f);
				TransfarTELMERIOObj.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f, 180.0f, 0.0f ) );

				// AppServerからモンスターを作ると、自動付与される"Photon3Component"を削除
				CmnSystem.removePhotonObject(TransfarTELMERIOObj);

				TransfarTELMERIOObj.transform.parent = GameObject.Find("3D").transform;
				TransfarTELMERIOObj.AddComponent<ShieldLigerAnimationEvent>();
				AnimationTELMERIO = TransfarTELMERIOObj.GetComponent<Animator>();
				// Starts the running animation at Speed 2, matching the per-frame step in
				// UpdateMain.
				AnimationTELMERIO.SetBool( Animator.StringToHash("IsRun"), true );
				AnimationTELMERIO.SetFloat ( Animator.StringToHash("Speed"), 2.0f );

				TransfarTELMERIOObjInit = true;
			}).TelmerioModelObject;

		NowDive = false;


		SoundController.getInstance().LoadResource(SoundController.SOUND.SE11_JINGLE_TELMERIO_ArrivalP3);

		// Only the first AudioListener found under "3D" becomes the sound root; the loop breaks
		// after one. If none is found, no root is set.
		GameObject root = GameObject.Find("3D").gameObject;
		List<AudioListener> audioLists = new List<AudioListener>();
		CmnSystem.getTypeComponentFromAllChildAndObject<AudioListener>(root, ref audioLists);
		foreach (var audioList in audioLists)
		{
			SoundController.getInstance().SetRootParentObject(audioList.gameObject);
			break;
		}

		// The jingle plays once, not looped.
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE11_JINGLE_TELMERIO_ArrivalP3, 1.0f, false);
	}

	public override void UpdateMain() 
	{
		// 送信済みなら、抜ける
		if (SendFlag) return; 
		
		// プレハブの読み込みが終わってなければ
		if (!TransfarTELMERIOObjInit) { 
			CmnSystem.DebugLog(0, "Wait for telmerio object load"); 
			return;
		}
		
		// Worked run: z falls 100, 98, ... and reaches 44 on the 28th frame, which turns on the
		// dive. The 32 dive frames that follow lift y by 24 in total. z reaches -20 on frame 60,
		// and frame 61 sends.
		if (TransfarTELMERIOObj.transform.localPosition.z > -20.0f) 
		{ 
			if (NowDive) 
				TransfarTELMERIOObj.transform.localPosition -= new Vector3( 0.0f, -0.75f, 2.0f );
			else
				TransfarTELMERIOObj.transform.localPosition -= new Vector3( 0.0f, 0.0f, 2.0f );
		}
		else 
		{
			// A non-empty name selects the semicolon-joined ToRoulette message, ending with the
			// hook scene. executeResultTelmerio splits this name on ';', so the name alone can
			// fill more than one field.
			if( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name != null && SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name.Length > 0 )
			{
				SendApplicationMessageToSmartphoneQueue( "ToRoulette;" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.id + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.model_name + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.name + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.no + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.player_id + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.type + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.user_name + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.userId + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost.current.current_gold + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost.current.zoidsnium + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost.require.gold + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.roulette.cost.require.zoidsnium + ";" +
					SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene
				, true );
			}
			else
			{
				// With no name, only the Island and MissionDetail hooks send a message; any other
				// hook sends nothing but still leaves the scene.
				if( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene == GlobalState.SceneType.Island.ToString() )
				{
					SendApplicationMessageToSmartphoneQueue( "NextSceneIsland" , true);
				}
				else if( SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene == GlobalState.SceneType.MissionDetail.ToString() )
				{
					SendApplicationMessageToSmartphoneQueue( "NextSceneMissionDetail" , true);
				}
			}
			// The scene changed to is Island whatever the hook holds; the hook only travels in the
			// message.
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene( GlobalState.SceneType.Island.ToString() );

			SingletonMonoBehaviour<TelmerioUtil>.Instance.setPrevSceneName( NowScene ) ;
			// Pairs with SetRootParentObject in Start.
			SoundController.getInstance().UnsetRootParentObject();

			SendFlag = true;
		}

		// Still runs in the sending frame, but by then z is far below 45, so NowDive is already
		// true.
		if (!NowDive)
		{
			if (TransfarTELMERIOObj.transform.localPosition.z < 45.0f) {
				NowDive = true;
				AnimationTELMERIO.SetTrigger(Animator.StringToHash("ToDive"));
				// The -30 degree pitch goes with the upward drift added to each step once NowDive
				// is set.
				TransfarTELMERIOObj.transform.localRotation = Quaternion.Euler( new Vector3( -30.0f, 180.0f, 0.0f ) );
			}
		}
	}
}
