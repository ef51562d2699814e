/*
 * Builds a reward plate for one rank range: a label such as "1～10" and up to GoodsViews.Length
 * item views. Setup splits the goods into "telmerio" rewards and other goods and puts the telmerio
 * ones first in the view slots. When any telmerio reward exists, it moves the later views down and
 * stretches the base sprite to fit. Slots beyond the number of goods are hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class EventRankingRewardPlateController : MonoBehaviour
{
	private const string itemPrefabPath = "Prefabs/EventRanking/RewardPlate";

	// BASE
	[SerializeField]
	private UISprite BaseSprite;

	// ランク
	[SerializeField]
	private UILabel rangeLabel;

	[SerializeField]
	private EventRankingRewardGoodsViewController[] GoodsViews;

	/// <summary>
	/// Reports the base sprite size, which includes any growth Setup applied, so it only gives the
	/// final size when read after Setup.
	/// </summary>
	public int ObjectWide
	{
		get { return BaseSprite.width; }
	}

	public int ObjectHeight
	{
		get { return BaseSprite.height; }
	}

	public static GameObject Build(GameObject addTarget, Telmerio.Network.DataType.CompetitionReward reward)
	{
		GameObject go = NGUITools.AddChild(addTarget, Resources.Load<GameObject>(itemPrefabPath));

		EventRankingRewardPlateController plateVC = go.GetComponent<EventRankingRewardPlateController>();
		if (plateVC != null)
		{
			plateVC.Setup(reward);
		}

		return go;
	}


	public void Setup(Telmerio.Network.DataType.CompetitionReward reward)
	{
		// A zero lower rank leaves the left side blank and a zero upper rank shows a localized
		// text; for example, lower 11 and upper 0 give "11～" followed by that text.
		rangeLabel.text =string.Format("{0}～{1}",
		                              reward.rank_lower == 0 ? string.Empty : reward.rank_lower.ToString(),
		                              reward.rank_upper == 0 ? Localization.Get("EVENTRANKING_REWARD_RANK_UPPER_0") : reward.rank_upper.ToString());
		
		List<Telmerio.Network.DataType.CompetitionRewardGoods> telmerioRewards = reward.goods.Where(r => r.type == "telmerio").ToList();
		List<Telmerio.Network.DataType.CompetitionRewardGoods> otherRewards = reward.goods.Where(r => r.type != "telmerio").ToList();

		if (telmerioRewards.Count > 0)
		{
			if (telmerioRewards.Count == 1)
			{ 
				// With one telmerio reward, view 0 keeps its place and views 1, 2, … move one
				// plate height down and line up 135 units apart from view 0's x (view 1 at x0,
				// view 2 at x0+135), forming a row under it.
				for (int i = 1;i < GoodsViews.Length;i++)
				{
					Vector3 temp = GoodsViews[i].transform.localPosition;
					temp.x = GoodsViews[0].transform.localPosition.x + 135 * (i - 1);
					temp.y -= BaseSprite.height;
					GoodsViews[i].transform.localPosition = temp;
				}
			}

			if (telmerioRewards.Count >= 2)
			{
				// With two or more, every later view is stacked in one column at view 0's x, with
				// view i moved down i times the plate height before the plate grows.
				for (int i = 1;i < GoodsViews.Length;i ++)
				{
					Vector3 temp = GoodsViews[i].transform.localPosition;
					temp.x = GoodsViews[0].transform.localPosition.x;
					temp.y -= BaseSprite.height * i;
					GoodsViews[i].transform.localPosition = temp;
				}
			}

			// The plate grows one height per extra telmerio reward plus one for the row of other
			// goods. Two telmerio rewards with other goods give three times the height.
			BaseSprite.height += BaseSprite.height * ((telmerioRewards.Count - 1) + (otherRewards.Count > 0 ? 1 : 0));
		}
		 
		for (int i = 0;i < telmerioRewards.Count;i++)
		{
			if (i >= reward.goods.Length)
			{
				continue;
			}
			GoodsViews[i].Setup(telmerioRewards[i]);
			// Only telmerio views get ResizeFreely, since their label shows a name rather than a
			// count.
			GoodsViews[i].ChangeGoodsNumOverflowMethod(UILabel.Overflow.ResizeFreely);
		}

		for (int i = 0;i < otherRewards.Count;i++)
		{
			if (i >= reward.goods.Length)
			{
				continue;
			}
			// Other goods take the view slots after the telmerio ones, so the number of goods must
			// not exceed GoodsViews.Length.
			GoodsViews[i + telmerioRewards.Count].Setup(otherRewards[i]);
		}
		
		// Views past the number of goods are deactivated; views in use are not reactivated here,
		// so they keep the prefab's active state.
		for (int i = 0;i < GoodsViews.Length;i++)
		{
			if (i >= reward.goods.Length)
			{
				GoodsViews[i].gameObject.SetActive(false);
				continue;
			}
		}
	}		
}
