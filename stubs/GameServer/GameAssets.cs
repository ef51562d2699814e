// Stand-in game server: blank resource files, encrypted the way the game decrypts them (with the game's own code).
using System.Reflection;

namespace GameServer
{
	static class GameAssets
	{
		// AssetBundleRequest decrypts the bundle's text asset with the file list key.
		public static byte[] Bundle(byte[] blank, string key)
		{
			return AesCryptography.Encrypt(blank, AssetCryptographySetting.GetAesInitVector(), AssetCryptographySetting.CreateKey(key));
		}

		// TelmerioUtil.LoadBGImage decrypts with its own key and vector.
		public static byte[] Background(byte[] blank)
		{
			string key = (string)typeof(TelmerioUtil).GetField("aes_key", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
			string iv = (string)typeof(TelmerioUtil).GetField("aes_iv", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
			return AesCryptography.Encrypt(blank, key, iv);
		}
	}
}
