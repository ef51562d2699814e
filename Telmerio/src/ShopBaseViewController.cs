/*
 * Abstract base for one product cell in a scroll view. InitData stores the product and links the
 * cell's drag to the given scroll view. It then fills the price text and icon by payment type and
 * hands off to the subclass's DoInit. SetButtonAction passes whatever productsData holds at click
 * time to the callback.
 */
using UnityEngine;
using System;
using Telmerio.Network.DataType;

public abstract class ShopBaseViewController : MonoBehaviour
{
	/// <summary>
	/// ゾイドゴールドスプライト名.
	/// </summary>
	private const string ZOIDSGOLD_SPRITE_NAME = "icon_coin_002";
	
	[SerializeField]
	private UILabel _priceLabel;
	
	[SerializeField]
	private GameObject _torraviaGameobject;
	
	[SerializeField]
	private UISprite _priceCategorySprite;
	
	[SerializeField]
	private UIButton _buyButton;

	/// <summary>
	/// Read when the buy button is clicked, so it always reflects the most recent InitData.
	/// </summary>
	public products productsData = null;
	
	protected abstract void DoInit(products productData);
	
	public abstract void SetIconTexture (Texture texture);
	
	/// <summary>
	/// ショップ購入するButtonのInit.
	/// </summary>
	public void InitData(products productData, UIScrollView _scrollView)
	{
		productsData = productData;
		// Needs a UIDragScrollView on this object or a child, so that dragging over the cell
		// scrolls the list.
		GetComponentInChildren<UIDragScrollView>().scrollView = _scrollView;
		
		_torraviaGameobject.SetActive(productData.type == 2);
		// payment_type 1 hides the icon and shows text: the ready-made price string if present,
		// else PRICE_FORMAT filled with payment_value. Any other type shows the gold icon and the
		// bare number.
		if (productData.payment_type == 1) {
			_priceCategorySprite.enabled = false;
			if(string.IsNullOrEmpty(productData.price))
			{
			_priceLabel.text = string.Format(Localization.Get("PRICE_FORMAT"), productData.payment_value);
			}
			else
			{
			_priceLabel.text = productData.price;
			}
		} else {
			_priceCategorySprite.spriteName = ZOIDSGOLD_SPRITE_NAME;
			_priceLabel.text = productData.payment_value.ToString();
		}
		
		// The subclass step runs last, after the shared price fields are set.
		DoInit(productData);
	}
	
	public void SetButtonAction(Action <products> callback)
	{
		// The handler goes on the buy button's UIEventTrigger.onClick, not UIButton.onClick.
		EventDelegate.Add(_buyButton.GetComponent<UIEventTrigger>().onClick, delegate() {
			callback (productsData);
		});
	}
}
