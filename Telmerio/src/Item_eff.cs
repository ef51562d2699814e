/*
 * Grows an effect from scale 3.5 toward 10 and wobbles its rotation each frame through
 * RotateMover's accessors.
 */
using UnityEngine;

public class Item_eff : RotateMover {

    const float MaxScaleX = 10.0f;
    const float MaxScaleY = 10.0f;

    float RotaTime;


    Vector3 vec = Vector3.zero;


    void Start (){
        vec.y = 3.5f;
        vec.x = 3.5f;
        base.transform.localScale = vec;
    }

	public override void UpdateMain () 
    {
        

        RotaTime += Time.deltaTime;
        // Changes the raw quaternion z component, not an angle, and the sine makes the wobble
        // swing both ways.
        RotationZ += Mathf.Sin(RotaTime) * 0.04f;

        vec.x += 0.1f;
        vec.y += 0.1f;
        // Tests the scale written last frame, so the scale can pass 10 by one step for a single
        // frame before it is clamped.
        if (base.transform.localScale.x >= MaxScaleX)
        {
            vec.x = MaxScaleX;
            vec.y = MaxScaleY;
        }

        base.transform.localScale = vec;
    }
}
