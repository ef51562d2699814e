/*
 * Runs a spinning wheel screen. It loads wheel entries from _rouletteVo into a pageable right-hand
 * panel, waits for a swipe, and asks _rouletteVo for the winning slot. It then spins the board
 * until that slot lands under the needle and plays a shutter sequence that reveals the won
 * character with its stats and stars. initRoulette or initRouletteForShop sets _roulettType and
 * clears lockRoulette, and OnStartRot then launches StartRot, which branches on _roulettType to
 * fetch the result and drives CoRolling. The flags _isRotStart, _isRotEnd and _isRotEffectEnd
 * track progress, and Update copies _isRotEnd into the public isRotEnd on the first tap after the
 * reveal.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Telmerio.Network.DataType;

/// <summary>
/// Zoidsroult
/// </summary>
public class RouletteUtils : BaseBehaviour
{
     /// <summary>
     /// Chooses which result-fetching branch StartRot runs. Only the NewGame, Result and Shop
     /// branches set the flag that StartRot's wait loop needs.
     /// </summary>
     private enum RoulettType
    {
        None,
        NewGame,
        Result,
        Shop,
    };

	/// <summary>
	/// Right-panel images, filled in entry order by initializeRightPanel; entries past the array's
	/// length get no image.
	/// </summary>
	[SerializeField] private UITexture[] _textures;
	[SerializeField] private UISprite _Needle;
	[SerializeField] private UISprite _BGBoard;
	[SerializeField] private Animator _GuideAnime;
	[SerializeField] private UIGrid _rightPanel;
	[SerializeField] private GameObject _AtariTelmerio;
    /// <summary>
    /// Clicked from code by StartRot once the shutter has opened on the won character.
    /// </summary>
    [SerializeField] private RouletteIcon _ooatariIcon;
    /// <summary>
    /// CoRolling compares this local y with the touch end point to decide whether to reverse the
    /// spin.
    /// </summary>
    [SerializeField] private Transform _tCenter;
	[SerializeField] private UITexture _telmerioTexture;
	[SerializeField] private UILabel _telmerioName;
	[SerializeField] private UITexture _rewardIconTextureRightPanel;
	[SerializeField] private UILabel _rewardNumLabelRightPanel;
	[SerializeField] private UITexture _rewardIconTexture;
	[SerializeField] private UILabel _rewardNumLabel;
	[SerializeField] private GameObject _rewardWindow;
	[SerializeField] private GameObject _rewardRightPanel;
	[SerializeField] private GameObject RouletteBordRoot;
	[SerializeField] private GameObject GetTelmerioRoot;
	/// <summary>
	/// Needs an Animator with an "Open" trigger; StartRot activates it, waits one second, then
	/// fires that trigger.
	/// </summary>
	[SerializeField] private GameObject ShutterObject;
	/// <summary>
	/// Parent of the character object built in StartRot; DisplayTelmerioDelete removes it again.
	/// </summary>
	[SerializeField] private GameObject TelmerioAddRootObject;
	[SerializeField] private UISprite AtariGradeText;
	[SerializeField] private UISprite AtariGradeTextEffect;
	[SerializeField] private GameObject RouletteRetryConfirmDialog;
	[SerializeField] private UILabel _RouletteRetryConfirmMessage;
	[SerializeField] private UILabel _RouletteResultTELMERIOMaxHP;
	[SerializeField] private UILabel _RouletteResultTELMERIOAtk;
	[SerializeField] private UILabel _RouletteResultTELMERIOShootAtk;
	[SerializeField] private UILabel _RouletteResultTELMERIODef;
	[SerializeField] private UILabel _RouletteResultTELMERIOSpd;
	[SerializeField] private UILabel _RouletteResultTELMERIOName;
    [SerializeField] private UILabel _RouletteResultTELMERIOModel;
    [SerializeField] private UILabel _RouletteResultTELMERIOFravorText;

	/// <summary>
	/// Side the right-panel image slides in from: Left starts 50 units right of its rest x of 0,
	/// Right starts 50 units left of it.
	/// </summary>
	public enum RewardMoveDir
	{
		Left,
		Right,
	}

    /// <summary>
    /// Every wheel entry in server order, duplicates included, rebuilt by initializeRightPanel.
    /// </summary>
    private List<rouletteData> _telmerioIndex = new List<rouletteData>();
    public RouletteVo _rouletteVo = new RouletteVo();
	private RoulettType _roulettType = RoulettType.None;

    /// <summary>
    /// Zero-based slot the wheel must stop on, always set to the result id minus one; CoRolling
    /// turns it into 45 degrees per slot.
    /// </summary>
    public int _targetNum;
    /// <summary>
    /// Swipe length from OnStartRot; CoRolling clamps it to 5..50 and derives the number of turns
    /// from it.
    /// </summary>
    public float _magnitude;

	private Vector3 _vFlick;
	private float _rollDuration;
	/// <summary>
	/// Final board angle for the current spin, computed once per CoRolling run.
	/// </summary>
	private float _targetRollZ;
	/// <summary>
	/// Board angle shown this frame, also the basis for the needle's twitch.
	/// </summary>
	private float _currentRollZ;
	/// <summary>
	/// Set when the spin ends, or at once in the NewGame branch; the public isRotEnd only follows
	/// it in Update.
	/// </summary>
	private bool _isRotEnd = false;
    public bool isRotEnd = false;
	/// <summary>
	/// Set at the very end of StartRot's reveal; Update waits for it before reacting to a tap.
	/// </summary>
	private bool _isRotEffectEnd = false;
	/// <summary>
	/// Set when StartRot begins and cleared only by initRouletteForShop, so OnStartRot starts at
	/// most one spin per shop setup.
	/// </summary>
	private bool _isRotStart = false;

	//初回チュートリアル時
    private bool lockRoulette = true;
    /// <summary>
    /// Position in ViewRouletteDatas' key order for arrow paging; StartRot overwrites it with the
    /// result id minus one.
    /// </summary>
    private int _currentIndex = 0;
    /// <summary>
    /// Unique entries for the right panel, keyed by CreateViewRouletteDictionaryKey.
    /// </summary>
    private Dictionary<string, rouletteData> ViewRouletteDatas = new Dictionary<string, rouletteData>();
    public bool isRotEffectEnd{get{return _isRotEffectEnd; }}

    /// <summary>
    /// Clears the name label and preloads the select sound that StartRot plays when the spin
    /// begins.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _telmerioName.text = string.Empty;
        SoundController.getInstance().LoadResource(SoundController.SOUND.SE08_SE_TELMERIO_Select_1);
    }

    /// <summary>
    /// Releases the sound loaded in Awake.
    /// </summary>
    private void Destroy()
    {
        SoundController.getInstance().unLoadResource(SoundController.SOUND.SE08_SE_TELMERIO_Select_1);
    }
	//右パネルのゾイド画像を取得し差し替え
	private IEnumerator setTelmerioTexture(rouletteData _rouletteData, RewardMoveDir dir)
	{
		//ゾイド画像
		SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(
			string.Format("Textures/Common/ModelIcon/modelicon_{0:D6}", _rouletteData.player_info.id),
			delegate(UnityEngine.Object bundleObj) {
				// Runs whenever the load finishes; the coroutine does not wait for it, so the
				// name, stars and tween below are applied independently of the image arriving.
				_telmerioTexture.mainTexture = bundleObj as Texture;
				_telmerioTexture.fixedAspect = true;
			},
			true,
			false
			);

        //ゾイド名
        _telmerioName.text = string.Format("{0}\n{1}", _rouletteData.player_info.name.Split(';')[0], _rouletteData.player_info.name.Split(';')[1]);
        // Name label sits above the texture (15 over 12). The split above needs player_info.name
        // to contain a ';', or index [1] throws.
        _telmerioTexture.depth = 12;
        _telmerioName.depth = 15;
        // Removes stars left from the previous entry; without this, each page turn would stack
        // another set.
        GameObject starsobj = GameObject.Find(_telmerioTexture.gameObject.name + "/stars");
        if (starsobj != null) Destroy(starsobj);
        SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar(_rouletteData.player_info.star, _telmerioTexture.gameObject, new Vector3(0f, 0f, 0f), 37, 0, 0, 0, false);
        switch (dir)
        {
            case RewardMoveDir.Left:
                //アニメーション演出
                NGUIHelper.TweenPosition(_telmerioTexture.gameObject, new Vector3(50f, -90f, 0f), new Vector3(0f, -90f, 0f), 0f, 0.2f);
                NGUIHelper.TweenAlpha(_telmerioTexture.gameObject, 0f, 255f, 0f, 0.2f);
                break;
            case RewardMoveDir.Right:
                //アニメーション演出
                NGUIHelper.TweenPosition(_telmerioTexture.gameObject, new Vector3(-50f, -90f, 0f), new Vector3(0f, -90f, 0f), 0f, 0.2f);
                NGUIHelper.TweenAlpha(_telmerioTexture.gameObject, 0f, 255f, 0f, 0.2f);
                break;
        }

        // A single yield, so callers that yield on this coroutine resume one frame later.
        yield return null;
	}

    /// <summary>
    /// Joins model_name and each item id with "_". For example, model "A" with items 3 and 7 gives
    /// "A_3_7", so entries with the same model and the same items collapse to one key.
    /// </summary>
    private string CreateViewRouletteDictionaryKey(rouletteData _data)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(_data.player_info.model_name);
        foreach (var item in _data.item)
        {
            sb.Append("_").Append(item.id);
        }
        return sb.ToString();
    }

	//右パネルのゾイド画像を取得し差し替え
	private IEnumerator initializeRightPanel()
	{
		// Clears both collections and the paging index so repeated setup does not append to old
		// data.
		_telmerioIndex.Clear();
		ViewRouletteDatas.Clear();
		int _index = 0;
		// The grid stays disabled while textures load and is re-enabled and repositioned once all
		// have arrived.
		_rightPanel.enabled = false;
        bool isInitTelmerio = false;
        _currentIndex = 0;
		foreach (rouletteData _child in _rouletteVo._rouletteInitialData.roulette)
		{
			rouletteData _tmp = new rouletteData();
			_tmp.id = 0;
			_tmp.player_info.id = _child.player_info.id;
			_tmp.player_info.name = _child.player_info.name;
            _tmp.player_info = _child.player_info;
			_tmp.item = _child.item;

            string dicKey = CreateViewRouletteDictionaryKey(_tmp);
            // Duplicate keys are kept once; arrow paging walks only these unique entries, while
            // _telmerioIndex keeps every slot.
            if (!ViewRouletteDatas.ContainsKey(dicKey))
            {
                ViewRouletteDatas.Add(dicKey, _tmp);
            }

            _telmerioIndex.Add(_tmp);

            // Only the first entry is shown in the name and image area at start; later entries are
            // reached by paging.
            if (!isInitTelmerio)
            {
                isInitTelmerio = true;
                yield return StartCoroutine(setTelmerioTexture(_child, RewardMoveDir.Left));
            }
			//右ボードにゾイドを並べる
			if (_textures.Length > _index)
			{
				bool isDone = false;
				SingletonMonoBehaviour<ResourceLoader>.Instance.LoadResource(
					string.Format("Textures/roulette/roulette_{0:D6}", _child.player_info.id),
					delegate(UnityEngine.Object bundleObj) {
						// The closure captures _index; because the loop below waits for isDone
						// before _index++, each callback writes its own slot.
						_textures[_index].mainTexture = bundleObj as Texture;
						isDone = true;
					},
					true,
					false
					);

				// Waiting here loads the panel textures strictly one after another, in entry
				// order.
				while (!isDone)
				{
					yield return null;
				}
			}
			_index++;
		}

		_rightPanel.enabled = true;
		_rightPanel.Reposition();
		// The fill coroutine ends on the next fixed update after Reposition.
		yield return new WaitForFixedUpdate();
	}

     /// <summary>
     /// Resets every progress flag so the same component can run another shop spin. in_rouletteId
     /// is passed to _rouletteVo, and the wheel is unlocked only in its callback.
     /// </summary>
     public void initRouletteForShop(long in_rouletteId)
     {
         SoundController.getInstance().LoadResource(SoundController.SOUND.SE37_Get_Telmerio);
         _isRotStart = false;
         _isRotEnd = false;
         isRotEnd = false;
         _isRotEffectEnd = false;
         ShutterObject.SetActive(false);
         _GuideAnime.gameObject.SetActive(true);
         // The panel fill is started but not awaited, so a swipe can start a spin before all panel
         // textures have loaded.
         _rouletteVo.initRouletteForShop(delegate()
         {
             StartCoroutine(initializeRightPanel());
             //ルーレットスタート
             lockRoulette = false;
             _roulettType = RoulettType.Shop;
         }, in_rouletteId);
     }

	//ルーレットのデータを取得し初期化
	public void initRoulette(bool isFromResult)
	{
        SoundController.getInstance().LoadResource(SoundController.SOUND.SE37_Get_Telmerio);

		// Fetches wheel data for the telmerio_data.no held in the result value object, then fills
		// the panel and unlocks the wheel.
		if (isFromResult)
		{
			//通信系データの取得
			_rouletteVo.initRouletteForResult(
				delegate(){
					StartCoroutine(initializeRightPanel());
                    //ルーレットスタート
                    lockRoulette = false;
                    _roulettType = RoulettType.Result;
				}, 
				SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.telmerio_data.no
			);
		}
		else
		{
			//ルーレットスタート
			lockRoulette = false;
            // No wheel data is loaded; StartRot starts right away without a swipe, and its NewGame
            // branch skips the spin.
            _roulettType = RoulettType.NewGame;
			StartCoroutine(StartRot());
		}
	}

	// ルーレット回転開始
	private IEnumerator StartRot(System.Action _callback = null)
	{
		_isRotStart = true;
		bool _isDone = false;
		// Set only by the shop branch's failure callback; it makes the wait loop below leave
		// StartRot early.
		bool _istimelimitover = false;
        bool _isTutorial = false;

		switch(_roulettType)
		{
			//初回チュートリアル時  強制アタリ
			case RoulettType.NewGame:
				//クリア報酬用に情報を取得してからアタリを再現
				{
					// The NewGame branch hides the board and relocks the wheel, then builds the
					// result by hand from the leader player's info.
					_isTutorial = true;
					lockRoulette = true;
					_isRotEnd = true;
					RouletteBordRoot.SetActive(false);
					_AtariTelmerio.SetActive(false);
					MissionDetailVo _vo = new MissionDetailVo();
					_vo.GetLeaderPlayerExecute(() =>
					{
						// The id is fixed at 1, so _targetNum becomes 0 below.
						_rouletteVo._rouletteResultData.roulette.id = 1;
						_rouletteVo._rouletteResultData.roulette.player.id = _vo.user_player_info.player_id;
						_rouletteVo._rouletteResultData.roulette.player.player_id = _vo.user_player_info.player_id;
						_rouletteVo._rouletteResultData.roulette.player.name = _vo.user_player_info.name;
						_rouletteVo._rouletteResultData.roulette.player.model_name = _vo.user_player_info.model_name;
						_rouletteVo._rouletteResultData.roulette.player.type = _vo.user_player_info.type;
						_rouletteVo._rouletteResultData.roulette.player.life = _vo.user_player_info.life;
						_rouletteVo._rouletteResultData.roulette.player.disp_atk = _vo.user_player_info.atk;
						_rouletteVo._rouletteResultData.roulette.player.disp_shoot_power = _vo.user_player_info.shot_atk;
						_rouletteVo._rouletteResultData.roulette.player.disp_def = _vo.user_player_info.def;
						_rouletteVo._rouletteResultData.roulette.player.top_speed = _vo.user_player_info.speed;
                        _rouletteVo._rouletteResultData.roulette.player.description = _vo.user_player_info.description;
                        _RouletteResultTELMERIOName.text = _rouletteVo._rouletteResultData.roulette.player.name.Split(';')[0];
                        _RouletteResultTELMERIOModel.text = _rouletteVo._rouletteResultData.roulette.player.name.Split(';')[1];
                        // Stats are drawn as graphic-font numbers offset 15 units up from each
                        // label.
                        SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(_rouletteVo._rouletteResultData.roulette.player.life, _RouletteResultTELMERIOMaxHP.gameObject, new Vector3(0f, 15f, 0f));
                        SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(_rouletteVo._rouletteResultData.roulette.player.disp_atk, _RouletteResultTELMERIOAtk.gameObject, new Vector3(0f, 15f, 0f));
						SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(_rouletteVo._rouletteResultData.roulette.player.disp_shoot_power, _RouletteResultTELMERIOShootAtk.gameObject, new Vector3(0f, 15f, 0f));
						SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(_rouletteVo._rouletteResultData.roulette.player.disp_def, _RouletteResultTELMERIODef.gameObject, new Vector3(0f, 15f, 0f));
                        // The shown speed is Ceil(Floor(top_speed × 30 × 3600 / 1000) × 0.5). For
                        // example, top_speed 0.25 gives 27, then 13.5, which rounds up to 14.
                        SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(
                        Mathf.CeilToInt(
                            Mathf.Floor(
                                _rouletteVo._rouletteResultData.roulette.player.top_speed *
                                30f *
                                60f * 60f / 1000f) *
                                0.5f),
                            _RouletteResultTELMERIOSpd.gameObject, new Vector3(0f, 15f, 0f));
                        _RouletteResultTELMERIOFravorText.text = _rouletteVo._rouletteResultData.roulette.player.description;
                        _targetNum = _rouletteVo._rouletteResultData.roulette.id - 1;
                        _isDone = true;
					}, UserSaveData.GetSessionId());
				}
				break;
			//ルーレット結果取得
			case RoulettType.Result:
				// The Result branch only takes the winning slot; unlike the other two branches, it
				// draws no stats here.
				_rouletteVo.execRoulette(() =>
				{
					_targetNum = _rouletteVo._rouletteResultData.roulette.id - 1;
					_AtariTelmerio.SetActive(false);
                    _isDone = true;
				});
				break;
            case RoulettType.Shop:
                 // The Shop branch draws stats from atk, shot_atk and def, where the NewGame
                 // branch uses the disp_ fields.
                 _rouletteVo.execRouletteForShop(() =>
                     {
                         _targetNum = _rouletteVo._rouletteResultData.roulette.id - 1;
                           _RouletteResultTELMERIOName.text = _rouletteVo._rouletteResultData.roulette.player.name.Split(';')[0];
                           _RouletteResultTELMERIOModel.text = _rouletteVo._rouletteResultData.roulette.player.name.Split(';')[1];
                           SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(_rouletteVo._rouletteResultData.roulette.player.life, _RouletteResultTELMERIOMaxHP.gameObject, new Vector3(0f, 15f, 0f));
                           SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(_rouletteVo._rouletteResultData.roulette.player.atk, _RouletteResultTELMERIOAtk.gameObject, new Vector3(0f, 15f, 0f));
                           SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(_rouletteVo._rouletteResultData.roulette.player.shot_atk, _RouletteResultTELMERIOShootAtk.gameObject, new Vector3(0f, 15f, 0f));
                           SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(_rouletteVo._rouletteResultData.roulette.player.def, _RouletteResultTELMERIODef.gameObject, new Vector3(0f, 15f, 0f));
                           SingletonMonoBehaviour<TelmerioUtil>.Instance.drawGraphicFontNumber(
                           Mathf.CeilToInt(
                               Mathf.Floor(
                                   _rouletteVo._rouletteResultData.roulette.player.top_speed *
                                   30f *
                                   60f * 60f / 1000f) *
                                   0.5f),
                               _RouletteResultTELMERIOSpd.gameObject, new Vector3(0f, 15f, 0f));
                        _RouletteResultTELMERIOFravorText.text = _rouletteVo._rouletteResultData.roulette.player.description;
                         _AtariTelmerio.SetActive(false);
                         _isDone = true;
                     },
                    () =>
                    {
                        //アイテム剥奪
                         SingletonMonoBehaviour<AlertManager>.Instance.BuyTimeLimitOverPop();
                         // After the alert, this flag makes the loop below end StartRot with yield
                         // break; _isRotStart stays true and no spin or reveal runs.
                         _istimelimitover=true;
                    }
                    );
                break;

		}

		// Polls each frame until the chosen branch's callback reports the result.
		while (!_isDone)
		{
			if(_istimelimitover)yield break;
			yield return null;
		}

        // In the NewGame branch _isRotEnd and lockRoulette are already set and the board is
        // hidden, so it goes straight to the reveal.
        if (!_isTutorial)
        {
            SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE08_SE_TELMERIO_Select_1, 1.0f);
            // Waits for the whole spin; CoRolling calls this callback last, which relocks the
            // wheel and marks the spin ended.
            yield return StartCoroutine(CoRolling(() =>
            {
                lockRoulette = true;
                _isRotEnd = true;
            }));


            while (!_isRotEnd) { yield return null; }
        }

        // The grade stars are hidden during the shutter sequence and redrawn once it opens.
        AtariGradeText.gameObject.SetActive(false);
        AtariGradeTextEffect.gameObject.SetActive(false);
        _GuideAnime.gameObject.SetActive(false);

        _currentIndex = _rouletteVo._rouletteResultData.roulette.id - 1;
        //ゾイド獲得演出
        float ShutterAnimationTime_Close = 1f;
        float ShutterAnimationTime_Open = 1f;
        // Both shutter waits are measured from timestamps. If loading the character takes longer
        // than the one-second close time, the wait below adds no further delay.
        float ShutterAnimationStartTime = Time.time;
        ShutterObject.SetActive(true);
        PlayerVo tempPlayerVo = new PlayerVo();
        tempPlayerVo.parseplayerInfo(_rouletteVo._rouletteResultData.roulette.player);
        SingletonMonoBehaviour<ResourceLoader>.Instance.AdditionLoadResourceFromPlayerVo(tempPlayerVo, true);
        // The character model cannot be built until every resource queued for the player is
        // loaded.
        while (!SingletonMonoBehaviour<ResourceLoader>.Instance.isAllLoadComplete) { yield return null; }
        // The new character is parented under TelmerioAddRootObject with its local transform reset
        // before scaling the root to 0.8.
        GameObject Telmerio = DisplayCharacter.CreateAndSettingNGUI(null, _rouletteVo._rouletteResultData.roulette.player);
        Telmerio.transform.parent = TelmerioAddRootObject.transform;
        Telmerio.transform.localPosition = Vector3.zero;
        Telmerio.transform.localEulerAngles = Vector3.zero;
        Telmerio.transform.localScale = Vector3.one;
        while (ShutterAnimationStartTime + ShutterAnimationTime_Close > Time.time) { yield return null; }
        // The board is swapped for the reveal screen while the shutter is closed, so the change is
        // not seen.
        RouletteBordRoot.SetActive(false);
        TelmerioAddRootObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        GetTelmerioRoot.SetActive(true);
        // Requires an object at the path "Roulette/BG_GetTelmerio" with a UITexture in the loaded
        // scene.
        UITexture uitex = GameObject.Find("Roulette/BG_GetTelmerio").GetComponent<UITexture>();
        uitex.mainTexture = SingletonMonoBehaviour<TelmerioUtil>.Instance.LoadBGImage("result_bg_001.bin");
        ShutterAnimationStartTime = Time.time;
        ShutterObject.GetComponent<Animator>().SetTrigger("Open");
        while (ShutterAnimationStartTime + ShutterAnimationTime_Open > Time.time) { yield return null; }
        SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE37_Get_Telmerio, 1.0f);
        _ooatariIcon.OnClick();
        _rightPanel.gameObject.SetActive(false);
        // From here, a tap handled in Update can copy _isRotEnd into the public isRotEnd.
        _isRotEffectEnd = true;
        AtariGradeText.gameObject.SetActive(true);
        // Removes any stars from an earlier reveal before drawing the result's star count on both
        // grade sprites.
        GameObject starsobj = GameObject.Find(AtariGradeText.gameObject.name + "/stars");
        if (starsobj != null) Destroy(starsobj);
        AtariGradeTextEffect.gameObject.SetActive(true);
        starsobj = GameObject.Find(AtariGradeTextEffect.gameObject.name + "/stars");
        if (starsobj != null) Destroy(starsobj);
        SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar(_rouletteVo._rouletteResultData.roulette.player.star, AtariGradeText.gameObject, new Vector3(0f, -48f, 0f), 66);
        SingletonMonoBehaviour<TelmerioUtil>.Instance.drawStar(_rouletteVo._rouletteResultData.roulette.player.star, AtariGradeTextEffect.gameObject, new Vector3(0f, -24f, 0f), 66, 2);

	}

	//ルーレットの回転を開始
	public void OnStartRot()
	{
        // Only a swipe counts, and only when the wheel is unlocked and no spin has started; the
        // swipe vector supplies direction and _magnitude.
        cmnSystem.SetInputStatus();
        CmnSystem.INPUTSTATUS inputStatus = cmnSystem.GetInputStatus();
        if (inputStatus == CmnSystem.INPUTSTATUS.SWIPE)
        {
            if (!lockRoulette && !_isRotStart)
            {
                _vFlick = cmnSystem.GetTouchVector();
                _magnitude = _vFlick.magnitude;
                StartCoroutine(StartRot());
            }
        }
	}

    //右ボードのスワイプ
    public void SwipeOut()
    {
        // A right swipe (positive x) pages back with the image sliding in from the left; any other
        // swipe pages forward.
        cmnSystem.SetInputStatus();
        CmnSystem.INPUTSTATUS inputStatus = cmnSystem.GetInputStatus();
        if (inputStatus == CmnSystem.INPUTSTATUS.SWIPE)
        {
            _vFlick = cmnSystem.GetTouchVector();
            //右スワイプ
            if (_vFlick.x > 0f)
            {
                ClickLeftArrow(RewardMoveDir.Right);
            }
            //左スワイプ
            else
            {
                ClickRightArrow(RewardMoveDir.Left);
            }
        }
    }

    public void OnClickLeftArrow()
    {
        ClickLeftArrow(RewardMoveDir.Right);
    }

    public void OnClickRightArrow()
    {
        ClickRightArrow(RewardMoveDir.Left);
    }

    /// <summary>
    /// Steps back with wraparound: with 3 keys, index 0 becomes -1 and then 2. ViewRouletteDatas
    /// must already hold entries, or the index becomes -1 and the array access throws.
    /// </summary>
    private void ClickLeftArrow(RewardMoveDir dir, bool playSE = true)
    {
        if (playSE) PlayOKSE();
        _currentIndex--;
        if (_currentIndex < 0)
        {
            _currentIndex = ViewRouletteDatas.Keys.Count - 1;
        }
        string[] keys= new string[ViewRouletteDatas.Keys.Count];
        ViewRouletteDatas.Keys.CopyTo(keys, 0);
        StartCoroutine(setTelmerioTexture(ViewRouletteDatas[keys[_currentIndex]], dir));
    }

    /// <summary>
    /// Steps forward with wraparound: with 3 keys, index 2 becomes 3 and then 0.
    /// </summary>
    private void ClickRightArrow(RewardMoveDir dir, bool playSE = true)
    {
        if (playSE) PlayOKSE();
        _currentIndex++;
        if (_currentIndex > ViewRouletteDatas.Keys.Count - 1)
        {
            _currentIndex = 0;
        }
        string[] keys = new string[ViewRouletteDatas.Keys.Count];
        ViewRouletteDatas.Keys.CopyTo(keys, 0);
        StartCoroutine(setTelmerioTexture(ViewRouletteDatas[keys[_currentIndex]], dir));
    }

    public void Update()
    {

        // cmnSystem is created on first use here, so input status is available to the swipe
        // handlers after the first frame.
        if (cmnSystem == null)
        {
            cmnSystem = new CmnSystem();
        }

        cmnSystem.SetInputStatus();
        CmnSystem.INPUTSTATUS inputStatus = cmnSystem.GetInputStatus();
        if (inputStatus == CmnSystem.INPUTSTATUS.TOUCH || inputStatus == CmnSystem.INPUTSTATUS.TAP)
        {
            //OKボタン押下時の演出
            if (!isRotEnd && _isRotEnd && _isRotEffectEnd)
            {

                PlayOKSE();
                isRotEnd = _isRotEnd;
            }
        }
    }

	//ルーレット回転コルーチン
	private IEnumerator CoRolling(System.Action _callback = null)
	{
		// The start time is taken before waiting on lockRoulette, so any time spent waiting counts
		// against _rollDuration.
		float _startTime = Time.time;

		while (lockRoulette)
		{
			yield return new WaitForFixedUpdate();
		}
		
		// Because _magnitude is at least 5 after clamping, 5 × 5 = 25 already exceeds the cap, so
		// _rollDuration always ends up at 10 seconds.
		if (_magnitude < 5f) _magnitude = 5f;
		if (_magnitude > 50f) _magnitude = 50f;
		_rollDuration = _magnitude * 5f;
		if (_rollDuration > 10f) _rollDuration = 10f;
		// Each spin starts from 22.5 degrees, the centre of slot 0, rather than from where the
		// last spin stopped.
		_currentRollZ = 22.5f;
		float _toRoll;
		_toRoll = (_vFlick.x > 0f) ? -1f : 1f;

		//フリックする方向によって、回転方向を逆転する
		Vector2 _vEnd = cmnSystem.GetTouchEndPoint() - new Vector2(Screen.width / 2, Screen.height / 2);
		// The touch end point is shifted to be relative to the screen centre; if it ends below
		// _tCenter, the spin direction is reversed.
		Vector2 _vCenter = _tCenter.localPosition;

		if (_vCenter.y > _vEnd.y)
		{
			_toRoll *= -1f;
		}
		
		// The extra turns, 5 × (1 + floor(magnitude)), are whole multiples of 360, so the final
		// angle still matches the slot. For example, slot 2 with magnitude 12.7 gives 22.5 + 90 +
		// 23400 = 23512.5, which is 112.5 modulo 360.
		_targetRollZ = 22.5f + (45f * _targetNum) + (360f * (1f + Mathf.Floor(_magnitude)) * 5f * _toRoll);
		// Relocks the wheel so OnStartRot and the initial wait cannot start a second spin
		// mid-roll.
		lockRoulette = true;
        _GuideAnime.gameObject.SetActive(false);
		while (Time.time - _startTime <= _rollDuration)
		{
			// Linear interpolation over _rollDuration; the loop stops early once a frame moves the
			// board less than 0.05 degrees.
			float _t = (Time.time - _startTime) / _rollDuration;
			float _tr = Mathf.Lerp(_currentRollZ, _targetRollZ, _t);
			if (Mathf.Abs(_currentRollZ - _tr) < 0.05f && _t > 0f)
			{
				break;
			}

			if (float.IsNaN(_tr))
			{
				_tr = 0f;
			}
			_currentRollZ = _tr;

			_BGBoard.transform.localEulerAngles = new Vector3(0f, 0f, _currentRollZ);
			// The needle twitches near each 45-degree boundary. At 130 degrees, 130 % 45 = 40,
			// which becomes -5 and then 20. At 92 degrees, 2 becomes -8. At 110 degrees, 20 is
			// outside both bands and becomes 0.
			float _needleZ = Mathf.Abs(_currentRollZ);
			_needleZ %= 45f;
			if (_needleZ >= 40f)
			{
				_needleZ -= 45f;
			}
			else if (_needleZ > 5f)
			{
				_needleZ = 0f;
			}
			_needleZ *= -4f;

			_Needle.transform.localEulerAngles = new Vector3(0f, 0f, _needleZ);

			yield return null;
		}

        _GuideAnime.gameObject.SetActive(true);
       
		// Briefly unlocked before the callback; StartRot's callback relocks it at once.
		lockRoulette = false;

		if (_callback != null) _callback();
	}

	//戻るボタン
	public void SetActiveRetryDialog(bool active, string message = null)
	{
		// Passing null keeps the message text from the previous call.
		RouletteRetryConfirmDialog.SetActive(active);
		if (message != null)
		{
			_RouletteRetryConfirmMessage.text = message;
		}
	}

	//初回以外のゾイド獲得ボタン
	public void SetActiveRouletteReadyScreen(bool active)
	{
		RouletteBordRoot.SetActive(active);
	}

    //ゾイド獲得を復活
    public void SetActiveGetTelmerioScreen(bool active)
    {
        GetTelmerioRoot.SetActive(active);
    }

	//ゾイド獲得演出のゾイド削除
	public void DisplayTelmerioDelete()
	{
		// Removes only the first child whose name starts with "DisplayCharacter"; the loop breaks
		// after it.
		for (var i = 0; i < TelmerioAddRootObject.transform.childCount; i++)
		{
			GameObject _go = TelmerioAddRootObject.transform.GetChild(i).gameObject;

			if (_go.name.StartsWith("DisplayCharacter"))
			{
				GameObject.DestroyObject(_go);
				break;
			}
		}
	}

}
