/*
 * Builds the text of a popup that lists the islands in a ruleSituation's deprived_islands. Each
 * island is sorted into one of two name lists by its id. Each non-empty list is then written into
 * the main label under its own localized heading. The title moves to the centre when neither list
 * produced text.
 */
using System.Collections.Generic;
using UnityEngine;
using Telmerio.Network.DataType;

public class DeprivedPopupController : MonoBehaviour {

    [SerializeField]
    private UISprite beforeRank;

    [SerializeField]
    private UISprite afterRank;

    [SerializeField] 
    private UILabel mainTextLabel;

    [SerializeField]
    private UILabel titleTextLabel;

    public void InitData(ruleSituation ruleInfo)
    {
        titleTextLabel.text = string.Empty;

        List<string> smartIslandNames = new List<string>();
        List<string> cloudIslandNames = new List<string>();

        foreach (deprivedIslands island in ruleInfo.deprived_islands)
        {
            // The thousands part of the id picks the list: id 2005 gives 2 and id 3010 gives 3,
            // and both go to the cloud list. Id 1005 gives 1, which matches no case and falls
            // through to the smart list, as do ids below 1000 or from 4000 up.
            long pilloerNo = island.id / 1000L;
            if(pilloerNo >= 1 && pilloerNo <= 3)
            {
                switch ((int)(pilloerNo - 1))
                {
                    case 1:
                    case 2:
                        cloudIslandNames.Add(island.name);
                        // continue skips the smart-list Add below, so each island lands in exactly
                        // one list.
                        continue;
                }
            }
            smartIslandNames.Add(island.name);
        }

        // Cleared before appending, so the emptiness check at the end sees only text written by
        // this call.
        mainTextLabel.text = string.Empty;
        if(smartIslandNames.Count > 0)
        {
            mainTextLabel.text += (string.Format("{0}",Localization.Get("SMART_ISLAND_TEXT")) + "\n");

            foreach(var islandName in smartIslandNames)
            {
                mainTextLabel.text += ("  " + string.Format("{0}",string.Format(Localization.Get("RESULT_DEPRIVED_ISLAND_MESSAGE"),islandName))+ "\n");
            }
            mainTextLabel.text += "\n";
        }
        if(cloudIslandNames.Count > 0)
        {
            mainTextLabel.text += (string.Format("{0}", Localization.Get("CLOUD_ISLAND_TEXT")) + "\n");

            foreach (var islandName in cloudIslandNames)
            {
                mainTextLabel.text += ("  " + string.Format("{0}", string.Format(Localization.Get("RESULT_DEPRIVED_ISLAND_MESSAGE"), islandName)) + "\n");
            }
        }

        // テキストなしの場合はTitleを中央に表示する
        if(string.IsNullOrEmpty(mainTextLabel.text))
        {
            titleTextLabel.transform.localPosition = Vector3.zero;
        }
    }

}
