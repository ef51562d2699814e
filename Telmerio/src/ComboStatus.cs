/*
 * Shows a combo counter built from a prefab. CreateUI instantiates it under a parent, sets up the
 * digit sprite plate, the trailing "Combo" label and a hidden perfect-combo effect, and leaves the
 * whole counter inactive. Each SetComboCount call with a new positive value redraws the digits and
 * turns the counter back on. When the value equals the perfect count given at creation, the digits
 * and label are hidden instead, and the effect is shown with a sound. GotPerfect reports whether
 * the last drawn value hit that count.
 */
using UnityEngine;

public class ComboStatus : MonoBehaviour
{
    /// <summary>
    /// コンボゲージ
    /// </summary>
    [SerializeField]
    private SpritePlateController SpriteControl;
    /// <summary>
    /// コンボの後ろにつける「Combo」
    /// </summary>
    [SerializeField]
    private GameObject ComboTextObject;

    /// <summary>
    /// コンボカウンターの色アニメーション
    /// </summary>
    [SerializeField]
    private Animator AnimController;

    [SerializeField]
    private GameObject PerfectEffect;

    /// <summary>
    /// どこまでのコンボを描写しているか
    /// </summary>
    private int NowSettingCombo = 0;
    
    /// <summary>
    /// パーフェクトコンボのチェック用
    /// </summary>
    private int PerfectComboCount = -1;

    /// <summary>
    /// Instances are made by instantiating the prefab in CreateUI; the private constructor keeps
    /// other classes from using new on a component.
    /// </summary>
    private ComboStatus()
    {
    }

    #region 固定値

    /// <summary>
    /// テクスチャのリソースパス
    /// </summary>
    private static string ResourcePath = "Textures/Mission/UI/kills_number";
    /// <summary>
    /// 「Combo」というテクスチャの位置
    /// </summary>
    private static Vector3 ComboPosition = new Vector3(-0.25f, -0.35f, -0.1f);
    /// <summary>
    /// コンボゲージの生成位置
    /// </summary>
    private static Vector3 SettingPosition = new Vector3(60.0f, 13.0f, 15.0f);
    #endregion 固定値
    
    /// <summary>
    /// コンボオブジェクトの作る
    /// </summary>
    /// <param name="_parent"></param>
    /// <returns></returns>
    public static ComboStatus CreateUI(GameObject _parent, int _perfectCount = -1)
    {
        // The loaded prefab's root must carry a ComboStatus whose serialized fields are wired,
        // because every step below dereferences them.
        ComboStatus _result = ((GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/Mission/UI/ComboStatusRoot"))).GetComponent<ComboStatus>();
        
        _result.gameObject.transform.parent = _parent.transform;
        _result.gameObject.transform.localScale = new Vector3(6.0f, 6.0f, 1.0f);//大きさを6倍にしてる？
        _result.gameObject.transform.localPosition = SettingPosition;

        _result.SpriteControl.Initialize(SPRITEPLATE_ANCHOR.RIGHT, ComboStatus.ResourcePath, 0.75f,0);
        _result.SpriteControl.SpriteSetFromString("0");

        _result.ComboTextObject.transform.localPosition = ComboStatus.ComboPosition;
        _result.ComboTextObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        _result.PerfectEffect.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        // This sets the world position, not the local one, so the effect sits at x = -300 whatever
        // the parent's position or the 6x scale.
        _result.PerfectEffect.transform.position = new Vector3(-300.0f, 0.0f, -5.0f);
        _result.PerfectEffect.SetActive(false);

        // パーフェクトコンボの数
        _result.PerfectComboCount = _perfectCount;

        _result.gameObject.SetActive(false);//初めはコンボ数を０にしないと画面に0がでてしまう
        return _result;
    }

    /// <summary>
    /// 設定するコンボの値
    /// </summary>
    /// <param name="_combo"></param>
    public void SetComboCount(int _combo)
    {
        // A zero or negative count hides the whole counter. PerfectComboCount's default of -1 can
        // therefore never be matched, so the perfect effect needs a count passed to CreateUI.
        if (_combo <= 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        // An unchanged count returns early, so neither the redraw nor the perfect sound is
        // repeated.
        if (this.NowSettingCombo == _combo)
        {
            return;
        }

        this.NowSettingCombo = _combo;
        //テクスチャ表示を更新する
        this.SpriteControl.SpriteSetFromString(_combo.ToString());

        // パーフェクトコンボチェック
        if( this.NowSettingCombo == this.PerfectComboCount )
        {
            this.SpriteControl.gameObject.SetActive( false );
            this.ComboTextObject.gameObject.SetActive( false );
            this.PerfectEffect.SetActive( true );

            SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE38_TelmerioLevelUp, 1.0f, false );
        }
        else
        {
            // Turning the object off and on makes it visible after CreateUI left it inactive, and
            // re-runs enabling for its components, such as the colour Animator, on each new count.
            this.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
        }
    }

    public bool GotPerfect
    {
        // This is false by default: NowSettingCombo only ever holds 0 or a positive count, never
        // the -1 default.
        get { return this.NowSettingCombo == this.PerfectComboCount; }
    }

    void Start()
    {}
    void Update()
    {} 
}
