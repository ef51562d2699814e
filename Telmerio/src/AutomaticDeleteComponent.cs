/*
 * Counts Update calls down from a limit set when the component is attached, then runs the
 * registered callbacks and destroys the GameObject. A limit of 0 or less means it never fires.
 */
using UnityEngine;

public class AutomaticDeleteComponent : MonoBehaviour {
	private System.Action AutomaticDeleteDelegate;	//オブジェクトが削除されるときに呼び出されるインターフェース
	private int DeleteLimit = 0;

	/// <summary>
	/// 削除時に呼び出されるデリゲートをセットする
	/// </summary>
	/// <param name="_action">受け取りデリゲート</param>
	public void setDeleteDelegate( System.Action _action )
	{
		this.AutomaticDeleteDelegate += _action;
	}
	
	/// <summary>
	/// 削除時呼び出すデリゲートを削除
	/// </summary>
	/// <param name="_action">解除したい登録済みデリゲート</param>
	public void unsetDeleteDelegate( System.Action _action )
	{
		this.AutomaticDeleteDelegate -= _action;
	}

	/// <summary>
	/// 自動削除付与
	/// </summary>
	/// <param name="_target">自動削除をつけてあげる対象</param>
	/// <param name="_deleteLimit">削除までの期間</param>
	/// <returns>自動削除コンポーネント</returns>
	public static AutomaticDeleteComponent addAutomaticDeleteComponent( GameObject _target ,int _deleteLimit )
	{
		AutomaticDeleteComponent adc = _target.AddComponent< AutomaticDeleteComponent >();
		adc.DeleteLimit = _deleteLimit;
		return adc;
	}

	void Update()
	{
		if(DeleteLimit <= 0) {
			return;
		}

		// With a limit of 150, the callbacks run on the 150th Update after attaching.
		if( --DeleteLimit <= 0 ) {
			//自動削除
			if( this.AutomaticDeleteDelegate != null )
				this.AutomaticDeleteDelegate();
			// Subtracting the combined delegate from itself leaves the field null, which drops
			// every registration before the object is destroyed.
			this.unsetDeleteDelegate( this.AutomaticDeleteDelegate );
			Destroy( this.gameObject );
		}
	}

}
