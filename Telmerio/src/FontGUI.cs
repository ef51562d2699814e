using UnityEngine;

public class FontGUI : BaseBehaviour {
	
	
	public TextMesh TxtMesh;
	private float CenterScale_X;
	private float CenterScale_Y;
	/// <summary>
	/// Ratios of the current screen to a 1080x1920 layout, worked out once when the component is
	/// created.
	/// </summary>
	protected float C_Pos_X = Screen.width / 1080.0f;
	protected float C_Pos_Y = Screen.height / 1920.0f;
	protected int SizeWidth = Screen.width;
	protected int SizeHight = Screen.height;
	
	/// <summary>
	/// Every ResultNum overload puts the text at this same z.
	/// </summary>
	const float DefaultTextMeshPos_z = -10.0f;
	/// <summary>
	/// Font size used by the overloads that take no fontscale.
	/// </summary>
	const int DefaultFontScale = 45;

	/// <summary>
	///	点数表示（色とフォントサイズを自分で変更できるやつ）
	/// </summary>
	/// <param name="ScoreNum">スコア</param>
	/// <param name="posX">フォント座標X</param>
    /// <param name="posY">フォント座標Y</param>
	/// <param name="fontscale">フォントサイズ</param>
	/// <param name="fontcolors">フォントカラー</param>
	virtual public void ResultNum (int ScoreNum,float posX, float posY ,int fontscale, Color fontcolors)
	{
		// Sets text, position, size and colour every time, so no setting from an earlier call is
		// kept.
		TxtMesh.text = ScoreNum.ToString ();
		TxtMesh.transform.position = new Vector3 (posX,posY,DefaultTextMeshPos_z);
		TxtMesh.fontSize	= fontscale;
		TxtMesh.color		= fontcolors;
	}
	
	/// <summary>
	///	点数表示（色とフォントサイズが固定のやつ）
	/// </summary>
	/// <param name="ScoreNum">スコア</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	virtual public void ResultNum (int ScoreNum,float posX, float posY)
	{
		TxtMesh.text = ScoreNum.ToString ();
		TxtMesh.transform.position = new Vector3 (posX, posY,DefaultTextMeshPos_z);
		TxtMesh.fontSize	= DefaultFontScale;
		// Overloads without a colour always reset the text to opaque black.
		TxtMesh.color		= new Color(0.0f,0.0f,0.0f);
	}

	/// <summary>
	///	点数表示（色固定,フォントサイズを自分で変更できるやつ）
	/// </summary>
	/// <param name="ScoreNum">スコア</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	virtual public void ResultNum (int ScoreNum,float posX, float posY ,int fontscale)
	{
		TxtMesh.text = ScoreNum.ToString ();
		TxtMesh.transform.position = new Vector3 (posX, posY,DefaultTextMeshPos_z);
		TxtMesh.fontSize	= fontscale;
		TxtMesh.color		= new Color(0.0f,0.0f,0.0f);
	}

	/// <summary>
	///	点数表示（色を自分で変更できるやつ,フォントサイズ固定）
	/// </summary>
	/// <param name="ScoreNum">スコア</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	virtual public void ResultNum (int ScoreNum,float posX, float posY ,Color fontcolors)
	{
		TxtMesh.text = ScoreNum.ToString ();
		TxtMesh.transform.position = new Vector3 (posX, posY,DefaultTextMeshPos_z);
		TxtMesh.fontSize	= DefaultFontScale;
		TxtMesh.color		= fontcolors;
	}

	/// <summary>
	/// 文のみ表示
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	///</summary>
	virtual public void ResultNum (string ScoreString, float posX, float posY)
	{
		// String overloads show the text exactly as given, with no score number added.
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = ScoreString;
		TxtMesh.fontSize	= DefaultFontScale;
		TxtMesh.color		= new Color(0.0f,0.0f,0.0f);
	}

	/// <summary>
	/// 文の表示（フォントサイズを自分で変更できるやつ）
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	/// <param name="fontscale">フォントサイズ</param>
	///</summary>
	virtual public void ResultNum (string ScoreString, float posX, float posY,int fontscale)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = ScoreString;
		TxtMesh.fontSize	= fontscale;
		TxtMesh.color		= new Color(0.0f,0.0f,0.0f);
	}

	/// <summary>
	/// 文の表示（色を自分で変更できるやつ）
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	/// <param name="fontcolors">フォントカラー</param>
	///</summary>
	virtual public void ResultNum (string ScoreString, float posX, float posY, Color fontcolors)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = ScoreString;
		TxtMesh.fontSize	= DefaultFontScale;
		TxtMesh.color		= fontcolors;
	}

	/// <summary>
	///	文と点数表示（フォントは全部自分で指定する）
	/// </summary>
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="scorenum">スコア</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	/// <param name="fontscale">フォントサイズ</param>
	/// <param name="fontcolors">フォントカラー</param>
	virtual public void ResultNum (string scoreString, int scorenum, float posX, float posY,int fontscale, Color fontcolors)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		// Text first, then the score, with no separator: "Score" and 120 show as "Score120".
		TxtMesh.text = scoreString + scorenum.ToString();
		TxtMesh.fontSize = fontscale;
		TxtMesh.color = fontcolors;
	}
	
	/// <summary>
	///	文と点数表示（色とフォントサイズが固定のやつ）
	/// </summary>
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="scorenum">スコア</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	virtual public void ResultNum (string scoreString, int scorenum, float posX, float posY)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = scoreString + scorenum.ToString();
		TxtMesh.fontSize	= DefaultFontScale;
		TxtMesh.color		= new Color(0.0f,0.0f,0.0f);
	}

	/// <summary>
	///	文と点数表示（色固定,フォントサイズを自分で変更できるやつ）
	/// </summary>
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="scorenum">スコア</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	/// <param name="fontscale">フォントサイズ</param>
	virtual public void ResultNum (string scoreString, int scorenum, float posX, float posY,int fontscale)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = scoreString + scorenum.ToString();
		TxtMesh.fontSize	= fontscale;
		TxtMesh.color		= new Color(0.0f,0.0f,0.0f);
	}
	
	/// <summary>
	///	文と点数表示（フォントサイズ固定,色を自分で変更できるやつ）
	/// </summary>
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="scorenum">スコア</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	/// <param name="fontcolors">フォントカラー</param>
	virtual public void ResultNum (string scoreString, int scorenum, float posX, float posY,Color fontcolors)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = scoreString + scorenum.ToString();
		TxtMesh.fontSize = DefaultFontScale;
		TxtMesh.color = fontcolors;
	}

	/// <summary>
	///	点数と文の表示（フォントは全部自分で指定する）
	/// </summary>
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="scorenum">スコア</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	/// <param name="fontscale">フォントサイズ</param>
	/// <param name="fontcolors">フォントカラー</param>
	virtual public void ResultNum (int scorenum, string scoreString, float posX, float posY,int fontscale, Color fontcolors)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		// Score first, then the text: 120 and "pt" show as "120pt".
		TxtMesh.text = scorenum.ToString () + scoreString;
		TxtMesh.fontSize = fontscale;
		TxtMesh.color = fontcolors;
	}
	
	/// <summary>
	///	点数と文の表示（色とフォントサイズが固定のやつ）
	/// </summary>
	/// <param name="scorenum">スコア</param>
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	virtual public void ResultNum (int scorenum, string scoreString, float posX, float posY)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = scorenum.ToString () + scoreString;
		TxtMesh.fontSize	= DefaultFontScale;
		TxtMesh.color		= new Color(0.0f,0.0f,0.0f);
	}

	/// <summary>
	///	点数と文の表示（色が固定,フォントサイズを自分で変更できるやつ）
	/// </summary>
	/// <param name="scorenum">スコア</param>
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	/// <param name="fontscale">フォントサイズ</param>
	virtual public void ResultNum (int scorenum, string scoreString, float posX, float posY,int fontscale)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = scorenum.ToString () + scoreString;
		TxtMesh.fontSize	= fontscale;
		TxtMesh.color		= new Color(0.0f,0.0f,0.0f);
	}

	/// <summary>
	///	点数と文の表示（色を自分で変更できるやつ,フォントサイズ固定）
	/// </summary>
	/// <param name="scorenum">スコア</param>
	/// <param name="scoreString">表示したい文章</param>
	/// <param name="posX">フォント座標X</param>
	/// <param name="posY">フォント座標Y</param>
	/// <param name="fontcolors">フォントカラー</param>
	virtual public void ResultNum (int scorenum, string scoreString, float posX, float posY,Color fontcolors)
	{
		TxtMesh.transform.position = new Vector3 (posX, posY, DefaultTextMeshPos_z);
		TxtMesh.text = scorenum.ToString () + scoreString;
		TxtMesh.fontSize	= DefaultFontScale;
		TxtMesh.color		= fontcolors;
	}
		
	// Use this for initialization
	void Start () {
	}
	
	public override void UpdateMain ()
	{
		
	}
}
