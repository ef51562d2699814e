/*
 * Base for shop windows. FadeIn fades the screen in at most once per activation, because OnEnable
 * clears the flag each time the window is shown again. CloseShopWindow blocks touch and fades out
 * over 0.3 seconds, then hides the window, fades back in and restores touch.
 */
using UnityEngine;

/// <summary>
/// ショップウィンドウコントロール基底クラス
/// </summary>
public class BaseShopWindowController : MonoBehaviour
{
    [SerializeField]
    protected GameObject _backButtonGameObject;

    private bool fade = false;

    protected virtual void OnEnable()
    {
        fade = false;
    }

    protected void FadeIn()
    {
        if (fade)
        {
            return;
        }
        SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
        fade = true;
    }

    /// <summary>
    /// ウィンドウを閉じる処理
    /// 価格表示などを閉じる時に使用
    /// </summary>
    public void CloseShopWindow()
    {
        SingletonMonoBehaviour<GameManager>.Instance.DisableTouch();
        // Hiding, fading in and re-enabling touch all wait for the fade-out callback, so input
        // stays blocked until the window is gone.
        SingletonMonoBehaviour<GameManager>.Instance.FadeOut(0.3f, () =>
        {
            this.gameObject.SetActive(false);
            SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
            SingletonMonoBehaviour<GameManager>.Instance.EnableTouch();
        });
    }
}
