/*
 * Shows the hangar's top text by inserting the island name into a localized format string.
 */
using UnityEngine;

/// <summary>
/// ハンガー上部にあるテキスト表示部
/// </summary>
public class ShieldIslandTopLabel : MonoBehaviour 
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private UISprite BackBlack;

    public void setLabel(string islandName)
    {
        label.text = string.Format(Localization.Get("HANGAR_SHIELD_ISLAND_TOP_LABELTEXT"), islandName);
    }

    void Start () 
    {
    }

    void Update () 
    {
    }
}
