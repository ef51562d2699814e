// Stand-in for the store billing plugin: there is no store here, so it answers unpaid (a purchase is cancelled, nothing is owned).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Calvara.Networks
{
    public class AndroidBilling
    {
        private static AndroidBilling instance;
        public static AndroidBilling Instance { get { return instance ?? (instance = new AndroidBilling()); } }

        public bool doneInitialize = false;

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
            return null;
        }

        public void PurchaseItem<TResult>(object product, Action<GoogleSkuInfo> purchased, Action<TResult> succeeded, Action cancelled)
        {
            Debug.Log("[Billing] no store: purchase cancelled");
            cancelled();
        }

        public void CheckResumPurchesItem(string productId, Action<GooglePurchase> callback)
        {
            callback(null);
        }
    }
}
