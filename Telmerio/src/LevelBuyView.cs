/*
 * Shows one level-up offer. It shows either a max-level panel, or the price, the before and after
 * level numbers, and a marker for type 2 products. It also accepts the handler for its purchase
 * button.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class LevelBuyView : MonoBehaviour {
	
	[SerializeField]
	private UIButton _levelupButton;
	
	[SerializeField]
	private UILabel _productBuyPriceLabel;
	
	[SerializeField]
	private UISprite _torraviaSprite;
	
	[SerializeField]
	private DisplayValue _beforeLevelValue;
	
	[SerializeField]
	private DisplayValue _afterLevelValue;
	
	[SerializeField]
	private GameObject _levelMaxDesableGameObject;
	
	[SerializeField]
	private GameObject _levelMaxEnableGameObject;
	
	/// <summary>
	/// When isMaxLevel is false, productData, beforeLv and afterLv must all be set. The defaults
	/// only serve the isMaxLevel: true call, and .Value throws on a null int?.
	/// </summary>
	public void InitData(products productData = null, int? beforeLv = null, int? afterLv = null, bool isMaxLevel = false)
	{
		if (isMaxLevel) {
			_levelMaxDesableGameObject.SetActive(false);
			_levelMaxEnableGameObject.SetActive(true);
			
		} else {
			_levelMaxDesableGameObject.SetActive(true);
			_levelMaxEnableGameObject.SetActive(false);
			_productBuyPriceLabel.text = productData.payment_value.ToString();
			_torraviaSprite.gameObject.SetActive((productData.type == 2));
			_beforeLevelValue.SetValue (beforeLv.Value, "rankup_font_number_", false);
			_afterLevelValue.SetValue (afterLv.Value, "rankup_font_number_", false);
		}
	}
	
	public void SetButtonAction(EventDelegate.Callback callback)
	{
		// EventDelegate.Add appends, so handlers from earlier calls stay registered.
		EventDelegate.Add(_levelupButton.onClick, callback);
	}
}
