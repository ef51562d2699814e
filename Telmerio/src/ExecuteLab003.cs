/*
 * Runs an item-evolution screen: Init fetches the selected player's information, and its callback
 * fills the stats panel, builds the model under telmerioObject and starts the scene-in animation.
 * It then builds one material row per required item under the grid. SettingEvolutionData enables
 * the evolve button only when the level requirement is met, every required count is held, and the
 * pre-evolution entry is the user's current master. A short material with a positive price gets a
 * buy trigger, and a successful purchase reloads the item list so UpdateItemNum can refresh the
 * rows through itemDic. One-finger drags rotate the model and two-finger pinches scale it, while
 * StartEvolution sends the request and loads the Hanger scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Telmerio.Network.DataType;

public class ExecuteLab003 : MenuBehaviour
{
    [SerializeField]
    private PopupViewController evolutionPopupView;
    [SerializeField]
    private GameObject telmerioObject;
    [SerializeField]
    private BoxCollider evolutionCollider;

    [SerializeField]
    private PlayerInfoController _playerInfoController;

    [SerializeField]
    private UIGrid _materialEntryPoint;

    [SerializeField]
    private UILabel pageCountLabel;

    [SerializeField]
    private UILabel _evolutionRemainTime;

    [SerializeField]
    private UIButton evolutionButton;

    [SerializeField]
    private UILabel _nowLevel;

    [SerializeField]
    private UILabel _requireLevel;

    [SerializeField]
    GameObject _tutorialArrow;

    private GameObject _objBackButton;

    /// <summary>
    /// Finger position from the previous one-finger call, used as the origin for the next rotation
    /// delta.
    /// </summary>
    private Vector2 touchPosition = Vector2.zero;
    /// <summary>
    /// Bounds for the model's uniform scale during pinch zoom.
    /// </summary>
    static readonly float maximumRect = 0.2f, minimumRect = 0.08f;

    /// <summary>
    /// Finger spacing from the previous pinch call; each scale step is measured from it.
    /// </summary>
    private float oldDistance;

    /// <summary>
    /// Set when a drag starts with two fingers, so a later one-finger OnDragOut does not rotate
    /// from a stale touchPosition until OnDragOver runs again with one touch.
    /// </summary>
    private bool isNowPinchInOut;

    /// <summary>
    /// Item id to its material row; filled by SettingEvolutionData and read by UpdateItemNum, which
    /// returns early while this is still null.
    /// </summary>
    Dictionary<int,GameObject> itemDic;

    void Update()
    {
    }

    public void OnClick()
    {
        foreach (Transform child in telmerioObject.transform) {
            Animator target = child.gameObject.GetComponent<DisplayCharacter>().TelmerioModelObject.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Records the start state of a drag: the single finger's position, or the initial pinch
    /// distance when two fingers are down.
    /// </summary>
    public void OnDragOver()
    {
        isNowPinchInOut = false;

        if (Input.touchCount == 1)
        {
            touchPosition = Input.GetTouch(0).position;
        }
        else if (Input.touchCount == 2)
        {
            isNowPinchInOut = true;

            Vector2 currentTouchPos0 = Input.GetTouch(0).position;
            Vector2 currentTouchPos1 = Input.GetTouch(1).position;
            oldDistance = Vector2.Distance(currentTouchPos0, currentTouchPos1);
        }
    }

    public void OnDragOut()
    {
        if (Input.touchCount == 1 && !isNowPinchInOut)
        {

            Vector2 currentTouchPosition = Input.GetTouch(0).position;
            // Half a degree per pixel; a finger moving 40 px to the right gives rotation 20, and
            // the model turns -20 degrees about its local up axis.
            float rotation = (currentTouchPosition.x - touchPosition.x) * 0.5f;
            telmerioObject.transform.Rotate(Vector3.up, -rotation);
            // Moving the origin forward makes each call apply only the movement since the last
            // one.
            touchPosition = currentTouchPosition;
        
        }
        else if (Input.touchCount == 2)
        {
            Vector2 currentTouchPos0 = Input.GetTouch(0).position;
            Vector2 currentTouchPos1 = Input.GetTouch(1).position;

            float distance = Vector2.Distance(currentTouchPos0, currentTouchPos1);

            // Spreading the fingers from 300 px to 400 px gives (300 - 400) * 0.0002 = -0.02, so
            // each axis grows by 0.02.
            float dis_scale = ((oldDistance - distance) * 0.0002f);
            Vector3 localScale = telmerioObject.transform.localScale;
            localScale.x -= dis_scale;
            localScale.y -= dis_scale;
            localScale.z -= dis_scale;

            // If x or y drops below the minimum, the whole scale resets to a uniform 0.08; the
            // upper bound checks x only.
            if (localScale.x < minimumRect || localScale.y < minimumRect)
            {
                localScale = Vector3.one * minimumRect;
            }

            if (localScale.x > maximumRect)
            {
                localScale = Vector3.one * maximumRect;
            }

            telmerioObject.transform.localScale = localScale;
            // The next pinch step is measured from this distance.
            oldDistance = distance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    void Init()
    {
        // The evolution collider stays off when the screen opens.
        evolutionCollider.enabled = false;
        // TelmerioUtil is given the selected player before the fetch so the detail data matches this
        // screen's selection.
        SingletonMonoBehaviour<TelmerioUtil>.Instance.telmerioDetailUserPlayerId = SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerId;
        SingletonMonoBehaviour<TelmerioUtil>.Instance.telmerioDetailPlayerMasterId = SingletonMonoBehaviour<LabVo>.Instance.selectEvolutionPlayerMasterId;
        // The two trailing arguments are the selected user player id and evolution master id, cast
        // to int; the callback uses the fetched hangar data to update the stats and build the
        // model.
        SingletonMonoBehaviour<LabVo>.Instance.GetPlayerInfomationExecute(() => {
            //機体情報の更新
            _playerInfoController.setPlayerEvolutionParams(SingletonMonoBehaviour<HangerVo>.Instance._extraVo.basePlayerInfomation,SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation);

            //機体モデルの表示
            DisplayCharacter.CreateAndSettingNGUI(telmerioObject,(playerInfo)SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation);
            StartSceneInAnimation();
        }, (int)SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerId, (int)SingletonMonoBehaviour<LabVo>.Instance.selectEvolutionPlayerMasterId);

        //検索情報の表示
        DisplayComponent();
    }

    /// <summary>
    /// The label text is the same in both states; a disabled button is shown by dropping the label
    /// alpha to 0.5.
    /// </summary>
    void setActiveEvolutionButton (bool active) {
        UILabel label = evolutionButton.GetComponentInChildren<UILabel> ();
        evolutionButton.isEnabled = active;
        if (active) {
            label.text = Localization.Get ("TEXT_30202");
            label.color = new Color (1f, 1f, 1f, 1f);
        } else {
            label.text = Localization.Get ("TEXT_30202");
            label.color = new Color (1f, 1f, 1f, 0.5f);
        }
        //  進化ボタンのチュートリアル矢印
        if (active && SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceON (TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION)) {
            // The tutorial arrow appears only on an enabled button while the evolution tutorial
            // sequence is on, and is hidden in every other case.
            _tutorialArrow.SetActive (true);
        } else {
            _tutorialArrow.SetActive (false);
        }
    }

    void DisplayComponent()
    {
        Dictionary<long, EvolutionTreeData> data = SingletonMonoBehaviour<LabVo>.Instance.labEvolutionTreeData.Get();
        // Looks up the tree entry by the selected evolution master id; the dictionary indexer
        // throws KeyNotFoundException if that id is absent.
        EvolutionTreeData evolutionTreeData = data[(long)(int)SingletonMonoBehaviour<LabVo>.Instance.selectEvolutionPlayerMasterId];
        SettingEvolutionData(evolutionTreeData);      
    }

    void SettingEvolutionData(EvolutionTreeData evolutionTreeData)
    {
        // The parent is the first entry whose evolution_node_id equals this entry's
        // workPreEvolutionNodeId; isParentTreeStatus is true when that parent is the user's
        // current master, and it gates the buy buttons.
        EvolutionTreeData parentData = GetNodeTreeDictionary(evolutionTreeData.workPreEvolutionNodeId);
        bool isParentTreeStatus;
        if(parentData != null 
           && parentData.id == SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId)
        {
            isParentTreeStatus = true;
        }
        else
        {
            isParentTreeStatus = false;
        }

        // User inventory keyed by item id; items the user never had are absent rather than zero.
        Dictionary<long, LabUserItem> itemDataDic = SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get();
        string viewText = string.Empty;
        _evolutionRemainTime.text = string.Empty;
        viewText = string.Empty;
        _materialEntryPoint.sorting = UIGrid.Sorting.Custom;
        // Rows are ordered by MaterialSort, using the MaterialSortIndex attached to each row
        // below.
        _materialEntryPoint.onCustomSort = SingletonMonoBehaviour<TelmerioUtil>.Instance.MaterialSort;

        // Finds the same pre-evolution entry as parentData; -1 is used for the comparison when
        // there is none.
        EvolutionTreeData evolutionTreeMaster = SingletonMonoBehaviour<LabVo>.Instance.labEvolutionTreeData.Get().Values.FirstOrDefault(c => c.evolution_node_id == evolutionTreeData.workPreEvolutionNodeId);
        //☆
        bool isSelfUserPlayerMaster = evolutionTreeData.id == SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId;
        //★
        bool isSelfEvolutionPlayerMaster = (evolutionTreeMaster == null ? -1 : evolutionTreeMaster.id) == SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId;

        HangarUserPlayerData hangarUserPlayerData = SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation;
        int nowlevel = hangarUserPlayerData.level;
        int requirelevel = evolutionTreeData.require_level;
        _nowLevel.text = string.Format("{0:D}", nowlevel);
        _requireLevel.text = string.Format("{0:D}", requirelevel);

        // A level shortfall disables evolution before any material is checked.
        if (nowlevel < requirelevel) {
            isSelfEvolutionPlayerMaster = false;
        }

        // Rebuilt on each call; Add below throws ArgumentException if the same item_id appears
        // twice in evolution_item.
        this.itemDic = new Dictionary<int, GameObject>();

        foreach (LabUserEvolutionItem item in evolutionTreeData.evolution_item)
        {
            //全体の所持数を検索
            int keepItemNum = 0;
            // temp stays null when the item is not in the inventory, and keepItemNum stays 0.
            LabUserItem temp;
            if (itemDataDic.TryGetValue ((long)item.item_id, out temp)) {
                keepItemNum = temp.num;
            }

            //需要数量と所持数量を比較
            if (item.count > keepItemNum || isSelfUserPlayerMaster)
            {
                isSelfEvolutionPlayerMaster = false;
            }
            // Builds one line per item for the popup text shown at the end.
            viewText += string.Format(Localization.Get("EVOLUTION_USEITEM_INFO_FORMAT") + "\n", item.item_name, item.count);

            //画面の情報を置き換える
            GameObject itemClone = NGUITools.AddChild(_materialEntryPoint.gameObject, Resources.Load<GameObject>("Prefabs/Lab/Lab_003/EvolutionMaterial"));
            MaterialSortIndex index = itemClone.AddComponent<MaterialSortIndex>();
            index.id = item.item_id;
            UISprite[] sprites = itemClone.GetComponentsInChildren<UISprite>();
            UILabel[] labels = itemClone.GetComponentsInChildren<UILabel>();
            foreach (UISprite component in sprites)
            {
                // The OK marks are shown only when the held count reaches the required count.
                if (component.name == "OKorNG" || component.name == "OKorNGEffect")
                {
                    if (keepItemNum < item.count)
                    {
                        component.enabled = false;
                    }
                    else
                    {
                        component.enabled = true;
                    }
                }
                // The count object starts hidden and becomes a buy price only when an inventory
                // entry exists, the user is short, the parent matches and the level is met.
                if (component.name == "ItemNum") {
                    component.gameObject.SetActive (false);
                    if (temp != null && keepItemNum < item.count && isParentTreeStatus && nowlevel >= requirelevel) {
                        GetItemPriceExecuteCallbackAction (component.gameObject, keepItemNum, item, temp.price);
                    }
                }
                if (component.name == "EvolutionMaterial")
                {
                    // An item_id of 7 gives the sprite name icon_material_b_07.
                    component.spriteName = string.Format("icon_material_b_{0:D2}",item.item_id);
                    component.gameObject.transform.localScale = Vector3.one * 1f;
                }
            }
            foreach (UILabel component in labels)
            {
                if (component.name == "MaterialInfo")
                {
                    if (keepItemNum < item.count)
                    {
                        // Shows held/required, with held in red when short, so holding 3 of 5
                        // shows a red 3 over a cyan 5.
                        component.text = string.Format("{0}/{1}", keepItemNum.ToString().ToRed(), item.count.ToString().ToCyan());
                    }
                    else
                    {
                        component.text = string.Format("{0}/{1}", keepItemNum, item.count.ToString().ToCyan());
                    }
                    // Only the first label named MaterialInfo is written.
                    break;
                }
            }

            //要素数を更新
            _materialEntryPoint.repositionNow = true;

            itemDic.Add (item.item_id, itemClone);
        }
        //  ボタン状態設定
        setActiveEvolutionButton (isSelfEvolutionPlayerMaster);

        _materialEntryPoint.Reposition();
        // Passes the accumulated material lines to the evolution popup.
        evolutionPopupView.DisplayText(viewText, null, null, null, NGUIText.Alignment.Center);
    }

    public void ShowReleaseLockPopupView()
    {
    }

    public void OpenEvoluationView()
    {
        this.evolutionPopupView.gameObject.SetActive(true);
    }

    public void DisplayModelView()
    {

    }

    /// <summary>
    /// Closes the popup and hides it in the close callback. It then sends the evolution request
    /// with the session id and the selected ids. On success it sets the Hanger effect flag, loads
    /// the Hanger scene and ends the evolution tutorial.
    /// </summary>
    public void StartEvolution()
    {
        this.evolutionPopupView.ClosePopupView(() => {
            this.evolutionPopupView.gameObject.SetActive(false);
            SingletonMonoBehaviour<HangerVo>.Instance.SendEvolutionRequestExecute(() => {
                ExecuteHanger.PlayEvolutionEffect = true;
                Application.LoadLevel(GlobalState.SceneType.Hanger.ToString());
                SingletonMonoBehaviour<TutorialTools>.Instance.finishTutorialSequence(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION);
            }, UserSaveData.GetSessionId(),SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerId,SingletonMonoBehaviour<LabVo>.Instance.selectEvolutionPlayerMasterId);
        });
    }

    /// <summary>
    /// Linear search returning the first entry with the given node id, in dictionary enumeration
    /// order, or null when none matches.
    /// </summary>
    EvolutionTreeData GetNodeTreeDictionary(long nodeId)
    {
        Dictionary<long, EvolutionTreeData> data = SingletonMonoBehaviour<LabVo>.Instance.labEvolutionTreeData.Get();
        foreach (EvolutionTreeData item in data.Values)
        {
            if (item.evolution_node_id == nodeId)
            {

                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Acts only when price is positive; the cost is shortfall times unit price, so needing 5,
    /// holding 2 at 300 each gives 900, and 12345 would display as 12,345.
    /// </summary>
    void GetItemPriceExecuteCallbackAction(GameObject targetGameObject, int keepItemNum, LabUserEvolutionItem evolutionItem, int price) {
        if (price > 0) {
            targetGameObject.SetActive (true);
            int priceZoidGold = (evolutionItem.count - keepItemNum) * price;

            // UpdateItemNum finds this object by the name buy when deciding whether to remove it.
            targetGameObject.name = "buy";
            targetGameObject.GetComponent<EvolutionTreeSpriteLabelView>().SetData(
                null
                , string.Format("{0:#,0}",priceZoidGold)
                , 1.0f);
            AddItemBuyPopupEventTrigger (targetGameObject, evolutionItem, evolutionItem.count - keepItemNum);
        }
    }

    /// <summary>
    /// The materialCount shown in the message is fixed when the trigger is added. The price is
    /// recomputed at click time from current inventory, and the user's gold is parsed from its
    /// stored string.
    /// </summary>
    void AddItemBuyPopupEventTrigger(GameObject targetGameObject, LabUserEvolutionItem evolutionItem, int materialCount) {
        UIEventTrigger _eveT = targetGameObject.AddComponent<UIEventTrigger>();
        EventDelegate.Add(_eveT.onClick, () => {
            LabUserItem labItem = SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get () [evolutionItem.item_id];
            int zoidGold = int.Parse (SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold);
            int priceGold = (evolutionItem.count - labItem.num) * labItem.price;
            string countLabelPairText = string.Format (Localization.Get ("COUNT_LABEL_PAIR_FORMAT"), evolutionItem.item_name, materialCount);
            string messageText = string.Format (Localization.Get ("BUY_MESSAGE_FORMAT"), countLabelPairText, priceGold, TelmerioUtil.getLimitOverCheckedStringTelmerioGold (zoidGold));

            SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup (messageText, () => {
                SingletonMonoBehaviour<LabVo>.Instance.PurchaseItemByGoldExecute ((errcode, left_gold) => {
                    // The remaining gold is stored before errcode is checked. Code 0 refreshes the
                    // rows, and code 1 shows the shortage alert with the price and the remaining
                    // gold.
                    SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold = left_gold.ToString ();
                    if (errcode == 0) {
                        DisplayRefresh ();
                    } else if (errcode == 1) {
                        SingletonMonoBehaviour<AlertManager>.Instance.DisplayResouceZoidGoldAlertPopup (priceGold, left_gold);
                    }
                }, UserSaveData.GetSessionId (), evolutionItem.item_id, materialCount);
            }, null, null, PopupViewController.ButtonType.OK, true);
        });
    }

    /// <summary>
    /// Reloads the inventory from the server, then updates the rows already built.
    /// </summary>
    void DisplayRefresh() {
        SingletonMonoBehaviour<LabVo>.Instance.GetItemListExecute(() => {
            UpdateItemNum();
        }, UserSaveData.GetSessionId());
    }

    /// <summary>
    /// Starts from true, so unlike SettingEvolutionData it does not recheck the parent or
    /// current-master conditions. Every required item must be in the inventory and in itemDic, or
    /// the indexers throw.
    /// </summary>
    void UpdateItemNum() {
        if (this.itemDic == null) {
            return;
        }

        Dictionary<long, EvolutionTreeData> data = SingletonMonoBehaviour<LabVo>.Instance.labEvolutionTreeData.Get();
        EvolutionTreeData evolutionTreeData = data [(long)(int)SingletonMonoBehaviour<LabVo>.Instance.selectEvolutionPlayerMasterId];
        bool isSelfEvolutionPlayerMaster = true;

        HangarUserPlayerData hangarUserPlayerData = SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation;
        int nowlevel = hangarUserPlayerData.level;
        int requirelevel = evolutionTreeData.require_level;
        if (nowlevel < requirelevel) {
            isSelfEvolutionPlayerMaster = false;
        }
        foreach (LabUserEvolutionItem item in evolutionTreeData.evolution_item) {
            LabUserItem temp = SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get () [(long)item.item_id];
            GameObject itemClone = this.itemDic [item.item_id];
            UILabel[] labels = itemClone.GetComponentsInChildren<UILabel>();
            foreach (UILabel component in labels)
            {
                if (component.name == "MaterialInfo")
                {
                    if (temp.num < item.count)
                    {
                        component.text = string.Format("{0}/{1}", temp.num.ToString().ToRed(), item.count.ToString().ToCyan());
                    }
                    else
                    {
                        component.text = string.Format("{0}/{1}", temp.num, item.count.ToString().ToCyan());
                    }
                    break;
                }
            }

            // Once enough is held, the buy object is destroyed and the OK marks are turned on.
            if (temp.num >= item.count) {
                Transform buyAction = itemClone.transform.Find ("buy");
                if (buyAction != null) {
                    GameObject.Destroy (buyAction.gameObject);
                    UISprite[] sprites = itemClone.GetComponentsInChildren<UISprite> ();
                    foreach (UISprite component in sprites) {
                        if (component.name == "OKorNG" || component.name == "OKorNGEffect") {
                            component.enabled = true;
                        }
                    }
                }
            } else {
                isSelfEvolutionPlayerMaster = false;
            }
        }
        //  ボタン状態設定
        setActiveEvolutionButton (isSelfEvolutionPlayerMaster);
    }
}
