/*
 * Counts a per-frame timer down while the object is active. When it reaches zero, it calls the
 * registered callbacks and deactivates the GameObject. ResetTimer restarts the count from the
 * value given at creation, so the same object can be turned back on and timed again.
 */
using UnityEngine;

/// <summary>
/// 自動でOFFにするコンポーネント
/// </summary>
public class AutomaticActiveOFFComponent : MonoBehaviour {
	private System.Action AutomaticActiveOFFDelegate;	//オブジェクトがOFFにされるときに呼び出されるインターフェース
	/// <summary>
	/// Limit given at creation; ResetTimer copies it back into OFFLimit.
	/// </summary>
	private int OFFLimitDefault = 0;
	private int OFFLimit = 0;


	/// <summary>
	/// OFF時に呼び出されるデリゲートをセットする
	/// </summary>
	/// <param name="_action">受け取りデリゲート</param>
	public void setOffDelegate( System.Action _action )
	{
		this.AutomaticActiveOFFDelegate += _action;
	}
	
	/// <summary>
	/// OFF時呼び出すデリゲートを削除
	/// </summary>
	/// <param name="_action">解除したい登録済みデリゲート</param>
	public void unsetOffDelegate( System.Action _action )
	{
		this.AutomaticActiveOFFDelegate -= _action;
	}
	
	/// <summary>
	/// OFFコンポーネント付与
	/// </summary>
	/// <param name="_target">OFFコンポーネントをつけてあげる対象</param>
	/// <param name="_offLimit">OFFまでの期間</param>
	/// <returns>自動OFFコンポーネント</returns>
	public static AutomaticActiveOFFComponent addAutomaticActiveOFFComponent( GameObject _target , int _offLimit )
	{
		AutomaticActiveOFFComponent adc = _target.AddComponent< AutomaticActiveOFFComponent >();
		adc.OFFLimitDefault = _offLimit;
		adc.OFFLimit = _offLimit;
		return adc;
	}
	
	/// <summary>
	/// エフェクト作り直した場合タイマーリセット
	/// </summary>
	public void ResetTimer() {
		this.OFFLimit = this.OFFLimitDefault;
	}
	
	void Update()
	{
		// A limit of 0 or less never fires. After firing, OFFLimit stays at 0 until ResetTimer is
		// called.
		if(OFFLimit <= 0) {
			return;
		}
		
		// Pre-decrement: with a limit of 3, the third Update brings it to 0 and turns the object
		// off.
		if( --OFFLimit <= 0 ) {
			//自動OFF
			if( this.AutomaticActiveOFFDelegate != null ) {
				this.AutomaticActiveOFFDelegate();
			}
			
			//このオブジェクトをOFFにする
			this.gameObject.SetActive(false);
		}
	}
}
