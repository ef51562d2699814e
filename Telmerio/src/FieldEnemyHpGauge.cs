/*
 * Draws an enemy HP bar as a scaled sprite with a damage bar behind it. SetGauge only stores a
 * percentage. Update notices the change, sets the HP width to 2.64 × percent / 100 and starts
 * DamageEffect, which shrinks the damage bar by 0.3 per frame down to the HP width. Once the
 * percentage is 0 and no effect is running, the gauge deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class FieldEnemyHpGauge : MonoBehaviour {
	
	[SerializeField]private SpriteRenderer DamageGauge;
	[SerializeField]private SpriteRenderer HPGauge;
	
    private bool _isPlayEffect = false;
	private float _MaxGaugeSize = 2.64f;
	private float _BasePercent = 100.0f;
	private float _NowPercent = 100.0f;
	
	void Start () {
	}
	
	void Update () {
		
		if (_BasePercent != _NowPercent) {
			Vector3 scale = HPGauge.gameObject.transform.localScale;
			scale.x = _MaxGaugeSize * (_NowPercent / 100.0f);
		    HPGauge.gameObject.transform.localScale = scale;
			
			_BasePercent = _NowPercent;
			
			StartCoroutine(this.DamageEffect());
		}
		
		//死んでいたら
		if(_isPlayEffect==false && _NowPercent <= 0.0f && _BasePercent <= 0.0f ){
			gameObject.SetActive(false) ;
		}
	}
	
	public void InitGauge(Vector3 pos, Vector3 size) {
		gameObject.transform.localPosition = pos;
	    gameObject.transform.localScale = size;
	    gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f);
		
		DamageGauge.gameObject.transform.localScale = new Vector3(_MaxGaugeSize, 1.0f);
		
		HPGauge.gameObject.transform.localScale = new Vector3(_MaxGaugeSize, 1.0f);
	}
	
	public void SetGauge(float percent) {
		
		// Negative values are ignored, so 0 is the lowest reachable value and the one that lets
		// Update hide the gauge.
		if (percent >= 0.0f) {
			_NowPercent = percent;
		}
	}
	
	//ゲージのダメージ表示
	private IEnumerator DamageEffect() {
		
		_isPlayEffect = true;
		
		Vector3 scale ;
		
		while(true){
		    scale= DamageGauge.gameObject.transform.localScale;
		    scale.x -= 0.3f;
		    DamageGauge.gameObject.transform.localScale = scale;
			
			// Going from full to 50% (1.32), the bar steps 2.34, 2.04, 1.74, 1.44, then 1.14 drops
			// below 1.32 and is snapped to it.
			if (DamageGauge.gameObject.transform.localScale.x <= HPGauge.gameObject.transform.localScale.x) {
			    scale.x = HPGauge.gameObject.transform.localScale.x;
			    DamageGauge.gameObject.transform.localScale = scale;
				break;
		    }
		    yield return null;
		}
		
		_isPlayEffect = false;
		
	    yield break;
     			
		
	}
	
}
