/*
 * Keeps a cache of loaded Unity objects. A small fixed set of names is filled from the app's
 * Resources folder, and every other name is filled by downloading an AssetBundle through
 * HTTPRequestControl. Every entry is keyed by the file name without directory or extension, and a
 * download first stores a null placeholder, so a null value means pending or failed. Per-resource
 * callbacks are queued while a download is pending and run when it finishes. Update polls each
 * frame after a remote load starts and fires one batch-wide success or failure callback. The
 * AdditionLoad methods turn player, weapon, enemy and boss data into resource names and queue them
 * before battle.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;
using Telmerio.HttpConnection;
using Telmerio.Network.DataType;

public class ResourceLoader : SingletonMonoBehaviour<ResourceLoader>
{

		/******** Const *******/
    // ロードしたAssetBundleを削除するまでの時間
    const float LoadedResourceRemoveTime = 180.0f;
	/// <summary>
	/// Set by each remote AddLoadResource and by ReloadResource; Update does nothing while it is
	/// false and clears it after firing either batch callback.
	/// </summary>
	bool isLoadStart = false;
	/// <summary>
	/// Set when a downloaded bundle comes back null; Update reads it and resets it when it reports
	/// failure.
	/// </summary>
	bool isLoadError = false;
	/// <summary>
	/// Batch callbacks set by SetLoadFinishDelegate; Update invokes them without clearing them, so
	/// they fire again for every later batch until ClearLoadFinishDelegate is called.
	/// </summary>
	System.Action AllLoadFinishDelegate_Success = null;
	System.Action AllLoadFinishDelegate_Failure = null;

    // アプリ内から読み込むリソース
    Dictionary<string, string> LocalLoadFiles = new Dictionary<string, string>()
    {
        { "BGM_Title", "Sounds/BGM/BGM_Title" },
        { "01_SE_OK", "Sounds/SE/01_SE_OK" },
        { "02_SE_Cancel", "Sounds/SE/02_SE_Cancel" },
    };
    /// <summary>
    /// Name to loaded object; a null value marks a download still in progress or one that failed.
    /// </summary>
    Dictionary<string, UnityEngine.Object> LoadedResource = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Last time, in Time.time seconds, each entry was added, finished or read; ClearLoadedResource
    /// drops entries idle longer than LoadedResourceRemoveTime.
    /// </summary>
    Dictionary<string, float> ResourceLastLoadTime = new Dictionary<string, float>();
    /// <summary>
    /// Callbacks waiting on a remote download, combined into one multicast delegate per name.
    /// </summary>
    Dictionary<string, System.Action<AssetBundle>> FinishDelegates = new Dictionary<string, System.Action<AssetBundle>>();

    public bool isAllLoadComplete {
        get {

            // True when no entry is still null, including when the cache is empty; e.g. entry A
            // loaded and entry B pending give a count of 1, so the result is false.
            return	LoadedResource.Keys.Where(k => LoadedResource[k] == null).ToList().Count <= 0;


        }
    }
    public void SetLoadFinishDelegate(System.Action _success, System.Action _failure)
    { 
		AllLoadFinishDelegate_Success = _success;
		AllLoadFinishDelegate_Failure = _failure;
    }
    public void ClearLoadFinishDelegate()
    {
        // Removing a delegate from itself leaves null, so both batch callbacks are cleared.
        AllLoadFinishDelegate_Success -= AllLoadFinishDelegate_Success;
        AllLoadFinishDelegate_Failure -= AllLoadFinishDelegate_Failure;
    }

    /// <summary>
    /// 指定した時間を経過したロードリソースを削除
    /// </summary>
    public void ClearLoadedResource()
    {
        // Pending null entries are aged the same way, since their time is set when the request is
        // queued; e.g. at Time.time 200, an entry last touched at 15 has been idle 185 seconds and
        // is removed, while one touched at 30 stays.
        var removes = ResourceLastLoadTime.Where(d => Time.time - d.Value > LoadedResourceRemoveTime)
                                          .Select(d => d.Key).ToList();
        foreach (var r in removes)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ResourceLoader ] RemoveResource : " + r);
            LoadedResource.Remove(r);
            ResourceLastLoadTime.Remove(r);
            FinishDelegates.Remove(r);
        }
    }
    /// <summary>
    /// 途中でロード失敗しLoadErrorが差し込まれた時の再読み込み
    /// </summary>
    public void ReloadResource()
    {
        // Polling is re-armed after the retry so Update can fire the batch callbacks again.
        Telmerio.HttpConnection.HTTPRequestControl.Instance.ErrorConnectionRetry();
        isLoadStart = true;
    }

    /// <summary>
    /// 指定したAssetBundleのロードを開始
    /// </summary>
    /// <param name="_target"></param>
    /// <param name="_loadFinishCallback"></param>
    public void LoadResource(string _target, System.Action<UnityEngine.Object> _loadFinishCallback = null, bool _asyncOnMemoryCreate = true, bool _isPrefabLoad = true)
    {
		var _obj = (UnityEngine.Object)null;

        ResourceLoader.Instance.AddLoadResource(_target, delegate (AssetBundle bundle)
        {
            // A null bundle comes from the local, already-cached or failed-download paths; the
            // cache lookup then returns the stored object, or null after a failure because that
            // entry is still null, which leads to the LoadFailed log.
            if (bundle == null)
            {
				_obj = ResourceLoader.instance.GetLoadedResource(_target, _isPrefabLoad);
			}
			else{
				// The fresh bundle's mainAsset is passed on, which is a separate call from the
				// Load(_target) result that AddLoadResource caches.
				_obj = bundle.mainAsset;
			}
			if (_obj == null)
            {
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ ResourceLoader] LoadFailed:" + _target);
            }


	        if ( _loadFinishCallback!=null )
	        {
		        _loadFinishCallback.Invoke( _obj );
	        }

        },
        _asyncOnMemoryCreate,
        _isPrefabLoad);

	    return;
    }

    /// <summary>
    /// AssetBundleを指定してロードを開始する
    /// _isPrefabLoad=TRUEGameObjectを読み込む場合、FALSEの場合Materialなどの非GameObjectを読み込みたいときに使用する
    /// </summary>
    /// <param name="_target"></param>
    /// <param name="_loadFinishCallBack"></param>
    public  void  AddLoadResource(string _target, System.Action<AssetBundle> _loadFinishCallBack = null, bool _asyncOnMemoryCreate = true, bool _isPrefabLoad = true)
    {
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ResourceLoader ] AddLoadResource Target:" + _target);
        // Names listed in LocalLoadFiles are loaded synchronously from Resources and do not set
        // isLoadStart, so on their own they never trigger the batch callbacks.
        if (LocalLoadFiles.ContainsKey(Path.GetFileNameWithoutExtension(_target)))
        {
            string _targetName = Path.GetFileNameWithoutExtension(_target);
            // A repeat request for a local name only refreshes its time; its callback still runs
            // at once with null.
            if (LoadedResource.ContainsKey(_targetName))
            {
                ResourceLastLoadTime[_targetName] = Time.time;
                if ( _loadFinishCallBack!=null ) _loadFinishCallBack(null);
                return;
            }

            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ResourceLoader ] AddLoadResource isLocalLoad Target:" + _targetName);
            LoadedResource.Add(_targetName, UnityEngine.Resources.Load(LocalLoadFiles[_targetName]));
            ResourceLastLoadTime.Add(_targetName, Time.time);
            if ( _loadFinishCallBack!=null ) _loadFinishCallBack(null);
            return;
        }
        isLoadStart = true;
        // Directory and extension are stripped, so "Chara/Robo_A.unity3d" and "Robo_A" share the
        // key "Robo_A" and only one download is made.
        _target = Path.GetFileNameWithoutExtension(_target);
        if (string.IsNullOrEmpty(_target)) _target = Path.GetFileName(_target);

        if (LoadedResource.ContainsKey(_target))
        {
            // A null value means the download is still running, so the callback is chained onto
            // the pending ones instead of starting a second request; chained callbacks run in the
            // order they were added.
            if (LoadedResource[_target] == null)
            {
                if (_loadFinishCallBack!=null)
                {
                    if (FinishDelegates.ContainsKey(_target))
                    {
                        FinishDelegates[_target] = FinishDelegates[_target] + _loadFinishCallBack;
                    }
                    else{
                        FinishDelegates.Add(_target, _loadFinishCallBack);
                    }

                }
                    
            }
            else{

                // Already loaded: the callback runs immediately with null, telling callers to read
                // the cache.
                if (_loadFinishCallBack!=null) _loadFinishCallBack(null);
                    
            }
            return;

        }

        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ResourceLoader ] AddLoadResource isMobaile Target:" + _target);
		// The null placeholder is added before the request starts, so repeated calls and
		// isAllLoadComplete see the load as pending.
		LoadedResource.Add(_target, null);
        ResourceLastLoadTime.Add(_target, Time.time);
        if (_loadFinishCallBack != null) FinishDelegates.Add(_target, _loadFinishCallBack);

        // The HTTP callback only logs, and the asset callback updates the cache and notifies
        // waiting callers.
        var _req = new AssetBundleRequest(_target
        ,delegate(HTTPRequest request ){
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ResourceLoader ] AssetBundleRequest RequestFinish Target:" + _target + " Status:" + request.Status.ToString());

        }
        ,delegate(AssetBundle _asset ){
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ ResourceLoader ] AssetBundleRequest AssetLoadFinish Target::" + _target);
            if (_asset == null)
            {
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ ResourceLoader ] AssetError! Target:" + _target);
				// On failure the entry stays null, so isAllLoadComplete stays false. Waiting
				// callbacks receive null, and Update reports the failure.
				isLoadError = true;
				// The callbacks are removed before being invoked, so each waiting caller is called
				// once with null.
				if ( FinishDelegates.ContainsKey(_target) ){
					var _failed = FinishDelegates[_target];
					FinishDelegates.Remove(_target);
					if ( _failed != null ) _failed(null);
				}
            }
            else
            {
                var _go = _asset.Load(_target);
				LoadedResource[_target] = _asset.Load(_target);
                ResourceLastLoadTime[_target] = Time.time;
				// On success the callbacks stay registered; callers added later find the entry
				// non-null and are called directly instead.
				if ( FinishDelegates.ContainsKey(_target)
					&& FinishDelegates[_target] != null ){
					FinishDelegates[_target](_asset);
				}
            }
        }
        ,true
        ,_asyncOnMemoryCreate
        );

        // Results arrive only through the callbacks above, at whatever time HTTPRequestControl
        // completes the request.
        HTTPRequestControl.Instance.StartRequest(_req);

    }

    /// <summary>
	/// 指定AssetBundleのロードデータを返す
    /// </summary>
    /// <param name="_target"></param>
    /// <param name="_isPrefabLoad"></param>
    /// <returns></returns>
    public UnityEngine.Object GetLoadedResource(string _target, bool _isPrefabLoad = true)
    {
        // Both branches look up the stripped name; each successful read refreshes the entry's
        // time, which keeps often-used resources from being cleared.
        if (LocalLoadFiles.ContainsKey(Path.GetFileNameWithoutExtension(_target)))
        {
            string _targetName = Path.GetFileNameWithoutExtension(_target);

            if (!LoadedResource.ContainsKey(_targetName)) return null;

            ResourceLastLoadTime[_targetName] = Time.time;
            return LoadedResource[_targetName];
        }

        _target = Path.GetFileNameWithoutExtension(_target);

        // Returns null both for unknown names and for downloads still pending or failed.
        if (!LoadedResource.ContainsKey(_target))	return null;

        ResourceLastLoadTime[_target] = Time.time;
        return LoadedResource[_target];


    }

    public void RemoveResource(string _target, bool _isPrefabLoad = true)
    {
        // Local entries never have queued callbacks, so only the cache and time entries are
        // removed.
        if (LocalLoadFiles.ContainsKey(Path.GetFileNameWithoutExtension(_target)))
        {
            string _targetName = Path.GetFileNameWithoutExtension(_target);

            if (!LoadedResource.ContainsKey(_targetName)) return;
            LoadedResource.Remove(_targetName);
            ResourceLastLoadTime.Remove(_targetName);
            return;
        }

        _target = Path.GetFileNameWithoutExtension(_target);

		if (!LoadedResource.ContainsKey(_target))	return ;

		LoadedResource.Remove(_target);
		ResourceLastLoadTime.Remove(_target);
		// Removing a pending entry also drops its waiting callbacks.
		FinishDelegates.Remove(_target);


	}
    /// <summary>
    /// PlayerVoの持つ情報から、必要なリソースをロードする
    /// プレイヤーの機体・武器を設定、戦闘に出る前にリソースをロードしておかないとまずい
    /// </summary>
    /// <param name="_vo"></param>
    public void AdditionLoadResourceFromPlayerVo(PlayerVo _vo, bool _asyncOnMemoryCreate = true)
    {
        if (_vo == null)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ ResourceLoader ] AdditionLoadResourceFromPlayerVo Error : VoData is Null");
            return;
        }
        // Loads the model first, then every weapon, then the special weapon; each name goes
        // through AddLoadResource, so a name already cached or pending is not downloaded again.
        AddLoadResource(_vo.model_name, null, _asyncOnMemoryCreate);

        foreach (var _w in _vo.weaponList)
        {
            AdditionLoadResourceFromWeaponVo(_w);
        }

        AdditionLoadResourceFromSpecialWeaponData(_vo.SpecialWeaponData);

    }

    /// <summary>
    /// WeaponVoの持つ情報から、必要なりソースをロードする
    /// </summary>
    /// <param name="_vo"></param>
    public void AdditionLoadResourceFromWeaponVo(WeaponVo _vo, bool _asyncOnMemoryCreate = true)
    {
        if (_vo == null)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ ResourceLoader ] AdditionLoadResourceFromWeaponVo Error : VoData is Null");
            return;
        }

        if (string.IsNullOrEmpty(_vo.WeaponResource) == false)
        {
            AddLoadResource(_vo.WeaponResource, null, _asyncOnMemoryCreate);
        }

        if (string.IsNullOrEmpty(_vo.BulletResource) == false)
        {
            // A bullet resource name expands into two bundles; e.g. "Laser" queues "Laser_Bullet"
            // and "Laser_HitEffect".
            AddLoadResource(_vo.BulletResource + "_Bullet", null, _asyncOnMemoryCreate);
            AddLoadResource(_vo.BulletResource + "_HitEffect", null, _asyncOnMemoryCreate);
        }
    }
    /// <summary>
    /// SPWeaponVoの持つ情報から、必要なりソースをロードする
    /// </summary>
    /// <param name="_vo"></param>
    public void AdditionLoadResourceFromSpecialWeaponData(SPWeaponVo _vo, bool _asyncOnMemoryCreate = true)
    {
		// Only AttackField needs extra bundles, named from Value2 in the same _Bullet/_HitEffect
		// pattern; other types load nothing.
		switch ((SpecialWeapon.eSpWeapon)_vo.Type)
		{
            case SpecialWeapon.eSpWeapon.AttackField:
                {

                    AddLoadResource(_vo.Value2 + "_Bullet", null, _asyncOnMemoryCreate);
                    AddLoadResource(_vo.Value2 + "_HitEffect", null, _asyncOnMemoryCreate);

                }
                break;

            default:
                break;
		}
	}
	/// <summary>
	/// スペシャルウェポンのリソースを読むこむ
	/// </summary>
	public void AdditionLoadResourceFromBossSpecialWeaponData(skillData _vo, bool _asyncOnMemoryCreate = true)
	{
		switch ((SpecialWeapon.eSpWeapon)_vo.type)
		{
			// These six boss skill types load value2 bundles in the _Bullet/_HitEffect pattern;
			// any other type matches no case and loads nothing.
			case SpecialWeapon.eSpWeapon.dischargeAbove:
			case SpecialWeapon.eSpWeapon.dischargeFront:
			case SpecialWeapon.eSpWeapon.ringCarpet:
			case SpecialWeapon.eSpWeapon.flapCannon:
			case SpecialWeapon.eSpWeapon.flapAttackFinish:
			case SpecialWeapon.eSpWeapon.flapAttackVertical:
			{
				AddLoadResource(_vo.value2 + "_Bullet", null, _asyncOnMemoryCreate);
				AddLoadResource(_vo.value2 + "_HitEffect", null, _asyncOnMemoryCreate);
			}break;
		}
	}
    /// <summary>
    /// EnemyMasterDtaの持つ情報から、必要なリソースをロードする
    /// プレイヤーの機体・武器を設定、戦闘に出る前にリソースをロードしておかないとまずい
    /// </summary>
    /// <param name="_data"></param>
    public void AdditionLoadResourceFromEnemyData(EnemyMasterData _data, bool _asyncOnMemoryCreate = true)
    {
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ AdditionLoadResourceFromEnemyData ] >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        if (_data == null)
        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ ResourceLoader ] AdditionLoadResourceFromEnemyData Error : MasterData is Null");
            return;
        }

        AddLoadResource(_data.ModelName, null, _asyncOnMemoryCreate);

        AdditionLoadResourceFromWeaponVo(_data.WeaponData, _asyncOnMemoryCreate);


		// The drop material is loaded only for a positive ID; AddLoadResource strips the
		// directory, so ID 5 is cached as "DropMaterial_5".
		if ( _data.DropItemID > 0 ) AddLoadResource( string.Format("Mission/DropMaterial_{0}",_data.DropItemID), null, _asyncOnMemoryCreate );
	}
    public void AdditionLoadResourceFromBossMasterData(BossMasterData _data, bool _asyncOnMemoryCreate = true)
    {

        if (_data == null)

        {
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[ ResourceLoader ] AdditionLoadResourceFromBossMasterData Error : MasterData is Null");
            return;
        }

        AddLoadResource(_data.ModelName, null, _asyncOnMemoryCreate);

        foreach (var _w in _data.Weapons)
        {
            AdditionLoadResourceFromWeaponVo(_w, _asyncOnMemoryCreate);
        }

        AdditionLoadResourceFromBossSpecialWeaponData(_data.SkillData, _asyncOnMemoryCreate);
    }

    protected override void Awake()
    {
        
    }

    void Start()
    {

    }

    void Update()
    {
        if (isLoadStart == false)
        {
            return;
        }
        // Success is tested first, so a batch whose entries are all loaded reports success even
        // while the HTTP error count is nonzero.
        if (isAllLoadComplete)
        {
			if ( AllLoadFinishDelegate_Success != null ) AllLoadFinishDelegate_Success();
			     // Polling stops until the next remote AddLoadResource or ReloadResource.
			     isLoadStart = false;
		     return;
        }
        // Any counted connection error or asset error ends the batch with the failure callback.
        // Downloads still pending stay in LoadedResource as null.
        if (Telmerio.HttpConnection.HTTPRequestControl.Instance.ErrorConnectionCount > 0 || isLoadError)
        {
			// Only the asset-error flag is reset here; the connection error count belongs to
			// HTTPRequestControl and is not changed by this class.
			isLoadError = false;
			if ( AllLoadFinishDelegate_Failure != null ) AllLoadFinishDelegate_Failure();
            isLoadStart = false;

            return;
        }


    }
}
