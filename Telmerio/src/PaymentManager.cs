/*
 * Wraps the AndroidBilling singleton for in-app purchases and records each purchase's progress in
 * PaymentInterruptionData, so a purchase cut off partway can be resumed on a later launch.
 * PurchaseItem saves the product with FinishedFlag false before the platform purchase starts, and
 * it stores the parsed item once the platform reports it. It then sends the receipt to the server
 * through a ShopVo and marks the record finished when the server replies or the user cancels.
 * PurchaseResumption reads that record, asks the platform whether the product's purchase still
 * exists, and resubmits its token. Each server reply code selects a localized popup, and a
 * confirmed purchase is also reported through CallPartyTrack.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Telmerio.Network.DataType;
using Calvara.Networks;

/// <summary>
/// <para>決済制御クラス</para>
/// <para>Workerクラスとしてアプリケーション開始位置で初期化</para>
/// <para>再ペイメントの処理フロー</para>
/// <para>→ 次回起動時Setting ※初期化時は除く</para>
/// <para>→ Android側へと再決済中か判断</para>
/// <para>→ 再決済中である場合実行時、アプリ開始から決済終了までの前回の決済したアイテム情報を取得し、未消費の情報と比較照合した後、商品決済、レシートを確認し、再ペイメント処理を実行 </para>
/// </summary>
public class PaymentManager
{
//-- Constant -----------------------------------------------
    //-- Define -----------------------------------------------
//-- Field --------------------------------------------------

//-- Property -----------------------------------------------
//-- Method -------------------------------------------------

    /// <summary> Partytrack 送信 </summary>
    private void CallPartyTrack() {
        // Reads the item saved by PurchaseItem's platform callback instead of taking a parameter;
        // the resume path stores no new item, so it reports whichever item was saved last.
        PaymentItemData postPaymenItem = PaymentInterruptionData.Get().PaymentItem ;
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ PaymentManager ] CallPartyTrack: Product:" + postPaymenItem.productId + " Price:" + postPaymenItem.price ) ;
        TelmerioUtil.Instance.PTSendPayment( postPaymenItem );
    }

    /// <summary> プラットフォームへの初設定処理 </summary>
    public void Setting() {
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] Setting " ) ;
        // Apart from logging, this only reads AndroidBilling.Instance.
        AndroidBilling purchaseSystem = AndroidBilling.Instance ;
    }

    /// <summary> 初期化完了確認 </summary>
    public bool InitializeFinished { get { return AndroidBilling.Instance.doneInitialize ; } }

    /// <summary> プラットフォームへの接続テスト。 </summary>
    public void Initialize() {
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] Initialize" ) ;
        // Starts platform initialization without a completion callback; InitializeFinished reads
        // the same singleton's doneInitialize to check progress.
        AndroidBilling.Instance.Initialize() ;
    }
    /// <summary> プラットフォームへの接続テスト。 </summary>
    public void Initialize( Action<bool> _initFinishCallBack ) {
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] Initialize" ) ;
        // Same start as the overload above, with the callback passed through to AndroidBilling
        // unchanged.
        AndroidBilling.Instance.Initialize( _initFinishCallBack ) ;
    }

    /// <summary> アイテムデータの更新取得 </summary>
    public void refreshItemDatas( List<string> _item, Action<bool> _callback ) {
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] refreshItemDatas" ) ;
        // Forwards the id list and callback unchanged; PurchaseResumption makes the same call with
        // a single store id before it checks for a pending purchase.
        AndroidBilling.Instance.refreshItemDatas( _item, _callback ) ;
    }

    /// <summary> アイテム詳細情報の取得 </summary>
    /// <param name="_productId"> 購入アイテムID </param>
    public PaymentItemData getItemDetail( string _productId ) {

        // Returns null when the platform has no SKU for the id, so callers must check the result
        // before using it.
        GoogleSkuInfo sku = AndroidBilling.Instance.getItemDetail( _productId ) ;
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] getItemDetail ID:" + _productId + " Data:" + ( ( sku == null ) ? "Item is Null" : "Item Get Success" ) ) ;

        if( sku == null )
            return null ;

        return PaymentItemData.Parse( sku ) ;
    }

    /// <summary> アイテム購入を行うメソッド </summary>
    /// <param name="productData"> Product data </param>
    /// <param name="_platformPurcheaseFinishCallBack"> Platform Payment Finish Callback </param>
    /// <param name="_FinishPopCloseCallBack"> Payment Finish Pop Callback </param>
    /// <param name="_CancelledCallback"> Purchase Cancelled Callback </param>
    public void PurchaseItem( products productData, Action<PaymentItemData> _platformPurcheaseFinishCallBack, Action<ShopVo> _FinishPopCloseCallBack, Action _CancelledCallback ) {
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] PurchaseItem StoreID:" + productData.store_id ) ;

        // The record is saved with FinishedFlag false and the product before the platform purchase
        // starts. If the app stops before the server replies, the next launch still finds an
        // unfinished purchase and the product that PurchaseResumption needs.
        PaymentInterruptionData paymentLocalData = PaymentInterruptionData.Get() ;
        paymentLocalData.FinishedFlag = false ;
        paymentLocalData.PaymentProduct = productData ;
        paymentLocalData.OutPutData() ;

        PaymentItemData TempData = null ;
        AndroidBilling.Instance.PurchaseItem( productData, (GoogleSkuInfo skuInfo)=>{
            TempData = PaymentItemData.Parse( skuInfo ) ;
            CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] Platform Purchase Finish CallBack" ) ;
            // Parses the platform's SKU into the item handed to the caller and then saves it to
            // the record; the caller's callback runs first, and CallPartyTrack later reads the
            // saved copy.
            PaymentItemData postPaymenItem = PaymentItemData.Parse( skuInfo ) ;
            _platformPurcheaseFinishCallBack( postPaymenItem ) ;
            paymentLocalData.PaymentItem = postPaymenItem ;
            paymentLocalData.OutPutData() ;
        }, 
        ( purchaseResult result ) =>{
            // Platform success path: the result is posted to the server together with its item id,
            // and the server's errcode decides which popup appears.
            CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] SuccededCallback Result:" + result.store_id ) ;
            // A fresh ShopVo carries the request, and its errcode is read inside the completion
            // callback once the server has replied.
            ShopVo ConnectionDummyVo = new ShopVo() ;
            ConnectionDummyVo.PurchaseByChargeExecute( ()=>{
                // The record is marked finished for every errcode, so a receipt the server
                // rejected is not retried by PurchaseResumption.
                paymentLocalData.FinishedFlag = true ;
                paymentLocalData.OutPutData() ;
                CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] ReturnServerPurchease ErrorCode:" + ConnectionDummyVo.errcode ) ;
                // Error code 0 is a confirmed purchase, 2 means the account is not yet linked to
                // TorraVia, and every other code shows the receipt error popup.
                switch( ConnectionDummyVo.errcode ) {
                    // Any unlisted code shows the receipt error popup in the NormalPopupView_C
                    // view; OK and Back both hand the ShopVo to the caller so it can read errcode
                    // itself.
                    default:
                        AlertManager.Instance.DisplayNormalPopup( string.Format( Localization.Get("PURCHASE_RECEIPT_ERROR") ),
                                                                  () => { // Okボタンタップ時の処理
                                                                      _FinishPopCloseCallBack( ConnectionDummyVo ) ;
                                                                  },
                                                                  () => { // Backボタンタップ時の処理
                                                                      _FinishPopCloseCallBack( ConnectionDummyVo ) ;
                                                                  },
                                                                  "NormalPopupView_C", PopupViewController.ButtonType.OK, true ) ;
                        break ;
                    // Only a confirmed purchase is reported through CallPartyTrack, which sends
                    // the item saved at the platform step; the product name then fills the
                    // localized purchase message.
                    case 0:     //-- 正常Finish.
                        //-- 決済して、課金した情報を通知.
                        CallPartyTrack() ;
                        AlertManager.Instance.DisplayNormalPopup( string.Format( Localization.Get("PRODUCTS_BUY_MESSAGE_FORMAT"),productData.name ),
                                                                  () => { // Okボタンタップ時の処理
                                                                      _FinishPopCloseCallBack( ConnectionDummyVo ) ;
                                                                  },
                                                                  () => { // Backボタンタップ時の処理
                                                                      _FinishPopCloseCallBack( ConnectionDummyVo ) ;
                                                                  },
                                                                  null, PopupViewController.ButtonType.OK, true ) ;
                        break ;
                    case 2:     //-- TorraViaへまだ未接続
                        // The TorraVia popup takes three handlers, and each of them calls the same
                        // finish callback with the ShopVo.
                        AlertManager.Instance.DisplayTorraviaAlertPopup( string.Format( Localization.Get("PRODUCTS_BUY_TORRAVIA_ALERT_FORMAT"),productData.name ),
                                                                         () => { // Okボタン Tap 
                                                                             _FinishPopCloseCallBack( ConnectionDummyVo ) ;
                                                                         },
                                                                         () => { // Okボタンタップ時の処理
                                                                             _FinishPopCloseCallBack( ConnectionDummyVo ) ;
                                                                         },
                                                                         () => { // Backボタンタップ時の処理
                                                                             _FinishPopCloseCallBack( ConnectionDummyVo ) ;
                                                                         } ) ;
                        break ;
                }
            } , result.item_id, result ) ;
        },
        () =>{
            CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] CancelledCallback" ) ;
            // Cancelling re-enables UI input and marks the record finished so nothing is resumed
            // later; the caller is told only after the error popup is dismissed.
            UICamera.enableInput = true;
            paymentLocalData.FinishedFlag = true ;
            paymentLocalData.OutPutData() ;
            //-- エラーポップアップ.
            AlertManager.Instance.DisplayNormalPopup( Localization.Get( "PRODUCTS_BUY_ERROR" ),
                                                      () => { // Okボタンタップ時の処理
                                                          _CancelledCallback() ;
                                                      },
                                                      () => { // Backボタンタップ時の処理
                                                          _CancelledCallback() ;
                                                      },
                                                      null, PopupViewController.ButtonType.OK, true ) ;
        });

    }
    /// <summary> アイテム購入を行うメソッド </summary>
    /// <param name="_finishCallBack"> Finish Callback </param>
    /// <param name="_popCloseCallBack"> Payment Pop Callback </param>
    public void PurchaseResumption( Action _finishCallBack, Action<int> _popCloseCallBack ) {
        CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] PurchaseResumption" ) ;
        // Needs a record whose PaymentProduct was saved by PurchaseItem, because its store id is
        // the only product that is refreshed and checked.
        PaymentInterruptionData LocalData = PaymentInterruptionData.Get() ;
        List<string> TempData = new List<string>() ;
        // The refresh runs before the purchase check, and its Success flag is ignored, so the
        // check runs even when the refresh fails.
        TempData.Add( LocalData.PaymentProduct.store_id ) ;

        //-- 最初にproductのリストを更新しておく.
        AndroidBilling.Instance.refreshItemDatas( TempData, (bool Success)=>{
            //-- 購入有無の確認
            AndroidBilling.Instance.CheckResumPurchesItem( LocalData.PaymentProduct.store_id, (GooglePurchase purchase)=>{
                CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_INFO , "[ Payment:PaymentManager ] PurchaseResumption ItemCheckFinish" ) ;
                // When the platform finds no pending purchase for the product, the record is
                // closed, the finish callback runs before the popup, and closing the popup passes
                // 1.
                if( purchase == null ) {
                    PaymentInterruptionData postLocalData = PaymentInterruptionData.Get() ;
                    postLocalData.FinishedFlag = true ;
                    postLocalData.OutPutData() ;
                    _finishCallBack() ;
                    AlertManager.Instance.DisplayNormalPopup( string.Format( Localization.Get("PURCHASE_RECEIPT_ERROR") ),
                                                              () => { // Okボタンタップ時の処理
                                                                  _popCloseCallBack(1) ;
                                                              },
                                                              () => { // Backボタンタップ時の処理
                                                                  _popCloseCallBack(1) ;
                                                              },
                                                              "NormalPopupView_C", PopupViewController.ButtonType.OK, true ) ;
                }
                else {
                    //-- 送信Data作って飛ばす
                    purchaseResult TempResult = new purchaseResult() ;
                    // The platform's purchase token goes in the signature field with platform 0,
                    // while the item id comes from the saved product rather than from the
                    // platform.
                    TempResult.signature = purchase.purchaseToken ;
                    TempResult.store_id = LocalData.PaymentProduct.store_id ;
                    TempResult.platform = 0 ;
                    TempResult.item_id = LocalData.PaymentProduct.id ;

                    ShopVo ConnectionDummyVo = new ShopVo() ;
                    // The resume path uses the TorraVia-ignoring request, yet code 2 is still
                    // handled below.
                    ConnectionDummyVo.PurchaseByChargeWithIgnoringTorraVia( ()=>{
                        // As in PurchaseItem, the record is marked finished for every errcode, and
                        // _finishCallBack runs before any popup appears.
                        PaymentInterruptionData postLocalData = PaymentInterruptionData.Get() ;
                        postLocalData.FinishedFlag = true ;
                        postLocalData.OutPutData() ;
                        _finishCallBack() ;
                        // _popCloseCallBack gets 0 on success, 2 when TorraVia is unlinked, and 1
                        // on failure or when the server already finished this receipt (code 4).
                        switch( ConnectionDummyVo.errcode ) {
                            default://-- Payment Fault.
                                // Uses the resume-specific receipt error text and passes 1, the
                                // same value used for code 4.
                                AlertManager.Instance.DisplayNormalPopup( string.Format( Localization.Get("PURCHASE_RESUME_RECEIPT_ERROR") ),
                                                                          () => { // Okボタンタップ時の処理
                                                                              _popCloseCallBack(1) ;
                                                                          },
                                                                          () => { // Backボタンタップ時の処理
                                                                              _popCloseCallBack(1) ;
                                                                          },
                                                                          "NormalPopupView_C", PopupViewController.ButtonType.OK, true ) ;
                                break ;
                            // On success the stored item is reported, the resume message shows the
                            // saved product's name, and 0 is passed on close.
                            case 0:     //-- Finish.
                                //-- 決済して、課金した情報を通知.
                                CallPartyTrack() ;
                                AlertManager.Instance.DisplayNormalPopup( string.Format( Localization.Get("PRODUCTS_RESUME_BUY_MESSAGE_FORMAT"),LocalData.PaymentProduct.name ),
                                                                          () => { // Okボタンタップ時の処理
                                                                              _popCloseCallBack(0) ;
                                                                          },
                                                                          () => { // Backボタンタップ時の処理
                                                                              _popCloseCallBack(0) ;
                                                                          },
                                                                          null, PopupViewController.ButtonType.OK, true ) ;
                                break ;
                            case 2:     //-- TorraViaへまだ未接続
                                // All three TorraVia handlers pass 2, so the caller cannot tell
                                // which button closed the popup.
                                AlertManager.Instance.DisplayTorraviaAlertPopup( string.Format( Localization.Get("PRODUCTS_RESUME_BUY_TORRAVIA_ALERT_FORMAT"),LocalData.PaymentProduct.name ),
                                                                                 () => { // Okボタン Tap.
                                                                                     _popCloseCallBack(2) ;
                                                                                 },
                                                                                 () => { // Cancel時の処理
                                                                                     _popCloseCallBack(2) ;
                                                                                 },
                                                                                 () => { // Backボタンタップ時の処理
                                                                                     _popCloseCallBack(2) ;
                                                                                 } ) ;
                                break ;
                            case 4:     //-- 既にFinish済みだった.
                                // Shows its own already-finished message; the record has already
                                // been marked finished above, like every other reply.
                                AlertManager.Instance.DisplayNormalPopup( string.Format( Localization.Get("PURCHASE_RESUME_RECEIPT_ALREADY_FINISHED") ),
                                                                          () => { // Okボタンタップ時の処理
                                                                              _popCloseCallBack(1) ;
                                                                          },
                                                                          () => { // Backボタンタップ時の処理
                                                                              _popCloseCallBack(1) ;
                                                                          },
                                                                          "NormalPopupView_C", PopupViewController.ButtonType.OK, true ) ;
                                break ;
                        }
                    } , TempResult.item_id, TempResult ) ;
                }
            } ) ;
        } ) ;
    }

//-- Event --------------------------------------------------
}
