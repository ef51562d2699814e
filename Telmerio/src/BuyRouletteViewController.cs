/*
 * Fills a roulette purchase row with the product name and an icon texture shown at its native
 * pixel size.
 */
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// ルーレット購入ビューコントローラ
/// </summary>
public class BuyRouletteViewController : ShopBaseViewController
{
    [SerializeField]
    private UILabel _nameLabel;
    [SerializeField]
    private UITexture _iconTexture;
    
    protected override void DoInit(products productData)
    {
        _nameLabel.text = productData.name;
    }

    public override void SetIconTexture(Texture texture)
    {
        _iconTexture.mainTexture = texture;
        _iconTexture.MakePixelPerfect();
    }
}
