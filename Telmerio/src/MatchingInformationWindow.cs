/*
 * Lays out a window built from nine parts in a 3x3 grid, pushing corners and edges outward from
 * the centre and stretching the edge and centre parts to cover the requested width and height.
 */
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// 9分割ウィンドウの大きさ調整
/// </summary>
public class MatchingInformationWindow : MonoBehaviour
{
	// 0	1					|2
	// 3	4(position x y)		|5
	// 6	7					|8
	// ------------------------
	// Obj 左上から順に入れていく
	public GameObject[] PartsObj = new GameObject[8 + 1];

	/// <summary>
	/// ウィンドウサイズを確定していく
	/// </summary>
	/// <param name="width"></param>
	/// <param name="height"></param>
	public void ResizeWindow(float width, float height)
	{
		// ベースの大きさは(0.1f, 0.1f)と考える
		// 0.3fが見た目上の基本縦横の長さという形

		float z_w = width  / 3;
		// A third of each size is the offset from the centre to each outer row or column.
		float z_h   = height / 3;

		// Stretch factor relative to the 0.3 base length; for width 1.5, z_w is 0.5 and scale_w is
		// ((0.5 - 0.3) * 2 + 0.3) / 0.3, about 2.33.
		float scale_w = ((z_w - 0.3f) * 2 + 0.3f) / 0.3f;
		float scale_h   = ((z_h   - 0.3f) * 2 + 0.3f) / 0.3f;

		// Offsets are added to the current local positions, so each call moves the parts further
		// from where the last call left them; corners keep their scale.
		PartsObj[0].transform.localPosition += new Vector3(-z_w, +z_h);
		PartsObj[1].transform.localPosition += new Vector3(+0.0f, +z_h);
		PartsObj[1].transform.localScale = new Vector3(scale_w, 1);
		PartsObj[2].transform.localPosition += new Vector3(+z_w, +z_h);

		PartsObj[3].transform.localPosition += new Vector3(-z_w, +0.0f);
		PartsObj[3].transform.localScale = new Vector3(1, scale_h);
		PartsObj[4].transform.localPosition += new Vector3(+0.0f, +0.0f);
		PartsObj[4].transform.localScale = new Vector3(scale_w, scale_h);	
		PartsObj[5].transform.localPosition += new Vector3(z_w, +0.0f);
		PartsObj[5].transform.localScale = new Vector3(1, scale_h);

		PartsObj[6].transform.localPosition += new Vector3(-z_w, -z_h);
		PartsObj[7].transform.localPosition += new Vector3(+0.0f, -z_h);
		PartsObj[7].transform.localScale = new Vector3(scale_w, 1);
		PartsObj[8].transform.localPosition += new Vector3(z_w, -z_h);

	}
}
