/*
 * Plays, stops, pauses and re-levels the game's BGM and sound effects through a lazily built
 * singleton. The singleton owns one persistent root GameObject that holds a pool of SoundObject
 * children: one for BGM and one hundred for SE. Clips are loaded into a cache keyed by resource
 * path, either synchronously from Resources or through ResourceLoader's asset-bundle callback, and
 * a sound must be cached before either play method can use it. Play calls scale the caller's
 * volume by the user level from VolData, pick a pooled source, and hand it the clip, loop flag,
 * volume and position. Every per-sound source lookup (override, SE reuse, stop, pause) matches a
 * source by checking whether its current clip name occurs inside the sound's resource path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine; // for AudioSource etc..

/*
 * SoundController.cs
 * 
 * BGM/SEオブジェクトを制御するクラス
 * 
 */
public class SoundController
{
    // Fade type
    public enum FADE_TYPE : int{
        /// <summary>
        /// With NON, SoundObject.Update leaves the source's volume alone.
        /// </summary>
        NON,     // フェードなし

        IN,     // Fade In
        OUT,    // Fade out
    }

    //サウンドの種類
    public enum SOUND
    {
        /// <summary>
        /// The numeric value of each SOUND indexes ResourcePath, so the enum and the array must
        /// stay in the same order; NonSound maps to the empty first slot.
        /// </summary>
        NonSound = 0,		/* 0.サウンド初期値 */
        BGM_Title,		// 1, BGM-タイトル
        BGM_Main,		// 2, BGM-メイン
        BGM_Boss,		// 3, BGM-ボス
        BGM_Result,		// 4, BGM-リザルト
        BGM_Island,     // 5, BGM-アイランド

        SE01_SE_OK,		// 6, SE-01_決定
        SE02_SE_Cancel,		// 7, SE-02_キャンセル
        SE03_SE_LoginID_INPUT,		// 8, SE-03_LoginID入力
        SE04_SE_LoginID_INPUT_OK,		// 9, SE-04_LoginID入力OK
        SE05_SE_LoginID_INPUT_NG,		// 10, SE-05_LoginID入力NG
        SE06_SE_PUSH_START_1,		// 11, SE-08_Push START 1
        SE06_SE_PUSH_START_2,		// 12, SE-08_Push START 2
        SE06_SE_PUSH_START_3,		// 13, SE-08_Push START 3
        SE07_SE_Pause_on_off_1,		// 14, SE-07_Pause on / off 1
        SE07_SE_Pause_on_off_2,		// 15, SE-07_Pause on / off 2
        SE08_SE_TELMERIO_Select_1,		// 16, SE-08_TELMERIO_選択-1
        SE08_SE_TELMERIO_Select_2,		// 17, SE-08_TELMERIO_選択-2
        SE10_SE_TelmerioTransfar,		// 18, SE-10_TELMERIO_転送
        SE11_JINGLE_TELMERIO_ArrivalP3,		// 19, SE-11_Jingle_TELMERIO_Arrival_P3
        SE12_JINGLE_GameStart,		// 20, SE-12_Jingle_Game_Start
        SE15_SE_TELMERIO_Move,		// 21, SE-15_TELMERIO_MOVE
        SE16_SE_TELMERIO_Attack,		// 22, SE-16_TELMERIO_ATTACK
        SE17_SE_TELMERIO_Enemy_Hit,		// 23, SE-17_TELMERIO_ENEMY_HIT
        SE18_SE_TELMERIO_Enemy_Destroy,		// 24, SE-18_TELMERIO_ENEMY_DESTROY
        SE19_SE_TELMERIO_Object_Hit,		// 25, SE-19_TELMERIO_OBJECT_HIT
        SE20_JINGLE_GameClear,		// 26, SE-20_Jingle_Game Clear
        SE21_JINGLE_GameOver,		// 27, SE-21_Jingle_Game Over
        SE23_Charge_Start_1,		// 28, SE-23_Charge_Start_1
        SE23_Charge_Start_2,		// 29, SE-23_Charge_Start_2
        SE24_Charge_Complete_a,		// 30, SE-24_Charge_Complete_a
        SE24_Charge_Complete_b,		// 31, SE-24_Charge_Complete_b
        SE25_SpecialWeapon,		// 32, SE-25_SpecialWeapon
        SE26_Boss_Attack_Cannon,	// 33, SE-26_Boss_Attack_Cannon
        SE27_Boss_Attack_Missile_1,		// 34, SE-27_Boss_Attack_Missile_1
        SE27_Boss_Attack_Missile_2,		// 35, SE-27_Boss_Attack_Missile_2
        SE28_Boss_Attack_Physical,		// 36, SE-28_Boss_Attack_Physical
        SE29_Boss_Stomp_1,		// 37, SE-29_Boss_Stomp_1
        SE29_Boss_Stomp_2,		// 38, SE-29_Boss_Stomp_2
        SE30_Collision_Middle,		// 39, SE-30_Collision_Middle
        SE31_Collision_High,		// 40, SE-31_Collision_High
        SE32_Physical_Attack,		// 41, SE-32_Physical_Attack
        SE33_CountDown,		// 42, SE-33_CountDown
        SE34_WARNING_1,		// 43, SE-34_WARNING_1
        SE34_WARNING_2,		// 44, SE-34_WARNING_2
        SE35_SlideIn_1,		// 45, SE-35_SlideIn_a
        SE35_SlideIn_2,		// 46, SE-35_SlideIn_b
        SE36_Get_Material_1,		// 47, SE-36_Get_Material_1
        SE36_Get_Material_2,		// 48, SE-36_Get_Material_2
        SE37_Get_Telmerio,		// 49, SE-37_Get_Telmerio
        SE38_TelmerioLevelUp,		// 50, SE-38_Telmerio_Level_Up


        /// <summary>
        /// SOUND_ENUM_END has no entry in ResourcePath: the array holds 51 strings (indices 0 to
        /// 50), and this marker's value is 51.
        /// </summary>
        SOUND_ENUM_END,
    }
    /// <summary>
    /// サウンドの再生タイプ(基本的にチャンネルグループが違うだけのだけどね)
    /// </summary>
    public enum SOUND_TYPE : int
    {
        /// <summary>
        /// BGM uses the BGM pool and always loops; SE and LOOP_SE share the SE pool and differ only
        /// in the loop flag passed to SetClip.
        /// </summary>
        TYPE_BGM,	// BGM再生
        TYPE_SE,	// 一回だけ再生SE
        TYPE_LOOP_SE,	// ループ再生SE
    }

    // ２D,３Dサウンドの設定
    public enum SOUND_2D3D
    {
        SETTING_2D,
        SETTING_3D,
    }


    /// <summary>
    /// With one BGM source the round-robin index BGMPlayCount % Count is always 0, so each new BGM
    /// play replaces the previous one.
    /// </summary>
    private static int MaxSource_BGM = 1;       // BGM/アンビエント音を並列再生できる数
    /// <summary>
    /// Caps concurrent SE; when every SE source is playing, the plain SoundPlay path logs and
    /// returns null rather than cutting a sound off.
    /// </summary>
    private static int MaxSource_SE = 100;       // SE音を並列再生できる数

    //音量は 0~1 の間で指定します.

    //プライベート変数
    //この変数はシングルトンで使われてるのであえて小文字！
    private float volume;						// 音量の値を控えておく場所
    //並列再生できる音のソースリスト
    private static SoundController Instance;
    /// <summary>
    /// Set by SetRootParentObject; when present, the play overloads without a position argument
    /// place sounds at its world position instead of the origin.
    /// </summary>
    private GameObject SoundObjectRootParent;
    private GameObject SoundObjectRoot;							// サウンドをまとめるルートコンポーネント
    /// <summary>
    /// Keyed by the ResourcePath string rather than by SOUND; both play methods return null for any
    /// sound whose path is not in here.
    /// </summary>
    private Dictionary<string, AudioClip> LoadedClips;			// 読み込んだクリップをとっておく
    /// <summary>
    /// Grows by one per BGM play and is reduced modulo the pool size when used; nothing resets it.
    /// </summary>
    private int BGMPlayCount;					// BGM再生用カウンタ
    private List<SoundObject> SourceList_BGM;					// サウンドオブジェクトを保持
    /// <summary>
    /// Read only by SoundPlayFade; the plain SE play path searches the pool instead of rotating
    /// through it.
    /// </summary>
    private int SEPlayCount;					// SE再生用カウンタ
    private List<SoundObject> SourceList_SE;



    // リソースと列挙体SOUNDの関係(個数は同じである事！)
    private string[] ResourcePath = new string[]{
        string.Empty,	// 処理速度上げるために 1ベースから処理したいので空要素を入れてあります.

        "Sounds/BGM/BGM_Title",			// BGM_Sample
        "Sounds/BGM/BGM_Main",			// BGM_Sample
        "Sounds/BGM/BGM_Boss",			// BGM_Sample
        "Sounds/BGM/BGM_Result",		// BGM_Sample
        "Sounds/BGM/BGM_Island",		// BGM_Sample

        "Sounds/SE/01_SE_OK",		// SE-01_決定
        "Sounds/SE/02_SE_Cancel",		// SE-02_キャンセル
        "Sounds/SE/03_SE_LoginID_INPUT",		// SE-03_LoginID入力
        "Sounds/SE/04_SE_LoginID_INPUT_OK",		// SE-04_LoginID入力OK
        "Sounds/SE/05_SE_LoginID_INPUT_NG",		// SE-05_LoginID入力NG
        "Sounds/SE/06_SE_PUSH_START_1",		// SE-08_Push START 1
        "Sounds/SE/06_SE_PUSH_START_2",		// SE-08_Push START 2
        "Sounds/SE/06_SE_PUSH_START_3",		// SE-08_Push START 3
        "Sounds/SE/07_SE_Pause_on_off_1",		// SE-07_Pause on / off 1
        "Sounds/SE/07_SE_Pause_on_off_2",		// SE-07_Pause on / off 2
        "Sounds/SE/08_SE_TELMERIO_Select_1",		// SE-08_TELMERIO_選択-1
        "Sounds/SE/08_SE_TELMERIO_Select_2",		// SE-08_TELMERIO_選択-2
        "Sounds/SE/10_SE_TELMERIO_TRANSFAR",		// SE-10_TELMERIO_転送
        "Sounds/SE/11_JINGLE_TELMERIO_ArrivalP3",		// SE-11_Jingle_TELMERIO_Arrival_P3
        "Sounds/SE/12_JINGLE_GameStart",		// SE-12_Jingle_Game_Start
        "Sounds/SE/15_SE_TELMERIO_Move",		// SE-15_TELMERIO_MOVE
        "Sounds/SE/16_SE_TELMERIO_Attack",		// SE-16_TELMERIO_ATTACK
        "Sounds/SE/17_SE_TELMERIO_Enemy_Hit",		// SE-17_TELMERIO_ENEMY_HIT
        "Sounds/SE/18_SE_TELMERIO_Enemy_Destroy",		// SE-18_TELMERIO_ENEMY_DESTROY
        "Sounds/SE/19_SE_TELMERIO_Object_Hit",		// SE-19_TELMERIO_OBJECT_HIT
        "Sounds/SE/20_JINGLE_GameClear",		// SE-20_Jingle_Game Clear
        "Sounds/SE/21_JINGLE_GameOver",		// SE-21_Jingle_Game Over
        "Sounds/SE/23_SE_Charge_Start_1",		// SE-23_Charge_Start_1
        "Sounds/SE/23_SE_Charge_Start_2",		// SE-23_Charge_Start_2
        "Sounds/SE/24_SE_Charge_Complete_a",		// SE-24_Charge_Complete_a
        "Sounds/SE/24_SE_Charge_Complete_b",		// SE-24_Charge_Complete_b
        "Sounds/SE/25_SE_SpecialWeapon",		// SE-25_SpecialWeapon
        "Sounds/SE/26_SE_Boss_Attack_Cannon",		// SE-26_Boss_Attack_Cannon
        "Sounds/SE/27_SE_Boss_Attack_Missile_1",		// SE-27_Boss_Attack_Missile_1
        "Sounds/SE/27_SE_Boss_Attack_Missile_2",		// SE-27_Boss_Attack_Missile_2
        "Sounds/SE/28_SE_Boss_Attack_Physical",		// SE-28_Boss_Attack_Physical
        "Sounds/SE/29_SE_Boss_Stomp_1",		// SE-29_Boss_Stomp_1
        "Sounds/SE/29_SE_Boss_Stomp_2",		// SE-29_Boss_Stomp_2
        "Sounds/SE/30_SE_Collision_Middle",		// SE-30_Collision_Middle
        "Sounds/SE/31_SE_Collision_High",		// SE-31_Collision_High
        "Sounds/SE/32_SE_Physical_Attack",		// SE-32_Physical_Attack
        "Sounds/SE/33_SE_CountDown",		// SE-33_CountDown
        "Sounds/SE/34_SE_WARNING_1",		// SE-34_WARNING_1
        "Sounds/SE/34_SE_WARNING_2",		// SE-34_WARNING_2
        "Sounds/SE/35_SE_SlideIn_a",		// SE-35_SlideIn_a
        "Sounds/SE/35_SE_SlideIn_b",		// SE-35_SlideIn_b
        "Sounds/SE/36_SE_Get_Material_1",		// SE-36_Get_Material_1
        "Sounds/SE/36_SE_Get_Material_2",		// SE-36_Get_Material_2
        "Sounds/SE/37_SE_Get_Telmerio",		// SE-37_Get_Telmerio
        "Sounds/SE/38_SE_TelmerioLevelUp",		// SE-38_Telmerio_Level_Up
    };


    // コンストラクタ
    public SoundController()
    {
    }


    /// <summary>
    /// インスタンス取得
    /// </summary>
    /// <returns></returns>
    public static SoundController getInstance()
    {
        // All setup happens on this first call, so the fields the other methods use stay null
        // until getInstance has run once.
        if (Instance == null)
        {
            Instance = new SoundController();

            // インスタンスを作成したら初期化
            // リソースのサウンドルート作成
            Instance.SoundObjectRoot = new GameObject();
            // The root sits at the world origin at unit scale, so child sources start there until
            // SetClip moves them.
            Instance.SoundObjectRoot.transform.position = Vector3.zero;
            Instance.SoundObjectRoot.transform.localScale = Vector3.one;
            Instance.SoundObjectRoot.name = "SoundControlObjectRoot";
            // Keeps the root, and with it every pooled source, alive across scene loads while the
            // root has no parent.
            GameObject.DontDestroyOnLoad(Instance.SoundObjectRoot);

            Instance.LoadedClips = new Dictionary<string, AudioClip>();

            //サウンドオブジェクトの生成
            Instance.SourceList_BGM = new List<SoundObject>();
            for (int i = 0; i < MaxSource_BGM; i++)
            {
                // Each SoundObject becomes a child of the root, so re-parenting the root carries
                // the whole pool with it.
                Instance.SourceList_BGM.Add(SoundObject.CreateObject(Instance.SoundObjectRoot, SOUND_TYPE.TYPE_BGM));
            }

            Instance.SourceList_SE = new List<SoundObject>();
            for (int i = 0; i < MaxSource_SE; i++)
            {
                Instance.SourceList_SE.Add(SoundObject.CreateObject(Instance.SoundObjectRoot, SOUND_TYPE.TYPE_SE));
            }
        }

        return Instance;
    }


    /// <summary>
    /// ルートのオブジェクトに相対して移動したりするため親を登録する
    /// </summary>
    public void SetRootParentObject(GameObject _parent)
    {
        // Guards calls made before getInstance has built the root.
        if (SoundObjectRoot == null)
        {
            return;
        }

        SoundObjectRootParent = _parent;
        // _parent must not be null, since its transform is read; once parented, the root and all
        // pooled sources are destroyed together with _parent, because a Unity child does not
        // outlive its parent.
        SoundObjectRoot.transform.parent = _parent.transform;
        // Puts the root on the parent; each SoundObject still gets its own world position from
        // SetClip.
        SoundObjectRoot.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 親との紐づけを解除して、ディフォルトに戻す
    /// </summary>
    public void UnsetRootParentObject()
    {
        if (SoundObjectRoot == null)
        {
            return;
        }
        // Only the sound root is detached; the stored parent reference is cleared, so SoundPlay
        // falls back to the origin.
        if (SoundObjectRootParent != null)
        {
            SoundObjectRootParent = null;
        }
        // Assigning transform.parent keeps the world position, so the root stays where the former
        // parent left it.
        SoundObjectRoot.transform.parent = null;
    }

    /// <summary>
    /// サウンドをロードする
    /// </summary>
    /// <param name="_loadTarget">The load target.</param>
    /// <param name="_finishCallBack">ロード終了時のコールバック</param>
    /// <returns>ロード中はtrue 終了していればfalse</returns>
    public bool LoadResource(SOUND _loadTarget, Action _finishCallBack = null)
    {
        // 読み込み済みであれば何もしない
        if (LoadedClips.ContainsKey(ResourcePath[(int)_loadTarget]))
        {
            // An already cached sound completes at once: the callback runs synchronously and false
            // signals that nothing is pending.
            if (_finishCallBack != null)
            {
                _finishCallBack();
            }
            return false;
        }

        // 無音時は何もしない
        if (_loadTarget == SOUND.NonSound || _loadTarget == SOUND.SOUND_ENUM_END)
        {
            // No callback is raised for these two values.
            return false;
        }

        // 通常リソース読み込みかどうか
        if (_loadTarget == SOUND.BGM_Title)
        {
            // リソースから読む場合
            AudioClip AudiClip = Resources.Load(ResourcePath[(int)_loadTarget]) as AudioClip;
            // BGM_Title is loaded synchronously, so by the time this branch returns true the clip
            // is already cached and the callback has already run.
            LoadedClips.Add(ResourcePath[(int)_loadTarget], AudiClip);
            if (_finishCallBack != null)
            {
                _finishCallBack();
            }

            return true;
        }
        else
        {
            // Every other sound loads asynchronously through ResourceLoader; this method returns
            // at once, and the clip reaches the cache only when the completion lambda below runs.
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ Sound ] Load Target:" + Path.GetFileNameWithoutExtension(ResourcePath[(int)_loadTarget]));
            // AssetBundleの初期化を行う
            ResourceLoader.Instance.AddLoadResource(ResourcePath[(int)_loadTarget], (AssetBundle asset) =>
            {
                // The lambda captures _loadTarget and _finishCallBack, so each queued request
                // finishes its own sound even when several are in flight.
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ Sound ] LoadAssetFinish Target:" + Path.GetFileName(ResourcePath[(int)_loadTarget]) + " TargetKey:" + _loadTarget);
                // アセットバンドルからクリップを取得
                if (!LoadedClips.ContainsKey(ResourcePath[(int)_loadTarget]))
                {
                    // The cache is re-checked because two LoadResource calls for the same sound
                    // can both pass the first test before either finishes; without it,
                    // Dictionary.Add would throw on the second completion.
                    if (asset != null)
                    {
                        // The asset inside the bundle is looked up by the last segment of the
                        // path, e.g. "01_SE_OK" for "Sounds/SE/01_SE_OK".
                        LoadedClips.Add(ResourcePath[(int)_loadTarget], asset.Load(Path.GetFileName(ResourcePath[(int)_loadTarget])) as AudioClip);
                    }
                    else
                    {
                        // When no bundle is handed back, the clip is fetched from ResourceLoader's
                        // own store under the same file name.
                        LoadedClips.Add(ResourcePath[(int)_loadTarget], ResourceLoader.Instance.GetLoadedResource(Path.GetFileName(ResourcePath[(int)_loadTarget]), false) as AudioClip);
                    }
                }
                // 読み込み終了したときのイベントを発火する
                if (_finishCallBack != null)
                {
                    // The callback fires whether or not this request was the one that filled the
                    // cache.
                    _finishCallBack();
                }
            }, true, false);

            // True here means a request has been queued; the callback reports the actual
            // completion.
            return true;
        }
    }


    /// <summary>
    /// サウンドをアンロードする
    /// </summary>
    /// <param name="_unLoadTarget">The unload target.</param>
    /// <returns>アンロードしていればtrue アンロードしていなければfalse</returns>
    public bool unLoadResource(SOUND _unLoadTarget)
    {
        if (_unLoadTarget == SOUND.NonSound || _unLoadTarget == SOUND.SOUND_ENUM_END)
        {
            return false;
        }

        // そもそもロードしているのか判定する
        if (!LoadedClips.ContainsKey(ResourcePath[(int)_unLoadTarget]))
        {
            // Also returns false for a sound whose asynchronous load has not yet completed, since
            // it is not in the cache yet.
            return false;
        }

        // アンロードを行う
        bool isRemove = LoadedClips.Remove(ResourcePath[(int)_unLoadTarget]);
        // Only the cache entry is removed; sources that already hold the clip keep it, but later
        // play calls for this sound return null until it is loaded again.
        return isRemove;
    }


    /// <summary>
    /// サウンドの再生(PositionはSoundObjectRootParentの位置情報を元に決定する)
    /// </summary>
    /// <param name="_type">Type of the sound(RF is OnlyBGM, Other is OnlySE).</param>
    /// <param name="_sound">The sound.</param>
    /// <param name="_volume">The volume.</param>
    /// <param name="_override">true : Stopping the cut line sound ; false : Overwrite</param>
    /// <returns>Playing SoundObject</returns>
    public SoundObject SoundPlay(SOUND_TYPE _type, SOUND _sound, float _volume = 1.0f, bool _override = false)
    {
        // 位置情報を作成
        Vector3 position = Vector3.zero;
        // The parent's world position is sampled once, at the moment of the call; the sound does
        // not follow the parent afterwards.
        if (SoundObjectRootParent != null)
        {
            position = SoundObjectRootParent.transform.position;
        }

        // The result is stored in the shared volume field before being passed on; e.g. _volume 0.5
        // with an SE level of 0.8 plays at 0.4.
        if (_type == SOUND_TYPE.TYPE_SE || _type == SOUND_TYPE.TYPE_LOOP_SE)
        {
            // SEの場合はSE用のボリュームをIDから読み込む
            volume = _volume * VolData.GetSE_VolData();
        }
        else if (_type == SOUND_TYPE.TYPE_BGM)
        {
            // BGMの場合はBGM用のボリュームをIDから読み込む
            volume = _volume * VolData.GetBGM_VolData();
        }

        return SoundPlay(_type,_sound, volume, position, _override);
    }


    /// <summary>
    /// サウンドの再生
    /// </summary>
    /// <param name="_type">Type of the sound(RF is OnlyBGM, Other is OnlySE).</param>
    /// <param name="_sound">The sound.</param>
    /// <param name="_volume">The volume.</param>
    /// <param name="_position">The position.</param>
    /// <param name="_override">true : Stopping the cut line sound ; false : Overwrite</param>
    /// <returns>Playing SoundObject</returns>
    public SoundObject SoundPlay(SOUND_TYPE _type, SOUND _sound, float _volume, Vector3 _position, bool _override = false)
    {
        if (_sound == SOUND.NonSound)
        {
            // 無音時は何もしない
            return null;
        }
        // A sound that is still loading asynchronously is not yet cached, so play calls made
        // before its completion callback log a warning and return null.
        if (!LoadedClips.ContainsKey(ResourcePath[(int)_sound]))
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_WARNING, "SoundController SoundPlay Error! DontLoadResource:" + ResourcePath[(int)_sound]);
            return null;
        }
        AudioClip source = LoadedClips[ResourcePath[(int)_sound]];

        // 上書きフラグがたっているか
        if (_override == true)
        {
            // 同じサウンドがあれば、一度止めて鳴らしなおす
            // BGMをチェック
            foreach (SoundObject currentSource in SourceList_BGM)
            {
                // Override reuses the first source whose clip name occurs inside this sound's
                // path, searching the BGM pool first and then the SE pool, whatever _type says.
                // Stopped sources keep their clip, so a finished source can match too. A source
                // with no clip reports NonPlayingClip, which occurs in none of the listed paths,
                // so empty sources never match.
                if (ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) == -1)
                {
                    continue;
                }

                // On a BGM source, PlaySound does not call Play while the source is playing and
                // not fading out, so an already running BGM continues rather than restarting.
                currentSource.SetClip(source, true, _volume, _position);
                currentSource.PlaySound();
                return currentSource;
            }

            // SEをチェック
            foreach (SoundObject currentSource in SourceList_SE)
            {
                if (ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) == -1)
                {
                    continue;
                }


                // TYPE_SE plays once; TYPE_LOOP_SE, and a TYPE_BGM request that matched in the SE
                // pool, loops.
                currentSource.SetClip(source, _type == SOUND_TYPE.TYPE_SE ? false : true, _volume, _position);
                currentSource.PlaySound();
                return currentSource;
            }
        }

        // サウンドのタイプをチェック
        if (_type == SOUND_TYPE.TYPE_BGM)
        {
            // Without an override match, BGM always takes the round-robin slot even if that slot
            // is playing; e.g. BGMPlayCount 3 gives slot 3 % 1 = 0.
            SourceList_BGM[BGMPlayCount % SourceList_BGM.Count].SetClip(source, true, _volume, _position);
            SourceList_BGM[BGMPlayCount % SourceList_BGM.Count].PlaySound();
            BGMPlayCount++;
            // The counter has already advanced, so the source just used is the one at BGMPlayCount
            // - 1.
            return SourceList_BGM[(BGMPlayCount - 1) % SourceList_BGM.Count];
        }
        else
        {
            // まずはじめに、同じサウンドがなっているかチェックする
            foreach (SoundObject currentSource in SourceList_SE)
            {
                // A source whose last clip matches but has finished is replayed with the volume,
                // loop and position passed now.
                if (ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) == -1)
                {
                    continue;
                }
                // A matching source that is still playing is left alone, so the same effect can
                // overlap itself on another source.
                if (currentSource.isSoundPlaying == false)
                {
                    currentSource.SetClip(source, _type == SOUND_TYPE.TYPE_SE ? false : true, _volume, _position);
                    currentSource.PlaySound();
                    return currentSource;
                }
            }
            // つぎに未使用状態のオーディオソースを探す
            foreach (SoundObject currentSource in SourceList_SE)
            {
                // Takes the first idle or clip-less source in list order; isSoundPlaying is also
                // false for paused sources, so a paused SE can be taken over here.
                if (currentSource.isSoundPlaying == false || currentSource.isSetAudioClip == false)
                {
                    currentSource.SetClip(source, _type == SOUND_TYPE.TYPE_SE ? false : true, _volume, _position);
                    currentSource.PlaySound();
                    return currentSource;
                }
            }
        }

        // ここまで来たら、全部埋まっている って鳴らすのろくなことにならないよ
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "No Sound Play");

        // Reached only for SE, and only when every SE source is playing; the BGM branch always
        // returns above.
        return null;
    }

    /// <summary>
    /// サウンドの再生(PositionはSoundObjectRootParentの位置情報を元に決定する)
    /// </summary>
    /// <param name="_type">Type of the sound(RF is OnlyBGM, Other is OnlySE).</param>
    /// <param name="_sound">The sound.</param>
    /// <param name="_volume">The volume.</param>
    /// <param name="_fadeType">Fade in or out.</param>
    /// <param name="_fadeCount">The fade count.</param>
    /// <param name="_override">true : Stopping the cut line sound ; false : Overwrite</param>
    /// <returns>Playing SoundObject</returns>
    public SoundObject SoundPlayFade(SOUND_TYPE _type, SOUND _sound, float _volume, FADE_TYPE _fadeType, int _fadeCount, bool _override = false)
    {
        // 位置情報を作成
        Vector3 position = Vector3.zero;
        if (SoundObjectRootParent != null)
        {
            position = SoundObjectRootParent.transform.position;
        }

        // Uses the same volume scaling and shared volume field as SoundPlay; the scaled value
        // becomes the fade's full level.
        if (_type == SOUND_TYPE.TYPE_SE || _type == SOUND_TYPE.TYPE_LOOP_SE)
        {
            // SEの場合はSE用のボリュームをIDから読み込む
            volume = _volume * VolData.GetSE_VolData();
        }
        else if (_type == SOUND_TYPE.TYPE_BGM)
        {
            // BGMの場合はBGM用のボリュームをIDから読み込む
            volume = _volume * VolData.GetBGM_VolData();
        }

        return SoundPlayFade(_type, _sound, volume, position, _fadeType, _fadeCount, _override);
    }


    /// <summary>
    /// サウンドの再生
    /// </summary>
    /// <param name="_type">Type of the sound(RF is OnlyBGM, Other is OnlySE).</param>
    /// <param name="_sound">The sound.</param>
    /// <param name="_volume">The volume.</param>
    /// <param name="_position">The position.</param>
    /// <param name="_fadeType">Fade in or out.</param>
    /// <param name="_fadeCount">The fade count.</param>
    /// <param name="_override">true : Stopping the cut line sound ; false : Overwrite</param>
    /// <returns>
    /// Playing SoundObject
    /// </returns>
    public SoundObject SoundPlayFade(SOUND_TYPE _type, SOUND _sound, float _volume, Vector3 _position
        , FADE_TYPE _fadeType, int _fadeCount,bool _override = false)
    {
        if (_sound == SOUND.NonSound)
        {
            // 無音時は何もしない
            return null;
        }
        if (!LoadedClips.ContainsKey(ResourcePath[(int)_sound]))
        {
            // Unlike SoundPlay, an uncached sound returns null here without logging a warning.
            return null;
        }
        AudioClip source = LoadedClips[ResourcePath[(int)_sound]];

        // 上書きフラグがたっているか
        if (_override == true)
        {
            // 同じサウンドがあれば、一度止めて鳴らしなおす
            // BGMをチェック
            foreach (SoundObject currentSource in SourceList_BGM)
            {
                // Uses the same override search as SoundPlay: the BGM pool first, then the SE
                // pool, matching by clip name inside the path.
                if (ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) == -1)
                {
                    continue;
                }

                // 今回はフェードインなのでボリュームは0スタートにする
                if (_fadeType == FADE_TYPE.IN)
                {
                    // The full level is not lost: it is passed separately to PlaySoundFade as its
                    // third argument.
                    currentSource.SetClip(source, true, 0, _position);
                }
                else
                {
                    // For a fade out, the source starts at the full scaled volume before Update
                    // ramps it down.
                    currentSource.SetClip(source, true, _volume, _position);
                }

                currentSource.PlaySoundFade(_fadeType, _fadeCount, _volume);
                return currentSource;
            }

            // SEをチェック
            foreach (SoundObject currentSource in SourceList_SE)
            {
                if (ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) == -1)
                {
                    continue;
                }

                // 今回はフェードインなのでボリュームは0スタートにする
                if (_fadeType == FADE_TYPE.IN)
                {
                    currentSource.SetClip(source, _type == SOUND_TYPE.TYPE_SE ? false : true, 0, _position);
                }
                else
                {
                    currentSource.SetClip(source, _type == SOUND_TYPE.TYPE_SE ? false : true, _volume, _position);
                }

                currentSource.PlaySoundFade(_fadeType, _fadeCount, _volume);
                return currentSource;
            }
        }

        // サウンドのタイプをチェック
        if (_type == SOUND_TYPE.TYPE_BGM)
        {
            // 今回はフェードインなのでボリュームは0スタートにする
            if (_fadeType == FADE_TYPE.IN)
            {
                SourceList_BGM[BGMPlayCount % SourceList_BGM.Count].SetClip(source, true, 0, _position);
            }
            else
            {
                SourceList_BGM[BGMPlayCount % SourceList_BGM.Count].SetClip(source, true, _volume, _position);

            }
            // PlaySoundFade starts playback only if the source is not already playing; otherwise
            // it only begins the volume ramp.
            SourceList_BGM[BGMPlayCount % SourceList_BGM.Count].PlaySoundFade(_fadeType, _fadeCount, _volume);
            BGMPlayCount++;
            return SourceList_BGM[(BGMPlayCount - 1) % SourceList_BGM.Count];
        }
        else
        {
            // 今回はフェードインなのでボリュームは0スタートにする
            if (_fadeType == FADE_TYPE.IN)
            {
                SourceList_SE[SEPlayCount % SourceList_SE.Count].SetClip(source, _type == SOUND_TYPE.TYPE_SE ? false : true, 0, _position);
            }
            else
            {
                SourceList_SE[SEPlayCount % SourceList_SE.Count].SetClip(source, _type == SOUND_TYPE.TYPE_SE ? false : true, _volume, _position);
            }


            // Faded SE rotate through the SE pool by SEPlayCount instead of searching for an idle
            // source, so the slot taken may still be playing; e.g. with 100 sources, the 101st
            // faded SE lands on slot 0 again.
            SourceList_SE[SEPlayCount % SourceList_SE.Count].PlaySoundFade(_fadeType, _fadeCount, _volume);
            SEPlayCount++;
            return SourceList_SE[(SEPlayCount - 1) % SourceList_SE.Count];
        }
    }

    /// <summary>
    /// 全てのサウンドを停止する
    /// </summary>
    public void AllSoundStop()
    {
        // Each source stops and moves back to the root's origin; clips stay assigned, so later
        // lookups by name can still match them.
        foreach (SoundObject currentSource in SourceList_BGM)
        {
            currentSource.StopSound();
        }
        foreach (SoundObject currentSource in SourceList_SE)
        {
            currentSource.StopSound();
        }
    }

    /// <summary>
    /// BGM系サウンドを停止する
    /// </summary>
    /// <param name="_sound">The sound(If _sound == none, notify that all the stop).</param>
    public void SoundStopBGM(SOUND _sound = SOUND.NonSound)
    {
        // NonSound is the default here and means every BGM source.
        if (_sound == SOUND.NonSound)
        {
            // BGM音を配列の数だけループさせて停止をかける
            foreach (SoundObject currentSource in SourceList_BGM)
            {
                currentSource.StopSound();
            }
            return;
        }

        // 番兵
        if (ResourcePath.Length <= (int)_sound)
        {
            // E.g. SOUND_ENUM_END (51) equals ResourcePath.Length and returns here.
            return;
        }

        // BGM音を配列の数だけループさせて停止をかける
        foreach (SoundObject currentSource in SourceList_BGM)
        {
            // Stops every BGM source whose clip name occurs in the path, not just the first one.
            if (ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) != -1)
            {
                currentSource.StopSound();
            }
        }
    }

    /// <summary>
    /// SE系サウンドを停止する
    /// </summary>
    /// <param name="_sound">The sound(If _sound == none, notify that all the stop).</param>
    public void SoundStopSE(SOUND _sound = SOUND.NonSound)
    {
        if (_sound == SOUND.NonSound)
        {
            // SE音を配列の数だけループさせて停止をかける
            foreach (SoundObject currentSource in SourceList_SE)
            {
                currentSource.StopSound();
            }
            return;
        }

        // 番兵
        if (ResourcePath.Length <= (int)_sound)
        {
            return;
        }

        // SE音を配列の数だけループさせて停止をかける
        foreach (SoundObject currentSource in SourceList_SE)
        {
            // Several SE sources can hold the same clip at once, and all of them are stopped.
            if (ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) != -1)
            {
                currentSource.StopSound();
            }
        }
    }

    /// <summary>
    /// 全てのサウンドを一時停止する
    /// </summary>
    public void AllSoundPause()
    {
        // Paused sources report that they are not playing, so the plain SE play path may reuse
        // them.
        foreach (SoundObject currentSource in SourceList_BGM)
        {
            currentSource.PauseSound();
        }
        foreach (SoundObject currentSource in SourceList_SE)
        {
            currentSource.PauseSound();
        }
    }

    /// <summary>
    /// BGM系サウンドを一時停止する
    /// </summary>
    /// <param name="_sound">The sound(If _sound == none, notify that all the pause).</param>
    public void SoundPauseBGM(SOUND _sound = SOUND.NonSound)
    {
        if (_sound == SOUND.NonSound)
        {
            // BGM音を配列の数だけループさせて停止をかける
            foreach (SoundObject currentSource in SourceList_BGM)
            {
                currentSource.PauseSound();
            }
            return;
        }

        // 番兵
        if (ResourcePath.Length <= (int)_sound)
        {
            return;
        }

        // BGM音を配列の数だけループさせて一時停止を行う
        foreach (SoundObject currentSource in SourceList_BGM)
        {
            if (ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) != -1)
            {
                // A paused BGM source reports that it is not playing, so the next BGM play call
                // runs Play on it again.
                currentSource.PauseSound();
            }
        }
    }

    /// <summary>
    /// SE系サウンドを一時停止する
    /// </summary>
    /// <param name="_sound">The sound(If _sound == none, notify that all the pause).</param>
    public void SoundPauseSE(SOUND _sound = SOUND.NonSound)
    {
        if (_sound == SOUND.NonSound)
        {
            // SE音を配列の数だけループさせて停止をかける
            foreach (SoundObject currentSource in SourceList_SE)
            {
                currentSource.PauseSound();
            }
            return;
        }

        // 番兵
        if (ResourcePath.Length <= (int)_sound)
        {
            return;
        }

        // SE音を配列の数だけループさせて一時停止を行う
        foreach (SoundObject currentSource in SourceList_SE)
        {
			if (ResourcePath.Length > (int)_sound && ResourcePath[(int)_sound].IndexOf(currentSource.PlayingSoundName) != -1)
            {
                currentSource.PauseSound();
            }
        }
    }


    /// <summary>
    /// BGM系のボリュームを再設定する処理.
    /// </summary>
    public void SetVolumeBGM()
    {
        // Applies the raw BGM level from VolData, so per-call multipliers are lost; e.g. a BGM
        // played at 0.5 × 0.8 = 0.4 becomes 0.8. A fade in progress overwrites this value on its
        // next frame from its own stored level.
        float volume = VolData.GetBGM_VolData();

        // BGM音を配列の数ボリュームを設定する
        foreach (SoundObject currentSource in SourceList_BGM)
        {
            currentSource.Volume = volume;
        }
    }


    /// <summary>
    /// SE系サウンドの音量変更処理.
    /// </summary>
    public void SetVolumeSE()
    {
        // Idle SE sources are set too; their level is replaced by SetClip on the next play anyway.
        float volume = VolData.GetSE_VolData();

        // SE音を配列の数フループし音量を変更する
        foreach (SoundObject currentSource in SourceList_SE)
        {
            currentSource.Volume = volume;
        }
    }
}
