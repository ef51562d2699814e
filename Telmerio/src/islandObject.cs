/*
 * Helpers that build scene objects from code. They format ints with thousands commas, set layers
 * recursively, and create or reuse named objects, sprites, text meshes and prefab instances under
 * a parent. createObject underlies the sprite and button helpers; createPrefab underlies the
 * text-mesh and three-slice helpers. Parents and existing objects are found by name with
 * GameObject.Find, and assets come from Resources under Textures/ or Prefabs/. The three-slice
 * helpers resize a prefab whose children are named <image>_0, _1 and _2 by stretching the middle
 * piece and moving the two ends.
 */
using UnityEngine;

public class islandObject {
	/// <summary>
	/// 数値をカンマ区切りの文字列に変換します。
	/// </summary>
	/// <param name="value">数値</param>
	/// <returns>カンマ区切りの文字列</returns>
	public string intToLocaleString( int value ) {
		string intStr	=	value.ToString();

		// Starting at length % 3 and stepping by 3 puts a comma before each group of three digits
		// counted from the right. cnt 0 is skipped so there is no leading comma, and cnt++ steps
		// past the comma just added. Example 1234567: length 7; cnt 1 gives "1,234567", cnt 5
		// gives "1,234,567", and cnt 9 ends the loop.
		for ( int cnt = value.ToString().Length % 3; cnt < value.ToString().Length; cnt += 3) {
			if ( cnt != 0 ) {
				intStr	=	intStr.Insert( cnt ++, ",");
			}
		}
		return intStr;
	}

    /// <summary>
    /// 以下言及がない限り、引数は下位オブジェクトも含め対象のオブジェクトのレイヤー上書きを行う。(戻り値なし)
    /// </summary>
    /// <param name="obj">GameObject, 対象のオブジェクト。</param>
    /// <param name="layer">int, 変更したいレイヤー</param>
    public void setLayerAll( GameObject obj, LayerMask layer ) {
        // Depth-first: children get the layer before the object itself does.
        for ( int i = 0; i < obj.transform.childCount; ++i ) {
            Transform target_transform = obj.transform.GetChild( i );
            this.setLayerAll( target_transform.gameObject, layer );
        }
        obj.layer = (int)layer;
    }

	/// <summary>
	/// 指定した親を探し子にオブジェクトを作成する
	/// </summary>
	/// <returns>生成したスプライトのオブジェクト</returns>
	/// <param name="name">オブジェクトの名前</param>
	/// <param name="parent">親の名前</param>
	/// <param name="pos">座標</param>
	public GameObject createObject( string name, string parent, Vector3 pos, float size ) {
		// Reuses an object of that name found anywhere in the scene; it is then reparented and
		// repositioned like a new one.
		GameObject obj	= GameObject.Find(name);
		if ( obj == null ){
			obj = new GameObject( name );
		}
		// The parent must exist under that name; otherwise GameObject.Find returns null and this
		// line throws.
		obj.transform.parent		= GameObject.Find(parent).transform;
		obj.transform.localPosition	= pos;
		obj.transform.localScale	= new Vector3( size, size, size);
		return obj;
	}

	//	コードからスプライトをアタッチして生成する
	public GameObject createSpriteObject( string objName, string parentName, string resource, Vector3 pos, Vector3 scale, Quaternion rot  ) {
		// Created at size 1, then the scale and rotation below replace it.
		GameObject obj		 = createObject( objName, parentName, pos, 1.0f );
		obj.transform.localScale	= scale;
		obj.transform.localRotation	= rot;
		SpriteRenderer sp	 = obj.GetComponent<SpriteRenderer>();
		if ( sp == null ) {
			sp = obj.AddComponent<SpriteRenderer>();
		}
		// Loads from Resources/Textures/; a missing asset leaves the renderer with no sprite.
		sp.sprite			 = Resources.Load<Sprite>("Textures/" + resource );
		sp.sortingOrder		 = 0;
		return obj;
	}

	/// <summary>
	/// テキストメッシュ作成する
	/// </summary>
	/// <returns>テキストメッシュ</returns>
	public TextMesh createTextMesh( string objName, GameObject parentObj, Vector3 pos,Vector3 scale, Quaternion rot, string text, float charaSize, float lineSpace, int FontSize, TextAnchor anchor=TextAnchor.MiddleCenter ) {
		// Goes through createPrefab, so the asset loaded is Prefabs/UI/testText.
		GameObject obj		= createPrefab(null, objName, parentObj, "UI/testText", pos, scale, rot );
		
		//コンポーネントが無い場合は作る
		TextMesh textMesh	= obj.GetComponent<TextMesh>();
		if ( textMesh == null ) {
			textMesh		= obj.AddComponent<TextMesh>();
		}
		
		textMesh.text			= text;
		textMesh.characterSize	= charaSize;
		textMesh.lineSpacing	= lineSpace;
		textMesh.fontSize		= FontSize;
		textMesh.anchor			= anchor;
		return textMesh;
	}

	/// <summary>
	/// プレハブを生成する。同時に親と子をつなげる関数
	/// </summary>
	/// <param name="useObj">ガベージコレクション用</param>
	/// <param name="objName">生成後のオブジェクトの名前</param>
	/// <param name="parentName">オブジェクト名が子の時の親の名前</param>
	/// <param name="prefabName">生成するプレハブの名前</param>
	public GameObject createPrefab( GameObject useObj, string objName, GameObject _parentObj ,string resourceName, Vector3 pos, Vector3 scale, Quaternion rot ) {
		if ( useObj != null ) {
			// Object.Destroy takes effect at the end of the frame, so useObj still exists for the
			// rest of this call.
			Object.Destroy(useObj);
		}

		//プレハブの生成
		GameObject prefab	= Resources.Load("Prefabs/"+ resourceName ) as GameObject;
		// Instantiated at the prefab's own position with identity rotation; the local values set
		// after parenting replace both.
		prefab				= Object.Instantiate(prefab, prefab.transform.position, Quaternion.identity)as GameObject;
		prefab.name			= objName;
		// Assigning parent keeps the world transform, so position, scale and rotation are set only
		// after this, relative to the parent.
		prefab.transform.parent		= _parentObj.transform;

		//座標を割り当てる
		prefab.transform.localPosition	= pos;
		prefab.transform.localScale		= scale;
		prefab.transform.localRotation	= rot;
		
		return prefab;
	}

    /// <summary>
    /// プレハブを生成する。同時に親と子をつなげる関数
    /// </summary>
    /// <param name="useObj">ガベージコレクション用</param>
    /// <param name="objName">生成後のオブジェクトの名前</param>
    /// <param name="parentName">オブジェクト名が子の時の親の名前</param>
    /// <param name="prefabName">生成するプレハブの名前</param>
    public GameObject createClone( GameObject useObj, string objName, string parentName ,string resourceName, Vector3 pos, Vector3 scale, Quaternion rot ) {
        if ( useObj != null ) {
            Object.Destroy(useObj);
        }

        // Here objName names a container rather than the clone; an existing container is reused as
        // it is, without reparenting. The clone keeps Unity's default "(Clone)" name.
        GameObject parentObj		= GameObject.Find(objName);
        if ( parentObj == null ) {
            parentObj				= new GameObject(objName);		//新規で作る
            parentObj.transform.parent		= GameObject.Find(parentName).transform;
            parentObj.transform.localPosition= Vector3.zero;
        }

        //プレハブの生成
        GameObject prefab	= Resources.Load("Prefabs/"+ resourceName ) as GameObject;
        prefab				= Object.Instantiate(prefab, prefab.transform.position , Quaternion.identity)as GameObject;

        prefab.transform.parent		= parentObj.transform;

        //座標を割り当てる
        prefab.transform.localPosition	= pos;
        prefab.transform.localScale		= scale;
        prefab.transform.localRotation	= rot;

        return prefab;
    }

	/// <summary>
	/// コードからスプライトをアタッチして生成する
	/// </summary>
	/// <returns>生成したスプライトのオブジェクト</returns>
	/// <param name="name">オブジェクトの名前</param>
	/// <param name="parent">親の名前</param>
	/// <param name="pos">座標</param>
	/// <param name="resource">リソースのパス</param>
	/// <param name="scale">大きさ（デフォは1.0）</param>
	/// <param name="rot">回転（デフォでおｋ）</param>
	public GameObject createButton( string objName, string parentName, string resource, Vector3 pos, Vector3 scale, Quaternion rot ) {
		GameObject obj		 = createObject( objName, parentName, pos, 1.0f );
		obj.transform.localScale	= scale;
		obj.transform.localRotation	= rot;
		SpriteRenderer sp	 = obj.GetComponent<SpriteRenderer>();
		if ( sp == null ) {
			sp = obj.AddComponent<SpriteRenderer>();
		}
		sp.sprite			 = Resources.Load<Sprite>("Textures/" + resource );
		sp.sortingOrder		 = 0;

        // bounds is in world units and includes the scale, and dividing by scale gives the
        // collider size in local units. Example with unscaled parents: a sprite 4 units wide at
        // scale 0.5 has bounds 2, so the collider is 2 / 0.5 = 4.
        Vector2	btnSize      = sp.bounds.size;
        btnSize	= new Vector2( btnSize.x / scale.x, btnSize.y / scale.y );
		BoxCollider2D collider = obj.GetComponent<BoxCollider2D>();
		if ( collider == null ) {
			collider = obj.AddComponent<BoxCollider2D>();
		}
        collider.size = btnSize;
		return obj;
	}

	/// <summary>
	/// プレハブを生成して、横サイズを引き伸ばす（画像は３分割されている）
	/// </summary>
	/// <param name="name">オブジェクトの名前</param>
	/// <param name="parentName">親オブジェクトの名前</param>
	/// <param name="resource">リソース名（ _１ _２ _３　はつける）</param>
	/// <param name="pos">座標</param>
	/// <param name="sizeX">横サイズ</param>
	/// <param name="scaleY">LocalScale</param>
	/// <param name="btn">ボタンにするか</param>
	public GameObject createPrefabSplit3( string name, GameObject parentObj, string resource,Vector3 pos, float sizeX, float scaleY, bool btn ) {
		GameObject prefab	= createPrefab(null, name, parentObj, resource, pos, new Vector3( 1.0f, 1.0f, 1.0f ), Quaternion.Euler(0.0f, 0.0f, 0.0f) );
		prefab.transform.localPosition	= pos;
		// The text after the last '/', so "UI/frame" gives "frame" and the pieces are looked up as
		// frame_0, frame_1 and frame_2.
		string	imgName	= resource.Substring( resource.LastIndexOf("/") + 1 );
		Vector3	dataSize3_left	   = Vector3.zero;
		Vector3	dataSize3_center   = Vector3.zero;
		Vector3	dataSize3_right	= Vector3.zero;
		Vector3	dataBounds3_center = Vector3.zero;
		// Records the pixel sizes of the left (_0), center (_1) and right (_2) pieces, plus the
		// center's world bounds for the collider.
		for ( int cnt = 0; cnt < prefab.transform.childCount; ++ cnt ) {
			Transform	target	= prefab.transform.FindChild(imgName + "_" + cnt );
			if ( target != null ) {
				SpriteRenderer	sprite	= target.gameObject.GetComponent<SpriteRenderer>();
				if ( sprite != null ) {
					if ( cnt == 0 ){
						dataSize3_left.x	= sprite.sprite.rect.width;
						dataSize3_left.y	= sprite.sprite.rect.height;
					}
					else if ( cnt == 1 ){
						dataSize3_center.x	= sprite.sprite.rect.width;
						dataSize3_center.y	= sprite.sprite.rect.height;
						dataBounds3_center  = sprite.GetComponent<Renderer>().bounds.size;
					}
					else if ( cnt == 2 ){
						dataSize3_right.x	= sprite.sprite.rect.width;
						dataSize3_right.y	= sprite.sprite.rect.height; 
					}
				}
			}
		}

		// Number of center widths that fill the gap between the caps. Example: sizeX 300, 20 px
		// caps and a 10 px center give (300 − 40) / 10 = 26; a negative result is clamped to 0.
		float	wSizeX	= (sizeX - (dataSize3_left.x + dataSize3_right.x )) / dataSize3_center.x;
		if ( wSizeX < 0.0f )wSizeX = 0.0f;
		// Cap offset. In the example, (26 × 10 / 10 / 2 + 20 / 10 / 2) / 10 = (13 + 1) / 10 = 1.4,
		// so the left cap goes to x −1.4 and the right one to +1.4.
		Vector3	newPos	= new Vector3( wSizeX * (dataSize3_center.x / 10.0f) / 2.0f + (dataSize3_left.x / 10.0f / 2.0f),0.0f,0.0f ) / 10.0f ;

		Vector2	btnSize    = Vector2.zero;
		// Expects a child named imgName_index for every child index; pieces are told apart by
		// index mod 3.
		for ( int cnt = 0; cnt < prefab.transform.childCount; ++ cnt ) {
			Transform	target	= prefab.transform.FindChild(imgName + "_" + cnt );
			Vector3	nPos	= Vector3.zero;
			Vector3	nScale  = new Vector3(1.0f, 1.0f, target.transform.localScale.z );
			nScale.y *= scaleY;
			if ( cnt % 3 == 0 ) {
				nPos -= newPos;
			}
			else if ( cnt % 3 == 1 ) {
				nScale.x *= wSizeX;
				if ( btn ) {
					btnSize.y	+= (dataBounds3_center.y) * nScale.y;
				}
			}
			else if ( cnt % 3 == 2 ) {
				nPos += newPos;
			}

			if ( btn ) {
				// Each piece adds the center's bounds width × its own x scale, so the width is
				// boundsX × (1 + 26 + 1) = 28 × boundsX in the example. The height comes from the
				// center piece alone.
				btnSize.x	+= (dataBounds3_center.x * nScale.x);
			}
			target.transform.localPosition	= nPos;
			target.transform.localScale		= nScale;
		}
		if ( btn ) {
			BoxCollider2D	collider	= prefab.AddComponent<BoxCollider2D>();
			collider.size				= btnSize;
		}
		return prefab;
	}

	/// <summary>
	/// プレハブを生成して、縦サイズを引き伸ばす（画像は３分割されている）
	/// </summary>
	/// <param name="name">オブジェクトの名前</param>
	/// <param name="parentName">親オブジェクトの名前</param>
	/// <param name="resource">リソース名（ _１ _２ _３　はつける）</param>
	/// <param name="pos">座標</param>
	/// <param name="sizeX">横サイズ</param>
	/// <param name="scaleY">LocalScale</param>
	/// <param name="btn">ボタンにするか</param>
	public GameObject createPrefabSplit3Height( string name, GameObject parentObj, string resource,Vector3 pos, float scaleX, float sizeY, bool btn ) {
		GameObject prefab	= createPrefab(null, name, parentObj, resource, pos, new Vector3( 1.0f, 1.0f, 1.0f ), Quaternion.Euler(0.0f, 0.0f, 0.0f) );
		prefab.transform.localPosition	= pos;
		string	imgName	= resource.Substring( resource.LastIndexOf("/") + 1 );
		Vector3	dataSize3_center   = Vector3.zero;
		Vector3	dataBounds3_center = Vector3.zero;
		Transform	target1	= prefab.transform.FindChild(imgName + "_" + 1 );
		if ( target1 != null ) {
			SpriteRenderer	sprite	= target1.gameObject.GetComponent<SpriteRenderer>();
			if ( sprite != null ) {
				dataSize3_center.x	= sprite.sprite.rect.width;
				dataSize3_center.y	= sprite.sprite.rect.height;
				dataBounds3_center  = sprite.GetComponent<Renderer>().bounds.size;
			}
		}
		// Both caps are taken to be as tall as the center piece. Example: sizeY 100 with a 10 px
		// center gives (100 − 20) / 10 = 8 center heights; a negative result is clamped to 0.
		float	wSizeY	= (sizeY - dataSize3_center.y * 2 ) / dataSize3_center.y;
		if ( wSizeY < 0.0f )wSizeY = 0.0f;
		// In the example, (8 + 1) × 1 / 2 / 10 = 0.45; piece _0 moves up by this and _2 moves
		// down.
		Vector3	newPos	= new Vector3(0.0f,(wSizeY+1) * (dataSize3_center.y / 10.0f) / 2.0f ,0.0f ) / 10.0f ;

		Vector2	btnSize    = Vector2.zero;
		// Expects a child named imgName_index for every child index, as in the horizontal version.
		for ( int cnt = 0; cnt < prefab.transform.childCount; ++ cnt ) {
			Transform	target	= prefab.transform.FindChild(imgName + "_" + cnt );
			Vector3	nPos	= Vector3.zero;
			Vector3	nScale  = new Vector3(1.0f, 1.0f, target.transform.localScale.z );
			nScale.x *= scaleX;
			if ( cnt % 3 == 0 ) {
				nPos += newPos;
			}
			else if ( cnt % 3 == 1 ) {
				nScale.y *= wSizeY;
				if ( btn ) {
					btnSize.x	+= (dataBounds3_center.x) * nScale.x;
				}
			}
			else if ( cnt % 3 == 2 ) {
				nPos -= newPos;
			}

			if ( btn ) {
				// The height sums the center's bounds height × each piece's y scale, 1 + 8 + 1 =
				// 10 times it in the example. The width comes from the center piece alone, scaled
				// by scaleX.
				btnSize.y	+= (dataBounds3_center.y * nScale.y);
			}
			target.transform.localPosition	= nPos;
			target.transform.localScale		= nScale;
		}
		if ( btn ) {
			BoxCollider2D	collider	= prefab.AddComponent<BoxCollider2D>();
			collider.size				= btnSize;
		}
		return prefab;
	}
}
