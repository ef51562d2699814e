/*
 * Holds the address, credentials and identity strings of one GC session slot as plain public
 * fields, and writes them all to the debug log as a single line.
 */
using UnityEngine;

//=============================================================================
/// <summary>
/// クラス:GCのセッション情報
/// </summary>
//=============================================================================
public class GCSessionInfo
{
	public int SlotId;					// スロット       
	public string IpAddress;			// ：IPアドレス    
	public int Port;					// ：ポート        
	public string SecurityToken;		// ：セキュリティトークン    
	public string ClientProfile;		// ：クライアント    
	public string NickName;				// ：ニックネーム    
	public string MacAddress;			// ：MACアドレス    
	public string GameName;				// ：ゲーム種別    
	public string ConfiguredGameName;	// ：コンフィグのゲーム種別    
	
//=============================================================================
/// <summary>
/// メソッド:GCのセッション情報の表示
/// </summary>
//=============================================================================
	public void SessionInfoDebugPrint()
	{
		// Prints every field separated by " : "; a non-empty SecurityToken is replaced with
		// "****", while a null or empty one is printed as it is.
		CmnSystem.DebugLog(0,
			"SlotId = " + this.SlotId 						+ " : " +
			"IpAddress = " + this.IpAddress 				+ " : " +
			"Port = " + this.Port 							+ " : " +
			"SecurityToken = " + (string.IsNullOrEmpty(this.SecurityToken) ? this.SecurityToken : "****") + " : " +
			"ClientProfile = " + this.ClientProfile 		+ " : " +
			"NickName = " + this.NickName 					+ " : " +
			"MacAddress = " + this.MacAddress 				+ " : " +
			"GameName = " + this.GameName 					+ " : " +
			"ConfiguredGameName = " + this.ConfiguredGameName);
	}
}
