/*
 * Drives a boss life bar through two gauges of one GaugeController. Create picks a prefab by
 * index. setDefaultLife records the maximum and fills both gauges. setNowLife converts the current
 * life to a 0–1 ratio. Gauge 0 takes the ratio at once, while gauge 1 may animate toward it, so
 * gauge 1 trails behind.
 */
using UnityEngine;

public class UIBossLife : MonoBehaviour {
    /// <summary>
    /// コントロールオブジェクト
    /// </summary>
    [SerializeField]
    private GaugeController LifeBarController;
    /// <summary>
    /// ライフの上限
    /// </summary>
    private int DefaultLife;
    /// <summary>
    /// 現在のライフの値
    /// </summary>
    private int NowLife;
    /// <summary>
    /// ゲージの描たりスケールの値
    /// </summary>
    private float NowLifeBarScale = 1.0f;

    /// <summary>
    /// 新規ボスLIFEバーを作る
    /// </summary>
    /// <returns>UIBossLifeのComponent</returns>
    public static UIBossLife Create( int index = 0 )
    {
		// indexにより変更
		switch( index )
		{
		case 0:
			return ( (GameObject)Object.Instantiate((GameObject)(Resources.Load("Prefabs/Mission/UI/UIBossLifeBar"))) ).GetComponent<UIBossLife>();
		case 1:
			return ( (GameObject)Object.Instantiate((GameObject)(Resources.Load("Prefabs/Mission/UI/UIHuntingBossLifeBar_1"))) ).GetComponent<UIBossLife>();
		case 2:
			return ( (GameObject)Object.Instantiate((GameObject)(Resources.Load("Prefabs/Mission/UI/UIHuntingBossLifeBar_2"))) ).GetComponent<UIBossLife>();
		case 3:
			return ( (GameObject)Object.Instantiate((GameObject)(Resources.Load("Prefabs/Mission/UI/UIHuntingBossLifeBar_3"))) ).GetComponent<UIBossLife>();
		}

		// Any index outside 0–3 falls back to the same prefab as index 0.
		return ( (GameObject)Object.Instantiate((GameObject)(Resources.Load("Prefabs/Mission/UI/UIBossLifeBar"))) ).GetComponent<UIBossLife>();
    }

    /// <summary>
    /// ボスLIFEのデフォルト値を設定する
    /// </summary>
    /// <param name="_defaultLife">ボスLIFEの最大値</param>
    /// <param name="_animation">アニメーションするか, trueならゲージの描画にディレイが発生する</param>
    public void setDefaultLife(int _defaultLife, bool _animation)
    {
        //デフォルト値を設定する
        this.DefaultLife = _defaultLife;

        //とりあえずMaxを設定しとく
        if (_animation == true)
        {
            // The animated path only sets a target; GaugeController waits 15 Update calls before
            // gauge 1 starts moving toward full.
            this.LifeBarController.setGaugeScaleToAnimation(0, 1.0f);
            this.LifeBarController.setGaugeScaleToAnimation(1, 1.0f);
        }
        else
        {
            this.LifeBarController.setGaugeScale(0, 1.0f);
            this.LifeBarController.setGaugeScale(1, 1.0f);
        }
	}

    /// <summary>
    /// ボスLIFEのスケールを割合計算で出して、設定する
    /// </summary>
    /// <param name="_nowLife">現在のLIFEの値</param>
    /// <param name="_animation">アニメーションするか, trueならゲージの描画にディレイが発生する</param>
    public void setNowLife(int _nowLife, bool _animation = true)
    {
        //値を保管する
        this.NowLife = _nowLife;

        //割合を計算してスケールを出す, 現在のライフを最大のライフで割る
        this.NowLifeBarScale = ((float)this.NowLife) / ((float)this.DefaultLife);
		// If DefaultLife is 0, the ratio is NaN for a life of 0, which setGaugeScale ignores, or
		// +Infinity for a positive life, which GaugeData clamps to 1. For example, 300 of 1000
		// gives 0.3.
		this.LifeBarController.setGaugeScale(0, this.NowLifeBarScale);
		// With animation, each step after the delay moves gauge 1 by a tenth of the remaining gap
		// in thousandths, with a minimum of one. Going from 1.0 to 0.3, the gap is 700, so the
		// first step lands on 0.93.
		if( !_animation){
	        //値を設定する
        	this.LifeBarController.setGaugeScale(1, this.NowLifeBarScale);
		}else {
	        //ゲージにアニメーションを設定する
	        this.LifeBarController.setGaugeScaleToAnimation(1, this.NowLifeBarScale);
        }
    }

    public int getNowLife()
    {
        return this.NowLife;
    }

    void Start() {}

    void Update() {}
}
