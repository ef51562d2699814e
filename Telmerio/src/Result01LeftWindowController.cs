/*
 * Runs the left panel of a result screen. It fills three bonus labels from a score list and slides
 * each row in with a stagger. A SequentialAction then spins the total score through random
 * numbers, settles on the real value and briefly shows an enlarging, fading copy of each digit.
 * The owner must call UpdateMain every frame to advance that sequence. IsBusy tells whether steps
 * remain. StopAnimation jumps straight to the final state, whether or not StartAnimation ran.
 * childList holds the digit copies so they can be destroyed at the end of the sequence or on stop.
 */
using UnityEngine;
using System.Collections.Generic;
using Telmerio.Network.DataType;

/// <summary>
/// Result01左ウィンドコントローラ
/// </summary>
public class Result01LeftWindowController : BaseBehaviour
{
	/// <summary>
	/// 撃破ボーナス表示
	/// </summary>
	[SerializeField]
	UILabel _enemyBonusLabel;
	/// <summary>
	/// 残存時間ボーナス表示 
	/// </summary>
	[SerializeField]
	UILabel _remainTimeBonusLabel;
	/// <summary>
	/// クリアタイムボーナス表示
	/// </summary>
	[SerializeField]
	UILabel _clearTimeBonusLabel;
	/// <summary>
	/// 撃破ボーナス
	/// </summary>
	[SerializeField]
	GameObject _enemyBonusGameObject;
	/// <summary>
	/// 残存時間ボーナス
	/// </summary>
	[SerializeField]
	GameObject _remainTimeBonusGameObject;
	/// <summary>
	/// キルタイムボーナス
	/// </summary>
	[SerializeField]
	GameObject _clearTimeBonusGameObject;
	/// <summary>
	/// トータルスコア表示
	/// </summary>
	[SerializeField] 
	DisplayValue _totalScoreValue;
	/// <summary>
	/// シーケンスハンドラ
	/// </summary>
	SequentialAction sequence = null;
	/// <summary>
	/// ゲームオブジェクトリストハンドラ
	/// </summary>
	List<GameObject> childList = null;
	/// <summary>
	/// 処理が完了しているかどうかを取得します。
	/// </summary>
	/// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
	public bool IsBusy {
		get {
			// False before StartAnimation, because sequence is still null. After that it is true
			// until the last queued wait has passed or StopAnimation clears the queue.
			return (sequence != null) ? sequence.IsBusy : false;
		}
	}
	/// <summary>
	/// 起動時処理
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
		// Besides blanking the labels, Init leaves sequence and childList null. That null sequence
		// is what sends StopAnimation down its "never started" branch and makes
		// FinalizeDisplayValue return at once.
		Init ();
	}

	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	public override void UpdateMain ()
	{
		// Exec may finish several instant steps in one call. Before StartAnimation there is
		// nothing to run.
		if (sequence != null){
			sequence.Exec();
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Init ()
	{
		_enemyBonusLabel.text = string.Empty;
		_remainTimeBonusLabel.text = string.Empty;
		_clearTimeBonusLabel.text = string.Empty;

		sequence = null;
		childList = null;
	}

	/// <summary>
	///	以下の文字列を表示
	///	撃破ボーナス:
	///	残存時間ボーナス:
	///	クリアタイムボーナス:
	/// </summary>
	/// <param name="score_list">Score_list.</param>
	void SetScoreLabels (scoreList score_list)
	{
		//各スコアの値を取得しセット
		float remainTimeBonus = score_list.life_score;
		// The score fields are crossed over to the labels as named: life_score goes to the
		// remaining-time label, clear_time_score to the clear-time label and defeate_score to the
		// enemy label.
		float clearTimeBonus = score_list.clear_time_score;
		float enemyBonus = score_list.defeate_score;

		//ラベルにセット
		_enemyBonusLabel.text = string.Format("{0:#,0}", enemyBonus);
		// "#,0" prints a grouped whole number with no decimals, for example 1234567 becomes
		// "1,234,567" and 0 stays "0".
		_remainTimeBonusLabel.text = string.Format("{0:#,0}", remainTimeBonus);
		_clearTimeBonusLabel.text = string.Format("{0:#,0}", clearTimeBonus);
	}

	/// <summary>
	///	左ウインドの動き開始
	///	撃破ボーナス、残存時間ボーナス、キルタイムボーナスに
	///	以下の文字列に時間差で動く。（文字が動く）
	///	撃破ボーナス:
	///	残存時間ボーナス:
	///	クリアタイムボーナス:
	/// </summary>
	public void StartAnimation (scoreList score_list)
	{
		// The labels are filled before their rows are activated, so no blank or stale text slides
		// in.
		SetScoreLabels (score_list);

		// The rows start 0, 0.1 and 0.2 s apart and each tween lasts 0.2 s, so the last row
		// settles at about 0.4 s.
		float delay01 = 0;
		float delay02 = 0.1f;
		float delay03 = 0.2f;

		TweenGameObject (_enemyBonusGameObject, delay01);
		TweenGameObject (_remainTimeBonusGameObject, delay02);
		TweenGameObject (_clearTimeBonusGameObject, delay03);

		// The row tweens run on their own components. Only the total-score phase goes through this
		// sequence, and its clock starts at the next UpdateMain.
		sequence = new SequentialAction ();

		// childList must exist before the Simple step queued by AnimationDisplayValue adds digit
		// copies to it.
		childList = new List<GameObject> ();

		//３つの文字列が動き終わった後動く
		sequence.WaitInSeconds (0.3f);
		// Queued timeline: wait 0.3 s, random digits for 0.8 s, the real value with the burst,
		// wait 0.3 s, remove the copies, then a final 0.2 s wait. The total is about 1.6 s plus
		// one or two frames per step boundary.
		AnimationDisplayValue ((int)score_list.total_score);
		//トータルスコアのアニメーションの後に表示
		sequence.WaitInSeconds (0.2f);
	}

	/// <summary>
	/// Stops the animation.
	/// </summary>
	/// <param name="score_list">Score_list.</param>
	public void StopAnimation (scoreList score_list)
	{
		// The real total is written first on both paths, replacing any random number that was
		// showing.
		_totalScoreValue.SetValue ((int)score_list.total_score, string.Empty, false);
		//アニメーションが開始されていなかったら
		if (sequence == null) {
			// Without a sequence, no tweens were set up, so the rows are filled and shown directly
			// at their current positions.
			SetScoreLabels (score_list);
			_enemyBonusGameObject.SetActive (true);
			_remainTimeBonusGameObject.SetActive (true);
			_clearTimeBonusGameObject.gameObject.SetActive (true);
		} else {

			// Each row's tweens are sampled at their end point and removed, so the row lands in
			// place at full alpha. The digit copies are then destroyed. Clear empties the queue,
			// which makes IsBusy false and turns later UpdateMain calls into no-ops.
			SetTweenToEnd (_enemyBonusGameObject, true);
			SetTweenToEnd (_remainTimeBonusGameObject, true);
			SetTweenToEnd (_clearTimeBonusGameObject, true);
			FinalizeDisplayValue ();
			sequence.Clear ();
		}
	}

	/// <summary>
	/// ゲームオブジェクトのトゥイーンを開始
	///	全ての文字が右から左にアニメーションしながら表示される
	/// </summary>
	/// <param name="_tweenGameObject">対象とするゲームオブジェクト</param>
	/// <param name="delay">文字が中央にそろうまでの時間</param>
	void TweenGameObject (GameObject _tweenGameObject, float delay)
	{
		// The row starts 50 units right of its current local position and moves back to it. The
		// target is read here, so it is whatever the position is when this call is made.
		float duration = 0.2f;
		Vector3 durationVector = Vector3.right * 50.0f;

		_tweenGameObject.SetActive (true);

		// An existing tween component is reused, so repeated calls do not stack duplicates.
		TweenPosition tp = _tweenGameObject.GetComponent <TweenPosition>();
		if (tp == null){
			tp = _tweenGameObject.AddComponent <TweenPosition>();
		}

		tp.delay = delay;
		tp.from = _tweenGameObject.transform.localPosition + durationVector;
		tp.to = _tweenGameObject.gameObject.transform.localPosition;
		tp.duration = duration;
		// ResetToBeginning followed by PlayForward restarts the tween from `from`, even if this
		// component has already played.
		tp.ResetToBeginning ();
		tp.PlayForward ();

		// The fade from 0 to 1 takes the same 0.2 s as the slide.
		TweenAlpha ta = _tweenGameObject.GetComponent <TweenAlpha>();
		if (ta == null){
			ta = _tweenGameObject.AddComponent <TweenAlpha>();
		}
		ta.from = 0.0f;
		ta.to = 1;
		ta.duration = duration;
		ta.ResetToBeginning ();
		ta.PlayForward ();
	}


	/// <summary>
	/// Queues the total-score phase. The first step redraws a random number every frame for 0.8 s.
	/// Random.Range with ints excludes the upper bound, so every value has eight digits. The step
	/// returns false, so only time ends it.
	/// </summary>
	void AnimationDisplayValue (int endScore)
	{
		sequence.RepeatInSeconds (delegate() {
			_totalScoreValue.SetValue (Random.Range (10000000, 99999999), string.Empty, false);
			return false;
		}, 0.8f);

		// Shows the real score. Then, for each digit sprite, it makes a half-transparent copy that
		// scales from 1 to 2.5 over 0.3 s (0.12 × 2.5) and fades from 0.5 to 0 between 0.2 and 0.3
		// s.
		sequence.Simple (delegate() {

			_totalScoreValue.SetValue (endScore, string.Empty, false);

			foreach (UISprite item in _totalScoreValue.GetNumberList()) {
				// The copy is a clone of the digit, parented under that digit, so it grows from
				// the digit's own position.
				GameObject obj = NGUITools.AddChild(item.gameObject, item.gameObject);
				childList.Add (obj);
				obj.GetComponent <UISprite>().alpha = 0.5f;

				// The clone can carry tween components copied from its source, so these are looked
				// up before new ones are added.
				TweenScale ts = obj.GetComponent <TweenScale>();
				if (ts == null){
					ts = obj.AddComponent <TweenScale>();
				}
				ts.from = Vector3.one;
				ts.to = Vector3.one * 2.5f;
				ts.duration = 0.12f * 2.5f;
				ts.ResetToBeginning ();
				ts.PlayForward ();

				TweenAlpha ta = obj.GetComponent <TweenAlpha>();
				if (ta == null){
					ta = obj.AddComponent <TweenAlpha>();
				}
				ta.from = 0.5f;
				ta.to = 0.0f;
				ta.delay = 0.2f;
				ta.duration = 0.1f;
				ta.ResetToBeginning ();
				ta.PlayForward ();
			}

			return false;
		});

		// This 0.3 s wait matches the end of both the scale tween and the fade, so the copies are
		// only destroyed once they are invisible.
		sequence.WaitInSeconds (0.3f);
		sequence.Simple (delegate() {
			
			FinalizeDisplayValue ();

			return false;
		});
	}

	void FinalizeDisplayValue ()
	{
		// Null before StartAnimation, so a stop on a panel that never started does nothing here.
		if (childList == null){
			return;
		}

		foreach (GameObject obj in childList) {
			Destroy (obj);
		}

		// Clearing the list means a later call, such as StopAnimation after this step has run,
		// finds nothing left to destroy.
		childList.Clear ();
	}

	/// <summary>
	/// トゥイーンを終了地点に強制的にセットする。
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="destroy">Destroy.</param>
	static void SetTweenToEnd_<Type> (GameObject obj, bool destroy) where Type : UITweener
	{
		// Sample(1, true) applies the tween's final value and marks it finished. Objects without a
		// tween of this type are skipped.
		UITweener t = obj.GetComponent <Type>();
		if (t != null){
			t.Sample (1.0f, true);
			if (destroy == true){
				Destroy (t);
			}
		}
	}

	public static void SetTweenToEnd (GameObject obj, bool destroy = true)
	{
		// Only position, scale and alpha tweens are handled. Any other UITweener on the object is
		// left running.
		SetTweenToEnd_ <TweenPosition>(obj, destroy);
		SetTweenToEnd_ <TweenScale>(obj, destroy);
		SetTweenToEnd_ <TweenAlpha>(obj, destroy);
	}


}
