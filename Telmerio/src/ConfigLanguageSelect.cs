/*
 * One language entry in the selection popup. Clicking it saves the language, sends it to the
 * server and shows a confirmation, and each frame its highlight follows the current setting.
 */
using UnityEngine;


/// <summary>
/// Holds the index and display text of one language, as built in ExecuteConfig.Start.
/// </summary>
public class ConfigLanguageSelectContainer
{
	public int _languageIndex;
	public string _text;
}

public class ConfigLanguageSelect : MonoBehaviour {

	public GameObject _parentPopupWindow;
	public UILabel _languageLabel;
	public UISprite _ButtonSprite;
    public int _languageIndex;
	public ConfigLanguageSelectContainer _dataContainer = new ConfigLanguageSelectContainer();

	void OnClick()
	{
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f);
		    if( _parentPopupWindow != null ) {
			    Destroy(_parentPopupWindow);
		    }

            ConfigData.SetLanguage(_languageIndex, true);

            // Localization has just been switched, so this message is formatted in the new
            // language with this row's label inserted.
            AlertManager.Instance.DisplayNormalPopup(string.Format(Localization.Get("CONFIG_LANGUAGE_DESIDE_INFOMATION"), _languageLabel.text),
                                                     null,
                                                     null,
                                                     "NormalPopupView_B",
                                                     PopupViewController.ButtonType.OK);
	}

	void Update()
	{
		// Enabled only on the row whose index equals the saved language, so the highlight moves as
		// soon as the setting changes.
		_ButtonSprite.enabled = (ConfigData.Language == _languageIndex);
	}
}
