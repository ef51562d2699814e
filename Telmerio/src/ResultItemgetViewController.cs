/*
 * Plays a full-screen item-get effect. It instantiates a black background, the item icon and two
 * effect prefabs under this object and fades them in. The item count then appears as digit sprites
 * in a centred grid, either counting up from zero or jumping to the final value depending on
 * reward type, and everything fades out. Update drives the SequentialAction every frame, and
 * IsBusy stays true until the last fade-out wait ends. Digit sprites are added to a DisplayValue
 * as the number gains digits, with the grid repositioned each time.
 */
using UnityEngine;
using Telmerio.Network.DataType;

/// <summary>
/// アイテム獲得演出ViewControllerクラス
/// </summary>
public class ResultItemgetViewController : MonoBehaviour
{
	//背景描画用リソース
	const string BLACK_BACKGROUND_PATH = "Prefabs/Result/BlackBackGround";
	//アイテム画像描画用リソース
	const string ITEM_SPRITE_PATH = "Prefabs/Result/ItemSprite";
	//エフェクト描画用リソース
	const string LAB_EFFECT01_PATH = "Prefabs/Result/Labeffect01";
	const string LAB_EFFECT02_PATH = "Prefabs/Result/Labeffect02";
	//数値描画用リソース
	const string RANKUP_NUMBER_PATH = "Prefabs/Result/RankUp_Number";
	
	/// <summary>
	/// Name prefix handed to DisplayValue.SetValue for choosing digit sprites.
	/// </summary>
	const string NUMBER_SPRITE_PREFIX = "font_number_b_";

	/// <summary>
	/// "00" pads to at least two digits: id 7 becomes "icon_material_b_07" and id 123 becomes
	/// "icon_material_b_123".
	/// </summary>
	const string MATERIAL_ICON_FORMAT = "icon_material_b_{0:00}";
	/// <summary>
	/// Seconds per +1 step of the count-up, that is 20 per second, so a count of 40 takes about 2
	/// s.
	/// </summary>
	const float COUNT_DELAY = 0.05f;

	SequentialAction sequence;
	GameObject[] objs;
	UIGrid numberBasePointUIGrid;
	UISprite numberSprite;
	UISprite numberSprite10;
	UISprite numberSprite100;
	DisplayValue displayValue;
	/// <summary>
	/// currentItemCount is the value currently shown. delayOfCount is elapsed time not yet spent on
	/// increments.
	/// </summary>
	int currentItemCount;
	float delayOfCount;
	/// <summary>
	/// 外部から状態参照（非ビジー中=false）
	///	演出終了の判定に使う
	/// </summary>
	/// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
	public bool IsBusy{
		get{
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
	/// 演出開始
	/// </summary>
	public void StartAnimation (materialList materialList)
	{
		// The order matters: objs[1] must be the item sprite, which is read just below. All four
		// are faded in and out together by index.
		objs = new GameObject[4];
		objs [0] = NGUITools.AddChild (gameObject, Resources.Load (BLACK_BACKGROUND_PATH) as GameObject);
		objs [1] = NGUITools.AddChild (gameObject, Resources.Load (ITEM_SPRITE_PATH) as GameObject);
		objs [2] = NGUITools.AddChild (gameObject, Resources.Load (LAB_EFFECT01_PATH) as GameObject);
		objs [3] = NGUITools.AddChild (gameObject, Resources.Load (LAB_EFFECT02_PATH) as GameObject);

		UISprite icon = objs [1].GetComponent<UISprite> ();
		icon.spriteName = string.Format (MATERIAL_ICON_FORMAT, materialList.item_id);

		bool countUpSkip = false;
		// The reward type comes from the shared result data, not from the parameter. For ZOID,
		// COIN and LIQUID the material icon is replaced and the final count is shown at once. Any
		// other type keeps the material icon and counts up.
		switch(SingletonMonoBehaviour<TelmerioUtil>.Instance._resultVo.reward_datas.type){
		case (int)RewordType.ZOID:
			icon.spriteName = "icon_telmerio";
			countUpSkip = true;
			break;

		case (int)RewordType.COIN:
			icon.spriteName = "icon_coin_002";
			countUpSkip = true;
			break;

		case (int)RewordType.LIQUID:
			icon.spriteName = "icon_liquid_002";
			countUpSkip = true;
			break;
		}

		// A new empty child carries the grid: 100 units per digit, centred, placed 55 units below
		// this object.
		numberBasePointUIGrid = NGUITools.AddChild(gameObject).AddComponent <UIGrid>();
		numberBasePointUIGrid.cellWidth = 100;
		numberBasePointUIGrid.sorting = UIGrid.Sorting.Vertical;
		numberBasePointUIGrid.pivot = UIWidget.Pivot.Center;
		numberBasePointUIGrid.gameObject.transform.localPosition = Vector3.down * 55.0f;


		for (int i = 0; i < 4; i++) {
			// Begin targets alpha 1 over 0.2 s, and `from` is forced to 0 so each object fades in
			// from transparent. This starts immediately, outside the sequence.
			TweenAlpha ta = TweenAlpha.Begin(objs [i], 0.2f, 1.0f);
			ta.from = 0.0f;
		}

		sequence = new SequentialAction ();
	
		// 0.2 秒待機
		sequence.WaitInSeconds (0.2f);
	
		// After the 0.2 s wait, a DisplayValue goes on the grid object, so its digit sprites
		// become grid children, and it starts with one digit.
		sequence.Simple (delegate() {
			// 最初の数字をセット
			displayValue = numberBasePointUIGrid.gameObject.AddComponent <DisplayValue>();
			numberSprite = (NGUITools.AddChild(displayValue.gameObject, Resources.Load(RANKUP_NUMBER_PATH) as GameObject)).GetComponent<UISprite>();
			numberSprite.name = "0";
			displayValue.AddNumber(numberSprite);
			numberBasePointUIGrid.Reposition();
		
			return false;
		});

		// This local is captured by the closure below and cleared once the skip branch has built
		// its digits.
		bool displayUpdate_ = true;
		currentItemCount = 0;
		delayOfCount = 0;
	
		sequence.Simple (delegate() {
			if (countUpSkip == true) {
				if (displayUpdate_ == true){
					// Extra digits needed = floor(log10(count)). A count of 5 adds none; 250 gives
					// log10 ≈ 2.39, so it adds two, for three digits in all.
					int val = (int)Mathf.Log10((float)materialList.count);
					for (int i = 0; i < val; i++){
						UISprite numberSpriteObject = (NGUITools.AddChild(displayValue.gameObject, Resources.Load(RANKUP_NUMBER_PATH) as GameObject)).GetComponent<UISprite>();
						numberSpriteObject.name = currentItemCount.ToString();
						displayValue.AddNumber(numberSpriteObject);
						numberBasePointUIGrid.Reposition();
					}
					displayValue.SetValue(materialList.count, NUMBER_SPRITE_PREFIX, false);
					displayUpdate_ = false;
				}

				return false;
			}

			// Count-up path: the step keeps returning true, and so stays current, until 0.05 s has
			// built up.
			delayOfCount += Time.deltaTime;
			if (delayOfCount < COUNT_DELAY) {
				return true;
			}
		
			int previousItemCount = currentItemCount;
			// On a slow frame several increments are taken at once. With 0.12 s built up, there
			// are two increments and 0.02 s is carried over. The count never passes
			// materialList.count.
			while(delayOfCount >= COUNT_DELAY && currentItemCount < materialList.count) {
				delayOfCount -= COUNT_DELAY;
				currentItemCount++;
			}
		
			// Digits are added as the count crosses 10 and 100. The crossing is checked against
			// the previous value, so one frame jumping from 95 to 101 adds both. At most three
			// digit sprites are created on this path.
			if (previousItemCount < 10 && currentItemCount >= 10) {
				numberSprite10 = (NGUITools.AddChild(displayValue.gameObject, Resources.Load(RANKUP_NUMBER_PATH) as GameObject)).GetComponent<UISprite>();
				numberSprite10.name = currentItemCount.ToString();
				displayValue.AddNumber(numberSprite10);
				numberBasePointUIGrid.Reposition();
			}
			if (previousItemCount < 100 && currentItemCount >= 100) {
				numberSprite100 = (NGUITools.AddChild(displayValue.gameObject, Resources.Load(RANKUP_NUMBER_PATH) as GameObject)).GetComponent<UISprite>();
				numberSprite100.name = currentItemCount.ToString();
				displayValue.AddNumber(numberSprite100);
				numberBasePointUIGrid.Reposition();
			}
		
			displayValue.SetValue(currentItemCount, NUMBER_SPRITE_PREFIX, false);
		
			// The step stays active until the shown count reaches the target. The sequence then
			// moves to the 0.4 s hold.
			return currentItemCount < materialList.count;
		});
		sequence.WaitInSeconds (0.4f);
		
		// 背景や各エフェクトを一斉に消していく
		sequence.Simple (delegate() {
			// Everything fades out over 0.1 s. The tracked digit sprites are faded by name, then
			// every UISprite under the DisplayValue is faded, which also covers digits from the
			// skip path.
			for (int i = 0; i < 4; ++i) {
				TweenAlpha.Begin (objs[i], 0.2f * 0.5f, 0.0f);
			}
			TweenAlpha.Begin(numberSprite.gameObject, 0.2f * 0.5f, 0);
			if (numberSprite10 != null){
				TweenAlpha.Begin(numberSprite10.gameObject, 0.2f * 0.5f, 0);
			}
			if (numberSprite100 != null){
				TweenAlpha.Begin(numberSprite100.gameObject, 0.2f * 0.5f, 0);
			}
			foreach (UISprite digitSprite in displayValue.GetComponentsInChildren<UISprite>()) {
				TweenAlpha.Begin(digitSprite.gameObject, 0.2f * 0.5f, 0);
			}
			return false;
		});
		// The last wait matches the fade, so IsBusy turns false only once everything is
		// transparent. The objects are left in place and are not destroyed.
		sequence.WaitInSeconds (0.2f * 0.5f);
	}

	/// <summary>
	/// アニメーションを止める
	///	シーケンスをクリアするだけ
	/// </summary>
	public void StopAnimation ()
	{
		// This only empties the queue. Created objects stay at their current alpha, running tweens
		// keep going, and IsBusy reports false from then on.
		sequence.Clear();
	}
}
