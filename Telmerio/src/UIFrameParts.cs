/*
 * Sets depth, width and visibility of four frame sprites from inspector values. It runs in
 * OnValidate, so results show in the editor when a field changes. All four get FrameSettingDepth
 * as their depth, the two top parts share the width left over by the centre gap, and each pair is
 * shown or hidden by its own flag.
 */
using UnityEngine;

/// <summary>
/// UI全体に表示する上部および下部の額縁を制御する
/// </summary>
public class UIFrameParts : MonoBehaviour 
{
	/// <summary>
	/// 成分表示するデプス
	/// </summary>
	[SerializeField]
	int FrameSettingDepth;
	[SerializeField]
	int FrameSettingAdditionDepth_Top;
	[SerializeField]
	int FrameSettingAdditionDepth_Bottom;
	[SerializeField]
	int ScreenWide = 1280;
	[SerializeField]
	int ScreenHeight = 720;
	[SerializeField]
	int TopFrameCenterSpace;
	[SerializeField]
	bool FrameHide_Top;
	[SerializeField]
	bool FrameHide_Bottom;

	/// <summary>
	/// 成分表示用のパネル配置
	/// </summary>
	[SerializeField]
	UISprite TopFrameParts_Left;
	[SerializeField]
	UISprite TopFrameParts_Right;
	/// <summary>
	/// 成分表示用のパネル配置
	/// </summary>
	[SerializeField]
	UISprite BottomFrameParts_Left;
	[SerializeField]
	UISprite BottomFrameParts_Right;

	/// <summary>
	/// Unity calls OnValidate in the editor when the script loads or an inspector value changes.
	/// Unassigned sprites are skipped when setting depth and width.
	/// </summary>
	void OnValidate()
	{
		// デフォルトのデプスを設定
		if(TopFrameParts_Left != null)
		{
			TopFrameParts_Left.depth = FrameSettingDepth;
		}
		if(TopFrameParts_Right != null)
		{
			TopFrameParts_Right.depth = FrameSettingDepth;
		}

		if(BottomFrameParts_Left != null)
		{
			BottomFrameParts_Left.depth = FrameSettingDepth;
		}
		if(BottomFrameParts_Right != null)
		{
			BottomFrameParts_Right.depth = FrameSettingDepth;
		}
		
		//  幅計算
		//  中央の空きに合わせてサイズを自動算出
		int parts_widthL = Mathf.FloorToInt((ScreenWide - TopFrameCenterSpace) / 2f);

		// With the default width of 1280 and a centre gap of 200, each top part is floor(1080 / 2)
		// = 540 wide. An odd leftover pixel is dropped.
		if(TopFrameParts_Left != null)
		{
			TopFrameParts_Left.width = parts_widthL;
		}
		if(TopFrameParts_Right != null)
		{
			TopFrameParts_Right.width = parts_widthL;
		}
		// 上フレームパーツ配置

		TopFrameParts_Left.gameObject.SetActive(!FrameHide_Top);
		TopFrameParts_Right.gameObject.SetActive(!FrameHide_Top);

		BottomFrameParts_Left.gameObject.SetActive(!FrameHide_Bottom);
		BottomFrameParts_Right.gameObject.SetActive(!FrameHide_Bottom);
	}
	
	void Awake()
	{

	}

	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

}
