/*
 * Builds a vertical list of labelled stat rows out of NGUI widgets placed under this object.
 * writePosition is a cursor that starts at the top-left corner of the UIWidget's area. Each
 * SetDisplayText call adds one row at the cursor and then moves the cursor down. Integer values
 * are drawn with TelmerioUtil digit or star graphics, and any other value becomes a right-aligned
 * text label. setPlayerInformation and setPlayerEvolutionParams reset the cursor with Init and
 * then add their rows in a fixed order. Static helpers turn a parameter into a rank letter and
 * format before/after strings with colour codes.
 */
using UnityEngine;
using System;

public class PlayerInfoController : MonoBehaviour
{
	// ゲームオブジェクトネーム
	private const string KEY_GAMEOBJECT_NAME = "key";
	private const string VALUE_GAMEOBJECT_NAME = "value";
	
	// フォント種類
	[SerializeField] private Font fontReference;
	// 現在の文字書き込み座標(アンカーUpperLeft)
	private Vector2 writePosition;
	// UIサイズ
	private Vector2 writeSize;
	// 文字のサイズ
	[SerializeField] private int fontSize = 24;
	// 1行における次の文字を表示しない端からの余白の大きさ
	[SerializeField] private float widthMargin = 10;
	// KEYの文字色
	[SerializeField] private Color keyColor = Color.white;
	// VALUEの文字色
	[SerializeField] private Color valueColor = Color.white;
	// 揃える方向を表すenum
	private enum FONT_ALIGN                 { LEFT = -1, CENTER = 0, RIGHT = 1 }

	/// <summary>
	/// DestroyPopupWindow calls this just before destroying the object; when it is null nothing is
	/// called.
	/// </summary>
	public Action closeCallback         = null;

	// UIの初期化
	void Awake()
	{
		// writeSize has to be set before Init, because Init derives the start corner from it.
		// Awake fails if this object has no UIWidget.
		writeSize     = this.GetComponent<UIWidget>().localSize;
		Init();
	}

	// UIの初期化
	public void Init()
	{
		// Local coordinates are centred, so the top-left is (-w/2, h/2). For example, a 600x400
		// widget with margin 10 starts at (-290, 190). Only the cursor is reset; rows added
		// earlier stay in place.
		writePosition = new Vector2(-writeSize.x * 0.5f + widthMargin, writeSize.y * 0.5f -10);
	}

	// 開放
	public void OnDestroy()
	{		
		// Destroys children and grandchildren. Object.Destroy takes effect after the current
		// frame, so the transforms can still be enumerated inside the loop.
		foreach (Transform child in this.gameObject.transform)
		{
			foreach (Transform child2 in child)
			{
				GameObject.Destroy(child2.gameObject);
			}
			GameObject.Destroy(child.gameObject);
		}
		
	}
	
	// テキストの描画
	// key   KEYの文字列
	// value VALUEの文字列
	public void SetDisplayText(string key, string value = "", string value2 = "", bool drawstar = false)
	{
		// キーの文字列
		UILabel label = NGUITools.AddChild(this.gameObject).AddComponent<UILabel>();
		// The key label is anchored top-left at the cursor. Its depth is one above this widget, so
		// it draws in front of the background.
		label.trueTypeFont = Resources.Load<Font>("Font/mplus-2m-medium");
		label.fontSize  = fontSize;
		label.color = keyColor;
		label.pivot = UIWidget.Pivot.TopLeft;
		label.text = key;
		label.depth = this.gameObject.GetComponent<UIWidget>().depth + 1;
		// AssumeNaturalSize sizes the label to its text, so localSize.y is the row height used
		// later to move the cursor down.
		label.AssumeNaturalSize();
		label.gameObject.transform.localPosition = new Vector3(writePosition.x, writePosition.y);
		label.gameObject.transform.localScale = Vector3.one;
		label.name = KEY_GAMEOBJECT_NAME;
		// Only the special-weapon row moves the cursor right after its key, which puts its value
		// on the next line. Every other row puts key and value on the same line.
		if(key == Localization.Get("SPECIAL_WEAPON_IMPACT"))
		{
			writePosition.y -= label.localSize.y;
		}
		
		// 値を表す文字列 数値か文字列かで文字色を判別
		int _v;
		// Parsing chooses the layout. An integer string, negatives included, goes to the graphic
		// branch. Anything else, such as "", "-" or formatted text, goes to the text-label branch,
		// and there value2 is ignored.
		if(Int32.TryParse(value, out _v))
		{
			int _labelWidth = 24;
			int backupSize = 0;
			
			// backupSize moves the first number left to leave space at the right edge for the
			// second value and its decorations.
			if(value2 != string.Empty)
			{
				if(Localization.Get("LEVEL_LEVELMAX") == key)
				{
					// Log10 is undefined for 0 and negatives, so the value is taken as at least 1
					// here. int.Parse throws if it is not numeric.
					int keta2 = (int)Mathf.Log10(Mathf.Max(1, int.Parse(value2)))+1;
					// On the level row the space is the digit count times 24 plus 80 for the slash
					// and MAX sprites. For example, "50" gives Log10 = 1.69, so 2 digits and
					// 2*24+80 = 128.
					backupSize = keta2*24 + 80;
				}
				else
				{
					int keta2 = (int)Mathf.Log10(Mathf.Max(1, int.Parse(value2)))+1;
					// Other rows reserve the digits plus 24 for the arrows. For example, "350"
					// gives 3 digits, so 3*24+24 = 96.
					backupSize = keta2*24 + 24;
				}
			}
			GameObject parent;
			// With drawstar, _v star icons are drawn instead of digits. Both kinds are placed at
			// the right edge minus margin minus backupSize, on the current row height.
			if(drawstar == false)
				parent = TelmerioUtil.Instance.drawGraphicFontNumber(_v,NGUITools.AddChild(this.gameObject), new Vector3(writeSize.x*0.5f - widthMargin - backupSize,writePosition.y), _labelWidth,1,-14,0);
			else
				parent = TelmerioUtil.Instance.drawStar(_v,NGUITools.AddChild(this.gameObject), new Vector3(writeSize.x*0.5f - widthMargin - backupSize,writePosition.y), _labelWidth-2,1,-4,4);
		
			parent.name = VALUE_GAMEOBJECT_NAME;
			// vs_level
			if(value2 != string.Empty)
			{
			
			// The depth comes from this widget, or from the parent's widget when this object has
			// none. Every sprite added below uses one more than that.
			int _depth = 0;
			UIWidget widget = this.gameObject.GetComponent<UIWidget>();
			if(widget == null)
			{	widget =  this.gameObject.transform.parent.GetComponent<UIWidget>();}
			_depth = widget.depth + 1;
			
			// The level row shows "current / MAX" sprites after the first number. Every other
			// paired row shows three arrows pointing at the second number.
			if(Localization.Get("LEVEL_LEVELMAX") == key)
			{// "/"追加
				UISprite _slash = NGUITools.AddChild(this.gameObject).AddComponent<UISprite>();
				_slash.atlas = Resources.Load<UIAtlas>("Atlas/Common/Font");
				_slash.spriteName = "param_slash";
				_slash.MakePixelPerfect();
				_slash.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				_slash.height    = _labelWidth;
				
				// Offsets are measured from the same x base as the first number, so the sprites
				// sit in the space backupSize reserved.
				_slash.gameObject.transform.localPosition = new Vector3(writeSize.x*0.5f - widthMargin - backupSize+6, writePosition.y-12);
				_slash.depth      = _depth;
				_slash.name = "slash";
				
				// "MAX"追加
				UISprite _max = NGUITools.AddChild(this.gameObject).AddComponent<UISprite>();
				_max.atlas = Resources.Load<UIAtlas>("Atlas/Common/Font");
				_max.spriteName = "param_max";
				_max.MakePixelPerfect();
				_max.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				_max.height    = _labelWidth-4;
				
				_max.gameObject.transform.localPosition = new Vector3(writeSize.x*0.5f - widthMargin - backupSize+40, writePosition.y-14);
				_max.depth      = _depth;
				_max.name = "max";
				
			}
			else
			{// 矢印追加
				GameObject arrowParent = NGUITools.AddChild(this.gameObject);
				
				// Three arrows sit 8 units apart. Each one loops its alpha from 0.5 to 1, with
				// delays of 0, 0.2 and 0.4 seconds, so they pulse one after another.
				for(int i = 0; i < 3;i++)
				{
					GameObject obj = new GameObject("arrow"+i);
					obj.transform.parent = arrowParent.transform;
					
					UISprite _arrow = obj.AddComponent<UISprite>();
					_arrow.atlas = Resources.Load<UIAtlas>("Atlas/Common/GUI");
					_arrow.spriteName = "param_arrow";
					_arrow.MakePixelPerfect();
					_arrow.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
					_arrow.height    = 12;
					_arrow.depth      = _depth;
					
					obj.transform.localPosition = new Vector3(writeSize.x*0.5f - widthMargin - backupSize+8*i, writePosition.y-12);
					TweenAlpha twa = obj.AddComponent<TweenAlpha>();
					twa.from = 0.5f;
					twa.to = 1f;
					twa.style = UITweener.Style.Loop;
					twa.delay = 0.2f*i;
				}
				// Arrow positions are relative to arrowParent, so keeping it at the origin lines
				// them up with the rest of the row.
				arrowParent.transform.localPosition = Vector3.zero;
			}
			
			
			// The colour type goes to the second number. It is 0 when the values are equal and
			// always 0 on the level row; it is 1 when value < value2 and 2 when value > value2.
			// For example, 120 then 150 gives 1.
			int _colorType = 0;
			
			if(Localization.Get("LEVEL_LEVELMAX") != key)
			{
				if(int.Parse(value) < int.Parse(value2))
				{
					_colorType = 1;// 成長する
				}
				else if(int.Parse(value) > int.Parse(value2))
				{
					_colorType = 2;// 限界突破する
				}
			}
				GameObject parent2 ;
			
				// The second number is right-aligned at the edge with no backupSize, so it fills
				// the space reserved to the right of the first number.
				parent2 = TelmerioUtil.Instance.drawGraphicFontNumber(int.Parse(value2),NGUITools.AddChild(this.gameObject), new Vector3(writeSize.x*0.5f - widthMargin,writePosition.y), _labelWidth,1,-14,_colorType);
			
			
			parent2.name = "value_2";
			}
			// Numeric rows move down by the key label's height, so a row whose key is empty moves
			// by the height of empty text.
			writePosition.y -= label.localSize.y;
		}
		else
		{
			// 値の文字列
			UILabel value_label = NGUITools.AddChild(this.gameObject).AddComponent<UILabel>();
			value_label.trueTypeFont = Resources.Load<Font>("Font/mplus-2m-medium");
			value_label.fontSize  = fontSize;
			value_label.color = valueColor;
			value_label.pivot = UIWidget.Pivot.TopRight;
			value_label.text = value;
			value_label.depth = this.gameObject.GetComponent<UIWidget>().depth + 1;
			value_label.overflowMethod = UILabel.Overflow.ShrinkContent;
			value_label.width = (int)(writeSize.x - widthMargin);
			value_label.height = fontSize+1;
			value_label.multiLine = false;
			value_label.ProcessText();
			value_label.gameObject.transform.localPosition = new Vector3(writeSize.x*0.5f - widthMargin, writePosition.y);
			value_label.gameObject.transform.localScale = Vector3.one;
			value_label.name = VALUE_GAMEOBJECT_NAME;
			// Text rows move down by the value label's height.
			writePosition.y -= value_label.localSize.y;
		}
	}

	/// <summary>
	/// Rows are laid out top to bottom in call order, so the order of these calls is the on-screen
	/// order. Init only moves the cursor back to the top.
	/// </summary>
	public void setPlayerInformation(HangarUserPlayerData playerInfo)
	{
		Init();

		// With no name, every row shows "-". The star row becomes an empty text row, and no skill
		// detail rows are added.
		if(string.IsNullOrEmpty(playerInfo.name) == true)
		{
			SetDisplayText(Localization.Get("TELMERIO_NAME")         , "-",  string.Empty,false);
			SetDisplayText(Localization.Get("TELMERIO_MODEL")        , "-",  string.Empty,false);
			SetDisplayText(Localization.Get("TELMERIO_TYPE")         , "-",  string.Empty,false);
			
			// An empty key with an empty value fails to parse and adds an empty text label, which
			// only spaces the rows apart.
			SetDisplayText(string.Empty                           ,string.Empty,string.Empty,false);
			
			SetDisplayText(Localization.Get("LEVEL_LEVELMAX")     ,"-",string.Empty,false);
			SetDisplayText(Localization.Get("NEXT_LV_EXP")        ,"-",string.Empty,false);
			
			SetDisplayText(Localization.Get("MAX_HP")             ,"-",string.Empty,false);
			SetDisplayText(Localization.Get("MAX_SPEED")          ,"-",string.Empty,false);
			
			SetDisplayText(Localization.Get("ATK")                ,string.Empty,string.Empty,false);
			SetDisplayText(" "+Localization.Get("SHORTRANGE_ATK") ,"-",string.Empty,false);
			SetDisplayText(" "+Localization.Get("SHOOTING_ATK")   ,"-",string.Empty,false);
			SetDisplayText(Localization.Get("DEF")                ,"-",string.Empty,false);
			
			SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT") ,"-",string.Empty,false);
		}
		else
		{
			// The name is split on ';' into name, model and type. For example, "X ;Y" gives "X",
			// then "Y", then "-" for the type. Only the first part is trimmed.
			string[] spStr = playerInfo.name.Split(';');
			spStr[0] = spStr[0].Trim();// 前後の空白を消す
			SetDisplayText(Localization.Get("TELMERIO_NAME")         ,spStr.Length > 0 ? spStr[0] : "-",  string.Empty,false);
			SetDisplayText(Localization.Get("TELMERIO_MODEL")        ,spStr.Length > 1 ? spStr[1] : "-",  string.Empty,false);
			SetDisplayText(Localization.Get("TELMERIO_TYPE")         ,spStr.Length > 2 ? spStr[2] : "-",  string.Empty,false);
			
			// The star count is numeric, so it takes the graphic branch with drawstar and shows
			// that many stars.
			SetDisplayText(string.Empty                           ,playerInfo.star.ToString(),string.Empty,true);
			
			// value2 carries level_max. It is only drawn if the formatted current-level string
			// parses as an integer.
			SetDisplayText(Localization.Get("LEVEL_LEVELMAX"),string.Format(Localization.Get("EVOLUTION_MATERIAL_INFO"),playerInfo.level),playerInfo.level_max.ToString(),false);
			SetDisplayText(Localization.Get("NEXT_LV_EXP"),playerInfo.to_next_level,string.Empty,false);
			
			SetDisplayText(Localization.Get("MAX_HP"),playerInfo.life.ToString(),string.Empty,false);
			// Speed is top_speed*30*60*60/1000, floored, halved, then rounded up. For example,
			// 0.51 gives 55.08, then 55, then 27.5, then 28.
			SetDisplayText(Localization.Get("MAX_SPEED"), string.Format(Localization.Get("SPEED_FORMAT"),Mathf.CeilToInt(Mathf.Floor(playerInfo.top_speed * 30f * 60f * 60f / 1000f) * 0.5f)),string.Empty,false);
			
			SetDisplayText(Localization.Get("ATK")                ,string.Empty,string.Empty,false);
			SetDisplayText(" "+Localization.Get("SHORTRANGE_ATK") ,playerInfo.atk.ToString(),string.Empty,false);
			SetDisplayText(" "+Localization.Get("SHOOTING_ATK")   ,playerInfo.shot_atk.ToString(),string.Empty,false);
			SetDisplayText(Localization.Get("DEF")                ,playerInfo.def.ToString(),string.Empty,false);
			
			SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT"),playerInfo.skill.info,string.Empty,false);
			
			// Skill types 1 to 5 add one or two detail rows; any other type adds none.
			if(playerInfo.skill.type == 1)
			{
				SetDisplayText(Localization.Get("SPECIAL_WEAPON_DAMAGE_NUM"),"dammy",string.Empty,false);
			}
			else if(playerInfo.skill.type == 2)
			{
				SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT_TIME"),string.Format(Localization.Get("SECOND_FORMAT"),"dammy"),string.Empty,false);
			}
			else if(playerInfo.skill.type == 3)
			{
				SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT_TIME"),string.Format(Localization.Get("SECOND_FORMAT"),"dammy"),string.Empty,false);
				SetDisplayText(Localization.Get("ATTACK_PAR_UPGRADE"),string.Format(Localization.Get("PAR_FORMAT"),"dammy"),string.Empty,false);
			}
			else if(playerInfo.skill.type == 4)
			{
				SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT_TIME"),string.Format(Localization.Get("SECOND_FORMAT"),"dammy"),string.Empty,false);
				SetDisplayText(Localization.Get("DEF_PAR_UPGRADE"),string.Format(Localization.Get("PAR_FORMAT"),"dammy"),string.Empty,false);
			}
			else if(playerInfo.skill.type == 5)
			{
				SetDisplayText(Localization.Get("SPECIAL_WEAPON_CURE_NUM"),"dammy",string.Empty,false);
			}
		}
	}
	
	/// <summary>
	/// Index 0 is the text for an invalid rank (-1), which is why getParam adds one to the rank.
	/// </summary>
	private static string[] PARAM_RANK_CODE = {"-","S","A","B","C","D","E"};
	
	/// <summary>
	/// Ranks go in bands of 100: 1–100 is 5, 101–200 is 4, and so on up to 401–500 is 1. Anything
	/// 501 or above is 0, and anything 0 or below is -1. For example, 250 gives 3, which getParam
	/// turns into "C".
	/// </summary>
	private static int getPowerRank(int param)
	{
	    if(1 <= param && param <= 100)
	    {
	        return 5;
	    }
	    else if(101 <= param && param <= 200)
	    {
	        return 4;
	    }
	    else if(201 <= param && param <= 300)
	    {
	        return 3;
	    }
	    else if(301 <= param && param <= 400)
	    {
	        return 2;
	    }
	    else if(401 <= param && param <= 500)
	    {
	        return 1;
	    }
	    else if(501 <= param)
	    {
	        return 0;
	    }
	    //なんか間違ってる場合には-1を戻す
	    else
	    {
	        return -1;
	    }
	}
	
	public static string getParam(int param)
	{
	    // Index is rank plus one. Rank 0 gives "S", rank 5 gives "E", and -1 gives "-".
	    return PARAM_RANK_CODE[getPowerRank(param)+1];
	}
	
	/// <summary>
	/// 上がる下がるで色を見る
	/// </summary>
	/// <param name="_before">Before.</param>
	/// <param name="_next">Next.</param>
	private string getPowerUpDownColorCode(float _before,float _next)
	{
		// A smaller rank number means a higher rank, so before > next means the rank rose. For
		// example, 150 to 450 compares 4 > 1 and returns the first code. Values in the same band
		// return the third code.
		if(getPowerRank((int)_before) > getPowerRank((int)_next))
			return "00ffff";
	    else if(getPowerRank((int)_before) < getPowerRank((int)_next))
			return "ff00ff";
		return "ffffff";
	}
	
	/// <summary>
	/// Compares the raw values rather than ranks. A rise returns the first code, a fall the second,
	/// and equality the third.
	/// </summary>
	private string getPowerUpDownColorCode_StatusNum(float _before,float _next)
	{
	    if(_before < _next)
	        return "00ffff";
	    else if(_before > _next)
	        return "ff00ff";
		return "ffffff";
	}
	
	/// <summary>
	/// isCheckNum swaps the rank comparison for a raw comparison. isParam shows rank letters
	/// instead of numbers. Only the next value is wrapped in the colour code.
	/// </summary>
	private string getEvolutionParamString(float _before,float _next,bool isParam = false,bool isCheckNum = false)
	{
		string t = getPowerUpDownColorCode(_before,_next);
		if(isCheckNum)
		{
			t = getPowerUpDownColorCode_StatusNum(_before,_next);
		}
        if(isParam == true)
		    return string.Format(Localization.Get("EVOLUTION_TO"),getParam((int)_before),(getParam((int)_next)).ToCodeColor(t));
        else
		    return string.Format(Localization.Get("EVOLUTION_TO"),_before,(_next.ToString()).ToCodeColor(t));
	}
	
	private string getEvolutionParamStringSimple(float _before,float _next)
	{
		string t = getPowerUpDownColorCode(_before,_next);
	    // The next value always gets the same fixed code, whatever the direction of change.
	    return string.Format(Localization.Get("EVOLUTION_TO"),_before,(_next.ToString()).ToCodeColor("ffffff"));
	}
	
	private string getEvolutionToAirParamString(float _before,float _next)
	{
		// Only a value of exactly 1 shows the OK text; any other value shows the NG text. The
		// colour follows a raw comparison of the two values.
		string t = getPowerUpDownColorCode_StatusNum(_before,_next);
		string before = Localization.Get("ANTI_AIR_NG");
	    if(_before == 1f)
			before = Localization.Get("ANTI_AIR_OK");
		string next = Localization.Get("ANTI_AIR_NG");
	    if(_next == 1f)
			next = Localization.Get("ANTI_AIR_OK");
		
	    return string.Format(Localization.Get("EVOLUTION_TO"),before,(next).ToCodeColor(t));
	}
	
	
	/// <summary>
	/// 進化指標表示
	/// </summary>
	/// <param name="playerInfo">Player info.</param>
	/// <param name="_toEvolution">To evolution.</param>
	public void setPlayerEvolutionParams(HangarUserPlayerData playerInfo,HangarUserPlayerData _toEvolution)
	{
		// Name, stars, level cap and skill text come from the target. Current level, experience
		// and the first value of each stat pair come from playerInfo.
		Init();
		// 進化の素材
		string[] spStr = _toEvolution.name.Split(';');
		spStr[0] = spStr[0].Trim();// 前後の空白を消す
		SetDisplayText(Localization.Get("TELMERIO_NAME")         ,spStr.Length > 0 ? spStr[0] : "-",string.Empty  ,false);
		SetDisplayText(Localization.Get("TELMERIO_MODEL")        ,spStr.Length > 1 ? spStr[1] : "-",string.Empty ,false);
		SetDisplayText(Localization.Get("TELMERIO_TYPE")         ,spStr.Length > 2 ? spStr[2] : "-",string.Empty  ,false);
		
		SetDisplayText(string.Empty                           , _toEvolution.star.ToString()  ,string.Empty,true);
		
		SetDisplayText(Localization.Get("LEVEL_LEVELMAX"),string.Format(Localization.Get("EVOLUTION_MATERIAL_INFO"),playerInfo.level),_toEvolution.level_max.ToString(),false);
		SetDisplayText(Localization.Get("NEXT_LV_EXP"),playerInfo.to_next_level,string.Empty,false);
		
		
		SetDisplayText(Localization.Get("MAX_HP"),playerInfo.life.ToString(),_toEvolution.life.ToString(),false);
		// Same speed formula as above without SPEED_FORMAT. A whole float such as 27 prints as
		// "27", which parses as an integer and so gets digits and arrows.
		SetDisplayText(Localization.Get("MAX_SPEED"),Mathf.Ceil(Mathf.Floor(playerInfo.top_speed * 30f * 60f * 60f / 1000f) * 0.5f).ToString(),Mathf.Ceil(Mathf.Floor(_toEvolution.top_speed * 30f * 60f * 60f / 1000f) * 0.5f).ToString(),false);
		
		SetDisplayText(Localization.Get("ATK")                ,string.Empty,string.Empty,false);
		SetDisplayText(" "+Localization.Get("SHORTRANGE_ATK") ,playerInfo.atk.ToString(),_toEvolution.atk.ToString(),false);
		SetDisplayText(" "+Localization.Get("SHOOTING_ATK")   ,playerInfo.shot_atk.ToString(),_toEvolution.shot_atk.ToString(),false);
		SetDisplayText(Localization.Get("DEF")                ,playerInfo.def.ToString(),_toEvolution.def.ToString(),false);
		
		SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT"),_toEvolution.skill.info,string.Empty,false);
		
		// The detail rows follow the current skill type, while the skill text above comes from the
		// target.
		if(playerInfo.skill.type == 1)
		{
			SetDisplayText(Localization.Get("SPECIAL_WEAPON_DAMAGE_NUM"),"dammy",string.Empty,false);
		}
		else if(playerInfo.skill.type == 2)
		{
			SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT_TIME"),string.Format(Localization.Get("SECOND_FORMAT"),"dammy"),string.Empty,false);
		}
		else if(playerInfo.skill.type == 3)
		{
			SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT_TIME"),string.Format(Localization.Get("SECOND_FORMAT"),"dammy"),string.Empty,false);
			SetDisplayText(Localization.Get("ATTACK_PAR_UPGRADE"),string.Format(Localization.Get("PAR_FORMAT"),"dammy"),string.Empty,false);
		}
		else if(playerInfo.skill.type == 4)
		{
			SetDisplayText(Localization.Get("SPECIAL_WEAPON_IMPACT_TIME"),string.Format(Localization.Get("SECOND_FORMAT"),"dammy"),string.Empty,false);
			SetDisplayText(Localization.Get("DEF_PAR_UPGRADE"),string.Format(Localization.Get("PAR_FORMAT"),"dammy"),string.Empty,false);
		}
		else if(playerInfo.skill.type == 5)
		{
			SetDisplayText(Localization.Get("SPECIAL_WEAPON_CURE_NUM"),"dammy",string.Empty,false);
		}		
		
	}
	
	public void DestroyPopupWindow()
	{
        // The callback runs before destruction, while this object and its children still exist.
        if (closeCallback != null)
        {
            this.closeCallback();
        }
        
        Destroy(this.gameObject);
	}	
}
