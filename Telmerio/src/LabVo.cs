/*
 * Wraps the lab's server calls (development line slots, evolution trees, hangar list, items,
 * shortcut costs and gold purchases) and turns their responses into data objects. Each public
 * Execute method builds an ordered parameter list and a value callback that parses the response
 * into fields of this object or of HangerVo. Most also pass a finish callback: Failure opens a
 * retry window and Success calls the caller's callback. CommonConnectionExecute hands all of these
 * to a new ConnectionSupport and runs it. The data classes below keep their parsed rows in
 * dictionaries, and the static ones are shared, so each reload replaces the dictionary that every
 * instance returns.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Telmerio.Network.DataType;

/// <summary>
/// Singleton component whose public fields hold the latest lab responses; requests complete through
/// callbacks, so a field reflects a request only after that request's success callback has fired.
/// </summary>
public class LabVo : SingletonMonoBehaviour<LabVo>
{
    /// <summary>
    /// Remote method names passed as the request name; the engineer unlock cost and unlock purchase
    /// go to ShopService, the rest to LaboService.
    /// </summary>
    private const string GET_EVOLUTION_SLOTS_API = "LaboService.getEvolutionSlots";
    private const string GET_ITEM_COUNT_API = "LaboService.getItemCount";
    private const string GET_EVOLUTION_SHORTCUT_COST_API = "LaboService.getEvolutionShortcutCost";
    private const string GET_UNLOCK_EVOLUTION_ENGINEER_COST_API = "ShopService.getShopExtendInfo";
    private const string GET_ITEMLIST_API = "LaboService.getItemList";
    private const string GET_HANGARLIST_API = "LaboService.getHangarListEx";
    private const string GET_EVOLUTION_NODES_API = "LaboService.getEvolutionNodesEx";
    private const string GET_PLAYER_INFOMATION_API = "LaboService.getPlayerInformationEx";
    private const string GET_ITEM_PRICE_API = "LaboService.getItemPrice";
    private const string CONFIRM_EVOLUTION_API = "LaboService.confirmEvolution";
    private const string REQUEST_UNLOCK_EVOLUTION_ENGINEER_API = "ShopService.purchaseByGold";
    private const string REQUEST_EVOLUTION_SHORTCUT_API = "LaboService.requestEvolutionShortcut";
    private const string SEND_EVOLUTION_REQUEST_API = "LaboService.sendEvolutionRequest";
    private const string PURCHASE_ITEM_BY_GOLD_API = "LaboService.purchaseItemByGold";

    /// <summary>
    /// Replaced on every GetEvolutionSlotsExecute response; its Get() returns the static slot
    /// dictionary that Init rebuilds.
    /// </summary>
    public DevelopmentLineData developmentLineData;

    /// <summary>
    /// Selection state where -1 means nothing is selected; NonSerialized keeps Unity from
    /// serializing these fields, so they start at -1.
    /// </summary>
    [NonSerialized]
    public long selectEvolutionLineId = -1;
    [NonSerialized]
    public long selectUserPlayerMasterId = -1;
    [NonSerialized]
    public long selectUserPlayerId = -1;
    [NonSerialized]
    public long selectEvolutionPlayerMasterId = -1;

    /// <summary>
    /// Replaced on every GetHangarListExecute response.
    /// </summary>
    public HangarUserPlayerData hangarUserPlayerData;
    public long currentUserPlayerId = -1;

    /// <summary>
    /// Replaced on every GetEvolutionNodesExecute response; GetItemPriceExecute and
    /// PurchaseItemByGoldExecute call parseAMFCallbackObjects on it, so it must be non-null before
    /// either of them runs.
    /// </summary>
    public EvolutionTreeData labEvolutionTreeData;

    /// <summary>
    /// Set from _shopVo's engineer payment_value by GetUnlockEvoluitonEngineerCostExecute.
    /// </summary>
    [NonSerialized]
    public double unlockEvoluitonEngineerCost;
    /// <summary>
    /// Set from _shopVo's user_info gold in the same response.
    /// </summary>
    [NonSerialized]
    public long unlockEvoluitonEngineerCurrentGold;
    [NonSerialized]
    public int shortcutEvoluitonEngineerCost;

    /// <summary>
    /// Rebuilt on every GetEvolutionShortcutCostExecute response; its token is the value a caller
    /// passes to RequestEvolutionShortcutExecute.
    /// </summary>
    public LabEvolutionShortcutCostData shortcutData;

    /// <summary>
    /// Scratch parse target shared by the hangar and evolution node requests; BuildDictionary reads
    /// hangar_list or evolution_nodes from it right after parsing.
    /// </summary>
    public ExtraAPIVo _extraVo = new ExtraAPIVo();
    /// <summary>
    /// Refilled from item_list by GetItemListExecute.
    /// </summary>
    public LabUserItemList labUserItemData = new LabUserItemList();
    /// <summary>
    /// Set by GetItemCountExecute; int.TryParse writes 0 when item_count is not integer text, and
    /// the field keeps its old value when the key is absent or null.
    /// </summary>
    public int labUserItemCount;

    /// <summary>
    /// errcode, gold and price are filled when parseAMFCallbackObjects is given this object as its
    /// target, in the unlock, price and purchase requests.
    /// </summary>
    public int errcode;
    public long gold;
    public int price;
	
    /// <summary>
    /// Holds the last shop response parsed by the unlock cost request; the unlock purchase sends
    /// its engineer id, so that id comes from the most recent cost response.
    /// </summary>
    private ShopVo _shopVo = new ShopVo();

    /// <summary>
    /// 全体リクエスト処理 valueControlCallback/終了時callback
    /// </summary>
    /// <param name="requestApiName"></param>
    /// <param name="paramList"></param>
    /// <param name="valueControlCallback"></param>
    /// <param name="finishCallback"></param>
    private void CommonConnectionExecute(string requestApiName, List<object> paramList, Action<DictionaryEntry> valueControlCallback, Action<string, ConnectionSupport> finishCallback)
    {
        string key = requestApiName;
        int num = 0;
        foreach (object current in paramList)
        {
            if (current != null)
            {
                key += string.Format("\n[{0} : {1}]", num, current.ToString());
            }
        }
        // The request name, the parameter list, both callbacks and 3 go to ConnectionSupport;
        // nothing is returned, so results reach callers only through the callbacks.
        ConnectionSupport connectionSupport = new ConnectionSupport(requestApiName, paramList, valueControlCallback, finishCallback, 3);
        connectionSupport.Run();
    }
    /// <summary>
    /// 開発ラインスロット
    /// </summary>
    /// <returns></returns>
    public void GetEvolutionSlotsExecute(Action successCallback, string userId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);

        // Each response builds a fresh DevelopmentLineData whose Init rebuilds the static slot
        // dictionary keyed by slot no.
        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            this.developmentLineData = new DevelopmentLineData();
            this.developmentLineData.Init(data);
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            // Failure opens the retry window for this ConnectionSupport; a status that is neither
            // Failure nor Success calls nothing.
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                // Callers read developmentLineData after this call.
                successCallback();
            }
        };
        CommonConnectionExecute(GET_EVOLUTION_SLOTS_API, paramList, valueControlCallback, finCallback);
    }

    /// <summary>
    /// 所持進化研究員数
    /// </summary>
    /// <returns></returns>
    public void GetItemCountExecute(Action successCallback, string userId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // The response value must be a Hashtable; only item_count is read and all other keys
            // are ignored.
            Hashtable srcHt = (Hashtable)data.Value;
            foreach (DictionaryEntry ht in srcHt)
            {
                if (ht.Value == null)
                {
                    continue;
                }
                if (ht.Key.Equals("item_count"))
                {
                    int.TryParse(ht.Value.ToString(), out this.labUserItemCount);
                }
            }
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(GET_ITEM_COUNT_API, paramList, valueControlCallback, finCallback);
    }

    /// <summary>
    /// 即時完了コスト
    /// </summary>
    /// <returns></returns>
    public void GetEvolutionShortcutCostExecute(Action successCallback, string userId, long user_evolution_engineer_no)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(user_evolution_engineer_no);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // A new object per response, so a key missing from the reply leaves its default: a
            // reply with only cost "30" gives cost 30, token null and currentGold 0.
            this.shortcutData = new LabEvolutionShortcutCostData();

            Hashtable srcHt = (Hashtable)data.Value;
            foreach (DictionaryEntry ht in srcHt)
            {
                if (ht.Value == null)
                {
                    continue;
                }
                if (ht.Key.Equals("cost"))
                {
                    // TryParse stores 0 when cost is not integer text.
                    int.TryParse(ht.Value.ToString(), out this.shortcutData.cost);
                }
                else if (ht.Key.Equals("token"))
                {
                    // The token is cast to string, so a non-string value throws
                    // InvalidCastException inside the callback.
                    this.shortcutData.token = (string)ht.Value;
                }
                else if (ht.Key.Equals("currentGold"))
                {
                    // 後から追加
                    int.TryParse(ht.Value.ToString(), out this.shortcutData.currentGold);
                }
            }
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(GET_EVOLUTION_SHORTCUT_COST_API, paramList, valueControlCallback, finCallback);
    }


    /// <summary>
    /// 即時完了
    /// </summary>
    /// <returns></returns>
    public void RequestEvolutionShortcutExecute(Action successCallback, string userId, long user_evolution_engineer_no, string token)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(user_evolution_engineer_no);
        paramList.Add(token);

        // The response body is not stored; reaching Success is the only result the caller gets.
        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(REQUEST_EVOLUTION_SHORTCUT_API, paramList, valueControlCallback, finCallback);
    }
    


    /// <summary>
    /// ZB-3ロック解除　必要請求zB-3料金取得
    /// </summary>
    /// <returns></returns>
    public void GetUnlockEvoluitonEngineerCostExecute(Action successCallback, string userId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // _shopVo parses the response into itself, and the two needed values are then copied
            // out of its engineer and user_info members.
            this._shopVo.parseAMFCallbackObjects(data, this._shopVo);
            this.unlockEvoluitonEngineerCost = this._shopVo.engineer.payment_value;
            this.unlockEvoluitonEngineerCurrentGold = this._shopVo.user_info.gold;

        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(GET_UNLOCK_EVOLUTION_ENGINEER_COST_API, paramList, valueControlCallback, finCallback);
    }

    /// <summary>
    /// 進化依頼送信
    /// </summary>
    /// <returns></returns>
    public void SendEvolutionRequestExecute(Action successCallback, string userId, long playerId, long evolution_id)
    {
        List<object> paramList = new List<object>();
        // Parameter order is userId, playerId, evolution_id, and the same list is passed to the
        // server in that order.
        paramList.Add(userId);
        paramList.Add(playerId);
        paramList.Add(evolution_id);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            return;
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(SEND_EVOLUTION_REQUEST_API, paramList, valueControlCallback, finCallback);
    }

    /// <summary>
    /// 進化完了
    /// </summary>
    /// <returns></returns>
    public void ConfirmEvolutionExecute(Action successCallback, string userId, long user_evolution_engineer_no)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(user_evolution_engineer_no);

        // No response data is kept; successCallback only signals that the confirmation finished.
        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            return;
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(CONFIRM_EVOLUTION_API, paramList, valueControlCallback, finCallback);
    }


    /// <summary>
    /// ZB-3ロック解除
    /// </summary>
    /// <returns></returns>
    public void RequestUnlockEvoluitonEngineerExecute(Action successCallback, string userId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        // Sends the engineer id parsed by the last GetUnlockEvoluitonEngineerCostExecute response.
        paramList.Add(this._shopVo.engineer.id);       // Engineer(ZB-3)
        // Post-increment sends the current purchaseUniqueId and advances the shared counter, so
        // successive purchases carry different ids: if it is 7, 7 is sent and 8 remains.
        paramList.Add(SingletonMonoBehaviour<UserDatas>.Instance.purchaseUniqueId++);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // The response is parsed into this object, which sets errcode and any other matching
            // fields such as gold.
            this._shopVo.parseAMFCallbackObjects(data, this);
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                // errcode 5 shows the time-limit popup instead of calling successCallback; every
                // other code is passed on as success.
                if (this.errcode == 5)
                {
                    AlertManager.Instance.BuyTimeLimitOverPop();
                }
                else
                {
                    successCallback();
                }
            }
        };
        CommonConnectionExecute(REQUEST_UNLOCK_EVOLUTION_ENGINEER_API, paramList, valueControlCallback, finCallback);
    }
    
    /// <summary>
    /// アイテムリスト
    /// </summary>
    /// <returns></returns>
    public void GetItemListExecute(Action successCallback, string userId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // Temporary parse target; only its item_list is copied, and Initialize throws
            // ArgumentException if two items share an id.
            LabUserItemTemp lUserItemTemp = new LabUserItemTemp();
            this._shopVo.parseAMFCallbackObjects(data, lUserItemTemp);
            this.labUserItemData.Initialize(lUserItemTemp.item_list);
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(GET_ITEMLIST_API, paramList, valueControlCallback, finCallback);
    }
    /// <summary>
    /// ハンガー表示用のリスト取得、情報ととのえる処理
    /// </summary>
    /// <returns></returns>

    public void GetHangarListExecute(Action successCallback, string userId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // A fresh instance does the parsing into the shared _extraVo, and BuildDictionary then
            // rebuilds the static hangar dictionary from _extraVo.hangar_list.
            this.hangarUserPlayerData = new HangarUserPlayerData();
            this.hangarUserPlayerData.parseAMFCallbackObjects(data, this._extraVo);

            this.hangarUserPlayerData.BuildDictionary(this._extraVo.hangar_list);

        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(GET_HANGARLIST_API, paramList, valueControlCallback, finCallback);
    }

    /// <summary>
    /// 進化ツリーデータ
    /// </summary>
    /// <returns></returns>

    public void GetEvolutionNodesExecute(Action successCallback, long playerId, string userId)
    {
        // Unlike the other requests, playerId comes before userId here.
        List<object> paramList = new List<object>();
        paramList.Add(playerId);
        paramList.Add(userId);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // Same pattern as the hangar list: parse into _extraVo, then index evolution_nodes
            // into the static tree dictionary.
            this.labEvolutionTreeData = new EvolutionTreeData();
            this.labEvolutionTreeData.parseAMFCallbackObjects(data, this._extraVo);
            this.labEvolutionTreeData.BuildDictionary(this._extraVo.evolution_nodes);
        };
        Action<string, ConnectionSupport> finCallback = delegate(string s, ConnectionSupport cs)
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);

            }
            else if (s == ConnectionSupport.Success)
            {
                successCallback();
            }
        };
        CommonConnectionExecute(GET_EVOLUTION_NODES_API, paramList, valueControlCallback, finCallback);
    }

    /// <summary>
    /// 比較用のゾイド情報取得
    /// </summary>
    /// <returns></returns>
    public void GetPlayerInfomationExecute(Action successCallback, int userPlayerId, int evolutionToPlayerMasterId)
    {
        // Runs two chained requests to the same API, one for the evolution target and one for the
        // current player; the target id is sent only when positive, so 0 or -1 becomes an empty
        // string and 42 becomes "42".
        string evolutionToPlayerMasterIdWork = string.Empty;

        //0以上だったら、遷移先の”ゾイドのplayer_id"セット
        if (evolutionToPlayerMasterId > 0)
        {
            evolutionToPlayerMasterIdWork = evolutionToPlayerMasterId.ToString();
        }

        // Both values are sent as strings, with userPlayerId first.
        List<object> requestValues = new List<object>();
        requestValues.Add(userPlayerId.ToString());
        requestValues.Add(evolutionToPlayerMasterIdWork);
        // ここから2種類 1つ目
        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // 現在開発ラインで[進化比較]を押した時の"ゾイド"を使用するので使いまわしているつもりhangerVo.cs参照
            HangerVo.Instance._extraVo.hangarPlayerInfomation = new HangarUserPlayerData();
            // The first response is parsed into the new hangarPlayerInfomation object, which
            // replaces the one HangerVo held before.
            HangerVo.Instance._extraVo.hangarPlayerInfomation.parseAMFCallbackObjects(data, HangerVo.Instance._extraVo.hangarPlayerInfomation);

            // 使い回すので一度クリアする
            requestValues.Clear();
            // The shared list is cleared and refilled, so the second request sends only
            // userPlayerId.
            requestValues.Add(userPlayerId.ToString());

            // ここから2種類 2つ目
            CommonConnectionExecute(GET_PLAYER_INFOMATION_API, requestValues, delegate(DictionaryEntry _data)
            {
                // The second response fills HangerVo's basePlayerInfomation, using
                // hangarPlayerInfomation as the parser.
                HangerVo.Instance._extraVo.hangarPlayerInfomation.parseAMFCallbackObjects(_data, HangerVo.Instance._extraVo.basePlayerInfomation);
            }, delegate(string s, ConnectionSupport cs)
            {
                // Only this second request reaches successCallback; here any status other than
                // Success, not just Failure, opens the retry window.
                if (s == ConnectionSupport.Success)
                {
                    successCallback();
                }
                else
                {
                    TelmerioUtil.Instance.RetryWindowControl(cs, null);
                }
            });
        };
        // The first request is given a null finish callback, so its own Success or Failure
        // triggers nothing in this method; the second request starts only from inside its value
        // callback.
        CommonConnectionExecute(GET_PLAYER_INFOMATION_API, requestValues, valueControlCallback, null);
    }

    /// <summary>
    /// アイテム価格取得
    /// </summary>
    /// <returns></returns>

    public void GetItemPriceExecute(Action<long, int> successCallback, string userId, int itemId)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(itemId);

        // With no finish callback, the caller is notified from inside the value callback right
        // after gold and price are parsed into this object.
        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            this.labEvolutionTreeData.parseAMFCallbackObjects(data, this);
            successCallback(this.gold, this.price);
        };
        CommonConnectionExecute(GET_ITEM_PRICE_API, paramList, valueControlCallback, null);
    }


    /// <summary>
    /// Buys count units of itemId with gold; the response's errcode and gold go straight to
    /// successCallback, and the caller decides what each errcode means.
    /// </summary>
    public void PurchaseItemByGoldExecute(Action<int,long> successCallback, string userId, int itemId, int count)
    {
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(itemId);
        paramList.Add(count);
        // Same post-incremented purchaseUniqueId as the unlock purchase, so the two kinds of
        // purchase share one counter.
        paramList.Add(SingletonMonoBehaviour<UserDatas>.Instance.purchaseUniqueId++);

        Action<DictionaryEntry> valueControlCallback = delegate(DictionaryEntry data)
        {
            // No finish callback, so success is reported as soon as the response is parsed, and
            // Failure triggers nothing in this method.
            this.labEvolutionTreeData.parseAMFCallbackObjects(data, this);
            successCallback(this.errcode,this.gold);
        };
        CommonConnectionExecute(PURCHASE_ITEM_BY_GOLD_API, paramList, valueControlCallback, null);
    }

}
/// <summary>
/// Development Line data.
/// </summary>
public class DevelopmentLineData
{
    /// <summary>
    /// Filled by Init by matching key names exactly; a key that is absent or null leaves 0 or null.
    /// </summary>
    public int no;
    public long user_player_id;
    public long evolution_id;
    public int status;
    public int start_time;
    public int evolution_time;
    public int update_time;
    public int regist_time;
    public string lock_status;
    public string userId;
    public long player_id;
    public int evolution_level;
    public int exp;
    public int level;
    public int life;
    public int atk;
    public int def;
    public string agility;
    public string speed;
    public int base_sp;
    public int max_sp;
    public long skill_id;
    public long weapon_id;
    public string engineer_lock_status;
    public long owner_user_id;
    public int remain_time;
    public string slot_status;
	public string current_player_name;
	public string dest_player_name;
	
    /// <summary>
    /// Static, so it is shared by every instance: Init on any instance replaces it, Get on any
    /// instance returns the last one built, and before the first Init it is null.
    /// </summary>
    private static Dictionary<long, DevelopmentLineData> developmentLineDataDictionary;

    public void Init(DictionaryEntry valueEntry)
    {
        developmentLineDataDictionary = new Dictionary<long, DevelopmentLineData>();

        // The value must be an Array of Hashtables; each element becomes a new
        // DevelopmentLineData, and the instance Init is called on stays empty.
        Array array = (Array)valueEntry.Value;
        foreach (Hashtable ht in array)
        {
            DevelopmentLineData value = new DevelopmentLineData();
            Hashtable srcHt = (Hashtable)ht;
            foreach (DictionaryEntry entry in srcHt)
            {
                if (entry.Value == null)
                {
                    continue;
                }
                if (entry.Key.Equals("no"))
                {
                    // Most numeric keys are cast to string before parsing, so a non-string value
                    // throws InvalidCastException, while non-numeric text gives 0: "12" gives 12
                    // and "ab" gives 0.
                    int.TryParse((string)entry.Value, out value.no);
                }
                else if (entry.Key.Equals("user_player_id"))
                {
                    long.TryParse((string)entry.Value, out value.user_player_id);
                }
                else if (entry.Key.Equals("evolution_id"))
                {
                    long.TryParse((string)entry.Value, out value.evolution_id);
                }
                else if (entry.Key.Equals("status"))
                {
                    int.TryParse((string)entry.Value, out value.status);
                }
                else if (entry.Key.Equals("start_time"))
                {
                    int.TryParse((string)entry.Value, out value.start_time);
                }
                else if (entry.Key.Equals("evolution_time"))
                {
                    int.TryParse((string)entry.Value, out value.evolution_time);
                }
                else if (entry.Key.Equals("update_time"))
                {
                    int.TryParse((string)entry.Value, out value.update_time);
                }
                else if (entry.Key.Equals("regist_time"))
                {
                    int.TryParse((string)entry.Value, out value.regist_time);
                }
                else if (entry.Key.Equals("lock_status"))
                {
                    // String fields take ToString of any value type.
                    value.lock_status = entry.Value.ToString();
                }
                else if (entry.Key.Equals("userId"))
                {
                    value.userId = entry.Value.ToString();
                }
                else if (entry.Key.Equals("player_id"))
                {
                    long.TryParse((string)entry.Value, out value.player_id);
                }
                else if (entry.Key.Equals("evolution_level"))
                {
                    int.TryParse((string)entry.Value, out value.evolution_level);
                }
                else if (entry.Key.Equals("exp"))
                {
                    int.TryParse((string)entry.Value, out value.exp);
                }
                else if (entry.Key.Equals("level"))
                {
                    int.TryParse((string)entry.Value, out value.level);
                }
                else if (entry.Key.Equals("life"))
                {
                    int.TryParse((string)entry.Value, out value.life);
                }
                else if (entry.Key.Equals("atk"))
                {
                    int.TryParse((string)entry.Value, out value.atk);
                }
                else if (entry.Key.Equals("def"))
                {
                    int.TryParse((string)entry.Value, out value.def);
                }
                else if (entry.Key.Equals("agility"))
                {
                    value.agility = entry.Value.ToString();

                }
                else if (entry.Key.Equals("speed"))
                {
                    value.speed = entry.Value.ToString();

                }
                else if (entry.Key.Equals("base_sp"))
                {
                    int.TryParse((string)entry.Value, out value.base_sp);
                }
                else if (entry.Key.Equals("max_sp"))
                {
                    int.TryParse((string)entry.Value, out value.max_sp);
                }
                else if (entry.Key.Equals("skill_id"))
                {
                    long.TryParse((string)entry.Value, out value.skill_id);
                }
                else if (entry.Key.Equals("weapon_id"))
                {
                    long.TryParse((string)entry.Value, out value.weapon_id);
                }
                else if (entry.Key.Equals("engineer_lock_status"))
                {
                    value.engineer_lock_status = entry.Value.ToString();
                }
                else if (entry.Key.Equals("owner_user_id"))
                {
                    long.TryParse((string)entry.Value, out value.owner_user_id);
                }
                else if (entry.Key.Equals("remain_time"))
                {
                    // remain_time uses ToString instead of a cast, so a boxed number parses as
                    // well as a string.
                    int.TryParse(entry.Value.ToString(), out value.remain_time);
                }
                else if (entry.Key.Equals("slot_status"))
                {
                    value.slot_status = entry.Value.ToString();
                }
				else if (entry.Key.Equals("current_player_name"))
				{
					value.current_player_name = entry.Value.ToString();
				}
				else if (entry.Key.Equals("dest_player_name"))
				{
					value.dest_player_name = entry.Value.ToString();
				}
            }
            // Rows are keyed by slot no; a duplicate no throws ArgumentException, and a row whose
            // no is missing or unparsable is stored under 0.
            developmentLineDataDictionary.Add(value.no, value);
        }
    }

    public Dictionary<long, DevelopmentLineData> Get()
    {
        return developmentLineDataDictionary;
    }

}
/// <summary>
/// Evolution tree data.
/// </summary>
public class EvolutionTreeData : playerInfo
{
    public long evolution_node_id;
    public int evolution_sort_no;
    public int evolution_time;
    public string evolution_type;
    public long user_player_id;
    /// <summary>
    /// Raw next-node values from the response; BuildDictionary converts them into the NextNode
    /// integer list.
    /// </summary>
    public object[] nextNode = { new object() };
    public List<int> NextNode = new List<int>();
    /// <summary>
    /// Reset to false for every node by BuildDictionary.
    /// </summary>
    public bool IsAlreadyDone;
    public string isAlreadyDone;
    
    /// <summary>
    /// Set by BuildDictionary to the evolution_node_id of a node whose NextNode lists this node;
    /// without such a parent it stays 0 on a fresh object.
    /// </summary>
    public long workPreEvolutionNodeId;


    /// <summary>
    /// Static like the other data dictionaries: each BuildDictionary replaces it for every
    /// instance, and Get returns null before the first build.
    /// </summary>
    private static Dictionary<long, EvolutionTreeData> labEvolutionTreeDataDictionary;

    public LabUserEvolutionItem[] evolution_item = {new LabUserEvolutionItem()};
	
	
    /// <summary>
    /// Does nothing; tree data is loaded through parseAMFCallbackObjects and BuildDictionary
    /// instead.
    /// </summary>
    public void Init(DictionaryEntry valueEntry)
    {

    }

    /// <summary>
    /// First pass indexes nodes by id and builds NextNode; second pass points each child node back
    /// at its parent through workPreEvolutionNodeId.
    /// </summary>
    public void BuildDictionary(EvolutionTreeData[] _array)
    {
        labEvolutionTreeDataDictionary = new Dictionary<long, EvolutionTreeData>();

        // arrayからNextNodeを作る
        foreach (EvolutionTreeData _data in _array)
        {
            // Clearing first keeps NextNode from collecting duplicates when the same objects are
            // rebuilt.
            _data.NextNode.Clear();
            foreach (var item in _data.nextNode)
            {
                // Empty entries are skipped and the rest must be integer text, because int.Parse
                // throws FormatException otherwise; ["3", "", "5"] gives NextNode [3, 5].
                if (!string.IsNullOrEmpty(item.ToString()))
                {
                    _data.NextNode.Add(int.Parse(item.ToString()));
                }
            }
            _data.IsAlreadyDone = false;

            // Keyed by the inherited id; for a repeated id the first node wins, and later ones are
            // left out of the second pass too.
            if (!labEvolutionTreeDataDictionary.ContainsKey(_data.id))
            {
                labEvolutionTreeDataDictionary.Add(_data.id, _data);
            }

        }// end foreach


        // arrayに無いpreEvolutionNodeIdをセットする
        foreach (var _v in labEvolutionTreeDataDictionary.Values)
        {
            // _vのNextNodeを検索
            foreach (var key in _v.NextNode)
            {
                // 一つ一つのnextNodeに対してarrayのidを検出、直前のnextNodeに_cできる
                foreach (var _b in labEvolutionTreeDataDictionary.Values)
                {
                    // nextNodeと一致したarrayにpreIdをセット
                    if (key == _b.evolution_node_id)
                    {
                        _b.workPreEvolutionNodeId = _v.evolution_node_id;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Returns the static dictionary from the last BuildDictionary on any instance.
    /// </summary>
    public Dictionary<long, EvolutionTreeData> Get()
    {
        return labEvolutionTreeDataDictionary;
    }


}

/// <summary>
/// An entry of evolution_item carrying an item id, a count and an item name.
/// </summary>
public class LabUserEvolutionItem
{
    public LabUserEvolutionItem() { }
    
    public int item_id;
    public int count;
    public string item_name;
}



/// <summary>
/// Filled key by key by GetEvolutionShortcutCostExecute; token is sent back unchanged by
/// RequestEvolutionShortcutExecute.
/// </summary>
public class LabEvolutionShortcutCostData
{
    public LabEvolutionShortcutCostData() { }
    
    public int cost;
    public string token;

    public int currentGold;
}

/// <summary>
/// One row of the item list, stored in LabUserItemList under its id.
/// </summary>
public class  LabUserItem
{
    public long id;
    public int num;
    public int price;
    public string item_name;
    public string info;
    public LabUserItem() { }

}

/// <summary>
/// Parse target for GetItemListExecute, which reads only item_list from it.
/// </summary>
public class LabUserItemTemp
{
    public LabUserItemTemp() { }
    public LabUserItem[] item_list = {new LabUserItem()};
}


/// <summary>
/// Unlike the other data dictionaries this one belongs to the instance, so only the LabUserItemList
/// it was built on sees it.
/// </summary>
public class LabUserItemList
{
    public LabUserItemList() { }

    private Dictionary<long, LabUserItem> labUserItemDictionary;

    public void Initialize(LabUserItem[] _array) {
        // Each Initialize replaces the previous dictionary; Get returns null until Initialize has
        // run.
        labUserItemDictionary = new Dictionary<long, LabUserItem>();
        
        foreach (LabUserItem _item in _array) {
            // Dictionary.Add throws ArgumentException on a repeated id, such as two items with id
            // 4.
            labUserItemDictionary.Add (_item.id, _item);
        }
    }

    public Dictionary<long, LabUserItem> Get() {
        return labUserItemDictionary;
    }
}

/// <summary>
/// Hangar user player data.
/// </summary>
public class HangarUserPlayerData : playerInfo {
    public long skill_id;
    public string weapon_id;
    public string evolution_status;
    public string isLeader;
    public int remain_time;
    public string dest_player_name;
    public string is_temporary;
    public string to_next_level;
    public string max_hp;

    private static Dictionary<long, HangarUserPlayerData> hangarUserPlayDataDictionary;

    /// <summary>
    /// Does nothing; hangar rows arrive through parseAMFCallbackObjects and BuildDictionary.
    /// </summary>
    public void Init(DictionaryEntry valueEntry) {
    }
    /// <summary>
    /// Keys run in array order: the row with is_temporary "1" goes under 0 and other rows get 1, 2,
    /// 3 and so on, so [normal, temporary, normal] gives keys 1, 0, 2.
    /// </summary>
    public void BuildDictionary(HangarUserPlayerData[] _array) {
        hangarUserPlayDataDictionary = new Dictionary<long, HangarUserPlayerData>();
        
        int _counter = 1;
        foreach (HangarUserPlayerData data in _array) {
            
            // Only the exact string "1" counts as temporary; null or any other value gets a
            // numbered key.
            if (data.is_temporary == "1")
            {
                if (hangarUserPlayDataDictionary.ContainsKey(0))
                {                    
                    // A second temporary row is logged and dropped, and the first one keeps key 0.
                    CmnSystem.DebugLog(2, "[Error]pluralize is_temporary = 1");
                }
                else
                {
                    hangarUserPlayDataDictionary.Add(0, data);
                }
            }
            else
            {
                // The counter advances only for non-temporary rows, so their keys have no gaps.
                hangarUserPlayDataDictionary.Add(_counter++, data);
            }
        }
    }

    /// <summary>
    /// Returns the static dictionary from the last BuildDictionary on any instance, or null if none
    /// has run.
    /// </summary>
    public Dictionary<long, HangarUserPlayerData> Get() {
        return hangarUserPlayDataDictionary;
    }
}
