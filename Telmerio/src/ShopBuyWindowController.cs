/*
 * Builds the shop's purchase list and runs the purchase flows for its buttons. The first time the
 * window is enabled it creates a ShopVo and requests the product list; each later enable only
 * resets the scroll view and fades in. The request's callback restarts the CoApiCallback
 * coroutine. That coroutine refreshes the gold and energy labels, initializes a PaymentManager and
 * fetches store details for store-billed products. It then creates one button per visible product,
 * with an icon and a purchase action. The shared buying flag makes the button actions ignore taps
 * while a purchase is marked in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

public class ShopBuyWindowController : BaseShopWindowController
{
	[SerializeField]
	private ExecuteShop exec_shop;

	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UILabel _telmerioGoldLabel;

	[SerializeField]
	private UILabel _currentTelmerioNiumLabel;

	[SerializeField]
	private UILabel _maxTelmerioNiumLabel;

	[SerializeField]
	private UILabel _infoLabel;

	[SerializeField]
	private UISprite _cloudButtonSprite;

	[SerializeField]
	private UIButton _buyHistoryButton;

	[SerializeField]
	private GameObject _processingView;

	/// <summary>
	/// Created on the first enable and then kept; once it is non-null, later enables skip the
	/// product request. It also supplies the products list and the errcode of the last gold
	/// purchase.
	/// </summary>
	private ShopVo _shopVo;

	/// <summary>
	/// Checked by every purchase button action and reset on each enable, so the buttons respond
	/// again when the window reopens.
	/// </summary>
	private bool buying;

    /// <summary>
    /// Cached, so the GameObject.Find lookup and the background image load happen only on the first
    /// enable.
    /// </summary>
    private UITexture uitex;

	private void UpdateCloudButtonSprite()
	{
	}

	public void OnClickCloudButton()
	{
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
		SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.General);
	}

    /// <summary>
    /// Picks one of two localized texts depending on the GConnect state.
    /// </summary>
    private void UpdateInfoBar()
    {
        string text;
        if (SingletonMonoBehaviour<UserDatas>.Instance.GConnect)
        {
            text = Localization.Get("TEXT_180009");
        }
        else
        {
            text = Localization.Get("TEXT_180008");
        }
        _infoLabel.text = text;
    }

	protected override void OnEnable()
	{
        if (uitex == null)
        {
            uitex = GameObject.Find("BuyItemWindowGroup/BG Group/BG(Sprite)").GetComponent<UITexture>();
            uitex.mainTexture = SingletonMonoBehaviour<TelmerioUtil>.Instance.LoadBGImage("shop_bg_001.bin");
        }
		base.OnEnable();
		buying = false;
		UpdateCloudButtonSprite();
		// A null _shopVo means the list was never loaded, so a full request is made; otherwise the
		// buttons already built are reused.
		if (_shopVo == null)
		{
			_shopVo = new ShopVo();
			StartAPI();
		}
		else
		{
			_scrollView.ResetPosition();
			FadeIn();
		}
	}

	private void Start()
	{
		SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_SHOP_GOLD_VIEW);
	}

	/// <summary>
	/// The indicator turned on here is turned off at the end of CoApiCallback, or on its early exit
	/// when there are no store products.
	/// </summary>
	private void StartAPI()
	{
		SingletonMonoBehaviour<ConnectionSupportParent>.Instance.Indicator = true;
		_scrollView.ResetPosition();
		// GetComponentsInChildren also returns the scroll view's own transform, so the name check
		// keeps the scroll view and destroys every old button before the list is rebuilt.
		Transform[] componentsInChildren = _scrollView.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if (transform.gameObject.name != _scrollView.gameObject.name)
			{
				Object.Destroy(transform.gameObject);
			}
		}
		_shopVo.GetShopProductInfoExecute(delegate
		{
            ApiCallback();
		}, UserSaveData.GetSessionId());
	}

    private IEnumerator CoApiCallback()
	{
        UpdateUserDataView();
        UpdateInfoBar();

        bool isInitBilling = true;

        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopBuyWindowController ] PaymentManagerInitialize >>>>>>>>>>>>>>>>>>>>>>>>>>");
        PaymentManager Manager = new PaymentManager();
        Manager.Initialize();
        while (!Manager.InitializeFinished)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopBuyWindowController ] WaitingInitialize >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            yield return null;
        }

        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopBuyWindowController ] RefreshItemDatas >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        isInitBilling = false;
        // Only store IDs of payment_type 1 products are sent to PaymentManager for store details.
        List<string> _itemLists = new List<string>();

        foreach (products product in _shopVo.products)
        {
            if (product.payment_type == 1){
                _itemLists.Add(product.store_id);
            }
        }
        // With no store-billed products, no buttons are built at all, including gold-priced ones.
        // The popup's callbacks both send the player to the Top shop.
        if (_itemLists.Count <= 0){
            FadeIn();
            SingletonMonoBehaviour<ConnectionSupportParent>.Instance.Indicator = false;
            SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format(Localization.Get("PURCHASE_STOP")), () => {
                SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.Top) ;
            }, () =>{
                SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.Top) ;
            }, "NormalPopupView_C", PopupViewController.ButtonType.OK, false);
            yield break;

        }
        Manager.refreshItemDatas(_itemLists, (bool Success) => {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopBuyWindowController ] Refresh Finish >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            isInitBilling = true;

            if (!Success)
            {
                SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("PURCHASE_REFRESH_FAILURE"), () =>
                {
                    SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.Shop.ToString());
                }, () =>
                {
                    SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.Shop.ToString());
                }, "NormalPopupView_B", PopupViewController.ButtonType.OK, true);

            }

        });

        while (!isInitBilling)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopBuyWindowController ] WaitingRefresh >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            yield return null;
        }



		// Buttons are laid out in one row, 320 apart, starting at x = -450: the first at -450, the
		// second at -130, the third at 190.
		Vector3 offsetPosition = new Vector3(-450f, 0f, 0f);
		foreach (products product in _shopVo.products)
        {
			// With GConnect, type 1 products are hidden. Without it, type 2 store products are
			// hidden, while type 2 gold products stay and get the alert action set below.
			if (SingletonMonoBehaviour<UserDatas>.Instance.GConnect && product.type == 1)
            {
				continue;
			}
            if (!SingletonMonoBehaviour<UserDatas>.Instance.GConnect && product.type == 2 && product.payment_type == 1){
                continue;
            }

            if (product.payment_type == 1){
                PaymentItemData data = Manager.getItemDetail(product.store_id);

                // Reset to 0 so that a product with no store detail shows 0. When a detail is
                // found, its price, formatted price and title replace the server values.
                product.payment_value = 0;
                if (data != null){
                    product.payment_value = (double)data.price;    
                    product.price = data.formattedPrice;
                    product.name = data.title;
                }
                else {
                    CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopBuyWindowController ] ItemData is Null! StoreID:" + product.store_id);
                }
            }


			// payment_type 1 uses the item button prefab; every other payment type uses the energy
			// button prefab.
			ResourceRequest req = null;
            if (product.payment_type == 1)   
                req = Resources.LoadAsync("Prefabs/Shop/BuyItemButtonView");
            else
                req = Resources.LoadAsync("Prefabs/Shop/BuyEnergyButtonView");
			yield return req;
			GameObject BuyItemButtonView = (req.asset as GameObject);
			// The product id is zero-padded to three digits, so id 7 loads shop_icon_general_007.
			// Each load is yielded, so the coroutine resumes once that asset is available.
			req = Resources.LoadAsync(string.Format("Textures/Shop/shop_icon_general_{0:000}", product.id));
			yield return req;
			Texture iconTexture = req.asset as Texture;
			GameObject productGameObject = NGUITools.AddChild(_scrollView.gameObject, BuyItemButtonView);
			ShopBaseViewController buyItemViewController = productGameObject.GetComponent<ShopBaseViewController>();
			buyItemViewController.InitData(product, _scrollView);
			buyItemViewController.SetIconTexture(iconTexture);
			productGameObject.transform.localPosition = offsetPosition;
			offsetPosition.x += 320f;
			// Tapping shows an alert whose second callback calls StartAPI again, which clears and
			// rebuilds the whole list.
			if (!SingletonMonoBehaviour<UserDatas>.Instance.GConnect && product.type == 2)
			{
				buyItemViewController.SetButtonAction(delegate(products p)
				{
					SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraviaAlertPopup(string.Format(Localization.Get("PRODUCTS_BUY_TORRAVIA_ALERT_FORMAT"), p.name), null, delegate
					{
						StartAPI();
					}, null);
				});
			}
			else if (product.payment_type == 1)
			{
				CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "===== type:1 =====");
				// Store purchase. After the confirmation popup, buying becomes true only when
				// PurchaseItem's first callback fires. It goes false again in the finish or cancel
				// callback, and both of those also re-enable UICamera input.
				buyItemViewController.SetButtonAction(delegate(products p)
				{
					if (buying || !CanBuy(p))
					{
						return;
                    }else{
                        SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("PURCHASE_ALERT"),() => {
                            Manager.PurchaseItem(p, (PaymentItemData itemData) => {
                                buying = true;
                            }, (ShopVo purchaseResult) => {
                                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopBuyWindowController ] FinishPopCloseCallBack");
                                exec_shop.updateUserData();
                                buying = false;
                                UICamera.enableInput = true;
                            }, () => {
                                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ShopBuyWindowController ] CancelledCallback");
                                buying = false;
                                UICamera.enableInput = true;
                            });
                        }, ()=>{
                        }, null, PopupViewController.ButtonType.OK, true);
                    }
				});
			}
			else if (product.payment_type == 2)
			{
				// Gold purchase. buying is set before the confirmation popup. The message shows
				// the product name, its payment_value and the player's current gold.
				buyItemViewController.SetButtonAction(delegate(products p)
				{
					if (buying || !CanBuy(p))
					{
						return;
					}
                    buying = true;
                    string message = "BUY_MESSAGE_FORMAT";
					SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format(Localization.Get(message), p.name, p.payment_value, TelmerioUtil.getLimitOverCheckedStringTelmerioGold(long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold))), () =>
					{
						_shopVo.PurchaseByGoldExecute(() =>
						{
							// On errcode 0, both ways of closing the success popup refresh user
							// data through exec_shop. Errcode 1 shows an error text; any other
							// code shows nothing.
							if (_shopVo.errcode == 0)
							{
								string completeMessage = string.Format(Localization.Get("PRODUCTS_BUY_MESSAGE_FORMAT"), p.name);
								SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(completeMessage, delegate
								{
									exec_shop.updateUserData();
								}, delegate
								{
									exec_shop.updateUserData();
								}, null, PopupViewController.ButtonType.OK, true);
								SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_SHOP_BUY_ENERGY);
							}
							else if (_shopVo.errcode == 1)
							{
								string errorMessage = Localization.Get("TEXT_30803");
								SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(errorMessage, null, null, null, PopupViewController.ButtonType.OK, true);
							}
						}, UserSaveData.GetSessionId(), p.id);
                        // Cleared as soon as the request is issued, not inside the request's
                        // callback.
                        buying = false;
					}, () =>
					{
                        buying = false;
					}, null, PopupViewController.ButtonType.OK, true);
				});
			}
		}
		// Reached only after every button has been built, so the list appears complete.
		SingletonMonoBehaviour<ConnectionSupportParent>.Instance.Indicator = false;
		FadeIn();
        yield break;
	}

    /// <summary>
    /// Gold and max_energy are strings parsed with long.Parse, which throws on text that is not
    /// numeric. Energy is formatted with grouping, for example 12345 becomes "12,345 /".
    /// </summary>
    public void  UpdateUserDataView()
    {
		long userGold = long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold);
		long userEnergyMax = long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy);
		_telmerioGoldLabel.text = TelmerioUtil.getLimitOverCheckedStringTelmerioGold(userGold);
        _currentTelmerioNiumLabel.text =string.Format("{0:#,0} /", SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy);
		_maxTelmerioNiumLabel.text = string.Format("{0:#,0}", userEnergyMax);
    }

	/// <summary>
	/// Stopping by name before starting means that when StartAPI reruns, the build in progress is
	/// replaced rather than run alongside a second one.
	/// </summary>
	private void ApiCallback()
	{
		StopCoroutine("CoApiCallback");
		StartCoroutine("CoApiCallback");
	}

	/// <summary>
	/// Only category 2 products are checked. With energy 50 and max_energy 50 the energy-full popup
	/// is shown and false is returned.
	/// </summary>
	private bool CanBuy(products p)
	{
		if (p.category == 2)
		{
			long userEnergyMax = long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy);
			if (SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy >= userEnergyMax)
			{
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(Localization.Get("ENERGY_IS_FULL"), null, null, null, PopupViewController.ButtonType.OK, true);
				return false;
			}
		}
		return true;
	}
}
