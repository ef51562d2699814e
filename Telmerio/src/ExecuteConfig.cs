/*
 * Controller for the config screen. It builds the language list for the selection popup, shows the
 * current language, toggles push notifications, and offers access-token deletion. Push state lives
 * in PlayerPrefs under PushUseSetting. PushSetting applies that state to the FelloPush component
 * on the "_FelloPush" object, and it runs at Start and after every toggle.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExecuteConfig : MenuBehaviour
{
	public UIButton _ChangeLanguageButton;

    public UISprite _SESlideLever;
    public UISprite _BGMSlideLever;

    public UILabel _SelectedLanguage;

	public UIButton _PushButton;
	public UILabel _PushButtonLabel;

	/// <summary>
	/// Filled once in Start, so display texts are resolved in the language active at that time.
	/// </summary>
	List<ConfigLanguageSelectContainer> _languageList = new List<ConfigLanguageSelectContainer>();

	/// <summary>
	/// Indexed by language index, so the order must match ConfigData.CONFIG_LANGUAGE.
	/// </summary>
	string[] _localizationKeys = { 
		"CONFIG_LANGUAGE_JAPANESE",
		"CONFIG_LANGUAGE_ENGLISH",
		"CONFIG_LANGUAGE_FRENCH",
		"CONFIG_LANGUAGE_ITALIAN",
		"CONFIG_LANGUAGE_GERMAN",
		"CONFIG_LANGUAGE_SPANISH",
		"CONFIG_LANGUAGE_CHINESE_SIMPLIFIED",
		"CONFIG_LANGUAGE_CHINESE_TRADITIONAL",
		"CONFIG_LANGUAGE_KOREAN"
	};

	//---------------------------------//
	
	public void Start()
	{
		int count = 0;
		
		// Adds one entry per language code, pairing the index count with its localized name.
		// _localizationKeys must have at least as many entries.
		foreach( string str in ConfigData.CONFIG_LANGUAGE_CODE)
		{
			ConfigLanguageSelectContainer set_data =new ConfigLanguageSelectContainer();
            set_data._languageIndex = count;
            set_data._text = Localization.Get(_localizationKeys[count]);
			
			_languageList.Add(set_data);
			
			count++;
		}

		PushSetting();

		StartSceneInAnimation();
	}

	// キー入力などの場合Updateで定義.
	// 初期化時にNGUIのparentを取得して設定をするため初期化順を制御出来ないため.

	public override void UpdateMain()
	{
		// Refreshed every frame so the label follows a language chosen in the popup.
		_SelectedLanguage.text = Localization.Get(_localizationKeys[ConfigData.Language]);
	}

	/// <summary>
	/// 言語選択ポップアップを表示　
	/// </summary>
	public void OnClickLanguageSelect()
	{
		AlertManager.Instance.DisplayLanguageSelectPopup(_languageList, string.Empty, () =>
		{
		});
	}

	/// <summary>
	/// アクセス認証削除ボタン　
	/// </summary>
	public void OnClickDeleteAccessToken()
	{
		GameObject parent = null;
		// The popups are attached to the UIRoot named "UI Root"; if none exists, parent stays
		// null.
		foreach (UIRoot uiRoot in UIRoot.list) {
			if( uiRoot.gameObject.name == "UI Root" ) {
				parent = uiRoot.gameObject;
				break;
			}
		}
		NomalPopupViewContloller01 popup = NGUITools.AddChild(parent, Resources.Load<GameObject>("Prefabs/Popup/NomalPopup_01")).GetComponent<NomalPopupViewContloller01>();
		// The confirmation popup is destroyed whichever button is pressed. Only submit deletes the
		// token and opens a second popup, which destroys itself when closed.
		popup.ShowPopupView((bool isSubmit) => 
		{
			if( isSubmit )  {
				//認証削除を行う
				GCConnector.Instance.DeleteAccessToken();
				//削除完了のポップアップを表示する
				NomalPopupViewContloller01 info = NGUITools.AddChild(parent, Resources.Load<GameObject>("Prefabs/Popup/NomalPopup_01")).GetComponent<NomalPopupViewContloller01>();
				info.ShowPopupView((bool isOKCancel) => 
				{
					GameObject.Destroy(info.gameObject);
				},Localization.Get("CONFIG_DEL_ACCESSTOKEN_DIALOG_CONF_TEXT"));
			}
			GameObject.Destroy(popup.gameObject);
		},Localization.Get("CONFIG_DEL_ACCESSTOKEN_DIALOG_TEXT"));
	}

	/// <summary>
	/// Pushボタン　
	/// </summary>
	public void OnClickPushButton()
	{
		// PushをON/OFFする.
		if(PlayerPrefs.GetInt("PushUseSetting") == 0){
			// A missing key reads as 0, so the first toggle turns push on.
			PlayerPrefs.SetInt("PushUseSetting", 1);
		}else{
			PlayerPrefs.SetInt("PushUseSetting", 0);
		}
		PushSetting();
	}

	private void PushSetting(){
		//Pushの初期設定処理
		GameObject fello_obj = GameObject.Find("_FelloPush");
		if(fello_obj == null){
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ ExecuteConfig ] FelloObject find error. Plese create \"_FelloPush\".");
		}
		FelloPush fello = fello_obj.GetComponent<FelloPush>();
		if(fello == null){
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ ExecuteConfig ] FelloPush component get error. Plese \"_FelloPush\" add component \"FelloPush\".");
		}

		// Runs on first launch only: it marks setup as done and enables push by default.
		if(!PlayerPrefs.HasKey("InitialFelloSetting")){
			// 初期設定フラグ　/ アプリ初期設定時、Push通知をON.
			PlayerPrefs.SetInt("InitialFelloSetting", 1);
			PlayerPrefs.SetInt("PushUseSetting", 1);
			fello.SetNotificationsEnabled(true);
		}

		// Push通知のON/OFFチェック.
		int pushUseSetting = PlayerPrefs.GetInt("PushUseSetting");
		// A value of 0 means off and shows a gray button; any other value counts as on for the
		// label.
		if(pushUseSetting == 0){
			_PushButton.defaultColor = Color.gray;
			_PushButtonLabel.text = Localization.Get("CONFIG_PUSH_CHANGE_OFF");
		}else{
			_PushButton.defaultColor = Color.white;
			_PushButtonLabel.text = Localization.Get("CONFIG_PUSH_CHANGE_ON");
		}

		// フラグチェック.
		//PushONの場合はTrue、OFFの場合はFalseで取得.
		fello.SetNotificationsEnabled(pushUseSetting == 1);
	}
}
