/*
 * Formats one material row's label as name and count, e.g. Ore x 3.
 */
using UnityEngine;

public class GetMaterialItem : MonoBehaviour {
	[SerializeField]
	private UILabel NumLabel;

	
	public GetMaterialItem () {
	}
	
	
	public void setData(long materialID, string name, int num) {
		NumLabel.text = string.Format("{0} x {1}", name, num);
	}
	
}
