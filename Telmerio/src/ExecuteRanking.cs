///<summary>
/// ランキング画面の制御クラス
///</summary>
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// ランキング 画面挙動制御クラス
/// </summary>
public class ExecuteRanking : BaseBehaviour
{
    #region fields

    const string itemPrefabPath = "Prefabs/Ranking/RankingPlate";

    /// <summary>
    /// UI設定
    /// </summary>
    [SerializeField]
    private UIScrollView itemScrollView;


    [SerializeField]
    private PopupViewController normalPopupViewController;

    [SerializeField]
    private UIButton backButton;

    /// <summary>
    /// Four digit sprites for the player's rate, thousands at index 0 down to ones at index 3.
    /// </summary>
    [SerializeField]
    private UISprite[] myRankingRate;

    [SerializeField]
    private GameObject myRankingPosition;

    /// <summary>
    /// Template sprite that requestDatas clones once per digit of the player's rank under
    /// myRankingPosition.
    /// </summary>
    [SerializeField]
    private UISprite myRankingPositionCount;
    [SerializeField]
    private UISprite myRankingPositionText;
    [SerializeField]
    private UISprite myRankingPositionRightParenthesis;

    List<GameObject> contentsList;

    /// <summary>
    /// 選択中のタブ
    /// </summary>
    private TABTYPE selectedTab = TABTYPE.LOCAL_RANKING;

    private RANKINGTYPE selectedKind = RANKINGTYPE.HUNTING_WINNING;

    /// <summary>
    /// タブのタイプ
    /// </summary>
    private enum TABTYPE
    {
        /// <summary>
        /// Passed to the request as its int value, so LOCAL_RANKING sends 0 and WORLD_RANKING sends
        /// 1.
        /// </summary>
        LOCAL_RANKING,
        WORLD_RANKING,
    }


    private enum RANKINGTYPE
    {
        /// <summary>
        /// Also sent as an int: SCORE 0, HUNTING_WINNING 1, HUNTING_WINNING_STEAK 2, EVENT 3; the
        /// default selection sends 1.
        /// </summary>
        SCORE,
        HUNTING_WINNING,
        HUNTING_WINNING_STEAK,
        EVENT
    }
    #endregion
    /// <summary>
    /// Created by requestDatas during Awake; the request callback and OnUserRankingDataPopup read
    /// my_data and top_rank from it.
    /// </summary>
    public RankingDataVo _rankingDataVo;

    /// <summary>
    /// Main関数
    /// </summary>
    private void Update()
    {

    }

    /// <summary>
    /// もどるボタンを押した際の処理
    /// </summary>
    public void OnBackButton()
    {
        //キャンセル音再生
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel);
    }

    public void OnUserRankingDataPopup()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);

        // The format arguments are {0} the localized title, then rank, rate, record_high_rate,
        // atk_win_rate, atk_win, atk_lose, def_win_rate, def_win and def_lose as {1} to {9}.
        normalPopupViewController.DisplayText(string.Empty, string.Format(Localization.Get("RANKING_USERDATA_DETAIL"), Localization.Get("RANKING_USERDATA_TITLE"), _rankingDataVo.my_data.rank, _rankingDataVo.my_data.rate, _rankingDataVo.my_data.record_high_rate, _rankingDataVo.my_data.atk_win_rate,_rankingDataVo.my_data.atk_win,_rankingDataVo.my_data.atk_lose, _rankingDataVo.my_data.def_win_rate, _rankingDataVo.my_data.def_win,_rankingDataVo.my_data.def_lose));
        normalPopupViewController.gameObject.SetActive(true);
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.contentsList = new List<GameObject>();
        // リクエスト送信と結果の展開
        this.requestDatas();
    }

    /// <summary>
    /// ランキングデータを取得
    /// </summary>
    private void requestDatas()
    {
        // The back button stays disabled until the request callback turns it back on.
        backButton.isEnabled = false;

        this._rankingDataVo = new RankingDataVo();
        this._rankingDataVo.getTopRankingList(() =>
            {
                //ランキングデータがかえってきたらの処理

                backButton.enabled = true;
                backButton.isEnabled = true;

                // Only the last four digits of the rate are shown: 1523 gives 1, 5, 2, 3 and 12345
                // gives 2, 3, 4, 5.
                myRankingRate[0].spriteName = "position_font" + ((_rankingDataVo.my_data.rate / 1000) % 10);
                myRankingRate[1].spriteName = "position_font" + ((_rankingDataVo.my_data.rate / 100) % 10);
                myRankingRate[2].spriteName = "position_font" + ((_rankingDataVo.my_data.rate / 10) % 10);
                myRankingRate[3].spriteName = "position_font" + ((_rankingDataVo.my_data.rate / 1) % 10);

                //桁数を取得
                int num = (int)Mathf.Log10(_rankingDataVo.my_data.rank)+1;

                // num is the rank's digit count: rank 345 gives floor(2.54) + 1 = 3. Clone i shows
                // digit (rank / 10^i) % 10, so i = 0 is the ones digit. It is placed at x = 24 +
                // (num - 1 - i) * 24, which puts the ones rightmost: 345 puts 3, 4, 5 at 24, 48,
                // 72.
                for (int i = 0; i < num; i++){
                    
                    GameObject add = GameObject.Instantiate(myRankingPositionCount.gameObject) as GameObject;
                    add.SetActive(true);
                    add.transform.parent = myRankingPosition.transform;
                    // Scale is reset after reparenting so the clone has unit scale under its new
                    // parent.
                    add.transform.localScale = Vector3.one;

                    //計算するのがめんどくさいので適当
                    add.transform.localPosition = new Vector3(24+(num-1-i)*24,0);

                    add.GetComponent<UISprite>().spriteName = "position_font" + ((_rankingDataVo.my_data.rank / (int)Mathf.Pow (10,i)) % 10);

                }
                // The rank text and closing parenthesis follow the digits at offsets that grow by
                // 24 per digit; with 3 digits they sit at x 106 and 134.
                myRankingPositionText.gameObject.transform.localPosition = new Vector3(34+(24*num),2);
                myRankingPositionRightParenthesis.gameObject.transform.localPosition = new Vector3(62+(24*num),0);

                
                topRankingData[] rankingList = _rankingDataVo.top_rank;

                // At most 100 rows are built; indices past the list length are skipped.
                for (int i = 0; i < 100; i ++)
                {
                    if (i >= rankingList.Length) continue;

                    GameObject itemObject = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Ranking/RankingScrollViewItem")) as GameObject;

                    RankingScrollViewItem ItemScrollViewItem = itemObject.GetComponent<RankingScrollViewItem>();

                    // Initialize parents the row under the scroll view and positions it by index.
                    ItemScrollViewItem.Initialize(itemScrollView.transform, i, rankingList[i]);
                }
            }, (int)this.selectedTab, (int)this.selectedKind);
    }
}
