/*
 * Turns raw Unity touch and left-mouse input into one gesture result per press (tap, touch, swipe
 * and their long-press forms), and also holds small static helpers for component search, mobile
 * renderer settings and network-object teardown. Each frame a caller runs SetInputStatus, which
 * advances the shared frame counter and then runs the touch, mouse and keypad steps in that order.
 * All three steps write the same begin and end points, flags and _InputStatus. GetInputStatus then
 * reads and clears that result, while the point getters and GetSwipeDirection read the stored
 * begin and end points. Registered delegates fire on mouse press, on release and while the button
 * is held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//==============================================================================
/** 共通システムクラス.
*/
//==============================================================================
public class CmnSystem
{
		/** スワイプ判定の開始となる移動距離). */
		const float	SWIPE_THRESHOLD = 20.0f;

		/** タップ判定の最大フレーム数). */
		const int	TAP_THRESHOLD = 8;
		/** 長押し判定の開始フレーム数). */
		const int	LONGTAP_THRESHOLD = 10;
	
		/**< 動きが無い場合の処理に渡すデリゲート. */
		private System.Action	StationaryDelegate	= null;

		/**< タッチ開始した場合の処理に渡すデリゲート. */
		private System.Action	TouchDownDelegate	= null;

		/**< タッチ完了した場合の処理に渡すデリゲート. */
		private System.Action	TouchUpDelegate		= null;


		/// <summary>
		/// Screen-pixel positions taken from Input.GetTouch or Input.mousePosition, not world
		/// coordinates; the begin point is set on press, and the end point on release and on every
		/// frame of a long touch.
		/// </summary>
		private	Vector2	_TouchBeginPoint	= new Vector2();
	private	Vector2	_TouchEndPoint		= new Vector2();
		/// <summary>
		/// Counts frames since the press: 0 means idle, the press frame sets it to 1, and
		/// SetInputStatus then adds one per frame while it is nonzero; a release resets it to 0.
		/// </summary>
		private	int		_TouchFrameCount;

		private	bool	_isTouch;
		/// <summary>
		/// Set once a touch has lasted more than LONGTAP_THRESHOLD frames; it routes the release to
		/// the LONGTOUCHEND branch.
		/// </summary>
		private bool	_isLongTouch;
		/// <summary>
		/// Copied from _TouchEndPoint each frame while pressed, so it only moves when the end point
		/// is refreshed (on release, or on each frame of a long touch).
		/// </summary>
		private	Vector2	_TouchNowPoint = new Vector2();

public enum DIRECTION{
	NEWTRAL,
	UP,
	DOWN,
	RIGHT,
	LEFT
}
public enum INPUTSTATUS{
	NONE		=0,
	TAP,
	TOUCH,
	SWIPE,
	LONGTOUCH,
	LONGTOUCHSWIPE,
	LONGTOUCHEND,
	LONGTOUCHSWIPEEND
}
/// <summary>
/// Holds an INPUTSTATUS value as an int; the latest gesture wins until GetInputStatus reads it and
/// resets it to NONE.
/// </summary>
public				int			_InputStatus;

//---------------------------------------
//	起動毎のカウント
//---------------------------------------
		private	static int		frcnt		= 0;
public const int LOG_LEVEL_INFO = 0;
public const int LOG_LEVEL_WARNING = 1;
public const int LOG_LEVEL_ERROR = 2;


/// <summary>
/// True from a press that starts inside the ignore area until that press is released; while it is
/// set, gesture detection is skipped.
/// </summary>
private bool _isTouchIgnore;

private static float basetime;

//==============================================================================
/** 動きが無い場合の処理に渡すデリゲートの追加 .

		@param	_delegate	動きが無い場合の処理に渡すオブジェクト.
		@return なし
*/
//==============================================================================
public void addStationaryDelegate(System.Action _delegate)
{
	// Multicast: adding the same handler twice makes it run twice per call, and each remove takes
	// off one copy; the other add and remove pairs behave the same way.
	StationaryDelegate += _delegate;
}

//==============================================================================
/** 動きが無い場合の処理に渡すデリゲートの削除 .

		@param	_delegate	動きが無い場合の処理に渡すオブジェクト.
		@return なし
*/
//==============================================================================
public void removeStationaryDelegate(System.Action _delegate)
{
	StationaryDelegate -= _delegate;
}

//==============================================================================
/** タッチ開始した場合の処理に渡すデリゲートの追加 .

		@param	_delegate	タッチ開始した場合の処理に渡すオブジェクト.
		@return なし
*/
//==============================================================================
public void addTouchDownDelegate(System.Action _delegate)
{
	TouchDownDelegate += _delegate;
}

//==============================================================================
/** タッチ開始した場合の処理に渡すデリゲートの削除 .

		@param	_delegate	タッチ開始した場合の処理に渡すオブジェクト.
		@return なし
*/
//==============================================================================
public void removeTouchDownDelegate(System.Action _delegate)
{
	TouchDownDelegate -= _delegate;
}

//==============================================================================
/** タッチ完了した場合の処理に渡すデリゲートの追加 .

		@param	_delegate	タッチ完了した場合の処理に渡すオブジェクト.
		@return なし
*/
//==============================================================================
public void addTouchUpDelegate(System.Action _delegate)
{
	TouchUpDelegate += _delegate;
}

//==============================================================================
/** タッチ完了した場合の処理に渡すデリゲートの削除 .

		@param	_delegate	タッチ完了した場合の処理に渡すオブジェクト.
		@return なし
*/
//==============================================================================
public void removeTouchUpDelegate(System.Action _delegate)
{
	TouchUpDelegate -= _delegate;
}

//==============================================================================
/** 操作状態の取得処理.
	<ul>
	<li>マウスの操作状態を取得する.
	*/
//==============================================================================
public void SetInputStatus(Camera targetCamera, float scale, Rect ignoreArea)
{
	Vector2	point=Vector2.zero;
	if (Input.touchCount != 0)
	{
		TouchPhase phase = Input.GetTouch(0).phase;
		if( phase == TouchPhase.Began){
			// The ignore test uses the camera's world point divided by scale, while gesture points
			// stay in screen pixels; only the first touch, and only on its Began frame, is
			// checked.
			point = (Vector2)targetCamera.ScreenToWorldPoint((Vector3)Input.GetTouch(0).position)/scale;
			// Strict comparisons, so a press exactly on the area's edge is not ignored.
			if(ignoreArea.xMin< point.x && point.x<ignoreArea.xMax && ignoreArea.yMin<point.y && point.y<ignoreArea.yMax){
				_isTouchIgnore = true;
			}
		}
	}
	// The mouse check runs even when a touch was also seen, and either one can set the flag.
	if (Input.GetMouseButtonDown(0)){
		point = (Vector2)targetCamera.ScreenToWorldPoint(Input.mousePosition)/scale;
		if(ignoreArea.xMin< point.x && point.x<ignoreArea.xMax && ignoreArea.yMin<point.y && point.y<ignoreArea.yMax){
			_isTouchIgnore = true;
		}
	}
	// Clears any half-finished gesture, so an ignored press leaves no TAP or SWIPE behind and no
	// stale long-touch state.
	if(_isTouchIgnore){
		_TouchFrameCount 		= 0 ;
		_isTouch				= false;
		_isLongTouch			= false;
		_InputStatus			= (int)INPUTSTATUS.NONE;
	}else{
		SetInputStatus();
	}
	// Release is checked after the reset above, so the release frame also yields NONE and the next
	// press starts clean.
	if(_isTouchIgnore){
		if (Input.touchCount != 0)
		{
			TouchPhase phase = Input.GetTouch(0).phase;
			if( phase == TouchPhase.Ended){
				_isTouchIgnore = false;
			}
		}
		if (Input.GetMouseButtonUp(0)){
			_isTouchIgnore = false;
		}
	}
}

private static int frameCount = 0;
//==============================================================================
/** 操作状態の取得処理.
	<ul>
	<li>マウスの操作状態を取得する.
	*/
//==============================================================================
public void SetInputStatus()
{
	frameCount = (frameCount+1)%10000;

	// Counting runs before the touch and mouse steps, so the press frame goes from 0 to 1 inside
	// them and later frames read 2, 3 and so on; a release frame is classified with the already
	// incremented count.
	if(	_TouchFrameCount != 0 ){
		_TouchFrameCount++ ;
	}


// スマフォ操作
SetTouchInputStatus();
// PC操作
SetMouseInputStatus();

// キーパッド操作
SetKeypadStatus();

}

//==============================================================================
/** TOUCH操作開始地点の取得処理.
	<ul>
	*/
//==============================================================================
	public Vector2 GetTouchBeginPoint()
	{
		return	(_TouchBeginPoint);
	}

//==============================================================================
/** TOUCH操作終了地点の取得処理.
	<ul>
	*/
//==============================================================================
	public Vector2 GetTouchEndPoint()
	{
		return	(_TouchEndPoint);
	}

//==============================================================================
/** TOUCH操作開始地点から終了地点の距離
*/
//==============================================================================
	public float GetMagnitude()
	{
		// The same begin-to-end distance that the swipe checks compare with SWIPE_THRESHOLD;
		// GetSqrMagnitude skips the square root for cheaper comparisons.
		return ( _TouchBeginPoint - _TouchEndPoint ).magnitude;
	}
	public float GetSqrMagnitude()
	{
		return ( _TouchBeginPoint - _TouchEndPoint ).sqrMagnitude;
	}

//==============================================================================
/** TOUCH操作開始地点から終了地点のベクター
*/
//==============================================================================
	public Vector2 GetTouchVector()
	{
		// Points from begin to end, the reverse of the difference used for the magnitudes; its
		// length is the same.
		return _TouchEndPoint-_TouchBeginPoint;
	}

//==============================================================================
/** Touch操作状態の取得処理.
	<ul>
	<li>Touchの操作状態を取得する.
	*/
//==============================================================================
	public void	SetTouchInputStatus()
	{
		// Only touch index 0 is read, so extra fingers are ignored.
		if( Input.touchCount != 0 ){

			TouchPhase phase = Input.GetTouch(0).phase;

			// タッチ開始処理
			if( phase == (TouchPhase.Began) ){
				// Starts the frame counter that the tap and long-touch tests read.
				_TouchFrameCount++ ;
				_TouchBeginPoint = Input.GetTouch(0).position;
				_isTouch = true;
			}
			// タッチ終了処理
			if( phase == TouchPhase.Ended ){

				_TouchEndPoint = Input.GetTouch(0).position;	// タッチ終了地点

				// A long touch ends as LONGTOUCHEND, or as LONGTOUCHSWIPEEND if the finger
				// finished more than SWIPE_THRESHOLD pixels from where it started.
				if( _isLongTouch ){	// 長タッチ処理
_InputStatus	= (int)INPUTSTATUS.LONGTOUCHEND;
_TouchEndPoint = Input.GetTouch(0).position;	// タッチ終了地点

					if( Vector2.Distance( _TouchBeginPoint, _TouchEndPoint ) > SWIPE_THRESHOLD ){
						_InputStatus = (int)INPUTSTATUS.LONGTOUCHSWIPEEND;
					}
				}
				else{	// 短タッチ処理
					// Example: a counter of 8 at release gives TAP and 9 or more gives TOUCH; any
					// release more than 20 pixels from the start then becomes SWIPE regardless.
					if( _TouchFrameCount >TAP_THRESHOLD ){
						_InputStatus = (int)INPUTSTATUS.TOUCH;
					}else{
						_InputStatus = (int)INPUTSTATUS.TAP;
					}
					// スワイプ処理
					if( Vector2.Distance( _TouchBeginPoint, _TouchEndPoint ) > SWIPE_THRESHOLD ){
						_InputStatus = (int)INPUTSTATUS.SWIPE;
					}
				}
				// 全体初期化
				_TouchFrameCount = 0 ;
				// The reset comes before the long-touch block below, so a release frame never
				// enters it.
				_isTouch = false;
				_isLongTouch = false;
			}
			// タッチ移動処理
			if( phase == TouchPhase.Moved ){
			}
			if( phase == TouchPhase.Stationary ){
			}

			// 長タッチ処理
			if( _isTouch ){
				// Runs on every frame once the counter passes 10, so LONGTOUCH or LONGTOUCHSWIPE
				// is rewritten each frame and the end point follows the finger.
				if( _TouchFrameCount > LONGTAP_THRESHOLD ){
					_isLongTouch = true;
_InputStatus	= (int)INPUTSTATUS.LONGTOUCH;
					_TouchEndPoint = Input.GetTouch(0).position;	// タッチ終了地点

					if( Vector2.Distance( _TouchBeginPoint, _TouchEndPoint ) > SWIPE_THRESHOLD ){
						_InputStatus = (int)INPUTSTATUS.LONGTOUCHSWIPE;
					}
				}
			}

		}
	}

//==============================================================================
/** Mouse操作状態の取得処理.
	<ul>
	<li>Mouseの操作状態を取得する.
	*/
//==============================================================================
	public void	SetMouseInputStatus()
	{
		// Mouse input shares the counter and points with touch, but it has no long-press path and
		// it fires the down, up and while-held delegates.
		if( Input.GetMouseButtonDown(0) )	// 左ボタンを押したとき
		{
			_TouchFrameCount++ ;
			_TouchBeginPoint	= Input.mousePosition;
			_isTouch = true;

			if( TouchDownDelegate != null ) TouchDownDelegate();
		}

		if( Input.GetMouseButtonUp(0) )		// 左ボタンを離したとき
		{
			// The tap limit here is a counter of 5, not TAP_THRESHOLD, so a click counting 6 to 8
			// frames is TOUCH where the same touch would be TAP.
			if(  _TouchFrameCount > 5 )
			{
				_InputStatus	= ( (int)INPUTSTATUS.TOUCH );
			}
			else
			{
				_InputStatus	= ( (int)INPUTSTATUS.TAP ) ;
			}

	_TouchEndPoint = Input.mousePosition;

			// スワイプ処理
			if( Vector2.Distance( _TouchBeginPoint, _TouchEndPoint ) > SWIPE_THRESHOLD ){
				_InputStatus = (int)INPUTSTATUS.SWIPE;
			}
			// The up delegate runs after this reset, so a handler sees _isTouch false but can
			// still read the final _InputStatus and end point.
			_TouchFrameCount = 0;
			_isTouch = false;

			if( TouchUpDelegate != null ) TouchUpDelegate();
		}

		// タッチ中の場合
		if( _isTouch ){
			// Also runs on the press frame, because _isTouch was just set there.
			if( StationaryDelegate != null )	StationaryDelegate();	// スティック処理
		}
	}


//==============================================================================
/** キーパッド操作初期化処理.
*/
//==============================================================================
	public void		SetKeypadUpdateStates(){
}
//==============================================================================
/** キーパッド操作状態の取得処理.
*/
//==============================================================================
int OldKey;

	/// <summary>
	/// Runs after the touch and mouse steps; while pressed it copies the end point for
	/// GetTouchPoint and fires StationaryDelegate again, so with the mouse button held that
	/// delegate runs twice per frame.
	/// </summary>
	public void		SetKeypadStatus(){

			if( _isTouch ){
				_TouchNowPoint = _TouchEndPoint;
				// スティック処理
				if( StationaryDelegate != null ) StationaryDelegate();
			}else{
				OldKey = 0;
			}
	}

	public INPUTSTATUS	GetInputStatus()
	{
		// Read-and-clear: a second call in the same frame returns NONE, so only one consumer per
		// gesture sees the result.
		int	status = _InputStatus;
		_InputStatus = (int)INPUTSTATUS.NONE;
		return	((INPUTSTATUS)status);
	}

//==============================================================================
/** スワイプ方向取得処理.
	<ul>
	<li>スワイプをしている場合、方向を取得
	<li>スワイプしていない場合は NEWTRALが返る
	*/
//==============================================================================
	public DIRECTION GetSwipeDirection()
	{
		// Example: begin (100,100) and end (130,110) give dx 30 and dy 10; dx wins and exceeds 20,
		// and begin.x is less than end.x, so the result is RIGHT.
		float dx = Mathf.Abs( _TouchBeginPoint.x - _TouchEndPoint.x );
		float dy = Mathf.Abs( _TouchBeginPoint.y - _TouchEndPoint.y );

		// Ties (dx equal to dy) go to the vertical branch; Unity input y grows upward, so an end
		// point below the start gives DOWN.
		if(dx > dy){
			if(dx > SWIPE_THRESHOLD){
				if(_TouchBeginPoint.x > _TouchEndPoint.x ) return (DIRECTION.LEFT);
				else return (DIRECTION.RIGHT);
			}
		}
		else if(dy > SWIPE_THRESHOLD){
			if(_TouchBeginPoint.y > _TouchEndPoint.y) return (DIRECTION.DOWN);
			else return (DIRECTION.UP);
		}

		return (DIRECTION.NEWTRAL);
	}

//==============================================================================
/** 移動点取得処理.
	<ul>
	<li>動いている座標を取得する.
	*/
//==============================================================================
	public Vector3 GetTouchPoint()
	{
		return ((Vector3)_TouchNowPoint);
	}

//==============================================================================
/** 判別領域内取得処理.
	<ul>
	<li>指定領域内のタッチかを判定する.
	*/
//==============================================================================
public bool IsTouchPoint(float x, float y, float w, float h)
{
	// Tests the last end point, not the begin point, with strict bounds, so points on the
	// rectangle's edges count as outside.
	if( _TouchEndPoint.x > x && _TouchEndPoint.x < (x+w) && _TouchEndPoint.y > y && _TouchEndPoint.y < (y+h) ){

		return	(true);
	}
	return	(false);
}
public static void DebugLog (int loglevel, string str){

}




//==============================================================================
/* 時間経過中にデバッグ表示する
*/
//==============================================================================
public static float ElapsedTime(string tagname = "")
{
	return 0f;
}

// _objから子オブジェクトのComponentを列挙します。
// （引数には列挙したいコンポーネントを指定する）
public static void getTypeComponentFromAllChildAndObject<Type>(GameObject _obj, ref List<Type> _refList)where Type : Component{
	// Depth-first: the object itself is added before its children, and results are appended to
	// whatever the list already holds.
	Type comp = _obj.GetComponent< Type >();
	if(comp != null){
		_refList.Add(comp);
	}
	for(int i = 0; i < _obj.transform.childCount; i++){
		getTypeComponentFromAllChildAndObject<Type>( _obj.transform.GetChild(i).gameObject , ref _refList );
	}
}


// Rendererのスマフォ用(シャドウとライトプローブ切る)
public static void MobileRendererSetting(Renderer _targetRenderer){
	_targetRenderer.castShadows = false;
	_targetRenderer.receiveShadows = false;
	_targetRenderer.useLightProbes = false;
}
/// <summary>
/// Applies the same three settings to the object's own renderer and to every renderer below it.
/// </summary>
public static void MobileRendererSetting(GameObject _targetObject){
	List<Renderer> refComp = new List<Renderer>();
	getTypeComponentFromAllChildAndObject<Renderer>( _targetObject , ref refComp );
	foreach(Renderer it in refComp){
		it.castShadows = false;
		it.receiveShadows = false;
		it.useLightProbes = false;
	}
}

// オブジェクト破棄の際にルームから抜けない場合があるので同期をとるコンポーネントを筆箱
public static void removePhotonObject(GameObject _obj)
{
	// Only the first PhotonSerializeView in search order is destroyed (the object's own, if it has
	// one); the break leaves any others in place.
	List<PhotonSerializeView> basketComp = new List<PhotonSerializeView>();
	getTypeComponentFromAllChildAndObject<PhotonSerializeView>( _obj , ref basketComp );
	foreach(PhotonSerializeView it in basketComp){
		UnityEngine.Object.Destroy( it );
		break;
	}
	basketComp.Clear();
	basketComp = null;
	// Likewise, only the first PhotonView found is destroyed.
	List<PhotonView> refComp = new List<PhotonView>();
	getTypeComponentFromAllChildAndObject<PhotonView>( _obj , ref refComp );
	foreach(PhotonView it in refComp){
		UnityEngine.Object.Destroy( it );
		break;
	}
}
}
