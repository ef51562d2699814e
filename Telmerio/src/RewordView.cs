/*
 * Shows a reward's threshold range and up to two material slots, each with an icon and a count.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class RewordView : MonoBehaviour {

    [SerializeField]
    private UILabel _rewordLabel;

    [SerializeField]
    private UISprite _reword01Sprite;

    [SerializeField]
    private UILabel _reword01Count;

    [SerializeField]
    private UISprite _reword02Sprite;

    [SerializeField]
    private UILabel _reword02Count;

    /// <summary>
    /// 報酬表示
    /// </summary>
    /// <param name="reword">Reword.</param>
    public void SettingDisplayReword(Reward reword,Reward nextReward = null)
    {

        _rewordLabel.gameObject.SetActive(true);
        if (nextReward != null)
        {
            // With a next reward the range starts one past this threshold, so 1000 and 5000 show
            // as 1001 ~ 5000; without one it is open-ended, as 1000 ~.
            _rewordLabel.text = string.Format("{0} ~ {1}", reword.threshold + 1, nextReward.threshold);
        }
        else {
            _rewordLabel.text = string.Format("{0} ~", reword.threshold);
        }

        // The slot counter advances only when slot 1 shows a material, so a material with count
        // below 1 hides slot 1 and the next material tries slot 1 again; an empty list leaves both
        // slots as they were.
        int matCount = 1;
        foreach(materialList mat in reword.material_list){
            if(matCount == 1){

                if (mat.count >= 1)
                {
                    _reword01Sprite.gameObject.SetActive(true);
                    // Ids are padded to two digits, as in icon_material_b_05 for id 5, and the
                    // icon is then drawn at half scale.
                    _reword01Sprite.spriteName = string.Format("icon_material_b_{0:00}",mat.item_id);
                    // マテリアルのサイズを調整する
                    _reword01Sprite.gameObject.transform.localScale = Vector3.one * 0.5f;

                    _reword01Count.gameObject.SetActive(true);
                    _reword01Count.text = mat.count.ToString();
                    ++matCount;
                }
                else {
                    _reword01Sprite.gameObject.SetActive(false);
                    _reword01Count.gameObject.SetActive(false);
                }



            }else if(matCount == 2){
                // matCount is never raised past 2, so each later material rewrites slot 2 and the
                // last one decides whether it is shown.
                if (mat.count >= 1) {
                    _reword02Sprite.gameObject.SetActive(true);
                    _reword02Sprite.spriteName = string.Format("icon_material_b_{0:00}", mat.item_id);
                    // マテリアルのサイズを調整する
                    _reword02Sprite.gameObject.transform.localScale = Vector3.one * 0.5f;

                    _reword02Count.gameObject.SetActive(true);
                    _reword02Count.text = mat.count.ToString();
                }
                else {
                    _reword02Sprite.gameObject.SetActive(false);
                    _reword02Count.gameObject.SetActive(false);
                }
            }
        }
	}
}
