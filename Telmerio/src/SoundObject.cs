/*
 * Wraps one AudioSource on its own GameObject as a pooled voice for SoundController: CreateObject
 * builds it, SetClip loads the clip, loop flag, volume and world position, and PlaySound or
 * PlaySoundFade start it. Update drives fades frame by frame from state set by PlaySoundFade: the
 * fade direction, a frame length and a step counter. Each step scales a stored level linearly
 * toward or away from silence. A fade out stops the source once its counter passes zero.
 */
using System;
using UnityEngine; // for AudioSource etc..

/*
 * SoundObject.cs
 * 
 * AudioSourceを制御するクラス・ヘルパ
 */
public class SoundObject : MonoBehaviour
{
    private AudioSource Audio;					//!< オーディオソースコンポーネント
    private SoundController.SOUND_TYPE _type = SoundController.SOUND_TYPE.TYPE_BGM;				//!< サウンドタイプの是非

    private SoundController.FADE_TYPE FadeType = SoundController.FADE_TYPE.NON;				//!< フェードの是非
    /// <summary>
    /// The full level of a fade: the end point of a fade in and the starting point of a fade out.
    /// </summary>
    private float FadeSoundVolume=0;				        //!< フェードする目標ボリューム
    /// <summary>
    /// The frame length of the current fade; CountFade steps from 0 up to this value for IN and
    /// from this value down to 0 for OUT.
    /// </summary>
    private int DefaultCountFade = 0;
    private int CountFade = 0;


    #region 初期化 

    private SoundObject()
    {
    }

    /// <summary>
    /// 作成処理を一つにまとめたファクトリ
    /// </summary>
    /// <param name="_transformParent">The transform parent.</param>
    /// <param name="soundType">Type of the sound.</param>
    /// <returns>
    /// 作成した SoundObjectクラス のオブジェクト
    /// </returns>
    public static SoundObject CreateObject(GameObject _transformParent = null, SoundController.SOUND_TYPE soundType  = SoundController.SOUND_TYPE.TYPE_BGM)
    {
        // インスタンスの作成
        GameObject currentObject = new GameObject();
        currentObject.transform.parent = _transformParent == null ? null : _transformParent.transform;
        currentObject.transform.position = Vector3.zero;
        currentObject.transform.localScale = Vector3.one;
        currentObject.name = "SoundObject_" + (soundType == SoundController.SOUND_TYPE.TYPE_BGM ? "BGM" : "SE");

        // インスタンスにコンポーネントをくっつける
        SoundObject obj = currentObject.AddComponent<SoundObject>();
        // Audio is assigned only here, so every other member expects the object to have been built
        // by CreateObject.
        obj.Audio = currentObject.AddComponent<AudioSource>();
        obj._type = soundType;

        return obj;
    }

    #endregion

    #region サウンド再生用定義関数

    /// <summary>
    /// クリップをセットする
    /// </summary>
    /// <param name="_clip">セットするクリップ</param>
    /// <param name="_loop">ループサウンドかどうか</param>
    public void SetClip(AudioClip _clip, bool _loop, float _volume, Vector3 _position)
    {
        Audio.clip = _clip;
        Audio.loop = _loop;
        Audio.volume = _volume;
        // The position is set in world space, whereas StopSound and PauseSound reset the local
        // position under the parent.
        transform.position = _position;
    }


    /// <summary>
    /// サウンド再生
    /// </summary>
    public void PlaySound()
    {
        // BGMが再生中でフェードアウト中でなければ再生しなおさない
        if(isSoundPlaying && _type == SoundController.SOUND_TYPE.TYPE_BGM && FadeType != SoundController.FADE_TYPE.OUT)
        {
            return;
        }

        // Clearing the fade means a Play that interrupts a fade out keeps the volume SetClip just
        // gave, instead of fading to silence and stopping.
        FadeType = SoundController.FADE_TYPE.NON;

        // Play restarts the clip from the beginning if the source was already playing.
        Audio.Play();
    }


    /// <summary>
    /// 再生中のサウンドを停止する
    /// </summary>
    public void StopSound()
    {
        Audio.Stop();

        // 立体音響の場合は、原点に戻す(場合によるけどそうしないとループサウンドが動きっぱなしになるので・・)
        this.transform.localPosition = Vector3.zero; 
    }

    /// <summary>
    /// 再生中のサウンドを一時停止する
    /// </summary>
    public void PauseSound()
    {
        Audio.Pause();

        // 立体音響の場合は、原点に戻す(場合によるけどそうしないとループサウンドが動きっぱなしになるので・・)
        this.transform.localPosition = Vector3.zero; 
    }

    /// <summary>
    /// フェード処理付きの再生関数
    /// </summary>
    /// <param name="_type">フェードのタイプ</param>
    /// <param name="_fadeCount">かけるフェードのフレーム数(2frame等)</param>
    /// <param name="_fadeVolume">_type = IN の時に使用するボリューム</param>
    public void PlaySoundFade(SoundController.FADE_TYPE _type, int _fadeCount, float _fadeVolume)
    {
        // フェード無い時は処理を終了させる
        if(_type == SoundController.FADE_TYPE.NON)
        {
            return;
        }

        // フェードの種類構造体にぶち込む
        bool wasFadingOut = FadeType == SoundController.FADE_TYPE.OUT;
        FadeType = _type;
        DefaultCountFade = _fadeCount;

        // 元のボリュームを設定
        FadeSoundVolume = _fadeVolume;

        // 再生中なら現ボリュームを利用する
        if (this.isSoundPlaying && !(_type == SoundController.FADE_TYPE.IN && wasFadingOut))
        {
            // A playing source ramps from its current volume, except when a fade in interrupts a
            // fade out; that case keeps the requested _fadeVolume as its level.
            FadeSoundVolume = this.Volume;
        }
        

        // カウンター用の変数を初期化
        CountFade = 0;

        // フェードアウトの場合は処理変更
        if(_type == SoundController.FADE_TYPE.OUT)
        {
            // A fade out counts down from the full length, so it begins at rate 1.
            CountFade = DefaultCountFade;
        }

        if (isSoundPlaying == false)
        {

            // 再生実行
            Audio.Play();
        }

    }

    #endregion

    #region プロパティ

    /// <summary>
    /// ローカルサウンド再生中かどうかの猶予
    /// </summary>
    public bool isSoundPlaying
    {
        get
        {
            // AudioSource.isPlaying is false while paused, so SoundController treats a paused
            // source as free.
            return Audio.isPlaying;
        }
    }

    /// <summary>
    /// 再生中のサウンドリソースの名前
    /// AudioSourceがNull、またはクリップが未設定の場合は NonPlayingClip が帰る
    /// </summary>
    public string PlayingSoundName
    {
        get
        {
            if (Audio != null)
            {
                // The clip name survives Stop, so finished sources can still be matched by name.
                return Audio.clip != null ? Audio.clip.name : "NonPlayingClip";
            }
            else
            {
                return "NonPlayingClip";
            }
        }
    }

    /// <summary>
    /// 現在のAudioSourceにClipがセットされているかどうか？
    /// </summary>
    public bool isSetAudioClip
    {
        get
        {
            return Audio.clip != null ? true : false;
        }
    }

    /// <summary>
    /// 音量,特殊な計算式を使用してあるのでゲーム調整で変更可能性大ッ！
    /// </summary>
    public float Volume
    {
        // The factor SE is 1, so get and set pass Audio.volume through unchanged.
        get{
            float SE  =1;
            float RET = Audio.volume * SE ;
            return RET;
        }
        set{
            float SE  =1;
            Audio.volume = value * SE;
        }
    }

    /// <summary>
    /// ピッチ
    /// </summary>
    public float Pitch
    {
        get{ return Audio.pitch;}
        set{ Audio.pitch = value; }
    }

    #endregion

    #region 制御処理

    /// <summary>
    ///  毎フレーム処理
    /// </summary>
    void Update()
    {
        if(FadeType == SoundController.FADE_TYPE.IN)
        {
            // 現フレームのIn率を取得して対応するボリューム目標値を取得する
            float VolumeRate = CountFade * 1.0f / (DefaultCountFade * 1.0f);
            // E.g. a DefaultCountFade of 4 gives rates 0, 0.25, 0.5, 0.75 and 1 over five frames
            // before the fade ends.
            this.Volume = FadeSoundVolume * VolumeRate;

            // カウント++
            CountFade++;

            // 最終チェック
            if (CountFade > DefaultCountFade)
            {
                FadeType = SoundController.FADE_TYPE.NON;
            }
        }

        if (FadeType == SoundController.FADE_TYPE.OUT)
        {
            // 現フレームのIn率を取得して対応するボリューム目標値を取得する
            float VolumeRate = CountFade * 1.0f / (DefaultCountFade * 1.0f);
            // E.g. a DefaultCountFade of 4 gives rates 1, 0.75, 0.5, 0.25 and 0; the frame that
            // reaches 0 also drops CountFade below 0 and stops the source.
            this.Volume = FadeSoundVolume * VolumeRate;

            // カウント--
            CountFade--;

            // 最終チェック
            if (CountFade < 0)
            {
                // フェードが終わったら停止する
                FadeType = SoundController.FADE_TYPE.NON;
                this.StopSound();
            }
        }
    }

    #endregion
}
