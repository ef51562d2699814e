/*
 * Shows an integer through preassigned digit and comma sprites, with numberList[0] as the ones
 * digit and each later entry as the next higher digit. The lists come from the inspector, Init or
 * the Add methods. SetValue switches each sprite on or off and names it by its digit.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisplayValue : MonoBehaviour {

    [SerializeField]
    private List<UISprite> numberList = new List<UISprite>();
    [SerializeField]
    private List<UISprite> commaList = new List<UISprite>();

    /// <summary>
    /// A call with no arguments binds to this overload rather than the optional-parameter one,
    /// leaving the serialized lists in place.
    /// </summary>
    public void Init()
    {

    }

    public void Init(List<UISprite> localNumberList = null, List<UISprite> localCommaList = null)
    {
        numberList = localNumberList;
        commaList = localCommaList;
    }

    public void AddNumber(UISprite sprite)
    {
        numberList.Add(sprite);
    }

    public List<UISprite> GetNumberList()
    {
        return numberList;
    }

    public void AddComma(UISprite sprite)
    {
        commaList.Add(sprite);
    }

    public void SetValue(int value , string prefix = "" , bool isBuried = false)
    {
        int setValue = value;
        int diff = 4;

        // Comma k is shown when the value has at least 4 + 3k digits: 12345 shows only the first
        // comma.
        foreach(UISprite sp in commaList)
        {
            if(setValue.ToString().Length >= diff )
            sp.enabled = true;
            else
            sp.enabled = false;

            diff += 3;
        }

        diff = 0;

        foreach(UISprite n in numberList)
        {
            int beki = (int)System.Math.Pow(10,diff);
            // Extracts the digit at position diff: for 305, diff 1 gives (305 % 100) / 10 = 0.
            int viewValue = (setValue % (beki*10))/beki;

            //０の場合そのまま非表示処理
            if(viewValue <= 0 && setValue.ToString().Length < diff + 1)
            {
                // A zero is treated as leading only when it lies past the value's length, so 305
                // keeps its middle 0 and a value of 0 still shows one 0. isBuried fills such
                // positions with the 0 sprite and ignores prefix.
                if (isBuried)
                {
                    n.enabled = true;
                    n.spriteName = "font_score_s_number_0";
                }
                else
                {
                    n.enabled = false;
                }
            }
            //以外の場合スプライトセット
            else
            {
                n.enabled = true;
                if(string.IsNullOrEmpty(prefix))
                    n.spriteName = "font_score_s_number_" + viewValue;
                else
                    n.spriteName = prefix + viewValue;
            }
            diff++;
        }

    }
}
