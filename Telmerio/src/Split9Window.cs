/*
 * Lays out a nine-slice window from a prefab whose children res_0 to res_8 form a 3×3 grid in row
 * order, top-left first. The corners keep their size, the middle column stretches horizontally and
 * the middle row vertically, so the whole window reaches the requested size. Subclasses call
 * createObject first, then createWindow, and optionally addCol2dBox. All three methods work on
 * _baseObject.
 */
using UnityEngine;

public class Split9Window
{
	// 中間の部品は固定
	private const int CentorPiece = 4;
	
	private GameObject _baseObject;
	
	public Split9Window()
	{
	}
	
	public GameObject BaseObject
	{
		get
		{
			return _baseObject;
		}
	}

	protected void createObject(string name, string parent, Vector3 pos, string _res)
	{
		// _res is relative to Prefabs/. The parent is found by name, so it must be an active
		// object.
		GameObject obj = (GameObject)Resources.Load( "Prefabs/"+_res );
		obj = (GameObject)Object.Instantiate(obj, obj.transform.position, Quaternion.identity);
		obj.name = name;
		obj.transform.parent = GameObject.Find( parent ).transform;
		obj.transform.localPosition  = pos;
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
		
		_baseObject = obj;
	}
	
	// 3つの場合は、真ん中を引き伸ばし
	protected void  createWindow(string _res, float sizeX, float sizeY)
	{
		float originalSizeX_left=0;
		float originalSizeY_top=0;

		float originalSizeX_right=0;
		float originalSizeY_botomm=0;

		Vector2 center = new Vector2(0,0);

		/// 大きさを求める
		for(int j=0; j< _baseObject.transform.childCount; j++)
		{
			// Piece 0 gives the left width and top height, the last piece gives the right width
			// and bottom height, and piece 4 gives the stretch unit. Piece 4 must have a
			// SpriteRenderer.
			Transform imgObj = _baseObject.transform.FindChild(_res + "_"+j);
			SpriteRenderer spriterenderer = imgObj.gameObject.GetComponent<SpriteRenderer>();
			
			if( j == 0 && spriterenderer )
			{
				originalSizeX_left 	= spriterenderer.sprite.textureRect.width;
				originalSizeY_top 	= spriterenderer.sprite.textureRect.height;
			}
			else if( j == _baseObject.transform.childCount-1 && spriterenderer )
			{
				originalSizeX_right 	= spriterenderer.sprite.textureRect.width;
				originalSizeY_botomm 	= spriterenderer.sprite.textureRect.height;
			}
			else if( j == CentorPiece)
			{
				center = new Vector2( spriterenderer.sprite.textureRect.width, spriterenderer.sprite.textureRect.height);
			}
		}
		
		// 拡大縮小率を求める
		float extPointX = (sizeX - (originalSizeX_left+originalSizeX_right) ) / center.x;
		if(extPointX < 0){ extPointX = 0;}
		
		float extPointY = (sizeY - (originalSizeY_top+originalSizeY_botomm) ) / center.y;
		if(extPointY < 0){ extPointY = 0;}
		
		// 1ピースの大きさの半分
		Vector3 offset = new Vector3(extPointX*(center.x/10) / 2, 0, 0);
		Vector3 offset_y = new Vector3(0, extPointY*(center.y/10) / 2, 0);
		
		for(int j=0; j< _baseObject.transform.childCount; j++)
		{
			Transform imgObj = _baseObject.transform.FindChild(_res + "_"+j);
			Vector3 bufPos = Vector3.zero;
			Vector3 bufScale = new Vector3(10,10,imgObj.transform.localScale.z);//添え字は0から始まるので10は11ピース。
			
			// The column comes from j % 3. Left pieces move left by the half-middle plus half
			// their own width (width/20 at scale 10), for example 15 + 100/20 = 20. Middle pieces
			// scale by extPointX, and right pieces mirror the left ones.
			if (j%3 == 0)
			{
				bufPos -= new Vector3(offset.x + (originalSizeX_left/20), offset.y,  offset.z);
			}
			else if(j%3 == 1)
			{
				bufScale.x *= extPointX;
			}
			else if(j%3 == 2)
			{
				bufPos += new Vector3(offset.x + (originalSizeX_right/20), offset.y,  offset.z);
			}
			
			// The row comes from j / 3 and works the same way vertically: the top row moves up,
			// the middle row stretches, and the bottom row moves down.
			if (j / 3 == 0)
			{
				bufPos += new Vector3(offset_y.x, offset_y.y+(originalSizeY_top/20),  offset_y.z);
			}
			else if(j / 3 == 1)
			{
				bufScale.y *= extPointY;
			}
			else if(j / 3 == 2)
			{
				bufPos -= new Vector3(offset_y.x, offset_y.y+(originalSizeY_botomm/20),  offset_y.z);
			}
			
			imgObj.transform.localPosition = bufPos;
			imgObj.transform.localScale = bufScale;
		}
	}
	
	/// <summary>
	/// Sizes a BoxCollider2D to the laid-out window, reusing an existing collider if there is one.
	/// It does nothing before createObject has run.
	/// </summary>
	protected void addCol2dBox(string _res)
	{
		if(_baseObject == null) { return; }
		
		Vector3 size = Vector3.zero;
		Vector2 col2d = Vector2.zero;
		
		/// 大きさを求める
		for (int j=0; j< _baseObject.transform.childCount; j++)
		{
			Transform imgObj = _baseObject.transform.FindChild(_res + "_"+j);
			SpriteRenderer spriterenderer = imgObj.gameObject.GetComponent<SpriteRenderer>();
			if( spriterenderer != null )
			{
				// A piece without a renderer reuses the previous piece's size.
				size = spriterenderer.bounds.size;
			}
			
			// The height sums the middle column (pieces 1, 4 and 7) and the width sums the middle
			// row (pieces 3, 4 and 5), using world bounds after layout.
			if(j%3 == 1)
			{
				col2d.y += size.y;
			}
			if(j/3 == 1)
			{
				col2d.x += size.x;
			}
		}
		
		// BoxCollider2Dはtransformのpositionを参照して描かれます。
		BoxCollider2D cl2d = _baseObject.GetComponent<BoxCollider2D>();
		if (cl2d == null)
		{
			cl2d = _baseObject.AddComponent<BoxCollider2D>();
		}
		cl2d.size = col2d;
	}
}
