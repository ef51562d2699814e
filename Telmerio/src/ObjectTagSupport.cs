public static class ObjectTagSupport
{
	/// <summary>
	/// Values are indexes into TagName, so the two must stay in the same order and length.
	/// </summary>
	public enum TAG
	{
		MAPPANEL_NORMAL = 0,
		MAPPANEL_HOLE = 1,
		MAPPANEL_JUMP = 2,
		MAPPANEL_WALL = 3,
		ENEMY_FIELDOBJECT_CANNOT_TARGET = 4,
		ENEMY_FIELDOBJECT_COMBO = 5,
	};

	private static string[] TagName = new string[]{
		"MapPanelNormal",
		"MapPanelHole",
		"MapPanelJump",
		"MapPanelWall",
		"EnemyFieldObjectCannotTarget",
		"EnemyFieldObjectCombo",
	};

	public static string getTag(TAG _tag)
	{
		return TagName[(int)_tag];
	}
}
