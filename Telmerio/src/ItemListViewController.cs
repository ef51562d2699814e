/*
 * Shows owned items in a grid. Awake creates one hidden detail panel shared by all entries.
 * Pressing an entry shows its message in that panel, and releasing hides it. itemObject maps ids
 * to entries so SetLabel can update counts, and RemoveAll clears both the grid and the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemListViewController : MonoBehaviour {

    private const string ItemCountPath = "Prefabs/Lab/Lab_002/ResoucesGroup";
    private const string MaterialInfoPath = "Prefabs/Lab/Lab_002/MaterialInfo";

    [SerializeField]
	private UIGrid _grid;

    private EvolutionTreeSpriteLabelView _TreeSpriteLabel;

    private Dictionary<long,GameObject> itemObject;

	void Awake() 
    {
        GameObject obj = NGUITools.AddChild(this.gameObject, Resources.Load<GameObject>(MaterialInfoPath));
        this._TreeSpriteLabel = obj.GetComponent<EvolutionTreeSpriteLabelView>();
        // The shared panel sits at a fixed local position and stays hidden until an entry is
        // pressed.
        this._TreeSpriteLabel.transform.localPosition = new Vector3(350.0f, -250.0f, 0.0f);
        this._TreeSpriteLabel.gameObject.SetActive(false);

        this.itemObject = new Dictionary<long,GameObject>();
	}

    public void Add(long id ,string spriteName, string itemCount, string onTouchMessage)
    {
        GameObject obj = NGUITools.AddChild(this._grid.gameObject, Resources.Load<GameObject>(ItemCountPath));
        EvolutionTreeSpriteLabelView view = obj.GetComponent<EvolutionTreeSpriteLabelView>();
        view.SetData(spriteName, itemCount, 1.0f);

        _grid.Reposition();
        UIEventTrigger trigger = obj.AddComponent<UIEventTrigger>();
        // Set replaces the existing delegate, so repeated presses do not stack extra handlers on
        // onPress or onRelease.
        EventDelegate.Set(trigger.onPress, () => {
            string event_text = onTouchMessage;
            this._TreeSpriteLabel.gameObject.SetActive(true);
            this._TreeSpriteLabel.SetData(null, event_text, 1.0f);
            EventDelegate.Set(trigger.onRelease, () => {
                this._TreeSpriteLabel.gameObject.SetActive(false);
            });
        });
        // A duplicate id throws ArgumentException from Dictionary.Add.
        this.itemObject.Add(id, obj);
    }

    public void SetLabel(long id, string itemCount) {
        GameObject gameobj;
        // Unknown ids are silently ignored.
        if (this.itemObject.TryGetValue (id, out gameobj)) {
            EvolutionTreeSpriteLabelView view = gameobj.GetComponent<EvolutionTreeSpriteLabelView> ();
            view.SetLabel (itemCount);
        }
    }

	public void RemoveAll() 
    {
        //UIGridの子要素を削除
        foreach (Transform child in this._grid.gameObject.transform)
        {
            // Children sharing the grid's own name are kept.
            if (this._grid.gameObject.name != child.name)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        this.itemObject = new Dictionary<long,GameObject>();
    }

}
