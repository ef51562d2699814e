using UnityEngine;

public class SupportTelmerioViewController : MonoBehaviour
{
    /// <summary>
    /// プレイヤーとレベルを表示するためのもの
    /// </summary>
    public LevelContloller levelcnt;
    /// <summary>
    /// Label for the support zoid's name.
    /// </summary>
    public UILabel telmerioName;
    /// <summary>
    /// 自機の配置場所を保存しておく
    /// </summary>
    public GameObject deployPosition;
}
