/*
 * Fills a purchase popup from one product: the payment icon, the price label and a marker that is
 * shown only for type 2 products.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class ShopPopupView : MonoBehaviour
{
    [SerializeField]
    private UIButton _submitButton;

    [SerializeField]
    private UISprite _payTypeSprite;

    [SerializeField]
    private UILabel _payPriceLabel;

    [SerializeField]
    private UISprite _torraviaSprite;

    [SerializeField]
    private UISprite _upgradeTypeSprite;

    [SerializeField]
    private UISprite _beforeUpgradeLevelSprite;

    [SerializeField]
    private UISprite _afterUpgradeLevelSprite;

    /// <summary>
    /// For payment_type 1 the sprite name is cleared, so no coin icon is shown. The price uses
    /// payment_value's default ToString with no formatting.
    /// </summary>
    public void SetDisplayData(products _products)
    {
        if (_products.payment_type == 1)
        {
            _payTypeSprite.spriteName = string.Empty;
        }
        else
        {
            _payTypeSprite.spriteName = "icon_coin_002";
        }
        _payPriceLabel.text = _products.payment_value.ToString();
        _torraviaSprite.gameObject.SetActive(_products.type == 2);
    }

    private void Update()
    {
    }
}
