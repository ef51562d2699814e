/*
 * Shows a modal popup that opens and closes with a vertical-scale and fade animation. OnEnable
 * collapses the view, clears the backdrop and starts an ease-out from 0 to 1. Update applies the
 * animated value to the view's y-scale and the backdrop's alpha every frame. DisplayText fills the
 * labels and binds the submit, close and other-close controls to ClosePopupView with a sound.
 * ClosePopupView either eases back to 0 and queues callbacks, which Update runs after deactivating
 * the object, or closes at once. A frame countdown can refuse closing for a set number of frames.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupViewController : BaseBehaviour
{
    /// <summary>
    /// Length in seconds of both the opening and the closing animation.
    /// </summary>
    private const float popupAnimTime = 0.2f;

    /// <summary>
    /// Picks the submit button's sprite in DisplayText; none leaves the sprite as it is.
    /// </summary>
    public enum ButtonType {
        none = 0,
        OK = 10,
        SHOP = 20,
        SEND = 30,
        ROULETTE = 40,
        BACK = 50,
    };    

    [SerializeField]
    protected UILabel   titleTextLabel          = null;
    [SerializeField]
    protected UILabel   mainTextLabel           = null;
    [SerializeField]
    protected UILabel   debugTextLabel          = null;
    [SerializeField]
    protected UIScrollView scrollView          = null;

    [SerializeField]
    protected UIButton _submitButton;
    [SerializeField]
    protected UIButton _closeButton;
    [SerializeField]
    protected UIEventTrigger _otherCloseEvent;
    
    [SerializeField]
    protected UITexture _texture;

    /// <summary>
    /// Number of frames during which ClosePopupView refuses to close. It is copied into
    /// _disableCloseFrame on every OnEnable.
    /// </summary>
    [SerializeField]
    protected int _disableCloseFrameDefault = 0;
    protected int _disableCloseFrame;
    /// <summary>
    /// While this is false the countdown does not run. OnEnable sets it true only when the default
    /// is already 0 or less, so a positive default blocks closing until ReqStartCountDownCloseFrame
    /// is called.
    /// </summary>
    protected bool _enableCountDownCloseFrame;

    /// <summary>
    /// Each bound delegate is kept so that binding again removes the old one instead of adding a
    /// second.
    /// </summary>
    private EventDelegate.Callback  _submitButtonCallback;
    private EventDelegate.Callback  _closeButtonCallback;
    private EventDelegate.Callback  _otherCloseEventCallback;

    public ButtonType buttonType = ButtonType.none;

    public UISprite popupViewEntity;
    public UISprite popupBack;

    private InterpolateUtil.Basef popupAnim;
    /// <summary>
    /// Callbacks waiting for the close animation to finish. They run in Update once the value
    /// reaches 0.
    /// </summary>
    private List<Action> callbackClosed;
    /// <summary>
    /// True while a close animation runs, so repeated close requests only queue their callbacks.
    /// </summary>
    private bool closing = false;

    protected virtual void OnEnable()
    {
        if(scrollView!=null)
        {
            scrollView.ResetPosition();
        }
        
        // A fresh list drops any callbacks still pending from an earlier showing.
        callbackClosed = new List<Action>();
        popupAnim = new InterpolateUtil.EaseOutf(0.0f, 1.0f, popupAnimTime);
        if(popupViewEntity != null){
            popupViewEntity.transform.localScale = new Vector3(popupViewEntity.transform.localScale.x, 0.0f, popupViewEntity.transform.localScale.z);
        }
        if (popupBack != null) {
            popupBack.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        closing = false;
        // Closing is blocked until this counts down to zero, unless the default is 0.
        _disableCloseFrame = _disableCloseFrameDefault;
        _enableCountDownCloseFrame = IsEnableClose();
    }

    protected virtual void OnDisable()
    {
    }

    public void ReqStartCountDownCloseFrame()
    {
        _enableCountDownCloseFrame = true;
    }

    private bool IsEnableClose()
    {
        return (_disableCloseFrame <= 0);
    }

    protected virtual void Update()
    {
        // Counts down once per frame. For example, a default of 30 allows closing 30 frames after
        // the countdown starts.
        if(_enableCountDownCloseFrame && _disableCloseFrame>0)
            -- _disableCloseFrame;

        if (popupAnim != null)
        {
            float val = popupAnim.Current;
            if(popupViewEntity != null)
            {
                popupViewEntity.transform.localScale = new Vector3(popupViewEntity.transform.localScale.x, val, popupViewEntity.transform.localScale.z);
            }
            if (popupBack != null)
            {
                popupBack.color = new Color(1.0f, 1.0f, 1.0f, val);
            }
            if (popupAnim.IsEnd)
            {
                // Clearing the animation makes the end step run only once.
                popupAnim = null;
                // Only the close animation ends at 0. The opening one ends at 1 and leaves the
                // popup shown.
                if (val == 0.0f)
                {
                    this.gameObject.SetActive(false);
                    // The list is swapped before invoking, so a callback that closes again or
                    // queues more adds to the new list instead of the one being enumerated.
                    var list = this.callbackClosed;
                    this.callbackClosed = new List<Action>();
                    foreach (var c in list)
                    {
                        c();
                    }
                }
            }
        }
    }

    public void SetPopupViewEntity(UISprite view)
    {
        popupViewEntity = view;
        if (popupViewEntity != null)
        {
            // Takes the x and z scale from this object rather than from the new view.
            popupViewEntity.transform.localScale = new Vector3(this.transform.localScale.x, 0.0f, this.transform.localScale.z);
        }
    }

    public void SetPopupViewBack(UISprite back)
    {
        popupBack = back;
        if (popupBack != null)
        {
            popupBack.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
    }

    /// <summary>
    /// Removes the previously stored delegate from the list, then stores and adds the new one. With
    /// a null list nothing changes and the backup is kept.
    /// </summary>
    private void SetButtonCallback(List<EventDelegate> list,
                                   ref EventDelegate.Callback callbackBackup,
                                   EventDelegate.Callback callback)
    {
        if(list != null)
        {
            if(callbackBackup != null)
            {
                EventDelegate.Remove(list, callbackBackup);
                callbackBackup = null;
            }
            callbackBackup = callback;
            EventDelegate.Add(list, callback);
        }
    }
    public virtual void DisplayText(string titleText, string mainText, Action submitCallback = null, Action closeCallback = null, NGUIText.Alignment textAlign = NGUIText.Alignment.Center)
    {
        // A null title or text leaves the label unchanged. The main text is set to a fixed width
        // of 600 and laid out again.
        if (this.titleTextLabel != null && titleText != null)
        {
            this.titleTextLabel.text = titleText;
            this.titleTextLabel.MakePixelPerfect();
        }
        
        if (this.mainTextLabel != null && mainText != null)
        {
            this.mainTextLabel.text = mainText;
            mainTextLabel.width = 600;
            mainTextLabel.alignment = textAlign;
            mainTextLabel.ProcessText();
        }
        
        if (this._submitButton != null)
        {
            SetButtonCallback(this._submitButton.onClick, ref _submitButtonCallback,
                              () =>
                              {
                // The sound plays only when the close is accepted; while closing is blocked a
                // click does nothing.
                if (ClosePopupView(submitCallback))
                {
                    SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f, false);
                }
            });

            if(buttonType == ButtonType.OK)
            {
                _submitButton.normalSprite = "pop_button_ok";
            }
            else if(buttonType == ButtonType.SHOP)
            {
                _submitButton.normalSprite = "pop_button_shop_001";
            }
            else if(buttonType == ButtonType.SEND)
            {
                _submitButton.normalSprite = "pop_button_soshin_001";
            }
            else if(buttonType == ButtonType.ROULETTE)
            {
                _submitButton.normalSprite = "pop_button_roulette_001";
            }
            else if(buttonType == ButtonType.BACK)
            {
                _submitButton.normalSprite = "pop_button_back_001";
            }
        }
        
        if (this._closeButton != null)
        {
            SetButtonCallback(this._closeButton.onClick, ref _closeButtonCallback,
                              () =>
                              {
                if (ClosePopupView(closeCallback))
                {
                    SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel, 1.0f, false);
                }
            });

        }
        // The extra close trigger behaves like the close button, with the same callback and sound.
        if (this._otherCloseEvent != null)
        {
            SetButtonCallback(this._otherCloseEvent.onClick, ref _otherCloseEventCallback,
                              () =>
                              {
                if (ClosePopupView(closeCallback))
                {
                    SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel, 1.0f, false);
                }
            });
        }
    }
    
	public void setDebugMessage(string _text)
	{
        //デバッグ表示（リリースの場合表示しない）
        if(debugTextLabel!=null && !isRelease)
        {
            // Shown only when isRelease is false. The label is switched on the first time a
            // message is set.
            debugTextLabel.gameObject.SetActive(true);
            debugTextLabel.text = _text;
        }
	}

	public void setTexture(Texture _texture)
	{
        if((this._texture) != null)
        {
		    this._texture.mainTexture = _texture;
            this._texture.MakePixelPerfect();
        }
	}
    
    public void setTextureDepth(int _depth)
    {
        if(_texture != null)
        {
            _texture.depth = _depth;
        }
    }

    /// <summary>
    /// Returns false only while closing is blocked. If a close is already running, the callback is
    /// queued and true is returned.
    /// </summary>
    public bool ClosePopupView(Action closeCallback = null)
    {
        if(!IsEnableClose())
            return false;
        if (closing)
        {
            if (closeCallback != null)
            {
                this.callbackClosed.Add(closeCallback);
            }
            return true;
        }
        if (popupViewEntity != null)
        {
            float sv;
            if (popupAnim != null)
            {
                sv = popupAnim.Current;
            }else{
                sv = 1.0f;
            }
            // The ease-in starts from the current value, so a popup interrupted while opening
            // shrinks from its partial height. For example, 0.6 goes to 0 over 0.2 s.
            if (sv > 0.0f)
            {
                popupAnim = new InterpolateUtil.EaseInf(sv, 0.0f, popupAnimTime);
                closing = true;
                if (closeCallback != null)
                {
                    this.callbackClosed.Add(closeCallback);
                }
                return true;
            }
        }
        // With no view, or with the value already at 0, the popup is hidden at once and the
        // callback runs synchronously.
        this.gameObject.SetActive(false);
        if (closeCallback != null)
        {
            closeCallback();
        }
        return true;
    }
}
