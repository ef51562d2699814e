/*
 * Singleton holding user settings saved in PlayerPrefs: BGM and SE volumes, the interface
 * language, and a push flag. The language is stored as an index into CONFIG_LANGUAGE, whose order
 * must match CONFIG_LANGUAGE_CODE. SetLanguage writes that index, updates NGUI's Localization, and
 * can report the choice to the server through sendUserLanguage. The volume getters return 0.8
 * until a value has been saved.
 */
using UnityEngine;
using System;

public class ConfigData : SingletonMonoBehaviour<ConfigData>
{
    // 初期音量.
    private const float bgm_vol_default = 0.8f;
    private const float se_vol_default = 0.8f;

	/// <summary>
	/// Static, so it is shared across instances, and it is not written to PlayerPrefs.
	/// </summary>
	private static bool push = false;
	private bool push_valid;

	//----------//

	//***DB混同の際には、CONFIG_LANGUAGEの追加を行うこと...***//
	public enum CONFIG_LANGUAGE
	{
		/// <summary>
		/// These values are used directly as indices into CONFIG_LANGUAGE_CODE and into
		/// ExecuteConfig's localization key list, so both arrays must keep this order.
		/// </summary>
		JAPAN = 0,
		USA,
		FRANCE,
		ITALY,
		GERMANY,
		SPAIN,
		CHINA_SIMPLIFIED,
		CHINA_TRADITIONAL,
		KOREA,
	}
	
	//***DB混同の際には、CONFIG_LANGUAGE_CODEの追加を行うこと...***//
	public static string[] CONFIG_LANGUAGE_CODE = {
		"ja",
		"en",
		"fr",
		"it",
		"de",
		"es",
		"zh_cn",
		"zh_tw",
		"ko"
	};

    public float BgmVol
    {
        get
        {
            return PlayerPrefs.GetFloat("BGM_VOL_DATA", bgm_vol_default);
        }
    }

    public void SetBgmVol(float vol)
    {
        float SetBgmVolData;
        // The volume is saved rounded to two decimals, with midpoints rounded away from zero; for
        // example, 0.125 is saved as 0.13.
        var round = Math.Round(vol, 2, MidpointRounding.AwayFromZero);
        SetBgmVolData = (float)round;

        PlayerPrefs.SetFloat("BGM_VOL_DATA", SetBgmVolData);
    }

    public float SeVol
    {
        get
        {
            return PlayerPrefs.GetFloat("SE_VOL_DATA", se_vol_default);
        }
    }

    public void SetSeVol(float vol)
    {
        float SetSeVolData;
        var round = Math.Round(vol, 2, MidpointRounding.AwayFromZero);
        SetSeVolData = (float)round;

        PlayerPrefs.SetFloat("SE_VOL_DATA", SetSeVolData);
    }

	//WebApi
	public bool getPushValid()
	{
		return push_valid;
	}

	// Push初期化処理
	public bool Push
	{
		get { return push; }
	}

	// Push判定処理
	public void SetPush(bool on_off)
	{
		push = on_off;
	}
	
    /// <summary>
    /// Returns the saved index if there is one; otherwise it maps the device language to an enum
    /// value. Any Chinese setting maps to simplified, so traditional is reached only by an explicit
    /// choice, and unmapped languages fall back to Japanese.
    /// </summary>
    public static int Language
	{
        get 
        {
            int default_int = 0;

            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    default_int = (int)CONFIG_LANGUAGE.JAPAN;
                break;
			    case SystemLanguage.English:
                    default_int = (int)CONFIG_LANGUAGE.USA;
                break;
			    case SystemLanguage.French:
                    default_int = (int)CONFIG_LANGUAGE.FRANCE;
                break;
			    case SystemLanguage.Italian:
                    default_int = (int)CONFIG_LANGUAGE.ITALY;
                break;
			    case SystemLanguage.German:
                    default_int = (int)CONFIG_LANGUAGE.GERMANY;
                break;
			    case SystemLanguage.Spanish:
                    default_int = (int)CONFIG_LANGUAGE.SPAIN;
                break;
			    case SystemLanguage.Chinese:
                    default_int = (int)CONFIG_LANGUAGE.CHINA_SIMPLIFIED;
                break;
			    case SystemLanguage.Korean:
                    default_int = (int)CONFIG_LANGUAGE.KOREA;
                break;
                default:
                    default_int = (int)CONFIG_LANGUAGE.JAPAN;
                break;
            }

            // The stored value is not range-checked, and GetLanguageCode needs it to be between 0
            // and 8.
            return PlayerPrefs.GetInt("CONFIG_LANGUAGE", default_int);
        }        
	}

    public static void SetLanguage(int language_num, bool sendSetting = false)
    {
        // SetLangCodeはPlayerPrefを参照しているのでLANGUAGEが更新される前に更新されてしまうため表記がずれないように初期化を行う
        Localization.language = CONFIG_LANGUAGE_CODE[0];

		PlayerPrefs.SetInt("CONFIG_LANGUAGE", language_num);
        // Re-reads the index just saved, so the code matches language_num.
        Localization.language = GetLanguageCode();

        if (sendSetting == true)
        {
            // Goes through the singleton because this method is static; the null callback means
            // nothing runs after success.
            ConfigData.Instance.sendUserLanguage(null);
        }
    }

    public void sendUserLanguage(Action _callback)
    {
        // Sends the session id and the current language code. The code is read at this moment, so
        // it reflects any earlier SetLanguage.
        var cs = new ConnectionSupport("UserService.setUserLanguage", new System.Collections.Generic.List<object>());
        cs.ClearRequestValues();
        cs.ResetFinishCallBack();
        cs.ResetValueControlCallback();
        cs.AddRequestValues(UserSaveData.GetSessionId());
        cs.AddRequestValues(GetLanguageCode());
        cs.AddFinishCallBack(delegate(string s, ConnectionSupport _cs)
        {
            // Only a success result reaches the caller's callback; any other result passes the
            // connection to the retry window.
            if (s == ConnectionSupport.Success)
            {
                if (_callback != null)
                {
                    _callback.Invoke();
                }
            }
            else
            {
                TelmerioUtil.Instance.RetryWindowControl(_cs);
            }
        }
        );
        cs.Run();
    }
    public static string GetLanguageCode()
    {
        return CONFIG_LANGUAGE_CODE[Language];
    }
}
