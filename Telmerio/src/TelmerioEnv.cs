
/// <summary>
/// 開発環境／本番環境の設定ファイル。<br/>
/// 
/// ビルドバッチ作成時はこのクラスを書き換えること。<br/>
/// 現在はWin８、Win10、Mac、Unity Editor間の簡易コンパイルスイッチ。<br/>
/// 各プラットフォーム、開発／本番の切り替えは、マクロが<br/>
/// 無い環境での作業を想定すると厳しいので、<br/>
/// クラスを差し替える方式に切り替え。<br/>
/// 差し替えバッチ作成はコマンドライン環境で可能となるため<br/>
/// </summary>
public static class TelmerioEnv
{
	/// <summary>
	/// These are compile-time constants, so code reading them is fixed at build time and changing a
	/// value needs a rebuild. Only PartyTrackConnection below can change at run time.
	/// </summary>
	public const int ApplicationVersion = 10;
	public const string updateDate = "ver 2.0.5.3737_2016040701";
	public const bool UsePartyTrack = true;
	/// <summary>
	/// When false, log output controlled by this flag stays off.
	/// </summary>
	public const bool IsLogDebbugable = false;//ログ出力するかどうか。
	public const bool isWinDebug=false;
	public const bool ConnectionDebuggable = false;
	/// <summary>
	/// The URL list and the user-id save target point at the same Connection.SERVERNAME value.
	/// </summary>
	public const Connection.SERVERNAME UrlListConnection = Connection.SERVERNAME.BM_PRODUCTION;
	public const Connection.SERVERNAME UserIdSaveTargetConnection = Connection.SERVERNAME.BM_PRODUCTION;
	public const bool UseServerRecordLog = true;
	/// <summary>
	/// PartyTrackで使用するURL切り替え。<br/>
	/// </summary>
	static public Connection.SERVERNAME PartyTrackConnection = Connection.SERVERNAME.BM_STAGING;

}
