
/// <summary>
/// IslandPlayerのアイテム情報
/// </summary>
public class IslandPlayerItems
{
	public int id;
	public int type;
	public string name;
	public string resource;
	public string info;
	public int num;

	/// <summary>
	/// Starts with zero numbers and empty strings, so a fresh item holds no null text.
	/// </summary>
	public IslandPlayerItems()
	{
		id = 0;
		type = 0;
		num = 0;
		name = string.Empty;
		resource = string.Empty;
		info = string.Empty;
	}

	/// <summary>
	/// Copies every field from the given item into this one. A null argument throws.
	/// </summary>
	public void setIslandPlayerItems(IslandPlayerItems item)
	{
		this.id = item.id;
		this.type = item.type;
		this.num = item.num;
		this.name = item.name;
		this.resource = item.resource;
		this.info = item.info;
	}
}
