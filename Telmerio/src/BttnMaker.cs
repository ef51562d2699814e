/*
 * Builds sprites from prefabs whose children form a three-piece strip (left cap, middle, right
 * cap) and can be stretched sideways; they are used for result plates, gauges, message boxes and
 * config buttons. Each public method picks a resource path and hands off to one of two
 * createBySplit3 overloads. Those overloads instantiate the prefab through MissionSelectObject,
 * measure the middle piece, and scale it to reach the requested width. They then push the caps
 * outward and can add a BoxCollider2D sized to the laid-out pieces. The first overload fixes the
 * per-piece base scale at 10, while the second takes it as a parameter.
 */
using System;
using UnityEngine;

public class BttnMaker
{
	public BttnMaker()
	{
	}

	//新規リザルト関係_BG(39mission).
	public GameObject createResultPlate(string name, string parent, Vector3 pos, float sizeX, bool btn = false)
	{
		float scaleY = 1.0f;
		string Bg = "UI/Result/mission_02_ui_09_bg";
		return createBySplit3(name, parent, Bg, pos, sizeX, scaleY, btn);
	}

	//新規リザルト関係_Bar(39mission).
	public GameObject createResultGage(string name, string parent, Vector3 pos, float sizeX, bool btn = false)
	{
		float scaleY = 1.0f;
		string Bar = "UI/Result/bar_island_status";
		return createBySplit3(name, parent, Bar, pos, sizeX, scaleY, btn);
	}

	//新規リザルト関係_Barフレーム(39mission).
	public GameObject createResultGageFlame(string name, string parent, Vector3 pos, float sizeX, bool btn = false)
	{
		float scaleY = 1.0f;
		string Bar = "UI/Result/bar_frame_island_status";
		return createBySplit3(name, parent, Bar, pos, sizeX, scaleY, btn);
	}

	//MessageBoxボタン関係(39mission).
	public GameObject MessageBox(string name, string parent, Vector3 pos, float sizeX,float sizeY, int type, bool btn = false)
	{
		float scaleY = 1.0f;
		string[] MsgBoxString = new string[] { "Config/window_a" };
		// type indexes a one-element array, so only 0 is accepted. Because sizeY is a float, this
		// call binds to the second createBySplit3 overload, where it becomes the per-piece base
		// scale rather than a height.
		return createBySplit3(name, parent, MsgBoxString[type], pos, sizeX, scaleY, sizeY, btn);
	}

	public GameObject create3bttn_langage(string name, string parent, Vector3 pos, float sizeX, bool btn = true)
	{
		float scaleY = 1.0f;
		string btnStr = "UI/Config/pop_button_on_split";
		bool ngui = true;
		return createBySplit3(name, parent, btnStr, pos, sizeX, scaleY, btn, ngui);
	}
	
	public GameObject create3bttn_S_langage(string name, string parent, Vector3 pos, float sizeX, bool btn = true)
	{
		float scaleY = 1.0f;
		string btnStr = "UI/Config/lang_select_bttn";
		bool ngui = true;
		GameObject obj = createBySplit3( name, parent, btnStr, pos, sizeX, scaleY, btn, ngui );

		// Hides every child piece after layout, so the strip is still measured for the collider
		// but nothing is drawn.
		for ( int cnt = 0; cnt < obj.transform.childCount; cnt++ )
		{
			obj.transform.GetChild(cnt).gameObject.SetActive( false );
		}
		
		// When btn is true, createBySplit3 has already added a collider and it is reused here;
		// with btn false, one is added instead. In both cases its size is then multiplied by 100.
		BoxCollider2D cl2d = obj.GetComponent<BoxCollider2D>();
		if (cl2d == null)
		{
			cl2d = obj.AddComponent<BoxCollider2D>();
		}
		cl2d.size *= 100;
		
		return obj;
	}
	
	public GameObject create3bttn(string name, string parent, Vector3 pos, float sizeX, bool btn = true)
	{
		float scaleY = 1.0f;
		string btnStr = "UI/Config/config_btn";
		return createBySplit3(name, parent, btnStr, pos, sizeX, scaleY, btn, false);
	}
	
	/// <summary>
	/// Child pieces must be named after the last segment of resource plus "_" and their index. For
	/// example, "UI/Config/config_btn" gives config_btn_0 to config_btn_2, and every index below
	/// childCount must exist.
	/// </summary>
	private GameObject createBySplit3(string name, string parent, string resource, Vector3 pos, float sizeX, 
	                                  float scaleY, bool btn, bool ngui=false)
	{
		var missionSelectObject = new MissionSelectObject();
		GameObject butObj = missionSelectObject.createPrefab(null , name, parent, resource, pos, Vector3.one ,Quaternion.Euler(0, 0, 0));
		butObj.transform.localPosition = pos;

		string nameStr = resource.Substring(resource.LastIndexOf("/") + 1);
		Vector3 originalSize = Vector3.zero;
		Vector3 butSize = Vector3.zero;
		// Piece 1 (the middle) is the reference: its sprite rect gives the source width in pixels
		// and its renderer bounds give the collider unit size. If it is absent, both stay zero.
		Transform spr = butObj.transform.FindChild(nameStr + "_1");
		if (spr != null)
		{
			SpriteRenderer sr = spr.gameObject.GetComponent<SpriteRenderer>();
			if (sr != null)
			{
				originalSize.x = sr.sprite.rect.width;
				originalSize.y = sr.sprite.rect.height;
				butSize = sr.bounds.size;
			}
		}

		// point is how many middle-piece widths are needed beyond the two caps. For example, sizeX
		// 300 with a 100-pixel middle gives (300 - 200) / 100 = 1. sizeX 150 gives -0.5, which is
		// clamped to 0, so the middle collapses and the caps meet.
		float point = (sizeX - originalSize.x * 2) / originalSize.x;
		if (point < 0f)
		{
			point = 0f;
		}
		
		// This is half the stretched middle width, used to move each cap outward. With point 1 and
		// width 100, (1 + 1) * (100 / 10) / 2 = 10 to each side; with point 0 it is 5.
		Vector3 offset = new Vector3((point + 1) * (originalSize.x / 10f) / 2, 0, 0);
			
		Vector2 col2d = Vector2.zero;
		// Pieces are classified by j % 3: 0 is left, 1 is middle, 2 is right. The collider width
		// sums every piece's bounds width times its scale, while the height comes only from middle
		// pieces.
		for (int j = 0; j < butObj.transform.childCount; j++)
		{
			Transform imgObj = butObj.transform.FindChild(nameStr + "_" + j);
			Vector3 bufPos = Vector3.zero;

			Vector3 bufScale = new Vector3(10, 10, imgObj.transform.localScale.z);			// 添え字は0から始まるので10は11ピース。
			bufScale.y *= scaleY;
			if (j % 3 == 0)
			{
				bufPos -= offset;
			}
			else if (j % 3 == 1)
			{
				bufScale.x *= point;
				if (btn)
				{
					col2d.y += butSize.y * bufScale.y;
				}
			}
			else if (j % 3 == 2)
			{
				bufPos += offset;
			}
			if (btn)
			{
				col2d.x += butSize.x * bufScale.x;
			}
			imgObj.transform.localPosition = bufPos;
			imgObj.transform.localScale = bufScale;
		}

		if (btn)
		{
			// BoxCollider2Dはtransformのpositionを参照して描かれます。
			BoxCollider2D cl2d = butObj.AddComponent<BoxCollider2D>();
			cl2d.size = col2d;
		}
		return butObj;
	}

	// langage専用 初期化用のScale追加.
	private GameObject createBySplit3(string name, string parent, string resource, Vector3 pos, float sizeX, float scaleY, 
	                                  float init_scale, bool btn)
	{
		// Same layout as the other overload, but init_scale replaces the fixed base scale of 10
		// for every piece and also changes the cap offset. MessageBox reaches this overload,
		// passing its sizeY.
		var missionSelectObject = new MissionSelectObject();
		GameObject butObj = missionSelectObject.createPrefab(null , name, parent, resource, pos, 
		                                                     new Vector3(1f, 1f, 1f) ,
		                                                     Quaternion.Euler(0, 0, 0));
		butObj.transform.localPosition = pos;

		string nameStr = resource.Substring(resource.LastIndexOf("/") + 1);
		Vector3 originalSize = Vector3.zero;
		Vector3 butSize = Vector3.zero;
		Transform spr = butObj.transform.FindChild(nameStr + "_1");
		if(spr != null)
		{
			SpriteRenderer sr = spr.gameObject.GetComponent<SpriteRenderer>();
			if (sr != null)
			{
				originalSize.x = sr.sprite.rect.width;
				originalSize.y = sr.sprite.rect.height;
				butSize = sr.bounds.size;
			}
		}

		float point = (sizeX - originalSize.x * 2) / originalSize.x;
		if(point < 0f)
		{
			point = 0f;
		}
		
		// The width term becomes originalSize.x + init_scale * (init_scale - 10). At init_scale 10
		// this adds zero and matches the other overload. At init_scale 5 with width 100 it gives
		// 100 - 25 = 75, so with point 1 the offset is 2 * 7.5 / 2 = 7.5.
		Vector3 offset = new Vector3((point+1) * ( (originalSize.x + init_scale*(init_scale-10)) /10 )/ 2, 0, 0);
			
		Vector2 col2d = Vector2.zero;
		for (int j=0; j< butObj.transform.childCount; j++)
		{
			Transform imgObj = butObj.transform.FindChild(nameStr + "_" + j);
			Vector3 bufPos = Vector3.zero;

			Vector3 bufScale = new Vector3(init_scale, init_scale, imgObj.transform.localScale.z);			// 添え字は0から始まるので10は11ピース。
			bufScale.y *= scaleY;
			if (j%3 == 0)
			{
				bufPos -= offset;
			}
			else if(j%3 == 1)
			{
				bufScale.x *= point;
				if(btn)
				{
					col2d.y += butSize.y*bufScale.y;
				}
			}
			else if(j%3 == 2)
			{
				bufPos += offset;
			}
			if(btn)
			{
				col2d.x += butSize.x*bufScale.x;
			}
			imgObj.transform.localPosition = bufPos;
			imgObj.transform.localScale = bufScale;
		}

		if(btn)
		{
			// BoxCollider2Dはtransformのpositionを参照して描かれます。
			BoxCollider2D cl2d = butObj.AddComponent<BoxCollider2D>();
			cl2d.size = col2d;
		}
		return butObj;
	}
}
