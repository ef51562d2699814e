/*
 * Mission pause window. OpenWindow sets the mission name, clears the button highlight and shows
 * the object; CloseWindow hides it, and isOpen follows those two calls. CheckButtonPush maps a
 * pressed object to RETIRED, RETURNGAME or NON, and SettingFocusButton lights only the chosen
 * button. The caller handles the input itself.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class UIMissionPauseWindow : MonoBehaviour
{
	public enum BUTTON
	{
		NON,
		RETIRED,
		RETURNGAME,
	}

	[SerializeField] private MissionUIButton RetiredButton;
	[SerializeField] private MissionUIButton ReturnGameButton;
	[SerializeField] private UILabel MissionNameLabel;

	private bool _isOpen = false;
	public bool isOpen
	{
		get { return _isOpen; }
	}

	/// <summary>
	/// 開く(ハンティングではミッション名を出さない)
	/// </summary>
	public void OpenWindow(MissionVo _missionVo, bool _isHunting)
	{
		if (MissionNameLabel != null)
		{
			// The label is emptied for hunting and when no mission is given, so a null _missionVo
			// is accepted.
			MissionNameLabel.text = (_missionVo == null || _isHunting) ? string.Empty : _missionVo.mission_name;
		}
		SettingFocusButton(BUTTON.NON);
		gameObject.SetActive(true);
		_isOpen = true;
	}

	public void CloseWindow()
	{
		gameObject.SetActive(false);
		_isOpen = false;
	}

	/// <summary>
	/// 押されたオブジェクトがどのボタンか
	/// </summary>
	public BUTTON CheckButtonPush(GameObject _obj)
	{
		if (_obj == null)
		{
			return BUTTON.NON;
		}
		if (RetiredButton != null && _obj == RetiredButton.gameObject)
		{
			return BUTTON.RETIRED;
		}
		if (ReturnGameButton != null && _obj == ReturnGameButton.gameObject)
		{
			return BUTTON.RETURNGAME;
		}
		return BUTTON.NON;
	}

	/// <summary>
	/// 選んでいるボタンだけ点灯する
	/// </summary>
	public void SettingFocusButton(BUTTON _button)
	{
		if (RetiredButton != null)
		{
			RetiredButton.SettingButtonState(_button == BUTTON.RETIRED);
		}
		if (ReturnGameButton != null)
		{
			ReturnGameButton.SettingButtonState(_button == BUTTON.RETURNGAME);
		}
	}
}
