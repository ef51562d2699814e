using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Telmerio.HttpConnection;
using Telmerio.Network.DataType;

public class ExecuteTitle : BaseBehaviour
{
	[SerializeField]
	private DownLoadIndicator _downLoadIndicator = null;

	private FileDataMasterVo _fileDataMasterVo = new FileDataMasterVo();

	private int _downLoadedNum = 0;
	private int _allDownLoadNum = 0;

	protected override void Awake()
	{
		base.Awake();
		SoundController.getInstance().LoadResource(SoundController.SOUND.BGM_Title);
	}

	private void Start()
	{
		SoundController.getInstance().SoundPlay(SoundController.SOUND_TYPE.TYPE_BGM, SoundController.SOUND.BGM_Title, 1f, false);
		StartCoroutine(TitleSequence());
	}

	private IEnumerator TitleSequence()
	{
		// One frame first, so the indicator's own Start has set its label.
		yield return null;
		_downLoadIndicator.UpdateLoadingText(DownLoadIndicator.LoadingTextType.Connecting);

		// PartyTrack (analytics) starts once per run, before the first event is sent.
		SingletonMonoBehaviour<TelmerioUtil>.Instance.PTStart();

		// UCSS setup of the API and PurchaseService endpoints; every request needs it.
		ConnectionSupportParent.Initialize();

		// Log in with this host's account (the debug menu saves the chosen one): the reply gives the account id,
		// kept for this host, and the session id every later request sends.
		bool isDone = false;
		ConnectionSupport.SimpleRequest("UserService.login", (DictionaryEntry d) => {
			Hashtable value = (Hashtable)d.Value;
			// A refused login (result NG) holds no ids; the retry window it opens logs in again.
			if (!value.ContainsKey("session_id")) {
				return;
			}
			UserDatas.Instance.sessionId = value["session_id"].ToString();
			UserSaveData.setUserId(value["user_id"].ToString());
			HostUserIDDictionary.setHostUserID(value["user_id"].ToString());
			PlayerPrefs.Save();
			isDone = true;
		}, HostUserIDDictionary.getHostUserID(), UserSaveData.GetPersonalDeviceId());
		while (!isDone) {
			yield return null;
		}

		// リソースファイル一覧
		isDone = false;
		_fileDataMasterVo.Connection_getResourceFileInfo(() => {
			isDone = true;
		}, (ConnectionSupport cs) => {
			SingletonMonoBehaviour<TelmerioUtil>.Instance.RetryWindowControl(cs);
		});
		while (!isDone) {
			yield return null;
		}
		// Every bundle load looks its key up in this list.
		AssetBundleRequest.setFileInfos(_fileDataMasterVo.files);

		yield return StartCoroutine(DownLoadFiles());

		SingletonMonoBehaviour<TelmerioUtil>.Instance.TipsFilesList.Clear();
		SingletonMonoBehaviour<TelmerioUtil>.Instance.loadTipsFiles();

		UserDatas.Instance.UpdateUserInformation(() => {
			GameManager.Instance.GotoNextScene("Island");
		});
	}

	/// <summary>
	/// Downloads each listed file that is new, of another version than the saved one, or missing
	/// from the cache, then saves the list's versions.
	/// </summary>
	private IEnumerator DownLoadFiles()
	{
		Dictionary<string, int> localVersions = FileDataMasterVo.LoadLocalVersionData();
		List<string> targets = new List<string>();
		foreach (fileInfo file in _fileDataMasterVo.files) {
			string cacheName = CacheFileName(file.file_name);
			if (localVersions == null || !localVersions.ContainsKey(file.file_name) || localVersions[file.file_name] != file.version ||
					!File.Exists(Application.temporaryCachePath + "/" + cacheName)) {
				targets.Add(cacheName);
			}
		}

		_downLoadedNum = 0;
		_allDownLoadNum = targets.Count;
		_downLoadIndicator.UpdateLoadingText(DownLoadIndicator.LoadingTextType.DownLoading);
		_downLoadIndicator.UpdateDownLoadNum(_downLoadedNum, _allDownLoadNum);
		_downLoadIndicator.SettingBarScaleRate(0f);

		foreach (string target in targets) {
			string cacheName = target;
			HTTPRequestControl.Instance.StartRequest(new HTTPRequest(HTTPConnectionSetting.GetPlatformServerURL() + cacheName, (HTTPRequest req) => {
				// Failures wait in the control's error list; the popup below retries them.
				if (req.Status != HTTPRequest.STATUS.COMPLETE) {
					return;
				}
				File.WriteAllBytes(Application.temporaryCachePath + "/" + cacheName, req.Connection.bytes);
				_downLoadedNum++;
				_downLoadIndicator.UpdateDownLoadNum(_downLoadedNum, _allDownLoadNum);
				_downLoadIndicator.SettingBarScaleRate((float)_downLoadedNum / _allDownLoadNum);
			}));
		}

		bool isErrorWindow = false;
		while (_downLoadedNum < _allDownLoadNum) {
			// Its retry button puts the failed requests back in the queue (ResourceLoader.ReloadResource).
			int errorCount = HTTPRequestControl.Instance.ErrorConnectionCount;
			if (0 < errorCount && !isErrorWindow) {
				SingletonMonoBehaviour<TelmerioUtil>.Instance.AssetBundleErrorWindowControl();
			}
			isErrorWindow = 0 < errorCount;
			yield return null;
		}

		_downLoadIndicator.SettingBarScaleRate(1f);
		_downLoadIndicator.UpdateLoadingText(DownLoadIndicator.LoadingTextType.Complete);
		_fileDataMasterVo.ExportVersionData();
	}

	// AssetBundleRequest reads <name>.unity3d and LoadBGImage <name>.bin from the cache.
	private static string CacheFileName(string fileName)
	{
		string name = fileName.Trim();
		return Path.HasExtension(name) ? name : name + ".unity3d";
	}
}
