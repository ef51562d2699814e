/*
 * Moves objOK up and down on a 0.8 s loop driven by Time.time, so every instance moves in step.
 */
using UnityEngine;

public class Lab002OKAnimation : MonoBehaviour {

    const float DURATION_ANIM = 0.4f;
    const float DEFAULT_POS_Y = -5.0f;

    [SerializeField]
    private GameObject objOK;

    private Vector3 current_pos;

    void Awake() {
        current_pos = new Vector3 (0f, DEFAULT_POS_Y, 0.0f);
    }

	// Update is called once per frame
	void Update () {
        float duration = DURATION_ANIM * 2;
        int num = (int)(Time.time / duration);
        // delta runs 0 to 0.8 within each cycle and is folded back after 0.4, giving a ramp up and
        // then down.
        float delta = Time.time - (float)(num * duration);
        if (delta >= DURATION_ANIM) {
            delta = duration - delta;
        }
        delta = delta / DURATION_ANIM;
        // The angle spans 1.5π to 2π, so progress goes from -1 to 0 and y moves between 45 and -5.
        float progress = (float)System.Math.Sin (System.Math.PI * 1.5 + delta * System.Math.PI / 2);
        current_pos.y = DEFAULT_POS_Y + progress * (-50f);
        this.objOK.transform.localPosition = current_pos;
	}
}
