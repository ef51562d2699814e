/*
 * Static helpers for small user values. The session id comes from UserDatas, while the user id,
 * device id and current island id are kept in PlayerPrefs. GetUserId and setUserId also copy the
 * user id into UserDatas.Instance.
 */
using UnityEngine;

public class UserSaveData
{
	/// <summary>
	/// SessionIDの取得
	/// </summary>
	/// <returns></returns>
	public static string GetSessionId()
	{
		return UserDatas.Instance.sessionId;
	}

	/// <summary>
	/// ユーザーIdの取得
	/// </summary>
	/// <returns></returns>
	public static string GetUserId()
	{
		// Returns "0" when nothing is stored.
		string userId = PlayerPrefs.GetString("Debug_UserId", "0");
		UserDatas.Instance.userId = userId;
		return userId;
	}
	/// <summary>
	/// 端末IDを取得する
	/// </summary>
	/// <returns></returns>
	public static string GetPersonalDeviceId()
	{
		// The device id is taken once from SystemInfo.deviceUniqueIdentifier and stored, so later
		// calls return the stored value.
		string deviceId = PlayerPrefs.GetString("DEVICE_ID", string.Empty);
		if (deviceId == string.Empty)
		{
			deviceId = SystemInfo.deviceUniqueIdentifier;
			PlayerPrefs.SetString("DEVICE_ID", deviceId);
			CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "CreateDeviceID = " + deviceId);
		}
		
		return deviceId;
	}

	public static void clearUserId()
	{
		PlayerPrefs.DeleteKey("Debug_UserId");
		// Save writes to disk at once. setUserId does not call it, so its value is written
		// whenever Unity next saves PlayerPrefs.
		PlayerPrefs.Save();
	}
	public static void setUserId(string userId)
	{
		PlayerPrefs.SetString("Debug_UserId", userId.ToString());
		UserDatas.Instance.userId = userId;
	}

	/// <summary>
	/// 現在のアイランドIDを取得
	/// </summary>
	/// <returns></returns>
	public static int GetCurrentIslandId(int blueMode)
	{
		// The key includes blueMode, so each mode keeps its own island id; mode 1 uses
		// CURRENT_ISLAND_ID1, and 1001 is returned when none is stored.
		return PlayerPrefs.GetInt("CURRENT_ISLAND_ID" + blueMode.ToString() , 1001);
	}

	/// <summary>
	/// 現在のアイランドIDを設定
	/// </summary>
	/// <param name="islandId">Island identifier.</param>
	public static void SetCurrentIslandId(int islandId, int blueMode)
	{
		PlayerPrefs.SetInt("CURRENT_ISLAND_ID" + blueMode.ToString(), islandId);
	}
}
