/*
 * Shows the collectible-unit shop list. StartAPI clears the scroll view's rows, fetches the unit
 * list into a new ShopVo, then refreshes user info, and ApiCallback runs the row-building
 * coroutine. The coroutine fills the gold and energy labels and adds one row per product, waiting
 * for each icon before placing its row. What a row's button does depends on GConnect, the product
 * type and the payment type. A gold purchase fetches player info and passes data to the roulette
 * scene through TelmerioUtil.
 */
using System.Collections;
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// Lists collectible units; a gold purchase moves to the roulette scene instead of buying in place.
/// </summary>
public class ShopBuyTelmerioWindowController : BaseShopWindowController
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

    private void Start()
    {
        StartAPI();
    }

    private void StartAPI()
    {
        // A new ShopVo on every call, including the retry from the alert popup, so no response
        // data is reused.
        _shopVo = new ShopVo();
        _scrollView.ResetPosition();
        // GetComponentsInChildren includes the scroll view's own Transform, so it is kept by the
        // name check, as is any child with the same name. Destroy takes effect at the end of the
        // frame.
        Transform[] componentsInChildren = _scrollView.GetComponentsInChildren<Transform>();
        foreach (Transform transform in componentsInChildren)
        {
            if (transform.gameObject.name != _scrollView.gameObject.name)
            {
                Object.Destroy(transform.gameObject);
            }
        }
        _shopVo.GetShopTelmerioInfoExecute(delegate
        {
            // User info is refreshed before the rows are built so the gold and energy labels are
            // current.
            SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(ApiCallback);
        }, UserSaveData.GetSessionId());
    }

    private IEnumerator CoApiCallback()
    {
        // The values are written as they arrive, with no digit grouping; energy is followed by "
        // /".
        _telmerioGoldLabel.text = SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold.ToString();
        _currentTelmerioNiumLabel.text = string.Format("{0} /", SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy);
        _maxTelmerioNiumLabel.text = SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy;
        bool isInitBilling = true;
        Vector3 offsetPosition = new Vector3(-450f, 0f, 0f);
        foreach (products product in _shopVo.telmerio)
        {
            // A skipped product gets no row and does not advance offsetPosition, so the remaining
            // rows stay evenly spaced.
            if (SingletonMonoBehaviour<UserDatas>.Instance.GConnect && product.type == 1)
            {
                continue;
            }
            GameObject productGameObject = NGUITools.AddChild(_scrollView.gameObject, Resources.Load<GameObject>("Prefabs/Shop/BuyTelmerioButtonView"));
            BuyTelmerioViewController buyTelmerioViewController = productGameObject.GetComponent<BuyTelmerioViewController>();
            Texture iconTexture = null;
            bool iconLoaded = false;
            // The path ends in the product_id, so product_id "12" loads modelicon_12. If the
            // loaded object is not a Texture, iconTexture stays null.
            SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource("Textures/Common/ModelIcon/modelicon_" + product.product_id, delegate(Object bundleObj)
            {
                iconTexture = bundleObj as Texture;
                iconLoaded = true;
            });
            // Waits each frame until the loader has answered for the icon, whether or not it
            // yielded a Texture.
            while (!iconLoaded)
            {
                yield return null;
            }
            buyTelmerioViewController.InitData(product, _scrollView);
            buyTelmerioViewController.SetIconTexture(iconTexture);
            productGameObject.transform.localPosition = offsetPosition;
            // Rows are 330 units apart: -450, -120, 210, ...
            offsetPosition.x += 330f;
            // This check comes before the payment-type checks, so a type 2 product without
            // GConnect always gets the alert. The alert's callback reruns StartAPI, which clears
            // and rebuilds the list.
            if (!SingletonMonoBehaviour<UserDatas>.Instance.GConnect && product.type == 2)
            {
                buyTelmerioViewController.SetButtonAction(delegate(products p)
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
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "ShopVo.PaymentType.MONNEY");
            }
            else if (product.payment_type == 2)
            {
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "===== type:2 =====");
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "ShopVo.PaymentType.GOLD");
                buyTelmerioViewController.SetButtonAction(delegate(products p)
                {
                    // Player info is fetched on each tap using the product_id converted by ToInt.
                    // The scene switch happens only inside this callback.
                    _shopVo.GetShopPlayerInfoExecute(delegate
                    {
                        // Hands the roulette scene its return scene, player data and roulette id
                        // before switching scenes.
                        SingletonMonoBehaviour<TelmerioUtil>.Instance._resultHookNextScene = GlobalState.SceneType.Shop.ToString();
                        SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data = new telmerioData(_shopVo.player_info);
                        // The roulette id comes from the product's id, cast to int.
                        SingletonMonoBehaviour<TelmerioUtil>.Instance._shopTelmerioRouletteId = (int)p.id;
                        SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("GachaTelmerio");
                    }, p.product_id.ToInt());
                });
            }
        }
        yield return null;
    }

    private void ApiCallback()
    {
        // StopCoroutine with a string name only stops coroutines that were started by name.
        // Stopping first means a second callback restarts the build from the first product rather
        // than running two builds at once.
        StopCoroutine("CoApiCallback");
        StartCoroutine("CoApiCallback");
    }
}
