/*
 * Loads an encrypted asset bundle from the local file path, decrypts it and hands the inner bundle
 * to a caller delegate. The constructor finds the file's key and cache version in the static
 * table, so setFileInfos must run before any request is built; a null table makes its foreach
 * throw. Run is a coroutine. It waits for the cache, downloads the outer bundle, reads a TextAsset
 * named after the file, decrypts its bytes with AssetCryptographySetting's IV and derived key,
 * passes the inner bundle to AssetLoadFinishDelegate, then unloads both bundles and reports
 * through the HTTP callback.
 */
using Telmerio;
using Telmerio.HttpConnection;
using Telmerio.Network.DataType;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System;
	
public class AssetBundleRequest : HTTPRequest
{
	private static fileInfo[] FileInfos;
	private int Version;
	private string Key;
	private bool UseCache;
	private bool AsyncOnMemoryCreate;

	private System.Action<AssetBundle> AssetLoadFinishDelegate;

	public AssetBundleRequest(string _filename, System.Action<HTTPRequest> _callback ,System.Action<AssetBundle> _assetLoadFinishDelegate, bool _useCache = true, bool _asyncOnMemoryCreate = true) : base(string.Format(HTTPConnectionSetting.LocalFilePath + "/{0}.unity3d" , _filename) , _callback , true)
	{
		AssetLoadFinishDelegate = _assetLoadFinishDelegate;

		string _key = string.Empty;
		int _version = 0;

		foreach(fileInfo info in FileInfos)
		{
			// The entry name is trimmed and compared without its extension, so _filename "foo"
			// matches an entry "foo.unity3d ". The first match wins.
			string tInfoFileName = info.file_name.Trim();
						
			if(_filename.Equals(Path.GetFileNameWithoutExtension(tInfoFileName)))
			{
				_key = info.key;
				_version = info.version;
				CmnSystem.DebugLog(0, "[AssetBundleRequest] DecryptAssetBundleFileInfo File:"+info.file_name+" Version:" + info.version);
				break;
			}
		}

		// When no entry matches, this logs at level 2 and returns before Key, Version, UseCache or
		// AsyncOnMemoryCreate are stored.
		if(string.IsNullOrEmpty(_key)){
			CmnSystem.DebugLog(2,"[AssetBundleRequest] DecryptAssetBundle Not KeyData FileName:"+_filename);
			return;
		}

		Key = _key;
		Version = _version;
		UseCache = _useCache;
		AsyncOnMemoryCreate = _asyncOnMemoryCreate;
	}

	public static void setFileInfos(fileInfo[] _info) {
		FileInfos = _info;
	}

	private static AssetBundleCreateRequest DecryptAssetBundle(string _key, byte[] _asset)
	{
		// Decrypts with the fixed IV and the key derived from the per-file key, then starts an
		// asynchronous bundle creation from the plain bytes.
		byte[] decData = AesCryptography.Decrypt(_asset, AssetCryptographySetting.GetAesInitVector(), AssetCryptographySetting.CreateKey(_key));
		
		return AssetBundle.CreateFromMemory(decData);
	}

	public static T getAssetBundleInFile<T>(AssetBundle _asset) where T : class
	{
		// Loads every object in the bundle and returns the first one of type T, or null if none is
		// found.
		UnityEngine.Object[] rets = _asset.LoadAll();

		foreach(UnityEngine.Object tObject in rets)
		{
			if(!(tObject is T)) {
				continue;
			}

			return tObject as T;
		}

		return null;
	}
	
	public override IEnumerator Run ()
	{
		// LoadFromCacheOrDownload can only be used once Unity's cache reports ready.
		while (!Caching.ready) {
			yield return null;
		}
		Stopwatch sw = new Stopwatch ();
		sw.Reset ();
		sw.Start ();

		CmnSystem.DebugLog(0 , "[AssetBundleRequest] URL:"+url);

		status = STATUS.STARTED;

		WWW _connection;

		if(UseCache) {
			// Version is the cache version from the file table. A different version makes Unity
			// download again instead of using the cached copy.
			_connection = WWW.LoadFromCacheOrDownload (url, Version);
		} else {
			_connection = new WWW(url);
		}

		using (connection = _connection) {
			lastUpdateTime = Time.time;
			// lastUpdateTime advances only when progress grows, so it records when the download
			// last moved. The loop also ends if status is set to the error state elsewhere.
			while (!connection.isDone && status != STATUS.ERRPR) {
				if (progress < connection.progress) {
					lastUpdateTime = Time.time;
				}
				progress = connection.progress;

				yield return null;
			}

		if ( status == STATUS.ERRPR) {
			CmnSystem.DebugLog (2,"[AssetBundleRequest] ErrorBreak! URL:"+url);
			if (connection.isDone) {
				connection.assetBundle.Unload (false);
			}
			yield break;
		}

		if (!string.IsNullOrEmpty(connection.error)) {
			status = STATUS.ERRPR;
			CmnSystem.DebugLog(2,"[AssetBundleRequest] Error Code:"+connection.error);
			if (callback != null) {
				callback (this);
			}
			yield break;
		}

		// The outer bundle holds a TextAsset named after the file, taken from url without its
		// extension, whose bytes are the encrypted inner bundle.
		TextAsset ta = connection.assetBundle.Load (Path.GetFileNameWithoutExtension (url), typeof(TextAsset)) as TextAsset;

	// アセットバンドルが解凍された

		if(AsyncOnMemoryCreate)
		{
				CmnSystem.DebugLog(0 , "[ AssetBundleRequest ] AssetLoad AsyncCreateFromMemory Url:"+url +" DataCheck:"+(string.IsNullOrEmpty(Key)?"Null":"NotNull")+" TextAsset:"+(ta == null?"Null":"NotNull"));


				AssetBundleCreateRequest acr = DecryptAssetBundle (Key, ta.bytes);
				acr.allowSceneActivation = true;
				while ( !acr.isDone && this.Status != HTTPRequest.STATUS.ERRPR )
				{
					CmnSystem.DebugLog(0 , "URL:"+url+" AssetLoadProgress:"+ acr.progress + " isDone:" + acr.isDone + " Status:" + this.Status);
					yield return null;
				}

				if ( status == STATUS.ERRPR)
				{
					CmnSystem.DebugLog (2,"[ AssetBundleRequest ] ErrorBreak! AssetBundleCreateFromMemory URL:"+url);
					yield break;
				}

				if(AssetLoadFinishDelegate != null)
				{
					AssetLoadFinishDelegate(acr.assetBundle);
				}
				// The inner bundle is unloaded right after the delegate returns, so the delegate
				// must take what it needs synchronously.
				acr.assetBundle.Unload (false);

		}
		else
		{
				CmnSystem.DebugLog(0 , "[ AssetBundleRequest ] AssetLoad DontAsyncCreateFromMemory");
			
				byte[] decData = AesCryptography.Decrypt(ta.bytes, AssetCryptographySetting.GetAesInitVector(), AssetCryptographySetting.CreateKey(Key));

				AssetBundle asset = AssetBundle.CreateFromMemoryImmediate(decData);

				if(AssetLoadFinishDelegate != null)
				{
					AssetLoadFinishDelegate(asset);
				}
				asset.Unload (false);
		}

		// The callback runs before the outer bundle is unloaded.
		status = STATUS.COMPLETE;
		if (callback != null) {
			callback (this);
		}
		connection.assetBundle.Unload (false);
			sw.Stop ();
			CmnSystem.DebugLog (0, "[AssetBundleRequest] Target:" + url + " Time:" + sw.Elapsed);
		
	}
	}
}
