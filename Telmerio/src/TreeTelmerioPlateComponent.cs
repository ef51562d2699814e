/*
 * Builds and maintains one plate of an evolution tree: a model icon, a background state and, for
 * nodes not yet done, a grid of required materials showing owned/required counts. CreatePlate is a
 * coroutine that must run first. It fills itemRequireNum, which UpdateItemNum, UpdateBackground,
 * CanEvolution and the buy handler later read and update. A plate's look depends on whether its
 * parent node is the selected, done model and whether the player's level and the cached item
 * counts meet the requirements. Buying a shortage through the buy label sends a purchase request
 * and asks ExecuteLab002 to refresh the display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telmerio.Network.DataType;

public class TreeTelmerioPlateComponent:MonoBehaviour {
    private const string TELMERIO_BACKGROUND_CURRENT_SPRITE_NAME = "labo_modelbg_y_001";
    private const string TELMERIO_BACKGROUND_LOCKED_SPRITE_NAME = "labo_modelbg_w_001";
    private const string TELMERIO_BACKGROUND_UNLOCKED_SPRITE_NAME = "labo_modelbg_b_001";
    [SerializeField]
    private UISprite backGroundSprite;
    [SerializeField]
    private TweenRotation backGroundTween;
    [SerializeField]
    private UISprite preNodeSprite;
    [SerializeField]
    private UISprite nextNodeSprite;
    [SerializeField]
    private UITexture telmerioTexture;
    [SerializeField]
    private UISprite effectSprite;
    [SerializeField]
    private UISprite effectSprite02;
    [SerializeField]
    private UIGrid _glid;
    [SerializeField]
    private GameObject _LevelLimitWindow;
    [SerializeField]
    private UILabel _nowLevel;
    [SerializeField]
    private UILabel _requireLevel;
    /// <summary>
    /// Copied from the tree data; done nodes get no material grid and always run their background
    /// tween.
    /// </summary>
    private bool isAlreadyDone;
    /// <summary>
    /// True only when this node has a parent, that parent is the selected model and the parent is
    /// done; OK marks, buy labels and the blink effect appear only then.
    /// </summary>
    private bool isParentCurrent;
    private Dictionary<long, GameObject> itemObject;
    /// <summary>
    /// Per item id: the item view, the cached owned count, the required count and the unit price.
    /// Null for done nodes, which CanEvolution then treats as having no item requirement.
    /// </summary>
    private Dictionary<long, TreeTelmerioPlateComponent.ItemNumInfo> itemRequireNum;
    /// <summary>
    /// Stays -1 until CreatePlate runs; with requireLevel also at -1, any level passes
    /// CanEvolutionLevel.
    /// </summary>
    private long telmerio_id = -1L;
    private int requireLevel = -1;
    public TreeTelmerioPlateComponent() {
    }
    private void Awake() {
    }
    /// <summary>
    /// Yields each frame until the icon texture callback fires, so callers must run it as a
    /// coroutine. itemListDictionary only decides which items get OK or buy marks; the counts come
    /// from LabVo.
    /// </summary>
    public IEnumerator CreatePlate(
        EvolutionTreeData treeData,
        Dictionary<long, LabUserItem> itemListDictionary) {
        this.telmerio_id = treeData.id;
        this.requireLevel = treeData.require_level;
        this.isAlreadyDone = treeData.IsAlreadyDone;
        // A workPreEvolutionNodeId of 0 means there is no parent; the && below keeps
        // preNodeTreeData from being read in that case.
        bool isParentNotNull = !(treeData.workPreEvolutionNodeId == 0L);
        bool isPreNodeSprite = isParentNotNull && treeData.IsAlreadyDone;
        bool isNextNodeSprite = treeData.IsAlreadyDone;
        EvolutionTreeData preNodeTreeData = SingletonMonoBehaviour<LabVo>.Instance.labEvolutionTreeData.Get().Values.FirstOrDefault(
            (EvolutionTreeData c) => c.evolution_node_id == treeData.workPreEvolutionNodeId);
    bool isCurrent = treeData.id == SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId;
    this.isParentCurrent = isParentNotNull && preNodeTreeData.id == SingletonMonoBehaviour<LabVo>.Instance.selectUserPlayerMasterId && preNodeTreeData.IsAlreadyDone;
    // The selected model takes priority over done; all other nodes get the locked background.
    if (isCurrent)
      this.backGroundSprite.spriteName = "labo_modelbg_y_001";
    else if (treeData.IsAlreadyDone)
      this.backGroundSprite.spriteName = "labo_modelbg_b_001";
    else
      this.backGroundSprite.spriteName = "labo_modelbg_w_001";
    HangarUserPlayerData playerInfo = SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation;
    int nowLevel = playerInfo.level;
    // Both levels are shown as plain integers, and only when the player is below the node's level.
    if (nowLevel < this.requireLevel) {
      this._LevelLimitWindow.SetActive(true);
      this._nowLevel.text = string.Format("{0:D}", nowLevel);
      this._requireLevel.text = string.Format("{0:D}", this.requireLevel);
    }
    Texture2D plateTexture = null;
    // The result arrives through the callback; anything that is not a Texture2D leaves
    // plateTexture null and keeps the loop below waiting.
    SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource("Textures/Common/ModelIcon/modelicon_" + treeData.id, (Action<UnityEngine.Object>) (bundleObj =>
    {
      plateTexture = bundleObj as Texture2D;
    }), true, false);

    while (plateTexture == null) {

      yield return null;

    }

    this.telmerioTexture.mainTexture = plateTexture;
    this.telmerioTexture.fixedAspect = true;
    float tmpWidth = this.telmerioTexture.width * 1f;
    float tmpHeight = this.telmerioTexture.height * 1f;
    this.telmerioTexture.width = (int) tmpWidth;
    this.telmerioTexture.height = (int) tmpHeight;
    this.preNodeSprite.enabled = false;
    this.nextNodeSprite.enabled = false;
    this.telmerioTexture.depth = 2;
    SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar(treeData.star, this.telmerioTexture.gameObject, new Vector3(0.0f, -28f, 0.0f),  32, 0, -6, 0, true);
    // The material grid is built only for nodes not yet done.
    if (!treeData.IsAlreadyDone) {
      this.itemRequireNum = new Dictionary<long, TreeTelmerioPlateComponent.ItemNumInfo>();
      foreach (LabUserEvolutionItem evolutionItem in treeData.evolution_item) {
        // The dictionary indexer throws KeyNotFoundException when the user item data has no entry
        // for a required item.
        LabUserItem iteminfo = SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get()[evolutionItem.item_id];
        int keepItemNum = iteminfo.num;
        int evolutionItemNum = evolutionItem.count;
        GameObject go = NGUITools.AddChild(this._glid.gameObject, Resources.Load<GameObject>("Prefabs/Lab/Lab_002/ITemView"));
        EvolutionTreeSpriteLabelView spriteLabelView = go.GetComponent<EvolutionTreeSpriteLabelView>();
        MaterialSortIndex _sort = spriteLabelView.gameObject.AddComponent<MaterialSortIndex>();
        _sort.id = evolutionItem.item_id;
        // Item id 7 gives icon_material_b_07; ids with three digits keep all of them.
        string itemSpriteName = string.Format("icon_material_b_{0:00}", evolutionItem.item_id);
        spriteLabelView.SetIcon(itemSpriteName, 0.7f);
        this.itemRequireNum.Add(evolutionItem.item_id, new TreeTelmerioPlateComponent.ItemNumInfo(go, keepItemNum, evolutionItemNum, iteminfo.price));
        if (itemListDictionary.ContainsKey(evolutionItem.item_id) && this.isParentCurrent) {
            // With enough owned, it adds the OK mark, plus a bobbing tutorial sign on the plate
            // while the evolution tutorial flag is 0. When the item is short and the level is
            // reached, it adds the priced buy label.
            if (evolutionItemNum <= keepItemNum) {
                GameObject spriteGameObject = NGUITools.AddChild(spriteLabelView.gameObject, Resources.Load<GameObject>("Prefabs/Lab/Lab_002/OKorNG"));
                spriteGameObject.transform.localPosition = new Vector3(0.0f, -85f, 0.0f);
                if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_EVOLUTION_FINISHED) == 0) {
                    GameObject SelectSign = NGUITools.AddChild(this.gameObject, Resources.Load<GameObject>("Prefabs/Common/TutorialSign"));
                    TweenPosition tePos = SelectSign.AddComponent<TweenPosition>();
                    tePos.from = new Vector3(16f, -20f, 0.0f);
                    tePos.to = new Vector3(16f, 20f, 0.0f);
                    tePos.duration = 0.6f;
                    tePos.style = UITweener.Style.PingPong;
                }
            }
            else if (evolutionItemNum > keepItemNum && this.CanEvolutionLevel()) {
                this.GetItemPriceExecuteCallbackAction(spriteLabelView.gameObject, evolutionItem);
            }
        }
        this.UpdateItemNumLabel(go, keepItemNum, evolutionItemNum);
      }

      // Sorting switches to MaterialSort only after this call, so this first layout uses the
      // grid's existing sorting.
      this._glid.Reposition();
    }
    this.UpdateBackground();
    this._glid.sorting = UIGrid.Sorting.Custom;
    this._glid.onCustomSort = new Comparison<Transform>(SingletonMonoBehaviour<TelmerioUtil>.Instance.MaterialSort);
  }

  /// <summary>
  /// Refreshes the labels from LabVo for items whose owned count changed. When an item crosses from
  /// short to enough, its buy label is removed and the OK mark added; while it is still short, the
  /// buy price is recalculated. The background is redone only if some item crossed over and every
  /// requirement is now met.
  /// </summary>
  public void UpdateItemNum() {
    
    if (this.itemRequireNum == null)
      return;
    bool flag = false;
    foreach (KeyValuePair<long, TreeTelmerioPlateComponent.ItemNumInfo> keyValuePair in this.itemRequireNum) {
      int num = SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get()[keyValuePair.Key].num;
      if (num == keyValuePair.Value.exists_num)
        continue;
      this.UpdateItemNumLabel(keyValuePair.Value.obj, num, keyValuePair.Value.require_num);
      Transform transform = keyValuePair.Value.obj.transform.Find("buy");
      if (keyValuePair.Value.exists_num < keyValuePair.Value.require_num && num >= keyValuePair.Value.require_num) {
        if (transform != null)
          UnityEngine.Object.Destroy(transform.gameObject);
        GameObject obj = NGUITools.AddChild(keyValuePair.Value.obj, Resources.Load<GameObject>("Prefabs/Lab/Lab_002/OKorNG"));
        obj.transform.localPosition = new Vector3(0.0f, -85f, 0.0f);
        flag = true;
      }
      else if (transform != null) {
        // Remaining cost: 5 needed, 3 owned and a price of 700 give 1,400 with the #,0 format.
        int num1 = (keyValuePair.Value.require_num - num) * keyValuePair.Value.price;
        transform.gameObject.GetComponent<EvolutionTreeSpriteLabelView>().SetLabel(num1.ToString("#,0"));
      }
      // The cached count becomes the new value, which CanEvolution and the buy handler read.
      keyValuePair.Value.exists_num = num;
    }
    if (!flag || !this.CanEvolution())
      return;
    this.UpdateBackground();
  }

  /// <summary>
  /// The owned count is red while it is below the required count, and the required count is always
  /// cyan; owning 3 of 5 shows a red 3, a slash and a cyan 5.
  /// </summary>
  private void UpdateItemNumLabel(GameObject obj, int exists_num, int require_num) {
    string str1 = exists_num.ToString();
    if (exists_num < require_num)
      str1 = StringExtentions.ToRed(str1);
    string str2 = StringExtentions.ToCyan(require_num.ToString());
    EvolutionTreeSpriteLabelView component = obj.GetComponent<EvolutionTreeSpriteLabelView>();
    component.SetLabel(str1 + "/" + str2);
  }

  /// <summary>
  /// Undone nodes are drawn gray, and blink once they can evolve under a selected, done parent. The
  /// background tween runs for done nodes or for evolvable ones. In the evolvable case each call
  /// also takes 2 from the tween's duration, and the effect sprites show only then.
  /// </summary>
  private void UpdateBackground() {
    bool flag1 = this.CanEvolution();
    bool flag2 = this.isAlreadyDone || this.isParentCurrent && flag1;
    if (!this.isAlreadyDone) {
      if (this.isParentCurrent && flag1)
        this.telmerioTexture.shader = Resources.Load<Shader>("Shaders/CustomSprite-GrayBlink");
      else
        this.telmerioTexture.shader = Resources.Load<Shader>("Shaders/CustomSprite-Grayscale");
    }
    this.backGroundTween.enabled = flag2;
    if (this.isParentCurrent && flag1 && flag2) {
      UITweener backGroundTween = this.backGroundTween;
      
      backGroundTween.duration = backGroundTween.duration - 2f;
    }
    bool flag3 = this.isParentCurrent && flag1 && flag2;
    this.effectSprite.enabled = flag3;
    this.effectSprite02.enabled = flag3;
  }

  /// <summary>
  /// Adds a child named buy, which UpdateItemNum finds by that name, showing the cost of the
  /// shortage; items priced 0 or less get no label.
  /// </summary>
  private void GetItemPriceExecuteCallbackAction(GameObject parentGameObject, LabUserEvolutionItem evolutionItem) {
    TreeTelmerioPlateComponent.ItemNumInfo itemNumInfo = this.itemRequireNum[evolutionItem.item_id];
    if (itemNumInfo.price <= 0)
      return;
    int num1 = (itemNumInfo.require_num - itemNumInfo.exists_num) * itemNumInfo.price;
    GameObject itemSpriteName = NGUITools.AddChild(parentGameObject, Resources.Load<GameObject>("Prefabs/Lab/Lab_002/ItemNum"));
    itemSpriteName.transform.name = "buy";
    itemSpriteName.transform.localPosition = new Vector3(0f, -110f, 0f);
    itemSpriteName.GetComponent<EvolutionTreeSpriteLabelView>().SetData(null, num1.ToString("#,0"), 1f);
    this.AddItemBuyPopupEventTrigger(itemSpriteName, evolutionItem);
  }

  /// <summary>
  /// Reads itemRequireNum at tap time, so counts updated by UpdateItemNum are used. The gold string
  /// is parsed with long.Parse, which throws on non-numeric text. OK buys exactly the shortage. The
  /// stored gold is overwritten with the server's remaining gold whatever the result. Code 0
  /// refreshes the lab view for this model, code 1 shows the gold alert with the price and the
  /// remaining gold, and other codes do nothing further.
  /// </summary>
  private void AddItemBuyPopupEventTrigger(GameObject targetGameObject, LabUserEvolutionItem evolutionItem) {
    EventDelegate.Add(targetGameObject.AddComponent<UIEventTrigger>().onClick, () => {
      TreeTelmerioPlateComponent.ItemNumInfo itemNumInfo = this.itemRequireNum[evolutionItem.item_id];
      int priceGold = (itemNumInfo.require_num - itemNumInfo.exists_num) * itemNumInfo.price;
      long result = long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold);
      int num = itemNumInfo.require_num - itemNumInfo.exists_num;
      string str1 = string.Format(Localization.Get("COUNT_LABEL_PAIR_FORMAT"), evolutionItem.item_name, num);
      string message = string.Format(Localization.Get("BUY_MESSAGE_FORMAT"), str1, priceGold, result);
      SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(message, () => SingletonMonoBehaviour<LabVo>.Instance.PurchaseItemByGoldExecute((errcode, left_gold) => {
        SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold = left_gold.ToString();
        if (errcode == 0)
        {
          ExecuteLab002.DisplayRefresh(this.telmerio_id);
        }
        else
        {
          if (errcode != 1)
            return;
          SingletonMonoBehaviour<AlertManager>.Instance.DisplayResouceZoidGoldAlertPopup(priceGold, left_gold);
        }
      }, UserSaveData.GetSessionId(), evolutionItem.item_id, num), null, null, PopupViewController.ButtonType.OK, true);
    });
  }

  /// <summary>
  /// Reads the hangar player's level on every call, so level changes apply without rebuilding the
  /// plate.
  /// </summary>
  private bool CanEvolutionLevel() {
    HangarUserPlayerData playerInfo = SingletonMonoBehaviour<HangerVo>.Instance._extraVo.hangarPlayerInfomation;
    int level = playerInfo.level;
    return level >= this.requireLevel;
  }

  /// <summary>
  /// Checks the cached counts in itemRequireNum, not live item data; those counts change only
  /// through UpdateItemNum.
  /// </summary>
  private bool CanEvolution() {
    
    if (!this.CanEvolutionLevel())
      return false;
    if (this.itemRequireNum != null) {
      Dictionary<long, LabUserItem> dictionary = SingletonMonoBehaviour<LabVo>.Instance.labUserItemData.Get();
      Dictionary<long, TreeTelmerioPlateComponent.ItemNumInfo> itemRequireNum = this.itemRequireNum;
      foreach (KeyValuePair<long, TreeTelmerioPlateComponent.ItemNumInfo> keyValuePair in itemRequireNum) {
        if (keyValuePair.Value.exists_num < keyValuePair.Value.require_num)
          return false;
      }
    }
    return true;
  }

  /// <summary>
  /// A mutable class, so UpdateItemNum can change exists_num in place while enumerating the
  /// dictionary without modifying the dictionary itself.
  /// </summary>
  private class ItemNumInfo {
    
    public GameObject obj;
    public int exists_num;
    public int require_num;
    public int price;
    public ItemNumInfo(GameObject obj_, int exists_num_, int require_num_, int price_) {

      this.obj = obj_;
      this.exists_num = exists_num_;
      this.require_num = require_num_;
      this.price = price_;
    }
  }
}
