/*
 * Builds and runs the in-battle HUD for mission, boss and hunting scenes. A static factory makes a
 * root with four slide roots (left, right, top and bottom), instantiates the score, distance,
 * timer, pause button and pause window prefabs, and registers touch callbacks with CmnSystem. The
 * scene-specific factories call that core builder, then add more widgets and put some of them in
 * the slide lists so they move with the animated entry and exit. Update spins the gear, runs the
 * slide-in and slide-out started by UIPartsSlideInSetting and UIPartsSlideOutSetting, and runs the
 * fade to the Result scene after a retire. The three touch callbacks share SelectTempObject, so a
 * button acts only when it is released over the same object it was pressed on.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleParameters;
using System.Linq;

public class GamePlayUIController : BaseBehaviour {

    /// <summary>
    /// Picks which of the four slide lists and slide roots additionSlideActionObject uses. Each
    /// side also has its own start offset and exit direction in Update.
    /// </summary>
    public enum SLIDE
    {
        LEFT,
        RIGHT,
        TOP,
        BOTTOM,
    }

    /// <summary>
    /// Health widget for one character: a name label, an icon sprite and a two-layer gauge that
    /// follows the character's life ratio every frame.
    /// </summary>
    private class CharacterStatusIcon : MonoBehaviour
    {
        private Charactor _statusTargetCharacter;

        private TextMesh _name;
        private GameObject _icon;
        private GaugeController _bar;

        /// <summary>
        /// Last ratio pushed to the gauge. It starts at 1 to match the full bar that Create sets,
        /// so a character at full life causes no gauge calls.
        /// </summary>
        private float oldGaugeScale = 1f;

        private CharacterStatusIcon() { }

        public static CharacterStatusIcon Create(string _playerName, Charactor _charactor, Texture2D _icon, GameObject _parent = null)
        {
            // Instantiates the status prefab and then looks up its "_name", "_icon" and "_bar"
            // children by name. A prefab without those children fails with a null reference here.
            CharacterStatusIcon _object = (Instantiate(Resources.Load("Prefabs/Mission/UI/UIBossScene_StatusObject") as GameObject) as GameObject).AddComponent<CharacterStatusIcon>();
            if (_parent != null)
            {
                // Setting transform.parent keeps the world position, which is why localPosition is
                // reset to zero right after.
                _object.gameObject.transform.parent = _parent.transform;
            }
            _object.gameObject.transform.localPosition = Vector3.zero;
            // AddStatus replaces this 1.5 scale with 3.5.
            _object.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            _object._name = _object.gameObject.transform.FindChild("_name").gameObject.GetComponent<TextMesh>();
            _object._icon = _object.gameObject.transform.FindChild("_icon").gameObject;
            _object._bar = _object.gameObject.transform.FindChild("_bar").gameObject.GetComponent<GaugeController>();

            _object._statusTargetCharacter = _charactor;
            _object._name.text = _playerName;
            try
            {
                // The sprite spans the whole texture with a centered pivot. Reading width on a
                // null texture throws, so the catch below logs it and the prefab's own icon stays.
                _object._icon.GetComponent<SpriteRenderer>().sprite = Sprite.Create(_icon, new Rect(0, 0, _icon.width, _icon.height), new Vector2(0.5f, 0.5f));
                _object._icon.transform.localPosition = Vector3.zero;

            }
            catch (System.Exception e)
            {
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ GamePlayUIController ] StatusIconCreate Error:" + e.Message);
            }
            // Gauge layer 0 starts full; layer 1 is only driven through setGaugeScaleToAnimation
            // in Update.
            _object._bar.setGaugeScale(0, 1f);

            return _object;
        }



        private void Start()
        {
        }


        private void Update()
        {
            // Without a target there is nothing to track, so the gauge stays as Create left it.
            if (_statusTargetCharacter == null)
            {
                return;
            }

            // Float ratio of current to default life; for example, 300 of 1200 gives 0.25. Both
            // values are converted to float, so a default life of 0 gives Infinity or NaN rather
            // than an exception.
            float gaugeScale = _statusTargetCharacter.GetStatus().LifePoint * 1f / (_statusTargetCharacter.GetDefaultStatus().LifePoint * 1f);
            // Skipping unchanged ratios keeps the animated layer from being restarted every frame.
            if (gaugeScale == oldGaugeScale)
            {
                return;
            }

            // Layer 0 jumps to the new ratio while layer 1 animates toward it.
            _bar.setGaugeScale(0, gaugeScale);
            _bar.setGaugeScaleToAnimation(1, gaugeScale);

            oldGaugeScale = gaugeScale;
        }



    }


    /// <summary>
    /// Passed to OpenPauseWindow when the pause button is released. Of the shown factories, only
    /// CreateHuntingBossUI sets it to true.
    /// </summary>
    public bool isHunting;

    /// <summary>
    /// Resource paths handed to each ScoreAnimationPlate for its digit and separator sprites.
    /// </summary>
    private string ScoreAnimationSpriteResourcePath = "Textures/Number/mission_02_ui_06_5_00";
    private string ScoreAnimationSpriteSeparatorResourcePath = "Textures/Number/Sign/mission_02_ui_06_5_d";

    private UIMissionPauseWindow PauseWindow;
    /// <summary>
    /// Object under the finger at touch-down. Touch-up acts only when the release is over this same
    /// object. It is cleared after use, and also when the pause button is pressed while already
    /// paused.
    /// </summary>
    private GameObject SelectTempObject;
    /// <summary>
    /// Set by RetireMission. While it is true, Update fades BlackPlate in and then loads the Result
    /// scene, and touch-down ignores presses.
    /// </summary>
    private bool _ReturnIsland = false;
    private List<GameObject> SlideInList_Left;
    private List<GameObject> SlideInList_Right;
    private List<GameObject> SlideInList_Top;
    private List<GameObject> SlideInList_Bottom;
    private UIScoreController UIScore;
    private UIMissionNumData UIRunningDistance;
    private UIMissionNumData UIRemainTime;
    /// <summary>
    /// Largest Mileage among conditions with BossDefeat equal to 0; UpdateUI_Distance counts down
    /// from it.
    /// </summary>
    private int DefaultRunningDistance = 0;
    private GameObject BlackPlate;
    private Camera UICamera;
    private GameObject Prefab_ScoreAnimationPlate;
    private MissionUIButton UIPauseButton;
    private GameObject ViewAccessorieGear;
    private List<CharacterStatusIcon> StatusList;
    /// <summary>
    /// Scene name passed to setPrevSceneName after a retire. The factory sets "Mission" for
    /// ExecuteMission and "Boss" for every other scene behaviour, hunting included.
    /// </summary>
    private string NowScene = "Mission";
    public bool EnableInput = true;
    private System.Action RetireDelegate = null;
    /// <summary>
    /// When true, releasing over the retire button in the pause window does nothing.
    /// </summary>
    private bool _isDesableRetry = false;
    /// <summary>
    /// Score currently displayed; UpdateUI_Score eases it toward the target one step per call.
    /// </summary>
    private int NowViewScore = 0;

    /// <summary>
    /// Each flag is raised by its Setting method and cleared by Update once every side reaches its
    /// end value. While either flag is set, touches and OpenPauseWindow are refused.
    /// </summary>
    private bool SlideInStart = false;
    private bool SlideOutStart = false;

    /// <summary>
    /// Each callback runs once when its animation finishes; null means no callback.
    /// </summary>
    private System.Action SlideInFinishDelegate = null;
    private System.Action SlideOutFinishDelegate = null;

    private GameObject UISlideInRoot_Right;
    private GameObject UISlideInRoot_Left;
    private GameObject UISlideInRoot_Top;
    private GameObject UISlideInRoot_Bottom;

    /// <summary>
    /// Per-side offset vectors shared by slide-in and slide-out: slide-in shrinks them to zero, and
    /// slide-out grows them from wherever they are. Nothing resets them, so each animation starts
    /// from the value the previous one left.
    /// </summary>
    private Vector3 SlideInAdditionPosition_Right = new Vector3(5f, 0f, 0f);
    private Vector3 SlideInAdditionPosition_Left = new Vector3(-5f, 0f, 0f);
    private Vector3 SlideInAdditionPosition_Top = new Vector3(0f, 5f, 0f);
    private Vector3 SlideInAdditionPosition_Bottom = new Vector3(0f, -5f, 0f);

    /// <summary>
    /// Resting positions recorded by UIPartsSlideInSetting, indexed in list order. Every slide
    /// frame places each object relative to its entry here.
    /// </summary>
    private Vector3[] SlideInObjectDefaultPositions_Right;
    private Vector3[] SlideInObjectDefaultPositions_Left;
    private Vector3[] SlideInObjectDefaultPositions_Top;
    private Vector3[] SlideInObjectDefaultPositions_Bottom;


    private GamePlayUIController() { }

    /// <summary>
    /// The first AddStatus icon sits here, and each later icon goes 10 units lower.
    /// </summary>
    private static Vector3 TopPosition = new Vector3(-57.5f, 22f, -1f);

    /// <summary>
    /// Core builder shared by the three scene factories. The root sits at z 15 under
    /// _uiSlideInRoot, with the four slide roots one unit closer in z, so every widget parented to
    /// a side's root moves with that side. The three touch callbacks are registered with _cmn here.
    /// </summary>
    public static GamePlayUIController CreateGamePlayUIController(MonoBehaviour _sceneBehaviour, Camera _uiCamera, GameObject _blackPlate, GameObject _uiSlideInRoot, List<MissionClearConditionMasterData> _dataList, CmnSystem _cmn, System.Action _retireDelegate = null, bool _isHunting = false)
    {
        GameObject root = new GameObject();
        root.name = "UIParts_Root";
        root.transform.parent = _uiSlideInRoot.transform;
        root.transform.localPosition = new Vector3(0f, 0f, 15f);
        root.transform.localScale = Vector3.one;

        GameObject leftRoot = new GameObject();
        leftRoot.name = "UIParts_SlideInLeftRoot";
        leftRoot.transform.parent = root.transform;
        leftRoot.transform.localPosition = new Vector3(0f, 0f, -1f);
        leftRoot.transform.localScale = Vector3.one;

        GameObject rightRoot = new GameObject();
        rightRoot.name = "UIParts_SlideInRightRoot";
        rightRoot.transform.parent = root.transform;
        rightRoot.transform.localPosition = new Vector3(0f, 0f, -1f);
        rightRoot.transform.localScale = Vector3.one;

        GameObject topRoot = new GameObject();
        topRoot.name = "UIParts_SlideInTopRoot";
        topRoot.transform.parent = root.transform;
        topRoot.transform.localPosition = new Vector3(0f, 0f, -1f);
        topRoot.transform.localScale = Vector3.one;

        GameObject bottomRoot = new GameObject();
        bottomRoot.name = "UIParts_SlideInBottomRoot";
        bottomRoot.transform.parent = root.transform;
        bottomRoot.transform.localPosition = new Vector3(0f, 0f, -1f);
        bottomRoot.transform.localScale = Vector3.one;

        GamePlayUIController _object = root.AddComponent<GamePlayUIController>();
        // Any scene behaviour other than ExecuteMission, including hunting, is recorded as "Boss".
        _object.NowScene = (_sceneBehaviour is ExecuteMission) ? "Mission" : "Boss";
        _object.UISlideInRoot_Right = rightRoot;
        _object.UISlideInRoot_Left = leftRoot;
        _object.UISlideInRoot_Top = topRoot;
        _object.UISlideInRoot_Bottom = bottomRoot;

        _object.SlideInList_Right = new List<GameObject>();
        _object.SlideInList_Left = new List<GameObject>();
        _object.SlideInList_Top = new List<GameObject>();
        _object.SlideInList_Bottom = new List<GameObject>();


        _object.StatusList = new List<CharacterStatusIcon>();

        _object.UICamera = _uiCamera;

        // Loaded once here and cloned by CreateScoreAnimationPlate for each score popup.
        _object.Prefab_ScoreAnimationPlate = Resources.Load("Prefabs/ScoreAnimationPlate") as GameObject;

        _cmn.addTouchDownDelegate(_object.TouchDownDelegate);
        _cmn.addTouchUpDelegate(_object.TouchUpDelegate);
        _cmn.addStationaryDelegate(_object.TouchStationaryDelegate);
        _object.BlackPlate = _blackPlate;
        // Default layer while idle; RetireMission moves it to the UI layer for the final fade.
        _object.BlackPlate.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.DEFAULT);

        _object.ViewAccessorieGear = new GameObject();
        SpriteRenderer _accessorieGearRenderer = _object.ViewAccessorieGear.AddComponent<SpriteRenderer>();
        // Picks the sub-sprite named "mission_gear" from the sheet. If none matches, Array.Find
        // returns null and the gear draws nothing.
        _accessorieGearRenderer.sprite = System.Array.Find(Resources.LoadAll<Sprite>("Textures/Mission/UI/mission_gear"), delegate (Sprite sprite)
        {
            return sprite.name.Equals("mission_gear");
        });
        _object.ViewAccessorieGear.name = "ViewAccessorieGear";
        _object.ViewAccessorieGear.transform.parent = root.transform;
        _object.ViewAccessorieGear.transform.localPosition = new Vector3(63f, 35f, 0f);
        _object.ViewAccessorieGear.transform.localScale = new Vector3(10f, 10f, 1f);

        _object.RetireDelegate = _retireDelegate;

        Vector3 tvec = new Vector3(63f, 31f, 0f);

        //ゲージとかの設定
        _object.UIScore = (Instantiate(Resources.Load("Prefabs/Mission/UI/UIParts_Score")) as GameObject).GetComponent<UIScoreController>();
        _object.UIScore.transform.parent = rightRoot.transform;
        _object.UIScore.transform.localPosition = new Vector3(61f, 30f, 0f);
        _object.UIScore.transform.localScale = new Vector3(8.5f, 8.5f, 1f);
        _object.UIScore.transform.localEulerAngles = Vector3.zero;
        _object.UIScore.Initialize();
        // The display starts at 0, matching the initial NowViewScore, so the first UpdateUI_Score
        // eases up from there.
        _object.UIScore.setScore(0);
        _object.SlideInList_Right.Add(_object.UIScore.gameObject);

        // The distance readout exists only when at least one condition has BossDefeat equal to 0.
        // The Count check also keeps Max from running on an empty sequence, where it would throw.
        // For example, mileages 300 and 800 give a starting distance of 800.
        if (_dataList.Where(d => d.BossDefeat == 0).ToList().Count > 0)
        {
            _object.DefaultRunningDistance = _dataList.Where(d => d.BossDefeat == 0).ToList().Select(d => d.Mileage).Max();
            _object.UIRunningDistance = (Instantiate(Resources.Load("Prefabs/Mission/UI/ja/UIRunningDistance")) as GameObject).GetComponent<UIMissionNumData>();
            _object.UIRunningDistance.transform.parent = rightRoot.transform;
            _object.UIRunningDistance.transform.localPosition = new Vector3(63f, 25f, 0f);
            _object.UIRunningDistance.transform.localScale = new Vector3(10f, 10f, 1f);
            _object.UIRunningDistance.transform.localEulerAngles = Vector3.zero;
            _object.SlideInList_Right.Add(_object.UIRunningDistance.gameObject);
        }

        _object.UIRemainTime = (Instantiate(Resources.Load("Prefabs/Mission/UI/ja/UIRemainTime")) as GameObject).GetComponent<UIMissionNumData>();
        _object.UIRemainTime.transform.parent = rightRoot.transform;
        // Without the distance readout, the timer moves up to y 25 to take its slot.
        _object.UIRemainTime.transform.localPosition = (_dataList.Where(d => d.BossDefeat == 0).ToList().Count > 0) ? new Vector3(63f, 20f, 0f) : new Vector3(63f, 25f, 0f);
        _object.UIRemainTime.transform.localScale = new Vector3(10f, 10f, 1f);
        _object.UIRemainTime.transform.localEulerAngles = Vector3.zero;
        _object.SlideInList_Right.Add(_object.UIRemainTime.gameObject);

        _object.UIPauseButton = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Mission/UI/MissionPauseButton_Pause"))).GetComponent<MissionUIButton>();
        _object.UIPauseButton.gameObject.transform.parent = _object.UISlideInRoot_Left.transform;
        _object.UIPauseButton.gameObject.transform.localPosition = new Vector3(-59f, 31f, 0f);
        _object.UIPauseButton.gameObject.transform.localScale = new Vector3(10f, 10f, 10f);
        _object.SlideInList_Left.Add(_object.UIPauseButton.gameObject);

        // The pause window is built now but closed at once, ready for OpenPauseWindow.
        _object.PauseWindow = (Instantiate(Resources.Load("Prefabs/Mission/UI/MissionPauseWindow")) as GameObject).GetComponent<UIMissionPauseWindow>();
        _object.PauseWindow.gameObject.transform.parent = root.transform;
        _object.PauseWindow.gameObject.transform.localPosition = new Vector3(0f, 0f, -10f);
        _object.PauseWindow.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        _object.PauseWindow.CloseWindow();

        // The pause button is hidden in any scene other than ExecuteMission, ExecuteBoss and
        // ExecuteHantingBattle.
        if (_sceneBehaviour is ExecuteMission == false && _sceneBehaviour is ExecuteBoss == false && _sceneBehaviour is ExecuteHantingBattle == false)
        {
            _object.UIPauseButton.gameObject.SetActive(false);
        }


        CmnSystem.MobileRendererSetting(_object.gameObject);

        _object.isHunting = _isHunting;

        return _object;
    }

    public bool isOpenPauseWindow
    {
        get
        {
            // Touch-up reads this same flag to choose between handling the window buttons and the
            // pause button.
            return this.PauseWindow.isOpen;
        }
    }

    public bool isDedableRetry
    {
        get
        {
            return this._isDesableRetry;
        }
        set
        {
            this._isDesableRetry = value;
        }
    }

    /// <summary>
    /// Loads the texture "modelicon_" + _iconName through ResourceLoader and stacks a status widget
    /// on the left slide root. With TopPosition y at 22, the first three icons sit at y 22, 12 and
    /// 2. Call this before UIPartsSlideInSetting so the icon's position gets recorded.
    /// </summary>
    public void AddStatus(string _settingName, Charactor _c, string _iconName)
    {
        Texture2D _icon = SingletonMonoBehaviour<ResourceLoader>.Instance.GetLoadedResource(("Textures/Common/ModelIcon/modelicon_" + _iconName), false) as Texture2D;
        CharacterStatusIcon statusIcon = CharacterStatusIcon.Create(_settingName, _c, _icon, this.UISlideInRoot_Left);
        statusIcon.gameObject.transform.localPosition = new Vector3(TopPosition.x, TopPosition.y + (StatusList.Count * -10f), TopPosition.z);
        statusIcon.gameObject.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
        StatusList.Add(statusIcon);
        SlideInList_Left.Add(statusIcon.gameObject);
    }

    public void UpdateUI_KillEnemyNum(int _enemyID, int _num, bool _isBossID, float _settinfRate = 0)
    {

    }

    /// <summary>
    /// Each call moves one easing step, so it must be called repeatedly for the display to reach
    /// _score. With animation, the shown value moves a fifth of the gap using integer division, and
    /// it jumps to the target once that step is 1 or less or the gap is negative. For example,
    /// going from 0 to 1000 shows 200, 360, 488 and so on; a gap of 9 gives 9/5 = 1, so it jumps.
    /// </summary>
    public void UpdateUI_Score(int _score, bool _scoreAnimation = true)
    {
        if (this.UIScore == null)
        {
            return;
        }

        if (this.NowViewScore == _score)
        {
            return;
        }


        if (_scoreAnimation)
        {
            int spredScore = _score - this.NowViewScore;
            this.NowViewScore = (spredScore / 5 <= 1) ? _score : this.NowViewScore + spredScore / 5;
            this.UIScore.setScore(this.NowViewScore);
            return;
        }
        else
        {
            this.NowViewScore = _score;
            this.UIScore.setScore(this.NowViewScore);
        }
    }

    /// <summary>
    /// Spawns a floating score popup at x 20, level with the score display and slightly in front of
    /// it. It is skipped when there is no score display, during slide-out, and for scores of 0 or
    /// less.
    /// </summary>
    public void CreateScoreAnimationPlate(int _score)
    {
        if (this.UIScore == null)
        {
            return;
        }
        if (this.SlideOutStart)
        {
            return;
        }
        if (_score <= 0)
        {
            return;
        }

        GameObject obj = Instantiate(this.Prefab_ScoreAnimationPlate) as GameObject;
        ScoreAnimationPlate script = obj.GetComponent<ScoreAnimationPlate>();
        script.PlayScoreAnimation(this.gameObject, new Vector3(20, this.UIScore.gameObject.transform.localPosition.y, -0.1f), _score, this.ScoreAnimationSpriteResourcePath, this.ScoreAnimationSpriteSeparatorResourcePath);
    }

    public void UpdateUI_ItemNum(int _itemID, int _num)
    {

    }

    /// <summary>
    /// Shows the remaining seconds rounded up. For example, a limit of 60 with 52.3 played leaves
    /// 7.7, which is shown as 8.
    /// </summary>
    public void UpdateUI_Time(bool _countDownFlag, float _limitTime, float _playingTime)
    {
        if (this.UIRemainTime == null)
        {
            return;
        }

        float remainTime = _limitTime - _playingTime;
        this.UIRemainTime.setData(Mathf.CeilToInt(remainTime));
    }

    /// <summary>
    /// Shows DefaultRunningDistance minus _positionz, clamped at 0. With 800, position 300 shows
    /// 500 and position 900 shows 0.
    /// </summary>
    public void UpdateUI_Distance(int _positionz)
    {
        if (this.UIRunningDistance == null)
        {
            return;
        }
        int distance = this.DefaultRunningDistance - _positionz;
        distance = (distance < 0) ? 0 : distance;
        this.UIRunningDistance.setData(distance);
    }
    /// <summary>
    /// Registers an object with one side and reparents it to that side's root; transform.parent
    /// keeps its world position, so its layout carries over. This must happen before
    /// UIPartsSlideInSetting, because the position arrays are sized from the lists at that moment.
    /// </summary>
    public void additionSlideActionObject(SLIDE _slide, GameObject _additionObject)
    {
        switch (_slide)
        {
            case SLIDE.LEFT:
                this.SlideInList_Left.Add(_additionObject);
                _additionObject.transform.parent = this.UISlideInRoot_Left.transform;
                break;
            case SLIDE.RIGHT:
                this.SlideInList_Right.Add(_additionObject);
                _additionObject.transform.parent = this.UISlideInRoot_Right.transform;
                break;
            case SLIDE.TOP:
                this.SlideInList_Top.Add(_additionObject);
                _additionObject.transform.parent = this.UISlideInRoot_Top.transform;
                break;
            case SLIDE.BOTTOM:
                this.SlideInList_Bottom.Add(_additionObject);
                _additionObject.transform.parent = this.UISlideInRoot_Bottom.transform;
                break;
        }
    }

    /// <summary>
    /// Copies each object's current localPosition into an array in list order; the slide methods
    /// rely on that index pairing.
    /// </summary>
    private void CreateSlideInData(List<GameObject> _objList, out Vector3[] _outSettingPositionArray)
    {
        _outSettingPositionArray = new Vector3[_objList.Count];
        for (var i = 0; i < _objList.Count; i++)
        {
            _outSettingPositionArray[i] = new Vector3(_objList[i].transform.localPosition.x, _objList[i].transform.localPosition.y, _objList[i].transform.localPosition.z);
        }
    }

    /// <summary>
    /// One slide-in frame. Each object is pushed out by the offset times 30, divided by how many
    /// objects are at or after it, so the last object in the list starts farthest out and all of
    /// them arrive together. The offset then shrinks to 7/8 and snaps to zero at 0.01 or less. For
    /// example, the right side with 3 objects and offset (5,0,0) gives x offsets of 50, 75 and 150
    /// on the first frame, and the offset reaches zero after 47 frames.
    /// </summary>
    private void SlideInAction(List<GameObject> _objList, Vector3[] _defPosArray, ref Vector3 _additionVector)
    {
        for (var i = 0; i < _objList.Count; i++)
        {
            _objList[i].transform.localPosition = _defPosArray[i] + (_additionVector / (_objList.Count - i)) * 30;
        }
        Vector3 nv = _additionVector - (_additionVector / 8);
        _additionVector = (nv.magnitude <= 0.01f) ? Vector3.zero : nv;
    }

    /// <summary>
    /// One slide-out frame: each object moves by the offset times 30, divided by its 1-based index,
    /// so the first object in the list leads. The offset grows by a tenth plus _moveVector each
    /// frame. Starting from zero with a step of 0.02, it follows 0.2*(1.1^n - 1) and passes 100
    /// after 66 frames.
    /// </summary>
    private void SlideOutAction(List<GameObject> _objList, Vector3[] _defPosArray, ref Vector3 _additionVector, Vector3 _moveVector)
    {
        for (var i = 0; i < _objList.Count; i++)
        {
            _objList[i].transform.localPosition = _defPosArray[i] + (_additionVector / (i + 1)) * 30;
        }
        _additionVector += (_additionVector / 10) + _moveVector;
    }

    /// <summary>
    /// Every widget must already be registered and at its final layout; an object added later has
    /// no entry in the position arrays.
    /// </summary>
    public void UIPartsSlideInSetting(System.Action _finishDelegate = null)
    {
        //現在の位置を記録しておかなければならないのでここでセットアップに移行する
        this.SlideInStart = true;
        this.SlideInFinishDelegate = _finishDelegate;
        this.CreateSlideInData(this.SlideInList_Right, out this.SlideInObjectDefaultPositions_Right);
        this.CreateSlideInData(this.SlideInList_Left, out this.SlideInObjectDefaultPositions_Left);
        this.CreateSlideInData(this.SlideInList_Top, out this.SlideInObjectDefaultPositions_Top);
        this.CreateSlideInData(this.SlideInList_Bottom, out this.SlideInObjectDefaultPositions_Bottom);
    }

    /// <summary>
    /// The exit starts on the next Update from the positions recorded by UIPartsSlideInSetting, so
    /// that method must have run first.
    /// </summary>
    public void UIPartsSlideOutSetting(System.Action _finishDelegate = null)
    {
        this.SlideOutStart = true;
        this.SlideOutFinishDelegate = _finishDelegate;
    }

    public void Update()
    {
        if (this.ViewAccessorieGear != null)
        {
            // Spins the gear 0.5 degrees around z each frame.
            this.ViewAccessorieGear.transform.localEulerAngles += new Vector3(0f, 0f, 0.5f);
        }


        if (this.SlideInStart)
        {
            this.SlideInAction(this.SlideInList_Right, this.SlideInObjectDefaultPositions_Right, ref this.SlideInAdditionPosition_Right);
            this.SlideInAction(this.SlideInList_Left, this.SlideInObjectDefaultPositions_Left, ref this.SlideInAdditionPosition_Left);
            this.SlideInAction(this.SlideInList_Top, this.SlideInObjectDefaultPositions_Top, ref this.SlideInAdditionPosition_Top);
            this.SlideInAction(this.SlideInList_Bottom, this.SlideInObjectDefaultPositions_Bottom, ref this.SlideInAdditionPosition_Bottom);

            // Each offset becomes exactly zero through the snap in SlideInAction, so this fires on
            // the frame the last side snaps. With equal 5-unit starting offsets, all four sides
            // snap together.
            if (this.SlideInAdditionPosition_Right.magnitude <= 0f &&
               this.SlideInAdditionPosition_Left.magnitude <= 0f &&
               this.SlideInAdditionPosition_Top.magnitude <= 0f &&
               this.SlideInAdditionPosition_Bottom.magnitude <= 0f
               )
            {
                this.SlideInStart = false;
                if (this.SlideInFinishDelegate != null)
                {
                    this.SlideInFinishDelegate.Invoke();
                }
            }
        }

        if (this.SlideOutStart)
        {
            this.SlideOutAction(this.SlideInList_Right, this.SlideInObjectDefaultPositions_Right, ref this.SlideInAdditionPosition_Right, new Vector3(0.02f, 0f, 0f));
            this.SlideOutAction(this.SlideInList_Left, this.SlideInObjectDefaultPositions_Left, ref this.SlideInAdditionPosition_Left, new Vector3(-0.02f, 0f, 0f));
            this.SlideOutAction(this.SlideInList_Top, this.SlideInObjectDefaultPositions_Top, ref this.SlideInAdditionPosition_Top, new Vector3(0f, 0.02f, 0f));
            this.SlideOutAction(this.SlideInList_Bottom, this.SlideInObjectDefaultPositions_Bottom, ref this.SlideInAdditionPosition_Bottom, new Vector3(0f, -0.02f, 0f));

            // All four sides must pass 100 before the finish callback runs, and every side keeps
            // moving until then.
            if (this.SlideInAdditionPosition_Right.magnitude > 100 &&
               this.SlideInAdditionPosition_Left.magnitude > 100 &&
               this.SlideInAdditionPosition_Top.magnitude > 100 &&
               this.SlideInAdditionPosition_Bottom.magnitude > 100
               )
            {
                this.SlideOutStart = false;
                if (this.SlideOutFinishDelegate != null)
                {
                    this.SlideOutFinishDelegate.Invoke();
                }
            }
        }

        if (this._ReturnIsland)
        {
            // Raises the material alpha by 0.01 per frame while keeping the color black; starting
            // from 0 this takes about 100 frames to reach 1.
            this.BlackPlate.renderer.material.color = new Color(0, 0, 0, this.BlackPlate.renderer.material.color.a + 0.01f);
            if (this.BlackPlate.renderer.material.color.a < 1f)
            {
                return;
            }
            else
            {
                // Clears the pause flag left on by the pause window, then runs the retire callback
                // before the Result scene is requested.
                this._ReturnIsland = false;
                PauseControllBehaviour.Pause = false;

                if (this.RetireDelegate != null)
                {
                    this.RetireDelegate.Invoke();
                }
                Application.LoadLevel("Result");
                SingletonMonoBehaviour<TelmerioUtil>.Instance.setPrevSceneName(this.NowScene);
                return;
            }
        }
    }



    /// <summary>
    /// Press handler. It returns early when input is disabled, when neither isMobile nor isWinDebug
    /// is set, during a retire fade, or during a slide. Otherwise OverlapPoint checks for a
    /// collider under the touch, and a downward raycast from that point picks the object to
    /// remember and highlight.
    /// </summary>
    private void TouchDownDelegate()
    {
        if (EnableInput == false)
        {
            return;
        }

        if (isMobile == false && isWinDebug == false)
        {
            return;
        }

        // Cleared before the later guards, so an ignored press can never complete a click on
        // release.
        this.SelectTempObject = null;

        if (this._ReturnIsland == true) { return; }
        if (this.SlideInStart || this.SlideOutStart) { return; } //スライド動作中にタッチアクションを起こさせない用のシールド

        // The pointer position is converted through the UI camera, so hit tests run in that
        // camera's world space.
        var position = this.UICamera.ScreenToWorldPoint(Input.mousePosition);
        Collider2D c = Physics2D.OverlapPoint(position);
        if (c == null)
        {
            return;
        }

        RaycastHit2D hit = Physics2D.Raycast(position, -Vector2.up);
        if (hit)
        {
            this.SelectTempObject = hit.collider.gameObject;
            // Highlights whichever pause-window button CheckButtonPush reports for the hit object.
            this.PauseWindow.SettingFocusButton(this.PauseWindow.CheckButtonPush(hit.collider.gameObject));

            // While paused, the pause button cannot be selected, so releasing over it does
            // nothing.
            if (PauseControllBehaviour.Pause && SelectTempObject == this.UIPauseButton.gameObject)
            {
                this.SelectTempObject = null;
            }


            this.UIPauseButton.SettingButtonState(SelectTempObject == this.UIPauseButton.gameObject);

        }
    }

    /// <summary>
    /// Hold handler: once the finger leaves the pressed object, both the window highlight and the
    /// pause button state are cleared. SelectTempObject is kept, so touch-up still compares against
    /// it.
    /// </summary>
    private void TouchStationaryDelegate()
    {
        if (EnableInput == false)
        {
            return;
        }

        if (isMobile == false && isWinDebug == false)
        {
            return;
        }

        if (this.SelectTempObject == null)
        {
            return;
        }
        if (this.SlideInStart || this.SlideOutStart) { return; } //スライド動作中にタッチアクションを起こさせない用のシールド

        var position = this.UICamera.ScreenToWorldPoint(Input.mousePosition);
        Collider2D c = Physics2D.OverlapPoint(position);
        if (c == null)
        {
            this.PauseWindow.SettingFocusButton(UIMissionPauseWindow.BUTTON.NON);
            this.UIPauseButton.SettingButtonState(false);
            return;
        }

        RaycastHit2D hit = Physics2D.Raycast(position, -Vector2.up);
        if (hit)
        {
            // The finger is still over the pressed object, so the highlight stays.
            if (this.SelectTempObject == hit.collider.gameObject) { return; }
            this.PauseWindow.SettingFocusButton(UIMissionPauseWindow.BUTTON.NON);
            this.UIPauseButton.SettingButtonState(false);
        }
        else
        {
            this.PauseWindow.SettingFocusButton(UIMissionPauseWindow.BUTTON.NON);
            this.UIPauseButton.SettingButtonState(false);

        }
    }

    /// <summary>
    /// Release handler: it clears every highlight first, then acts only when the raycast hits the
    /// object that was pressed. With the window open, it handles retire or return to game;
    /// otherwise a hit on the pause button opens the window.
    /// </summary>
    private void TouchUpDelegate()
    {
        if (EnableInput == false)
        {
            return;
        }

        if (isMobile == false && isWinDebug == false)
        {
            return;
        }

        if (this.SlideInStart || this.SlideOutStart) { return; } //スライド動作中にタッチアクションを起こさせない用のシールド

        this.PauseWindow.SettingFocusButton(UIMissionPauseWindow.BUTTON.NON);
        this.UIPauseButton.SettingButtonState(false);

        var position = this.UICamera.ScreenToWorldPoint(Input.mousePosition);
        Collider2D c = Physics2D.OverlapPoint(position);
        if (c == null)
        {
            return;
        }

        RaycastHit2D hit = Physics2D.Raycast(position, -Vector2.up);
        if (hit)
        {
            // A release over a different object than the one pressed does nothing, which cancels
            // the click.
            if (this.SelectTempObject != hit.collider.gameObject) { return; }
            this.SelectTempObject = null;
            if (this.PauseWindow.isOpen)
            {
                UIMissionPauseWindow.BUTTON button = this.PauseWindow.CheckButtonPush(hit.collider.gameObject);
                // Retire is ignored while isDedableRetry is true.
                if (button == UIMissionPauseWindow.BUTTON.RETIRED && this._isDesableRetry == false)
                {
                    this.RetireMission();
                }
                else if (button == UIMissionPauseWindow.BUTTON.RETURNGAME)
                {
                    this.ClosePauseWindow();
                }
            }
            else
            {
                if (hit.collider.gameObject == this.UIPauseButton.gameObject && this.PauseWindow.isOpen == false)
                {
                    this.OpenPauseWindow(this.isHunting);
                }
            }
        }
    }

    /// <summary>
    /// Returns false during a slide. Otherwise it hides the pause button, sets the global pause
    /// flag, opens the window with the playing mission, and shifts BlackPlate +6 on z at 60% black.
    /// ClosePauseWindow undoes each of these steps.
    /// </summary>
    public bool OpenPauseWindow(bool _isHunting = false)
    {
        if (this.SlideInStart || this.SlideOutStart)
        {
            return false;
        }

        this.UIPauseButton.SettingButtonState(false);
        this.UIPauseButton.gameObject.SetActive(false);
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);
        PauseControllBehaviour.Pause = true;
        this.PauseWindow.OpenWindow(SingletonMonoBehaviour<MissionConditionDatas>.Instance.PlayingMissionVo, _isHunting);
        this.BlackPlate.transform.localPosition += new Vector3(0, 0, 6);
        this.BlackPlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.6f);
        return true;
    }


    /// <summary>
    /// Calls must pair with OpenPauseWindow, since each one shifts BlackPlate back 6 on z
    /// unconditionally.
    /// </summary>
    public void ClosePauseWindow()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE01_SE_OK, 1f, false);
        this.UIPauseButton.gameObject.SetActive(true);
        this.PauseWindow.CloseWindow();
        PauseControllBehaviour.Pause = false;
        this.BlackPlate.transform.localPosition -= new Vector3(0, 0, 6);
        this.BlackPlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0f);
    }

    /// <summary>
    /// Starts the exit: the z shift cancels the +6 from OpenPauseWindow and the layer change moves
    /// BlackPlate to the UI layer. Update then fades it in and loads Result. The window and the
    /// pause flag are left as they are, and Update clears the flag when the fade ends.
    /// </summary>
    public void RetireMission()
    {
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE02_SE_Cancel, 1f, false);
        this._ReturnIsland = true;
        this.BlackPlate.transform.localPosition -= new Vector3(0, 0, 6);
        this.BlackPlate.layer = LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.UI);

        SoundController.getInstance().SoundPlayFade(SoundController.SOUND_TYPE.TYPE_LOOP_SE, SoundController.SOUND.SE23_Charge_Start_2, 1f, SoundController.FADE_TYPE.OUT, 30, true); //チャージ音をだずメニュー復帰の音を即時鳴らし、ミッションリザルトに来たタイミングでチャージ音のみフェードアウトさせる
        SoundController.getInstance().UnsetRootParentObject(); //ボス戦とミッション戦のみ「バトルとか倒すと鳴る音」を無音にし、ミッション結果移行やゲームオーバー時のボイスを鳴らす

        // Zeroes the result record, so the Result scene sees no time, life or kill score and no
        // clear.
        SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playingTime = 0;
        SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.clearTime = 0;
        SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.playerLifePoint = 0;
        SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.killEnemyScore = 0;
        SingletonMonoBehaviour<UserDatas>.Instance.missionUserResultData.missionClear = false;


    }

    /// <summary>
    /// Mission scene setup: finds "2D/Camera" and "2D/GUI" by path and builds the core controller.
    /// It then creates the combo, player status, remaining-time effects and cut-in, and returns
    /// them through the ref parameters. The controller stays active, unlike in the boss and hunting
    /// variants.
    /// </summary>
    public static GamePlayUIController CreateAndSettingMissionUI(BaseBehaviour _sceneBehaviour, List<MissionClearConditionMasterData> _conditionList, ref Camera _uiCamera, ref GameObject _uiRoot, ref ComboStatus _comboUI, ref UIPlayerStatus _playerUI, ref RemainTimeEffect[] _timeEffects, ref SpecialCutIn _cutin, GameObject _fadePlate, PlayerCharactor _player, List<EnemyCharactor> _enemys, System.Action _retiredDelegate)
    {
        _uiCamera = GameObject.Find("2D/Camera").gameObject.GetComponent<Camera>();
        _uiRoot = GameObject.Find("2D/GUI").gameObject;
        GamePlayUIController script = GamePlayUIController.CreateGamePlayUIController(_sceneBehaviour, _uiCamera, _fadePlate, _uiRoot, _conditionList, _sceneBehaviour.cmnSystem, _retiredDelegate);


        // The combo UI gets the count of enemies whose object is not on the FIELD_OBJECT layer.
        _comboUI = ComboStatus.CreateUI(_uiRoot.gameObject, _enemys.Where(e => e.GetGameObject().layer != LayerMaskSupport.getLayerNumber(LayerMaskSupport.LAYERMASK.FIELD_OBJECT)).ToList().Count);
        script.additionSlideActionObject(GamePlayUIController.SLIDE.TOP, _comboUI.gameObject);

        _playerUI = UIPlayerStatus.Create();
        _playerUI.changeUseBarActive(false, false, false, false);
        _playerUI.setHPGaugeScale(1f);
        _playerUI.setSPGaugeScale(1f);
        _playerUI.setUseSPGaugeScale(1f, false);
        // The speed shown is NowSpeed times 30*60*60, divided by 1000 and floored; for example,
        // 0.5 gives 54.
        _playerUI.setSpeed(Mathf.FloorToInt((_player.GetStatus().NowSpeed * 30 * 60 * 60) / 1000));
        _playerUI.gameObject.transform.parent = _uiRoot.transform;
        // Placed at the player's screen point; the next lines set the scale and force local z to
        // 10 while keeping x and y.
        _playerUI.gameObject.transform.position = _uiCamera.WorldToScreenPoint(_player.CharacterTransform.position);
        _playerUI.gameObject.transform.localScale = new Vector3(10f, 10f, 10f);
        _playerUI.gameObject.transform.localPosition = new Vector3(_playerUI.gameObject.transform.localPosition.x, _playerUI.gameObject.transform.localPosition.y, 10);

        // Creates one effect per entry in RemainTimeEffect.RemainEffectResource, each created with
        // its index.
        _timeEffects = new RemainTimeEffect[RemainTimeEffect.RemainEffectResource.Length];
        for (int i = 0; i < _timeEffects.Length; i++)
        {
            _timeEffects[i] = RemainTimeEffect.Create(_uiRoot, i);
        }

        // Uses entries 1 and 2 of supportPlayerVoList, so the list needs at least three entries or
        // indexing throws.
        _cutin = SpecialCutIn.Create(SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList[1], SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList[2]);
        _cutin.gameObject.transform.position = new Vector3(-2000, -2000, 0);

        return script;
    }

    /// <summary>
    /// Boss scene setup: sets the camera far plane to 50, moves the GUI root 5 on z, and builds the
    /// core controller. It then adds a hidden player status, a boss life bar on the top slide, one
    /// status icon for the player and each support, time effects, the cut-in and the movie frame.
    /// The controller is deactivated before returning, so its Update, slides included, does not run
    /// until the caller activates it.
    /// </summary>
    public static GamePlayUIController CreateAndSettingBossUI(BaseBehaviour _sceneBehaviour, List<MissionClearConditionMasterData> _conditionDatas, ref Camera _uiCamera, ref GameObject _uiRoot, ref UIPlayerStatus _playerStatusUI, ref UIBossLife _bossLifeUI, ref SpecialCutIn _spCutin, ref RemainTimeEffect[] _timeEffect, ref GameObject _movieFrame, GameObject _fadePlate, BossScenePlayerCharactor _player, List<SupportPartner> _supports, EnemyCharactor _boss, System.Action _retiredDelegate)
    {
        _uiCamera = GameObject.Find("2D/Camera").gameObject.GetComponent<Camera>();
        _uiCamera.farClipPlane = 50f;
        _uiRoot = GameObject.Find("2D/GUI").gameObject;
        _uiRoot.transform.localPosition += new Vector3(0, 0, 5f);

        GamePlayUIController _uiController = GamePlayUIController.CreateGamePlayUIController(_sceneBehaviour, _uiCamera, _fadePlate, _uiRoot, _conditionDatas, _sceneBehaviour.cmnSystem, _retiredDelegate);

        _playerStatusUI = UIPlayerStatus.Create();
        _playerStatusUI.gameObject.transform.parent = _uiRoot.transform;
        _playerStatusUI.gameObject.transform.localScale = new Vector3(10f, 10f, 1f);
        _playerStatusUI.changeUseBarActive(true, true, true, false);
        _playerStatusUI.setHPGaugeScale(1f);
        _playerStatusUI.setSPGaugeScale(1f);
        _playerStatusUI.setUseSPGaugeScale(1f, false);
        _playerStatusUI.gameObject.SetActive(false);

        GameObject uiBossLifeRoot = new GameObject();
        uiBossLifeRoot.name = "BossStatusPositionTempObject";
        uiBossLifeRoot.transform.parent = _uiRoot.transform;
        uiBossLifeRoot.transform.localPosition = Vector3.zero;
        uiBossLifeRoot.transform.localScale = Vector3.one;
        // Placed under a helper root first; additionSlideActionObject then reparents it to the top
        // slide root while keeping its world position.
        _bossLifeUI = UIBossLife.Create(0);
        _bossLifeUI.gameObject.transform.parent = uiBossLifeRoot.transform;
        _bossLifeUI.gameObject.transform.localPosition = new Vector3(-19f, 30f, 10f);
        _bossLifeUI.gameObject.transform.localScale = new Vector3(10f, 10f, 1f);
        _bossLifeUI.gameObject.SetActive(false);
        _uiController.additionSlideActionObject(GamePlayUIController.SLIDE.TOP, _bossLifeUI.gameObject);

        // Status icons stack in call order: "Player" at the top, then "Support1", "Support2" and
        // so on.
        _uiController.AddStatus("Player", _player, _player.TelmerioID.ToString());
        for (int i = 0; i < _supports.Count; i++)
        {
            _uiController.AddStatus("Support" + (i + 1), _supports[i], _supports[i].TelmerioID.ToString());
        }

        _uiController.gameObject.SetActive(false);

        _timeEffect = new RemainTimeEffect[RemainTimeEffect.RemainEffectResource.Length];
        for (int i = 0; i < _timeEffect.Length; i++)
        {
            _timeEffect[i] = RemainTimeEffect.Create(_uiRoot, i);
        }

        _spCutin = SpecialCutIn.Create(SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList[1], SingletonMonoBehaviour<UserDatas>.Instance.supportPlayerVoList[2]);
        _spCutin.gameObject.transform.localEulerAngles = new Vector3(45f, 0f, 0f);
        _spCutin.gameObject.transform.position = new Vector3(-5000, 0, 0);

        _movieFrame = Object.Instantiate(Resources.Load("Prefabs/Boss/MoveFrame") as GameObject) as GameObject;
        _movieFrame.transform.parent = _uiRoot.transform;
        _movieFrame.transform.localPosition = new Vector3(0, 0, 1f);
        _movieFrame.transform.localScale = Vector3.one;
        _movieFrame.transform.localEulerAngles = Vector3.zero;

        return _uiController;
    }

    /// <summary>
    /// Hunting setup: passes true so the pause window opens in hunting mode. _bossLifeUI must
    /// already be a list, because the bars are appended to it. The radar joins the right slide, and
    /// the controller is deactivated before returning, as in the boss variant.
    /// </summary>
    public static GamePlayUIController CreateHuntingBossUI(BaseBehaviour _sceneBehaviour, List<MissionClearConditionMasterData> _conditionDatas, ref Camera _uiCamera, ref GameObject _uiRoot, ref UIPlayerStatus _playerStatusUI, ref List<UIBossLife> _bossLifeUI, ref SpecialCutIn _spCutin, ref RemainTimeEffect[] _timeEffect, ref GameObject _movieFrameTop, ref GameObject _movieFrameBot, ref DamageEffect _playerDamage, GameObject _fadePlate, HuntingBattlePlayerCharacter _player, List<GuardianEnemy> _guardians, ref UIHuntingRader _rader, System.Action _retiredDelegate)
    {
        _uiCamera = GameObject.Find("2D/Camera").gameObject.GetComponent<Camera>();
        _uiCamera.farClipPlane = 50f;
        _uiRoot = GameObject.Find("2D/GUI").gameObject;
        _uiRoot.transform.localPosition += new Vector3(0, 0, 5f);

        GamePlayUIController _uiController = GamePlayUIController.CreateGamePlayUIController(_sceneBehaviour, _uiCamera, _fadePlate, _uiRoot, _conditionDatas, _sceneBehaviour.cmnSystem, _retiredDelegate, true);

        _playerStatusUI = UIPlayerStatus.CreateHuntingUI();
        _playerStatusUI.gameObject.transform.parent = _uiRoot.transform;
        _playerStatusUI.gameObject.transform.localScale = new Vector3(10f, 10f, 1f);
        _playerStatusUI.changeUseBarActive(true, true, true, false);
        _playerStatusUI.setHPGaugeScale(1f);
        _playerStatusUI.setSPGaugeScale(1f);
        _playerStatusUI.setUseSPGaugeScale(1f, false);
        _playerStatusUI.gameObject.SetActive(false);

        GameObject uiBossLifeRoot = new GameObject();
        uiBossLifeRoot.name = "GuardianStatusPositionTempObject";
        uiBossLifeRoot.transform.parent = _uiRoot.transform;
        uiBossLifeRoot.transform.localPosition = Vector3.zero;
        uiBossLifeRoot.transform.localScale = Vector3.one;
        // The fade plate is reparented under the GUI root; transform.parent keeps its world
        // position.
        _fadePlate.transform.parent = _uiRoot.transform;

        // Three guardian bars are created with 1-based ids and stacked 3.5 units apart, at y 31.5,
        // 28 and 24.5.
        for (int i = 0; i < 3; i++)
        {
            UIBossLife data = UIBossLife.Create(i + 1);
            data.gameObject.transform.parent = uiBossLifeRoot.transform;
            data.gameObject.transform.localPosition = new Vector3(-14f, 31.5f - (i * 3.5f), 10f);
            data.gameObject.transform.localScale = new Vector3(10f, 15f, 1f);
            data.gameObject.SetActive(false);
            _bossLifeUI.Add(data);
            _uiController.additionSlideActionObject(GamePlayUIController.SLIDE.TOP, _bossLifeUI[i].gameObject);
        }

        _rader = UIHuntingRader.Create();
        _rader.gameObject.transform.parent = _uiRoot.transform;
        _rader.gameObject.transform.localPosition = new Vector3(47f, -19f, 10f);
        _rader.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _rader.gameObject.transform.localScale = new Vector3(8f, 8f, 1f);
        // ConvertAll upcasts each GuardianEnemy to EnemyCharactor for the radar.
        _rader.SetEnemy(_guardians.ConvertAll<EnemyCharactor>(e => e));

        _uiController.additionSlideActionObject(GamePlayUIController.SLIDE.RIGHT, _rader.gameObject);

        _uiController.gameObject.SetActive(false);

        _timeEffect = new RemainTimeEffect[RemainTimeEffect.RemainEffectResource.Length];
        for (int i = 0; i < _timeEffect.Length; i++)
        {
            _timeEffect[i] = RemainTimeEffect.Create(_uiRoot, i);
        }

        GameObject _temp = Object.Instantiate(Resources.Load("Prefabs/Boss/MoveFrame") as GameObject) as GameObject;
        _temp.transform.parent = _uiRoot.transform;
        _temp.transform.localPosition = new Vector3(0, 0, 1f);
        _temp.transform.localScale = Vector3.one;
        _temp.transform.localEulerAngles = Vector3.zero;
        // The frame prefab must contain children named "Top" and "Bottom"; each is returned
        // separately through the ref parameters.
        _movieFrameTop = _temp.transform.FindChild("Top").gameObject;
        _movieFrameBot = _temp.transform.FindChild("Bottom").gameObject;

        _playerDamage = DamageEffect.Create();
        _playerDamage.gameObject.transform.parent = _uiRoot.transform;
        _playerDamage.gameObject.transform.localPosition = new Vector3(0f, 0f, 15f);
        _playerDamage.gameObject.transform.localScale = new Vector3(10f, 10f, 1f);

        return _uiController;
    }
}
