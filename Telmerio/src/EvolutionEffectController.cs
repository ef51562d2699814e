/*
 * Plays an evolution show for a hangar unit. A StartEvolutionShow overload stores the before and
 * after data, builds the current model and activates this object, and two seconds later the first
 * entry of _sequence is shown. The public StartSequence methods then advance the show, each hiding
 * the previous entry and showing its own. StartSequence5 swaps the model for the evolved data, and
 * StartSequence6 runs a camera animation with white-screen cuts and then spins the model.
 * OnClickEffectEnd stops the named coroutines, restores the hangar UI, hides this object and runs
 * the stored callback. The fetch-based overload fills _afterTelmerioData only when the hangar
 * request answers, so StartSequence5 depends on that having happened first.
 */
using UnityEngine;
using System.Collections;
using Telmerio.Network.DataType;

public class EvolutionEffectController : BaseBehaviour
{
    private GameObject _filterUI;
    private GameObject _hangerUI;

	/// <summary>
	/// Steps of the show, shown one at a time through StartSequence, where index n is turned on and
	/// n-1 turned off.
	/// </summary>
	[SerializeField] protected GameObject[] _sequence;
	[SerializeField] private GameObject _cameraAppear;
	[SerializeField] private GameObject _camera3D;
	[SerializeField] private UITexture _whiteBg;
	[SerializeField] private Transform modelDeployTransform;

    private GameObject StartEffectCameraParent;
    private Animator StartEffectCameraAnimator;

    private bool StartEffectPlayStartFlag = false;
    private float NowPlayingAnimationTime;        //現在再生中のアニメーションの総再生時間
    private float NowAnimationStartTiming;        //現在再生中のアニメーションが開始された時間 
    private int   StartAnimationUpdateFrame;
    private int   StartAnimationFrame;
    private int   StartEffectFadeAnimationFrame;        //Startアニメーション全体のフレーム数
    private bool StartEffectFadeInTrigger = false;
    private bool StartEffectFadeOutTrigger = false;

    /// <summary>
    /// Seed for the clip-change check in CoTelmerioAppearAnimation; if the first clip polled is
    /// itself named Start, the loop ends on its first poll without any white-screen cut.
    /// </summary>
    private string NowPlayingAnimationName = "Start";  //現在再生中のアニメーション名
    private int StartEffectFadeAnimationFrameDefalut = 15;         //フェードのフレーム数

    [SerializeField] private GameObject _telmerioPosition;
    private HangarUserPlayerData _telmerioData;
    private HangarUserPlayerData _afterTelmerioData;
    /// <summary>
    /// Run once when the show is closed through OnClickEffectEnd; each overload overwrites it.
    /// </summary>
    private System.Action _callback;

    /// <summary>
    /// Model currently shown at _telmerioPosition; StartSequence5 destroys it and builds the
    /// evolved one in its place.
    /// </summary>
    private  GameObject playerObj;

    public GameObject StartEffectCamera{
        get{return StartEffectCameraParent;}
    }

	/// <summary>
	/// The bounds checks let both ends pass: StartSequence(0) hides nothing and shows entry 0, and
	/// with five entries StartSequence(5) hides entry 4 and shows nothing.
	/// </summary>
	private void StartSequence( int _index )
	{
        if( _index - 1 >= 0 && _sequence.Length > _index - 1)
        {
			_sequence[ _index - 1 ].SetActive( false );
        }

        if( _sequence.Length > _index )
        {
			_sequence[ _index ].SetActive( true );
        }
	}

    public void StartEvolutionShow( HangarUserPlayerData _telmerioData, GameObject _hangerUI, GameObject _filterUI, System.Action _callback )
	{
        this._telmerioData = _telmerioData;
        this._hangerUI = _hangerUI;
        this._filterUI = _filterUI;
        this._callback = _callback;

        if( !string.IsNullOrEmpty( this._telmerioData.model_name ) )
        {
            playerObj = DisplayCharacter.CreateAndSettingNGUI( _telmerioPosition, this._telmerioData);
        }

        // The callback copies the singleton's latest hangar info into _afterTelmerioData whenever
        // the request for this unit's id answers; until then the field keeps whatever it held
        // before.
        SingletonMonoBehaviour<HangerVo>.Instance.GetHangarSlotInfomationExecute(() => 
        {
            this._afterTelmerioData = SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation;
        }, this._telmerioData.id);

        // Activated before EvolutionTelmerioFrameIn because Unity cannot start a coroutine on an
        // inactive GameObject.
        gameObject.SetActive( true );

		this._filterUI.SetActive(false);						//ハンガのメニューを非アクティブにする
        EvolutionTelmerioFrameIn();
	}

    /// <summary>
    /// Works like the first overload but takes the evolved data directly, so no hangar request is
    /// made and _filterUI is stored without being hidden.
    /// </summary>
    public void StartEvolutionShow( HangarUserPlayerData _beforTelmerioData, GameObject _hangerUI, GameObject _filterUI, HangarUserPlayerData _afterTelmerioData, System.Action _callback)
    {
        this._telmerioData = _beforTelmerioData;
        this._afterTelmerioData = _afterTelmerioData;
        this._hangerUI = _hangerUI;
        this._filterUI = _filterUI;
        this._callback = _callback;

        if( !string.IsNullOrEmpty( this._telmerioData.model_name ) )
        {
            playerObj = DisplayCharacter.CreateAndSettingNGUI( _telmerioPosition, this._telmerioData);
        }

        gameObject.SetActive( true );

        EvolutionTelmerioFrameIn();
    }


	/// <summary>
	/// Keeps _cameraAppear on the animated mount every frame; it is started by string so it can
	/// later be stopped by the same name.
	/// </summary>
	IEnumerator CoUpdateAppearCamera()
	{
		while(true)
		{
			_cameraAppear.transform.position = StartEffectCameraParent.transform.position;
			_cameraAppear.transform.eulerAngles = StartEffectCameraParent.transform.eulerAngles;
            yield return null;
		}
	}

    /// <summary>
    /// Waits two seconds through CoWaitForStartShow, then shows the first sequence entry.
    /// </summary>
    private void EvolutionTelmerioFrameIn()
    {
        StartCoroutine( CoWaitForStartShow( () => {
            StartSequence1();
        }));
    }

    IEnumerator CoTelmerioAppearAnimation()
    {
        _hangerUI.SetActive(false);

		// The mount found by name must carry an Animator; if either is missing the coroutine ends
		// here, with the cameras unchanged and _hangerUI left hidden.
		GameObject mount = GameObject.Find("CameraMount_Evolution");
		StartEffectCameraParent = mount;
		if(StartEffectCameraParent == null)
		{
	        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ CoTelmerioAppearAnimation ] >>> StartEffectCameraParent ParseMiss Error!!");
			yield break;
		}
		else
		{
            StartEffectCameraAnimator = StartEffectCameraParent.GetComponent<Animator>();
            if(StartEffectCameraAnimator == null)
            {
    	    	CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ CoTelmerioAppearAnimation ] >>> StartEffectCameraAnimator ParseMiss Error!!");
                yield break;
            }
		}
		_camera3D.SetActive(false);
		_cameraAppear.SetActive(true);
		_whiteBg.gameObject.SetActive(true);
        StartCoroutine("CoUpdateAppearCamera");

    	// Yields one frame after the trigger so the Animator has updated once before its clips are
    	// read.
    	StartEffectCameraAnimator.SetTrigger( "Play" );
        yield return null;

        // Runs once per clip: each pass records a newly entered clip and waits out its length, and
        // the next poll ends the loop when that same clip is still current.
        while(true)
        {
		    bool isFinish = false;
	        // 再生中のアニメーションの取得
	        while( true )
	        {
	            // Only the first clip on layer 0 is ever compared, since both branches below
	            // break; an empty result is polled again on the next frame.
	            var arr = StartEffectCameraAnimator.GetCurrentAnimationClipState(0);

	            if(arr != null && arr.Length > 0)
	            {
	        		foreach( var i in arr )
                    {
	        			if(NowPlayingAnimationName != i.clip.name)
	                    {
	        				NowPlayingAnimationName = i.clip.name;
	                        NowPlayingAnimationTime = i.clip.length;	//長さを取得してフレーム処理に利用
                            NowAnimationStartTiming = Time.time;
	        				break;
	                    }

	        			if(NowPlayingAnimationName == i.clip.name)
	                    {
	            			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ EnemyAI_Boss ] StartEffect Finish!!");
	            			isFinish = true;
	        				break;
	                    }
	                }
	                break;
	            }
	            yield return null;
	        }
			if(isFinish)
				break;

			// 残り0.2秒で画面を隠す
			NGUIHelper.TweenAlpha (_whiteBg.gameObject, 1, 0, 0, 0.2f, true);
			// The wait is the clip length minus the closing 0.2-second tween, so the screen is
			// covered again just as the clip ends: a 3.0 s clip gives a 2.8 s wait plus 0.2 s.
			yield return new WaitForSeconds (NowPlayingAnimationTime - 0.2f);
			NGUIHelper.TweenAlpha (_whiteBg.gameObject, 0, 1, 0, 0.2f, true);
			yield return new WaitForSeconds (0.2f);
       }

        _camera3D.SetActive(true);
        _cameraAppear.SetActive(false);
        // Stopping by name works only because the coroutine was started with the same string.
        StopCoroutine("CoUpdateAppearCamera");

		// Started by name so OnClickEffectEnd can stop it.
		StartCoroutine("CoTelmerioRotation");

		// 消えるまで数フレーム
		_hangerUI.SetActive(true);
		NGUIHelper.TweenAlpha (_whiteBg.gameObject, 1, 0, 0, 0.2f, true);
		yield return new WaitForSeconds (0.2f);
		_whiteBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns the deployed model about y by 0.5 degrees per frame, so the speed follows the frame
    /// rate: 30 degrees per second at 60 fps. It never ends on its own.
    /// </summary>
    private IEnumerator CoTelmerioRotation()
    {
        Vector3 tmp = new Vector3();

        tmp.x = modelDeployTransform.rotation.x;
        tmp.y = modelDeployTransform.rotation.y;
        tmp.z = modelDeployTransform.rotation.z;

        while (true)
        {
            tmp.y -= 0.5f;
            modelDeployTransform.rotation = Quaternion.Euler(tmp.x, tmp.y, tmp.z);
            yield return null;
        }
    }

    IEnumerator CoWaitForStartShow( System.Action _callback )
    {
        yield return new WaitForSeconds( 2.0f );

        if(_callback != null )
			_callback();

    }

#region PublicMethod
    public void OnClickEffectEnd()
    {
        // StopCoroutine by string stops only coroutines started by string; hiding the GameObject
        // below also stops every coroutine on it, the camera follower included.
        StopCoroutine("CoTelmerioAppearAnimation");
        StopCoroutine("CoTelmerioRotation");

        PlayOKSE();

        _hangerUI.SetActive(true);
        gameObject.SetActive(false);

		if( _callback != null )
			_callback();

    }
#endregion


	public void StartSequence1()
	{
		this.StartSequence( 0 );
	}

	public void StartSequence2()
	{
		this.StartSequence( 1 );
	}

	public void StartSequence3()
	{
		this.StartSequence( 2 );
	}

	public void StartSequence4()
	{
		this.StartSequence( 3 );
	}

	/// <summary>
	/// The check reads the singleton's latest data, but the model is built from _afterTelmerioData;
	/// with the second StartEvolutionShow overload, the two can differ.
	/// </summary>
	public void StartSequence5()
	{
        // The old model is destroyed before the check, so when the fetched model_name is empty no
        // model is left on screen.
        Destroy(playerObj);

        if( !string.IsNullOrEmpty( SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation.model_name ) )
        {
            playerObj = DisplayCharacter.CreateAndSettingNGUI( _telmerioPosition, this._afterTelmerioData);
        }

		this.StartSequence( 4 );
	}

	public void StartSequence6()
	{
        StartCoroutine( "CoTelmerioAppearAnimation" );
	}

    public void OnFinishFlash()
    {
        // With six or more entries this hides entry 4 and shows entry 5; with exactly five it only
        // hides entry 4.
        StartSequence( 5 );
    }
}
