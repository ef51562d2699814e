/*
 * Fills the battle info panel at the top of the guardian setup screen: the rate as a number and
 * three fixed localized titles and texts, all set in one call from ExecuteShieldTelmerioSetting.
 */
using UnityEngine;

/// <summary>
/// シールドゾイド選択セットのバトル情報（上部）
/// </summary>
public class ShieldTelmerioSettingInfoView : MonoBehaviour 
{
    [SerializeField]
    private UILabel BattleRateTitle;
    [SerializeField]
    private UILabel BattleRateNum;
    [SerializeField]
    private UILabel BattleJoinInfoTitle;
    [SerializeField]
    private UILabel BattleJoinInfoText;

    public void setBattleInfo(int battleRate)
    {
        BattleRateTitle.text = Localization.Get("SHIELD_SETTING_BATTLERATE");
        // The rate appears as a plain integer, with no grouping or padding.
        BattleRateNum.text = battleRate.ToString();
        BattleJoinInfoTitle.text = Localization.Get("SHIELD_SETTING_JOINTITLE");
        BattleJoinInfoText.text = Localization.Get("SHIELD_SETTING_JOINTEXT");
    }

    // 処理
    void Start () 
    {
	    
	}
	
	// 処理
	void Update () 
    {
	    
	}
}
