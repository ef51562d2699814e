/*
 * Builds and runs the top shop screen. Start sends a view event, then refreshes user info, then
 * fetches the limited-roulette flag, and only after that shows the limited label, fills the gold
 * and energy labels, wires the three top buttons and plays the in-animation. The shared
 * enable_touch flag blocks input until that chain ends and during each window-switch fade.
 * GameManager.shop_type decides which buy window is opened at once. Child windows call
 * updateUserData after a purchase to refresh this header and their own labels.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class ExecuteShop : MenuBehaviour
{		
	/// <summary>
	/// Input gate shared by the two tab buttons and BackToIsland: false while loading or fading,
	/// set back to true when that work completes.
	/// </summary>
	private bool enable_touch;
	[SerializeField] private UILabel _telmerioGoldCountLabel;
	[SerializeField] private UILabel _currentTelmerioNiumLabel;
	[SerializeField] private UILabel _maxTelmerioNiumLabel;
	
	[SerializeField] private UIButton _buyTelmerioGoldButton;
	[SerializeField] private UIButton _dilatationButton;
	[SerializeField] private UIButton _telmerioBuyButton;
	
	[SerializeField] private GameObject _topWindowGroup;
	[SerializeField] private GameObject _buyItemWindowGroup;
	[SerializeField] private GameObject _buyExtendWindowGroup;
	[SerializeField] private GameObject _buyRouletteWindowGroup;
	
	/// <summary>
	/// Created lazily inside the first user-info callback in Start.
	/// </summary>
	private ShopVo _shopVo;

    protected override void Awake()
    {
		base.Awake();
    }

    void Start()
	{
        // PT Event
		SingletonMonoBehaviour <TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_SHOP_MAIN_VIEW, false);
		
		enable_touch = false;
		// The nested callbacks fix the order: user info first, then the limited-roulette flag,
		// then the view setup. enable_touch only becomes true at the very end.
		SingletonMonoBehaviour <UserDatas>.Instance.UpdateUserInformation(() =>
		{
			if (_shopVo == null)
			{
				_shopVo = new ShopVo();
			}
			
			_shopVo.GetLimitedRoulete(() =>
			{
				// The label shows only when limited_roulette is exactly 1.
				SettingLimitedText(_shopVo.limited_roulette == 1);
				ApiCallback();
				
				StartSceneInAnimation();
				enable_touch = true;
			});
		});

		// Runs straight away rather than inside the callbacks, so the chosen window is active
		// before the data arrives. Other shop types leave all three groups as the scene sets them.
		switch (SingletonMonoBehaviour<GameManager>.Instance.shop_type)
		{
		case GameManager.ShopType.General:
			SingletonMonoBehaviour<GameManager>.Instance.KeepFadeOutOnChangeScene();
			_buyItemWindowGroup.SetActive(true);
			break;
		case GameManager.ShopType.Hanger:
			SingletonMonoBehaviour<GameManager>.Instance.KeepFadeOutOnChangeScene();
			_buyExtendWindowGroup.SetActive(true);
			break;
		}
	}
	
	private void SettingLimitedText(bool limitedTextActive)
	{
		// The label must sit at exactly this hierarchy path for GameObject.Find to locate it.
		GameObject.Find("2DUI Root/Camera/TopWindowGroup/TelmerioBuyGroup/LimitedText").gameObject.SetActive(limitedTextActive);
	}
	
	private void ConnectionApi()
	{
		SingletonMonoBehaviour <UserDatas>.Instance.UpdateUserInformation(ApiCallback);
	}

    /// <summary>
    /// Asks the server for fresh user info, then relabels this header and both buy windows from the
    /// same data.
    /// </summary>
    public void updateUserData()
    {
        SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(() =>
        {
            UpdateUserDataView();
            ShopBuyWindowController buywindow = _buyItemWindowGroup.GetComponent<ShopBuyWindowController>();
            buywindow.UpdateUserDataView();

            ShopBuyHangarSlotWindowController extendwindow = _buyExtendWindowGroup.GetComponent<ShopBuyHangarSlotWindowController>();
            extendwindow.UpdateUserDataView();
        });
    }
	
	/// <summary>
	/// Runs after the first header fill. Each tab handler returns early while enable_touch is false
	/// and sets it again from the fade's completion callback, so a second tap during a 0.3 s fade
	/// cannot start an overlapping switch.
	/// </summary>
	private void ApiCallback()
	{
		UpdateUserDataView();
		
		EventDelegate.Add(_buyTelmerioGoldButton.onClick, delegate()
		{
			if(!enable_touch)
			{
				return;
			}
			
			enable_touch = false;
			SingletonMonoBehaviour<GameManager>.Instance.FadeOut(0.3f, () =>
			{
				// Exactly one of the three windows is left active.
				_buyItemWindowGroup.SetActive(true);
				_buyExtendWindowGroup.SetActive(false);
				_buyRouletteWindowGroup.SetActive(false);
				
				enable_touch = true;
			});
		});
		
		EventDelegate.Add(_dilatationButton.onClick, delegate()
		{
			if(!enable_touch)
			{
				return;
			}
			
			enable_touch = false;
			SingletonMonoBehaviour<GameManager>.Instance.FadeOut(0.3f, () =>
			{
				_buyItemWindowGroup.SetActive(false);
				_buyExtendWindowGroup.SetActive(true);
				_buyRouletteWindowGroup.SetActive(false);

				enable_touch = true;
			});
		});
		
		EventDelegate.Add(_telmerioBuyButton.onClick, delegate()
		{
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("GachaTelmerio");
		});
	}
	
	private void UpdateUserDataView()
	{
		// user_info keeps gold and max_energy as strings. long.Parse throws on null, empty or
		// non-numeric text, and throws OverflowException past the long range.
		long userDataTelmerioGold = long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold);
		long userDateMaxTelmerioNium = long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy);
		
		_telmerioGoldCountLabel.text = TelmerioUtil.getLimitOverCheckedStringTelmerioGold(userDataTelmerioGold);
		_currentTelmerioNiumLabel.text = string.Format("{0:#,0} /", SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy);
		// "#,0" groups thousands by the current culture, e.g. 12345 becomes "12,345".
		_maxTelmerioNiumLabel.text = string.Format("{0:#,0}", userDateMaxTelmerioNium);
	}

	/// <summary>
	/// Ignored until loading finishes, and while a tab fade is running.
	/// </summary>
	public void BackToIsland(){
		if(enable_touch)
			SingletonMonoBehaviour<GameManager>.Instance.GotoNextScene("Island");
	}
}
