/*
 * Queues HTTPRequest objects and runs a bounded number of them in parallel from a coroutine that
 * ticks once per frame. New requests wait in StandbyRunningRequest and move in FIFO order to
 * RunningRequest while the running count is below HTTPConnectionSetting.ParallelRunningRequest.
 * FinishCallBack, which both StartRequest overloads attach, removes successes and parks failures
 * in ErrorRequest, recording each distinct code in ErrorCodes. The loop handles timeouts and
 * retries. ErrorConnectionRetry requeues the failures, and StopConnectionAll drops everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telmerio.HttpConnection
{
    public class HTTPRequestControl : SingletonMonoBehaviour<HTTPRequestControl>
    {
        private List<HTTPRequest> StandbyRunningRequest = new List<HTTPRequest>();
        private List<HTTPRequest> RunningRequest = new List<HTTPRequest>();
        private List<HTTPRequest> ErrorRequest = new List<HTTPRequest>();
        private List<int> ErrorCodes = new List<int>();

        public bool isConnection
        {
            get
            {
                // Failed requests count here only until the loop takes them out of RunningRequest,
                // so this turns false when only failures remain.
                return (RunningRequest.Count > 0 || StandbyRunningRequest.Count > 0);
            }
        }

        public int StandbyConnectionCount
        {
            get
            {
                return StandbyRunningRequest.Count;
            }
        }

        public int RunningConnectionCount
        {
            get
            {
                return RunningRequest.Count;
            }
        }

        public float RunningConnectionProgress
        {
            get
            {
                float p = 0;
                foreach (HTTPRequest r in RunningRequest)
                {
                    p += r.Progress;
                }

                return p;
            }
        }

        public int ErrorConnectionCount
        {
            get
            {
                return ErrorRequest.Count;
            }
        }

        public bool CheckErrorCodeInErrorRequests(int _code)
        {
            return ErrorCodes.Contains(_code);
        }

        public bool CheckErrorCategoryInErrorRequests(HTTPRequest.ERRORCATEGORY _category)
        {
            foreach (int code in ErrorCodes)
            {
                // Integer division keeps the hundreds digit: 503 gives 5, which is compared with
                // the category's integer value.
                int temp_category = code / 100;
                if (temp_category == (int)_category)
                    return true;
            }
            return false;
        }

        public List<int> GetAllErrorCode()
        {
            // Returns the live list, so later clears and additions show through to the caller.
            return ErrorCodes;
        }

        void Start()
        {
            StartCoroutine(StartRoop());
        }

        void Update()
        {
        }

        IEnumerator StartRoop()
        {
            while (true)
            {
                yield return null;
                if (StandbyRunningRequest.Count > 0 || RunningRequest.Count > 0)
                {
                    // Failed and timed-out requests stay in RunningRequest until this removal on
                    // the next pass, and hold a parallel slot until then.
                    RunningRequest.RemoveAll(r => ErrorRequest.Contains(r));
                    foreach (HTTPRequest request in RunningRequest)
                    {
                        // A started request whose LastUpdateTime is more than DefaultTimeOut
                        // seconds old is cancelled and parked as an error with its current
                        // ErrorCode.
                        if (request.Status == HTTPRequest.STATUS.STARTED && request.LastUpdateTime + HTTPConnectionSetting.DefaultTimeOut < Time.time)
                        {
                            request.CancelRun();
                            ErrorRequest.Add(request);
                            if (!ErrorCodes.Contains(request.ErrorCode))
                            {
                                ErrorCodes.Add(request.ErrorCode);
                            }
                        }
                        else if (request.Status == HTTPRequest.STATUS.WAYTING_RETRY)
                        {
                            StartCoroutine(request.Run());
                        }
                    }

                    // Free slots are filled from the front of the standby list, so requests start
                    // in the order they were queued without going over the parallel limit.
                    if (RunningRequest.Count < HTTPConnectionSetting.ParallelRunningRequest)
                    {
                        while (StandbyRunningRequest.Count != 0 && RunningRequest.Count < HTTPConnectionSetting.ParallelRunningRequest)
                        {
                            HTTPRequest req = StandbyRunningRequest[0];
                            RunningRequest.Add(req);
                            StandbyRunningRequest.Remove(req);
                            StartCoroutine(req.Run());
                        }
                    }
                }
            }
        }

        private void FinishCallBack(HTTPRequest _request)
        {
            if (_request.Status == HTTPRequest.STATUS.ERRPR)
            {
                // When the code is retryable and RetryCheckAndUpdateRetryCount returns true, the
                // method returns early and leaves the request in RunningRequest with no error
                // recorded.
                if (CanRetryErrorCode(_request.ErrorCode) && _request.RetryCheckAndUpdateRetryCount())
                {
                    return;
                }
                CmnSystem.DebugLog(CmnSystem.LOG_LEVEL_ERROR, "[HTTPRequestControl] Error");
                ErrorRequest.Add(_request);
                if (!ErrorCodes.Contains(_request.ErrorCode))
                {
                    ErrorCodes.Add(_request.ErrorCode);
                }
            }
            else
            {
                RunningRequest.Remove(_request);
            }
        }

        public bool CanRetryErrorCode(int _code)
        {
            // A code whose hundreds digit matches the client-error or server-error category is
            // final; a code in any other category may be retried.
            int category = _code / 100;

            if (category == (int)STATUSCODE.CLIENT_ERROR)
                return false;

            if (category == (int)STATUSCODE.SERVER_ERROR)
                return false;

            return true;
        }

        public void StartRequest(HTTPRequest _request)
        {
            // Re-adds the request's existing callback after FinishCallBack. The request only
            // starts when the loop promotes it on a later frame.
            Action<HTTPRequest> ac = _request.CallBack;
            _request.RemoveCallBack(ac);
            _request.AddCallBack(FinishCallBack);
            _request.AddCallBack(ac);
            StandbyRunningRequest.Add(_request);
        }

        public void StartRequest(string _url, Action<HTTPRequest> _callback)
        {
            HTTPRequest request = new HTTPRequest(_url, null, true);
            request.AddCallBack(FinishCallBack);
            request.AddCallBack(_callback);
            StandbyRunningRequest.Add(request);
        }

        public void ErrorConnectionRetry()
        {
            foreach (HTTPRequest r in ErrorRequest)
            {
                // Failures rejoin the back of the standby queue with their retry state reset, and
                // the error lists are emptied so that code and category checks start fresh.
                r.ResetRetry();
                StandbyRunningRequest.Add(r);
            }
            ErrorRequest.Clear();
            ErrorCodes.Clear();
        }

        public void StopConnectionAll()
        {
            StandbyRunningRequest.Clear();
            ErrorRequest.Clear();
            ErrorCodes.Clear();

            // Running requests are cancelled before their list is cleared; standby requests were
            // never started and are just discarded.
            foreach (HTTPRequest r in RunningRequest)
            {
                r.CancelRun();
            }
            RunningRequest.Clear();
        }
    }
}
