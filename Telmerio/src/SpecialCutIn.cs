/*
 * Plays a two-sided character cut-in that pauses the game while it runs. Create instantiates the
 * prefab and builds two DisplayCharacters under the movable anchors, keeping their Animators. It
 * leaves the object inactive. StartCutIN sets the pause, resets positions and starts a
 * frame-counted sequence in Update. The models slide in, then hold frozen while an optional
 * trigger fires. Then the pause is released, the finish callback runs once and the anchors and
 * sprites slide out. PlayingEffect stays true from StartCutIN until the slide-out counter reaches
 * zero.
 */
using UnityEngine;

public class SpecialCutIn : MonoBehaviour {

	[SerializeField]private GameObject TelmerioLeft;
	[SerializeField]private GameObject AnimationTempLeft;


	[SerializeField]private GameObject TelmerioRight;
	[SerializeField]private GameObject AnimationTempRight;

	[SerializeField]private GameObject SpriteLeft;
	[SerializeField]private GameObject SpriteAnimationTempLeft;

	[SerializeField]private GameObject SpriteRight;
	[SerializeField]private GameObject SpriteAnimationTempRight;


	[SerializeField]private UnityEngine.SpriteRenderer UVAnimationSpriteMaterialLeft;
	[SerializeField]private UnityEngine.SpriteRenderer UVAnimationSpriteMaterialRight;


	[SerializeField]private GameObject BlackPlate;
		
	[SerializeField] private int TelmerioInFrame = 15;
	[SerializeField] private int TelmerioOutFrame = 15;

	[SerializeField] private string CallModelAnimation = string.Empty;
	[SerializeField] private int CutInStopFrame = 90;
	private readonly float TelmerioDefaultPositionZ = 0f;
	private readonly float TelmerioPositionZ = 40;//left: -, right: +
	
	private readonly float SpriteDefaultPositionX = 0f;
	private readonly float SpritePositionX = 30;
	
	/// <summary>
	/// Set in StartCutIN and subtracted from both character anchors every frame of the slide-in and
	/// the slide-out.
	/// </summary>
	private Vector3 TelmerioMoveSpeed = Vector3.zero;//left: -, right: +
	/// <summary>
	/// Applied to world positions in opposite directions for the two sprite anchors during
	/// slide-out.
	/// </summary>
	private Vector3 SpriteMoveSpeed = Vector3.zero;//left: -, right: +

	/**
		再生中か制御
	*/
	public bool PlayingEffect
	{
		// True from StartCutIN until the slide-out counter reaches zero, so callers can poll it to
		// know when the cut-in has fully ended.
		get{ return _NowPlayingEffect; }
	}

	private DisplayCharacter DisplayLeftCharacter;
	private Animator DisplayLeftCharacterAnimatior;
	
	private DisplayCharacter DisplayRightCharacter;
	private Animator DisplayRightCharacterAnimatior;


	private System.Action CutInFinishDelegate = null;
	private bool _NowPlayingEffect = false;

	private int AnimationTelmerioInFrame = 0;
	/// <summary>
	/// Counts down the hold phase between slide-in and slide-out.
	/// </summary>
	private int AnimationStopFlame = 0;
	private int AnimationTelmerioOutFrame = 0;
	
	public static SpecialCutIn Create( PlayerVo _leftDisplayCharacter , PlayerVo _rightDisplayCharacter ) {
		SpecialCutIn _instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Mission/SpecialCutIn"))).GetComponent<SpecialCutIn>();
		var _DisplayLeftCharacter = DisplayCharacter.Create( _leftDisplayCharacter , null );
		var _DisplayRightCharacter = DisplayCharacter.Create( _rightDisplayCharacter , null );


		// The models are reset to the anchor's origin, so moving AnimationTempLeft/Right moves the
		// characters.
		_DisplayLeftCharacter.gameObject.transform.parent = _instance.AnimationTempLeft.transform;
		_DisplayLeftCharacter.gameObject.transform.localPosition = Vector3.zero;
		_DisplayLeftCharacter.gameObject.transform.localEulerAngles = Vector3.zero;
		_DisplayLeftCharacter.gameObject.transform.localScale = Vector3.one;
		_DisplayRightCharacter.gameObject.transform.parent = _instance.AnimationTempRight.transform;
		_DisplayRightCharacter.gameObject.transform.localPosition = Vector3.zero;
		_DisplayRightCharacter.gameObject.transform.localEulerAngles = Vector3.zero;
		_DisplayRightCharacter.gameObject.transform.localScale = Vector3.one;



		_instance.DisplayLeftCharacter = _DisplayLeftCharacter;
		_instance.DisplayRightCharacter = _DisplayRightCharacter;
		// These Animators take the "Speed" and trigger parameters set in StartCutIN and Update.
		_instance.DisplayLeftCharacterAnimatior = _instance.DisplayLeftCharacter.TelmerioModelObject.GetComponent<Animator>();
		_instance.DisplayRightCharacterAnimatior = _instance.DisplayRightCharacter.TelmerioModelObject.GetComponent<Animator>();

		// Stays inactive, so Update does not run, until StartCutIN activates it.
		_instance.gameObject.SetActive(false);

		CmnSystem.MobileRendererSetting( _instance.gameObject );

		return _instance;
	}
	
	/**
		開始
	*/
	public void StartCutIN( bool _useLeft , bool _useRight , System.Action _finishDelegate = null) {
		PauseControllBehaviour.Pause = true;
		_NowPlayingEffect = true;
		// Turning it off and on runs the components' OnDisable and OnEnable even when the object
		// is already active.
		this.gameObject.SetActive(false);
		this.gameObject.SetActive(true);
		BlackPlate.SetActive(true);
		// With the defaults the step is (0 - 40) / 15, about -2.67 per frame; Update subtracts it,
		// so both sides move from z -40 to 0 over 15 frames. TelmerioInFrame of zero would make this
		// infinite.
		TelmerioMoveSpeed = new Vector3(0, 0, (TelmerioDefaultPositionZ - TelmerioPositionZ) / (TelmerioInFrame * 1.0f));
		AnimationTempLeft.transform.localPosition = new Vector3(0, 0, - TelmerioPositionZ);
		AnimationTempRight.transform.localPosition = new Vector3(0, 0, - TelmerioPositionZ);
		SpriteAnimationTempLeft.transform.localPosition = Vector3.zero;
		SpriteAnimationTempRight.transform.localPosition = Vector3.zero;
		DisplayLeftCharacterAnimatior.SetFloat("Speed", 2.0f);
		DisplayRightCharacterAnimatior.SetFloat("Speed", 2.0f);
		CutInFinishDelegate = _finishDelegate;
		AnimationTelmerioInFrame = TelmerioInFrame;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// The offset grows 0.1 per frame and resets once it reaches 1, so one scroll cycle takes
		// about 10 frames.
		UVAnimationSpriteMaterialLeft.material.mainTextureOffset += new Vector2( 0.0f , 0.1f );
		if( UVAnimationSpriteMaterialLeft.material.mainTextureOffset.y >= 1.0f ) UVAnimationSpriteMaterialLeft.material.mainTextureOffset = new Vector2( 0.0f , 0.0f );

		UVAnimationSpriteMaterialRight.material.mainTextureOffset += new Vector2( 0.0f , 0.1f );
		if( UVAnimationSpriteMaterialRight.material.mainTextureOffset.y >= 1.0f ) UVAnimationSpriteMaterialRight.material.mainTextureOffset = new Vector2( 0.0f , 0.0f );
		// Slide-out reuses the slide-in step, so the models keep moving toward positive z past 0.
		if (AnimationTelmerioInFrame > 0 || AnimationTelmerioOutFrame > 0)
		{
			AnimationTempLeft.transform.localPosition -= TelmerioMoveSpeed;
			AnimationTempRight.transform.localPosition -= TelmerioMoveSpeed;
		}
		
		if (AnimationTelmerioOutFrame > 0)
		{
			SpriteAnimationTempLeft.transform.position += SpriteMoveSpeed;
			SpriteAnimationTempRight.transform.position -= SpriteMoveSpeed;
		}
		
		if (AnimationTelmerioInFrame > 0)
		{
			// The frame this reaches 0 also starts the hold, and the hold block below decrements
			// it in the same Update, so CutInStopFrame counts that frame.
			AnimationTelmerioInFrame--;
			if (AnimationTelmerioInFrame == 0)
			{
				CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ SpecialCutIn ] AnimationEventStopTiming");
				AnimationStopFlame = CutInStopFrame;
				// Speed 0 freezes the models' pose for the hold.
				DisplayLeftCharacterAnimatior.SetFloat("Speed", 0);
				DisplayRightCharacterAnimatior.SetFloat("Speed", 0);
				if (!string.IsNullOrEmpty(CallModelAnimation)) {
					DisplayLeftCharacterAnimatior.SetTrigger(CallModelAnimation);
					DisplayRightCharacterAnimatior.SetTrigger(CallModelAnimation);
				}
			}
		}
		
		if (AnimationStopFlame > 0)
		{
			AnimationStopFlame--;
			if (AnimationStopFlame == 0)
			{
				// The pause set in StartCutIN is released before the callback runs.
				PauseControllBehaviour.Pause = false;
				BlackPlate.SetActive(false);
				// With defaults (0 - 30) / 15 gives -2 on x; the left sprite moves toward -x and
				// the right toward +x.
				SpriteMoveSpeed = new Vector3((SpriteDefaultPositionX - SpritePositionX) / (TelmerioOutFrame*1.0f), 0, 0);
				DisplayLeftCharacterAnimatior.SetFloat("Speed", 2.0f);
				DisplayRightCharacterAnimatior.SetFloat("Speed", 2.0f);
				//ズオードアニメ終了コールバック発動
				if (CutInFinishDelegate != null)CutInFinishDelegate();
				// Cleared so a later StartCutIN without a delegate cannot call the old one.
				CutInFinishDelegate = null;
				// The movement steps above ran earlier in this Update and this counter is
				// decremented below. With TelmerioOutFrame 15 the slide-out therefore moves 14
				// times: z ends near 37.3, and the sprites move 28 units.
				AnimationTelmerioOutFrame = TelmerioOutFrame;
			}
		}
		
		if (AnimationTelmerioOutFrame > 0) {
			AnimationTelmerioOutFrame--;
			//ズオードアニメが終了したら、再生中フラグを解除
			if (AnimationTelmerioOutFrame == 0)_NowPlayingEffect = false;
		}
	}

	
	//Animation Frame Event
	private void AnimationEventStopTiming() {
		
	}
}
