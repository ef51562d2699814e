using UnityEngine;

[System.Serializable]
public class GaugeData
{
    /// <summary>
    /// ゲージのオブジェクト
    /// </summary>
    [SerializeField]
    public GameObject GaugeObject;
    /// <summary>
    /// デフォルト時のゲージのスケール
    /// </summary>
    [SerializeField]
    public float DefaultGaugeScale;
    /// <summary>
    /// 描画られるゲージの値
    /// </summary>
    [System.NonSerialized]
    private float GaugeScaleRate;
    /// <summary>
    /// ゲージが動き中かどうか
    /// </summary>
    [System.NonSerialized]
    private bool GaugeAnimationFlag;
    /// <summary>
    /// ゲージが動くまでの間隔
    /// </summary>
    [System.NonSerialized]
    private int GaugeAnimationInterval;
    /// <summary>
    /// ゲージが動いた時の着地点
    /// </summary>
    [System.NonSerialized]
    private float GaugeAnimationFinishScaleRate;

    /// <summary>
    /// ゲージの値をアップデートで表示に反映する
    /// </summary>
    public void SetGaugeScale()
    {
        this.SetGaugeScale(this.GaugeScaleRate);
    }

    /// <summary>
    /// アニメーションディレイなゲージのスケール設定
    /// </summary>
    /// <param name="_scaleRate"></param>
    public void SetGaugeScale(float _scaleRate)
    {
        if (float.IsNaN(_scaleRate)) { return; }

        //そのままだと若干バグるので調整しとく
        _scaleRate = _scaleRate < 0.0f ? 0.0f : _scaleRate;
        _scaleRate = _scaleRate > 1.0f ? 1.0f : _scaleRate;

        //ついでにアニメーションディレイな表示にしてるか
        if (this.GaugeAnimationFlag)
        {
            //OKならとりあえずセットしとく
            this.GaugeAnimationFinishScaleRate = _scaleRate;
        }
        else
        {
            //そのままセット
            this.GaugeScaleRate = _scaleRate;
            this.GaugeObject.transform.localScale = new Vector3(this.DefaultGaugeScale * this.GaugeScaleRate, 1.0f, 1.0f);

        }

    }

    /// <summary>
    /// アニメーションを有効化する
    /// </summary>
    /// <param name="_interval">アニメーションを始めるまでの遅延</param>
    /// <param name="_finishScaleRate">アニメーション終了時の設定値</param>
    public void SetGaugeAnimation(int _interval, float _finishScaleRate)
    {
        this.GaugeAnimationFlag = true;
        this.GaugeAnimationInterval = _interval;
        this.GaugeAnimationFinishScaleRate = _finishScaleRate;
    }
    private void GaugeScaleUpdate(float _scaleRate)
    {
        if (float.IsNaN(_scaleRate)) { return; }

        //そのままだと若干バグるので調整しとく
        _scaleRate = _scaleRate < 0.0f ? 0.0f : _scaleRate;
        _scaleRate = _scaleRate > 1.0f ? 1.0f : _scaleRate;

        //そのままセット
        this.GaugeScaleRate = _scaleRate;
        this.GaugeObject.transform.localScale = new Vector3(this.DefaultGaugeScale * this.GaugeScaleRate, 1.0f, 1.0f);
    }

    /// <summary>
    /// ゲージの更新
    /// </summary>
    public void UpdateGauge()
    {
        //ゲージ動いてないなら
        if (this.GaugeAnimationFlag == false) { return; }

        //間隔処理
        if (--this.GaugeAnimationInterval > 0) { return; }

        //下げるのが基本なのでかさ増しの値を取って;
        float _moveScaleVol = 1000.0f;

        //下げる値を求める1000%の数値から前回の値の差を引く
        int _nowGaugeScaleDiff = Mathf.CeilToInt(this.GaugeScaleRate * _moveScaleVol) - Mathf.CeilToInt(this.GaugeAnimationFinishScaleRate * _moveScaleVol);

        //ついでに動かす値も求めとく
        float _nowGaugeResult = ((float)_nowGaugeScaleDiff) * (0.1f);

        //_nowGaugeResultに反映させる更新値
        float _nowGaugeAddValue = _nowGaugeResult < 0.0f ? -1.0f : 1.0f;


        //ここで現在のゲージの値を適用する
        this.GaugeScaleRate -= (Mathf.Abs(_nowGaugeResult) <= Mathf.Abs(_nowGaugeAddValue) ? _nowGaugeAddValue : _nowGaugeResult) / _moveScaleVol;
        this.GaugeScaleUpdate(this.GaugeScaleRate);

        //もし値が目標の値になったらアニメーション終了
        if (Mathf.CeilToInt(this.GaugeScaleRate * _moveScaleVol) == Mathf.CeilToInt(this.GaugeAnimationFinishScaleRate * _moveScaleVol))
        {
            this.GaugeScaleRate = this.GaugeAnimationFinishScaleRate;
            this.SetGaugeScale();
            this.GaugeAnimationFlag = false;
        }
    }
}

/// <summary>
/// ゲージを管理するコントローラー
/// １つのオブジェクトにスクリプトを追加して２個以上のゲージを１つのオブジェクトで管理できるスクリプト
/// </summary>
public class GaugeController : MonoBehaviour {

    [SerializeField]
    private bool EditorActionCheck;

    [SerializeField]
    private GaugeData[] GaugeDatas;

    private int GaugeAnimationDefaultInterval = 15;

    #if UNITY_EDITOR
    void OnValidate()
    {
        if (this.EditorActionCheck == false) { return; }
        if (this.GaugeDatas == null || this.GaugeDatas.Length <= 0) { return; }
        
        for( int i = 0 ; i < this.GaugeDatas.Length ; i++ )
        {
            this.GaugeDatas[i].SetGaugeScale();
        }
    }
    #endif

    /// <summary>
    /// ゲージを設定する. ゲージのカウントは0から始まる
    /// </summary>
    /// <param name="_gaugeIndex">ゲージのインデックス, 0から入力</param>
    /// <param name="_scale">スケールをいれる率</param>
    public void setGaugeScale(int _gaugeIndex, float _scale)
    {
        // 待避
        if (this.GaugeDatas == null || this.GaugeDatas.Length <= 0) { return; }

        // NaN確認
        if (float.IsNaN(_scale)) { return; }

        // 数値確認
        if (this.GaugeDatas.Length <= _gaugeIndex) { return; }

        this.GaugeDatas[_gaugeIndex].SetGaugeScale(_scale);
    }

    /// <summary>
    /// アニメーションさせつつゲージの値を設定する。使用させるゲージ以外からのスケール測定は無視される
    /// </summary>
    /// <param name="_gaugeIndex">ゲージのインデックス, 0から入力</param>
    /// <param name="_scale">アニメーションさせるゲージの終了スケール</param>
    public void setGaugeScaleToAnimation(int _gaugeIndex, float _scale)
    {
        // 待避
        if (this.GaugeDatas == null || this.GaugeDatas.Length <= 0) { return; }

        // NaN確認
        if (float.IsNaN(_scale)) { return; }

        // 数値確認
        if (this.GaugeDatas.Length <= _gaugeIndex) { return; }

        this.GaugeDatas[_gaugeIndex].SetGaugeAnimation(this.GaugeAnimationDefaultInterval, _scale);
    }

    void Update ()
    {
        // ゲージの更新
        foreach (GaugeData _gaugeData in this.GaugeDatas)
        {
            _gaugeData.UpdateGauge();
        }
	}
}
