/*
 * Builds a nine-piece window from a prefab and sizes it by placing and scaling its pieces, with an
 * option to switch the pieces' shader. The constructor turns the requested size into stretch
 * factors, createByGroup instantiates the prefab and lays out its indexed children, and
 * setShaderBlack later walks the same children.
 */
using UnityEngine;
using MissionObjectEnum;

public class MissionModelWindow
{
	/// <summary> 直に決め打ちで1セットのサイズ </summary>
	private const float _w = 20;
	private const float _h = 20;
	
	/// <summary> 使用するリソース </summary>
	private const string _res = "window_misson_model_split";
	
	/// <summary> 描画するrootオブジェクト </summary>
	private GameObject _obj;
	
	/// <param name="name">名称</param>
	/// <param name="parent">親のオブジェクト名</param>
	/// <param name="pos">位置</param>
	/// <param name="sizeX">X長</param>
	/// <param name="sizeY">Y長</param>
	public MissionModelWindow(string name, string parent, Vector3 pos, float sizeX, float sizeY)
	{
		// Size left after the two fixed 20-unit end pieces, counted in pieces; sizeX 100 gives
		// (100 - 40) / 20 = 3, while anything under 40 is clamped to 0.
		float scaleX = (sizeX - _w *2) / _w;
		
		// 最小値
		if (scaleX < 0)
			scaleX = 0;
		
		float scaleY = (sizeY - _h *2) / _h;
		
		// 最小値
		if (scaleY < 0)
			scaleY = 0;

		createByGroup(name, parent, pos, scaleX, scaleY);
	}
	
	/// <param name="name">名称</param>
	/// <param name="parent">親のオブジェクト名</param>
	/// <param name="pos">位置</param> 
	/// <param name="scaleX">X長のwindow数</param>
	/// <param name="scaleY">Y長のwindow数</param>
	private void createByGroup(string name, string parent, Vector3 pos, float scaleX, float scaleY)
	{
		
		// スプライトオブジェクト
		MissionSelectObject tool = new MissionSelectObject();
		
		_obj = tool.createPrefab(null, name + "_window", parent, 
			"UI/MissionSelect/"+ _res, pos, new Vector3(1,1,1), Quaternion.Euler(0,0,0));
		
		// Equal to scaleX + 1, the distance from the centre to each side column; scaleX 3 puts
		// side pieces 4 units out.
		Vector3 moveX = new Vector3((scaleX + 1) * 2f / 2f, 0, 0); // 移動量X
		Vector3 moveY = new Vector3(0, (scaleY + 1) * 2f / 2f, 0); // 移動量Y
		
		for (int i = 0; i < _obj.transform.childCount;i++)
		{
			// Index i gives column i % 3 and row i / 3; children missing under that name are
			// skipped, and pieces outside the centre column or row keep the base half-size scale
			// on that axis.
			Transform tr = _obj.transform.FindChild(_res + "_" + i) ;
			
			// 存在しない場合は飛ばす
			if (tr == null)
				continue;
			
			// 加算する値
			Vector3 add = Vector3.zero;
			
			// スケール
			Vector3 scale = new Vector3(_w * 0.5f, _h * 0.5f, tr.transform.localScale.z);
			
			//  位置を計算
			
			// X軸
			if ((i % 3) == (int)partsIndex.partsLeft)
			{
				add -= moveX;
			}
			// 元の位置
			else if ((i % 3) == (int)partsIndex.partsCenter)
			{
				scale.x *= scaleX;
			}
			// 後ろは全部加算
			else if ((i % 3) == (int)partsIndex.partsRight)
			{
				add += moveX;
			}
			
			// Y軸（逆）
			if ((i / 3) == (int)partsIndex.partsLeft)
			{
				// Rows run top to bottom, so the first row moves up by moveY and the last moves
				// down.
				add += moveY;
			}
			// 元の位置
			else if ((i / 3) == (int)partsIndex.partsCenter)
			{
				scale.y *= scaleY;
			}
			// 後ろは全部加算
			else if ((i / 3) == (int)partsIndex.partsRight)
			{
				add -= moveY;
			}

			tr.transform.localPosition = add;
			tr.transform.localScale = scale;
			
		}
	}
	
	/// <summary>
	/// シェーダーをブラックに設定する
	/// </summary>
	public void setShaderBlack()
	{
		if (_obj == null)
			return;
		
		for (int i = 0; i < _obj.transform.childCount; i++)
		{
			Transform tr = _obj.transform.FindChild(_res + "_" + i);
			
			// 存在しない場合は飛ばす
			if (tr == null)
				continue;
			
			// UI側とは別で扱う
			// BumpedDiffuse
			SpriteRenderer spriteRenderer = tr.GetComponent<SpriteRenderer>();
			// Only each piece's shader is swapped, taken from the loaded material; each piece
			// needs a SpriteRenderer.
			spriteRenderer.material.shader = ( Resources.Load( "Materials/ShaderMaterial_BumpedDiffuse" ) as Material ).shader;
		}
	}
}
