/*
 * One digit wheel for a serial code, cycling through 0–9 with up and down buttons and showing the
 * digit as a sprite named from SpriteFormat. SettingNum exposes the current digit to the
 * serial-code popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleSierialView : MonoBehaviour {

    
    #region serialize member
    [SerializeField] UISprite FontObject;

    [SerializeField]UIButton UpButton;
    [SerializeField]UIButton DownButton;
    #endregion



    private static readonly string SpriteFormat = "font_number_b_{0}";
    /// <summary>
    /// Maps the remainder of C#'s % back to a digit. Because % keeps the sign of the dividend, the
    /// remainders -1..-9 must map to 9..1.
    /// </summary>
    private static readonly Dictionary<int, int> Num = new Dictionary<int, int>{
                { 9,9} , { 8,8}  , { 7,7}  , { 6,6} , { 5,5}  ,   { 4,4} , { 3,3}  , { 2,2}  , { 1,1}  , { 0,0},
                { -1,9} , { -2,8}  , { -3,7}  , { -4,6} , { -5,5}  ,   { -6,4} , { -7,3}  , { -8,2}  , { -9,1}
            };


    int _SettingNum ;

    public int SettingNum
    {
        get { return _SettingNum; }
    }

	// Use this for initialization
	void Awake () {  
        // _SettingNum starts at the int default 0, so each wheel shows 0 at first.
        FontObject.spriteName = string.Format(SpriteFormat, _SettingNum);

    }
	

    void Start () {

    }
	// Update is called once per frame
	void Update () {
       
	}

    public void OnUpButton()
    {
        // Wraps upward, so from 9 the increment gives 10, and 10 % 10 = 0 maps to 0.
        _SettingNum = Num[++_SettingNum % 10];
        FontObject.spriteName = string.Format(SpriteFormat, _SettingNum);
    }

    public void OnDownButton()
    {
        // Wraps downward, so from 0 the decrement gives -1, and -1 % 10 = -1 maps to 9.
        _SettingNum = Num[--_SettingNum % 10];
        FontObject.spriteName = string.Format(SpriteFormat, _SettingNum);
    }

    
}
