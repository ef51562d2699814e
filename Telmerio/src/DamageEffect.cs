/*
 * Draws a full-screen-style damage flash that fades out. SetEffect(n) shows the sprite at half
 * alpha, and then each Update lowers the alpha in a straight line over n frames until it reaches
 * zero.
 */
using UnityEngine;

public class DamageEffect : MonoBehaviour {

  [SerializeField]private SpriteRenderer DamageSprite;

  private int Time;
  private int MaxTime;

  public static DamageEffect Create() {
    DamageEffect tEffect =	((GameObject)Instantiate((GameObject)Resources.Load("Prefabs/Mission/Effect/PlayerDamageEffect"))).GetComponent<DamageEffect>();
    return tEffect;
  }

	// Update is called once per frame
	void Update () {
    if (Time > 0) {
      Color tColor = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
      // Alpha is proportional to the frames remaining. For example, with MaxTime 10, Time 10 gives
      // 0.5 and Time 5 gives 0.25.
      tColor.a = ((float)Time / ((float)MaxTime))*0.50f;

      DamageSprite.color = tColor;

      Time--;
    }
    else {
      ClearColor();
    }

	}

  private void ClearColor() {
    DamageSprite.color = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
  }

  private void SetColor() {
    DamageSprite.color = new Color( 1.0f, 1.0f, 1.0f, 0.5f );
  }


  /// <summary>
  /// _time counts frames, not seconds. A value of 0 or less clears the sprite on the next Update,
  /// and it never divides by zero.
  /// </summary>
  public void SetEffect( int _time) {
    Time = _time;
    MaxTime = _time;
    SetColor();
  }
}
