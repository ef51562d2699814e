/*
 * Shows the earned-resources popup for one rule situation. Init stores the record, fills the
 * island name and resource values, draws the total count, and draws the bar and cleared count at
 * their starting state. Init must run before StartAnimation, because the coroutine, UpdateBar and
 * DebugConsole all read the stored record. StartAnimation runs a one-second coroutine that
 * animates the cleared count. It shows the rank-up sprite once, when the percentage reaches 100
 * from a prior situation below 100, and then sets isFinishAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telmerio;

//-------------------------------------------
/// <summary>
/// 獲得リソースポップアップ
/// </summary>
//-------------------------------------------
public class ResoucePopupController : MonoBehaviour
{
	[SerializeField]
	private UILabel _landName;
	[SerializeField]
	private UISprite _landSprite;
	[SerializeField]
	private List<UISprite> ctlNumberList = new List<UISprite>();
	[SerializeField]
	private UIScrollBar _ctlScrollBar;
	[SerializeField]
	private DisplayValue _ctlNumberValue;
	[SerializeField]
	private DisplayNumber _resouceCreateNumberValue;
	[SerializeField]
	private DisplayValue _allResouceNumberValue;
	[SerializeField]
	private GameObject _RankUpTextSprite;

	/// <summary>
	/// ルール
	/// </summary>
	private Telmerio.Network.DataType.ruleSituation _ruleSituation;

	/// <summary>
	/// Set true when the coroutine ends, and nothing in this class clears it.
	/// </summary>
	public bool isFinishAnimation;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( Telmerio.Network.DataType.ruleSituation rule_situation )
	{
		_ruleSituation = rule_situation;		
		//島名
		_landName.text = string.Format( Localization.Get( "TEXT_60301" ), rule_situation.island_name );
		//リソース金額
		_resouceCreateNumberValue.SetViewNumber(rule_situation.a_energy_production);
		_allResouceNumberValue.SetValue(rule_situation.a_now_max_accumulation_energy, "font_level_s_number_", false);
		//奪還数
		SetCoupleDigit( rule_situation.total_num, ctlNumberList[2], ctlNumberList[3] );
		UpdateBar(0);
	}

	/// <summary>
	/// アニメーションを始める
	/// </summary>
	public void StartAnimation()
	{
		DebugConsole();
		StartCoroutine(ScrollAnimation());
	}

	/// <summary>
	/// スクロールアニメーション
	/// </summary>
	/// <returns></returns>
	IEnumerator ScrollAnimation()
	{
		float _beginTime = Time.time;
		float _duration = 1.0f;
		bool _rankUpShown = false;
		while ( true ) {
			// Progress goes from 0 to past 1. The loop breaks only on the first frame where it
			// exceeds 1.0.
			float _time = ( Time.time - _beginTime ) / _duration;
			float _nowBarSize = UpdateBar( _time );
			
			// The second condition limits the rank-up effect to a situation that was below 100
			// before this result.
			if ( !_rankUpShown && _nowBarSize >= 100 && _ruleSituation.b_rule_situation < 100 ) {
				_rankUpShown = true;
				_RankUpTextSprite.SetActive ( true );
				_RankUpTextSprite.GetComponent<Animator> ().SetTrigger ( "Open" );
				
				SoundController.getInstance().SoundPlay( SoundController.SOUND_TYPE.TYPE_SE, SoundController.SOUND.SE38_TelmerioLevelUp, 2.0f, false );
			}
			
			if ( _time > 1.0f ) {
				isFinishAnimation = true;
				break;
			}
			
			yield return null;
		}
		CmnSystem.DebugLog( 0, "EndAnimation" );
		
		yield return null;
	}

	/// <summary>
	/// バーの更新
	/// </summary>
	/// <param name="val"></param>
	private float UpdateBar( float val )
	{
		if ( _ruleSituation.first_clear == 1 ) {
			// On a first clear, the count moves from clear_num-1 to clear_num. For example, with
			// clear_num 3, total 4 and progress 0.5: n is 2.5, barSize is 0.625, the digits show
			// (int)3.0 = 3, and the method returns 62.5.
			float n = Mathf.Lerp( _ruleSituation.clear_num - 1, _ruleSituation.clear_num, Mathf.Min(val, 1) );
			_ctlScrollBar.barSize = n / _ruleSituation.total_num;
			SetCoupleDigit( ( int )(n+0.5f), ctlNumberList[0], ctlNumberList[1] );
			return n * 100 / _ruleSituation.total_num;
		} else {
			// Only the digits are updated here, and barSize is left as it was. The percentage uses
			// integer division, so 5 of 10 gives 50.
			SetCoupleDigit( _ruleSituation.clear_num, ctlNumberList[0], ctlNumberList[1] );
			return _ruleSituation.clear_num * 100 / _ruleSituation.total_num;
		}
	}

	/// <summary>
	/// 1桁と2桁でナンバリングを分ける
	/// </summary>
	/// <param name="trialNumber"></param>
	private void SetCoupleDigit( int trialNumber, UISprite _dig10, UISprite _dig1 )
	{
		// Two sprites can show only up to 99. For example, 7 hides the tens sprite and shows 7,
		// while 42 shows 4 and 2.
		if ( 99 < trialNumber ) {
			trialNumber = 99;
		}
		
		int _tens = trialNumber / 10;
		int _singled = trialNumber % 10;
		
		if ( 0 < _tens ) {
			_dig10.enabled = true;
			_dig10.spriteName = "font_level_s_number_" + _tens;
		} else {
			_dig10.enabled = false;
		}
		
		_dig1.spriteName = "font_level_s_number_" + _singled;
	}

	/// <summary>
	/// デバック用
	/// </summary>
	private void DebugConsole()
	{
		// Logs the before and after rule situations through a localized format.
		CmnSystem.DebugLog( 0, string.Format( Localization.Get( "CONTROLLER_ARROW_FORMAT" ), _ruleSituation.b_rule_situation, _ruleSituation.a_rule_situation ) );
	}
}
