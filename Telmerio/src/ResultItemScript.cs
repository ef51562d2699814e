/*
 * Holds one reward row's name, count and total labels plus its icon.
 */
using UnityEngine;

public class ResultItemScript : MonoBehaviour {

	public UILabel itemName;
	public UILabel itemCount;
	public UILabel itemTotalCount;
	public UISprite itemSprite;
}
