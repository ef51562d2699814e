/*
 * Puts an icon and a text on two serialized references. A null or empty sprite name keeps the
 * current sprite, but the scale is still applied.
 */
using UnityEngine;

/// <summary>
/// Evolution tree スプライトとラベルのView .
/// </summary>
public class EvolutionTreeSpriteLabelView : MonoBehaviour {

	[SerializeField]
	private UISprite _sprite;
	[SerializeField]
	private UILabel _label;

	public void SetData( string spriteName, string labelString, float spriteScale = 0.7f) {
			SetIcon(spriteName, spriteScale);
			SetLabel(labelString);
	}

	public void SetIcon(string spriteName, float spriteScale = 0.7f ) {
		if (!string.IsNullOrEmpty(spriteName)) {
			_sprite.spriteName = spriteName;			
		}
		_sprite.gameObject.transform.localScale = Vector3.one * spriteScale;
	}

	public void SetLabel(string labelString) {
		_label.text = labelString;
	}


	void Update()
	{

	}

}
