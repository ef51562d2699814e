/*
 * Runs the shop roulette page. Start hides the popups and the roulette, then fetches the roulette
 * offers and the user's data before InitializeScreen selects the first offer and loads its banner.
 * Swipes or the arrow methods cycle the offer, keeping SelectGachaProduct, _rouletteId and the
 * cost and gold labels in step. Confirming checks gold against the price, sends
 * RouletteService.initRouletteForShop and opens the roulette. Update watches for the spin to end
 * and raises the retry dialog once per spin, and retry repeats the fetch, the gold check and the
 * request. Back and finish return to the shop top scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

public class executeGachaTelmerio : BaseBehaviour
{
    #region Serialize variable
    [SerializeField] private UITexture LineupTelmerioTexture;
    [SerializeField] private GameObject ImageLoadingView;
    [SerializeField] private GameObject LeftArrow;
    [SerializeField] private GameObject RightArrow;
    #endregion

    #region UI variable
    public GameObject _UIRoot;

	public UILabel _RouletteCost;
	public UILabel _CurrentGold;
	public RouletteUtils _rouletteUI;
	public PopupViewController _popup;
	public PopupViewController _popupShop;
    #endregion

    #region Private variable
    /// <summary>
    /// Holds -1 until an offer is chosen; it is sent in the roulette request and passed to
    /// initRouletteForShop, so it must match SelectGachaProduct.
    /// </summary>
    private int _rouletteId = -1;
    private RouletteInitialData _rouletteInitialData = new RouletteInitialData();
    private ShopVo _shopVo;
    private products SelectGachaProduct;

    /// <summary>
    /// Latch that lets Update handle a finished spin only once; OnRouletteOpen clears it for the
    /// next spin.
    /// </summary>
    private bool _rouletteEnd = false;

    #endregion


    void Destroy(){
        SoundController.getInstance().unLoadResource(SoundController.SOUND.SE37_Get_Telmerio); 
    }

    private IEnumerator CoSceneEnd()
    {
        SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene( GameManager.ShopType.Top );
        yield return null;
    }

    #region UnityEvent
    void Start()
    {
        ImageLoadingView.SetActive(false);

        TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_SHOP_GACHA_VIEW);
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Island);

        TelmerioUtil.Instance._fadeGameObject.gameObject.SetActive(false);
        _rouletteUI.gameObject.SetActive(false);
		_popupShop.gameObject.SetActive(false);
		_popup.gameObject.SetActive(false);

        // The offers are fetched first and the user data is refreshed inside their callback, so
        // InitializeScreen runs with both the offer list and the current gold in place.
        _shopVo = new ShopVo();
        _shopVo.GetShopRouletteInfoExecute( () =>
        {
            UserDatas.Instance.UpdateUserInformation(() => 
            {
                this.InitializeScreen();
            });
        }, UserSaveData.GetSessionId());
	}

    #region initialize
    void InitializeScreen()
    {
        _UIRoot.gameObject.SetActive(true);

        #region Setting GachaCost and CurrentGold
        // The loop breaks after its first pass, so only the first offer is taken; with an empty
        // list SelectGachaProduct stays null and no labels are set.
        foreach (products product in _shopVo.roulette)
        {
            this.SelectGachaProduct = product;

            this._rouletteId = product.product_id.ToInt();
            this._RouletteCost.text = string.Format(Localization.Get("TELMERIO_ROULETTE_COST"), product.payment_value);
            // Gold arrives as a string and is parsed as a long; a non-numeric value throws
            // FormatException.
            this._CurrentGold.text = string.Format(Localization.Get("TELMERIO_ROULETTE_CURRENT_GOLD"), long.Parse(UserDatas.Instance.user_info.gold));

            break;
        }
        #endregion

        #region Check Gachaproducts
        // With one offer or none there is nothing to cycle, which matches the early returns in
        // both ViewUpdate methods.
        if (_shopVo.roulette.Length <= 1)
        {
            this.LeftArrow.SetActive(false);
            this.RightArrow.SetActive(false);
        }
        #endregion

        // With no offer there is no banner to load.
        if (SelectGachaProduct != null)
        {
            StartCoroutine(CoSettingLineupTelmerioTexture());
        }
    }
    #endregion

    private IEnumerator CoSettingLineupTelmerioTexture()
    {
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ GachaTelmerio ] Start Setting LineupTexture");
        // Input stays off and the loading view stays up until the download ends. Both exits below
        // restore them, and any new exit must do the same or the page stays locked.
        UICamera.enableInput = false;   //操作を止める
        ImageLoadingView.SetActive(true);//ローディング中オブジェクトをセットする
        // Cleared first so the previous offer's banner is not shown while the new one loads.
        LineupTelmerioTexture.mainTexture = null;

        // The banner path is the resource server plus GACHA_BANNER/ plus the offer's name; the
        // loop below polls once a frame until the request completes.
        WWW www = new WWW (Connection.resource_server + "GACHA_BANNER/" + SelectGachaProduct.name);
        while (!www.isDone) { yield return null; }
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ GachaTelmerio ] Done Load Texture");

        // On error the banner stays empty, since it was cleared above.
        if (www.error != null)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ GachaTelmerio ] TextureLoadError! : filename = " + SelectGachaProduct.name + " : error = " + www.error);
            UICamera.enableInput = true;
            ImageLoadingView.SetActive(false);
            yield break;
        }

        LineupTelmerioTexture.mainTexture = www.texture;

        UICamera.enableInput = true;
        ImageLoadingView.SetActive(false);
    }

    /// <summary>
    /// Waits two seconds, then turns the object named DeployPosition_Main about y, starting from
    /// -150 degrees and adding 0.5 per frame without end.
    /// </summary>
    private IEnumerator CoTelmerioRotation()
    {
        GameObject target = GameObject.Find("DeployPosition_Main");
        yield return new WaitForSeconds( 2.0f );
        Vector3 tmp = new Vector3();

        tmp.x = target.transform.rotation.x;
        tmp.y = -150.0f;
        tmp.z = target.transform.rotation.z;

        while( true )
        {
            tmp.y += 0.5f;
            target.transform.rotation = Quaternion.Euler(tmp.x, tmp.y, tmp.z);
            yield return null;
        }
    }

    void Update()
    {
        cmnSystem.SetInputStatus();
        CmnSystem.INPUTSTATUS istatus = cmnSystem.GetInputStatus();

        // A swipe consumes the frame, so spin completion is checked only on frames without a
        // swipe. While the roulette is shown its swipe spins the wheel and leaves the offer as it is.
        if( istatus == CmnSystem.INPUTSTATUS.SWIPE && !_rouletteUI.gameObject.activeSelf )
        {
            CmnSystem.DIRECTION dir = cmnSystem.GetSwipeDirection();

            // A left swipe steps back through the offers and a right swipe steps forward, each
            // wrapping around.
            if( dir == CmnSystem.DIRECTION.LEFT )
            {
                ViewUpdateBackGacha();
            }

            if( dir == CmnSystem.DIRECTION.RIGHT )
            {
                ViewUpdateNextGacha();
            }
            return;
        }

        if( _rouletteUI.gameObject.activeSelf )
        {
            RouletteUtils ru = _rouletteUI.GetComponent<RouletteUtils>();
            // While isRotEnd is true, every frame would pass this test; the latch limits the
            // handling to the first such frame.
            if( ru.isRotEnd && !this._rouletteEnd )
            {
                this._rouletteEnd = true;

                // A result place of 0 goes straight to the retry dialog. Any other place first
                // shows the TEXT_190001 popup, and both of its callbacks open the same retry
                // dialog.
                if( this._rouletteUI._rouletteVo._rouletteResultData.roulette.place == 0 )
                {
                    // The retry text takes the price and the cached gold minus the price: a price
                    // of 300 with gold "1000" shows 300 and 700. The gold is whatever user_info
                    // holds at this moment, because nothing refreshes it here.
                    _rouletteUI.SetActiveRetryDialog(true, string.Format(Localization.Get("ROULETTE_RETRY_TEXT"), SelectGachaProduct.payment_value, int.Parse( UserDatas.Instance.user_info.gold ) - SelectGachaProduct.payment_value));
                }
                else
                {
                    SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format(Localization.Get("TEXT_190001")), () => 
                    {
						_rouletteUI.SetActiveRetryDialog(true, string.Format(Localization.Get("ROULETTE_RETRY_TEXT"), SelectGachaProduct.payment_value, int.Parse( UserDatas.Instance.user_info.gold ) - SelectGachaProduct.payment_value));
                    }, () => 
                    {
						_rouletteUI.SetActiveRetryDialog(true, string.Format(Localization.Get("ROULETTE_RETRY_TEXT"), SelectGachaProduct.payment_value, int.Parse( UserDatas.Instance.user_info.gold ) - SelectGachaProduct.payment_value));
                    }, "NormalPopupView_A" );
                }
            }
        }
    }

    #endregion

    #region PublicMethod
    public void ViewUpdateNextGacha()
    {
        // With one offer or none there is nothing to cycle, and the banner is not reloaded either.
        if( _shopVo.roulette.Length <= 1 )
            return;

        // Finds the current offer by id and moves one forward, wrapping: with three offers, index
        // 2 goes to index 0. Changing i inside the loop does no harm because break follows. If no
        // id matches, the offer stays as it is and only the banner reloads.
        for( int i = 0; i < _shopVo.roulette.Length; ++i )
        {
            products prd = _shopVo.roulette[i];

            if (prd.id != SelectGachaProduct.id)
                continue;
            if ((i = i + 1) >= _shopVo.roulette.Length)
                i = 0;
            this.SelectGachaProduct = _shopVo.roulette[i];

            this._rouletteId = SelectGachaProduct.product_id.ToInt();
            this._RouletteCost.text = string.Format(Localization.Get("TELMERIO_ROULETTE_COST"), SelectGachaProduct.payment_value);
            this._CurrentGold.text = string.Format(Localization.Get("TELMERIO_ROULETTE_CURRENT_GOLD"), long.Parse(UserDatas.Instance.user_info.gold));
            break;
        }
        StartCoroutine(CoSettingLineupTelmerioTexture());
    }

    public void ViewUpdateBackGacha()
    {
        if( _shopVo.roulette.Length <= 1 )
            return;

        for( int i = 0; i < _shopVo.roulette.Length; ++i )
        {
            products prd = _shopVo.roulette[i];

            if (prd.id != SelectGachaProduct.id)
                continue;
            // Moves one back, wrapping: with three offers, index 0 goes to index 2.
            if ((i = i - 1) < 0)
                i = _shopVo.roulette.Length - 1;
            this.SelectGachaProduct = _shopVo.roulette[i];

            this._rouletteId = SelectGachaProduct.product_id.ToInt();
            this._RouletteCost.text = string.Format(Localization.Get("TELMERIO_ROULETTE_COST"), SelectGachaProduct.payment_value);
            this._CurrentGold.text = string.Format(Localization.Get("TELMERIO_ROULETTE_CURRENT_GOLD"), long.Parse(UserDatas.Instance.user_info.gold));
            break;
        }
        StartCoroutine(CoSettingLineupTelmerioTexture());
    }


    public void OnConfirmRoulettePopup()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
		// The confirm text shows the price and the current gold; the gold check runs only on
		// submit, against the same cached gold.
		_popup.DisplayText(string.Empty, string.Format(Localization.Get("ROULETTE_CONFIRM_TEXT"), SelectGachaProduct.payment_value, UserDatas.Instance.user_info.gold), () =>
		{
				// With too little gold the shop popup is shown instead. Its submit goes to the
				// general shop and its close does nothing, and no roulette request is sent.
				if(SelectGachaProduct.payment_value > long.Parse( UserDatas.Instance.user_info.gold ))
				{
						_popupShop.buttonType = PopupViewController.ButtonType.SHOP;
						_popupShop.DisplayText(string.Empty, string.Format(Localization.Get("TEXT_30801"), SelectGachaProduct.payment_value, UserDatas.Instance.user_info.gold), () =>
						{

							SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.General);

						}, () =>
						{

						}, NGUIText.Alignment.Center);
						_popupShop.gameObject.SetActive(true);
						return;
				}
				
				// The request carries the session id and then _rouletteId, in that order; the
				// reply is parsed into _rouletteInitialData before the roulette opens.
				var conn = new ConnectionSupport("RouletteService.initRouletteForShop" , new List<object>());
				conn.AddRequestValues (UserSaveData.GetSessionId());
				conn.AddRequestValues (_rouletteId);
				conn.AddValueControlCallback ((data) =>
				{
					_rouletteInitialData.parseAMFCallbackObjects (data, this._rouletteInitialData);
					OnRouletteOpen();
				});
				conn.Run ();
		}, () =>
		{

		}, NGUIText.Alignment.Center );
		_popup.gameObject.SetActive(true);
    }

    public void OnRouletteOpen()
    {
		TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_SHOP_GACHA_ACTION);
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
		// GameObject.Find returns only active objects, so the BG lookup below needs its object
		// active at this point; if none is found, GetComponent throws NullReferenceException.
		_rouletteUI.gameObject.SetActive(true);
		var bgTexture = GameObject.Find("Roulette/BG").GetComponent<UITexture>();
		bgTexture.mainTexture = TelmerioUtil.Instance.LoadBGImage("result_bg_001.bin");
		var ru = _rouletteUI.GetComponent<RouletteUtils>();
		ru.initRouletteForShop(_rouletteId);

        // Cleared last, after the new spin is set up, so that Update reacts to this spin's end.
        this._rouletteEnd = false;
    }

    public void OnBackButton()
    {
        TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_SHOP_GACHA_BACK);
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel);
        // StopCoroutine with a fresh enumerator does not stop a running instance; this page never
        // starts CoTelmerioRotation anyway.
        StopCoroutine(CoTelmerioRotation());
        StartCoroutine(CoSceneEnd());
    }

    public void OnRouletteRetry()
    {
        // Resets the roulette screens to the ready state before the fresh fetch.
        _rouletteUI.SetActiveRetryDialog( false, null );
        _rouletteUI.SetActiveRouletteReadyScreen(true);
        _rouletteUI.SetActiveGetTelmerioScreen(false);


        // The offers and user data are fetched again, so the gold check below uses the balance
        // left after the last spin.
        _shopVo.GetShopRouletteInfoExecute( () =>
        {
            UserDatas.Instance.UpdateUserInformation(() => 
            {
                // Here closing the shop popup ends the page through OnRouletteFinish, unlike the
                // confirm path, where close does nothing.
                if(SelectGachaProduct.payment_value > long.Parse( UserDatas.Instance.user_info.gold ))
                {
                    _popupShop.buttonType = PopupViewController.ButtonType.SHOP;
                    _popupShop.DisplayText(string.Empty, string.Format(Localization.Get("TEXT_30801"), SelectGachaProduct.payment_value, UserDatas.Instance.user_info.gold), () =>
                    {

                        SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.General);

                    }, () =>
                    {
						OnRouletteFinish();
                    }, NGUIText.Alignment.Center);
                    _popupShop.gameObject.SetActive(true);
                    return;
                }
                
                var conn = new ConnectionSupport("RouletteService.initRouletteForShop" , new List<object>());
                conn.AddRequestValues (UserSaveData.GetSessionId());
                conn.AddRequestValues (_rouletteId);
                conn.AddValueControlCallback ((data) =>
                {
                    _rouletteInitialData.parseAMFCallbackObjects (data, this._rouletteInitialData);

					_rouletteUI.DisplayTelmerioDelete();

                    OnRouletteOpen();
                });
                conn.Run ();
            });
        }, UserSaveData.GetSessionId() );
    }

    /// <summary>
    /// Makes the same scene change as the back button, without its sound or event.
    /// </summary>
    public void OnRouletteFinish()
    {
        StartCoroutine(CoSceneEnd());
    }
    #endregion
}
