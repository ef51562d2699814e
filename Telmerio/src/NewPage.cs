/*
 * Creates a page sprite under the "2D" object, with a half-transparent black shadow child just
 * behind it. Both sprites come from Textures/Config/.
 */
using UnityEngine;

public class NewPage {

	GameObject obj;
	string[] WindowList = new string[]{"Window_00","config_bg_00","Shadow_01_ui_01"};//オブジェクトの参照画像
	private GameObject Shadow;//エフェクト用オブジェクト
	private const float InitilizeScaleX = 10.0f;
	private const float InitilizeScaleY = 10.0f;

	//クエスト画面本文のオブジェクトを作成
	public GameObject CreatePage(Vector3 vec,string obj_name,short type, float Resize)
	{
		obj = new GameObject(obj_name);//オブジェクトを作成
		obj.transform.parent = GameObject.Find("2D").transform;//2Dレイヤーに配置
		obj.transform.position = vec;
		// type indexes WindowList; index 2 is the shadow image itself.
		SpriteObjct.SpriteMover(0,WindowList[type],true,obj);
		// Resize is added to the base of 10 on both axes, so Resize 2 gives 12.
		obj.transform.localScale = new Vector3 (InitilizeScaleX + Resize, InitilizeScaleY + Resize,0.2f);
		
		//エフェクト初期化
		Shadow = new GameObject (obj_name + "Shadow");
		Shadow.transform.localScale = new Vector3 (InitilizeScaleX, InitilizeScaleY, 0.2f);
		// Offsetting z by 0.01 places the shadow behind the page.
		Shadow.transform.position = new Vector3 (vec.x, vec.y, vec.z + 0.01f);
		SpriteObjct.SpriteMover(0,WindowList[2],true,Shadow);//エフェクトオブジェクトに画像反映
		
		//色の変更
		SpriteRenderer spriterenderer = Shadow.GetComponent<SpriteRenderer>();
		spriterenderer.color = new Color(0,0,0,0.5f);
		
		//エフェクトをオブジェクトの子供に設定
		Shadow.transform.parent = obj.transform;
		return obj;
	}
}
