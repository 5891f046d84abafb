/*
 * Static helpers for string encryption, hex decoding and order ids. Encrypt and Decrypt choose
 * between two 8-character keys by bIv: a per-device key taken from the device identifier, or a
 * fixed file key. Both keys are computed on first use and cached. The numeric helpers decrypt with
 * the device key and fall back to zero. Order ids are prefixed with the device key and stay cached
 * until getAndResetOrderID clears them.
 */
using System;
using System.IO.IsolatedStorage;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using GraduationDesign;

public class GameTool
{
	static string _DecryptKey = null;
	static string _DecryptFileKey = null;
	
	static int m_DecryptKeyLength = 8;
	public static string m_orderId = string.Empty;
	
	public static string Encrypt(string data, bool bIv = false)
	{
		// Null or empty input returns null without calling the cipher.
		if (string.IsNullOrEmpty(data)) {
			return null;
		}
		if (bIv) {
			return DESC.Encrypt(data, DecryptFileKey, bIv);
		}
		return DESC.Encrypt(data, DecryptKey, bIv);
	}
	
	public static string Decrypt(string data, bool bIv = false)
	{
		if (string.IsNullOrEmpty(data)) {
			return null;
		}
		if (bIv) {
			return DESC.Decrypt(data, DecryptFileKey, bIv);
		}
		return DESC.Decrypt(data, DecryptKey, bIv);
	}
	
	public static int getDecryptNumIntDefaultZero(string data) {
		string outInfo = AESEncryption.Decrypt(data, DecryptKey, false);
		int num = 0;
		try {
			num = int.Parse(outInfo);
		} catch (System.Exception) {}
		return num;
	}
	
	public static double getDecryptNumDoubleDefaultZero(string data) {
		string outInfo = AESEncryption.Decrypt(data, DecryptKey, false);
		double num = 0;
		try {
			num = double.Parse(outInfo);
		} catch (System.Exception) {}
		return num;
	}
	
	static string DecryptKey {
		get {
			if (_DecryptKey == null) {
				_DecryptKey = SystemInfo.deviceUniqueIdentifier;
			}
			// An identifier shorter than 8 characters is padded before its first 8 characters are
			// taken.
			if (_DecryptKey == null || _DecryptKey.Length < m_DecryptKeyLength) {
				_DecryptKey += "YOUR_DEVICE_KEY_PAD";
			}
			return _DecryptKey.Substring(0, m_DecryptKeyLength);
		}
	}
	
	static string DecryptFileKey {
		get {
			if (_DecryptFileKey == null) {
				_DecryptFileKey = "YOUR_FILE_KEY_HERE";
			}
			return _DecryptFileKey.Substring(0, m_DecryptKeyLength);
		}
	}
	
	public static string Decode_CN(string strDecode)//16进制转中文
	{
		string str = string.Empty;
		// Each two hex digits become one byte, so six digits give three bytes, decoded as UTF-8;
		// an odd trailing digit is ignored.
		byte[] bt = new byte[strDecode.Length / 2];
		for (int i = 0; i < strDecode.Length / 2; i++) {
			str = strDecode.Substring(i * 2, 2);
			bt[i] = System.Convert.ToByte(str, 16);
		}
		return System.Text.Encoding.UTF8.GetString(bt);
	} 
	
	public static string Decode_CH(string strDecode)//16进制转中文
	{
		string str = string.Empty;
		// Each four hex digits form one UTF-16 character.
		for (int i = 0; i < strDecode.Length / 4; i++) {
			str += (char)short.Parse(strDecode.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
		}
		return str;
	}
	
	public static string getOrderID() {
		if (string.IsNullOrEmpty(m_orderId)) {
			m_orderId = DecryptKey + "-" + System.DateTime.Now.ToString("yyyyMMddHHmmssffff");
		}
		return m_orderId;
	}
	
	public static string getAndResetOrderID() {
		string str1 = m_orderId;
		m_orderId = string.Empty;
		return str1;
	}
}
