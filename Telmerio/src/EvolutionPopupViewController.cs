/*
 * Confirmation popup for an evolution. DisplayText shows the before and after names and hooks the
 * submit, close and other-close buttons, each of which closes the popup with its callback and then
 * checks whether the evolution tutorial still needs finishing.
 */
using UnityEngine;

/// <summary>
/// 進化用の確認メッセージView用のコントローラー
/// </summary>
public class EvolutionPopupViewController : PopupViewController
{
	[SerializeField] 
	private UILabel _preEvolutionTelmerioNameLabel;					//! 進化前のゾイドの名前

	[SerializeField] 
	private UILabel _afterEvolutionTelmerioNameLabel;					//! 進化後のゾイドの名前



    /// <summary>
    /// Displays the text.
    /// </summary>
    /// <param name="preEvolutionTelmerioName">Pre evolution telmerio name.</param>
    /// <param name="afterEvolutionTelmerioName">After evolution telmerio name.</param>
    /// <param name="submitCallback">Submit callback.</param>
    /// <param name="closeCallback">Close callback.</param>
	public override void DisplayText(string preEvolutionTelmerioName, string afterEvolutionTelmerioName, System.Action submitCallback = null, System.Action closeCallback = null, NGUIText.Alignment textAlign = NGUIText.Alignment.Center)
	{
		// Names are ';'-separated records, and fields 0 and 2 are joined by a space, so "A;B;C"
		// shows as "A C". A name with fewer than three fields throws IndexOutOfRangeException.
		this._preEvolutionTelmerioNameLabel.text	= string.Format("{0} {1}", preEvolutionTelmerioName.Split(';')[0],  preEvolutionTelmerioName.Split(';')[2]).ToString();
		this._afterEvolutionTelmerioNameLabel.text = string.Format("{0} {1}", afterEvolutionTelmerioName.Split(';')[0], afterEvolutionTelmerioName.Split(';')[2]).ToString();

        // Each listener closes the popup first and then runs the tutorial check, so the check
        // follows every way out of the popup; the other-close path is the only one that plays no
        // sound.
        if (_submitButton != null)
        {
            EventDelegate.Add(_submitButton.onClick, () => 
            {
                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
                this.ClosePopupView(submitCallback);
                checkEvolutionTutorialFinish();
            });
        }
        if (_closeButton != null)
        {
            EventDelegate.Add(_closeButton.onClick, () => 
            {
                SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel);
                this.ClosePopupView(closeCallback);
                checkEvolutionTutorialFinish();
            });
        }
        if (_otherCloseEvent != null)
        {
            EventDelegate.Add(_otherCloseEvent.onClick, () => 
            {
                this.ClosePopupView(closeCallback);
                checkEvolutionTutorialFinish();
            });
        }
    }


	private void checkEvolutionTutorialFinish () {
		// A flag of 0 means the finish tutorial is still pending. The dialog event is sent right
		// after the texture is requested, while the touch-lock flag and the finish event wait for
		// the texture's callback.
		if (TutorialTools.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_EVOLUTION_FINISHED) == 0){
            TutorialTools.Instance.showTutorialTexture(TutorialTools.TUTORIAL_KEY_EVOLUTION_FINISHED, ()=>{
				TutorialTools.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_EVOLUTION_TOUCH_LOCK, null);
				TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTORIAL_EVOLUTION_FINISH, false);
            });
			TelmerioUtil.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_TUTRIAL_DIALOG_0120, true);
        }
	}
}
