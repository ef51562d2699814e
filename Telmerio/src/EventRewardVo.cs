/*
 * Holds one event reward entry: its kind, id, count, player id, unit name strings and received
 * flag, and resetVo returns every field to empty or zero.
 */
using UnityEngine;

public class EventRewardVo  {
	public string kind;
	public int id;
	public int value;					//個数
	public int player_id;
	public string detailModelName;		//ユニットのmodel_name
	public string detailName;			//ユニットのname
	public int got;						//0:未受領、1受領済み

	public void resetVo() {
		kind = string.Empty;
		id = 0;
		value = 0;
		got = 0;
		player_id = 0;
		detailModelName = string.Empty;
		detailName = string.Empty;
	}
}
