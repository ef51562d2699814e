/*
 * Sets a GameObject's sprite from a sheet under Resources. It loads all sprites at the folder plus
 * name and picks the one whose name equals the file name.
 */
using UnityEngine;

public static class SpriteObjct
{
	/// <summary>
	/// These fields are static and shared by all calls; each call overwrites them.
	/// </summary>
	private static SpriteRenderer sr;//画像描画用のクラス
	private static Sprite sp;//画像パス代入用
	private static Sprite[] sprites;//画像内に複数の画像があるとき利用
	
	//リソースフォルダの中の画像一覧ディレクトリパス
	public static string[] ResourcesList = new string[] { "Textures/Config/", 
	                                                      "Textures/Mechabonica/", 
	                                                      "Textures/Result/",
	                                                      "Textures/Island/",
	                                                      "Textures/MissionSelect/",
	                                                      "Textures/newUIPartsImages/",
	                                                      "Textures/Number/Sign/",//サイン
	};
	
	public static void SpriteMover( short resorcetype, string ResorceName, bool addflag, GameObject obje)
	{
		//画像の取得
		sprites = Resources.LoadAll<Sprite>(ResourcesList[(int)resorcetype] + ResorceName);
        // If no sprite has exactly that name, Find returns null and the renderer gets no sprite.
        sp = System.Array.Find(sprites, sprite => sprite.name.Equals(ResorceName));
		
		//画像描画用にコンポーネントを追加
		if(addflag == true )
		{
			// With addflag set, a new SpriteRenderer is added; otherwise the existing one is
			// reused.
			sr = obje.AddComponent<SpriteRenderer>();
		}
		else
		{
			sr = obje.GetComponent<SpriteRenderer>();
		}
		//画像を板タイプに設定
		sr.sprite = sp;
	}
}
