/*
 * Holds the grid that shield-island scroll items go into.
 */
using UnityEngine;

public class ShieldIslandListView : MonoBehaviour
{
	[SerializeField] private UIGrid Grid;

	/// <summary>
	/// 項目をグリッドの最後に足して並べ直す
	/// </summary>
	public void addScrollItem(ShieldInfoScrollItem _item)
	{
		_item.transform.parent = Grid.transform;
		// Resets the local offset and scale so the item's former parent does not skew the grid
		// layout.
		_item.transform.localPosition = Vector3.zero;
		_item.transform.localScale = Vector3.one;
		Grid.Reposition();
	}
}
