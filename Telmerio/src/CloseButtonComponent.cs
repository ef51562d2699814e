/*
 * Closes the target on click, through its PopupViewController if it has one, otherwise by
 * deactivating it.
 */
using UnityEngine;

public class CloseButtonComponent : MonoBehaviour {

	public GameObject target;

	void OnClick() {
		if ( target != null ) {
			PopupViewController popup	= target.GetComponent<PopupViewController>();
			if ( popup != null ) {
				popup.ClosePopupView();
			}
			else {
				target.SetActive(false);
			}
		}
	}
}
