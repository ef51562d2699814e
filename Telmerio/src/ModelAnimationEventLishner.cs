/*
 * Receiver for a parameterless AnimationStart event. Its body is empty, so the event has no
 * effect.
 */
using UnityEngine;

public class ModelAnimationEventLishner : MonoBehaviour {

  public void AnimationStart(){

  }
}
