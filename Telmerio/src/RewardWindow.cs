/*
 * Shows reward rows ranked by threshold: Init clears previous rows and creates one RewardView per
 * reward from the highest threshold down, and the grid is repositioned on Init and every frame.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// タイムアタックの報酬を表示するための画面
/// </summary>
public class RewardWindow : MonoBehaviour {

    [SerializeField]
    private UIGrid _horizontalRankGrid;

	/// <summary>
	/// Inits the.
	/// </summary>
	/// <param name="rewardList">Reward list.</param>
	public void Init(List<Reward> rewardList)
    {
        // 初期化の際に生成したものは削除する。

        InitDestroy();

        // ランクスプライト
        int spriteCount = 0;
        // Sprites are taken in order, so the highest threshold gets rank_s_s, the next rank_a_s
        // and the third rank_b_s.
        string[] sprites = new string[]{"rank_s_s","rank_a_s","rank_b_s"};

        // ソートして一片ずつ処理する
        foreach (Reward reward in rewardList.OrderByDescending(n => n.threshold).ToArray())
        {
            CreateRankReward(reward, sprites[spriteCount++]);
        }


        _horizontalRankGrid.Reposition();

    }

    private void Update() {
        // Destroy takes effect at the end of the frame, so repositioning every frame lays the grid
        // out again once cleared rows are gone.
        _horizontalRankGrid.Reposition();
    }

    /// <summary>
    /// マテリアルリストを反映する
    /// </summary>
    /// <param name="reward">Reward.</param>
    /// <param name="spriteName">Rank sprite name.</param>
    private void CreateRankReward(Reward reward, string spriteName)
    {
        

        GameObject obj = NGUITools.AddChild(_horizontalRankGrid.gameObject, Resources.Load("Prefabs/MissionDetail/RewardWindow/RewardView") as GameObject);

        RewardView rewardView = obj.GetComponent<RewardView>();
        rewardView.Init(reward, spriteName);
    }

    /// <summary>
    /// 画面初期化に際に生成したものを削除する
    /// </summary>
    private void InitDestroy()
    {
        foreach (Transform chiledTrans in _horizontalRankGrid.transform)
        {
            // Children named like the grid itself are kept; all others are destroyed.
            if (_horizontalRankGrid.gameObject.name != chiledTrans.gameObject.name)
            {
                Destroy(chiledTrans.gameObject);
            }
        }
    }
}
