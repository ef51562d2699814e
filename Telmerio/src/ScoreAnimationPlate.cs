/*
 * Shows a score as a row of digit sprites that animate and then remove themselves.
 * PlayScoreAnimation builds a new parent under the given root and moves this object under it. It
 * fills SpriteControl with the score's digits and gives each digit its own Animator. It also
 * registers every Animator with a pause controller. Update counts DeleteFrame down after Start and
 * then destroys that parent, taking this object and its digits with it.
 */
using UnityEngine;

public class ScoreAnimationPlate : MonoBehaviour {

	private bool StartFlag;


	[SerializeField]private SpritePlateController SpriteControl;
	
	private int DeleteFrame = 0;


	public void PlayScoreAnimation( GameObject _rootObject , Vector3 _position , int _score , string _spriteResourcePath , string _spriteSeparatorResourcePath ) {

		GameObject _moveObject = new GameObject();
		_moveObject.name = "ScoreAnimationParent";
		_moveObject.transform.parent = _rootObject.transform;
		// The parent sits one unit toward negative z from _position, then keeps only y and z, so
		// its x is always 0.
		_moveObject.transform.localPosition = _position+new Vector3(0,0,-1);
		_moveObject.transform.localPosition = new Vector3(0,_moveObject.transform.localPosition.y,_moveObject.transform.localPosition.z);

		this.gameObject.transform.parent = _moveObject.transform;
		// This object is offset by _position again inside the parent, so its offset from the root
		// adds both.
		this.transform.localPosition = _position;
		SpriteControl.Initialize( SPRITEPLATE_ANCHOR.CENTER , _spriteResourcePath , 0.4f , 3, _spriteSeparatorResourcePath , 0 , 0.5f );
		SpriteControl.SpriteSetFromString( _score.ToString() );
		SpriteControl.transform.localPosition = Vector3.zero;


		var _spriteArray = SpriteControl.getAllSpriteObject();
		foreach( var _sprite in _spriteArray ) {
			var _animator = _sprite.gameObject.AddComponent<Animator>();
			_animator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
			_animator.runtimeAnimatorController = Resources.Load("Animation/ScoreNumberAnimatior") as RuntimeAnimatorController;
			_animator.SetTrigger("AnimationTrigger2");
		}

		var _rootAnimator = this.GetComponent<Animator>();
		_rootAnimator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
		_rootAnimator.SetTrigger("AnimationTrigger2");
		// With speed 1 this is 60 updates; with speed 1.5, ceil(90) gives 90.
		DeleteFrame = Mathf.CeilToInt(60.0f * _rootAnimator.speed);

		var _pause = PauseControllBehaviour.addPauseControllBehaviour(this.gameObject);
		var _animators = new System.Collections.Generic.List<Animator>();
		// Collects Animators from this object and all its children, including the per-digit ones
		// added above, so pausing freezes the whole score.
		CmnSystem.getTypeComponentFromAllChildAndObject<Animator>( this.gameObject , ref _animators );
		foreach( var _animator in _animators ) {
			_pause.addPauseTargetBehaviour(_animator);
		}
	}

	// Use this for initialization
	public void Start () {
		StartFlag = true;
	}
	
	// Update is called once per frame
	public void Update () {
		if(StartFlag == false)return;

		// PlayScoreAnimation must run before the first Update, since DeleteFrame 0 would destroy
		// the parent at once.
		if( (--DeleteFrame) > 0 )return;

		GameObject.Destroy(this.gameObject.transform.parent.gameObject);
	}
}
