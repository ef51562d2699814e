/*
 * Wraps the player HUD prefab: life gauges, skill-point gauges with a thunder display, and a speed
 * number. Create uses the normal prefab and initializes the speed plate. CreateHuntingUI uses the
 * hunting prefab and only sets isHunting, which makes changeUseBarActive leave the speed plate
 * alone. HP is set on life gauge 0 immediately and animated on gauge 1. setSpeed shows the value
 * halved and rounded up, so 15 shows as 8.
 */
using UnityEngine;

public class UIPlayerStatus : MonoBehaviour {
	/// <summary>
	/// 残りライフ描画
	/// </summary>
	[SerializeField] private GaugeController LifeGaugeController;
	/// <summary>
	/// スキルポイントの　描写
	/// </summary>
	[SerializeField] private GaugeController SpecialGaugeController;
    /// <summary>
    /// スキルポイントの雷表示
    /// </summary>
    [SerializeField] private SPGaugeThunder SpecialGaugeThunder;
    /// <summary>
    /// 速度の　数値テクスチャ描写
    /// </summary>
    [SerializeField] private SpritePlateController SpeedNumPlateController;

	private bool isHunting = false;

	/// <summary>
	/// Starting at 0.0 means a first setHPGaugeScale(0) is treated as unchanged and skipped.
	/// </summary>
	private float oldSettingHPGaugeScale = 0.0f;

	private void SetHunting(bool _hunting){ isHunting = _hunting; }

    /// <summary>
    /// 新規プレイヤーステータスを作る。
    /// </summary>
    /// <returns></returns>
    public static UIPlayerStatus Create()
    {
        UIPlayerStatus _result = ( (GameObject)GameObject.Instantiate( (GameObject)Resources.Load( "Prefabs/Mission/UI/UIPlayerStatus" ) ) ).GetComponent<UIPlayerStatus>(); ;
        // This must run before setSpeed, since it sets up the speed plate's texture and anchor.
        _result.Initialzie();
        return _result;
    }
	/// <summary>
    /// 狩猟専用で。新規プレイヤーステータスを作る。
    /// </summary>
    /// <returns></returns>
    public static UIPlayerStatus CreateHuntingUI()
    {
    	UIPlayerStatus _result = ( (GameObject)GameObject.Instantiate( (GameObject)Resources.Load( "Prefabs/Mission/UI/UIHuntingPlayerStatus" ) ) ).GetComponent<UIPlayerStatus>(); ;
        // The hunting UI does not initialize the speed plate.
        _result.InitializeHunting();
        return _result;
    }

	/// <summary>
    /// オブジェクトの初期化
    /// </summary>
    public void Initialzie(){
		//スピードのテクスチャ作る
        this.SpeedNumPlateController.Initialize( SPRITEPLATE_ANCHOR.RIGHT , "Textures/Mission/UI/playerspeed_n" , 0.25f );
	}
	
	public void InitializeHunting()
	{
		isHunting = true;
	}
	
    /// <summary>
    /// 使用しているゲージを描画するか
    /// </summary>
    /// <param name="_useHP"></param>
    /// <param name="_useSP"></param>
    /// <param name="_useThunder"></param>
    public void changeUseBarActive( bool _useHP , bool _useSP , bool _useThunder , bool _useSpeed = false )
    {
        //使用するゲージがないならこのオブジェクトを描画しない
        if (_useHP == false && _useSP == false && _useThunder == false && _useSpeed == false)
        {
            // With every flag false, the root is hidden, but the child flags below are still
            // applied so a later activation shows the right set.
            this.gameObject.SetActive(false);

        }
        else
        {
            //逐一変更する場合もあるので、Activeに存在している場合は、ここで再度ACTIVEにしておく
            this.gameObject.SetActive(true);
        }
        this.LifeGaugeController.gameObject.SetActive(_useHP);
        this.SpecialGaugeController.gameObject.SetActive(_useSP);
        this.SpecialGaugeThunder.gameObject.SetActive(_useThunder);
		//狩りの時は表示しない
		if( !isHunting ){
        	// In hunting mode, the speed plate keeps whatever active state the prefab gave it.
        	this.SpeedNumPlateController.gameObject.SetActive(_useSpeed);
		}
    }

    /// <summary>
    /// ゲージのスケールをパーセントから設定する
    /// </summary>
    /// <param name="_scale"></param>
    public void setHPGaugeScale(float _scale)
    {
		//同じスケールなら設定しない
		if( oldSettingHPGaugeScale == _scale ){ return;	}
		// The value is stored before the gauges are set, so repeating the same scale skips both
		// the immediate and the animated update.
		oldSettingHPGaugeScale = _scale;

        //普通のゲージに値設定する
        this.LifeGaugeController.setGaugeScale(0, _scale);
        //アニメーションするゲージに反映
        this.LifeGaugeController.setGaugeScaleToAnimation(1, _scale);
    }

    /// <summary>
    /// スキルポイントのゲージをスケールで反映
    /// </summary>
    /// <param name="_scale"></param>
    public void setSPGaugeScale(float _scale)
    {
        //ゲージに値を反映
        this.SpecialGaugeController.setGaugeScale(1, _scale);
    }

    /// <summary>
    /// Used skill points go to gauge 0 without animation, while the current skill points in
    /// setSPGaugeScale use gauge 1.
    /// </summary>
    public void setUseSPGaugeScale(float _scale, bool _nowSet = false)
    {
        //ゲージに値を反映
        this.SpecialGaugeController.setGaugeScale(0, _scale);
        // The thunder display gets the same scale; _nowSet is passed through unchanged.
        this.SpecialGaugeThunder.setTextureScale(_scale, _nowSet);
    }

    /// <summary>
    /// スピードの値を、変換して設定する
    /// </summary>
    /// <param name="_speed">QJS内部の値</param>
    public void setSpeed(int _speed)
    {
        //半分にして切り上げた値を表示する
        this.SpeedNumPlateController.SpriteSetFromString( Mathf.CeilToInt(_speed * 0.5f).ToString() );
    }
    /// <summary>
    /// スピードの値を、文字列で設定する。
    /// </summary>
    /// <param name="value"></param>
    public void setSpeed(string value)
    {
        //スピードを設定する
        this.SpeedNumPlateController.SpriteSetFromString(value);
    }

    void Start(){}

    void Update(){}
}
