/*
 * Drives one hangar slot's appoint and release buttons. setLayout writes the slot label, shows the
 * buttons for the chosen Layout and stores the callbacks that OnAppoint and OnRelease invoke.
 * changeLayout later switches visibility only. The label uses "{0}{1:00}", but hangarIndex is a
 * string, so the 00 specifier does not pad it and it appears exactly as passed. The tutorial arrow
 * shows only in the Appoint layout while the HANGER02 tutorial flag is 0.
 */
using UnityEngine;
using System;

/// <summary>
/// 拠点ゾイド情報用ボタンコントロール
/// </summary>
public class ShieldIslandButtonController : MonoBehaviour 
{
    /// <summary>
    /// Disable still shows the appoint button, but greyed out with its arrow tweens stopped.
    /// </summary>
    public enum Layout
    {
        Non         = 0,    //非表示
        Appoint     = 1,    //任命表示
        Release     = 2,    //解任表示
        Disable     = 3,    //任命disable
    }

    [SerializeField]
    private GameObject HangarNumber;
    [SerializeField]
    private GameObject ButtonAppint;
    [SerializeField]
    private GameObject ButtonRelease;
    [SerializeField]
    private GameObject TutorialArrow;

    private Action AppointCallBack;
    private Action ReleaseCallBack;

    /// <summary>
    /// ボタンレイアウト設定
    /// </summary>
    public void changeLayout(Layout layout)
    {
        // changeLayout has no Disable case, and it never touches isEnabled or the tweens, so those
        // keep whatever setLayout last set. Passing Disable here changes nothing.
        switch(layout)
        {
            case Layout.Non:
                ButtonAppint.SetActive(false);
                ButtonRelease.SetActive(false);
                TutorialArrow.SetActive(false);
                break;
            case Layout.Appoint:
                ButtonAppint.SetActive(true);
                ButtonRelease.SetActive(false);
                if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02) == 0)
                {
                    TutorialArrow.SetActive(true);
                }
                else
                {
                    TutorialArrow.SetActive(false);
                }
                break;
            case Layout.Release:
                ButtonAppint.SetActive(false);
                ButtonRelease.SetActive(true);
                TutorialArrow.SetActive(false);
                break;
        }
    }


    /// <summary>
    /// 初期化
    /// </summary>
    public void setLayout(Layout layout, string hangarIndex, Action appointCallBack = null, Action releaseCallBack = null)
    {
        ((UILabel)HangarNumber.transform.FindChild("NoLabel").GetComponent<UILabel>()).text = string.Format("{0}{1:00}", StringExtentions.ToCyan(Localization.Get("NUMBER_TEXT")), hangarIndex);

        switch (layout)
        {
            case Layout.Non:
                ButtonAppint.SetActive(false);
                ButtonRelease.SetActive(false);
                TutorialArrow.SetActive(false);
                break;
            case Layout.Appoint:
                ButtonAppint.SetActive(true);
                // The appoint button and its tweens are re-enabled because an earlier Disable
                // layout may have turned them off.
                ButtonAppint.GetComponent<UIButton>().isEnabled = true;
                ButtonAppint.transform.FindChild("left").GetComponent<TweenPosition>().enabled = true;
                ButtonAppint.transform.FindChild("right").GetComponent<TweenPosition>().enabled = true;
                ButtonRelease.SetActive(false);
                if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER02) == 0)
                {
                    TutorialArrow.SetActive(true);
                }
                else
                {
                    TutorialArrow.SetActive(false);
                }
                break;
            case Layout.Release:
                ButtonAppint.SetActive(false);
                ButtonRelease.SetActive(true);
                TutorialArrow.SetActive(false);
                break;
            case Layout.Disable:
                ButtonAppint.SetActive(true);
                ButtonAppint.GetComponent<UIButton>().isEnabled = false;
                ButtonAppint.transform.FindChild("left").GetComponent<TweenPosition>().enabled = false;
                ButtonAppint.transform.FindChild("right").GetComponent<TweenPosition>().enabled = false;
                ButtonRelease.SetActive(false);
                TutorialArrow.SetActive(false);
                break;
        }

        // Callbacks are replaced on every call; leaving either argument out stores null, which
        // makes the matching handler do nothing.
        AppointCallBack = appointCallBack;
        ReleaseCallBack = releaseCallBack;
    }

	void Start () 
    {
	    
	}
	
	void Update () 
    {
	    
	}

    /// <summary>
    /// 配置する
    /// </summary>
    public void OnAppoint()
    {
        if (AppointCallBack != null)
        {
            AppointCallBack();
        }
    }

    /// <summary>
    /// 解除する
    /// </summary>
    public void OnRelease()
    {
        if (ReleaseCallBack != null)
        {
            ReleaseCallBack();
        }
    }
}
