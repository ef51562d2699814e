/*
 * Runs the hangar-slot and engineer-slot shop window. On first enable it creates a ShopVo and
 * chains two requests, user shop info then extend info, before filling the two LevelBuyViews.
 * Later enables only fade in. Each level-up button opens a confirm popup, and its OK sends a gold
 * purchase whose callback branches on errcode. On success it refreshes the ExecuteShop labels and
 * requests extend info again to redraw that one view. A type 2 product without GConnect gets an
 * alert instead, and that alert's action restarts the request chain.
 */
using UnityEngine;
using System;
using Telmerio.Network.DataType;

public class ShopBuyHangarSlotWindowController : BaseShopWindowController
{
	/// <summary>
	/// Parent shop screen. It is used here only to refresh shared labels after a successful
	/// purchase.
	/// </summary>
	[SerializeField]
	private ExecuteShop exec_shop;

	[SerializeField]
	private UILabel _telmerioGoldLabel;

	[SerializeField]
	private UILabel _currentTelmerioNiumLabel;

	[SerializeField]
	private UILabel _maxTelmerioNiumLabel;

	[SerializeField]
	private LevelBuyView _hangarLevelBuyView;
	
	[SerializeField]
	private LevelBuyView _engineerLevelBuyView;
	
	/// <summary>
	/// Null until the first enable. Once set, later enables skip the request chain.
	/// </summary>
	private ShopVo _shopVo;

    UITexture uitex;

	protected override void OnEnable()
	{
        // The background texture is looked up and loaded once per component. Later enables reuse
        // it.
        if (uitex == null)
        {
            uitex = GameObject.Find("BuyHangarSlotWindowGroup/BG Group/BG(Sprite)").GetComponent<UITexture>();
            uitex.mainTexture = SingletonMonoBehaviour<TelmerioUtil>.Instance.LoadBGImage("shop_bg_001.bin");
        }

        // PT Event
		SingletonMonoBehaviour <TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_SHOP_HANGAR_VIEW, false);
		
		base.OnEnable();
		
		// The first enable fetches data. Afterwards the offers already fetched are shown again
		// with no request.
		if (_shopVo == null)
		{
			_shopVo = new ShopVo();
			StartAPI();
		}
		else
		{
			FadeIn();
		}
	}
	
	private void StartAPI()
	{
		// Extend info is requested only after user info returns, so the slot counts and the hanger
		// and engineer offers are all ready when ApiCallback reads them.
		_shopVo.GetShopUserInfoExecute(delegate{
			_shopVo.GetShopExtendInfoExecute(() => {
				ApiCallback();
			}, UserSaveData.GetSessionId());
		}, UserSaveData.GetSessionId());
	}
	
	private	void ApiCallback()
	{
		UpdateUserDataView();
		
		// An id of 0 means no further level is offered, and the view switches to its max-level
		// panel. Otherwise, for example, hanger_num 3 shows 3 → 4 with that product's price.
		if(_shopVo.hanger.id != 0)
		{
			_hangarLevelBuyView.InitData(_shopVo.hanger, _shopVo.user_info.hanger_num, _shopVo.user_info.hanger_num + 1);
			_hangarLevelBuyView.SetButtonAction(() =>
			{ 
				DisplayHangarSlotUpPopupWindow();
			});
		}
		else
		{
			_hangarLevelBuyView.InitData(isMaxLevel: true);
		}

		if(_shopVo.engineer.id != 0)
		{
			_engineerLevelBuyView.InitData(_shopVo.engineer, _shopVo.user_info.engineer_num, _shopVo.user_info.engineer_num + 1);
			_engineerLevelBuyView.SetButtonAction(() =>
			{ 
				DisplayEngineerSlotUpPopupWindow();
			});
		}
		else
		{
			_engineerLevelBuyView.InitData(isMaxLevel: true);
		}
		
		FadeIn();
	}

	public void DisplayHangarSlotUpPopupWindow()
	{
		// Type 2 products need GConnect. Without it, the alert's callback reruns StartAPI and no
		// purchase is sent.
		if (!SingletonMonoBehaviour <UserDatas>.Instance.GConnect && _shopVo.hanger.type == 2) 
		{
			// gクラスタ尚未連携警告
			SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraviaAlertPopup(
				string.Format(Localization.Get("PRODUCTS_BUY_TORRAVIA_ALERT_FORMAT"), _shopVo.hanger.name),
				null,
				() =>
				{
					StartAPI();
				});
			return;
		}
		
		
		// Format arguments are the product name, its price, and the current gold as the capped
		// display string.
		string buyMessage = string.Format(Localization.Get("BUY_MESSAGE_FORMAT"), _shopVo.hanger.name, _shopVo.hanger.payment_value, TelmerioUtil.getLimitOverCheckedStringTelmerioGold(long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold)));
		
		Action telmerioGoldBuyCallback = () =>
		{
			// The callback reads errcode from _shopVo after the purchase request. 0 shows the
			// completion popup, 1 shows the TEXT_30803 popup, and any other value shows nothing.
			CmnSystem.DebugLog(0, _shopVo.errcode.ToString());
			if (_shopVo.errcode == 0) {
				string completeMessage = string.Format(Localization.Get("PRODUCTS_BUY_MESSAGE_FORMAT"), _shopVo.hanger.name);
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(completeMessage,
				                                                                 null,
				                                                                 null,
				                                                                 null,
				                                                                 PopupViewController.ButtonType.OK,
				                                                                 closeButtonEnabled: true);
				// Refreshes the header and both windows through ExecuteShop, then fetches extend
				// info again so this view moves on to the next level's product.
				exec_shop.updateUserData ();
				
				_shopVo.GetShopExtendInfoExecute(() => {
					// Only the hangar view is reinitialised. The handler from ApiCallback stays
					// and reads _shopVo.hanger at click time, so it picks up the new product.
					_hangarLevelBuyView.InitData(_shopVo.hanger, _shopVo.user_info.hanger_num, _shopVo.user_info.hanger_num + 1);
				}, UserSaveData.GetSessionId());
			}
			else if(_shopVo.errcode == 1)
			{
				string insufficienFundsMessage = Localization.Get("TEXT_30803");
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(insufficienFundsMessage,
				                                                                 null,
				                                                                 null,
				                                                                 null,
				                                                                 PopupViewController.ButtonType.OK,
				                                                                 closeButtonEnabled: true);
			} 
			else if(_shopVo.errcode == 2)
			{
				
			}
		};
		
		// The second argument is the OK action: it sends the hangar-add PT event, then the gold
		// purchase for hanger.id.
		SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(buyMessage,
		                                                                                () =>
		                                                                                {
			// 追加枠購入ログ送信
			SingletonMonoBehaviour <TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_SHOP_HANGAR_ADD, false);
			_shopVo.PurchaseByGoldExecute(telmerioGoldBuyCallback, UserSaveData.GetSessionId(), _shopVo.hanger.id);
			
		},
		                                                                  null,
		                                                                  null,
		                                                                  PopupViewController.ButtonType.OK,
		                                                                  closeButtonEnabled: true);
	}
	
	public void DisplayEngineerSlotUpPopupWindow()
	{
		// Same GConnect rule as the hangar popup, applied to the engineer product.
		if (!SingletonMonoBehaviour <UserDatas>.Instance.GConnect && _shopVo.engineer.type == 2) 
		{
			// gクラスタ尚未連携警告
			SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraviaAlertPopup(
				string.Format(Localization.Get("PRODUCTS_BUY_TORRAVIA_ALERT_FORMAT"), _shopVo.engineer.name),
				null,
				() =>
				{
					StartAPI();
				});
			return;
		}
		
		
		// Same message format as the hangar popup, with the engineer's name and price. Gold is
		// passed as the user_info.gold string as stored.
		string buyMessage = string.Format(Localization.Get("BUY_MESSAGE_FORMAT"), _shopVo.engineer.name, _shopVo.engineer.payment_value, SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold);
		
		Action telmerioGoldBuyCallback = () =>
		{
			// Same errcode branches as the hangar callback.
			if (_shopVo.errcode == 0) {
				string completeMessage = string.Format(Localization.Get("PRODUCTS_BUY_MESSAGE_FORMAT"), _shopVo.engineer.name);
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(completeMessage,
				                                                                 null,
				                                                                 null,
				                                                                 null,
				                                                                 PopupViewController.ButtonType.OK,
				                                                                 closeButtonEnabled: true);
				exec_shop.updateUserData ();
				// Only the engineer view is redrawn with the newly fetched product and counts.
				_shopVo.GetShopExtendInfoExecute(() => {
					_engineerLevelBuyView.InitData(_shopVo.engineer, _shopVo.user_info.engineer_num, _shopVo.user_info.engineer_num + 1);
				}, UserSaveData.GetSessionId());
			} 
			else if(_shopVo.errcode == 1)
			{
				string insufficienFundsMessage = Localization.Get("TEXT_30803");
				SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(insufficienFundsMessage,
				                                                                 null,
				                                                                 null,
				                                                                 null,
				                                                                 PopupViewController.ButtonType.OK,
				                                                                 closeButtonEnabled: true);
			} 
			else if(_shopVo.errcode == 2)
			{
				
			}
		};
		
		// OK sends the gold purchase for engineer.id.
		SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(buyMessage,
		                                                                                () =>
		                                                                                {
			
			_shopVo.PurchaseByGoldExecute(telmerioGoldBuyCallback, UserSaveData.GetSessionId(), _shopVo.engineer.id);
			
		},
		                                                                 null,
		                                                                 null,
		                                                                 PopupViewController.ButtonType.OK,
		                                                                 closeButtonEnabled: true);
	}
	
	
	/// <summary>
	/// Same parse-and-format steps as the ExecuteShop header, written into this window's own
	/// labels. ExecuteShop.updateUserData also calls it.
	/// </summary>
	public void UpdateUserDataView()
	{
        long userDataTelmerioGold = long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold);
		long userDateMaxTelmerioNium = long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy);
        _telmerioGoldLabel.text = TelmerioUtil.getLimitOverCheckedStringTelmerioGold(userDataTelmerioGold);
        _currentTelmerioNiumLabel.text = string.Format("{0:#,0} /", SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy);
        _maxTelmerioNiumLabel.text = string.Format("{0:#,0}", userDateMaxTelmerioNium);
	}
}
