/*
 * Shows one reward item as a texture and a label. Build adds a copy of the GoodsView prefab under
 * the given parent and fills it through Setup. The plate controller skips Build and calls Setup
 * and ChangeGoodsNumOverflowMethod on views it already holds.
 */
using UnityEngine;

public class EventRankingRewardGoodsViewController : MonoBehaviour
{
	private const string itemPrefabPath = "Prefabs/EventRanking/GoodsView";

	// グッズ図
	[SerializeField]
	private UITexture goodsTexture;
	// グッズ個数
	[SerializeField]
	private UILabel goodsNum;

	public EventRankingRewardGoodsViewController()
	{
	}

	/// <summary>
	/// Returns the new object even when the prefab lacks this component, in which case it is left
	/// unfilled.
	/// </summary>
	public static GameObject Build(GameObject addTarget, Telmerio.Network.DataType.CompetitionRewardGoods goods)
	{
		GameObject go = NGUITools.AddChild(addTarget, Resources.Load<GameObject>(itemPrefabPath));

		EventRankingRewardGoodsViewController goodsVC = go.GetComponent<EventRankingRewardGoodsViewController>();
		if (goodsVC != null)
		{
			goodsVC.Setup(goods);
		}

		return go;
	}

	public void Setup(Telmerio.Network.DataType.CompetitionRewardGoods goods)
	{
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ EventRankingRewardGoodsViewController ] SettingGoods ID:" + goods.id+" Type:"+goods.type);
		
		// The texture is looked up by goods type and id together.
		Texture texture = TelmerioUtil.Instance.LoadItemTexture(goods.type, goods.id);
		goodsTexture.mainTexture = texture;
		// "telmerio" rewards show their name; other goods show a count like "x 3".
		if (goods.type != "telmerio") {
			goodsNum.text = "x " + goods.value;
		} else {
			goodsNum.text = goods.name;
		}
	}

	/// <summary>
	/// The plate controller sets ResizeFreely here for telmerio rewards, whose label holds a name
	/// instead of a count.
	/// </summary>
	public void ChangeGoodsNumOverflowMethod(UILabel.Overflow _setflowMethod)
	{
		goodsNum.overflowMethod = _setflowMethod;	
	}
}
