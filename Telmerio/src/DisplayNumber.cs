/*
 * Draws a number as a row of atlas sprites, one per character of its text form. A SetViewNumber
 * overload stores the value's string and calls UpdateViewNumber. That method reuses or grows a
 * pool of child UISprites and gives each character a digit, dot or minus sprite sized by
 * GetSpriteSize. It lays them out left to right with PutOn pixels of overlap, then shifts the
 * whole row by Anchor. Sizes come either from the atlas or from Vector2 fields set in the
 * inspector or by Initialize, so those must be set before a value is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DisplayNumber : MonoBehaviour
{
    public enum ViewAnchor
    {
        Left,
        Center,
        Right
    };

    // NumberSetのPrefix
    [SerializeField]
    private UIAtlas ViewNumberSetAtlus = null;
    [SerializeField]
    private string NumberSpritePrefix = null;
    [SerializeField]
    private string DotSpriteName = null;
    [SerializeField]
    private string MinusSpriteNamel = null;
	[SerializeField] // スプライトサイズを指定
	private Vector2 NumberSpriteSize = Vector2.zero;
	[SerializeField] // スプライトサイズを指定
	private Vector2 DotSpriteSize = Vector2.zero;
	[SerializeField] // スプライトサイズを指定
	private Vector2 MinusSpriteSize = Vector2.zero;
    [SerializeField]
    private ViewAnchor Anchor;
	/// <summary>
	/// Pixels by which each character after the first is pulled left toward its neighbour; the
	/// total width used for anchoring shrinks by the same amount per character.
	/// </summary>
	[SerializeField]
	private float PutOn;

    /// <summary>
    /// Text form of the last value set; UpdateViewNumber draws one sprite per character of it.
    /// </summary>
    private string SettingNumber;

    /// <summary>
    /// Pool of child sprites; it only grows, and sprites past the current text length are
    /// deactivated rather than destroyed.
    /// </summary>
    List<UISprite>  CreatedSprites = new List<UISprite>();

    #region NormalFunction
    /// <summary>
    /// 数字画像セット、数字の型からUIスプライト生成
    /// </summary>
    /// <param name="value"></param>
    public void SetViewNumber(short value)
    {
        this.SettingNumber = value.ToString();

        //画像更新
        this.UpdateViewNumber();
    }

    public void SetViewNumber(ushort value)
    {
        this.SettingNumber = value.ToString();

        //画像更新
        this.UpdateViewNumber();
    }

    public void SetViewNumber(int value)
    {
        this.SettingNumber = value.ToString();

        //画像更新
        this.UpdateViewNumber();
    }

    public void SetViewNumber(uint value)
    {
        this.SettingNumber = value.ToString();

        //画像更新
        this.UpdateViewNumber();
    }
    public void SetViewNumber(long value)
    {
        this.SettingNumber = value.ToString();

        //画像更新
        this.UpdateViewNumber();
    }

    public void SetViewNumber(ulong value)
    {
        this.SettingNumber = value.ToString();

        //画像更新
        this.UpdateViewNumber();
    }

    public void SetViewNumber(float value)
    {
        // Invariant culture keeps the decimal separator as '.', which UpdateViewNumber maps to the
        // dot sprite; a ',' separator would fall into the digit branch.
        this.SettingNumber = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        //画像更新
        this.UpdateViewNumber();
    }


    /// <summary>
    /// ナンバースプライトセット初期化。
    /// </summary>
    /// <param name="atlus"></param>
    /// <param name="numberPrefix"></param>
    /// <param name="dotSpriteName"></param>
    /// <param name="minusSpriteName"></param>
    /// <param name="anchor">起点・終点・中間</param>
    /// <param name="numberSpriteSize"></param>
    /// <param name="dotSpriteSize"></param>
    /// <param name="minusSpriteSize"></param>
    public void Initialize(UIAtlas atlus,string numberPrefix, string dotSpriteName = "", string minusSpriteName = "", ViewAnchor anchor = ViewAnchor.Center,
        Vector2? numberSpriteSize = null, Vector2? dotSpriteSize = null, Vector2? minusSpriteSize = null)
    {
        this.ViewNumberSetAtlus = atlus;
        this.NumberSpritePrefix = numberPrefix;
        this.DotSpriteName = dotSpriteName;
        this.MinusSpriteNamel = minusSpriteName;
        this.Anchor = anchor;
        // A missing size becomes Vector2.zero, which GetSpriteSize treats as "read width and
        // height from the atlas sprite".
        this.NumberSpriteSize = numberSpriteSize.HasValue ? numberSpriteSize.Value : Vector2.zero;
        this.DotSpriteSize = dotSpriteSize.HasValue ? dotSpriteSize.Value : Vector2.zero;
        this.MinusSpriteSize = minusSpriteSize.HasValue ? minusSpriteSize.Value : Vector2.zero;
    }

    #endregion

    #region PrivateFunction

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 数字画像セット、実際のスプライト生成、画面描画。
    /// </summary>
    private void UpdateViewNumber()
    {
        //生成が必要な場合生成
        char[] c = this.SettingNumber.ToCharArray();
        CmnSystem.DebugLog(0, "UpdateViewNum Length:" + c.Length + " Num:" + this.SettingNumber);

        // New sprites are created only for the shortfall: going from "12" to "1234" adds two, and
        // each starts as the '0' digit until the loop below renames it.
        if (this.CreatedSprites.Count < c.Length)
        {
            int createNum = c.Length - this.CreatedSprites.Count;

            for (int i = 0; i < createNum; ++i)
            {
                UISprite numberSprite = new GameObject().AddComponent<UISprite>();
                // Named by pool index, giving sprite_0, sprite_1 and so on in creation order.
                numberSprite.gameObject.name = "sprite_" + this.CreatedSprites.Count;
                numberSprite.gameObject.transform.parent = this.gameObject.transform;
                numberSprite.transform.localPosition = new Vector3(0, 0, 0);
                numberSprite.transform.localScale = new Vector3(1, 1, 1);
                numberSprite.transform.localEulerAngles = Vector3.zero;
                numberSprite.atlas = this.ViewNumberSetAtlus;
                numberSprite.spriteName = this.NumberSpritePrefix + "0";

                //利用スプライトリストに追加
                this.CreatedSprites.Add(numberSprite);
            }
        }

        //全体の幅
        float wide = 0f;

        // Each active sprite is placed half the previous character's width plus half its own to
        // the right of the previous sprite, so neighbouring centres are spaced by their widths.
        // wide adds every width except the first, which equals the distance from the first centre
        // to the last when all widths are equal. For "123" with 20-pixel digits the centres land
        // at 0, 20 and 40, and wide is 40.
        for (int i = 0; i < this.CreatedSprites.Count; ++i)
        {
            if (c.Length <= i)
            {
                this.CreatedSprites[i].gameObject.SetActive(false);
                continue;
            }

            // The position reset below is needed because the anchor offsets at the end are added
            // onto existing positions and would otherwise pile up across calls.
            this.CreatedSprites[i].gameObject.SetActive(true);

            //ポジションリセット
            CreatedSprites[i].transform.localPosition = Vector3.zero;

            //仮宣言
            int spriteWide = 0;
            int spriteHeight = 0;

            //スプライト情報取得
	        GetSpriteSize(c[i], out spriteWide, out spriteHeight);
            
            //画像セット
            //小数点
            if (c[i] == '.')
                this.CreatedSprites[i].spriteName = this.DotSpriteName;
            //負数記号
            else if (c[i] == '-')
                this.CreatedSprites[i].spriteName = this.MinusSpriteNamel;
            //数値
            else
                this.CreatedSprites[i].spriteName = this.NumberSpritePrefix + c[i];

            // Width and height come from GetSpriteSize, so configured sizes override the atlas
            // sprite's own dimensions.
            this.CreatedSprites[i].width = spriteWide;
            this.CreatedSprites[i].height = spriteHeight;
            //最初のスプライトはスキップ
            if (i == 0)
                continue;

            //１個前の幅
            int beforeWide = 0;
            int beforeHeight = 0;

            //スプライト情報取得
            this.GetSpriteSize(c[i - 1], out beforeWide, out beforeHeight);

            //全体の幅を加算
            wide += spriteWide;

            //１つ前のスプライトの位置と幅と今のスプライトの幅を考慮して移動
            CreatedSprites[i].transform.localPosition = CreatedSprites[i - 1].transform.localPosition + new Vector3(beforeWide / 2f + spriteWide / 2f, 0, 0);
        }


		//詰める処理
		for (int i = 0; i < this.CreatedSprites.Count; ++i)
		{
			// Sprite i moves left by PutOn times i, so every gap shrinks by the same amount. With
			// PutOn 2 the "123" row becomes 0, 18 and 36, and wide drops to 36. Index 0 and
			// inactive sprites are left alone.
			if (i == 0 || c.Length <= i) continue;
			
			//PutOnピクセルづづ戻す
			CreatedSprites[i].transform.localPosition -= new Vector3(PutOn * i, 0, 0);
			wide -= PutOn;
		}



        //センタリングであったら全部の量をはかって半分位置補正
        if (Anchor == ViewAnchor.Center)
        {
            // Shifting every sprite left by half of wide puts the midpoint between the first and
            // last centres at the origin: 0, 18, 36 becomes -18, 0, 18.
            foreach (UISprite sprite in CreatedSprites)
            {
                sprite.transform.localPosition -= new Vector3(wide / 2f, 0, 0);
            }
        }


        //左詰の場合ひとつの数字スプライトの幅から半分移動
        if (Anchor == ViewAnchor.Left)
        {
            //仮定義
            int myWide;

            //サイズセット済みならスプライト情報から取得しない
            if (this.NumberSpriteSize == Vector2.zero)
                myWide = (int)ViewNumberSetAtlus.GetSprite(CreatedSprites[0].spriteName).width;
            else
                myWide = (int)this.NumberSpriteSize.x;

            // Adding half the first sprite's width puts the row's left edge at the origin. That
            // width is the first sprite's atlas width when NumberSpriteSize is unset, otherwise
            // NumberSpriteSize.x.
            foreach (UISprite sprite in this.CreatedSprites)
            {
                sprite.transform.localPosition += new Vector3(myWide / 2f, 0, 0);
            }
        }


        //右詰の場合ひとつの数字スプライトの幅から半分位置補正
        if (this.Anchor == ViewAnchor.Right)
        {
            //仮定義
            int myWide;

            //サイズセット済みならスプライト情報から取得しない
            if (this.NumberSpriteSize == Vector2.zero)
                myWide = (int)ViewNumberSetAtlus.GetSprite(CreatedSprites[c.Length - 1].spriteName).width;
            else
                myWide = (int)this.NumberSpriteSize.x;

            // Subtracting wide plus half the last sprite's width puts the last character's right
            // edge at the origin: with "123" at 20 pixels, 40 - 40 - 10 leaves the last centre at
            // -10.
            foreach (UISprite sprite in this.CreatedSprites)
            {
                sprite.transform.localPosition -= new Vector3(wide + myWide / 2f, 0, 0);
            }
        }

    }

    /// <summary>
    /// スプライトの大きさを渡した変数に代入。
    /// </summary>
    /// <param name="check"></param>
    /// <param name="wide"></param>
    /// <param name="height"></param>
    private void GetSpriteSize(char check, out int wide, out int height)
    {

        // A zero size field means the atlas sprite's own dimensions are used; digits look up
        // NumberSpritePrefix followed by the character, so prefix "num_" and '7' reads "num_7".
        if (check == '.')
        {
            wide = this.DotSpriteSize == Vector2.zero ? (int)ViewNumberSetAtlus.GetSprite(DotSpriteName).width : (int)this.DotSpriteSize.x;
            height = this.DotSpriteSize == Vector2.zero ? (int)ViewNumberSetAtlus.GetSprite(DotSpriteName).height : (int)this.DotSpriteSize.y;
        }
        else if (check == '-')
        {
            wide = this.MinusSpriteSize == Vector2.zero ? (int)ViewNumberSetAtlus.GetSprite(MinusSpriteNamel).width : (int)this.MinusSpriteSize.x;
            height = this.MinusSpriteSize == Vector2.zero ? (int)ViewNumberSetAtlus.GetSprite(MinusSpriteNamel).height : (int)this.MinusSpriteSize.y;
        }
        else
        {
            wide = this.NumberSpriteSize == Vector2.zero ? (int)ViewNumberSetAtlus.GetSprite(NumberSpritePrefix + check).width : (int)this.NumberSpriteSize.x;
            height = this.NumberSpriteSize == Vector2.zero ? (int)ViewNumberSetAtlus.GetSprite(NumberSpritePrefix + check).height : (int)this.NumberSpriteSize.y;
        }
    }

    #endregion
}
