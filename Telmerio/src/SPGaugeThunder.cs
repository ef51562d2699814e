/*
 * Stretches a gauge object along x and cycles its material through a set of textures as a
 * flipbook. Update reapplies the scale every frame, so setTextureScale only needs to store it
 * unless it must show before the next frame.
 */
using UnityEngine;

public class SPGaugeThunder : MonoBehaviour {


	[SerializeField]private Texture2D[] AnimationTexture; 
	[SerializeField]private int AnimationFrame = 5;
	private int TextureCount = 0;
	private int UpdateFrame = 0;
	[SerializeField]private float DefaultTextureScale = 1.0f;
	[System.NonSerialized]private float TextureScale = 1.0f;

	/// <summary>
	/// Example: _scale 0.5 with DefaultTextureScale 2 gives an x scale of 1 and a texture tiled at
	/// half width.
	/// </summary>
	public void setTextureScale(float _scale , bool toSet = false)
	{
		TextureScale = _scale;
		if( toSet ) {
			this.gameObject.transform.localScale = new Vector3(DefaultTextureScale * TextureScale,1,1);
			this.renderer.material.mainTextureScale = new Vector2(TextureScale,1);
		}
	}

	// Update is called once per frame
	void Update () {
		this.gameObject.transform.localScale = new Vector3(DefaultTextureScale * TextureScale,1,1);
		this.renderer.material.mainTextureScale = new Vector2(TextureScale,1);
		UpdateFrame++;
		// With AnimationFrame 5 the texture changes on the 5th, 10th, 15th update; it must be
		// nonzero.
		if(UpdateFrame % AnimationFrame == 0) {
			// The modulo wraps the index, so three textures play 0, 1, 2, 0.
			this.gameObject.renderer.material.mainTexture = AnimationTexture[TextureCount % AnimationTexture.Length];
			TextureCount++;
		}
	}
}
