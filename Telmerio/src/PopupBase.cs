/*
 * Animates a popup's vertical scale, from 0 to 1 when the object is enabled and from 1 to 0 when
 * it is disabled. popUpOpen and popUpClose only set the start and target scales. Update then
 * drives a 0.2-second linear tween through setScale.
 */
using UnityEngine;

// ポップアップ表示用の共通クラス
public class PopupBase : MonoBehaviour {

	/// <summary>
	/// Duration of one tween, in seconds.
	/// </summary>
	private const float _fSpeed = 0.2f;
	private float _fCurrentScale;
	private float _fStartScale;
	private float _fTargetScale = 1.0f;
	/// <summary>
	/// A value of 0 means no tween is running. It holds Time.time from the moment a tween starts.
	/// </summary>
	private float _fStartTime;

	public void popUpOpen(){
		_fTargetScale = 1.0f;
		_fCurrentScale = 0;
		transform.localScale = new Vector3(transform.localScale.x
			, _fCurrentScale, transform.localScale.z);
	}

	public void popUpClose(){
		_fTargetScale = 0.0f;
		_fCurrentScale = 1.0f;
		transform.localScale = new Vector3(transform.localScale.x
			, _fCurrentScale, transform.localScale.z);
	}

	void OnEnable(){
		popUpOpen();
	}

	void OnDisable(){
		popUpClose();
	}

	// Update is called once per frame
	void Update () {
		setScale();
	}

	void setScale(){
		// Starts a tween when none is running and the current scale differs from the target,
		// remembering where it began.
		if(_fStartTime == 0.0f && _fCurrentScale != _fTargetScale){
			_fStartScale = _fCurrentScale;
			_fStartTime = Time.time;
		}

		if(_fStartTime != 0.0f){
			// Fraction of the duration that has elapsed. For example, 0.1 s into an opening tween
			// gives fT 0.5 and a scale of 0.5. Mathf.Lerp clamps fT to 0..1.
			float fT = (Time.time - _fStartTime) / _fSpeed;
			_fCurrentScale = Mathf.Lerp(_fStartScale, _fTargetScale, fT);

			// Once the duration is reached, the tween snaps exactly to the target and marks itself
			// idle.
			if(fT >= 1.0f){
				fT = 1.0f;
				_fStartTime = 0.0f;
				_fCurrentScale = _fTargetScale;
			}

			transform.localScale = new Vector3(transform.localScale.x
				, _fCurrentScale, transform.localScale.z);
		}
	}
}
