/*
 * Base for menu screens. On Awake it builds a UIMenuFrameAnimator from a Resources prefab and
 * hands it the four corner frame objects and the start delay set in the inspector. Subclasses then
 * trigger its scene-in animation.
 */
using System;
using UnityEngine;

public class MenuBehaviour : BaseBehaviour {
	[SerializeField]
	private GameObject	_commonFrameLeftUp;
	[SerializeField]
	private GameObject	_commonFrameRightUp;
	[SerializeField]
	private GameObject	_commonFrameLeftDown;
	[SerializeField]
	private GameObject	_commonFrameRightDown;
	[SerializeField]
	private float		_commonFrameAnimStartDelayTime;

	private UIMenuFrameAnimator	_menuFrameAnimator;

	protected	override void Awake()
	{
		base.Awake();
		var prefab = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Common/UI/UIMenuFrameAnimator")) as GameObject;
		if( prefab )
		{
			var animator = prefab.GetComponent<UIMenuFrameAnimator>();
			animator.Setup( this._commonFrameLeftUp , this._commonFrameRightUp , this._commonFrameLeftDown , this._commonFrameRightDown , this._commonFrameAnimStartDelayTime );
			_menuFrameAnimator = animator;
		}
	}


	protected	virtual		void	StartSceneInAnimation()
	{
		// Does nothing when no animator was set up in Awake.
		if( _menuFrameAnimator != null )
		{
			_menuFrameAnimator.StartSceneInAnimation();
		}
	}
}
