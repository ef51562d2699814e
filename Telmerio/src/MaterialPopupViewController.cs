/*
 * Fills a popup grid with material icons. setMaterialData replaces the grid's children with
 * exactly 12 cells, repositions the grid, resets the scroll view and runs the callback. The scroll
 * view is also reset on enable and on every frame while the popup view's scale is not one.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class MaterialPopupViewController: PopupViewController {

	public UIGrid _uiGrid;
	public UIScrollView _uiScrollView;

	public UISprite _popupView;
	public UISprite _materialInformationView;
	public UILabel _materialInformationText;


	public void setMaterialData(ItemData[] _items, System.Action _callback) {
		foreach (Transform removeTransform in _uiGrid.GetChildList()) {
			Object.Destroy(removeTransform.gameObject);
		}

		// Items fill the cells in order from the first; indexes past the array length become
		// blank cells.
		int i = 0;
		int end = _items.Length;
		int addcount = 0;
		int totalcount = 12;
		while (true) {
			if (i < end) {
				GameObject icon = NGUITools.AddChild(_uiGrid.gameObject, Resources.Load<GameObject>("Prefabs/Island/MaterialPopupIcon"));
				MaterialPopupViewItem nguiItem = icon.AddComponent<MaterialPopupViewItem>();
				nguiItem.Initialize(_items[i], _materialInformationText, _materialInformationView);
			} else {
				// 空白分追加
				NGUITools.AddChild(_uiGrid.gameObject);
			}
			// The loop stops after 12 cells, so at most the first 12 items appear. For example, 5
			// items give 5 icons and 7 blank cells, and an empty array gives 12 blanks.
			i = (i + 1) % totalcount;
			addcount++;
			if (addcount >= totalcount) {
				break;
			}
		}

		// 更新
		_uiGrid.repositionNow = true;
		_uiGrid.Reposition();
		_uiScrollView.ResetPosition();
		if (_callback != null) {
			_callback();
		}
	}

	protected override void OnEnable() {
		base.OnEnable();
		_uiScrollView.ResetPosition();
	}

	protected override void Update() {
		base.Update();

		if (_popupView.transform.localScale != Vector3.one) {
			_uiScrollView.ResetPosition();
		}
	}

}
