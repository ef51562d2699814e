/*
 * Stores one user ID per server host in a file under the persistent data path, keyed by the
 * current Connection.host, with "0" standing for no ID. getHostUserID loads the map and creates it
 * when nothing loads, seeding the production host with the current user's ID unless that ID is
 * "0". It also adds a "0" entry for a host it has not seen and saves, so the file always exists
 * once it returns. setHostUserID then overwrites the current host's entry and rewrites the whole
 * file. Both use the same FileName, Key and Vector.
 */
using System.Collections.Generic;
using UnityEngine;

public class HostUserIDDictionary
{
    private static readonly string FileName = Application.persistentDataPath + "/UserData.dat";
    private static readonly string Key = "YOUR_ENCRYPTION_KEY_32_CHARS____";
    private static readonly string Vector = "YOUR_ENCRYPTION_IV_32_CHARS_____";

    /// <summary>
    /// 今のユーザーデータのサーバーを設定してユーザーデータを取得する
    /// </summary>
    /// <returns>ユーザーデータ</returns>
    public static string getHostUserID()
    {
        string userID = UserSaveData.GetUserId();
        // A null map means nothing could be loaded; the two checks below cover both the "0" and
        // the non-"0" user ID, so dic is never null by the host lookup.
        Dictionary<string,string> dic = DictionarySerialization.XmlDecodeDeserialize<string,string>(FileName, Key, Vector);
        if (userID != "0" && dic == null)
        {
            dic = new Dictionary<string, string>();
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "HostUserIDDictionary: TelmerioEnv.UserIdSaveTargetConnection = " + Connection.SERVERNAME.BM_PRODUCTION);
            CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "HostUserIDDictionary: UserDatas.Instance.userId = " + UserDatas.Instance.userId);
            dic.Add(Connection.hosts[(int)Connection.SERVERNAME.BM_PRODUCTION], UserDatas.Instance.userId);
            DictionarySerialization.XmlEncriptSerialize<string,string>(FileName, Key, Vector, dic);
        }

        if (userID == "0" && dic == null)
        {
            dic = new Dictionary<string, string>();
        }
        if(!dic.ContainsKey(Connection.host))
        {
            dic.Add(Connection.host, "0");
            DictionarySerialization.XmlEncriptSerialize<string, string>(FileName, Key, Vector, dic);
        }
        CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ HostUserIDDictionary ] host:" + Connection.host + " UserID:" + dic[Connection.host]);
        return dic[Connection.host];
    }

    public static void setHostUserID(string userID)
    {
        Dictionary<string, string> dic = DictionarySerialization.XmlDecodeDeserialize<string, string>(FileName, Key, Vector);
        if (!dic.ContainsKey(Connection.host))
        {
            dic.Add(Connection.host, userID);
            DictionarySerialization.XmlEncriptSerialize<string, string>(FileName, Key, Vector, dic);
        }
        else
        {
            dic[Connection.host] = userID;
            DictionarySerialization.XmlEncriptSerialize<string, string>(FileName, Key, Vector, dic);
        }
    }
}
