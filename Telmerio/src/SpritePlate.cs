/*
 * Creates a GameObject with a SpriteRenderer under an optional parent, and lets callers change its
 * sprite and tint.
 */
using UnityEngine;

public class SpritePlate : MonoBehaviour
{
	public SpritePlate()
	{
	}

	private SpriteRenderer Renderer;

    public static SpritePlate CreateSpritePlate(GameObject _parentGameObject = null)
    {
        GameObject obj = new GameObject ();
		obj.transform.parent = _parentGameObject == null ? null : _parentGameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = new Vector3 (1, 1, 1);
		SpritePlate plate = obj.AddComponent<SpritePlate> ();
		// Renderer is assigned only here, so SetSprite and SetSpriteColor need a plate built by
		// CreateSpritePlate.
		plate.Renderer = obj.AddComponent<SpriteRenderer> ();
        return plate;
    }

    public void SetSprite(Sprite _sp)
    {
		Renderer.sprite = _sp;
    }

    public void SetSpriteColor(Color32 color)
    {
        Renderer.color = color;
    }
}
