/*
 * Fills one reward row: the rank sprite, a score label, and one icon per reward material laid out
 * in a horizontal grid.
 */
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// Rewardの表示を行う
/// </summary>
public class RewardView : MonoBehaviour
{
    [SerializeField]
    private UILabel _scoreLabel;

    [SerializeField]
    private UISprite _rankSprite;

    [SerializeField]
    private UIGrid _horizontalGrid;


    public void Init(Reward reward, string rankSpriteName)
    {

        // ランクのSpriteをセットする
        _rankSprite.spriteName = rankSpriteName;

        // The threshold gets group separators, so 1234567 shows as 1,234,567 and 0 as 0.
        _scoreLabel.text = string.Format("{0} {1:#,###,##0} {2}", Localization.Get("SCORE_TEXT").ToCyan(),
            reward.threshold, Localization.Get("UP_ARROW").ToCyan());

        // アイテムを生成する
        foreach (materialList materialList in reward.material_list)
        {
            GameObject obj = NGUITools.AddChild(_horizontalGrid.gameObject, Resources.Load("Prefabs/MissionDetail/RewardWindow/RewardSpriteLabel") as GameObject);
            EvolutionTreeSpriteLabelView rewardView = obj.GetComponent<EvolutionTreeSpriteLabelView>();
            // Item ids are padded to two digits, so id 5 uses icon_material_b_05, with a count of
            // 3 shown as x3.
            rewardView.SetData(string.Format("icon_material_b_{0:00}", materialList.item_id), "x" + materialList.count, 0.7f);
        }

        // 位置調整
        _horizontalGrid.Reposition();
    }
}
