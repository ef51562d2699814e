/*
 * Holds one event's numeric settings, time strings, message and reward; resetVo also resets the
 * nested reward in place, so reward must be set first.
 */
using UnityEngine;


public class EventVo  {
	public int id;
	public int mode;
	public int type;
	public int value;
	public int goal;
	public EventRewardVo reward;
	public string begin_time;
	public string end_time;
	public string message;

	public void resetVo() {
		id = 0;
		mode = 0;
		type = 0;
		value = 0;
		goal = 0;
		begin_time = string.Empty;
		end_time = string.Empty;
		message = string.Empty;
		reward.resetVo();
	}
}
