/*
 * Holds shop state returned by the server and issues the ShopService calls that fill it. Each
 * public method builds an argument list, wraps a remote method name in a ConnectionSupport with
 * two callbacks and runs it. The value callback hands each response entry to
 * parseAMFCallbackObjects. The finished callback either opens the retry window on failure or
 * invokes the caller's success action. Every fetch except GetLimitedRoulete first replaces its
 * target field with a fresh default, so values from an earlier call are discarded before the new
 * response is parsed. The two charge purchases also widen the shared request timeout while their
 * call is open.
 */
using System;
using System.Collections.Generic;
using Ucss;
using Telmerio.Network.DataType;
using UnityEngine;

/// <summary>
/// parseAMFCallbackObjects, called unqualified in every value callback, comes from this
/// NetworkVoBase&lt;ShopVo&gt; base.
/// </summary>
public class ShopVo : NetworkVoBase<ShopVo>
{
    /// <summary>
    /// The three enums set explicit values starting at 1, so reordering their members does not
    /// change their integer values.
    /// </summary>
    public enum PaymentType
    {
        MONNEY = 1,
        GOLD = 2,
    }
    public enum CategoryType
    {
        GOLD = 1,
        ZOIDSNIUM = 2,
        HANGER = 3,
        ENGNEER = 4,
        TELMERIO = 5,
        MATERIAL = 6,
        ROULETTE = 7,
    }
    public enum ProductType
    {
        CLOUD_NOT_BUY = 1,
        CLOUD_ONLY = 2,
        ALL = 3,
    }
    /// <summary>
    /// Starts at 0 and is inspected only by PurchaseByGoldExecute after its call succeeds.
    /// </summary>
    public int errcode = 0;
    public ShopInfo user_info = new ShopInfo();
    /// <summary>
    /// The three product arrays start with one default entry rather than being empty, and each
    /// matching fetch restores that one-entry shape before its request.
    /// </summary>
    public products[] products = new products[1] { new products() };
    public products[] telmerio = new products[1] { new products() };
    public products[] roulette = new products[1] { new products() };
    /// <summary>
    /// Set from the existsLimitedRoulete response and written to the debug log when that call
    /// finishes.
    /// </summary>
    public int limited_roulette = 0; 
    /// <summary>
    /// ハンンガー増設の情報(order,no_increase_cost)
    /// </summary>
	public products hanger = new products();
    
	/// <summary>
	/// エンジニア追加の情報（order,no_increase_cost)
	/// </summary>
	public products engineer = new products();

    /// <summary>
    /// 報酬取得時のプレイヤー情報
    /// </summary>
    public HangarUserPlayerData player_info = new HangarUserPlayerData();
    
    /// <summary>
    /// Describes a server list as an array of entries that each carry a url, initialized with a
    /// single empty entry.
    /// </summary>
    private class ChargeServerList
    {
        public ChargeServerInfo[] server_list = new ChargeServerInfo[1]{new ChargeServerInfo()};
    }
    
    private class ChargeServerInfo
    {
        public string url;
    }

    /// <summary>
    /// Sends the saved session id rather than a user id. Unlike the other methods, it checks the
    /// success action for null and skips it when absent, and it does not reset limited_roulette
    /// first.
    /// </summary>
    public void GetLimitedRoulete(Action successCallBack)
    {
        List<object> rpcArg = new List<object> { UserSaveData.GetSessionId() };

        Action<System.Collections.DictionaryEntry> dicCallback = data => {
            parseAMFCallbackObjects(data, this);
        };

        Action<string, ConnectionSupport> finishedCallback = (s, cs) => {
            // On failure the retry window takes over and the method returns without calling the
            // success action. A status that is neither Failure nor Success also skips the action.
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopVo ] GetLimited List : " + limited_roulette);
            if (s == ConnectionSupport.Success && successCallBack != null)
            {
                successCallBack.Invoke();
            }
        };

        ConnectionSupport cs1 = new ConnectionSupport("ShopService.existsLimitedRoulete", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }

    /// <summary>
    /// プレイヤー情報＋所持しているお得情報の取得
    /// </summary>
    /// <param name="sucsessCallback"></param>
    /// <param name="userId"></param>
    public void GetShopUserInfoExecute(Action sucsessCallback, string userId)
    {
        user_info = new ShopInfo();
        var rpcArg = new List<object>();
        rpcArg.Add(userId);

        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            parseAMFCallbackObjects(data, this);
        };

        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                // Invoked without a null check, so a null action throws NullReferenceException
                // once the call succeeds; the same holds for every method below.
                sucsessCallback.Invoke();
            }
        };
        ConnectionSupport cs1 = new ConnectionSupport("ShopService.getShopUserInfo", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }

    /// <summary>
    /// 通販設定情報取得
    /// </summary>
    /// <param name="sucsessCallback"></param>
    /// <param name="userId"></param>
    public void GetShopProductInfoExecute(Action sucsessCallback, string userId)
    {
        // The reset matches the field initializer, so the array has one default entry until the
        // response is parsed.
        products = new products[1] { new products() };
        var rpcArg = new List<object>();
        rpcArg.Add(userId);

        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            parseAMFCallbackObjects(data, this);
        };

        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                sucsessCallback.Invoke();
            }
        };

        ConnectionSupport cs1 = new ConnectionSupport("ShopService.getShopProductInfo", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }

    /// <summary>
    /// ゾイド通販情報取得
    /// </summary>
    /// <param name="sucsessCallback"></param>
    /// <param name="userId"></param>
    public void GetShopTelmerioInfoExecute(Action sucsessCallback, string userId)
    {
        // Same reset as above, here for the telmerio list.
        telmerio = new products[1] { new products() };
        var rpcArg = new List<object>();
        rpcArg.Add(userId);

        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            parseAMFCallbackObjects(data, this);
        };

        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                sucsessCallback.Invoke();
            }
        };

        ConnectionSupport cs1 = new ConnectionSupport("ShopService.getShopTelmerioInfo", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }

    /// <summary>
    /// ルーレット通販情報取得
    /// </summary>
    /// <param name="sucsessCallback"></param>
    /// <param name="userId"></param>
    public void GetShopRouletteInfoExecute(Action sucsessCallback, string userId)
    {
        // Restores the one-entry default for the roulette list before fetching.
        roulette = new products[1] { new products() };
        var rpcArg = new List<object>();
        rpcArg.Add(userId);

        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            parseAMFCallbackObjects(data, this);
        };

        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                sucsessCallback.Invoke();
            }
        };

        ConnectionSupport cs1 = new ConnectionSupport("ShopService.getShopRouletteInfo", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }

    /// <summary>
    /// 拡張増設購入基本情報取得
    /// </summary>
    /// <param name="sucsessCallback"></param>
    /// <param name="userId"></param>
    public void GetShopExtendInfoExecute(Action sucsessCallback, string userId)
    {
        // Hanger and engineer are both filled from the single getShopExtendInfo response, so both
        // are reset together before it.
        hanger = new products();
        engineer = new products();
        var rpcArg = new List<object>();
        rpcArg.Add(userId);

        // レスポンス処理
        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            parseAMFCallbackObjects(data, this);
        };

        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                sucsessCallback.Invoke();
            }
        };

        ConnectionSupport cs1 = new ConnectionSupport("ShopService.getShopExtendInfo", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }

    /// <summary>
    /// Arguments go in the order user id, product id, then a per-purchase number.
    /// </summary>
    public void PurchaseByGoldExecute(Action sucsessCallback, string userId, long id)
    {
        var rpcArg = new List<object>();
        rpcArg.Add(userId);
        rpcArg.Add(id);
        // The post-increment sends the current counter and then advances it. If the counter is 7,
        // this call sends 7 and the next purchase sends 8, so this method never sends the same
        // value twice.
        rpcArg.Add(UserDatas.Instance.purchaseUniqueId++);

        // レスポンス処理
        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            parseAMFCallbackObjects(data, this);
        };
        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                // Error code 5 opens the time-limit alert instead of running the success action;
                // any other code counts as success.
                if(errcode == 5)
                {
                    AlertManager.Instance.BuyTimeLimitOverPop();
                }
                else
                {
                    sucsessCallback.Invoke();
                }
            }
        };

        ConnectionSupport cs1 = new ConnectionSupport("ShopService.purchaseByGold", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }

    /// <summary>
    /// とりあえずレシートの購入
    /// </summary>
    /// <param name="sucsessCallback"></param>
    /// <param name="itemId"></param>
    /// <param name="_result"></param>
    public void PurchaseByChargeExecute(Action sucsessCallback, long itemId, purchaseResult _result)
    {
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ Payment:ShopVo ] PurchaseByChargeExecute ItemID:" + itemId);
        // Adds 5 to the shared default timeout for this purchase. The finished callback subtracts
        // the same 5 before its failure check, so that decrement must stay ahead of any early
        // return or the timeout would grow by 5 with each purchase.
        UCSSconfig.requestDefaultTimeOut += 5;
        var rpcArg = new List<object>();
        // The arguments form a fixed sequence of seven: session id, item id, the purchase result's
        // platform and signature, device model, then the two optional codes below.
        rpcArg.Add(UserSaveData.GetSessionId());
        rpcArg.Add(itemId);
        rpcArg.Add(_result.platform);
        rpcArg.Add(_result.signature);
        rpcArg.Add(SystemInfo.deviceModel);
        // -1 fills the slot when GConnect is off or IsRenteviaDevice is false, so the later positions
        // stay fixed.
        rpcArg.Add(UserDatas.Instance.GConnect ? GCConnector.Instance.GetAccessUrlCode() : -1);    //torravia:マルチクラスタ対応
        // The after-payment type is sent as an int, so this slot holds a number either way.
        rpcArg.Add(CheckDevice.IsRenteviaDevice() ? (int)GCSDKUnity.Misc.AfterPaymentType.POP_JCOM_STOREURL : -1);

        // レスポンス処理
        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            parseAMFCallbackObjects(data, this);
        };
        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            UCSSconfig.requestDefaultTimeOut -= 5;
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                sucsessCallback.Invoke();
            }
        };

        ConnectionSupport cs1 = new ConnectionSupport("ShopService.purchaseByCharge", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }

    /// <summary>
    /// Uses the same arguments and timeout pairing as PurchaseByChargeExecute, but is sent under
    /// ConnectionSupportParent.PURCHASE_SERVICE.
    /// </summary>
    public void PurchaseByChargeWithIgnoringTorraVia(Action sucsessCallback, long itemId, purchaseResult _result)
    {
        UCSSconfig.requestDefaultTimeOut += 5;
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ Payment:ShopVo ] PurchaseByChargeWithIgnoringTorraVia ItemID:" + itemId);
        var rpcArg = new List<object>();
        rpcArg.Add(UserSaveData.GetSessionId());
        rpcArg.Add(itemId);
        rpcArg.Add(_result.platform);
        rpcArg.Add(_result.signature);
        rpcArg.Add(SystemInfo.deviceModel);
        rpcArg.Add(UserDatas.Instance.GConnect ? GCConnector.Instance.GetAccessUrlCode() : -1);    //torravia:マルチクラスタ対応
        rpcArg.Add(CheckDevice.IsRenteviaDevice() ? (int)GCSDKUnity.Misc.AfterPaymentType.POP_JCOM_STOREURL : -1);
        // Logs the first four request values one per line; the device model and the two optional
        // codes are not logged.
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "RequestValue:" + UserSaveData.GetSessionId());
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "RequestValue:" + itemId);
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "RequestValue:" + _result.platform);
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "RequestValue:" + _result.signature);

        // レスポンス処理
        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopVo ] PurchaseByChargeWithIgnoringTorraVia - ValueCallBack");
            parseAMFCallbackObjects(data, this);
        };
        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            UCSSconfig.requestDefaultTimeOut -= 5;
            // The status is logged before the failure check, so failed attempts also leave a log
            // line.
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopVo ] PurchaseByChargeWithIgnoringTorraVia FinishCallBack : " + s);
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                sucsessCallback.Invoke();
            }
        };
        ConnectionSupport cs1 = new ConnectionSupport("ShopService.purchaseByChargeWithIgnoringTorraVia", rpcArg, dicCallback, finishedCallback, 3);
        cs1.ServiceName = ConnectionSupportParent.PURCHASE_SERVICE;
        cs1.Run();
    }

    /// <summary>
    /// Unlike the other fetches, this one sends no user or session id; the only argument is the
    /// evolution target id as a string.
    /// </summary>
    public void GetShopPlayerInfoExecute(Action sucsessCallback, int evolutionToPlayerMasterId)
    {
        player_info = new HangarUserPlayerData();

        string _evolutionToPlayerMasterId = string.Empty;

        // Non-positive ids are sent as an empty string. For example, 0 or -3 becomes "" while 1205
        // becomes "1205".
        if (evolutionToPlayerMasterId > 0)
        {
            _evolutionToPlayerMasterId = evolutionToPlayerMasterId.ToString();
        }

        var rpcArg = new List<object>();
        rpcArg.Add(_evolutionToPlayerMasterId);

        System.Action<System.Collections.DictionaryEntry> dicCallback = (data) =>
        {
            // player_info is reset above, but response entries are parsed by the hangar's
            // hangarPlayerInfomation object, with this ShopVo passed as the second argument.
            HangerVo.Instance._extraVo.hangarPlayerInfomation.parseAMFCallbackObjects(data, this);
        };

        System.Action<string, ConnectionSupport> finishedCallback = (s, cs) =>
        {
            if (s.Equals(ConnectionSupport.Failure))
            {
                TelmerioUtil.Instance.RetryWindowControl(cs, null);
                return;
            }
            if (s == ConnectionSupport.Success)
            {
                sucsessCallback.Invoke();
            }
        };

        ConnectionSupport cs1 = new ConnectionSupport("ShopService.getShopPlayerInfo", rpcArg, dicCallback, finishedCallback, 3);
        cs1.Run();
    }
}
