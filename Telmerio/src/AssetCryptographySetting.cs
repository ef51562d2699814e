/*
 * Derives the IV and per-asset key strings used to decrypt asset bundles. GetAesInitVector fits
 * the stored IV and passes it through EncodeString. CreateKey encrypts the per-file key,
 * Base64-encodes it and fits it, then also applies EncodeString. EncodeString encrypts with the
 * stored IV and key, Base64-encodes and fits again. Both outputs therefore have KeyLengthLimit
 * characters whenever AdditionString has that length.
 */
using UnityEngine;
using System.Text;
using Telmerio;

public static class AssetCryptographySetting {

	private static readonly int KeyLengthLimit = 32;

	private static readonly string AdditionString = "YOUR_ADDITION_STRING_32_CHARS___";
	
	private static readonly string AesInitVector = "YOUR_AES_INIT_VECTOR_32_CHARS___";

	private static readonly string AesKey = "YOUR_AES_KEY_32_CHARACTERS______";

	public static string GetAesInitVector() {
		var ret = AesInitVector;
						
			ret = LengthControl(ret);

			ret = EncodeString(ret);

		CmnSystem.DebugLog(0 , "[AssetCryptographySetting] GetAesInitVector");
		return ret;
	}


	public static string CreateKey(string _key) {
				string ret = _key;
				//指定したキーを暗号化して文字列化する
				var byteString = System.Text.Encoding.UTF8.GetBytes(ret);
				var byteData = AesCryptography.Encrypt(byteString , AdditionString , AesKey);
				var base64 = System.Convert.ToBase64String(byteData);

				ret = LengthControl(base64);

				ret = EncodeString(ret);

				CmnSystem.DebugLog(0 , "[AssetCryptographySetting] CreateKey");

				return ret;
	}

	//指定文字列長にあわせる。超過した場合はカットし足りない場合は', AdditionString'が追加される
	private static string LengthControl(string _data) {

			var ret = _data;

			// Padding takes AdditionString from the current length onward, so a 20-character input
			// gains characters 20 onward. Inputs over 32 characters keep only their first 32.
			if(ret.Length < KeyLengthLimit) {
				ret += AdditionString.Substring(ret.Length);
			}
			
			if(ret.Length > KeyLengthLimit) {
				ret = ret.Substring(0, KeyLengthLimit);
			}

			return ret;
	}

	//指定文字列を暗号化する
	private static string EncodeString(string _data) {

			var ret = _data;
			var byteData = System.Text.Encoding.UTF8.GetBytes(ret);
				
			byte[] encData = AesCryptography.Encrypt(byteData, AesInitVector, AesKey);
						
			string _encodeString = System.Convert.ToBase64String(encData);
			_encodeString = LengthControl(_encodeString);

			return _encodeString;
	}
}
