// Stand-in for the store billing plugin: there is no store here, so it answers unpaid (a purchase is cancelled, nothing is owned).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Telmerio.Tests")]

namespace Calvara.Networks
{
    public class AndroidBilling
    {
        private static AndroidBilling instance;
        public static AndroidBilling Instance { get { return instance ?? (instance = new AndroidBilling()); } }

        public bool doneInitialize = false;

        // Only a test sets these: the store's item, the result its purchase reports, and an owned purchase.
        internal GoogleSkuInfo testSku;
        internal object testResult;
        internal GooglePurchase testOwned;

        public void Initialize()
        {
            Initialize(null);
        }

        public void Initialize(Action<bool> callback)
        {
            doneInitialize = true;
            if (callback != null)
                callback(true);
        }

        public void refreshItemDatas(List<string> productIds, Action<bool> callback)
        {
            callback(true);
        }

        public GoogleSkuInfo getItemDetail(string productId)
        {
            return (testSku != null && testSku.productId == productId) ? testSku : null;
        }

        public void PurchaseItem<TResult>(object product, Action<GoogleSkuInfo> purchased, Action<TResult> succeeded, Action cancelled)
        {
            if (testSku == null || !(testResult is TResult))
            {
                Debug.Log("[Billing] no store: purchase cancelled");
                cancelled();
                return;
            }
            purchased(testSku);
            succeeded((TResult)testResult);
        }

        public void CheckResumPurchesItem(string productId, Action<GooglePurchase> callback)
        {
            callback(testOwned);
        }
    }
}
