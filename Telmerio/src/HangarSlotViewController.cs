/*
 * Drives a horizontal carousel of hangar slot icons. Unlocked entries of a hangar dictionary are
 * copied into a list, drawn into a pool of icon objects, and arranged so the selected hangar sits
 * raised at the center. Two arrays carry the layout: listIconIndex maps each icon object to a
 * hangar list index, and listIconShow maps each screen position to an icon object, so getIconPos
 * and the lookup helpers must read both together. Clicking a slot turns its distance from the
 * center into a signed step count; the new hangar is reported to ExecuteHanger, then the icons
 * tween one position per step, with each tween's completion triggering the next step. With five or
 * more hangars only seven icons are used, and the icon wrapping off one end is rebound to the next
 * hangar before it slides in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Telmerio.Network.DataType;

/// <summary>
/// アイコンボタン用のデータ
/// </summary>
public class HangarSlotButtonWork : MonoBehaviour
{
    /// <summary>
    /// Icon index (position in iconList) of the slot this button belongs to; written in
    /// setIconSprite and read back by OnClickSlot.
    /// </summary>
    public long index;
}

public class HangarListViewContloller : MonoBehaviour
{
    /// <summary>
    /// Joined with _iconPrefix and formatted with player_id in CoLoadIconAsync; D6 zero-pads to six
    /// digits, so player_id 123 gives "Textures/Common/ModelIcon/modelicon_000123".
    /// </summary>
    private string _resourcePath = "Textures/Common/ModelIcon/";
    private string _iconPrefix = "modelicon_{0:D6}";
    /// <summary>
    /// Seconds for one single-position tween; a rotation of n positions runs n of these back to
    /// back.
    /// </summary>
    private const float rotationTime = 0.2f;
    /// <summary>
    /// When false, slot buttons get no click handler and icons off the center are disabled, so the
    /// carousel cannot be rotated by clicking.
    /// </summary>
    private bool enableButton = true;

	[SerializeField]
	private List<GameObject> nextList;
	[SerializeField]
	private List<GameObject> prevList;
	[SerializeField]
	private GameObject current;
	/// <summary>
	/// Pool of icon objects whose order defines icon indices; it needs one entry per unlocked
	/// hangar below five hangars, and seven entries otherwise.
	/// </summary>
	[SerializeField]
	private List<GameObject> iconList;
	[SerializeField]
	private UIButton addEngineerButton;
	[SerializeField]
	private UILabel currentSlotInformation;
	private ExecuteHanger _executeHanger;
	private PopupViewController _popupController;

    /// <summary>
    /// Unlocked hangars in the dictionary's enumeration order; indices into this list are what
    /// listIconIndex stores.
    /// </summary>
    private List<KeyValuePair<long, HangarUserPlayerData>> listHanger;
    /// <summary>
    /// Icon index to hangar list index. Below five hangars it is the identity; with five or more it
    /// is rewritten as icons wrap around.
    /// </summary>
    private int[] listIconIndex;
    /// <summary>
    /// Screen position to icon index, position 0 being leftmost; rotation only permutes this array
    /// cyclically.
    /// </summary>
    private int[] listIconShow;
	/// <summary>
	/// Pending rotation steps: negative shifts icons right, positive left, and each step moves the
	/// value one toward zero.
	/// </summary>
	private int rotationHanger;
    /// <summary>
    /// Nine x slots; the visible ones start at offset 4, 3 or 1 depending on the hangar count,
    /// while entries 0 and 8 lie beyond the seven-icon layout and are the start points for icons
    /// entering from either end.
    /// </summary>
    static private float[] iconx = new float[]{ -960f, -730f, -500f, -270f, 0f, 270f, 500f, 730f, 960f};

	/// <summary>
	/// Rebuilds the carousel, with index the hangar key to center and _dic the full hangar
	/// dictionary. It must run before any rotation or lookup, since the other methods read
	/// listHanger, listIconIndex and listIconShow.
	/// </summary>
	public void Init(ExecuteHanger _executeHanger, PopupViewController _popupController, long index, Dictionary<long, HangarUserPlayerData> _dic, bool enableButton_)
	{
		// All icons are hidden first; setIcon reactivates only those it fills, so surplus pool
		// entries stay hidden.
		foreach (GameObject icon in iconList)
		{
			icon.SetActive(false);
		}

        this._popupController = _popupController;
		this._executeHanger = _executeHanger;
		enableButton = enableButton_;

        int selected = -1;
        listHanger = new List<KeyValuePair<long, HangarUserPlayerData>>();
        foreach (KeyValuePair<long, HangarUserPlayerData> pair in _dic)
        {
            // Locked hangars never enter the carousel; if index is locked or absent, selected
            // stays -1.
            if(pair.Value.lock_status != "unlocked")
            {
                continue;
            }

            listHanger.Add(pair);
            if (pair.Key == index)
            {
                // selected is a position in listHanger, not the dictionary key.
                selected = listHanger.Count - 1;
            }
        }
        // Below five hangars every hangar gets its own icon, and rotation only reorders positions.
        if(listHanger.Count < 5)
        {
            listIconIndex = new int[listHanger.Count];
            for (int i = 0; i < listHanger.Count; i++)
            {
                listIconIndex[i] = i;
            }

            // Offset from the selected hangar to the leftmost position, chosen so the selected
            // icon lands on the center that GetShowingIndexOfCurrent returns (0 for one or two
            // hangars, 1 for three or four).
            int show = 0;
            if (listHanger.Count==1 || listHanger.Count == 2)
            {
                show = 0;
            }
            else if(listHanger.Count == 3 || listHanger.Count == 4)
            {
                show = -1;
            }
            else
            {
                show = -2;
            }
            listIconShow = new int[listIconIndex.Length];
            for(int i = 0; i < listHanger.Count; i++)
            {
                // Example: three hangars, selected 2 and show -1 give 1, 2, then 3 wrapped to 0,
                // so listIconShow is [1, 2, 0] and the center position 1 holds icon 2.
                int index2 = selected + show + i;
                if (index2 < 0)
                {
                    index2 += listHanger.Count;
                }
                else if (index2 >= listHanger.Count)
                {
                    index2 -= listHanger.Count;
                }
                listIconShow[i] = index2;
            }
            for (int i = 0; i < listHanger.Count; i++)
            {
                setIcon(i, listHanger[i]);
            }
        }
        else
        {
            // Five or more hangars: seven icons show a window of hangars centered on position 3,
            // and listIconShow starts as the identity.
            listIconIndex = new int[7];
            listIconShow = new int[listIconIndex.Length];
            for (int i = 0; i < 7; i++)
            {
                // Example: six hangars with selected 0 give hangar indices [3, 4, 5, 0, 1, 2, 3];
                // the same hangar can sit on both ends.
                int index2 = selected + i - 3;
                if (index2 < 0)
                {
                    index2 += listHanger.Count;
                }
                else if (index2 >= listHanger.Count)
                {
                    index2 -= listHanger.Count;
                }
                listIconIndex[i] = index2;
                listIconShow[i] = i;
                setIcon(i, listHanger[index2]);
            }
        }
        // Icons snap into place here without tweening.
        for (int i = 0; i < listIconIndex.Length; i++)
        {
            iconList[i].transform.localPosition = getIconPos(i);
        }
        

        setCurrentSlotInformation (_dic);		
	}

    /// <summary>
    /// Screen coordinates for an icon object: its position in listIconShow plus a count-dependent
    /// base picks an entry in iconx, and the center position is lifted 20 units. Throws if the icon
    /// is not in listIconShow.
    /// </summary>
    private Vector3 getIconPos(int index)
    {
        int s_index = System.Array.IndexOf(listIconShow, index);
        if (s_index < 0)
        {
            throw new UnityException("Invalid icon index : " + index);
        }
        bool center = false;
        int i;
        // The bases keep the center at iconx[4] (x 0): one or two hangars use x 0 and 270, three
        // or four use -270 to 500, and five or more use -730 to 730.
        if (listHanger.Count == 1 || listHanger.Count == 2)
        {
            i = 4;
            if (s_index == 0)
            {
                center = true;
            }
        }
        else if(listHanger.Count == 3 || listHanger.Count == 4)
        {
            i = 3;
            if (s_index == 1)
            {
                center = true;
            }
        }
        else
        {
            i = 1;
            if (s_index == 3)
            {
                center = true;
            }
        }
        // Example: with four hangars, s_index 2 gives iconx[5] = 270 at y -271, while s_index 1
        // gives x 0 at y -251.
        float x = iconx[i + s_index];
        float y = -271;
        if(center)
        {
            y += 20f;
        }
        return new Vector3(x, y, 0);
    }
    // 指定アイコンの表示位置を検出
    private int FindShowingIndexFromIndex(int iconi)
    {
        return System.Array.IndexOf(listIconShow, iconi);
    }   
    // 指定ハンガーの表示位置を検出
    private int FindShowingIndexFromNumber(long number)
    {
        // Chains the two lookups, hangar key to icon and then icon to screen position; -1 passes
        // through when either is absent.
        int i = FindIconIndexFromNumber(number);
        return FindShowingIndexFromIndex(i);
    }
    // 指定ハンガーのアイコンインデックスを検出
    private int FindIconIndexFromNumber(long number)
    {
        // -1 when the key is not in listHanger, and IndexOf then also yields -1. With seven icons
        // a hangar may appear on two icons, and the first icon index wins.
        int i = listHanger.FindIndex(0, (KeyValuePair<long, HangarUserPlayerData> elem) => {
            return (elem.Key == number);
        });
        return System.Array.IndexOf(listIconIndex,i);
    }
    // 選択中アイコンの表示位置を取得
    private int GetShowingIndexOfCurrent()
    {
        // Must match the center offsets used in Init and getIconPos.
        if (listHanger.Count == 1 || listHanger.Count == 2)
        {
            return 0;
        }
        else if (listHanger.Count == 3 || listHanger.Count == 4)
        {
            return 1;
        }
        else
        {
            return 3;
        }
    }
    // 選択中ハンガーのインデックスを取得
    private int GetHangerIndexOfCurrent()
    {        
        int index = GetShowingIndexOfCurrent();
        // Center position, then the icon at that position, then the hangar list index that icon
        // shows.
        return listIconIndex[listIconShow[index]];
    }
    // 選択中ハンガーのハンガー番号を検出
    private long GetCurrentHangerNumber()
    {
        int index = GetHangerIndexOfCurrent();
        return listHanger[index].Key;
    }

    private void setCurrentSlotInformation(Dictionary<long, HangarUserPlayerData> _dic)
    {
        // Counts unlocked hangars (num) and those with a player assigned (slot); locked entries
        // count toward neither.
        int num = 0;
        int slot = 0;
        foreach (var data in _dic)
		{
			if (data.Value.lock_status != "unlocked")
				continue;
			num++;
			if (data.Value.player_id != 0)
				slot++;
		}

		addEngineerButton.isEnabled = true;
		// Reaching MAX_HANGERS unlocked slots disables adding; the flag is reset to true just
		// before, so it always reflects the current dictionary.
		if (num >= HangerVo.MAX_HANGERS)
		{
			addEngineerButton.isEnabled = false;
		}

		if (SingletonMonoBehaviour<TutorialTools>.Instance.isTutorialSequenceON(TutorialTools.TUTORIAL_KEY_TRANSACTION_SEQUENDCE_EVOLUTION))
		{
			addEngineerButton.isEnabled = false;
		}

		// Example: five unlocked and three occupied give "3" followed by "/5" passed through
		// ToCyan.
		currentSlotInformation.text = string.Format("{0}{1}", slot, ("/" + num).ToCyan());	
    }



    /// <summary>
    /// Each step runs only inside the previous step's callback: refresh user info, fetch the unlock
    /// cost, confirm with the player, then unlock. HangerVo's errcode is read after each call to
    /// choose the branch.
    /// </summary>
    public void OnAddEngineerButton()
    {
		SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(delegate () 
		{
			SingletonMonoBehaviour<HangerVo>.Instance.GetUnlockHangarCostExecute(delegate () 
			{
			    // errcode 1 from the cost request shows the alert popup and ends the flow before
			    // any confirmation.
			    if (SingletonMonoBehaviour<HangerVo>.Instance.errcode == 1)
			    {
			        SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraviaAlertPopup(Localization.Get("TORRAVIA_INFO_TEXT"), delegate ()  {}, delegate () {}, delegate () {});
			        return;
			    }

			    // The confirmation text gets the cost and the player's gold parsed as a long; only
			    // the OK callback goes on to the unlock request.
			    SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format(Localization.Get("TEXT_90801"),SingletonMonoBehaviour<HangerVo>.Instance.unlockHangarCost, long.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold)), delegate ()
							{
				SingletonMonoBehaviour<HangerVo>.Instance.UnlockHangarExecute(delegate () 
				{
					// errcode 1 after unlocking opens a popup whose shop button goes to the
					// general shop; errcode 2 shows the alert; any other value is treated as
					// success.
					if (SingletonMonoBehaviour<HangerVo>.Instance.errcode == 1)
					{
						SingletonMonoBehaviour<AlertManager>.Instance.DisplayNormalPopup(string.Format(Localization.Get("TEXT_91101"), SingletonMonoBehaviour<HangerVo>.Instance.unlockHangarCost, SingletonMonoBehaviour<UserDatas>.Instance.user_info.gold), delegate ()//エコル不足
								{
							SingletonMonoBehaviour<GameManager>.Instance.GotoShopScene(GameManager.ShopType.General);
						},
							delegate () 
							{
						}, "NormalPopupView_A", PopupViewController.ButtonType.SHOP, true);
					}
					else if (SingletonMonoBehaviour<HangerVo>.Instance.errcode == 2)
					{
						SingletonMonoBehaviour<AlertManager>.Instance.DisplayTorraviaAlertPopup(Localization.Get("TORRAVIA_INFO_TEXT"), null, null, null);
						return;
					}
					else
					{
						// On success ExecuteHanger.ConnectionAPI runs and the hangar-add event is
						// sent through TelmerioUtil.
						_executeHanger.ConnectionAPI();
						SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_HANGAR_ADD, false);
					}
				}, UserSaveData.GetSessionId());
			}
						, delegate () {}, "NormalPopupView_A", PopupViewController.ButtonType.OK, true);
			}, UserSaveData.GetSessionId());
		});
    }

    public void UpdateIcon(long hangerNumber)
    {
        // Redraws the icon showing the given hangar from the entry held in listHanger; when a
        // hangar sits on both ends, only the first icon found is redrawn.
        int index = FindIconIndexFromNumber(hangerNumber);
        for(int i = 0; i<listHanger.Count;i++)
        {            
            if(listHanger[i].Key == hangerNumber)
            {
                setIcon(index, listHanger[i]);
                break;
            }
        }
    }

    private void setIcon(int index, KeyValuePair<long, HangarUserPlayerData> data)
    {
        GameObject v = iconList[index];
        v.SetActive(true);
        // Components are gathered once here; the label search includes inactive children, while
        // the texture and sprite searches cover active ones only.
        UITexture[] ts = v.GetComponentsInChildren<UITexture>();
        UISprite[] ss = v.GetComponentsInChildren<UISprite>();
        UILabel[] ls = v.GetComponentsInChildren<UILabel>(true);

        foreach (var t in ts)
        {
            t.mainTexture = null;
            t.fixedAspect = true;
            if (t.name == "TelmerioIcon")
            {
                // An earlier "stars" object found through this icon's hierarchy path is destroyed
                // first, so a redraw does not leave the old one in place.
                var stars = GameObject.Find(t.gameObject.transform.parent.parent.name + "/" + t.gameObject.transform.parent.name + "/" + t.gameObject.name + "/stars");
                if (stars != null)
                {
                    Destroy(stars);
                }


                if (data.Value.player_id != 0)
                {
                    // Occupied slot: the texture loads asynchronously, and setIconSprite runs only
                    // from the load callback, so frame and gear sprites update after the texture
                    // arrives.
                    StartCoroutine(CoLoadIconAsync(index, v, data, t));
                    // The hint marker shows only during the guardian-setting tutorial after
                    // returning from ShieldTelmerioSetting. Within that, it marks every occupied slot
                    // that is not the leader.
                    if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_READY) == 1
                            && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER01) == 0
                            && SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName == "ShieldTelmerioSetting")
                    {
                        if (data.Value.isLeader != "True")
                        {
                            t.gameObject.GetComponentInChildren<UISprite>().enabled = true;
                        }
                        else
                        {
                            t.gameObject.GetComponentInChildren<UISprite>().enabled = false;
                        }
                    }

                    SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar(data.Value.star, t.gameObject, new Vector3(0, -32, 0), 20);
                }
                else
                {
                    // Empty slot: there is no texture to wait for, so the sprites are set
                    // immediately.
                    setIconSprite(index, v, data);
                    
                    if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER01) == 0
                            && SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName == "ShieldTelmerioSetting")
                    {
                        t.gameObject.GetComponentInChildren<UISprite>().enabled = false;
                    }
                }
                // Only the first child texture named TelmerioIcon is handled.
                break;
            }
        }
        foreach (var s in ss)
        {
            if (s.name == "GuardianStatus")
            {
				// Base state: occupied slots show the non-guardian badge and empty slots none; the
				// checks below may overwrite it.
				if (data.Value.player_id != 0) {
					s.spriteName = "hanger_thumbnail_notguardian";
				} else {
					s.spriteName = null;
				}
                // The leader badge takes priority; otherwise the island data is scanned for a
                // guardian whose player_no equals this hangar's id.
                if (data.Value.isLeader == "True")
                {
                    s.spriteName = "hanger_thumbnail_leader";
                }
                else
                {
                    // The break leaves only the inner loop, so when several islands list this
                    // hangar the last match sets the badge, as "hanger_thumbnail_" followed by
                    // that island id.
                    foreach (shieldIslandData iDataWork in SingletonMonoBehaviour<Telmerio.HuntingVo.ShieldIslandDataVo>.Instance.Result_HuntingPrepare.island_info)
                    {
                        if (iDataWork.guardians_info.Length > 0)
                        {
                            foreach (shieldIslandTelmerioData zDataWork in iDataWork.guardians_info)
                            {
                                if(zDataWork.player_no == data.Value.id)
                                {
                                    s.spriteName = "hanger_thumbnail_" + iDataWork.id;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        foreach (var l in ls)
        {
            if (l.name == "Level")
            {
                // Empty slots show no level and a fully transparent backing sprite on the label's
                // parent.
                l.text = string.Empty;
                l.parent.gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 0);
                if (data.Value.player_id != 0)
                {
                    // {0:00} pads to two digits, so level 7 shows "Lv 07".
                    l.text = string.Format("Lv {0:00}", data.Value.level);
                    l.parent.gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, 255);
                }
            }
        }
    }

    private IEnumerator CoLoadIconAsync(int index, GameObject _v, KeyValuePair<long, HangarUserPlayerData> data, UITexture texture)
    {
        string _path = _resourcePath + _iconPrefix;
        SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(string.Format(_path, data.Value.player_id), (Object bundleObj) =>
		{
		    texture.mainTexture = bundleObj as Texture;
            setIconSprite(index, _v, data);
		});
        // The coroutine yields once; the texture arrives through LoadResource's callback, not
        // through this coroutine.
        yield return null;
    }

    private void setIconSprite(int index, GameObject _v, KeyValuePair<long, HangarUserPlayerData> data)
    {
        // index is the icon index, which is stored on the slot button for OnClickSlot.
        UISprite[] ss = _v.GetComponentsInChildren<UISprite>();
        foreach (var s in ss)
        {
            switch (s.name)
            {
                // The gear sprite appears only on empty slots.
                case "Gear":
                    if (data.Value.player_id == 0)
                    {
                        s.enabled = true;
                    }
                    else
                    {
                        s.enabled = false;
                    }
                    break;
                case "HangarSlot":
                    UIButton _button = s.gameObject.GetComponent<UIButton>();
                    // Temporary or locked slots get no visible frame and no click wiring; the
                    // inner break below also exits the switch.
                    if (data.Value.is_temporary == "1" || data.Value.lock_status != "unlocked")
                    {
                        s.enabled = false;
                    }
                    else
                    {
                        s.enabled = true;
                        s.spriteName = "hangar_frame_005";
                        // One frame sprite for all four button states, so pressing or disabling
                        // does not change the look.
                        _button.normalSprite = _button.disabledSprite = _button.hoverSprite = _button.pressedSprite = s.spriteName;
                        // The helper component is reused across redraws, and its stored icon index
                        // is refreshed each time.
                        HangarSlotButtonWork work = s.gameObject.GetComponent<HangarSlotButtonWork>();
                        if(work==null)
                        {
                            work = s.gameObject.AddComponent<HangarSlotButtonWork>();
                        }
                        work.index = index;
                        // Clearing first keeps repeated redraws from adding a second OnClickSlot
                        // handler.
                        _button.onClick.Clear();
                        if (enableButton)
                        {
                            // NGUI resolves the handler by method name, so OnClickSlot must keep
                            // this name and take the button as its single parameter.
                            EventDelegate de = new EventDelegate(this, "OnClickSlot");
                            de.parameters[0].obj = _button;
                            _button.onClick.Add(de);
                        }
                        else if(FindShowingIndexFromIndex(index)!=GetShowingIndexOfCurrent())
                        {
                            // With clicks off, icons away from the center position are disabled.
                            _button.isEnabled = false;
                        }
                        break;
                    }
                    break;
                case "UnlockButton":
                    // Unlocked slots hide the unlock button; otherwise its click fetches the
                    // unlock cost and opens the popup controller showing it.
                    if (data.Value.lock_status == "unlocked")
                    {
                        s.enabled = false;
                    }
                    else
                    {
                        s.enabled = true;
                        UIButton _button2 = s.gameObject.GetComponent<UIButton>();
                        _button2.onClick.Clear();
                        EventDelegate.Add(_button2.onClick, delegate ()
						{
                            SingletonMonoBehaviour<HangerVo>.Instance.GetUnlockHangarCostExecute(delegate () 
							{
								_popupController.DisplayText(Localization.Get("HANGER_UNLOCK_TEXT"), string.Format(" X {0}", SingletonMonoBehaviour<HangerVo>.Instance.unlockHangarCost), null, null);
								_popupController.gameObject.SetActive(true);	
							}, UserSaveData.GetSessionId());
                        });
                    }
                    break;
            }
        }
    }
    
    /// <summary>
    /// ハンガー選択ボタンアクション
    /// </summary>
    /// <param name="_button"></param>
    public void OnClickSlot(UIButton _button)
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK);
        // work.index is an icon index, and its screen distance from the center becomes the signed
        // step count.
        HangarSlotButtonWork work = _button.gameObject.GetComponent<HangarSlotButtonWork>();
        int current = GetShowingIndexOfCurrent();
        int i2 = FindShowingIndexFromIndex((int)work.index);
        if(i2 < 0)
        {
            throw new UnityException("Invalid icon index : " + work.index);
        }
        // Example with seven icons: clicking the icon at position 5 gives 5 - 3 = 2, two left
        // steps, while position 0 gives -3.
        RotateIconList(i2 - current);
    }

    // リスト回転
    public void RotateIconList(int num)
    {
        // Moves the selection num hangars (positive toward later hangars in listHanger) and starts
        // the stepped animation.
        rotationHanger = num;
        int index = GetHangerIndexOfCurrent();
        index += num;
        // The loops wrap any distance, so num may exceed the hangar count; for example, six
        // hangars, current 1 and num -3 give -2, which wraps to 4.
        while(index < 0) { index += listHanger.Count; }
        while (index >= listHanger.Count) { index -= listHanger.Count; }
        // The new current hangar is reported before any animation; the arrays reach the matching
        // layout only after the last step.
        _executeHanger.OnChangeCurrentHanger(listHanger[index].Key);
        // During the guardian-setting tutorial, choosing an occupied non-leader hangar completes
        // this tutorial step and hides every hint marker under the HangarList object.
        if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_READY) == 1
                && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER01) == 0
                && SingletonMonoBehaviour<GameManager>.Instance.PrevSceneName == "ShieldTelmerioSetting")
        {
            if (listHanger[index].Value.player_id != 0)
            {
                if (listHanger[index].Value.isLeader != "True")
                {
                    SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_HANGER01, null);

                    UITexture[] ts = GameObject.Find("HangarList").GetComponentsInChildren<UITexture>();
                    foreach (var t in ts)
                    {
                        if (t.name == "TelmerioIcon")
                        {
                            t.gameObject.GetComponentInChildren<UISprite>().enabled = false;
                        }
                    }
                }
            }
        }
        // Later steps run from tween callbacks, so this returns before the rotation finishes.
        StepRotationIconList();
    }
    // 回転開始
    private void StepRotationIconList()
    {
        // This is also the exit once the last pending step is done, since callbacks from finished
        // tweens land here.
        if (rotationHanger == 0)
        {
            return;
        }
        // Below five hangars every hangar has an icon, so one step is just a cyclic shift of
        // positions.
        if (listHanger.Count < 5)
        {
            //Right
            if (rotationHanger < 0)
            {
                // Right step: the rightmost icon wraps to position 0 and every other icon moves
                // one position right.
                int temp = listIconShow[listIconShow.Length - 1];
                for (var i = listIconShow.Length - 1; i > 0; i--)
                {
                    listIconShow[i] = listIconShow[i - 1];
                }
                listIconShow[0] = temp;
                rotationHanger++;
            }
            //Left
            else
            {
                int temp = listIconShow[0];
                for (var i = 0; i < listIconShow.Length - 1; i++)
                {
                    listIconShow[i] = listIconShow[i + 1];
                }
                listIconShow[listIconShow.Length - 1] = temp;
                rotationHanger--;
            }
        }
        else
        {
            //Right
            if (rotationHanger < 0)
            {
                // Seven-icon right step: the icon leaving the right end is reused at the left end
                // for the hangar before the one now at position 1.
                int temp = listIconShow[listIconShow.Length - 1];
                for (var i = listIconShow.Length - 1; i > 0; i--)
                {
                    listIconShow[i] = listIconShow[i - 1];
                }
                listIconShow[0] = temp;
                // 左端のアイコン
                int left_end = temp + 1;
                // Icons stay in cyclic order in listIconShow, so icon temp + 1 (mod 7) is the one
                // now at position 1.
                if (left_end >= listIconIndex.Length)
                {
                    left_end = 0;
                }
                // Example with six hangars: if that icon shows hangar 0, the wrapped icon gets
                // hangar 5.
                int index = listIconIndex[left_end];
                if(index>0)
                {
                    index--;
                }
                else
                {
                    index = listHanger.Count - 1;
                }
                listIconIndex[temp] = index;
                setIcon(temp, listHanger[index]);
                // The icon jumps to the outer left point, so it slides in from beyond the layout
                // instead of across it.
                iconList[temp].transform.localPosition = new Vector3(iconx[0], -271, 0);
                rotationHanger++;
            }
            //Left
            else
            {
                // The left step mirrors the right: the leftmost icon wraps to the right end and
                // gets the hangar after the one shown by icon temp - 1 (mod 7), now at position 5.
                int temp = listIconShow[0];
                for (var i = 0; i < listIconShow.Length - 1; i++)
                {
                    listIconShow[i] = listIconShow[i + 1];
                }
                listIconShow[listIconShow.Length - 1] = temp;
                // 右端のアイコン
                int right_end = temp - 1;
                if (right_end < 0)
                {
                    right_end = listIconIndex.Length - 1;
                }
                // Example with six hangars: if that icon shows hangar 5, the wrapped icon gets
                // hangar 0.
                int index = listIconIndex[right_end];
                if (index < listHanger.Count - 1)
                {
                    index++;
                }
                else
                {
                    index = 0;
                }
                listIconIndex[temp] = index;
                setIcon(temp, listHanger[index]);
                // The icon starts at the outer right point before sliding in.
                iconList[temp].transform.localPosition = new Vector3(iconx[8], -271, 0);
                rotationHanger--;
            }
            
        }
        // Every icon tweens to its new position over rotationTime, and each finish calls back
        // here, running the next step until rotationHanger is zero.
        for (int i = 0; i < listIconIndex.Length; i++)
        {
            Vector3 pos = getIconPos(i);
            TweenPosition tween = TweenPosition.Begin(iconList[i], rotationTime, pos);
            tween.SetOnFinished(delegate ()
            {
                StepRotationIconList();
            });
        }
    }
    /// <summary>
    /// Debug helper that logs an index array on one line, such as "***** show : 1, 2, 0, " with a
    /// trailing separator.
    /// </summary>
    private void dumpIndex(string name, int[] listIndex)
    {
        string ss = "***** " + name + " : ";
        for (int i = 0; i < listIndex.Length; i++)
        {
            ss += listIndex[i].ToString() + ", ";
        }
        CmnSystem.DebugLog(0, ss);
    }

}
