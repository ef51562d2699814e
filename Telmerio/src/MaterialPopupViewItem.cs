/*
 * Sets up one material cell with its icon and count. Pressing it writes the item's name and info
 * into the shared label and shows the shared info panel, and releasing it hides the panel.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class MaterialPopupViewItem: MonoBehaviour {

	private UISprite _sprite;
	private UILabel _label;
	private ItemData _itemData;

	public void Initialize(ItemData _itemData, UILabel _label, UISprite _sprite) {
		this._itemData = _itemData;
		this._sprite = _sprite;
		this._label = _label;

		UITexture _uiTexture = this.gameObject.GetComponentInChildren<UITexture>();
		UILabel _uiLabel  = this.gameObject.GetComponentInChildren<UILabel>();
		// The prefab root needs a UIEventTrigger, and its children need a UITexture and a UILabel.
		UIEventTrigger _uiEvent = this.gameObject.GetComponent<UIEventTrigger>();

		EventDelegate _pointedEvent = new EventDelegate(() => {
			// NGUI colour markup puts the name and the info on separate lines.
			this._label.text = string.Format ("[00D8FF]{0}[-]\n[FFFFFF]{1}[-]", this._itemData.item_name, this._itemData.info);
			this._sprite.gameObject.SetActive(true);
		});
		EventDelegate _relaseEvent = new EventDelegate(() => {
			this._sprite.gameObject.SetActive(false);
		});

		_uiEvent.onPress.Add(_pointedEvent);
		_uiEvent.onRelease.Add(_relaseEvent);

		// The id is padded to two digits, so id 7 loads icon_material_b_07 and id 123 loads
		// icon_material_b_123.
		_uiTexture.mainTexture = Resources.Load<Texture>(string.Format("Textures/Materials/icon_material_b_{0:D2}", this._itemData.id));
		_uiLabel.text = this._itemData.num.ToString();
	}
}
