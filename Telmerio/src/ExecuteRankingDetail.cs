/*
 * Shows one player's ranking details and shield islands. Start requests the battle log for the
 * static _targetUserId, which the ranking list row sets before loading this scene. The callback
 * fills the header and info labels and builds one scroll item per island into ListView, with its
 * buttons hidden. It then shows the deployed and maximum guardian counts as two-digit sprites. The
 * back button loads the Ranking scene.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class ExecuteRankingDetail : BaseBehaviour
{

    [SerializeField]
    private UITexture _lvBgTexture;

    [SerializeField]
    private UILabel _lvHeaderLabel;

    [SerializeField]
    private UILabel _lvInfoLabel;

    [SerializeField]
    private UISprite _rvDeployCount10;
    [SerializeField]
    private UISprite _rvDeployCount01;
    [SerializeField]
    private UISprite _rvMaxCount10;
    [SerializeField]
    private UISprite _rvMaxCount01;

    [SerializeField]
    private ShieldIslandListView ListView;

    public RankingDetailDataVo _rankingDetailData;

    private static readonly string ScrillItemPrefab = "Prefabs/Battle/ShieldSettingScrillViewItem";

    /// <summary>
    /// Static, so the value set by the ranking list row is still there after the scene change; it
    /// defaults to "0" when no row set it.
    /// </summary>
    public static string _targetUserId = "0";

    protected override void Awake()
    {
        base.Awake();

    }

    // Use this for initialization
    void Start()
    {



        _rankingDetailData = new RankingDetailDataVo();
        _rankingDetailData.getBattleLog(_targetUserId, () =>
            {
                _lvHeaderLabel.text = string.Format(Localization.Get("RANKING_USERDATA_DETAIL_HEADER"), _rankingDetailData.name, _rankingDetailData.rate);
                _lvInfoLabel.text = string.Format(Localization.Get("RANKING_USERDATA_DETAIL_INFOMATION"), _rankingDetailData.rank, _rankingDetailData.rate, _rankingDetailData.record_high_rate, _rankingDetailData.atk_win_rate, _rankingDetailData.atk_win, _rankingDetailData.atk_lose, _rankingDetailData.def_win_rate, _rankingDetailData.def_win, _rankingDetailData.def_lose);

                GameObject scrillItem = Resources.Load<GameObject>(ScrillItemPrefab);
                int deployCount = 0;
                int cnt = 0;
                foreach (shieldIslandData data in _rankingDetailData.island_info)
                {
                    ShieldInfoScrollItem scrillItemSc = ((GameObject.Instantiate(scrillItem)) as GameObject).GetComponent<ShieldInfoScrollItem>();
                    // The running index is appended to each clone's name, so names differ per
                    // island.
                    scrillItemSc.gameObject.name += cnt;
                    

                    scrillItemSc.Initialize(data,null);

                    // The button under each of the three ShieldTelmerio children is deactivated on
                    // every item.
                    scrillItemSc.transform.FindChild("ShieldTelmerio_01/Button").gameObject.SetActive(false);
                    scrillItemSc.transform.FindChild("ShieldTelmerio_02/Button").gameObject.SetActive(false);
                    scrillItemSc.transform.FindChild("ShieldTelmerio_03/Button").gameObject.SetActive(false);

                    ListView.addScrollItem(scrillItemSc);

                    // Sums the guardians on every island for the deployed count.
                    deployCount += data.guardians_info.Length;
                    cnt++;
                }

                // Counts are split into tens and ones sprites, and the maximum counts three slots
                // per island: 4 islands with 7 guardians show 0 7 and 1 2.
                _rvDeployCount10.spriteName = string.Format("position_font{0}", deployCount / 10);
                _rvDeployCount01.spriteName = string.Format("position_font{0}", deployCount % 10);
                _rvMaxCount10.spriteName = string.Format("position_font{0}", (_rankingDetailData.island_info.Length * 3) / 10);
                _rvMaxCount01.spriteName = string.Format("position_font{0}", (_rankingDetailData.island_info.Length * 3) % 10);

            });
    }

    public override void UpdateMain()
    {

    }

    public void OnClickBackButton()
    {
        PlayCancelSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Ranking");
    }
}
