/*
 * Keeps a flag that Start resets and the AnimationEnd method sets true.
 */
using UnityEngine;

public class ShieldLigerAnimationEvent : MonoBehaviour {
	
	public bool FinishAnimation{get;set;}
		
	void Start () {
		FinishAnimation = false;
	}

	void Update () {

	}

	void AnimationStart(){

	}

	void AnimationEnd(){
		FinishAnimation = true;
	}
}
