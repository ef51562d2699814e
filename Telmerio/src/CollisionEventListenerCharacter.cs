/*
 * A collision listener that also carries the Charactor it belongs to, which pickup code reads on
 * contact.
 */
using UnityEngine;

public class CollisionEventListenerCharacter : CollisionEventListener {
  private Charactor	_CollisionCharacter;

  public Charactor CollisionCharacter { get; set; }
}
