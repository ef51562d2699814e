/*
 * Adds one reward row to a grid for each call. It instantiates the row prefab and fills in the
 * name, count, icon and total according to the reward type. After 0.1 s the row slides in from 50
 * units right while fading in over 0.2 s. Each call first completes any row still animating, so
 * rows settle one at a time. resultItemScript refers to the row still in motion and is cleared
 * when its sequence completes or it is forced to finish. Update must run every frame to drive the
 * sequence.
 */
using UnityEngine;
using Telmerio.Network.DataType;

public class ResultRewordController : MonoBehaviour {

    //ファイルパス
    const string MATERIAL_ICON_FORMAT = "icon_material_b_{0:00}";
    const string RESULT_ITEMGROUP_PATH = "Prefabs/Result/RsultItemGroup";
    [SerializeField]
    UIGrid _resultGrid;
    [SerializeField]
    ResultItemScript _resultItemScript01;
    [SerializeField]
    ResultItemScript _resultItemScript02;
    SequentialAction sequence;

    ResultItemScript resultItemScript;

    /// <summary>
    /// 外部から状態参照（非ビジー中=false）
    /// 演出終了の判定に使う
    /// </summary>
    /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
    public bool IsBusy
    {
        get
        {
            return (sequence != null) ? sequence.IsBusy : false;
        }
    }

    public void Update ()
	{
		if (sequence != null) {
			sequence.Exec ();
		}
	}

    /// <summary>
    /// 報酬獲得演出開始
    /// </summary>
    public void StartRewordDataAnimation (materialList materialList, int total)
	{
		//描画を止める
		StopRewordDataAnimation ();

		// Slide offset. The row starts this far right of its grid position. The
		// StopRewordDataAnimation call just above has already snapped any previous row to its end.
		Vector3 durationVector = Vector3.right * 50.0f;
	
		//アイテムNGUIを作成
		resultItemScript = (NGUITools.AddChild(_resultGrid.gameObject, Resources.Load(RESULT_ITEMGROUP_PATH) as GameObject)).GetComponent<ResultItemScript>();
		// The row object is named after the item id.
		resultItemScript.gameObject.name = materialList.item_id.ToString ();
		resultItemScript.itemName.text = StringExtentions.ToCyan (materialList.item_name);
		// For example, count 3 shows as "x  3".
		resultItemScript.itemCount.text = string.Format ("x  {0}", materialList.count);
		resultItemScript.itemTotalCount.text = string.Empty;
		resultItemScript.itemSprite.spriteName = string.Format (MATERIAL_ICON_FORMAT, materialList.item_id);
		// The type comes from the shared result data. NONE and NORMAL show the localized total
		// label in cyan plus total + count, so total 1200 and count 30 show "1,230". ZOID shows
		// the reward item_name. COIN and LIQUID set the count label to width 100 and leave the
		// total empty.
		switch (SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.reward_datas.type) {
		case (int)RewordType.NONE:
		case (int)RewordType.NORMAL:
			resultItemScript.itemTotalCount.text = string.Format("{0} {1:#,0}", StringExtentions.ToCyan(Localization.Get("TOTAL_TEXT")), total + materialList.count);
            break;

        //ゾイドの場合
        case (int)RewordType.ZOID:
			resultItemScript.itemSprite.spriteName = "icon_telmerio";
            resultItemScript.itemTotalCount.text = SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.reward_datas.item_name;
            break;

		case (int)RewordType.COIN:
			resultItemScript.itemSprite.spriteName = "icon_coin_002";
			resultItemScript.itemCount.width = 100;
			break;

		case (int)RewordType.LIQUID:
			resultItemScript.itemSprite.spriteName = "icon_liquid_002";
			resultItemScript.itemCount.width = 100;
			break;
		}

        // The row stays hidden until the first sequence step shows it.
        resultItemScript.gameObject.SetActive(false);
		_resultGrid.Reposition ();
	
		sequence = new SequentialAction ();
		sequence.WaitInSeconds (0.1f);

		sequence.Simple (delegate() {
			resultItemScript.gameObject.SetActive(true);
		    GameObject gmObj = resultItemScript.gameObject;

			// The target is the row's position after Reposition, and `from` is 50 units to its
			// right, so the row slides left into place over 0.2 s.
			TweenPosition tp = TweenPosition.Begin(gmObj, 0.2f, gmObj.gameObject.transform.localPosition);
			tp.from = gmObj.transform.localPosition + durationVector;

			TweenAlpha ta = TweenAlpha.Begin(gmObj, 0.2f, 1);
			ta.from = 0.0f;

			return false;
		});

		// The wait equals the tween length. After it, the reference is cleared so a later stop
		// leaves this finished row alone.
		sequence.WaitInSeconds (0.2f);

		sequence.Simple (delegate() {
			resultItemScript = null;
			return false;
        });
    }

    /// <summary>
    /// Does nothing before the first start. Otherwise it empties the queue and, if a row is still
    /// in motion, shows it and jumps its tweens to their end state.
    /// </summary>
    public void StopRewordDataAnimation()
    {
		if (sequence != null) {
			sequence.Clear ();
			if (resultItemScript != null){
				resultItemScript.gameObject.SetActive(true);
				SetTweenToEnd(resultItemScript.gameObject);
				resultItemScript = null;
			}
		}
    }

    static void SetTweenToEnd_<Type>(GameObject obj, bool destroy) where Type : UITweener
    {
        // Sample(1, true) applies the end state. The tween component is then removed when destroy
        // is true.
        UITweener t = obj.GetComponent<Type>();
        if (t != null)
        {
            t.Sample(1.0f, true);
            if (destroy == true)
            {
                Destroy(t);
            }
        }
    }

    /// <summary>
    /// トゥイーンを終了地点に強制的にセットする。
    /// </summary>
    public static void SetTweenToEnd(GameObject obj, bool destroy = true)
    {
        SetTweenToEnd_<TweenPosition>(obj, destroy);
        SetTweenToEnd_<TweenScale>(obj, destroy);
        SetTweenToEnd_<TweenAlpha>(obj, destroy);
    }



}
