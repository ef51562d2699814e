/*
 * Asks the server for the list of resource file names and versions through a ConnectionSupport
 * call, which parses the response into files. isConnection is true while that call is in flight.
 * The same list can then be turned into a name-to-version dictionary or written as XML to
 * VersionData.dat under persistentDataPath. Static helpers read that file back, delete it, and
 * remove cached unity3d files from temporaryCachePath.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Telmerio.Network.DataType;

/// <summary>
/// ファイルバージョンチェックVO
/// </summary>
public class FileDataMasterVo : NetworkVoBase<FileDataMasterVo>
{
	private bool _isConnection = false;
	
	public fileInfo[] files = new fileInfo[] { new fileInfo() };
	
	public bool isConnection { get { return _isConnection; } }
	
	public void Connection_getResourceFileInfo( System.Action _successCallBack, System.Action<ConnectionSupport> _failureCallBack )
	{
		// Set before the request starts and cleared in the result handler before either callback
		// runs, so a callback that starts a new request sees isConnection as false.
		_isConnection = true;
        var cs = new ConnectionSupport( "ResourceFile.getResourceFileInfo", new List<object>(),
        ( data ) =>
        {
            // Copies the response into this object's fields, files included; until a response is
            // parsed, files holds one default-constructed fileInfo.
            parseAMFCallbackObjects( data, this );
        },
        ( result, _cs ) =>
        {
            _isConnection = false;
            if ( result.Equals( ConnectionSupport.Failure ) )
            {
                _failureCallBack( _cs );
            }
            else
            {
				_successCallBack();
            }
        }, 3 );
        cs.Run();
    }
    
	/// <summary>
	/// FileInfoの配列をDictionaryで返す (ファイル名、バージョン)
	/// </summary>
	/// <returns>The info array to dictionary.</returns>
	public Dictionary<string,int> ChangeInfoArrayToDictionary()
	{	
		Dictionary<string,int> infodata = new Dictionary<string, int>();
		
		foreach(fileInfo file in files)
		{
			// Dictionary.Add throws ArgumentException when two entries share a file name, so file
			// names in the list must be unique.
			infodata.Add(file.file_name,file.version);
		}
		
		return infodata;
	}
	
	/// <summary>
	/// ダウンロードが完了したサーバーデータをローカル保存する
	/// </summary>
	public void ExportVersionData()
	{
		Dictionary<string, int> infos = new Dictionary<string, int>();

		// Dictionaryに入れ替え
		foreach( fileInfo file in files )
		{
			infos.Add( file.file_name, file.version );
		}

		// Must match the name used in LoadLocalVersionData and DeleteLocalVersionFileData, since
		// all three address the same file under persistentDataPath.
		string exportfilename = "VersionData.dat";

		// フォルダを指定して保存や読み込みを
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO,"[FileDataMasterVo] ExportPath:"+Application.persistentDataPath+"/"+exportfilename);
        DictionarySerialization.XmlSerialize( Application.persistentDataPath + "/" + exportfilename, infos );
	}

	/// <summary>
	/// ローカルに保存されていファイルバージョン情報を取得
	/// </summary>
	/// <returns>null:ファイルがない , != null :ローカルデータ</returns>
	public static Dictionary<string, int> LoadLocalVersionData()
	{
		string importfilename = "VersionData.dat";

		// フォルダを指定して保存や読み込みを
		CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO,"[FileDataMasterVo] LocalLoadPath: "+Application.persistentDataPath+"/"+importfilename);
		
        var infos = DictionarySerialization.XmlDeserialize<string, int>( Application.persistentDataPath + "/" + importfilename );
		// Callers must check for null before using the result, because null comes back when the
		// deserializer yields no dictionary.
		if ( infos == null )
		{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO,"[FileDataMasterVo] LoadLocalVersionData - LocalDataNon");
			return null;
		}
            
		foreach(var key in infos.Keys)
		{
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO,"[FileDataMasterVo] File:"+key + " Version" + infos[key].ToString());
		}
		
		return infos;
	}
	
	/// <summary>
	/// ローカルファイルバージョン情報を削除する
	/// </summary>
    public static void DeleteLocalVersionFileData()
    {
        System.IO.File.Delete( Application.persistentDataPath + "/" + "VersionData.dat");
    }
	
	/// <summary>
	/// ローカルに保存されているキャッシュファイルを削除する
	/// </summary>
	public static void DeleteLocalCacheFiles( System.Action callback = null )
	{
		string[] cachefiles = System.IO.Directory.GetFiles( Application.temporaryCachePath );
		
		if(cachefiles.Length > 0)
		{
			foreach(var cache in cachefiles)
			{
				// Only names ending in unity3d are deleted, and the match is case-sensitive; other
				// cache files stay, and the callback runs synchronously after the loop.
				if(cache.EndsWith("unity3d"))
				{
					System.IO.File.Delete(cache);
				}
			}
		}
		
		if(callback != null){
			callback();	
		}
	}
}
