// Stand-in for the UCSS remoting client: AMF0 calls over HTTP POST, replies delivered on the engine's frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;

namespace Ucss
{
	public static class UCSSconfig
	{
		public static float requestDefaultTimeOut = 30f;
	}
}

namespace AMF
{
	public enum UCSSprotocols { AMF }

	public enum UCSSservices { API }

	public class EventHandlerAMFSuccess
	{
		private readonly Action<object, string> handler;

		public EventHandlerAMFSuccess(Action<object, string> _handler)
		{
			handler = _handler;
		}

		public void Invoke(object result, string transactionId)
		{
			if (handler != null) handler(result, transactionId);
		}
	}

	public class AMFRequest
	{
		public string method;
		public List<object> parameters;
		public string transactionId;
		public float timeOut = Ucss.UCSSconfig.requestDefaultTimeOut;
		public EventHandlerAMFSuccess successCallback;
		public Action<object, string> onError;

		public AMFRequest(string _method, List<object> _parameters, string _destination)
		{
			method = _method;
			parameters = _parameters;
			transactionId = UCSS.GenerateTransactionId(_method);
		}
	}

	public static class UCSS
	{
		private static readonly Dictionary<string, string> urls = new Dictionary<string, string>();
		private static readonly HashSet<string> pending = new HashSet<string>();
		private static readonly Queue<Action> replies = new Queue<Action>();
		private static int lastId;
		private static UCSSPump pump;

		public static void InitService(object protocol, object service, string url, Action onSuccess, Action<string, string> onError)
		{
			urls[service.ToString()] = url;
			if (onSuccess != null) onSuccess();
		}

		// The game calls this after each set-up and request; there is no protocol object to give here.
		public static void GetInitedProtocol(string service) { }

		public static string GenerateTransactionId(string method)
		{
			return method + "#" + Interlocked.Increment(ref lastId);
		}

		public static void RemoveTransaction(object service, string transactionId)
		{
			lock (pending) pending.Remove(transactionId);
		}

		public static void DoRequest(object service, AMFRequest req)
		{
			if (pump == null)
			{
				GameObject go = new GameObject("UCSS");
				UnityEngine.Object.DontDestroyOnLoad(go);
				pump = go.AddComponent<UCSSPump>();
			}
			string url;
			urls.TryGetValue(service.ToString(), out url);
			lock (pending) pending.Add(req.transactionId);
			ThreadPool.QueueUserWorkItem(delegate { Send(url, req); });
		}

		private static void Send(string url, AMFRequest req)
		{
			object value;
			bool ok = false;
			try
			{
				if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("service not initialised for " + req.method);
				byte[] body = Amf0.WriteMessage(req.method, "/1", req.parameters != null ? req.parameters.ToArray() : new object[0]);
				HttpWebRequest http = (HttpWebRequest)WebRequest.Create(url);
				http.Method = "POST";
				http.ContentType = "application/x-amf";
				http.Timeout = http.ReadWriteTimeout = (int)(req.timeOut * 1000);
				http.ContentLength = body.Length;
				using (Stream s = http.GetRequestStream()) s.Write(body, 0, body.Length);
				MemoryStream reply = new MemoryStream();
				using (WebResponse res = http.GetResponse())
				using (Stream s = res.GetResponseStream()) s.CopyTo(reply);
				string target, response;
				value = Amf0.ReadMessage(reply.ToArray(), out target, out response);
				ok = target.EndsWith("/onResult");
				if (!ok)
				{
					AMFObject status = value as AMFObject;
					value = status != null && status["description"] != null ? status["description"] : (object)("AMF error: " + target);
				}
			}
			catch (Exception e)
			{
				value = e.Message;
			}
			lock (replies)
			{
				replies.Enqueue(delegate
				{
					lock (pending)
					{
						if (!pending.Contains(req.transactionId)) return;
					}
					if (ok)
					{
						if (req.successCallback != null) req.successCallback.Invoke(value, req.transactionId);
					}
					else if (req.onError != null)
					{
						req.onError(value, req.transactionId);
					}
				});
			}
		}

		internal static void DeliverReplies()
		{
			while (true)
			{
				Action reply;
				lock (replies)
				{
					if (replies.Count == 0) return;
					reply = replies.Dequeue();
				}
				reply();
			}
		}
	}

	/// <summary>Hidden object that hands the replies to the game in its Update.</summary>
	public class UCSSPump : MonoBehaviour
	{
		void Update()
		{
			UCSS.DeliverReplies();
		}
	}
}
