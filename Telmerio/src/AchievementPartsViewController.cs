/*
 * Fills one achievement row from a server achievement record. The row shows the title and content,
 * then either a difficulty display or the max-level object, the reward amount, and then either a
 * progress bar with "current/goal" text or the completed state. A completed row whose reward field
 * is 0 shows a claim button that plays the OK sound and runs the caller's callback. A completed
 * row with any other reward value shows the GET label instead.
 */
using UnityEngine;
using System;

public class AchievementPartsViewController : BaseBehaviour {

	// 달성 단계 ＥＦＦＩＳ
	[SerializeField]
	private GameObject	_levelMaxGameObject			= null;
	// 「◆◆의 단계」이펙트
	[SerializeField]
	private DisplayValue _displayValueScript		= null;
	// 업적 타이틀
	[SerializeField]
	private UILabel		_itemTextTitleLabel			= null;
	// 업적 내용
	[SerializeField]
	private UILabel 	_itemTextMainLabel			= null;
	// 업적 스크롤바
	[SerializeField]
	private UIScrollBar _achievementScrollbar		= null;
	// ◆/◆(업적 스크롤바 게이지)
	[SerializeField]
	private UILabel 	_achievementScrollbarLabel	= null;
	// x100
	[SerializeField]
	private UILabel 	_achievementRewordLabel		= null;
	// 보수 구조
	[SerializeField]
	private GameObject	_achieveRewordGroup			= null;
	// 선물 받기 버튼
	[SerializeField]
	private UIButton 	_getAchievementRewordButton	= null;
	// 「GET」문자
	[SerializeField]
	private UILabel		_achieveClearLabel			= null;

	/// <summary>
	/// isMaxDiff swaps the difficulty display for the max-level object, and isComplete hides the
	/// progress bar. callback is used only when isComplete is true and reward is 0; if it is null,
	/// the button is shown but gets no handler here.
	/// </summary>
	public void DisplayData (Action callback, Telmerio.Network.DataType.achievement achievementData, bool isMaxDiff, bool isComplete)
	{
		_itemTextTitleLabel.text = achievementData.name;
		_itemTextMainLabel.text = achievementData.content;

		if (isMaxDiff) {
			_levelMaxGameObject.SetActive (true);
			_displayValueScript.gameObject.SetActive (false);

		} else {
			_levelMaxGameObject.SetActive (false);
			_displayValueScript.gameObject.SetActive (true);
			_displayValueScript.SetValue (achievementData.difficulty);
		}



		// For example, a value of 100 gives "x 100".
		_achievementRewordLabel.text = string.Format ("x {0}", achievementData.value);

		if (isComplete) {
			_achievementScrollbar.gameObject.SetActive (false);
			_achievementScrollbarLabel.gameObject.SetActive (false);
		
			// A reward of 0 marks an unclaimed reward, which gets the button. Any other value
			// counts as claimed and shows the GET label.
			if (achievementData.reward == 0) {
				_getAchievementRewordButton.gameObject.SetActive (true);
				_achieveRewordGroup.gameObject.SetActive (true);
				_achieveClearLabel.gameObject.SetActive (false);


				if (callback != null) {
					// EventDelegate.Set replaces any existing onClick delegates, so calling
					// DisplayData again on the same row leaves only one handler.
					EventDelegate.Set (_getAchievementRewordButton.onClick, delegate() {

						SoundController.getInstance ().SoundPlay (SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
						callback ();
					});
				}
			
			} else {
				_achieveClearLabel.gameObject.SetActive (true);

				_getAchievementRewordButton.gameObject.SetActive (false);
				_achieveRewordGroup.gameObject.SetActive (true);
			}

		} else {

		
			_achieveClearLabel.gameObject.SetActive (false);
			_achieveRewordGroup.gameObject.SetActive (true);
			_achievementScrollbar.gameObject.SetActive (true);
			_achievementScrollbarLabel.gameObject.SetActive (true);
			_getAchievementRewordButton.gameObject.SetActive (false);

			// For example, current 3 and goal 8 give a bar size of 0.375 and the label "3/8".
			_achievementScrollbar.barSize = (float)achievementData.current / (float)achievementData.goal;
			_achievementScrollbarLabel.text = string.Format ("{0}/{1}", achievementData.current, achievementData.goal);

		}

	}

}
