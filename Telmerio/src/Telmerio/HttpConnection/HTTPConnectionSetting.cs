/*
 * Static connection defaults: parallel request and retry counts, a timeout in seconds, the
 * resource server address, and a file URL for the temporary cache folder.
 */
using UnityEngine;

namespace Telmerio.HttpConnection
{
    /// <summary>
    /// HTTP通信管理クラス
    /// </summary>
    public static class HTTPConnectionSetting
	{
		public static	int	DefaultParallelRunningRequest = 3;
		public static	int	DefaultRetryCount = 3;
		public static	float DefaultTimeOut = 30f;
		public static	string	ServerURL = Connection.resource_server;
		public static	string	LocalFilePath = "file:///" + Application.temporaryCachePath + "/";
		
		public static int ParallelRunningRequest = 3;

		/// <summary>
		/// プラットフォームを含めたURLを取得
		/// </summary>
		public static string GetPlatformServerURL()
		{
			var url = Connection.resource_server;
			
			// The platform folder is a fixed string, whatever platform runs.
			url += "ANDROID/";
			
			return url;
		}
		
	}
}
