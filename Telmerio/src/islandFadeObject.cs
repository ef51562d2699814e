/*
 * Manages one lazily created black overlay at 0.7 alpha under a parent path. setEnable shows or
 * hides it and sets its depth for the fade type, creating it on the first enabling call.
 */
using UnityEngine;


public class IslandFadeObject {

	public enum FADE_TYPE {
		NONE = 0,
		MENU = 1,		//全画面用
		MATERIAL = 2,	//マテリアルポップアップ用
		sizeof_FADE_TYPE = 3,
	}

	private GameObject _obj;
	private string _parent;
	private FADE_TYPE _type;

	public IslandFadeObject(string parent){
		_parent = parent;
		_type = FADE_TYPE.NONE;
	}

	public FADE_TYPE Type {
		get{ return _type; }
	}
		
	/// <summary>
	/// MENU puts the overlay at z -7 and MATERIAL at z -9. NONE leaves an existing overlay's
	/// position unchanged and creates nothing, yet Type still records it.
	/// </summary>
	public void setEnable(bool value,FADE_TYPE type=FADE_TYPE.NONE){
		_type = type;
		if (_obj != null) {
			_obj.SetActive (value);
			if (type==FADE_TYPE.MENU) {
				_obj.transform.localPosition = new Vector3 (0, 0, -7);
			}else if(type==FADE_TYPE.MATERIAL){
				_obj.transform.localPosition = new Vector3 (0, 0, -9);
			}
		} else if (value) {
			//生成
			islandObject IObj = new islandObject ();
			if (type==FADE_TYPE.MENU) {
				//フロア用
				_obj = IObj.createSpriteObject ("black_filter",_parent,"skybox/foundImage",new Vector3(0,0,-7),new Vector3(1,1,1),Quaternion.Euler(0,0,0));
			}else if(type==FADE_TYPE.MATERIAL){
				//マテリアル用
				_obj = IObj.createSpriteObject ("black_filter",_parent,"skybox/foundImage",new Vector3(0,0,-9),new Vector3(1,1,1),Quaternion.Euler(0,0,0));
			}
			if (_obj == null) {
				return;
			}
			SpriteRenderer sp = _obj.transform.GetComponent<SpriteRenderer> ();
			if (sp) {
				//シェーダーを反映できるように、マテリアル取得
				sp.material.shader = (Resources.Load ("Materials/BlackColor") as Material).shader;
				sp.material.color = new Color (0,0,0,0.7f);
				Camera camera = GameObject.Find ("2D/Camera").camera;
				// The overlay is sized from the 2D camera, which must exist at "2D/Camera". For
				// example, orthographicSize 3.2 and aspect 1.5 give sx 144 and sy 96, so a 16 by
				// 16 sprite rect is scaled to (9, 6, 1).
				float sx = Mathf.Round ((camera.orthographicSize*camera.aspect) * 10 * 3);
				float sy = Mathf.Round ((camera.orthographicSize*10) * 3);
				Vector3 scale = new Vector3 (sx / sp.sprite.rect.width, sy/sp.sprite.rect.height, 1);
				_obj.transform.localScale = scale;
			}
		}
	}
}
