/*
 * Static access to the saved BGM and SE volumes, read through ConfigData; Init_Data only sets a
 * one-time flag.
 */
using UnityEngine;

public static class VolData
{
    private static bool OnceFlag = false;

    public static void Init_Data()
    {
        if (OnceFlag) { return; }   //一度のみ実行する

        OnceFlag = true;
    }

	// BGM音量
	public static float GetBGM_VolData()
	{
        // Returns 0.8 until a volume has been saved.
        return ConfigData.Instance.BgmVol;
	}

    // SE音量
    public static float GetSE_VolData()
    {
        return ConfigData.Instance.SeVol;
    }
}
