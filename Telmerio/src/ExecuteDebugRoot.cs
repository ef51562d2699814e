/*
 * Draws an immediate-mode debug menu on each OnGUI pass for choosing a server host and user id
 * before loading the Title scene. Start reads the saved networking flag and the current user id.
 * Each OnGUI then draws host buttons, text fields and PlayerPrefs and tutorial buttons, and ends
 * by copying the networking flag into Connection.SERVER_ENABLE.
 */
using UnityEngine;


public class ExecuteDebugRoot : BaseBehaviour
{
	private const string DEBUG_ENABLENETWORKING = "Debug_EnableNetworking";
	private int _isEnableNetworking = 0;
	string _DebugUserId ="805209993";

	static Vector2 _vMenuPos = new Vector2(100,100);

	Rect DebugRect(float x, float y, float w, float h)
	{
		return TelmerioUtil.Instance.FixedRect(x, y, w, h);
	}

	public void OnGUI()
	{
		int i=0;
		GUI.Label(DebugRect(_vMenuPos.x+400, _vMenuPos.y, 300, 40), "SELECT CONNECTION SERVER");

		// Host buttons are laid out two per row: index i goes to column i%2 and row i/2, so the
		// third host (i=2) sits at the left of the second row.
		foreach (var host in Connection.hosts) {
			if(GUI.Button(DebugRect(_vMenuPos.x+400+(i%2)*320, _vMenuPos.y + (i/2) * 50 + 30, 300, 48),host)){
				Connection.host = host;
				// Picking a host reloads the user id from HostUserIDDictionary right after the
				// host changes.
				_DebugUserId = HostUserIDDictionary.getHostUserID();
				};
			i++;
		}

		GUI.Label(DebugRect(_vMenuPos.x, _vMenuPos.y, 100, 20), "DEBUG MENU");

		GUI.Label(DebugRect(_vMenuPos.x, _vMenuPos.y + 60, 100, 20), "USERID:");
		_DebugUserId = GUI.TextField(DebugRect(_vMenuPos.x + 80, _vMenuPos.y + 50, 100, 40), _DebugUserId);

		GUI.Label(DebugRect(_vMenuPos.x, _vMenuPos.y + 110, 100, 20), "ServerAddress:");
		// The address field writes to Connection.host every frame, so a typed value takes effect
		// at once.
		Connection.host = GUI.TextField(DebugRect(_vMenuPos.x + 100, _vMenuPos.y + 100, 250, 40), Connection.host);


		if (GUI.Button(DebugRect(_vMenuPos.x, _vMenuPos.y + 300, 1000, 250), "GOTO Title"))
		{
			// The edited id is stored before the scene change and read back for the log line.
			HostUserIDDictionary.setHostUserID(_DebugUserId);

			Debug.Log("Start Your  UserID:" + HostUserIDDictionary.getHostUserID());
			Application.LoadLevel("Title");

			if (!isMobile && !isWinDebug)
			{
			    TelmerioUtil.Instance.setConnectToTorraVia(false, false);
			}
		}

		//全消し
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("ALL CLEAR PlayerPrefs", GUILayout.Height(Screen.height/10f))){
			// Clearing PlayerPrefs also erases the saved networking flag, but the in-memory flag
			// stays until the next Start.
			PlayerPrefs.DeleteAll();
			UserSaveData.setUserId("0");
			_DebugUserId = "0";
		};

		if (GUILayout.Button("TutorialAllTrue", GUILayout.Height(Screen.height / 10f))){
			TutorialTools.Instance.setTutorialFlags();
		}

		if (GUILayout.Button("TutorialAllFalse", GUILayout.Height(Screen.height / 10f))){
			TutorialTools.Instance.clearTutorialFlags();
		}

		GUILayout.EndHorizontal();


		ApplySettings();
	}

	void Start()
	{
		Ucss.UCSSconfig.requestDefaultTimeOut = 5;
		// Networking defaults to on (1) when no flag is saved.
		_isEnableNetworking = PlayerPrefs.GetInt(DEBUG_ENABLENETWORKING, 1);
		_DebugUserId = HostUserIDDictionary.getHostUserID();
	}

	private void ApplySettings()
	{
		// Any nonzero flag enables the server connection.
		Connection.SERVER_ENABLE = (_isEnableNetworking == 0) ? false : true;
	}

	public override void UpdateMain()
	{
	}
}
