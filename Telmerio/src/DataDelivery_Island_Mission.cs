/*
 * Static accessors that read, write and reset island and mission selection values kept on the
 * UserDatas singleton, mostly on its islandUserData, plus the last competition event info on
 * UserDatas itself. Every setter writes straight through to the singleton, so any scene reading
 * the same field sees the latest value. Each delete method resets through its setter to 0 or an
 * empty string rather than removing anything.
 */
using Telmerio.Network.DataType;

public class DataDelivery_Island_Mission
{
    /// <summary>
    /// IslandType is stored as a plain int, and these values are the ints it holds;
    /// sizeof_ISLAND_TYPE follows the last kind, so it equals the count of kinds, 3.
    /// </summary>
    public enum ISLAND_TYPE
    {
        TYPE_PHONE = 0,         //単独アイランド
        TYPE_CLOUD = 1,         //クラウドアイランド
        TYPE_MULTI = 2,         //マルチアイランド
        sizeof_ISLAND_TYPE,
    }

    #region IslandId

    public static void setData_IslandId(int _id)
    {
        SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandId = _id;
    }

    public static int getData_IslandId()
    {
        return SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandId;
    }

    public static void delete_IslandId()
    {
        // Zero is the cleared id; the field itself stays in place.
        setData_IslandId(0);
    }

    #endregion

    #region IslandType

    public static void setData_IslandType(int _type)
    {
        SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandType = _type;
    }

    public static int getData_IslandType()
    {
        return SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandType;
    }

    //シーンを跨ぐ場合は要初期化
    public static void delete_IslandType()
    {
        // Resetting writes 0, which is also the value of TYPE_PHONE, so a cleared type reads the
        // same as a single-phone island.
        setData_IslandType(0);
    }

    public static void setData_CompetitioEventInfo(CompetitioEventInfo _info)
    {
        // Stored on UserDatas directly rather than on islandUserData, and no delete method here
        // clears it.
        SingletonMonoBehaviour<UserDatas>.Instance.lastCompetitioEventInfo = _info;
    }

    public static CompetitioEventInfo getData_CompetitioEventInfo()
    {
        return SingletonMonoBehaviour<UserDatas>.Instance.lastCompetitioEventInfo;
    }

    #endregion

    #region IslandBgType
    public static void setData_IslandBgType(int _bgType)
    {
        SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType = _bgType;
    }

    public static int getData_IslandBgType()
    {
        return SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandBgType;
    }

    //シーンを跨ぐ場合は要初期化
    public static void delete_IslandBgType()
    {
        setData_IslandBgType(0);
    }
    #endregion

    #region IslandName
    public static void setData_IslandName(string _name)
    {
        SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandName = _name;
    }

    public static string getData_IslandName()
    {
        return SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.IslandName;
    }

    //シーンを跨ぐ場合は要初期化
    public static void delete_IslandName()
    {
        setData_IslandName(string.Empty);
    }
    #endregion

    #region MissionId
    public static void setData_SelectMissionId(int _id)
    {
        SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionId = _id;
    }

    public static int getData_SelectMissionId()
    {
        return SingletonMonoBehaviour<UserDatas>.Instance.islandUserData.selectMissionId;
    }

    //シーンを跨ぐ場合は要初期化
    public static void delete_SelectMissionId()
    {
        setData_SelectMissionId(0);
    }
    #endregion
}
