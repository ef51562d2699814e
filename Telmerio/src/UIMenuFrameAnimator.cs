/*
 * Slides up to four corner frame objects into place. Setup stores them hidden along with a start
 * delay, and StartSceneInAnimation shows each stored object and tweens it from off-screen to its
 * corner. Setup must run first. A null argument leaves whatever object was stored for that corner
 * unchanged.
 */
using UnityEngine;

public class UIMenuFrameAnimator : MonoBehaviour 
{
	public UIMenuFrameAnimator()
	{

	}

	public void Setup(GameObject LU, GameObject RU, GameObject LD, GameObject RD,float delay)
	{
		// The delay is kept for StartSceneInAnimation, which passes it to every tween.
		_animStartDelayTime = delay;
		if(LU != null)
		{
			LU.SetActive(false);
			_commonFrameLeftUp = LU;
		}
		if(RU != null)
		{
			RU.SetActive(false);
			_commonFrameRightUp = RU;
		}

		if(LD != null)
		{
			LD.SetActive(false);
			_commonFrameLeftDown = LD;
		}
		if(RD != null)
		{
			RD.SetActive(false);
			_commonFrameRightDown = RD;
		}
	}

	public void StartSceneInAnimation()
	{
		if(_commonFrameLeftUp != null)
		{
			_commonFrameLeftUp.SetActive(true);
			// Top frames move horizontally from x ±1200 to ±640 at y 360. Bottom frames move from
			// (±800, -500) to (±640, -360), so they rise as well as slide inward.
			NGUIHelper.TweenPosition(_commonFrameLeftUp, new Vector3(-1200,360,0), new Vector3(-640,360,0), _animStartDelayTime, 0.8f, true);
		}
		if(_commonFrameRightUp != null)
		{
			_commonFrameRightUp.SetActive(true);
			NGUIHelper.TweenPosition(_commonFrameRightUp, new Vector3(1200,360,0), new Vector3(640,360,0), _animStartDelayTime, 0.8f, true);
		}
		if(_commonFrameLeftDown != null)
		{
			_commonFrameLeftDown.SetActive(true);
			NGUIHelper.TweenPosition(_commonFrameLeftDown, new Vector3(-800,-500,0), new Vector3(-640,-360,0), _animStartDelayTime, 0.8f, true);
		}
		if(_commonFrameRightDown != null)
		{
			_commonFrameRightDown.SetActive(true);
			NGUIHelper.TweenPosition(_commonFrameRightDown, new Vector3(800,-500,0), new Vector3(640,-360,0), _animStartDelayTime, 0.8f, true);
		}
	}

	private float _animStartDelayTime;
	private GameObject _commonFrameLeftUp;
	private GameObject _commonFrameRightUp;

	private GameObject _commonFrameLeftDown;
	private GameObject _commonFrameRightDown;

}
