/*
 * Persists one game-info object as XML in the persistent data folder, reading it in Awake and
 * writing it when the application quits. Both the object and its type come from the overridable
 * gameInfo property, so subclasses decide what is stored. On quit, saveToMemory runs first if a
 * game is playing, and a final write follows in every case.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using UnityEngine;


public class GameInfoSerialize : MonoBehaviour {
    public string fileName = "lastGameInfo.xml";
    protected virtual void Awake() {
        read();
    }
    void OnApplicationQuit() {
        if (App.singleton.isPlaying) {
            saveToMemory();
        }
        write();
    }



    public string getFileName() { return Application.persistentDataPath + "/" + fileName; }

    //-----------------------
    private void write() {
        // With nothing to save, no file is created or overwritten.
        if (gameInfo == null) {
            return;
        }
        // FileMode.Create truncates any earlier save before the new XML is written.
        FileStream fs = new FileStream(getFileName(), FileMode.Create);
        try {
            XmlSerializer xmlS = new XmlSerializer(gameInfo.GetType());
            xmlS.Serialize(fs, gameInfo);
        }
        catch (SerializationException x) {
            print("Failed to serialize. Reason: " + x.Message);
            throw;
        }
        finally {
            fs.Close();
        }
    }
    private void read() {
        if (File.Exists(getFileName()) == false) {
            return;
        }
        FileStream fs = new FileStream(getFileName(), FileMode.Open);
        try {
            // The serializer is built from the current gameInfo value's type, and the deserialized
            // result replaces that value.
            XmlSerializer xmlS = new XmlSerializer(gameInfo.GetType());
            gameInfo = xmlS.Deserialize(fs);
            return;
        }
        catch (SerializationException x) {
            print("Failed to deserialize. Reason: " + x.Message);
            fs.Close();
            // A file that can't be parsed is deleted, so the next launch starts without saved
            // info.
            File.Delete(getFileName());
            return;
        }
        catch (Exception x) {
            print("Failed to deserialize. Reason: " + x.Message);
            fs.Close();
            File.Delete(getFileName());
            return;
        }
        finally {
            fs.Close();
        }
    }

    public virtual void saveToMemory() {
        write();
    }

    public virtual void readFromMemory()
    {
    }
    public virtual object gameInfo
    {
        get;set;
    }
    public virtual bool hasSaveGameInfo
    {
        get
        {
            throw new Exception();
        }
    }
}
