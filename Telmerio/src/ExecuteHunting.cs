/*
 * Runs the hunting-mission preparation screen, which shows the player's leader and two support
 * characters, the target island and player, its bosses, the reward and the energy cost. Mission
 * data lives in the hunting data object on the TelmerioUtil singleton, so it persists across
 * scenes. Initialize creates that object or reuses it, waits for the server callbacks, and only
 * then calls setDisplay and makes the panel visible. The search, shuffle and refresh paths call
 * setDisplay again after each server reply. OnAttackTarget, reached by button or by an upward
 * swipe, plays a turn animation, fades to black and passes the mission data to
 * TelmerioUtil.startMission.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

public class ExecuteHunting : BaseBehaviour
{
    /// <summary>
    /// Holds the id, name and count for one reward row. setDisplay builds these from the target's
    /// reward data, casting the id to int, and then creates one GetMaterialItem row for each.
    /// </summary>
    private struct ItemData
    {
        public int ID;

        public string Name;

        public int Num;

        public ItemData(int id, string name, int num)
        {
            this.ID = id;
            this.Name = name;
            this.Num = num;
        }
    }

    public UIPanel _HuntingPanel;

    public Transform support1Panel;

    public Transform support2Panel;

    public UILabel Support1Name;

    public UILabel Support2Name;

    public UILabel HuntingTargetIsland;

    public UILabel HuntingTargetUserName;

    public UILabel HuntingTargetRate;

    public UILabel HuntingTargetBoss;

    public UILabel HuntingTargetBossLevel;

    [SerializeField]
    private UILabel WinningPercentage;

    [SerializeField]
    private UILabel SkillName;

    [SerializeField]
    private UISprite SkillIcon01;

    [SerializeField]
    private UISprite SkillIcon02;

    public UILabel MyHuntingRate;

    public UILabel HuntingCost;

    public UILabel UserLiquid;

    public UIScrollBar UserLiquidBar;

    public UIButton _searchButton;

    public UIButton _backButton;

    public UIButton _hangerButton;

    public LevelContloller _LeaderTelmerioLevelController;

    public LevelContloller _supportTelmerio1LevelController;

    public LevelContloller _supportTelmerio2LevelController;

    /// <summary>
    /// Mount points for the three character models. setDisplay empties each one and fills it again
    /// on every redraw.
    /// </summary>
    [SerializeField]
    private GameObject _playerModelDeproyObject;

    [SerializeField]
    private GameObject _support01ModelDeproyObject;

    [SerializeField]
    private GameObject _support02ModelDeproyObject;

    [SerializeField]
    private GameObject _processngView;

    [SerializeField]
    private GameObject _TutorialArrow;

    [SerializeField]
    private UISprite _BGFade;

    /// <summary>
    /// Sound played when the mission launches, after the fade has finished.
    /// </summary>
    private static readonly SoundController.SOUND MissoinStartSe = SoundController.SOUND.SE08_SE_TELMERIO_Select_1;

    /// <summary>
    /// Reward rows that currently exist. They are kept so the next setDisplay can destroy them
    /// before building new ones, which stops rows from stacking up on repeated redraws.
    /// </summary>
    private List<GetMaterialItem> RewardItems = new List<GetMaterialItem>();

    /// <summary>
    /// Gates OnSearchNextTarget while a target shuffle request is in flight. UpdateMain copies it
    /// to the search button on every frame.
    /// </summary>
    private bool _enableSearch = true;

    /// <summary>
    /// Initialize is a coroutine because the panel has to stay hidden until the asynchronous server
    /// replies arrive.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        base.StartCoroutine(this.Initialize());
    }

    /// <summary>
    /// There are two paths. If no hunting data exists, it builds new data, loads the leader and
    /// sends the mission request. If data exists, it reuses it and may send a revenge request when
    /// a revenge log id is pending. Each path ends by setting _isEnableDraw, and the loop below
    /// polls that flag on every fixed update.
    /// </summary>
    private IEnumerator Initialize()
    {
        bool _isEnableDraw = false;
        // The panel stays invisible until setDisplay has filled it at the end of this coroutine.
        this._HuntingPanel.alpha = 0f;
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo == null)
        {
            SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo = new Telmerio.HuntingVo.HuntingDataVo();
            SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.setParent(this);
            // A pending revenge log id is moved into the new data object and cleared on the
            // singleton, so it is used only once.
            SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._reserveRevengeLogId = SingletonMonoBehaviour<TelmerioUtil>.Instance._reserveHuntingRevengeLogId;
            SingletonMonoBehaviour<TelmerioUtil>.Instance._reserveHuntingRevengeLogId = 0L;
            SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.getLeaderPlayer(delegate
			{
				SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.sendRequest(delegate
				{
					// The user token from the mission response is stored before the user
					// information refresh.
					SingletonMonoBehaviour<UserDatas>.Instance.UserToken = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.user_info.token;
					SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(delegate
					{
						this.setDisplay();
						_isEnableDraw = true;
					});
				});
			});
        }
        else
        {
            SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.setParent(this);
            SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.getLeaderPlayer(delegate
			{
				// On the reuse path, a nonzero reserve id means a revenge request is pending and
				// must be sent before drawing.
				if (SingletonMonoBehaviour<TelmerioUtil>.Instance._reserveHuntingRevengeLogId != 0L)
				{
					SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._reserveRevengeLogId = SingletonMonoBehaviour<TelmerioUtil>.Instance._reserveHuntingRevengeLogId;
					SingletonMonoBehaviour<TelmerioUtil>.Instance._reserveHuntingRevengeLogId = 0L;
					SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.sendRevengeRequest(delegate
					{
						SingletonMonoBehaviour<UserDatas>.Instance.UserToken = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.user_info.token;
						// After a revenge request, a pending leader reload also hides the panel and
						// clears the reload flag; in both cases user information is refreshed before
						// _isEnableDraw is set.
						if (SingletonMonoBehaviour<TelmerioUtil>.Instance.isLeaderReload)
						{
							this._HuntingPanel.alpha = 0f;
							SingletonMonoBehaviour<TelmerioUtil>.Instance.isLeaderReload = false;
							SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(delegate
							{
								this.setDisplay();
								_isEnableDraw = true;
							});
						}
						else
						{
							SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(delegate
							{
								this.setDisplay();
								_isEnableDraw = true;
							});
						}
					});
				}
				else if (SingletonMonoBehaviour<TelmerioUtil>.Instance.isLeaderReload)
				{
					this._HuntingPanel.alpha = 0f;
					SingletonMonoBehaviour<TelmerioUtil>.Instance.isLeaderReload = false;
					_isEnableDraw = true;
				}
				else
				{
					SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(delegate
					{
						this.setDisplay();
						_isEnableDraw = true;
					});
				}
			});
        }
        // The parent is set again on both paths before the wait begins.
        SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.setParent(this);
        while (!_isEnableDraw)
        {
            yield return new WaitForFixedUpdate();
        }
        this.setDisplay();
        this._HuntingPanel.alpha = 1f;
        // While the battle tutorial flag is still 0, the back, hangar and search buttons are
        // disabled and the tutorial arrow is shown.
        if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_GO_MISSION) == 0)
        {
            this._backButton.isEnabled = false;
            this._hangerButton.isEnabled = false;
            this._searchButton.isEnabled = false;
            this._TutorialArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Rebuilds every dynamic part of the panel from the current mission detail data. It is safe to
    /// call repeatedly because models, reward rows and shield rows are all destroyed before they
    /// are recreated.
    /// </summary>
    public void setDisplay()
    {
        // GetComponentsInChildren includes the container's own Transform, so the name check keeps
        // the container and destroys only the models beneath it. Destroy is deferred to the end of
        // the frame.
        Transform[] componentsInChildren = this._playerModelDeproyObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            Transform transform = componentsInChildren[i];
            if (transform.name != this._playerModelDeproyObject.name)
            {
                UnityEngine.Object.Destroy(transform.gameObject);
            }
        }
        DisplayCharacter.CreateAndSettingNGUI(this._playerModelDeproyObject, SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.user_player_info);
        componentsInChildren = this._support01ModelDeproyObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            Transform transform2 = componentsInChildren[i];
            if (transform2.name != this._support01ModelDeproyObject.name)
            {
                UnityEngine.Object.Destroy(transform2.gameObject);
            }
        }
        // A support model is created only when the slot exists, the entry is non-null and it has a
        // model name.
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist.Length > 0 && SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0] != null && SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0].model_name != null)
        {
            DisplayCharacter.CreateAndSettingNGUI(this._support01ModelDeproyObject, SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0]);
        }
        componentsInChildren = this._support02ModelDeproyObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            Transform transform3 = componentsInChildren[i];
            if (transform3.name != this._support02ModelDeproyObject.name)
            {
                UnityEngine.Object.Destroy(transform3.gameObject);
            }
        }
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist.Length > 1 && SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1] != null && SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1].model_name != null)
        {
            DisplayCharacter.CreateAndSettingNGUI(this._support02ModelDeproyObject, SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1]);
        }
        this._LeaderTelmerioLevelController.SetLevel(SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.user_player_info.level);
        // A support panel is switched on, and its name and level filled, only when that slot's
        // entry is non-null.
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist.Length > 0)
        {
            if (SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0] != null)
            {
                this.support1Panel.gameObject.SetActive(true);
                this.Support1Name.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0].name;
                this._supportTelmerio1LevelController.SetLevel(SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0].level);
            }
            if (SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist.Length > 1 && SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1] != null)
            {
                this.support2Panel.gameObject.SetActive(true);
                this.Support2Name.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1].name;
                this._supportTelmerio2LevelController.SetLevel(SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1].level);
            }
        }
        this.HuntingTargetIsland.text = string.Format(Localization.Get("HUNTING_TARGET_ISLAND"), SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.target_island_name.ToString());
        this.HuntingTargetUserName.text = string.Format(Localization.Get("HUNTING_TARGET_USERNAME"), SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.target_name.ToString());
        this.HuntingTargetRate.text = string.Format(Localization.Get("HUNTING_TARGET_RATE"), SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.target_rate.ToString());
        // This line assumes boss_list has at least one entry. The shield loop below also reads
        // indices 0 to 2.
        this.HuntingTargetBoss.text = string.Format(Localization.Get("HUNTING_TARGET_BOSSNAME"), SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.boss_list[0].name);
        this.HuntingTargetBossLevel.text = string.Format("Lv{0}", SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.boss_level);
        this.MyHuntingRate.text = string.Format(Localization.Get("HUNTING_MY_RATE"), SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.user_info.rate.ToString());
        // Three arguments feed the localized format: current energy, maximum energy and the
        // mission's energy cost.
        this.UserLiquid.text = string.Format(Localization.Get("TEXT_30104"), SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy, SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy, SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.mission_info.energy);
        // Search is allowed only when no revenge log id is pending on the singleton.
        this._enableSearch = (SingletonMonoBehaviour<TelmerioUtil>.Instance._reserveHuntingRevengeLogId == 0L);
        // Shows the defence win count with its rate, for example 12 and 60 give "12 (60 %)".
        this.WinningPercentage.text = string.Format("{0} ({1} %)", SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.def_win_count, SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.def_win_rate);
        foreach (GetMaterialItem rewardItem in this.RewardItems)
        {
            UnityEngine.Object.Destroy(rewardItem.gameObject);
        }
        this.RewardItems.Clear();
        // The reward title is found by name anywhere in the scene, so an object named
        // GetMaterialTitle must exist or the next line fails.
        GameObject rewardTitle = GameObject.Find("GetMaterialTitle");
        // Reward rows start 30 units below the reward title and step down 30 each. With one reward
        // the row sits at title.y - 30, and layoutY then becomes title.y - 30 - 30 - 10 = title.y -
        // 70.
        float layoutY = rewardTitle.transform.localPosition.y - 30f;
        GameObject scrollView = this._HuntingPanel.transform.FindChild("RewordGroup").FindChild("ScrollView").gameObject;
        GameObject rewardPrefab = Resources.Load<GameObject>("Prefabs/Hunting/GetMaterialItem");
        // Only one reward is built, from the target's reward data. The loop below still handles
        // any count.
        List<ExecuteHunting.ItemData> rewards = new List<ExecuteHunting.ItemData>();
        rewards.Add(new ExecuteHunting.ItemData((int)SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.reward_data.id, SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.reward_data.item_name, SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.reward_data.num));
        float rowStep = -30f;
        foreach (ExecuteHunting.ItemData reward in rewards)
        {
            GetMaterialItem rewardRow = (UnityEngine.Object.Instantiate(rewardPrefab) as GameObject).GetComponent<GetMaterialItem>();
            rewardRow.setData(reward.ID, reward.Name, reward.Num);
            rewardRow.transform.parent = scrollView.transform;
            rewardRow.transform.localPosition = new Vector3(0f, layoutY + rowStep * this.RewardItems.Count, 0f);
            rewardRow.transform.localScale = Vector3.one;
            this.RewardItems.Add(rewardRow);
        }
        // Moves the cursor past the reward rows, plus a 10-unit gap, for the blocks below.
        layoutY += -30 * this.RewardItems.Count - 10f;
        GameObject shieldTitle = GameObject.Find("ShieldInfoTitle");
        shieldTitle.transform.localPosition = new Vector3(-125f, layoutY, 0f);
        bool hasSkill = false;
        this.SkillName.text = Localization.Get("NOTHING");
        // The default state is no skill: the localized "nothing" text and empty icons. The
        // target's combination data replaces these when present.
        this.SkillIcon01.spriteName = string.Empty;
        this.SkillIcon02.spriteName = string.Empty;
        if (SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.combi_data.Length > 0)
        {
            // Entry 0 supplies the skill text and the first icon. Every later entry writes the
            // second icon, so with three entries the last one wins. For example, an icon_type_id
            // of 7 formats to "skill_icon_07".
            for (int i = 0; i < SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.combi_data.Length; i++)
            {
                if (i == 0)
                {
                    this.SkillName.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.combi_data[i].effect_msg;
                    this.SkillIcon01.spriteName = string.Format("skill_icon_{0:00}", SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.combi_data[i].icon_type_id);
                }
                else
                {
                    this.SkillIcon02.spriteName = string.Format("skill_icon_{0:00}", SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.combi_data[i].icon_type_id);
                }
            }
            hasSkill = true;
        }
        // The block below starts 70 units lower, plus 65 more when a skill is shown. With one
        // reward, layoutY goes from title.y - 70 to title.y - 205 with a skill, or title.y - 140
        // without one.
        layoutY += -70f + (hasSkill ? -65f : 0f);
        GameObject shieldTitleBelowSkill = GameObject.Find("ShieldInfoTitle");
        // Final position of the shield title, now below the skill block.
        shieldTitleBelowSkill.transform.localPosition = new Vector3(-125f, layoutY, 0f);
        // Shield rows from a previous draw are found by the names given to them below and
        // destroyed before new ones are made.
        for (int j = 0; j < 3; j++)
        {
            GameObject oldShieldRow = GameObject.Find("ShieldInfoItem" + j);
            if (oldShieldRow != null)
            {
                UnityEngine.Object.Destroy(oldShieldRow);
            }
        }
        // The rows are named after this prefab plus their index, which gives names like
        // ShieldInfoItem0, matching the cleanup lookup above.
        GameObject shieldRowPrefab = Resources.Load<GameObject>("Prefabs/Hunting/ShieldInfoItem");
        for (int k = 0; k < 3; k++)
        {
            ShieldTelmerioInfoItem shieldRow = (UnityEngine.Object.Instantiate(shieldRowPrefab) as GameObject).GetComponent<ShieldTelmerioInfoItem>();
            // This loop requires at least three entries in boss_list. Each row shows one boss's
            // player id, level and star count.
            bossList boss = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.target_info.boss_list[k];
            shieldRow.Initialize(boss.player_id, boss.level, boss.star);
            shieldRow.transform.parent = scrollView.transform;
            shieldRow.transform.localScale = Vector3.one;
            // Each shield row is 145 units apart, starting 110 below the title: rows at layoutY-110,
            // layoutY-255 and layoutY-400.
            shieldRow.transform.localPosition = new Vector3(0f, layoutY + -110f + k * -145, 0f);
            shieldRow.name = shieldRowPrefab.name + string.Empty + k;
        }
        // The token is stored from the mission data again at the end of every redraw.
        SingletonMonoBehaviour<UserDatas>.Instance.UserToken = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.user_info.token;
    }

    /// <summary>
    /// Refreshes the keypad and input state, then starts the attack only when the detected swipe
    /// direction is UP.
    /// </summary>
    public void UpFlicked()
    {
        this.cmnSystem.SetKeypadUpdateStates();
        this.cmnSystem.SetInputStatus();
        if (this.cmnSystem.GetSwipeDirection() == CmnSystem.DIRECTION.UP)
        {
            this.OnAttackTarget();
        }
    }

    public override void UpdateMain()
    {
        this.cmnSystem.SetInputStatus();
        // Keeps the search button in step with _enableSearch. The button is disabled while a
        // shuffle request is pending or a revenge log id is set.
        this._searchButton.enabled = this._enableSearch;
    }

    private void FixedUpdate()
    {
        // The energy bar fill is current energy divided by maximum. Both are turned into floats
        // through their strings, so 30 out of 120 gives a barSize of 0.25.
        this.UserLiquidBar.barSize = float.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy.ToString()) / float.Parse(SingletonMonoBehaviour<UserDatas>.Instance.user_info.max_energy.ToString());
    }

    /// <summary>
    /// Plays the cancel sound and drops the pending revenge id and the shared hunting data. The
    /// next visit to this screen therefore takes the fresh-request path in Initialize.
    /// </summary>
    public void OnBackButton()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel, 1f, false);
        SingletonMonoBehaviour<TelmerioUtil>.Instance._reserveHuntingRevengeLogId = 0L;
        SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo = null;
    }

    public void OnSearchNextTarget()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);
        // The flag is cleared before the request so repeated taps cannot start a second shuffle.
        if (this._enableSearch)
        {
            this._enableSearch = false;
            this._processngView.SetActive(true);
            SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.targetShuffle(delegate
			{
				this._processngView.SetActive(false);
				// A nonzero errcode shows an alert built from the hunting energy cost and the
				// user's current energy. The screen is then refreshed either way.
				if (SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.errcode != 0)
				{
					SingletonMonoBehaviour<AlertManager>.Instance.DisplayResouceZoidniumAlertPopup(string.Format(Localization.Get("HUNTING_SEARCH_FAILED_FORMAT"), SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.user_info.hunting_energy, SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy));
				}
				this._enableSearch = true;
				// User information is reloaded before the redraw so the energy text and bar show
				// any new energy value.
				SingletonMonoBehaviour<UserDatas>.Instance.UpdateUserInformation(delegate
				{
					this.setDisplay();
				});
			});
        }
    }

    public void OnGotoHangar()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);
    }

    /// <summary>
    /// The order is: turn animation, then fade to black, then mission setup and start. Each step
    /// runs in the callback of the previous coroutine.
    /// </summary>
    public void OnAttackTarget()
    {
        base.StartCoroutine(this.LaunchAnimation(delegate
		{
			base.StartCoroutine(this.FadeIn(delegate
			{
				SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, ExecuteHunting.MissoinStartSe, 1f, true);
				// The mission is marked as island type 0, the pending revenge id is cleared, and
				// results are routed back to the Hunting scene type.
				DataDelivery_Island_Mission.setData_IslandType(0);
				SingletonMonoBehaviour<TelmerioUtil>.Instance._reserveHuntingRevengeLogId = 0L;
				SingletonMonoBehaviour<TelmerioUtil>.Instance.resultSceneType = GlobalState.SceneType.Hunting;
				// The hunting mission detail becomes the singleton's active mission detail. Its
				// energy is overwritten with the user's current energy before startMission reads
				// it.
				SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo;
				SingletonMonoBehaviour<TelmerioUtil>.Instance._missionDetailVo.user_info.energy = SingletonMonoBehaviour<UserDatas>.Instance.user_info.energy;
				SingletonMonoBehaviour<TelmerioUtil>.Instance.startMission(SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.mission_info, true, delegate
				{
					// When startMission calls back, the fade sprite is reset to fully transparent.
					this._BGFade.color = new Color(0f, 0f, 0f, 0f);
				});
				// The first launch marks the battle tutorial as done, which stops Initialize from
				// locking the buttons on later visits.
				if (SingletonMonoBehaviour<TutorialTools>.Instance.getTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_GO_MISSION) == 0)
				{
					SingletonMonoBehaviour<TutorialTools>.Instance.setTutorialFlag(TutorialTools.TUTORIAL_KEY_BATTLE_GO_MISSION, null);
				}
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BATTLE_START_DAY, false);
				SingletonMonoBehaviour<TelmerioUtil>.Instance.PTSendEvent(TelmerioUtil.PT_EVENT_BATTLE_START_EVERY, false);
			}));
		}));
    }

    /// <summary>
    /// Records only the leader's id as the detail target. Unlike the support buttons, it plays no
    /// sound and opens no information view.
    /// </summary>
    public void OnLeaderDetailButton()
    {
        SingletonMonoBehaviour<TelmerioUtil>.Instance.telmerioDetailUserPlayerId = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.user_player_info.id;
    }

    /// <summary>
    /// Plays the confirm sound, records the support entry's id, and opens player information for
    /// its id and player_id. The entry at index 0 must exist. The support 2 handler does the same
    /// for index 1.
    /// </summary>
    public void OnSupoprt1DetailButton()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);
        SingletonMonoBehaviour<TelmerioUtil>.Instance.telmerioDetailUserPlayerId = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0].id;
        long id = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0].id;
        long player_id = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[0].player_id;
        SingletonMonoBehaviour<TelmerioUtil>.Instance.DisplayPlayerInfomation(id, player_id, null);
    }

    public void OnSupoprt2DetailButton()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);
        SingletonMonoBehaviour<TelmerioUtil>.Instance.telmerioDetailUserPlayerId = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1].id;
        long id = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1].id;
        long player_id = SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo._missionDetailVo.support_player_infolist[1].player_id;
        SingletonMonoBehaviour<TelmerioUtil>.Instance.DisplayPlayerInfomation(id, player_id, null);
    }

    /// <summary>
    /// Asks the hunting data to replace support slot 1, using 1-based numbering, and redraws when
    /// the reply arrives.
    /// </summary>
    public void OnSupport1Shuffle()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);
        SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.shuffleSupportPlayer(1, delegate
		{
			this.setDisplay();
		});
    }

    /// <summary>
    /// The same as the slot 1 shuffle, for slot 2.
    /// </summary>
    public void OnSupport2Shuffle()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);
        SingletonMonoBehaviour<TelmerioUtil>.Instance._huntingDataVo.shuffleSupportPlayer(2, delegate
		{
			this.setDisplay();
		});
    }

    /// <summary>
    /// The whole body runs only when isMobile or isWinDebug is true. Otherwise the coroutine ends
    /// at once without invoking the callback.
    /// </summary>
    private IEnumerator LaunchAnimation(Action _callback = null)
    {
        if (isMobile || isWinDebug)
        {
            Animator zoidAnimator = null;
            // Sets the turn flag on each child model's Animator. The last child's Animator is the
            // one watched below.
            foreach (Transform child in _playerModelDeproyObject.transform)
            {
                zoidAnimator = child.gameObject.GetComponent<DisplayCharacter>().TelmerioModelObject.GetComponent<Animator>();
                zoidAnimator.SetBool(GlobalState.TelmerioAnimationType.isTurn.ToString(), true);
            }
            while (true)
            {
                AnimatorStateInfo animstateinfo = zoidAnimator.GetCurrentAnimatorStateInfo(0);
                // Waits until the base layer is in the "turn" state and normalizedTime is greater
                // than half the clip length in seconds. For example, a 1.2-second clip requires a
                // normalizedTime above 0.6.
                if (animstateinfo.IsName("turn") && animstateinfo.normalizedTime > animstateinfo.length / 2f)
                {
                    break;
                }
                yield return null;
            }
            if (_callback != null)
            {
                _callback();
            }
        }
    }

    /// <summary>
    /// Raises the fade sprite's alpha by 0.1 each frame until it reaches 1, which takes about ten
    /// frames from transparent, and then invokes the callback. An alpha already at 1 or above calls
    /// back at once.
    /// </summary>
    private IEnumerator FadeIn(Action _callback = null)
    {
        while (true)
        {
            if (this._BGFade.color.a >= 1f)
            {
                break;
            }
            this._BGFade.color += new Color(0f, 0f, 0f, 0.1f);
            yield return null;
        }
        if (_callback != null)
        {
            _callback();
        }
    }
}
