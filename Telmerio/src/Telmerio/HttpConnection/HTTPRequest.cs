/*
 * Wraps one Unity WWW download as a coroutine with a status, progress and retry count. While Run
 * waits, it tracks progress and the time of the last gain. When it ends it hands the request to
 * the callback, either with ERRPR and the WWW error text or with COMPLETE. CancelRun ends the wait
 * with no callback, and retries are driven from outside through RetryCheckAndUpdateRetryCount and
 * ResetRetry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Telmerio.HttpConnection
{
    /// <summary>
    /// HTTP通信基盤クラス
    /// </summary>
    public class HTTPRequest
    {
        protected WWW connection = null;
		
		protected string	url;
		protected string 	fileName;
		protected STATUS	status;
		protected int		retryCount;
		protected float		lastUpdateTime;
		protected float		progress;
		protected string	errorMessage = null;
		protected System.Action<HTTPRequest>	callback = null;

        protected bool addUrlRandomSuffix = true;

		public HTTPRequest( string _url, System.Action<HTTPRequest> _callback, bool _addUrlRandomSuffix = true	)
        {
			// Backslashes become slashes before escaping, while fileName is taken from the
			// unconverted argument.
			url = System.Uri.EscapeUriString(_url.Replace('\\','/'));
			fileName = System.IO.Path.GetFileNameWithoutExtension(_url);
			status = STATUS.WAYTING_START;
			callback += _callback;
			progress = 0;
			retryCount = HTTPConnectionSetting.DefaultRetryCount;
            addUrlRandomSuffix = _addUrlRandomSuffix;
		}
		
		public System.Action<HTTPRequest>	CallBack{ get{ return callback; } }
		public void AddCallBack(System.Action<HTTPRequest> _callback)
		{
			callback += _callback;
		}
		public void RemoveCallBack(System.Action<HTTPRequest> _callback)
		{
			callback -= _callback;
		}
		public WWW	Connection{ get{ return connection; } }
		public string Url{ get{ return url; } }
		public string FileName{ get{ return fileName; } }
		public STATUS Status{ get{ return status; } }
		public float LastUpdateTime{ get{ return lastUpdateTime; } }
		public float Progress{ get{ return progress; } }
		public int RestRetryCount{ get{ return retryCount; } }
		public string ErrorMessage{ get{ return errorMessage; } }
		public int ErrorCode{ get {
                try
                {
                    if (string.IsNullOrEmpty(errorMessage)) return -1;
                    // The WWW error text is read as starting with an HTTP status, so "404 Not
                    // Found" gives 404; text that is too short or not numeric lands in the catch
                    // and gives -1.
                    return int.Parse(errorMessage.Substring(0, 3));
                }
                catch (System.Exception e)
                {
                    CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_INFO, "[ HTTPRequest ] ErrorCode:" + e.Message);
                    return -1;
                }
            } 
        }
		public bool RetryCheckAndUpdateRetryCount()
		{
			// Pre-decrement: with the default of 3 the calls return true, true, then false, so at
			// most two retries follow the first attempt.
			if( --retryCount <= 0 )
				return false;
				
			status = STATUS.WAYTING_RETRY;
			return true;
		}
		public void ResetRetry()
		{
			retryCount = HTTPConnectionSetting.DefaultRetryCount;
		}
	
	
		public void CancelRun()
		{
			status=STATUS.ERRPR;
		}
		public virtual IEnumerator Run()
		{
			status = STATUS.STARTED;
			// The random rnd query value makes each request URL distinct, which keeps caches from
			// serving an earlier response. The using block disposes the WWW after the callback
			// returns, so its data must be read inside the callback.
			using( connection = new WWW(url+(addUrlRandomSuffix?"?rnd=" + UnityEngine.Random.Range(0, int.MaxValue):string.Empty)) )
			{
				lastUpdateTime = Time.time;
				while( !connection.isDone && status != STATUS.ERRPR)
				{
					// lastUpdateTime moves only when progress grows, so comparing it with
					// Time.time shows how long a download has stalled.
					if(progress < connection.progress)
		                lastUpdateTime = Time.time;
					
					progress = connection.progress;
					
					yield return null;
				}

                // A cancelled request leaves here without calling the callback.
                if (status == STATUS.ERRPR)
                    yield break;
				
				if( string.IsNullOrEmpty(connection.error) == false )
				{
					status = STATUS.ERRPR;
					errorMessage = connection.error;
					
					CmnSystem.DebugLog( CmnSystem.LOG_LEVEL_ERROR, "[HTTPRequest] ErrorCode:" + connection.error + " ( TargetUrl : " + url + " )");

					if (callback != null) callback(this);	
					
					yield break;
				}
				
				status = STATUS.COMPLETE;
				// メインスレッドで実行する処理
				if (callback != null) callback(this);

            }
        }


        /// <summary>
		/// HTTP通信リクエスト
		/// </summary>
		public enum	STATUS{
			NON,
			WAYTING_START,
			WAYTING_RETRY,
			STARTED,
			ERRPR,
			COMPLETE
		}
		/// <summary>
		/// ERRORResponceCategory
		/// </summary>
		public enum ERRORCATEGORY
		{
			CLIENT_ERROR = 4, //Request is wrong
			SERVER_ERROR = 5 //Server cannnot respond
		}
    }
}
