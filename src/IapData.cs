/*
 * Loads a table of codes once from the decrypted Iap.bytes JSON and serves them by 1-based id.
 * Each code's google value is kept encrypted in memory through GameTool and is decrypted when
 * read.
 */
using UnityEngine;
using LitJson;

public class IapData : MonoBehaviour
{
	static IapCode[] m_IapCode = null;
	
	static bool bLoad;
	public static void loadData()
	{
		if (bLoad) {
			return;
		}
		// The flag is set before parsing, so a failed load is not retried.
		bLoad = true;
		string jsonStr = GameDataManager.ReadDecryptFile(GameDataManager.getFilePathURL(), "Iap.bytes");
		JsonData jsonData = JsonMapper.ToObject(jsonStr);
		JsonData iapArray = jsonData["iapcode"];
		
		m_IapCode = new IapCode[iapArray.Count];
		for (int i = 0; i < iapArray.Count; i++) {
			int nid = int.Parse(iapArray[i]["id"].ToString());
			// Ids outside 1..Count are skipped and leave their slot null; duplicate ids overwrite
			// earlier entries.
			if (nid < 1 || nid > m_IapCode.Length) {
				continue;
			}
			IapCode iapCode = new IapCode();
			iapCode.m_id = nid;
			iapCode.setGoogle(iapArray[i]["google"].ToString());
			m_IapCode[nid - 1] = iapCode;
		}
	}
	
	public static IapCode getIapCodeById(int nId)
	{
		// Calling this before loadData throws, because the array is still null.
		if (nId > 0 && nId < (m_IapCode.Length + 1)) {
			return m_IapCode[nId - 1];
		}
		return null;
	}
	
	public static int getIapCodeLength()
	{
		return m_IapCode.Length;
	}
}

public class IapCode
{
	public int m_id;
	string m_google;
	
	public void setGoogle(string info) {
		m_google = GameTool.Encrypt(info);
	}
	public string getGoogle() {
		return GameTool.Decrypt(m_google);
	}
}
