using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES encryption of texts sent to the web.
/// </summary>
public static class Crypto
{
	/// <summary>
	/// Encrypts plainText with AES-256 (CBC); the key is the SHA-256 of passPhrase. The result is
	/// Base64 of the random IV followed by the cipher text.
	/// </summary>
	public static string AesEncrypt(string plainText, string passPhrase)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(passPhrase));
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(result, 0);
			cipher.CopyTo(result, aes.IV.Length);
			return Convert.ToBase64String(result);
		}
	}
}
