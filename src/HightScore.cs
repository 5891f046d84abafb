/*
 * Stores best scores as XML files in the persistent data folder, one file per name, through a
 * scene singleton. save reads the existing record first and writes only when the new score is at
 * least as high. read returns null for a missing or unreadable file and deletes an unreadable one.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using UnityEngine;


public class HightScore : MonoBehaviour {
	private static HightScore _singleton = null;
	public static HightScore singleton { get { return _singleton; } }

	protected void Awake() {
		if(_singleton != null) {
			throw new Exception();
		}
		_singleton = this;
	}



    string path { get { return Application.persistentDataPath + "/"; } }

	public class Info {
        public int score = 0;

		/// <summary>
		/// save compares records through this virtual method rather than through the score field.
		/// </summary>
		public virtual int getScore() {
			return score;
		}
	}

	public T read<T>(string name) where T : Info {
		string filePath = path + name + ".xml";
		if(File.Exists(filePath) == false) {
			return null;
		}
		FileStream fs = new FileStream(filePath, FileMode.Open);
		try {
			XmlSerializer xmlS = new XmlSerializer(typeof(T));
			return (T)xmlS.Deserialize(fs);
		} catch (SerializationException x) {
			print("Failed to deserialize. Reason: " + x.Message);
			fs.Close();
			File.Delete(filePath);
			return null;
		} catch (Exception x) {
			print("Failed to deserialize. Reason: " + x.Message);
			fs.Close();
			File.Delete(filePath);
			return null;
		} finally {
			fs.Close();
		}
	}

	public void save<T>(string name, T scoreInfo) where T : Info {
		T oInfo = read<T>(name);
		// A tie overwrites: an old 50 and a new 50 writes the new record, while an old 60 against
		// a new 50 leaves the file unchanged.
		if(oInfo != null && oInfo.getScore() > scoreInfo.getScore()) {
			return;
		}
		string filePath = path + name + ".xml";
		FileStream fs = new FileStream(filePath, FileMode.Create);
		try {
			XmlSerializer xmlS = new XmlSerializer(typeof(T));
			xmlS.Serialize(fs, scoreInfo);
		} catch (SerializationException x) {
			print("Failed to serialize. Reason: " + x.Message);
			throw;
		} finally {
			fs.Close();
		}
	}
}
