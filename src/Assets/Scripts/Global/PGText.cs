/*
 * Encrypts and decrypts strings with DES in the provider's default mode and padding, using the
 * first eight characters of a caller-supplied key and the shared Keys array as the IV. EncryptDES
 * turns UTF-8 text into Base64 ciphertext and DecryptDES reverses that path. A value round-trips
 * only when both calls get keys whose first eight characters match. Neither method throws: any
 * exception's message is returned in place of the result, so callers cannot tell an error string
 * from real output.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class PGText
{
	/// <summary>
	/// Used as the IV by both methods, so encryption and decryption must see the same bytes.
	/// </summary>
	private static byte[] Keys = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

	public static string EncryptDES(string encryptString, string encryptKey)
	{
		try
		{
			// The key must have at least eight characters, or Substring throws. Those characters
			// must also be ASCII, because DES needs exactly 8 key bytes and a multi-byte UTF-8
			// character makes the array longer. Either failure lands in the catch.
			string sEncryptKey = encryptKey.Substring(0, 8);
			byte[] rgbKey = Encoding.UTF8.GetBytes(sEncryptKey);
			byte[] rgbIV = Keys;
			byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);

			DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();

			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

			cStream.Write(inputByteArray, 0, inputByteArray.Length);
			// Writes the final padded block. Without it the last partial block would be missing
			// from mStream.
			cStream.FlushFinalBlock();

			return Convert.ToBase64String(mStream.ToArray());
		}
		catch (Exception ex)
		{
			return ex.Message;
		}
	}

	public static string DecryptDES(string decryptString, string decryptKey)
	{
		try
		{
			string sDecryptKey = decryptKey.Substring(0, 8);
			byte[] rgbKey = Encoding.UTF8.GetBytes(sDecryptKey);
			byte[] rgbIV = Keys;
			// 获取加密的字符流
			byte[] inputByteArray = Convert.FromBase64String(decryptString);

			DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
			// 声明内存存储流
			MemoryStream mStream = new MemoryStream();
			// 声明解密流
			CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);

			cStream.Write(inputByteArray, 0, inputByteArray.Length);
			// On decryption this also checks the padding, so a wrong key or damaged data usually
			// throws here and ends in the catch.
			cStream.FlushFinalBlock();

			return Encoding.UTF8.GetString(mStream.ToArray());
		}
		catch (Exception ex)
		{
			return ex.Message;
		}
	}
}
