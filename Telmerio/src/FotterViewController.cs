/*
 * Writes two counts as "min/max" text on the footer label; for example, 2 and 8 give "2/8".
 */
using UnityEngine;

public class FotterViewController : MonoBehaviour {
	
	// `2/8`　フッター
	[SerializeField]
	private UILabel _achievementCompleteNowMaxCountLabel	= null;
	
	// エラーメッセージレベル
	[SerializeField]
	public UILabel _connectionResultMessageLabel			= null;



	private void DisplayMessage(int minCount , int maxCount, string connectionResultMessageLabel){
		_achievementCompleteNowMaxCountLabel.text = string.Format("{0}/{1}" ,minCount , maxCount);
	}
}
