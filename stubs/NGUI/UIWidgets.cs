// Replacement of the NGUI UI toolkit: rects, widgets, labels, sprites, textures and atlases.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public virtual float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// The nearest rect above this one in the hierarchy.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect[] rects = t.GetComponents<UIRect>();
				if (rects.Length > 0) return rects[0];
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnHeight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] int mDepth;
	[SerializeField] AspectRatioSource mKeep = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Mathf.Max(2, value);
			if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = Mathf.Max(2, Mathf.RoundToInt(mHeight * aspectRatio));
		}
	}

	public AspectRatioSource keepAspectRatio
	{
		get { return mKeep; }
		set
		{
			mKeep = value;
			if (value != AspectRatioSource.Free && mHeight > 0) aspectRatio = (float)mWidth / mHeight;
		}
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	// Where the pivot sits inside the rect: (0,0) bottom-left to (1,1) top-right.
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	public void SetRect(float x, float y, float width, float height)
	{
		Vector2 po = pivotOffset;
		this.width = Mathf.RoundToInt(width);
		this.height = Mathf.RoundToInt(height);
		transform.localPosition = new Vector3(x + po.x * width, y + po.y * height, transform.localPosition.z);
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ResizeFreely }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] NGUIText.Alignment mAlignment;
	[SerializeField] Overflow mOverflow;
	[SerializeField] bool mMultiline = true;
	[SerializeField] int mSpacingY;
	[SerializeField] Font mTrueTypeFont;

	public string text { get { return mText; } set { mText = value ?? ""; if (overflowMethod == Overflow.ResizeFreely) AssumeNaturalSize(); } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(0, value); } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
	public bool multiLine { get { return mMultiline; } set { mMultiline = value; } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }

	// Size of the text as printed with a blank font: each character a square of the font size.
	Vector2 printedSize
	{
		get
		{
			string[] lines = multiLine ? mText.Split('\n') : new[] { mText.Replace("\n", " ") };
			int longest = 0;
			foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
			return new Vector2(longest * mFontSize, lines.Length * mFontSize + (lines.Length - 1) * spacingY);
		}
	}

	public void ProcessText()
	{
		// ShrinkContent does nothing here, where NGUI scales the text down to fit the widget.
		if (overflowMethod == Overflow.ResizeFreely) AssumeNaturalSize();
	}

	public void AssumeNaturalSize()
	{
		Vector2 s = printedSize;
		width = Mathf.RoundToInt(s.x);
		height = Mathf.RoundToInt(s.y);
	}

	public override void MakePixelPerfect() { AssumeNaturalSize(); base.MakePixelPerfect(); }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced }

	[SerializeField] Type mType = Type.Simple;

	public Type type { get { return mType; } set { mType = value; } }
}

public class UISpriteData
{
	public string name = "";
	public int width, height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	// Atlases here hold no image: a sprite not listed yet is answered by a blank entry, kept.
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		// Unlike NGUI, whose GetSprite returns null for a name not in the list, this adds the
		// blank entry, so UISpriteAnimation later finds it as well.
		foreach (UISpriteData s in spriteList) if (s.name == name) return s;
		UISpriteData blank = new UISpriteData { name = name };
		spriteList.Add(blank);
		return blank;
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public override void MakePixelPerfect()
	{
		UISpriteData sd = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sd != null && sd.width > 0 && sd.height > 0) { width = sd.width; height = sd.height; }
		base.MakePixelPerfect();
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	public bool fixedAspect;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Shader shader { get { return mShader; } set { mShader = value; } }

	public override void MakePixelPerfect()
	{
		if (mTexture != null && mTexture.width > 0 && mTexture.height > 0) { width = mTexture.width; height = mTexture.height; }
		base.MakePixelPerfect();
	}
}

// Shows the atlas sprites whose names start with namePrefix one after the other.
public class UISpriteAnimation : MonoBehaviour
{
	/// <summary>
	/// Fixed at 30 here, where NGUI lets framesPerSecond be set. This stub also always loops.
	/// </summary>
	const int framesPerSecond = 30;
	[SerializeField] string mPrefix = "";
	List<string> mNames = new List<string>();
	UISprite mSprite;
	float mDelta;
	int mIndex;

	public string namePrefix { get { return mPrefix; } set { mPrefix = value ?? ""; RebuildSpriteList(); } }

	void Start() { RebuildSpriteList(); }

	void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mNames.Clear();
		mIndex = 0;
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData s in mSprite.atlas.spriteList) if (s.name.StartsWith(mPrefix)) mNames.Add(s.name);
		mNames.Sort();
	}

	void Update()
	{
		if (mNames.Count < 2) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= mNames.Count) mIndex = 0;
			mSprite.spriteName = mNames[mIndex];
		}
	}
}
