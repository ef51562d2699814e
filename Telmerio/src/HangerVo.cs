/*
 * Keeps the client-side hangar state in one shared component and wraps each hangar, shop and
 * evolution server call in a method that builds an ordered argument list, parses the response into
 * fields and reports the outcome. Every public Execute method hands its API name, arguments and
 * two delegates to CommonConnectionExecute, which logs the call, zeroes errcode and runs a new
 * ConnectionSupport. The value delegate writes the response into shared fields such as
 * hangarUserPlayerData, sellPlayerInfomation, the engineer counts, costs, gold and token. The
 * finish delegate opens the retry window on Failure and calls the caller's success action on
 * Success. Some calls depend on earlier ones: UnlockHangarExecute sends the shop id that
 * GetUnlockHangarCostExecute parsed into _shopVo, and SendEvolutionRequestExecute reads
 * hangarUserPlayerData, which GetHangarListExecute fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AMF;
using Telmerio.Network.DataType;

/// <summary>
/// Reached through Instance, so the fields below are one shared set of state; each response
/// overwrites what the previous response to the same call wrote, and a success action should read
/// the fields it needs when it runs.
/// </summary>
public class HangerVo : SingletonMonoBehaviour<HangerVo>
{
    /// <summary>
    /// NonSerialized keeps Unity from serializing these public fields, so they only ever hold
    /// values set at runtime by callers or by the response handlers below.
    /// </summary>
    [NonSerialized]
    public long selectUserPlayerId = -1;
    /// <summary>
    /// SendEvolutionRequestExecute indexes hangarUserPlayerData.Get() with this value, so it must
    /// be present in that result when an evolution request is sent.
    /// </summary>
    [NonSerialized]
    public int selectHangerNo = 1;
    [NonSerialized]
    public long selectPlayerMasterId = -1;
    /// <summary>
    /// Starts at -1 and is replaced with _shopVo.hanger.payment_value once
    /// GetUnlockHangarCostExecute parses its response.
    /// </summary>
    [NonSerialized]
    public double unlockHangarCost = -1;
    /// <summary>
    /// Filled from the "cost" key by GetEvolutionShortcutCostExecute; int.TryParse writes 0 when
    /// the text is not a whole number.
    /// </summary>
    [NonSerialized]
    public int shortcutEvoluitonCost;
    /// <summary>
    /// Written by two calls, from the "currentGold" key of the shortcut cost response and from
    /// _shopVo.user_info.gold of the shop response, so it holds whichever of those arrived last.
    /// </summary>
    [NonSerialized]
    public long currentGold = -1;
    /// <summary>
    /// This and the next field come from the "max_count" and "usable_count" keys of the engineer
    /// status response.
    /// </summary>
    [NonSerialized]
    public int maxEngineerCount;
    [NonSerialized]
    public int nowUseEngineerCount;
    /// <summary>
    /// Set from the "token" key of the shortcut cost response; RequestEvolutionShortcutExecute has
    /// a parameter with the same name, which hides this field inside that method.
    /// </summary>
    [NonSerialized]
    public string token = String.Empty;
    public static int MAX_HANGERS = 50;
    /// <summary>
    /// Reset to 0 by CommonConnectionExecute before every request and possibly set while a response
    /// is parsed; because the field is shared, starting a second request resets a value the first
    /// one wrote. UnlockHangarExecute shows the time-limit popup when it is 5.
    /// </summary>
    public int errcode;
    /// <summary>
    /// Receives the parsed hangar list and the slot information; its hangar_list is what
    /// BuildDictionary indexes.
    /// </summary>
    public ExtraAPIVo _extraVo = new ExtraAPIVo();
    /// <summary>
    /// Holds the shop response between GetUnlockHangarCostExecute and UnlockHangarExecute, which
    /// sends _shopVo.hanger.id from it.
    /// </summary>
    private ShopVo _shopVo = new ShopVo();
    /// <summary>
    /// Service method names, passed to ConnectionSupport as the request name and printed first in
    /// the debug log.
    /// </summary>
    private const string GET_HANGAR_LIST_API = "HangarService.getHangarListEx";
    private const string GET_HANGAR_SLOT_INFORMATION_API = "LaboService.getPlayerInformationEx";
    private const string GET_SELL_PRICE_API = "HangarService.getSellPrice";
    private const string GET_UNLOCK_HANGAR_COST_API = "ShopService.getShopExtendInfo";
    private const string GET_EVOLUTION_SHORTCUT_COST_API = "HangarService.getEvolutionShortcutCost";
    private const string GET_EVOLUTION_ENGINEER_STATUS_API = "HangarService.getEvolutionEngineerStatus";
    private const string SET_LEADER_PLAYER_API = "HangarService.setLeaderPlayer";
    private const string UNLOCK_HANGAR_API = "ShopService.purchaseByGold";
    private const string FINALIZE_SELL_PLAYER_API = "HangarService.finalizeSellPlayer";
    private const string CONFIRM_EVOLUTION_API = "HangarService.confirmEvolution";
    private const string REQUEST_EVOLUTION_SHORTCUT_API = "HangarService.requestEvolutionShortcut";
    private const string SEND_EVOLUTION_REQUEST_API = "HangarService.sendEvolutionRequest";
    /// <summary>
    /// Replaced by a new object on every hangar list response; code that kept the old reference
    /// still sees the old data.
    /// </summary>
    public HangarUserPlayerData hangarUserPlayerData;
    public SellPlayerInfomation sellPlayerInfomation;
    /// <summary>
    /// Assigned at the start of SendEvolutionRequestExecute before the request goes out, so the
    /// pre-evolution entry stays reachable after the hangar list is replaced by a later reload.
    /// </summary>
    [NonSerialized]
    public HangarUserPlayerData EvolutionBeforTelmerioData;
    /// <summary>
    /// Common send path that every Execute method ends in, each with its own value and finish
    /// delegates.
    /// </summary>
    void CommonConnectionExecute(string requestApiName, List<object> paramList,
        Action<DictionaryEntry> valueControlCallback, Action<string, ConnectionSupport> finishCallback)
    {
        // For the slot information call with player id 1234 the log becomes
        // "LaboService.getPlayerInformationEx\n[0 : 1234]\n[1 : ]".
        string log = requestApiName;
        int index = 0;
        // ToString is called on each argument, so every entry in paramList must be non-null.
        foreach (var param in paramList)
        {
            log += string.Format("\n[{0} : {1}]", index, param.ToString());
            index++;
        }
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, log);
        // Cleared here so that a value read after the response belongs to this request rather than
        // an earlier one.
        errcode = 0;
        // A new ConnectionSupport is built per call, so separate requests never share one
        // connection object.
        ConnectionSupport commonConnection = new ConnectionSupport(requestApiName, paramList, valueControlCallback, finishCallback, 3);
        commonConnection.Run();
    }

    /// <summary>
    ///  ゾイドクリエイター状態取得
    /// </summary>
    public void GetEvolutionEngineerStatusExecute(Action sucsessCallback, string userId)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        // The arguments are positional, so the order of the Add calls must match the service
        // method's parameter order.
        paramList.Add(userId);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
            // The response value must be an AMFObject that converts to Hashtable; any other type
            // throws InvalidCastException here.
            Hashtable hashdata = (Hashtable)((AMFObject)data.Value);
            foreach (DictionaryEntry userInfo in hashdata)
            {
                // A null value is skipped, so the matching field keeps its earlier value instead
                // of being reset.
                if (userInfo.Value == null)
                {
                    continue;
                }
                if (userInfo.Key.Equals("max_count"))
                {
                    // "3" gives 3, while text such as "3.0" fails to parse and TryParse writes 0
                    // into the field.
                    int.TryParse(userInfo.Value.ToString(), out maxEngineerCount);
                }
                else if (userInfo.Key.Equals("usable_count"))
                {
                    int.TryParse(userInfo.Value.ToString(), out nowUseEngineerCount);
                }
            }
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            // A status that is neither Failure nor Success does nothing: no retry window and no
            // success action.
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(GET_EVOLUTION_ENGINEER_STATUS_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  ハンガー一覧取得
    /// </summary>
    public void GetHangarListExecute(Action sucsessCallback, string userId)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
            // A fresh object is built on each response so entries from an earlier list never mix
            // with the new one.
            hangarUserPlayerData = new HangarUserPlayerData();
            // The parse is given _extraVo, and BuildDictionary then reads _extraVo.hangar_list, so
            // the parse has to come first.
            hangarUserPlayerData.parseAMFCallbackObjects(data, _extraVo);
            hangarUserPlayerData.BuildDictionary(_extraVo.hangar_list);
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(GET_HANGAR_LIST_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  ハンガースロット情報取得
    /// </summary>
    public void GetHangarSlotInfomationExecute(Action sucsessCallback, long userPlayerId)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(userPlayerId);
        paramList.Add(string.Empty);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
            _extraVo.hangarPlayerInfomation = new HangarUserPlayerData();
            // Unlike the hangar list, the parse target here is the new slot object itself, not
            // _extraVo.
            _extraVo.hangarPlayerInfomation.parseAMFCallbackObjects(data, _extraVo.hangarPlayerInfomation);
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                //通信失敗
                TelmerioUtil.Instance.RetryWindowControl(r, null);
                // Returning keeps the success action from being considered after a failure.
                return;
            }
            if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(GET_HANGAR_SLOT_INFORMATION_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  リーダー設定
    /// </summary>
    public void SetLeaderPlayertExecute(Action sucsessCallback, string userId, long playerId)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        // The user id goes first and the player id second; FinalizeSellPlayerExecute sends its two
        // ids in the opposite order.
        paramList.Add(playerId);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                // The flag is raised before the success action runs, so anything that action
                // triggers already sees it set.
                TelmerioUtil.Instance.isLeaderReload = true;
                sucsessCallback();
            }
        };
        CommonConnectionExecute(SET_LEADER_PLAYER_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  ハンガー解放
    /// </summary>
    public void UnlockHangarExecute(Action sucsessCallback, string userId)
    {
        //「ShopService.getShopExtendInfo」にて取得した「shop_id」を指定
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        // Reads the shop id parsed by GetUnlockHangarCostExecute, so that call has to finish
        // before this one is made.
        paramList.Add(_shopVo.hanger.id);
        // Post-increment sends the current value and advances the counter, so with 7 this request
        // sends 7 and the next one 8.
        paramList.Add(SingletonMonoBehaviour<UserDatas>.Instance.purchaseUniqueId++);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
            // The response is parsed with this component as the target, not _shopVo as in
            // GetUnlockHangarCostExecute.
            _shopVo.parseAMFCallbackObjects(data, this);
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                // Error code 5 shows the time-limit popup in place of the success action, so the
                // caller's continuation does not run.
                if (this.errcode == 5)
                {
                    AlertManager.Instance.BuyTimeLimitOverPop();
                }
                else
                {
                    sucsessCallback();
                }
            }
        };
        CommonConnectionExecute(UNLOCK_HANGAR_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    /// 進化短縮料金取得
    /// </summary>
    public void GetEvolutionShortcutCostExecute(Action sucsessCallback, string userId, long user_player_id)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(user_player_id);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
            Hashtable hashdata = (Hashtable)((AMFObject)data.Value);
            foreach (DictionaryEntry userInfo in hashdata)
            {
                if (userInfo.Value == null)
                {
                    continue;
                }
                if (userInfo.Key.Equals("cost"))
                {
                    int.TryParse(userInfo.Value.ToString(), out shortcutEvoluitonCost);
                }
                else if (userInfo.Key.Equals("currentGold"))
                {
                    // long.TryParse writes 0 on unparsable text, so a failed parse replaces the -1
                    // start value with 0.
                    long.TryParse(userInfo.Value.ToString(), out currentGold);
                }
                else if (userInfo.Key.Equals("token"))
                {
                    token = userInfo.Value.ToString();
                }
            }
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(GET_EVOLUTION_SHORTCUT_COST_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    /// 進化短縮実行
    /// </summary>
    public void RequestEvolutionShortcutExecute(Action sucsessCallback, string userId, long user_player_id, string token)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(user_player_id);
        // This is the method's token argument, not the field filled by
        // GetEvolutionShortcutCostExecute; callers must pass that value in themselves.
        paramList.Add(token);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(REQUEST_EVOLUTION_SHORTCUT_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  売却額情報取得
    /// </summary>
    public void GetSellPriceExecute(Action sucsessCallback, long user_player_id)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(user_player_id);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
            // Each response builds a new instance, so fields absent from this response stay null
            // rather than keeping older values.
            sellPlayerInfomation = new SellPlayerInfomation();
            sellPlayerInfomation.Init(data);
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(GET_SELL_PRICE_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  プレイヤー売却終了化
    /// </summary>
    public void FinalizeSellPlayerExecute(Action sucsessCallback, long user_player_id, string userId)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        // The player id comes before the user id here, unlike the other calls that take both.
        paramList.Add(user_player_id);
        paramList.Add(userId);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            // As with the other calls here, failure opens the retry window.
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(FINALIZE_SELL_PLAYER_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  進化終了化
    /// </summary>
    public void ConfirmEvolutionExecute(Action sucsessCallback, string userId, long user_player_id)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        paramList.Add(user_player_id);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(CONFIRM_EVOLUTION_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  ハンガー解放コスト取得
    /// </summary>
    public void GetUnlockHangarCostExecute(Action sucsessCallback, string userId)
    {
        // 引数の作成.
        List<object> paramList = new List<object>();
        paramList.Add(userId);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
            // The parse must run before the three copies below, which read from the ShopVo it
            // fills.
            _shopVo.parseAMFCallbackObjects(data, _shopVo);
            // payment_value is stored in a double field that starts at -1.
            unlockHangarCost = _shopVo.hanger.payment_value;
            currentGold = _shopVo.user_info.gold;
            // Overwrites the 0 set by CommonConnectionExecute with the error code carried in the
            // shop response.
            errcode = _shopVo.errcode;
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(GET_UNLOCK_HANGAR_COST_API, paramList, callback_Value, callback_Finish);
    }

    /// <summary>
    ///  進化リクエスト送信
    /// </summary>
    public void SendEvolutionRequestExecute(Action sucsessCallback, string userId, long playerId, long evolution_id)
    {
        //進化前のデータを保持しておく
        EvolutionBeforTelmerioData = HangerVo.Instance.hangarUserPlayerData.Get()[HangerVo.Instance.selectHangerNo];
        // 引数の作成.
        List<object> paramList = new List<object>();
        // The pre-evolution snapshot was already taken above, before any argument is built or the
        // request is sent.
        paramList.Add(userId);
        paramList.Add(playerId);
        paramList.Add(evolution_id);
        // 通信後の値の格納先を作成.
        Action<DictionaryEntry> callback_Value = delegate(DictionaryEntry data)
        {
        };
        Action<string, ConnectionSupport> callback_Finish = delegate(string status, ConnectionSupport r)
        {
            // On failure the retry window opens; the success callback runs only on success.
            if (status.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(r, null);
            }
            else if (status == ConnectionSupport.Success)
            {
                sucsessCallback();
            }
        };
        CommonConnectionExecute(SEND_EVOLUTION_REQUEST_API, paramList, callback_Value, callback_Finish);
    }


}

/// <summary>
/// Holds the sell price response as text fields, filled once by Init from the AMF object.
/// </summary>
public class SellPlayerInfomation
{
    public string name;
    public string level;
    public string price;
    public string userId;

    public SellPlayerInfomation()
    {
    }

    public void Init(DictionaryEntry valueEntry)
    {
        // The entry's value must be an AMFObject that converts to Hashtable, or the casts throw
        // InvalidCastException.
        AMFObject data = (AMFObject)valueEntry.Value;
        foreach (DictionaryEntry userInfo in (Hashtable)data)
        {
            if (userInfo.Value == null)
            {
                continue;
            }
            // Keys other than the four matched below are ignored, and a null value leaves its
            // field unset.
            if (userInfo.Key.Equals("name"))
            {
                name = userInfo.Value.ToString();
            }
            else if (userInfo.Key.Equals("level"))
            {
                // Level and price are kept as text; callers convert them if they need numbers.
                level = userInfo.Value.ToString();
            }
            else if (userInfo.Key.Equals("price"))
            {
                price = userInfo.Value.ToString();
            }
            else if (userInfo.Key.Equals("userId"))
            {
                userId = userInfo.Value.ToString();
            }
        }
    }
}
