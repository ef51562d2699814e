/*
 * Holds one server address table per purpose and picks the active entry from each when the class
 * is first used.
 */
using System.Collections.Generic;
using UnityEngine;

public class Connection
{
	/// <summary>
	/// Each value is an index into all three lists below, so adding an environment needs an entry
	/// at the same position in every list; some entries hold only a scheme.
	/// </summary>
	public enum SERVERNAME{
		GEN_TEST = 0,// Testserver
		GEN_DEV1,// Testserver
		GEN_DEV2,// Devserver
		LOCALHOST,// LocalHost
		PRIVATEADDRESS, // 家など
		BM_PRODUCTION,	// 本番サーバー
		BM_STAGING,	// ステージングサーバー
		IOS_REVIEW, // iOSのレビュー用APIサーバー
	}
	
	/** ホスト配列. */
	public static List<string>	hosts = new List<string>(){
		"http://test.example/Amfphp/",	// Testserver
		"http://dev1.example/Amfphp/",	// Testserver
		"http://dev2.example/Amfphp/",	// Devserver
		"http://localhost/Amfphp/",	// LocalHost
		"http://192.168.1.13/telmerio/Amfphp/",	// private address
		"https://api.example/game/Amfphp/",	// 本番
		"http://api-staging.example/game/Amfphp/",	// ステージング
		"http://ios-review.example/Amfphp/",// iOSのレビュー用
	};

	/** 課金サーバ用 ホスト配列. */
	public static List<string>	purchase_server_lists = new List<string>(){
		"http://",	// Testserver
		"http://",	// Testserver
		"http://",	// Devserver
		"http://",	// LocalHost
		"http://",	// private address
		"http://purchase.example/game/Amfphp/",	// 本番
		"http://purchase-staging.example/game/Amfphp/",	// ステージング
		"http://ios-review.example/Amfphp/",// iOSのレビュー用
	};
	/** データダウンロード用サーバ用 ホスト配列. */
	public static List<string>	resource_server_lists = new List<string>(){
		"http://",	// Testserver
		"http://",	// Testserver
		"http://",	// Devserver
		"http://",	// LocalHost
		"http://",	// private address
		"http://resource.example/",	// 本番
		"http://resource-staging.example/",	// ステージング
		"http://"	// iOSのレビュー用
	};



	/// <summary>
	/// Static initializers run in text order, so the lists exist before these lookups; switching
	/// environment means changing the enum member in all three lines.
	/// </summary>
	public static	string host = hosts[(int)SERVERNAME.BM_STAGING];
	public static	string purchase_server = purchase_server_lists[(int)SERVERNAME.BM_STAGING];
	public static	string resource_server = resource_server_lists[(int)SERVERNAME.BM_STAGING];


	public static bool	SERVER_ENABLE = true;


	// ゲストアカウントでログイン
	public static string 	SellTorraViaURL = "http://torravia.jp/games/telmerio/cloud/";
}
