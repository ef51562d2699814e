/*
 * Shows a one-line island status in the hangar. The literal "Empty" clears the label, a null or
 * empty name shows the nothing-placed text, and anything else fills the format with the island and
 * user names.
 */
using UnityEngine;

/// <summary>
/// 拠点情報表示クラス
/// </summary>
public class ShieldIslandInfo : MonoBehaviour 
{
    [SerializeField]
    private UILabel infoLabel;

    /// <summary>
    /// 初期化
    /// </summary>
    public void setInfo(string islandName, string userName)
    {
        // "Empty" is checked before the null-or-empty test, so this marker blanks the label rather
        // than showing the nothing-placed message.
        if (islandName == "Empty")
        {
            infoLabel.text = string.Empty;
            return;
        }

        if (string.IsNullOrEmpty(islandName))
        {
            infoLabel.text = Localization.Get("HANGER_SHIELD_ISLAND_INFO_NOTHING");
            return;
        }

        infoLabel.text = string.Format(
                            Localization.Get("HANGAR_SHIELD_ISLAND_INFO_FORMAT")
                            , islandName
                            , userName
                            );
    }

    // 初期化
    void Start () 
    {
	    
	}
	
	void Update ()
	{
	}
}
