/*
 * Builds a horizontal carousel from the island map data's banner list, loads each banner image
 * from the resource server, and lays out one pager dot per banner. Update moves the carousel one
 * step when a direction is pending in _swipeDir. That direction is set either by a 90-frame idle
 * timer or by OnPress/OnRelease detecting a drag of more than 20 units, and GetSwipeStatus reads
 * and clears it. OnClick opens a detail dialog for the current banner and pauses the carousel
 * until OnClickInfoDialogClose. The dialog's jump button changes scene according to the banner's
 * jump_scene_type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

public class InformationBannerController : MonoBehaviour {
	/// <summary>
	/// Distance between neighbouring banners on x; it must match InformationBannerItem's own 360
	/// spacing, because items are placed and moved in multiples of it.
	/// </summary>
	const int _bannerSize = 360;
	/// <summary>
	/// Number of Update frames with no banner moving before an automatic step to the next banner.
	/// </summary>
	const int _bannerChangeCountMax = 90;

	[SerializeField] UIScrollView _scrollView;
	[SerializeField] GameObject _imageLoadingView;
	[SerializeField] GameObject _pagerRoot;

	[SerializeField] GameObject _informationDialog;
	[SerializeField] UITexture _infoDialogTexture;
	[SerializeField] UILabel _infoDialogLabel;
	[SerializeField] UIButton _infoDialogButton;
	[SerializeField] GameObject _infoImageLoadingView;

	private UISprite[] _pagerItems;
	private List<InformationBannerItem> _infoBannerItems = new List<InformationBannerItem>();
	/// <summary>
	/// Index of the centred banner, matching the item ids 0..Count-1 given in Start; it drives the
	/// pager and the dialog lookup.
	/// </summary>
	private int _nowDisplayBannerId;
	private int _bannerChangeCount = 0;
	private bool _isOpenDialog = false;

	// 移動設定
	private int _scrollType = 0;		//0=自動,1=手動

	// タッチ操作関連
	private bool _isPressed = false;
	/// <summary>
	/// Pending step: -1 shows the next banner (items slide left), 1 the previous one, and 0 means
	/// none.
	/// </summary>
	private int _swipeDir = 0;
	private Vector2 _pressedPoint = Vector2.zero;
	private int _threshold = 20;

	/// <summary>
	/// Each item is placed at id*360 by Initialize and its image load starts at once. The loading
	/// view is hidden by the load callbacks.
	/// </summary>
	void Start() {
		int id = 0;
		foreach (InformationBannerData data in SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.banner_info) {
			GameObject item = NGUITools.AddChild(_scrollView.gameObject, Resources.Load<GameObject>("Prefabs/Island/InformationBannerItem"));
			InformationBannerItem bannerItem = item.GetComponent<InformationBannerItem>();
			bannerItem.Initialize(id, data);

			_imageLoadingView.SetActive(true);
			StartCoroutine(LoadTexture(data.banner_img_name, bannerItem.GetTexture(), delegate (){
				_imageLoadingView.SetActive(false);
			}));

			_infoBannerItems.Add(bannerItem);
			id++;
		}

		// ページャー生成
		_pagerItems = new UISprite[_infoBannerItems.Count];
		// Half the pager row width, which centres the dots 48 apart around x 0; for example, 4
		// banners give 72, so the dots sit at -72, -24, 24 and 72.
		int pagerPosXMin = ((_infoBannerItems.Count - 1) * 48) / 2;
		for (int i = 0; i < _infoBannerItems.Count; i++) {
			GameObject pagerItem = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/Island/PagerItem"));
			pagerItem.transform.parent = _pagerRoot.transform;
			pagerItem.transform.localPosition = new Vector3(i * 48 - pagerPosXMin, 0, 0);
			pagerItem.transform.localScale = Vector3.one;
			_pagerItems[i] = pagerItem.transform.GetChild(0).GetComponent<UISprite>();
		}
	}

	/// <summary>
	/// The first item's isMove stands in for the whole strip, since every item starts Move
	/// together; the list must hold at least one banner.
	/// </summary>
	void Update() {
		if (_isOpenDialog)
			return;

		if (_infoBannerItems[0].isMove() == false) {
			if (_scrollType == 0) {
				_bannerChangeCount++;
				if (_bannerChangeCount == _bannerChangeCountMax) {
					_swipeDir = -1;
					_bannerChangeCount = 0;
				}

				int swipeStatus = GetSwipeStatus();
				if (swipeStatus != 0) {
					CmnSystem.DebugLog(0, "[ Island InformationBanner ] SwipeStatus = " + swipeStatus);

					// pos is how many banner widths each item travels. On wrap-around, the
					// direction is flipped and the strip slides back across its full length. For
					// example, with 3 banners showing index 2, a -1 step sets the index to 0, pos
					// to 2 and the direction to 1, so the items move +720 from -720, -360, 0 back
					// to 0, 360, 720.
					int pos = 0;
					if (swipeStatus == 1) {
						_nowDisplayBannerId--;
						if (_nowDisplayBannerId < 0) {
							_nowDisplayBannerId = _infoBannerItems.Count - 1;
							pos = _infoBannerItems.Count - 1;
							swipeStatus = swipeStatus * -1;
						} else {
							pos = 1;
						}
					} else {
						_nowDisplayBannerId++;
						if (_nowDisplayBannerId >= _infoBannerItems.Count) {
							_nowDisplayBannerId = 0;
							pos = _infoBannerItems.Count - 1;
							swipeStatus = swipeStatus * -1;
						} else {
							pos = 1;
						}
					}

					// With one banner the index wraps back to 0 and nothing moves.
					if (_infoBannerItems.Count > 1) {
						foreach (InformationBannerItem bannerItem in _infoBannerItems) {
							StartCoroutine(bannerItem.Move(swipeStatus, _bannerSize * pos));
						}
					}
				}
			} else if (_scrollType == 1) {
				_bannerChangeCount++;
				if (_bannerChangeCount == _bannerChangeCountMax) {
					_swipeDir = -1;
					_bannerChangeCount = 0;
				}

				int swipeStatus = GetSwipeStatus();
				if (swipeStatus != 0) {
					CmnSystem.DebugLog(0, "[ Island InformationBanner ] SwipeStatus = " + swipeStatus);

					// In this mode, the banner that becomes current on wrap is first teleported
					// Count*360 to the far side, and then everything moves one step. With 3
					// banners, banner 0 jumps from -720 to 360 and ends at 0.
					if (swipeStatus == 1) {
						_nowDisplayBannerId--;
						if (_nowDisplayBannerId < 0) {
							_nowDisplayBannerId = _infoBannerItems.Count - 1;
							_infoBannerItems[_nowDisplayBannerId].transform.localPosition -= new Vector3(_infoBannerItems.Count * _bannerSize, 0, 0);
						}
					} else {
						_nowDisplayBannerId++;
						if (_nowDisplayBannerId >= _infoBannerItems.Count) {
							_nowDisplayBannerId = 0;
							_infoBannerItems[_nowDisplayBannerId].transform.localPosition += new Vector3(_infoBannerItems.Count * _bannerSize, 0, 0);
						}
					}
					if (_infoBannerItems.Count > 1) {
						foreach (InformationBannerItem bannerItem in _infoBannerItems) {
							StartCoroutine(bannerItem.Move(swipeStatus, _bannerSize));
						}
					}
				}
			}
		} else {
			// The idle count restarts while banners move, so the 90 frames are counted from the
			// end of a move.
			_bannerChangeCount = 0;
		}

		for (int i = 0; i < _pagerItems.Length; i++) {
			if (i == _nowDisplayBannerId) {
				_pagerItems[i].enabled = true;
			} else {
				_pagerItems[i].enabled = false;
			}
		}
	}

	/// <summary>
	/// Disables UI input while the request polls each frame. On error it re-enables input, hides
	/// _imageLoadingView and returns without calling the callback. On success it sizes the texture
	/// to the image before the callback runs.
	/// </summary>
	private IEnumerator LoadTexture(string filename, UITexture texture, Action callback = null) {
		UICamera.enableInput = false;

		texture.mainTexture = null;
		WWW www = new WWW(Connection.resource_server + "INFO_BANNER/" + filename);
		while(!www.isDone) {
			yield return null;
		}

		if (www.error != null) {
			CmnSystem.DebugLog(2, "[ Island InformationBanner ] TextureLoadError! : filename = " + filename + " : error = " + www.error);
			UICamera.enableInput = true;
			_imageLoadingView.SetActive(false);
			yield break;
		}

		texture.mainTexture = www.texture;
		texture.MakePixelPerfect();

		UICamera.enableInput = true;

		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Read-and-clear, so each swipe or timer tick produces exactly one step.
	/// </summary>
	public int GetSwipeStatus() {
		int swipeStatus = _swipeDir;
		_swipeDir = 0;
		return swipeStatus;
	}

	/// <summary>
	/// Records the start point from the first touch, or else from the mouse if the left button went
	/// down this frame; a second press before release keeps the first point.
	/// </summary>
	public void OnPress() {
		CmnSystem.DebugLog(0, "[ Island InformationBanner ] OnPress!");
		if (_isPressed == false) {
			_isPressed = true;
			if(Input.touchCount != 0) {
				_pressedPoint = Input.GetTouch(0).position;
			} else if (Input.GetMouseButtonDown(0)) {
				_pressedPoint = Input.mousePosition;
			}
		}
	}

	/// <summary>
	/// A release more than 20 units left of the start gives -1, and more than 20 units right gives
	/// 1. For example, a press at x 300 and a release at 250 gives -1, since 280 &gt; 250. A
	/// release without a recorded press clears both values.
	/// </summary>
	public void OnRelease() {
		CmnSystem.DebugLog(0, "[ Island InformationBanner ] OnRelease!");
		if (_isPressed == true) {
			if(Input.touchCount != 0) {
				if((_pressedPoint.x - _threshold) > Input.GetTouch(0).position.x) {
					_swipeDir = -1;
				} else if ((_pressedPoint.x + _threshold) < Input.GetTouch(0).position.x) {
					_swipeDir = 1;
				}
			} else if (Input.GetMouseButtonUp(0)) {
				if((_pressedPoint.x - _threshold) > Input.mousePosition.x) {
					_swipeDir = -1;
				} else if ((_pressedPoint.x + _threshold) < Input.mousePosition.x) {
					_swipeDir = 1;
				}
			}

			_isPressed = false;
		} else {
			_swipeDir = 0;
			_pressedPoint = Vector2.zero;
		}
	}

	public void OnClick() {
		CmnSystem.DebugLog(0, "[ Island InformationBanner ] OnClick!");

		if (!SingletonMonoBehaviour<TelmerioUtil>.Instance.enableClickTorraVia)
			return;

		// includeInactive is true so the scroll views are found while the dialog is still hidden.
		UIScrollView[] scrollViews = _informationDialog.GetComponentsInChildren<UIScrollView>(true);

		_informationDialog.SetActive(true);

		foreach (UIScrollView scrollView in scrollViews) {
			scrollView.ResetPosition();
		}

		_infoDialogLabel.transform.localPosition = Vector3.zero;

		_isOpenDialog = true;


		foreach(InformationBannerItem infoBannerItem in _infoBannerItems) {
			if (infoBannerItem.GetItemId() == _nowDisplayBannerId) {
				_infoImageLoadingView.SetActive(true);
				// The label waits at the origin until the image arrives, then sits 20 units below
				// the texture's bottom; for example, a texture at y 100 with height 200 puts the
				// label at -120.
				StartCoroutine(LoadTexture(infoBannerItem.GetInfoBannerData().dlg_banner_img_name, _infoDialogTexture, delegate (){
					_infoDialogLabel.transform.localPosition = new Vector3(0, _infoDialogTexture.transform.localPosition.y - _infoDialogTexture.height - 20);
					_infoImageLoadingView.SetActive(false);
				}));

				_infoDialogLabel.text = infoBannerItem.GetInfoBannerData().dlg_info_msg;

				// The button appears only for non-zero jump types, and for type 2 it is enabled
				// only when can_hunting is non-zero.
				_infoDialogButton.gameObject.SetActive((infoBannerItem.GetInfoBannerData().jump_scene_type != 0) ? true : false);
				if (infoBannerItem.GetInfoBannerData().jump_scene_type == 2) {
					_infoDialogButton.isEnabled = !(SingletonMonoBehaviour<TelmerioUtil>.Instance._islandMapDataVo.user_info.can_hunting == 0);
				} else {
					_infoDialogButton.isEnabled = true;
				}

				// GA設定
				switch (infoBannerItem.GetInfoBannerData().jump_scene_type) {
				case 2: // クエスト
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_OPEN_BATTELE_DAY, true);
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_OPEN_BATTELE_EVERY, true);
					break;
				case 3: // リスト
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_OPEN_EVENT_DAY, true);
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_OPEN_EVENT_EVERY, true);
					break;
				case 4: // ガチャ
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_OPEN_ROULETTE_DAY, true);
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_OPEN_ROULETTE_EVERY, true);
					break;
				}

				break;
			}
		}
	}

	/// <summary>
	/// _nowDisplayBannerId cannot change here, because Update returns early while the dialog is
	/// open. Types 2 to 4 send analytics after the scene request.
	/// </summary>
	public void OnClickInfoDialogJumpButton() {
		foreach(InformationBannerItem infoBannerItem in _infoBannerItems) {
			if (infoBannerItem.GetItemId() == _nowDisplayBannerId) {
				switch (infoBannerItem.GetInfoBannerData().jump_scene_type) {
				case 1: // ショップ
					SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene(GlobalState.SceneType.Shop.ToString());
					break;
				case 2: // クエスト
					SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("ShieldTelmerioSetting");
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_JUMP_BATTELE_DAY, true);
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_JUMP_BATTELE_EVERY, true);
					break;
				case 3: // リスト
					SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("EventRanking");
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_JUMP_EVENT_DAY, true);
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_JUMP_EVENT_EVERY, true);
					break;
				case 4: // ガチャ
					SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("GachaTelmerio");
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_JUMP_ROULETTE_DAY, true);
					SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BANNER_JUMP_ROULETTE_EVERY, true);
					break;
				case 5: // メカノニカ
					SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Mechabonica");
					break;
				}

				break;
			}
		}
	}

	/// <summary>
	/// Clearing the flag lets Update resume stepping and pager updates.
	/// </summary>
	public void OnClickInfoDialogClose() {
		_informationDialog.SetActive(false);
		_isOpenDialog = false;
	}
}
