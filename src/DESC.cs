using System;
using System.Security.Cryptography;
using System.Text;

namespace GraduationDesign
{
	/// <summary>
	/// DES with an 8-character key; the text is UTF-8 and the cipher text Base64. bIv selects the
	/// file mode, CBC with the key as IV; otherwise ECB.
	/// </summary>
	public static class DESC
	{
		public static string Encrypt(string data, string key, bool bIv)
		{
			using (DES des = Create(key)) {
				byte[] bytes = Encoding.UTF8.GetBytes(data);
				byte[] result = bIv ? des.EncryptCbc(bytes, des.Key) : des.EncryptEcb(bytes, PaddingMode.PKCS7);
				return Convert.ToBase64String(result);
			}
		}
		
		public static string Decrypt(string data, string key, bool bIv)
		{
			using (DES des = Create(key)) {
				byte[] bytes = Convert.FromBase64String(data);
				byte[] result = bIv ? des.DecryptCbc(bytes, des.Key) : des.DecryptEcb(bytes, PaddingMode.PKCS7);
				return Encoding.UTF8.GetString(result);
			}
		}
		
		static DES Create(string key)
		{
			DES des = DES.Create();
			des.Key = Encoding.ASCII.GetBytes(key);
			return des;
		}
	}
}
