/*
 * Fills one island row: the island name, up to three guardian icons with stars, slot button
 * states, the combination skill text and icons, and a tutorial arrow on the first row. The row
 * keeps the island data and the selection callback. The slot buttons write the chosen guardian's
 * player_no into setting_id and then pass the data on. The info buttons open that guardian's
 * details. The second Initialize builds an island from single values and hands it to the first.
 */
using UnityEngine;
using Telmerio.Network.DataType;
using System;

/// <summary>
/// シールドゾイド設定シーンのScrollView用アイテム
/// </summary>
public class ShieldInfoScrollItem : MonoBehaviour
{
    [SerializeField]
    private UILabel IslandName;
    [SerializeField]
    private UILabel SkillName;
    [SerializeField]
    private UISprite SkillIcon01;
    [SerializeField]
    private UISprite SkillIcon02;
    [SerializeField]
    private GameObject[] ShieldTelmerio;
    [SerializeField]
    private GameObject TutorialArrow;

    /// <summary>
    /// Either may be null: a null callback turns the select buttons into sound-only presses.
    /// </summary>
    private Action<Telmerio.Network.DataType.shieldIslandData> SelectCallBack;
    /// <summary>
    /// The select handlers change setting_id on this object before passing it on, so the receiver
    /// gets the same instance with the slot choice filled in.
    /// </summary>
    private Telmerio.Network.DataType.shieldIslandData SettingData;

    private string _resourcePath = "Textures/Common/ModelIcon/";
    /// <summary>
    /// With _resourcePath this forms the icon path; a player_id of 123 gives
    /// "Textures/Common/ModelIcon/modelicon_000123".
    /// </summary>
    private string _iconPrefix = "modelicon_{0:D6}";


    //ゾイドデータ取得
    public void Initialize(Telmerio.Network.DataType.shieldIslandData data, Action<Telmerio.Network.DataType.shieldIslandData> selectCallBack)
    {
        SettingData = data;
        IslandName.text = string.Format(Localization.Get("ISLAND_NAME_LABEL"), SettingData.island_name);
        SelectCallBack = selectCallBack;

        // str only builds the debug log line written after the loop.
        string str = IslandName.text + " : ";

        int count = 0;
        // Assumes at most three guardians, since ShieldTelmerio is indexed by the same counter.
        foreach (Telmerio.Network.DataType.shieldIslandTelmerioData island in data.guardians_info)
        {
            str = str + count + " player no = " + island.player_no + " : name = " + island.name + " : ";
            // tex is declared inside the loop, so each load callback below captures its own slot's
            // texture.
            UITexture tex = ShieldTelmerio[count].transform.FindChild("TelmerioIconBase/TelmerioIcon").transform.GetComponent<UITexture>();

            // The callback sets the texture when the resource has been delivered, and fixedAspect
            // keeps the icon's proportions.
            SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(string.Format(_resourcePath + _iconPrefix, island.player_id),
            (bundleobj) =>
            {
                tex.mainTexture = bundleobj as Texture;
                tex.fixedAspect = true;
            }, true);
            // Stars are drawn under the icon, offset 20 units down.
            SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar(island.star, tex.gameObject, new Vector3(0, -20f, 0), 18, 0, -6);
            count++;
        }
        CmnSystem.DebugLog(0, str);

        // Slot buttons stay enabled up to and including index count, so the first empty slot can
        // also be chosen. Info buttons are enabled only for filled slots. With one guardian,
        // Buttons 0 and 1 and InfoButton 0 are enabled.
        for (int i = 0; i < 3; i++)
        {
            if (i > count)
            {
                ShieldTelmerio[i].transform.FindChild("Button").transform.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                ShieldTelmerio[i].transform.FindChild("Button").transform.GetComponent<UIButton>().isEnabled = true;
            }
            if (i >= count)
            {
                ShieldTelmerio[i].transform.FindChild("InfoButton").transform.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                ShieldTelmerio[i].transform.FindChild("InfoButton").transform.GetComponent<UIButton>().isEnabled = true;
            }
        }

        // Clearing first means an island with no combination data shows a blank skill area.
        SkillName.text = string.Empty;
        SkillIcon01.spriteName = string.Empty;
        SkillIcon02.spriteName = string.Empty;
        if (data.combi_data.Length != 0)
        {
            // The first entry sets the text and the first icon. Each later entry overwrites the
            // second icon, so the last entry wins. An icon_type_id of 5 gives "skill_icon_05".
            for (int i = 0; i < data.combi_data.Length; i++)
            {
                //限りなく動的じゃないけどしょうがない
                if (i == 0)
                {
                    SkillName.text = data.combi_data[i].effect_msg;
                    SkillIcon01.spriteName = string.Format("skill_icon_{0:00}",data.combi_data[i].icon_type_id);
                }
                else
                {
                    SkillIcon02.spriteName = string.Format("skill_icon_{0:00}", data.combi_data[i].icon_type_id);
                }
            }
        }

        // This depends on the row's GameObject name having been set before Initialize was called.
        if (this.name.EndsWith("0") && SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_GUARDIAN_SETTING_BEGIN) == 0)
        {
            this.TutorialArrow.SetActive(true);
        }
    }

    //設定されたゾイドの習得
    public void Initialize(long islandID, string islandName, int slotno, string telmerioName, int level, long userPlayerID, Action<Telmerio.Network.DataType.shieldIslandData> selectCallBack = null)
    {
        // Writing to guardians_info[slotno] requires the freshly built shieldIslandData to already
        // hold an element at that index.
        Telmerio.Network.DataType.shieldIslandData initdata = new Telmerio.Network.DataType.shieldIslandData();
        initdata.id = islandID;
        initdata.island_name = islandName;
        initdata.guardians_info[slotno].name = telmerioName;
        initdata.guardians_info[slotno].level = level;
        initdata.guardians_info[slotno].player_no = userPlayerID;

        Initialize(initdata, selectCallBack);
    }


    /// <summary>
    /// 選択したゾイド情報を詳細シーンへ流す
    /// </summary>
    public void OnSelect1st()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f);
		// setting_id is the first guardian's player_no, or 0 when that slot is empty, so 0 tells
		// the receiver that an empty slot was picked.
		SettingData.setting_id = (SettingData.guardians_info.Length >= 1) ? SettingData.guardians_info[0].player_no : 0;
		if( SelectCallBack != null )
        {
            SelectCallBack(SettingData);
        }
    }
    public void OnSelect2nd()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f);
		SettingData.setting_id = (SettingData.guardians_info.Length >= 2) ? SettingData.guardians_info[1].player_no : 0;
        if (SelectCallBack != null)
        {
            SelectCallBack(SettingData);
        }
    }
    public void OnSelect3rd()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f);
        SettingData.setting_id = (SettingData.guardians_info.Length >= 3) ? SettingData.guardians_info[2].player_no : 0;
        if (SelectCallBack != null)
        {
            SelectCallBack(SettingData);
        }
    }

    /// <summary>
    /// 守護ゾイド情報表示ページへ遷移
    /// </summary>
    public void Guardian01InfomationButton()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f);
        // The index is read without a length check; the Initialize rule enables this info button
        // only when the slot holds a guardian.
        long userPlayerID = SettingData.guardians_info[0].player_no;
        long playerMasterID = SettingData.guardians_info[0].player_id;
        PushPlayerInformationButton(userPlayerID, playerMasterID);
    }
    public void Guardian02InfomationButton()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f);
        long userPlayerID = SettingData.guardians_info[1].player_no;
        long playerMasterID = SettingData.guardians_info[1].player_id;
        PushPlayerInformationButton(userPlayerID, playerMasterID);
    }
    public void Guardian03InfomationButton()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1.0f);
        long userPlayerID = SettingData.guardians_info[2].player_no;
        long playerMasterID = SettingData.guardians_info[2].player_id;
        PushPlayerInformationButton(userPlayerID, playerMasterID);
    }

    private void PushPlayerInformationButton(long userPlayerId, long playerMasterId)
    {
        // The callback plays the cancel sound when the information view is dismissed.
        SingletonMonoBehaviour<TelmerioUtil>.Instance.DisplayPlayerInfomation(userPlayerId, playerMasterId,
        () =>
        {
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel, 1.0f);
        });
    }
}
