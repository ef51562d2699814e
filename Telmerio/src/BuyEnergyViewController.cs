/*
 * Fills an energy purchase row: the product category picks the price-type sprite, and
 * SetIconTexture shows the icon at its native pixel size.
 */
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// エネルギー購入ビューコントローラ
/// </summary>
public class BuyEnergyViewController : ShopBaseViewController
{
    [SerializeField]
    private UISprite _sellTypeSprite;
    [SerializeField]
    private UITexture _iconTexture;

    protected override void DoInit(products productData)
    {
        // Any category other than 1 or 2 leaves the sprite as it was in the prefab.
        if (productData.category == 1) // タイプ是個
        {
            _sellTypeSprite.spriteName = "icon_coin_002";
        }
        else if (productData.category == 2) // タイプ是液
        {
            _sellTypeSprite.spriteName = "icon_liquid_002";
        }
    }

    public override void SetIconTexture(Texture texture)
    {
        _iconTexture.mainTexture = texture;
        _iconTexture.MakePixelPerfect();
    }
}
