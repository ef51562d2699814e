/*
 * Popup for entering a serial code, where each digit comes from one SingleSierialView wheel.
 * DisplayText stores the campaign, sets the title, and hooks the submit, close and other-close
 * buttons. Each button plays the close animation before running its callback and destroying the
 * popup. Submit passes the campaign and the digits joined into a string. Awake also adds a close
 * handler that destroys the popup after the animation. EventDelegate.Add appends, so after
 * DisplayText the close button carries both handlers.
 */
using System.Text;
using Telmerio.Network.DataType;

public class SerialCodePopupController : PopupViewController {
    

    #region serialize member
    [UnityEngine.SerializeField]
    SingleSierialView[] SerialViews;
    #endregion

    Campain CampainData;

    #region mono methods

    protected override void Awake()
    {
        base.Awake();
        EventDelegate.Add(_closeButton.onClick, () =>
        {
            ClosePopupView(() =>
            {
                Destroy(gameObject);
            });
        });
    }

    #endregion

    /// <summary>
    /// Joins the wheels' digits in array order. For example, wheels showing 0, 4, 7 give "047", and
    /// leading zeros are kept because the result is a string.
    /// </summary>
    private string CreateSerialCode()
    {
        StringBuilder newStringCode = new StringBuilder();
        foreach(var single in SerialViews)
        {
            newStringCode.Append(single.SettingNum.ToString());
        }
        return newStringCode.ToString();
    }

    #region override methods

    public void DisplayText(Campain _data, System.Action _closeCallback = null , System.Action<Campain,string> _submitCallback = null  )
    {
        CampainData = _data;
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO,"[ SerialCodePopupController ] DisplayText! CampainData:" + CampainData.campainId);
        // The title is set only when the label, the data and its comment are all present, and it
        // is formatted with the comment and expiration time.
        if (null != titleTextLabel &&  _data !=null && _data.comment !=null)
        {
            titleTextLabel.text = string.Format(Localization.Get("INPUT_SIREALCODE_TITLE"),_data.comment ,_data.expiration_time);
        }
        if (null != _submitButton)
        {
            EventDelegate.Add(_submitButton.onClick, () =>
            {                
                // The code is read from the wheels only after the close animation finishes, at the
                // moment the callback runs.
                PlayOKSE();
                ClosePopupView(() =>
                {
                    if (null != _submitCallback)
                    {
                        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO,"[ SerialCodePopupController ] Submit! CampainData:" + CampainData.campainId);
                        _submitCallback(CampainData ,CreateSerialCode() );
                    }
                    Destroy(gameObject);
                });
            });


        }
        if (null != _closeButton)
        {
            // The close button plays the cancel sound. The other-close event below runs the same
            // close callback and destroy without a sound.
            EventDelegate.Add(_closeButton.onClick, () =>
            {
                PlayCancelSE();
                ClosePopupView(() =>
                {
                    if(null!=_closeCallback)_closeCallback();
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
                    Destroy(gameObject);
                });
            });

        }

    }



    #endregion
}
