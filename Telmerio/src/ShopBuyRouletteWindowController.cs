/*
 * Builds the roulette product list. StartAPI shows a processing view, clears the scroll view's
 * children, requests roulette info and then refreshes user info. A coroutine then creates one
 * button per product, loading each icon in turn and placing buttons 330 units apart. Type 1
 * products are hidden when GConnect is set, and type 2 without GConnect shows an alert that
 * rebuilds the list. Gold products (payment_type 2) store their id and switch to the GachaTelmerio
 * scene.
 */
using UnityEngine;
using System;
using System.Collections;
using Telmerio.Network.DataType;

public class ShopBuyRouletteWindowController : BaseShopWindowController
{
	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UILabel _telmerioGoldLabel;
	
	[SerializeField]
	private UILabel _currentTelmerioNiumLabel;
	
	[SerializeField]
	private UILabel _maxTelmerioNiumLabel;
	
	[SerializeField]
	private GameObject _processingView;
	
	private ShopVo _shopVo;
	
	/// <summary>
	/// Requests once on Start, not on every enable.
	/// </summary>
	void Start()
	{
		StartAPI();
	}
	
	private void StartAPI()
	{
		_processingView.SetActive(true);
		
		// A new ShopVo on each run, so a restart drops the previous list data.
		_shopVo = new ShopVo();
		//スクロールビューの位置を常に一番左にする
		_scrollView.ResetPosition();
		//リスト削除
		foreach(Transform childTrans in _scrollView.GetComponentsInChildren<Transform>())
		{
			// GetComponentsInChildren includes the scroll view's own transform. The name test
			// keeps it from being destroyed.
			if(childTrans.gameObject.name != _scrollView.gameObject.name)
			{
				// Destroy takes effect at the end of the frame, so the old buttons still exist
				// during this one.
				Destroy(childTrans.gameObject);
			}
		}
		_shopVo.GetShopRouletteInfoExecute (() =>
			{
				SingletonMonoBehaviour <UserDatas>.Instance.UpdateUserInformation(ApiCallback);
			}, UserSaveData.GetSessionId());
	}

	private	IEnumerator CoApiCallback()
	{
		_telmerioGoldLabel.text = SingletonMonoBehaviour <UserDatas>.Instance.user_info.gold.ToString();
		_currentTelmerioNiumLabel.text = string.Format("{0} /", SingletonMonoBehaviour <UserDatas>.Instance.user_info.energy);
		_maxTelmerioNiumLabel.text = SingletonMonoBehaviour <UserDatas>.Instance.user_info.max_energy;
		
		// The first button sits at x = -450 and each next one 330 further right: -450, -120, 210,
		// 540, and so on.
		Vector3 offsetPosition = new Vector3(-450, 0f, 0f);
		
		foreach (products productData in _shopVo.roulette) {
			
			// With GConnect set, type 1 products get no button and take no slot.
			if(SingletonMonoBehaviour <UserDatas>.Instance.GConnect && productData.type == 1)
			{
				continue;
			}
			
			GameObject productGameObject = NGUITools.AddChild(_scrollView.gameObject, Resources.Load <GameObject>("Prefabs/Shop/BuyRouletteButtonView"));
			BuyRouletteViewController buyTelmerioViewController = productGameObject.GetComponent <BuyRouletteViewController>();
			//アイコン画像を読込
			Texture iconTexture = null;
			bool iconLoaded = false;
			// The callback may run in a later frame. The flag it sets is polled below.
			SingletonMonoBehaviour <ResourceLoader>.Instance.LoadResource("Textures/Shop/shop_roulette_" + productData.product_id, (UnityEngine.Object bundleObj) =>
			{
				iconTexture = bundleObj as Texture;
				iconLoaded = true;
			}, true, false);
			// Waits for each icon load to finish in turn; a load that yields no Texture leaves the icon empty.
			while (!iconLoaded)
			{
				yield return null;
			}
			buyTelmerioViewController.InitData(productData, _scrollView);
			buyTelmerioViewController.SetIconTexture (iconTexture);
			//位置を調整
			productGameObject.transform.localPosition = offsetPosition;
			offsetPosition.x += 330;
			
			// The GConnect test comes first, so a type 2 product without GConnect gets the alert
			// whatever its payment_type is.
			if(!SingletonMonoBehaviour <UserDatas>.Instance.GConnect && productData.type == 2)
			{
				buyTelmerioViewController.SetButtonAction((products p) => {
					SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraviaAlertPopup(
						string.Format(Localization.Get("PRODUCTS_BUY_TORRAVIA_ALERT_FORMAT"), p.name),
						null,
						() =>
						{
							StartAPI();
						});
				});
			}
			else if(productData.payment_type == 1)
			{
				CmnSystem.DebugLog(0, "===== type:1 =====");
				CmnSystem.DebugLog(0, "ShopVo.PaymentType.MONNEY");
				
				
				
			} else if(productData.payment_type == 2)
			{
				CmnSystem.DebugLog(0, "===== type:2 =====");
				CmnSystem.DebugLog(0, "ShopVo.PaymentType.GOLD");
				
				
				// The chosen roulette id is stored on TelmerioUtil for the GachaTelmerio scene to read.
				buyTelmerioViewController.SetButtonAction((products p) => {
					SingletonMonoBehaviour<TelmerioUtil>.Instance._shopTelmerioRouletteId = p.product_id.ToInt();
					SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("GachaTelmerio");
				});
			}
		}
		// Hidden only after every product has its icon loaded and its button placed.
		_processingView.SetActive(false);
		yield return null;
	}
	
	private	void ApiCallback()
	{
		// Stopping by name ends a build still running from an earlier call, so a restart from the
		// alert does not leave two loops adding buttons.
		StopCoroutine("CoApiCallback");
		StartCoroutine("CoApiCallback");
	}
}
