/*
 * Fills an item purchase row: the item count, a price-type sprite chosen by category, and an icon
 * shown at its native pixel size.
 */
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// アイテム購入ビューコントローラ
/// </summary>
public class BuyItemViewController : ShopBaseViewController
{
    [SerializeField]
    private DisplayValue _itemCount;
    [SerializeField]
    private UISprite _sellTypeSprite;
    [SerializeField]
    private UITexture _iconTexture;

    protected override void DoInit(products productData)
    {
        // productData.num goes straight to the DisplayValue; this line runs before the category
        // check.
        _itemCount.SetValue(productData.num);

        if (productData.category == 1) // タイプ是個
        {
            _sellTypeSprite.spriteName = "icon_coin_002";
        }
        else if (productData.category == 2) // タイプ是液
        {
            // Any category other than 1 or 2 leaves the sprite as it was in the prefab.
            _sellTypeSprite.spriteName = "icon_liquid_002";
        }
    }

    public override void SetIconTexture(Texture texture)
    {
        _iconTexture.mainTexture = texture;
        _iconTexture.MakePixelPerfect();
    }
}
