/*
 * Popup with four exits: close, other-close, connect and buy. Each exit plays the close animation,
 * runs its callbacks and destroys the popup. _callback runs on every exit. _closeCallback runs
 * only on the two close exits, and _submitCallback only on connect. The connect button also sets
 * the TorraVia connection flag on TelmerioUtil as soon as it is clicked.
 */
using UnityEngine;

public class TorraviaPopupViewController : PopupViewController
{
    #region serialize member
    [SerializeField] private UIButton _connectTorraviaButton;
    [SerializeField] private UIButton _buyTorraviaButton;
    #endregion

    #region mono methods
     protected override void Awake()
    {
        base.Awake();
    }
    #endregion

    /// <summary>
    /// Opens Connection.SellTorraViaURL. The buy button's handler below only closes the popup.
    /// </summary>
    public void OpenTorraViaSite()
    {
        Application.OpenURL(Connection.SellTorraViaURL);
    }

    public void DisplayText(string text, System.Action _closeCallback = null , System.Action _submitCallback = null , System.Action _callback = null )
    {
        // The title changes only when both the label and the text are non-null.
        if (null != titleTextLabel && null != text)
        {
            titleTextLabel.text = text;
        }
        if (null != _closeButton)
        {
            EventDelegate.Add(_closeButton.onClick, () =>
            {
                PlayCancelSE();
                ClosePopupView(() =>
                {
                    if(null!=_closeCallback)_closeCallback();
                    if(null!=_callback)_callback();
                    Destroy(gameObject);
                });
            });


        }
        if (null != _otherCloseEvent)
        {
            EventDelegate.Add(_otherCloseEvent.onClick, () =>
            {
                ClosePopupView(() =>
                {
                    if(null!=_closeCallback)_closeCallback();
                    if(null!=_callback)_callback();
                    Destroy(gameObject);
                });
            });

        }
        if (null != _connectTorraviaButton)
        {
            EventDelegate.Add(_connectTorraviaButton.onClick, () =>
            {
                // The flag is set immediately on click, before the sound and the close animation.
                SingletonMonoBehaviour<TelmerioUtil>.Instance.setConnectToTorraVia(true ,true );          
                PlayOKSE();
                ClosePopupView(() =>
                {
                    if(null!=_submitCallback)_submitCallback();
                    if(null!=_callback)_callback();
                    Destroy(gameObject);
                });
            });


        }
        if (null != _buyTorraviaButton)
        {
            EventDelegate.Add(_buyTorraviaButton.onClick, () =>
            {
                // Buying runs only _callback, so neither _closeCallback nor _submitCallback fires
                // on this exit.
                PlayOKSE();
                ClosePopupView(() =>
                {
                    if(null!=_callback)_callback();
                    Destroy(gameObject);
                });
            });


        }
        
    }

}
