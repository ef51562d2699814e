/*
 * Scene controller for the shield defence guardian setup screen. Start asks ShieldIslandDataVo for
 * hunting-prepare data. Its callback then builds one scroll item per island, sets the deployed and
 * maximum counters, draws the rate ranking, disables the battle button when hunting is not
 * allowed, and applies tutorial state. Each scroll item is named after the prefab plus its index,
 * so later code can find the first item's button by path. An island click stores that island on
 * ShieldIslandDataVo and loads the Hanger scene. The other buttons change scene or ask the server
 * to place all guardians.
 */
using UnityEngine;
using Telmerio.HuntingVo;
using Telmerio;

/// <summary>
/// シールド防衛　防衛ゾイド選択セット画面共通シーン
/// </summary>
public class ExecuteShieldTelmerioSetting : BaseBehaviour
{
    [SerializeField]
    private UIRoot _UIRoot;
    [SerializeField]
    private UIButton BackButton;
    [SerializeField]
    private UIButton BattleButton;
    [SerializeField]
    private ShieldTelmerioSettingInfoView InfoView;
    [SerializeField]
    private ShieldIslandListView ListView;
    /// <summary>
    /// DeployCount10 and DeployCount01 show the tens and units digits of the deployed count, and
    /// the MaxCount pair does the same for capacity.
    /// </summary>
    [SerializeField]
    private UISprite DeployCount10;
    [SerializeField]
    private UISprite DeployCount01;
    [SerializeField]
    private UISprite MaxCount10;
    [SerializeField]
    private UISprite MaxCount01;

    /// <summary>
    /// Scrillアイテムプレハブへのパス
    /// </summary>
    private static readonly string ScrillItemPrefab = "Prefabs/Battle/ShieldSettingScrillViewItem";
    /// <summary>
    /// ランキング表示のプレハブへのパス
    /// </summary>
    private static readonly string RankingViewItemPrefab = "Prefabs/Battle/BattleRateRankingViewItem";

    // 初期化
    void Start()
    {
        // BGM再生
        if( isMobile || isWinDebug )
        {
            // BGM plays only when isMobile or isWinDebug is set.
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Island, 1.0f);
        }

        // The prefab is loaded once, before the request, and every island row is instantiated from
        // it.
        GameObject prefab = Resources.Load<GameObject>(ScrillItemPrefab);
        // Everything below runs in the callback, after the result has been stored in
        // Result_HuntingPrepare.
        SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.callGetHuntingPrepare(SingletonMonoBehaviour<UserDatas>.Instance.sessionId, 0, () =>
            {
                //InfoViewの処理
                InfoView.setBattleInfo(SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.user_info.rate);

                //ScrollViewの処理
                int deployShieldCount = 0;
                // islandCount becomes the name suffix for each row, and deployShieldCount sums the
                // guardians over all islands.
                int islandCount = 0;

                foreach (Telmerio.Network.DataType.shieldIslandData data in SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.island_info)
                {
                    GameObject newChild = Instantiate(prefab) as GameObject;
                    ShieldInfoScrollItem item = newChild.GetComponent<ShieldInfoScrollItem>();
                    //INFO: 識別しやすくするために名前変えた
                    newChild.name = ScrillItemPrefab.Split('/')[ScrillItemPrefab.Split('/').Length - 1] + islandCount;
                    item.Initialize(data, OnShieldTelmerioSettingClick);
                    ListView.addScrollItem(item);
                    deployShieldCount += data.guardians_info.Length;
                    islandCount++;
                }

                //カウンタ系
                DeployCount10.spriteName = string.Format("position_font{0}", deployShieldCount / 10);
                DeployCount01.spriteName = string.Format("position_font{0}", deployShieldCount % 10);

                // Capacity is three slots per island: 4 islands give 12, shown as "position_font1"
                // and "position_font2".
                MaxCount10.spriteName = string.Format("position_font{0}", SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.island_info.Length * 3 / 10);
                MaxCount01.spriteName = string.Format("position_font{0}", SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.island_info.Length * 3 % 10);

                //ランキングViewの処理
                GameObject parentObj = GameObject.Find("BattleRateRankingView");

                // At most the first 30 ranking entries are drawn, at indexes 0 through 29.
                int maxViewRankCount = SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info.Length < 30 ? SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info.Length : 30;
                for (int i = 0; i < maxViewRankCount; i++)
                {
                    bool ismine = false;
                    if (SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info[i].user_id == SingletonMonoBehaviour<UserDatas>.Instance.userId)
                    {
                        ismine = true;
                    }
                    DrawRankingViewItem(parentObj, i, SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info[i].rank_no, SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info[i].rate, SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info[i].name, ismine);
                }

                // With more than 30 entries, a separator row is placed at 29.5 and entry 30 at
                // 30.5, halfway between the 50-unit row steps. Entry 30 is passed ismine true, so
                // it is always drawn in the highlight colour.
                if (SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info.Length > 30)
                {
                    // A rank of -1 selects the separator branch in DrawRankingViewItem: rank and
                    // rate are blank and the name text is shown in cyan.
                    DrawRankingViewItem(parentObj, 29.5f, -1, -1, string.Format("================================"), false);
                    DrawRankingViewItem(parentObj, 30.5f, SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info[30].rank_no, SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info[30].rate, SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.rank_info[30].name, true);
                }

                //出撃ボタンを非表示にする
                if (SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.Result_HuntingPrepare.is_can_exec_hunting == 0)
                {
                    // Besides disabling the button, this stops the tweens on its two arrow icons
                    // so they no longer move.
                    BattleButton.isEnabled = false;
                    BattleButton.transform.FindChild("iconleft").GetComponent<TweenPosition>().enabled = false;
                    BattleButton.transform.FindChild("iconright").GetComponent<TweenPosition>().enabled = false;
                }

                // チュートリアル
                if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_READY) == 0)
                {
                    // The battle-ready tutorial takes priority. The battle-detail tutorial shows
                    // only once the guardian-setting-begin flag is 1.
                    SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_BATTLE_READY, () => { }, true);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0020, true);
                }
                else if ((SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_DETAIL) == 0) && (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN) == 1))
                {
                    SingletonMonoBehaviour<TutorialTools>.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_BATTLE_DETAIL, () => { }, true);
                    SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_BATTLE_DIALOG_0030, true);
                }

                // チュートリアル
                if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN) == 0)
                {
                    // Pattern 0 runs while guardian setting has not started: only the first slot
                    // of the first island can be pressed. Pattern 1 runs once that is done but the
                    // go-mission step is not: only the battle button can be pressed.
                    ActiveButtonController(0);
                }
                else if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_GO_MISSION) == 0)
                {
                    ActiveButtonController(1);
                }
            });
    }

    /// <summary>
    /// ボタンのアクティブを制御する（用途:チュートリアル）
    /// </summary>
    /// <param name="pattern">表示パターン</param>
    void ActiveButtonController(int pattern)
    {
        // Passing true also collects buttons on inactive objects, so every button under the UI
        // root is disabled before one is enabled again.
        var list = this._UIRoot.transform.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < list.Length; i++)
        {
            list[i].isEnabled = false;
        }

        if (pattern == 0)
        {
            //ScrillViewの子を舐めて0でついたものを有効にする
            //親を舐めてるかしてるかが大事だけど。もし親がきちんとしてない場合は要調整
            GameObject obj = GameObject.Find(ScrillItemPrefab.Split('/')[ScrillItemPrefab.Split('/').Length - 1] + "0/ShieldTelmerio_01/Button");
            obj.transform.GetComponent<UIButton>().isEnabled = true;
        }
        else if (pattern == 1)
        {
            //ボタンを操作可能にし、矢印も表示する
            BattleButton.isEnabled = true;
            // TutorialArrow is looked up as a sibling of the battle button, under the button's
            // parent.
            BattleButton.gameObject.transform.parent.FindChild("TutorialArrow").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Loads the row prefab on each call and parents it to parentobj, then stacks rows 50 units
    /// apart downward from y = 65. Index 0 sits at 65 and index 2 at -35; fractional indexes fall
    /// between rows.
    /// </summary>
    public void DrawRankingViewItem(GameObject parentobj, float index, int rank, int rate, string name, bool ismine)
    {
        GameObject resourceObj = Resources.Load<GameObject>(RankingViewItemPrefab);
        GameObject instantiateObj = (GameObject)Instantiate(resourceObj);
        instantiateObj.transform.parent = parentobj.transform;
        // Scale is reset after reparenting so the row keeps its prefab size under the new parent.
        instantiateObj.transform.localScale = Vector3.one;
        instantiateObj.transform.localPosition = new Vector3(0, 65 - 50 * index, 0);
        if (rank == -1)
        {
            UILabel rankinfo = instantiateObj.transform.FindChild("BattleRateRankingPosition").GetComponent<UILabel>();
            rankinfo.text = string.Empty;
            rankinfo = instantiateObj.transform.FindChild("BattleRateRankingPoint").GetComponent<UILabel>();
            rankinfo.text = string.Empty;
            rankinfo = instantiateObj.transform.FindChild("BattleRateRankingName").GetComponent<UILabel>();
            rankinfo.text = name;
            rankinfo.color = new Color32(24, 186, 225, 255);
        }
        else
        {
            UILabel rankinfo = instantiateObj.transform.FindChild("BattleRateRankingPosition").GetComponent<UILabel>();
            rankinfo.text = " " + rank + " 位 ";
            rankinfo = instantiateObj.transform.FindChild("BattleRateRankingPoint").GetComponent<UILabel>();
            rankinfo.text = "" + rate;
            rankinfo = instantiateObj.transform.FindChild("BattleRateRankingName").GetComponent<UILabel>();
            rankinfo.text = name;
            // The player's own row gets a red name. Other rows keep the prefab colour.
            if (ismine)
            {
                rankinfo.color = new Color32(255, 0, 0, 255);
            }
        }
    }

    // 処理
    public override void UpdateMain()
    {
    }

    /// <summary>
    /// 防衛ゾイド設定画面へ遷移
    /// </summary>
    public void OnShieldTelmerioSettingClick(Telmerio.Network.DataType.shieldIslandData data)
    {
        CmnSystem.DebugLog(0, "[ ExecuteShieldTelmerioSetting ] OnShieldTelmerioSettingClick id:" + data.id);
        // The selected island is left on the singleton so the Hanger scene can read it after the
        // scene change.
        SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.settingIslandData = data;
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.Hanger.ToString());
    }

    /// <summary>
    /// 戻るボタンを押した時の処理
    /// </summary>
    public void OnBackClick()
    {
		PlayCancelSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Island");
    }

    /// <summary>
    /// バトルボタンを押した時の処理
    /// </summary>
    public void OnBattleClick()
    {
		PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Hunting");
    }

    /// <summary>
    /// バトルレートランキングを押した時の処理
    /// </summary>
    public void OnBattleRakingViewClick()
    {
        PlayOKSE();
        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Ranking");
    }

    /// <summary>
    /// シールドゾイド全自動配置
    /// </summary>
    public void OnShieldTelmerioFullAutoSettingClick()
    {
        CmnSystem.DebugLog(0, "[ ExecuteShieldTelmerioSetting ] OnShieldTelmerioFullAutoSettingClick");
		PlayOKSE();
        // Confirming the popup calls callBulkPlaceGuardian. On completion it reloads this same
        // scene so the counters and rows show the new placement. Closing the popup only logs.
        GameObject window = SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup
        (
            Localization.Get("SHIELD_SETTING_FULLAUTO_SETTING_MESSAGE"),
            () =>
            {
                CmnSystem.DebugLog(0, "click submit");
                SingletonMonoBehaviour<ShieldIslandDataVo>.Instance.callBulkPlaceGuardian(SingletonMonoBehaviour<UserDatas>.Instance.sessionId, () =>
                {
                    SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("ShieldTelmerioSetting");
                });
            },
            () =>
            {
                CmnSystem.DebugLog(0, "click close");
            },
            "NormalPopupView_A", PopupViewController.ButtonType.OK,true
        );
        // Only the root object of the popup moves to this layer; its children keep their own
        // layers.
        window.layer = LayerMask.NameToLayer("TelmerioUtilLayer");
    }

}
