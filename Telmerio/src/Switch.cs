/*
 * Creates a two-state toggle sprite under the scene object named "2D" and swaps its image to match
 * ConfigData.Instance.Push. CreateSwitch must run first, because it adds the SpriteRenderer that
 * MoveSwitch later reuses.
 */
using UnityEngine;

public class Switch
{
	public const float Width = 10f;

	public GameObject obj;
	private SpriteRenderer sr;
	private Sprite sp;
	private Sprite[] sprites;

	string[] SwitchList =
	{
		"config_push_switch_00","config_push_switch_01",
	};

	public Vector3 Size = new Vector3(Width, Width, 1f);

	public Switch()
	{
	}

	public void CreateSwitch(string obj_name, short type, float x, float y, float z)
	{
		obj = new GameObject(obj_name);
		obj.transform.parent = GameObject.Find("2D").transform;
		obj.transform.localScale = Size;
		Vector3 ve = new Vector3(x, y, z);

		obj.transform.position = ve;

		SpriteMover(type, true);

		BoxCollider2D boxCol = obj.AddComponent<BoxCollider2D>();
		// The collider size is divided by Width because the object is scaled by Width, so its
		// local size matches the drawn sprite.
		boxCol.size = sr.bounds.size / Width;
	}

	public void MoveSwitch()
	{
		// Push true shows the first SwitchList sprite and false the second.
		if (ConfigData.Instance.Push) { SpriteMover(0, false); }
		else { SpriteMover(1, false); }
	}

	private void SpriteMover(short num, bool addflag)
	{
		// Each sprite is loaded from a resource path named after the list entry and then picked
		// out by that same name.
		sprites = Resources.LoadAll<Sprite>("Textures/Config/" + SwitchList[num]);
		sp = System.Array.Find(sprites, (Sprite sprite) => { return sprite.name.Equals(SwitchList[num]); });

		if (addflag) { sr = obj.AddComponent<SpriteRenderer>(); }
		else{ sr = obj.GetComponent<SpriteRenderer>(); }

		sr.sprite = sp;
	}
}
