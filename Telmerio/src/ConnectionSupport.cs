/*
 * Runs server calls one at a time through a queue owned by a singleton. A caller builds a
 * ConnectionSupport and calls Run, which marks it READY and passes it to the parent's Add; the
 * first queued request starts at once, and later ones start when Update finds them at the head.
 * While the head is SENDING, Update shows a busy animation after one second, triggers timeout
 * handling and drops finished heads. Each request is sent over UCSS as AMF, retries failures on
 * its own, and ends as COMPLETE, ERROR or WAIT. Touch input stays disabled while the queue is
 * non-empty.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ucss;
using AMF;



//====================================================================================
//====================================================================================
//====================================================================================
public class ConnectionSupportParent : SingletonMonoBehaviour<ConnectionSupportParent>
{
	private const float TIME_TO_START_BUSY_ANIMATION = 1.0f;

	public static readonly string PURCHASE_SERVICE = "PurchaseService";

	private string host_url;

	/// <summary>
	/// A first-in-first-out queue of pending requests; only the head is ever sending.
	/// </summary>
	private LinkedList<ConnectionSupport> request;

	/// <summary>
	/// The Time.time at which the head request last started or retried; Update measures both the
	/// animation delay and the timeout from here.
	/// </summary>
	private float start_time;

	/// <summary>
	/// Set once the head has timed out, so onTimeout fires only once per attempt; ResetTimeout
	/// clears it.
	/// </summary>
	private bool timeout = false;
	/// <summary>
	/// True when Update showed the animation, so Update hides it exactly once.
	/// </summary>
	private bool busy_animation = false;

	//インジケータ用
	private bool indicator = false;

	public ConnectionSupportParent()
	{
		request = new LinkedList<ConnectionSupport>();
		start_time = 0;
		timeout = false;
	}

	/// <summary>
	/// Must run before any request: it registers the main API service at Connection.host and the
	/// purchase service at Connection.purchase_server, and a setup failure throws from the failure
	/// callback.
	/// </summary>
	public static void Initialize()
	{

		//UCSS通信のセットアップ
		UCSS.InitService( UCSSprotocols.AMF ,
		                 UCSSservices.API ,
		                 Connection.host ,
		                 delegate(){
			UCSS.GetInitedProtocol(UCSSservices.API.ToString());
		},
		                 delegate(string error , string transactionId){
			throw new Exception(error);
		});
		//UCSS通信のセットアップ
		UCSS.InitService( UCSSprotocols.AMF ,
		                 PURCHASE_SERVICE ,
		                 Connection.purchase_server ,
		                 delegate(){ // 成功時イベントハンドラ
			UCSS.GetInitedProtocol(UCSSservices.API.ToString());
		},
		                 delegate(string error , string transactionId){ // 失敗時イベントハンドラ
			throw new Exception(error);
		});
	}

	public void Update()
	{
		if(request.Count == 0)  {
			return;
		}
		// 先頭のリクエストから確認して、処理済みのものは削除していく
		while(request.Count > 0)
		{
			// WAIT or NON at the head ends the loop, so a request waiting in its retry window
			// blocks every request behind it until Retry.
			ConnectionSupport con = request.First.Value;
			if(con.ConnectionStatus == ConnectionSupport.CONNECTION_STATUS.READY) {
				con.StartConnection();
				ResetTimeout();
				break;
			}
			else if(con.ConnectionStatus == ConnectionSupport.CONNECTION_STATUS.SENDING)
			{
				if (!timeout)
				{
					float diff = (Time.time - start_time);
					// Skipped while Indicator is on, because that setter shows the animation
					// itself.
					if (!Indicator && !busy_animation && diff >= TIME_TO_START_BUSY_ANIMATION)
					{
						TelmerioUtil.ShowBusyAnimation();
						busy_animation = true;
					}

					// Example: with a timeout of 30, an attempt started at Time.time 100 times out
					// on the first Update at or after 130.
					if(diff >= Ucss.UCSSconfig.requestDefaultTimeOut)
					{
						//アニメーション解除
						if ( busy_animation ) {
							TelmerioUtil.HideBusyAnimation();
							busy_animation = false;
						}

						timeout = true;
						// onTimeout goes through onError, which may start a retry and call
						// ResetTimeout, clearing the flag set just above.
						con.onTimeout();
					}
				}
				//終わるまでは確認する必要がないので終了
				break;
			}
			else if(con.ConnectionStatus == ConnectionSupport.CONNECTION_STATUS.COMPLETE || con.ConnectionStatus == ConnectionSupport.CONNECTION_STATUS.ERROR) {
				// Finished heads are removed and the loop continues, so the next READY request
				// starts in the same frame.
				request.RemoveFirst();
			}
			else {
				break;
			}
		}

		// 処理済みになったので
		if(request.Count == 0)
		{
			//お知らせウインドウ等で入力不可になっている場合の防止
			GameManager.Instance.EnableTouch();

			// Reached only on the frame the queue drains, because an empty queue returns at the
			// top of Update.
			if ( busy_animation ) {
				TelmerioUtil.HideBusyAnimation();
				busy_animation = false;
			}

		}
	}

	// 新規リクエスト通信を追加
	public void Add(ConnectionSupport req)
	{
		// 対象のリクエストがあるかどうかを調べて無ければ追加
		foreach(ConnectionSupport iter in request)
		{
			// Reference equality, so running a request that is already queued does not queue it
			// twice.
			if(iter == req) return;
		}
		request.AddLast(req);
		// 初めて追加されたときは、直ぐに実行する
		if(request.Count == 1)
		{
			// Touch stays disabled until the queue drains or a request fails.
			GameManager.Instance.DisableTouch();
			req.StartConnection();
			ResetTimeout();
		}
	}

	public void ResetTimeout()
	{
		start_time = Time.time;
		timeout = false;
	}

	// 登録されているリクエストを全部終了させる(エラー&閉じる)
	// 通常は使用禁止!
	public void ForceClear()
	{
		// Drops the requests without calling their callbacks or changing their status; touch and
		// the busy animation are left as they are.
		request.Clear();
		ResetTimeout();
	}

	// 通信中かどうか
	public bool Busy
	{
		get
		{
			return (request.Count) > 0;
		}
	}

	public bool Indicator
	{
		get { return this.indicator; }
		set
		{
			if (this.indicator == value) return;
			this.indicator = value;

			// If Update already shows the animation, the indicator takes it over rather than
			// showing a second one; turning the indicator off always hides it.
			if ( this.indicator ) {
				if ( busy_animation ) { // フリーズ防止
					busy_animation = false;
				} else {
					TelmerioUtil.ShowBusyAnimation();
				}
			}else{
				TelmerioUtil.HideBusyAnimation();
			}
		}
	}

}

//====================================================================================
//====================================================================================
//====================================================================================
public class ConnectionSupport
{
	public static readonly string Success = "Success";
	public static readonly string Failure = "Failure";

	public enum CONNECTION_STATUS
	{
		NON,
		READY,
		SENDING,
		WAIT,			// 通信エラー、状態の為ウインドウ開いて継続
		COMPLETE,
		ERROR,
	};

	private string API = String.Empty;
	private string TransactionId = String.Empty;

	/// <summary>
	/// Overwritten with UCSS's default timeout on every StartConnection.
	/// </summary>
	private float timeOutTime = 30f;
	public 	string _message = String.Empty;
	private bool _isConnection = false;
	
	/// <summary>
	/// Attempts per run: with 3, a failure is followed by two automatic retries and the third
	/// failure reaches FinishAsError; a value of 1 or less means no automatic retry.
	/// </summary>
	private readonly int RetryDefaultCount = 3;
	
	private int RetryCount = 0;

	CONNECTION_STATUS Status = CONNECTION_STATUS.NON;
	
	private float runStartTime;

	/// <summary>
	/// Makes the next StartConnection replace the transaction id with a fresh one; it is cleared
	/// once used.
	/// </summary>
	private bool isNewGenerateTransaction;

	/// <summary>
	/// Kept by reference, so AddRequestValues and ClearRequestValues change the caller's list, and
	/// every later attempt sends its current contents.
	/// </summary>
	private List<object> RequestValues;

	// コンストラクタ
	public ConnectionSupport(string _api , System.Collections.Generic.List<object> _values , System.Action<System.Collections.DictionaryEntry> _valueControlCallback = null, System.Action<string ,ConnectionSupport> _finishCallBack = null,int _retryCount = 3)
	{
		RetryDefaultCount = _retryCount;
		RetryCount = RetryDefaultCount;

		API = _api;
		RequestValues = _values;
		ValueControlCallback	= _valueControlCallback;
		FinishCallBack			= _finishCallBack;

		_isConnection = false;
		Status = CONNECTION_STATUS.NON;

		// Null sends to the main API service; setting it, for example to PURCHASE_SERVICE, routes
		// the request to another registered service.
		ServiceName = null;
	}
	
	// APIタイムアウト時間取得用
	public float TimeOutTime
	{
		get
		{
			return this.timeOutTime;
		}
	}
	
	public ConnectionSupport.CONNECTION_STATUS ConnectionStatus
	{
		get
		{
			return this.Status;
		}
	}

	//コネクションAPI取得用
	public string ConnectionAPI
	{
		get
		{
			return API;
		}
	}
	
	public float RunStartTime
	{
		get
		{
			return this.runStartTime;
		}
	}

	public string TransactionID
	{
		get
		{
			return TransactionId;
		}
	}
	
	public bool isConnection
	{
		get
		{
			return this._isConnection;
		}
	}

	// 実際に送信先のサービスを決めている
	public string ServiceName { get; set; }

	public void ResetTransaction()
	{
		isNewGenerateTransaction = true;
	}

	public void Run()
	{
		Status = CONNECTION_STATUS.READY;

		// Add ignores a request that is already queued.
		ConnectionSupportParent.Instance.Add(this);
	}

	public void StartConnection()
	{
	
		// Used only to build the log text below.
		StringBuilder sb = new StringBuilder();
		sb.Append("RequestValues : ");
		foreach(object RValue in RequestValues){
			sb.Append(RValue.ToString() + " : ");
		}
	
		_isConnection = true;

		runStartTime = Time.time;
		// A new AMFRequest is built for each attempt, so retries resend the same API name with the
		// current RequestValues.
		AMFRequest req = new AMFRequest(API , RequestValues , string.Empty);

		// アクセスの試行毎に変更する必要ないので生成時に設定
		timeOutTime = req.timeOut = UCSSconfig.requestDefaultTimeOut;

		// Each attempt keeps the id its new request generated, unless ResetTransaction or
		// ResetAndRetryConnection asked the block below to replace it.
		TransactionId = req.transactionId;

		// Retry時は生成しなおし
		if (isNewGenerateTransaction)
		{
			CmnSystem.DebugLog(0,"ResetTransaction! : "+ TransactionID);
			isNewGenerateTransaction = false;
			TransactionId = req.transactionId = UCSS.GenerateTransactionId (API);
			CmnSystem.DebugLog(0,"GenerateTransactionId:"+ TransactionID);
		}

		CmnSystem.DebugLog(0,	"[ ConnectionSupport : " + API + " ] Run() UnityTime:" + Time.time + 
					"\ntransactionId : " + req.transactionId +
					"\nAPIServer : " + UCSSservices.API.ToString() + 
					"\n" + sb.ToString()
					);

		req.successCallback = new EventHandlerAMFSuccess(onSuccess);
		req.onError = onError;

		// Set before sending, so the parent's Update watches this request for timeout from now on.
		Status = CONNECTION_STATUS.SENDING;

		if(ServiceName == null) {
			//発射
			UCSS.DoRequest(UCSSservices.API,req);
			//シリアライズ
			UCSS.GetInitedProtocol( UCSSservices.API.ToString() );
		}
		else
		{
			//発射
			UCSS.DoRequest(ServiceName,req);
			//シリアライズ
			UCSS.GetInitedProtocol( ServiceName );
		}
	}
	
	private void onSuccess(object o ,string s){

		CmnSystem.DebugLog(0,"ConnectionSuccess object:" + o.ToString() + " s:" + s);
		
		_isConnection = false;
		bool IsError = false;
		
		_message = null;

		// Any response that is not an AMFObject counts as an error.
		if(o.ToString() == "AMF.AMFObject"){

			AMFObject obj = o as AMFObject;

			// Every entry is visited: a "value" entry reaches ValueControlCallback even when
			// "result" is NG, and which of the two is seen first depends on hashtable order.
			foreach(DictionaryEntry v in (Hashtable)obj){

				if(v.Key.Equals("result")){
					if(v.Value.Equals("NG")){
						CmnSystem.DebugLog(2,string.Format("RESULT:NG [{0}]", TransactionID));
						IsError = true;
					}
				}

				if(v.Key.Equals("value")) {

				    if( ValueControlCallback != null ) {
						ValueControlCallback(v);
					}
				}
			}
		}
		else{
			IsError = true;
		}

		// The transaction is removed from the API service whatever the outcome.
		UCSS.RemoveTransaction(UCSSservices.API , s);

		// A server-side NG or a non-AMF response skips the automatic retry and goes straight to
		// FinishAsError; _message is null at this point.
		if(IsError){
			FinishAsError(_message);
		}else{

			Status = CONNECTION_STATUS.COMPLETE;

			if(FinishCallBack != null)	{
				FinishCallBack( ConnectionSupport.Success , this );
			}
		}

	}
	
	private void onError(object o ,string s){

		UCSS.RemoveTransaction(UCSSservices.API , s);

		// Pre-decrement: with RetryCount 3, the first two errors retry and the third finishes.
		if((RetryCount -= 1) > 0 )
		{
			CmnSystem.DebugLog(0,"[ ConnectionSupport : " + API + " ] AutoRetry >>>>>>");
			StartConnection();
			// Restarts the parent's timeout clock for the new attempt, since this request is still
			// the queue head.
			ConnectionSupportParent.Instance.ResetTimeout();
		}
		else
		{
			FinishAsError(o.ToString());
		}
	}

	public void onTimeout()
	{
		// A timeout is handled as an ordinary error and uses up one retry.
		onError("timeout", TransactionId);
	}

	/// <summary>
	/// Without a finish callback the request parks in WAIT behind a retry window and stays at the
	/// queue head; with one it becomes ERROR and Update removes it.
	/// </summary>
	private void FinishAsError(string message)
	{
		GameManager.Instance.EnableTouch();

		CmnSystem.DebugLog(0,  "[ConnectionSupport] Failed request " + API + " : " + message);

		_isConnection = false;

		// 終了コールバックが登録されていればその動作をする
		if(FinishCallBack != null)
		{
			Status = CONNECTION_STATUS.ERROR;
			FinishCallBack( ConnectionSupport.Failure , this );
		}
		else
		{
			Status = CONNECTION_STATUS.WAIT;
			TelmerioUtil.Instance.RetryWindowControl(this,message);
		}
	}

	//強制Retry
	
	public void Retry()
	{
		CmnSystem.DebugLog(0,  "[ ConnectionSupport : " + API + " ] Retry()");

		_isConnection = false;
		// Restores the full retry allowance for the manual retry.
		RetryCount = RetryDefaultCount;

		TelmerioUtil.Instance.DisableRetryWindow();

		// A WAIT request is still the queue head, so it restarts directly; any other status goes
		// back through Run and the queue.
		if ( ConnectionStatus == CONNECTION_STATUS.WAIT ){
			GameManager.Instance.DisableTouch();
			StartConnection();
			ConnectionSupportParent.Instance.ResetTimeout();
		}else{
			Run();
		}
	}

	public void ResetAndRetryConnection()
	{
		_isConnection = false;
		// Forces a fresh transaction id on the next StartConnection.
		isNewGenerateTransaction = true;

		UCSS.GetInitedProtocol( UCSSservices.API.ToString() );

		Retry();
	}

	public bool AddRequestValues(object _o)
	{
		if(RequestValues == null)	return false;

		RequestValues.Add(_o);

		return true;
	}
	public void ClearRequestValues()
	{
		if(RequestValues == null)	return;

		RequestValues.Clear();
	}

	//-----
	private System.Action<System.Collections.DictionaryEntry>	ValueControlCallback = null;
	// データ受信した場合の処理に渡すデリゲートの追加 .
	public void AddValueControlCallback(System.Action<System.Collections.DictionaryEntry> _callBack)
	{
		ValueControlCallback += _callBack;
	}
	public void RemoveValueControlCallback(System.Action<System.Collections.DictionaryEntry> _callBack)
	{
		ValueControlCallback -= _callBack;
	}
	public void ResetValueControlCallback()
	{
		if(ValueControlCallback == null){
			return;
		}
		ValueControlCallback = null;
	}

	// ----
	private System.Action<string ,ConnectionSupport>	FinishCallBack = null;
	public void AddFinishCallBack(System.Action<string ,ConnectionSupport> _callback)
	{
		FinishCallBack += _callback;
	}
	public void RemoveFinishCallBack(System.Action<string ,ConnectionSupport> _callback)
	{
		FinishCallBack -= _callback;
	}
	public void ResetFinishCallBack()
	{
		if(FinishCallBack == null){
			return;
		}
		FinishCallBack = null;
	}


	//-----

public static void SimpleRequest(string method, System.Action<System.Collections.DictionaryEntry> callback, params object[] param)
{
// No finish callback is given, so a failed request ends in WAIT with the retry window shown.
ConnectionSupport request = new ConnectionSupport( method , new System.Collections.Generic.List<object>(param) , callback );

		request.Run();
	}

}
