/*
 * Shows the outcome of a hunting battle in a popup built from TelmerioUtil's stored mission detail
 * and result data, and sends the player to the ShieldTelmerioSetting scene from either popup
 * button. The panel stays transparent while Start builds the text, and leaving the scene stops all
 * sound and unloads the result BGM.
 */
using UnityEngine;

public class ExecuteHuntingResult : BaseBehaviour {
	public UILabel _ResultDetail;

	public UIPanel _ResultPanel;

	public PopupViewController _popup;

	void Start()
	{
		// The panel is hidden while parseDatas builds and shows the popup, then made visible in
		// the same frame.
		_ResultPanel.alpha = 0;
		parseDatas();
		_ResultPanel.alpha = 1;
	}
	
	/// <summary>
	/// 消滅したら呼び出す
	/// </summary>
	public void OnDestroy() {
		SoundController.getInstance().AllSoundStop();
		SoundController.getInstance().unLoadResource(SoundController.SOUND.BGM_Result);
	}
	
	// Update is called once per frame
	void Update () {

	}
	

	
	private void parseDatas() {
		CmnSystem.DebugLog(0, "[ ExecuteHuntingResult ] IslandName:" + TelmerioUtil.Instance._missionDetailVo.island_info.name);
		
		CmnSystem.DebugLog(0, "[ ExecuteHuntingResult ] RateLase:" + TelmerioUtil.Instance._resultVo.last_rate + " RateNew:" + TelmerioUtil.Instance._resultVo.new_rate);
		bool winOrLose;
		// A rise in rate is a win and a drop is a loss, e.g. 1500 to 1520 wins. When the rate is
		// unchanged, only a last_rate of 9999 counts as a win.
		if (TelmerioUtil.Instance._resultVo.last_rate < TelmerioUtil.Instance._resultVo.new_rate) {
			winOrLose = true;
		} else if (TelmerioUtil.Instance._resultVo.last_rate > TelmerioUtil.Instance._resultVo.new_rate) {
			winOrLose = false;
		} else if (TelmerioUtil.Instance._resultVo.last_rate == 9999) {
			winOrLose = true;
		} else {
			winOrLose = false;
		}
		

		
		string resultText = string.Format(Localization.Get("HUNTING_RESULT_MESSAGE"),
		                                  (winOrLose) ? Localization.Get("HUNTING_RESULT_WIN") : Localization.Get("HUNTING_RESULT_LOSE"),
		                                  TelmerioUtil.Instance._missionDetailVo.target_info.target_name,

		                                  TelmerioUtil.Instance._resultVo.last_rate ,
		                                  TelmerioUtil.Instance._resultVo.new_rate );
		
		// Only a win appends the reward item name and count; any other result appends the
		// no-reward text.
		if (winOrLose) {
			resultText += "\n" + string.Format(Localization.Get("HUNTING_INFORMATION_ISLAND_REWARD"),
			                                   TelmerioUtil.Instance._resultVo.reward_datas.item_name,
			                                   TelmerioUtil.Instance._resultVo.reward_datas.num);
			                                   
			                             
		} else {
			resultText += "\n" + Localization.Get("HUNTING_RESULT_NOREWARD");
		}
		

		// The true flag includes inactive labels, since the popup object is activated only
		// afterwards.
		UILabel[] texts = _popup.gameObject.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel text in texts) {
			if (text.name == "MainTitleLabel") {
				// MainTitleLabelを2行にしたいので、PopupViewControllerのコード曲げるのが嫌でここで調節
				text.gameObject.transform.localPosition = new Vector3(0, 158, 0);
				text.fontSize = 30;
			} else if (text.name == "SubTitleLabel") {
				// Adds line spacing to the subtitle label for the multi-line result text.
				text.spacingY = 10;
			}
		}
		_popup.gameObject.SetActive(true);
		// ポップアップ
		this._popup.DisplayText(string.Format(Localization.Get("HUNTING_RESULT_TITLE"),
		                                      TelmerioUtil.Instance._missionDetailVo.target_info.target_island_name),
		                        resultText,
		                        () => {
			// Confirm and close both go to ShieldTelmerioSetting, and only confirm plays the OK
			// sound.
			PlayOKSE();
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("ShieldTelmerioSetting");
		}, () => {
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("ShieldTelmerioSetting");
		}, NGUIText.Alignment.Left);
	}
}
