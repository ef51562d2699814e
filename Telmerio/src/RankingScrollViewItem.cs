/*
 * Fills one row of the ranking list from a topRankingData. Initialize parents and positions the
 * row, draws the rank with sprites and requests the player's icon texture. It then fills the name,
 * rate and win-count labels. It keeps the data so that OnClickUserDetail can pass the row's userId
 * to the detail scene through ExecuteRankingDetail._targetUserId.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class RankingScrollViewItem : MonoBehaviour {


    /// <summary>
    /// ゾイドのアイコン
    /// </summary>
    [SerializeField]
    private UITexture TelmerioIcon;

    /// <summary>
    /// ユーザーネーム
    /// </summary>
    [SerializeField]
    private UILabel UserName;

    /// <summary>
    /// ユーザーレート
    /// </summary>
    [SerializeField]
    private UILabel UserRate;

    /// <summary>
    /// ユーザーの攻撃勝利数
    /// </summary>
    [SerializeField]
    private UILabel UserAttackWinningCount;

    /// <summary>
    /// ユーザーの防衛勝利数
    /// </summary>
    [SerializeField]
    private UILabel UserDefenceWinningCount;

    /// <summary>
    /// 順位の描画されるスプライト
    /// </summary>
    [SerializeField]
    private UISprite Digit3_100;

    /// <summary>
    /// 順位の描画されるスプライト
    /// </summary>
    [SerializeField]
    private UISprite Digit3_010;

    /// <summary>
    /// 順位の描画されるスプライト
    /// </summary>
    [SerializeField]
    private UISprite Digit3_001;

    /// <summary>
    /// 順位の描画されるスプライト
    /// </summary>
    [SerializeField]
    private UISprite Digit2_10;

    /// <summary>
    /// 順位の描画されるスプライト
    /// </summary>
    [SerializeField]
    private UISprite Digit2_01;

    /// <summary>
    /// 順位の描画されるスプライト
    /// </summary>
    [SerializeField]
    private UISprite Digit1;

    [SerializeField]
    private UIButton UserDetail;

    private topRankingData _rankingData;

    string _resourcePath = "Textures/Common/ModelIcon/";

    /// <summary>
    /// Appended to _resourcePath and then formatted with player_id padded to six digits: player_id
    /// 42 gives "Textures/Common/ModelIcon/modelicon_000042".
    /// </summary>
    string _iconPrefix = "modelicon_{0:D6}";

    // Use this for initialization
    public void Initialize(Transform parent, int index, topRankingData rankingdata) {
        //親指定
        this.transform.parent = parent;

        //サイズリセット
        this.transform.localScale = Vector3.one;
        
        // Rows step 140 units down from y = 150: index 0 sits at 150 and index 2 at -130.
        this.transform.localPosition = new Vector3(0, 150 + (index * -140), 0);

        //順位を描画
        DrawPositionNumber(rankingdata.rank_no);

        //リソース取得リクエストを発行
        SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(string.Format(_resourcePath + _iconPrefix, rankingdata.player_id),(bundleobj) => {
            TelmerioIcon.mainTexture = bundleobj as Texture;
            TelmerioIcon.fixedAspect = true;
        },true);

        SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar(rankingdata.star,TelmerioIcon.gameObject,new Vector3(0,-20,0),18,0,-6,0,false);

        // The current user's own row gets a different frame sprite on the row's UISprite.
        if (rankingdata.userId == SingletonMonoBehaviour<UserDatas>.Instance.userId) gameObject.GetComponent<UISprite> ().spriteName = "achievements_frame_003";

        this.UserName.text = string.Format(Localization.Get("RANKING_USERDATA_USERNAME"), rankingdata.name);
        this.UserRate.text = string.Format(Localization.Get("RANKING_USERDATA_USERRATE"), rankingdata.rate);
        this.UserAttackWinningCount.text = string.Format(Localization.Get("RANKING_USERDATA_ATK_WINNING_COUNT"),rankingdata.atk_win);
        this.UserDefenceWinningCount.text = string.Format(Localization.Get("RANKING_USERDATA_DEF_WINNING_COUNT"), rankingdata.def_win);

        // Stored last; OnClickUserDetail reads its userId.
        _rankingData = rankingdata;

    }

    public void DrawPositionNumber(int position)
    {
        // All six digit sprites are cleared first, so only the ones assigned below carry a sprite
        // name when a row is redrawn.
        Digit3_100.spriteName = null;
        Digit3_010.spriteName = null;
        Digit3_001.spriteName = null;

        Digit2_10.spriteName = null;
        Digit2_01.spriteName = null;

        Digit1.spriteName = null;

        //100以上か判定
        if (100 <= position)
        {
            // Any position of 100 or more is drawn as the fixed digits 1 0 0, so 250 also shows
            // 100.
            Digit3_100.spriteName = "font_score_s_number_1";
            Digit3_010.spriteName = "font_score_s_number_0";
            Digit3_001.spriteName = "font_score_s_number_0";

            //10以上か判定
        }
        else if (10 <= position)
        {
            // Two-digit positions use their own pair of sprites: 47 gives 4 and 7.
            Digit2_10.spriteName = "font_score_s_number_" + ((position / 10) % 10);
            Digit2_01.spriteName = "font_score_s_number_" + (position % 10);

            //4以上か判定
        }
        else if (4 <= position)
        {
            // Positions 4 to 9 reuse the middle sprite of the three-digit set.
            Digit3_010.spriteName = "font_score_s_number_" + position;

            //それ以下は1表記
        }
        else
        {
            // Positions below 4, including 0 and negatives, use a dedicated sprite name such as
            // "battlerateranking_2".
            Digit1.spriteName = "battlerateranking_" + position;
        }
    }

    public void OnClickUserDetail()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);

        // Set before the scene change so that ExecuteRankingDetail.Start requests this user's
        // data.
        ExecuteRankingDetail._targetUserId = _rankingData.userId;
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("RankingDetail");

    }
}
