/*
 * Encrypts and decrypts byte arrays with Rijndael in CBC mode with PKCS7 padding, with key and
 * block size set to 256 bits. The key and IV arrive as strings and are turned into bytes by UTF-8.
 * Encrypt writes the input through a CryptoStream into a MemoryStream. Decrypt reads the
 * ciphertext back through a CryptoStream, so it opens Encrypt's output only when given the same
 * two strings.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;
/****
 * 機能     ：ＡＥＳ暗号を実行するユーティリティクラス（利用頻度が高いものをユーティリティクラスにしてみた）
 * 構成ファイル：同名
 * 補足     ：なし
 * **/
public static class AesCryptography
{
    /// <summary>
    /// AES暗号を実行する処理
    /// </summary>
    /// <param name="binData">暗号化したい任意のバイナリデータ</param>
    /// <param name="_aesKey">AES暗号に使うKey</param>
    /// <param name="_aesInitVector">AES暗号に使うベクトル</param>
    /// <returns></returns>
    public static byte[] Encrypt( byte[] binData , string _aesKey , string _aesInitVector )
    {
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Padding = PaddingMode.PKCS7;
        rijndael.Mode = CipherMode.CBC;
        rijndael.KeySize = 256;
        rijndael.BlockSize = 256;

        byte[] key = new byte[0];
        byte[] iv = new byte[0];

        key = Encoding.UTF8.GetBytes( _aesKey );
        // The key string must encode to 16, 24 or 32 UTF-8 bytes and the IV string to 32 bytes to
        // match the 256-bit block size; otherwise creating the transform throws
        // CryptographicException.
        iv = Encoding.UTF8.GetBytes( _aesInitVector );

        ICryptoTransform encryptor = rijndael.CreateEncryptor( key , iv );

        MemoryStream msEncrypt = new MemoryStream();
        CryptoStream csEncrypt = new CryptoStream( msEncrypt , encryptor , CryptoStreamMode.Write );

        byte[] binDataByte = ( byte[] )binData;
        csEncrypt.Write( binDataByte , 0 , binDataByte.Length );
        // FlushFinalBlock writes the padded last block, so with 32-byte blocks a 40-byte input
        // gives 64 bytes, a 32-byte input also gives 64, and an empty input gives 32.
        csEncrypt.FlushFinalBlock();

        byte[] decBytes = msEncrypt.ToArray();
        return decBytes;
    }

    /// <summary>
    /// AES暗号を複合化する
    /// </summary>
    /// <param name="binData">複合化したいバイナリデータ</param>
    /// <param name="_aesKey">AES暗号に使うキー</param>
    /// <param name="_aesInitVector">AES暗号に使うベクトル</param>
    /// <returns></returns>
    public static byte[] Decrypt( byte[] binData , string _aesKey , string _aesInitVector )
    {
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Padding = PaddingMode.PKCS7;
        rijndael.Mode = CipherMode.CBC;
        rijndael.KeySize = 256;
        rijndael.BlockSize = 256;

        byte[] key = new byte[0];
        byte[] iv = new byte[0];

        key = Encoding.UTF8.GetBytes( _aesKey );
        iv = Encoding.UTF8.GetBytes( _aesInitVector );

        ICryptoTransform decryptor = rijndael.CreateDecryptor( key , iv );

        // バイナリデータの複合化
        byte[] encBytes = binData;
        byte[] plainBytes = new byte[encBytes.Length];
        MemoryStream msDecrypt = new MemoryStream( encBytes );
        CryptoStream csDecrypt = new CryptoStream( msDecrypt , decryptor , CryptoStreamMode.Read );
        // The buffer is as long as the input. Reads repeat until the stream ends, and only the
        // bytes actually read are returned.
        int totalRead = 0;
        int readCount;
        // A wrong key or IV, or a truncated input, makes the padding check fail and Read throws
        // CryptographicException instead of returning.
        while( ( readCount = csDecrypt.Read( plainBytes , totalRead , plainBytes.Length - totalRead ) ) > 0 )
        {
            totalRead += readCount;
        }
        return ( plainBytes.Take( totalRead ).ToArray() );
    }
}
