/*
 * Builds volume sliders from sprites: a parent object holding a filled bar, a shadow bar and a
 * knob. It rescales the bar and moves the knob to match the configured BGM or SE volume. ConfigBGM
 * and ConfigSE call CreateParent, CreateBar, CreateKnob and CreateShadowBar in that order, since
 * each later step reads what an earlier one set (parentObj, obj, sr). Bar width and knob x both
 * come from the same NowValue, so they stay in step.
 */
using UnityEngine;

public class Volume
{
	protected const float PosX = -16.5f;
	protected const float MaxVolume = 1f;

	private const float MaxValue = 35f;
	public const float Width = 10f;

	public GameObject Knob;
	public GameObject obj;
	public GameObject Shadow;
	protected SpriteRenderer sr;
	private Sprite sp;
	private Sprite[] sprites;

	public GameObject parentObj;

	/// <summary>
	/// Working value per slot, index 0 for BGM and 1 for SE, equal to the volume times Width.
	/// </summary>
	protected float[] NowValue = new float[2];

	/// <summary>
	/// Knob position per slot; VolumeMove updates only its x part.
	/// </summary>
	public Vector3[] Ve = new Vector3[2];
	public Vector3 Size = new Vector3(Width, Width, 1f);

	string[] BarList =
	{
		"Gage_00","config_vol_slider_00","config_vol_slider_01","config_vol_slider_02"
	};

	public Volume()
	{
	}

	/// <summary>
	/// The parent is created once; later calls keep the first parent and ignore the new name and
	/// position.
	/// </summary>
	protected void CreateParent(string obj_name, string parent,Vector3 pos)
	{
		if (parentObj == null)
		{
			parentObj = new GameObject(obj_name);
			parentObj.transform.parent = GameObject.Find(parent).transform;
			parentObj.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// バー作成
	/// </summary>
	public void CreateBar(string obj_name, short type, float x, float y, float z)
	{
		obj = new GameObject(obj_name);
		obj.transform.parent = parentObj.transform;
		obj.transform.localScale = Size;
		Vector3 ve = new Vector3(x, y, z);
		
		obj.transform.localPosition = ve;

		SpriteMover(type, true);
	}

	/// <summary>
	/// 影作成
	/// </summary>
	public void CreateShadowBar(string obj_name, short type, float x, float y, float z)
	{
		Shadow = new GameObject(obj_name);
		Shadow.transform.parent = parentObj.transform;
		Shadow.transform.localScale = Size;
		Vector3 ve = new Vector3(x, y, z);

		Shadow.transform.localPosition = ve;

		// The shadow sprite comes from SpriteObjct, so sr still points at the bar's renderer and
		// the collider below takes the bar's size.
		SpriteObjct.SpriteMover(0, BarList[1], true, Shadow);
		
		BoxCollider2D boxCol = Shadow.AddComponent<BoxCollider2D>();
		boxCol.size = sr.bounds.size / Width;
	}

	public void CreateKnob(string obj_name,float posX,float posY, int type)
	{
		Knob = new GameObject(obj_name);
		SpriteObjct.SpriteMover(0, BarList[3], true,Knob);

		Knob.transform.parent = parentObj.transform;

		// The knob z is 0.01 less than the bar's, so a bar at 0.31 puts the knob at 0.30, while
		// the shadow sits at 0.32.
		Ve[type] = new Vector3(posX, posY, (obj.transform.localPosition.z - 0.01f));

		Knob.transform.localScale = new Vector3(Width, Width, 0.1f);
		Knob.transform.localPosition = Ve[type];

		CircleCollider2D circleCol = Knob.AddComponent<CircleCollider2D>();

		SpriteRenderer knobSp = Knob.GetComponent<SpriteRenderer>();
		float w = knobSp.bounds.size.x;
		if (knobSp.bounds.size.x < knobSp.bounds.size.y) { w = knobSp.bounds.size.y; }

		// The radius uses the larger sprite side, halved and trimmed by 0.5, then divided by Width
		// to undo the knob's scale.
		circleCol.radius = (w / 2f - 0.5f) / Width;
	}

	public void VolumeMove(short type)
	{
		switch (type)
		{
			case 0:
				// Example: BgmVol 0.5 gives NowValue 5, bar scale x 5 and knob x 5*40/10-17 = 3,
				// while volume 0 puts the knob at -17 and volume 1 at 23.
				NowValue[0] = ConfigData.Instance.BgmVol * Width;
				// Negative values are clamped to 0 before the knob position and bar width are
				// derived.
				ValueZero(0);
				Ve[0].x = NowValue[0] * 40f / Width - 17f;
				Size.x = NowValue[0];
				break;
			case 1:
				NowValue[1] = ConfigData.Instance.SeVol * Width;
				ValueZero(1);
				Ve[1].x = NowValue[1] * 40f / Width - 17f;
				Size.x = NowValue[1];
				break;
			default:
				break;
		}

		obj.transform.localScale = Size;

		// The knob is moved only once CreateKnob has run.
		if (Knob != null)
		{
			Knob.transform.localPosition = Ve[(int)type];
		}
	}

	private void ValueZero(short num)
	{
		if (NowValue[num] <= 0)
		{
			NowValue[num] = 0f;
			Size.x = 0f;
			obj.transform.localScale = Size;
		}
	}

	/// <summary>
	/// With addflag true the renderer is added to the bar object, otherwise to the shadow object;
	/// either way sr ends up pointing at the new renderer.
	/// </summary>
	public void SpriteMover(short num, bool addflag)
	{
		sprites = Resources.LoadAll<Sprite>("Textures/Config/" + BarList[num]);
		sp = System.Array.Find(sprites, (Sprite sprite) => { return sprite.name.Equals(BarList[num]); });

		if (addflag) { sr = obj.AddComponent<SpriteRenderer>(); }
		else { sr = Shadow.AddComponent<SpriteRenderer>();}

		sr.sprite = sp;
	}
}
/// <summary>
/// Places the BGM slider 4.5 above the given parent's origin and drives it from BgmVol through slot
/// 0.
/// </summary>
public class ConfigBGM : Volume
{
	const float PosY = 4.5f;

	public ConfigBGM() : base()
	{
	}

	public void CreateBGM_Bar(string parent)
	{
		string Name = "bar_BGM";

		CreateParent(Name, parent,new Vector3(0f,PosY, 0f));
		// Type 2 picks the third BarList entry, and the knob reads the bar's z, so CreateBar must
		// come before CreateKnob.
		CreateBar(Name + "_B",2, PosX, 0f, 0.31f);
		CreateKnob(Name + "_Knob",PosX,0f,0);
		CreateShadowBar(Name + "_S", 1, PosX, 0f, 0.32f);

	}

	/// <summary>
	/// Offsets the shadow by PosY inside the parent, whereas CreateBGM_Bar offsets the parent
	/// itself.
	/// </summary>
	public void CreateBGM_BarShadow()
	{
		CreateShadowBar("bar_BGM_S", 1, PosX, PosY, 0.32f);
	}

	public void MoveBGM_Bar()
	{
		VolumeMove(0);
	}

	public string ShadowName()
	{
		return Shadow.name;
	}

	public string KnobName()
	{
		return Knob.name;
	}
}

/// <summary>
/// Same layout as ConfigBGM, but 4.5 below the parent's origin and driven from SeVol through slot
/// 1.
/// </summary>
public class ConfigSE : Volume
{
	const float PosY = -4.5f;

	public ConfigSE() : base()
	{
	}

	public void CreateSE_Bar(string parent)
	{
		string Name = "bar_SE";

		CreateParent(Name, parent,new Vector3(0,PosY,0));
		CreateBar(Name + "_B", 2, PosX, 0f, 0.31f);
		CreateKnob(Name + "Knob", PosX, 0f, 1);
		CreateShadowBar(Name + "_S", 1, PosX, 0f, 0.32f);
	}

	public void CreateSE_BarShadow()
	{
		CreateShadowBar("bar_SE_S", 1, PosX, PosY, 0.32f);
	}

	public void MoveSE_Bar()
	{
		VolumeMove(1);
	}

	public string ShadowName()
	{
		return Shadow.name;
	}
	public string KnobName()
	{
		return Knob.name;
	}
}
