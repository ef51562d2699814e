/*
 * Groups the data an island screen works with: the island's ids, type and name, the selected
 * mission and map, and the player's status, item list and per-icon integer values.
 */
using System.Collections.Generic;



/// <summary>
/// IslandIconデータ
/// </summary>
public class IslandIconUpdateInfo
{
	public int evolution;		//進化エッグ
	public int hangar;			//ハンガー
	public int shop;			//商人
	public int mechabonica;		//メカボニカ
	public int hunting;			//ハンティング
	public int present;			//プレゼントボックス
	public int achievement;		//ゲーム実績

}

/// <summary>
/// アイランドで使うデータ
/// </summary>
public class IslandUserData
{
	public int IslandId;
	public int IslandType;
	public int IslandBgType;
	public string IslandName;
	public int selectMissionId;
	public int selectMissionMapId;

	/// <summary>
	/// These objects are created along with the island data, so they can be read without a null
	/// check unless a caller replaces them.
	/// </summary>
	public IslandPlayerStatus islandPlayerStatus = new IslandPlayerStatus();
	public List<IslandPlayerItems> IslandPlayerItemsList = new List<IslandPlayerItems>();
	public IslandIconUpdateInfo islandIconUpdateInfo = new IslandIconUpdateInfo();

}
