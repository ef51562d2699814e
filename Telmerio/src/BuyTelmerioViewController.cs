/*
 * Fills a row that sells a Telmerio: it shows the name, sets the icon at native pixel size, and
 * adds an info button handler that opens player information for the product.
 */
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// AI販売ビューコントローラ
/// </summary>
public class BuyTelmerioViewController : ShopBaseViewController
{
    [SerializeField]
    private UIButton _infoButton;
    [SerializeField]
    private UILabel _telmerioNameLabel;
    [SerializeField]
    private UITexture _iconTexture;

    protected override void DoInit(products productData)
    {
        _telmerioNameLabel.text = productData.name;
        EventDelegate.Add(_infoButton.onClick, delegate
        {
            long num = 0;
            // If product_id does not parse as a long, TryParse leaves num at 0, and 0 is what
            // DisplayPlayerInfomation receives.
            long.TryParse(productData.product_id, out num);
            SingletonMonoBehaviour<TelmerioUtil>.Instance.DisplayPlayerInfomation(num);
        });
    }

    public override void SetIconTexture(Texture texture)
    {
        _iconTexture.mainTexture = texture;
        _iconTexture.MakePixelPerfect();
    }
}
