/*
 * Holds two serialized labels; InitData currently performs no work.
 */
using UnityEngine;

public class BingoPopupContloller : MonoBehaviour {

    [SerializeField]
    private UILabel bingoLabel;

    [SerializeField]
    private UILabel bingoTextLabel;

    public void InitData()
    {
    }
}
