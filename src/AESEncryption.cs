using System;
using System.Security.Cryptography;
using System.Text;

namespace GraduationDesign
{
	/// <summary>
	/// AES with the key's UTF-8 bytes zero-padded to 16; bIv selects CBC with the key as IV, otherwise
	/// ECB. Bad input gives null, so GameTool's number readers fall back to zero.
	/// </summary>
	public static class AESEncryption
	{
		public static string Decrypt(string data, string key, bool bIv)
		{
			try {
				byte[] k = new byte[16];
				byte[] kb = Encoding.UTF8.GetBytes(key);
				Array.Copy(kb, k, Math.Min(kb.Length, 16));
				using (Aes aes = Aes.Create()) {
					aes.Key = k;
					byte[] bytes = Convert.FromBase64String(data);
					return Encoding.UTF8.GetString(bIv ? aes.DecryptCbc(bytes, k) : aes.DecryptEcb(bytes, PaddingMode.PKCS7));
				}
			} catch (Exception) {
				return null;
			}
		}
	}
}
