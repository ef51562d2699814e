using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// リザルト画面でのゾイドガチャポップアップコントローラ
/// </summary>
public class ResultTelmerioPopupController : MonoBehaviour {

	[SerializeField]
	UILabel costLabel; 
	[SerializeField]
	UISprite telmerioSprite;

	/// <summary>
	/// ゾイドガチャポップアップの初期化
	/// </summary>
	/// <param name="telmerio_data">ゾイド情報</param>
	/// <param name="cost">金額・金色のルーレット情報</param>
	public void InitData(telmerioData telmerio_data, rouletteCost cost)
	{
		// Only the gold amount is shown; cost and cost.require must be non-null.
		costLabel.text = cost.require.gold.ToString();
	}
}
