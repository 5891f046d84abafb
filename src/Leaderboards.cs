/*
 * Keeps a capped list of ScoreInfo entries, saved as XML, and builds one UI item per entry in an
 * ItemsBar3d. The list loads lazily: the scoreInfos getter reads the file whenever the list in
 * memory is empty. addLeaderboard saves after each accepted entry. Entries are kept in descending
 * score order, so index 0 is the top score.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using UnityEngine;


public class Leaderboards : MonoBehaviour {

    public ItemsBar3d itemsBar;
    public GameObject leaderboardPrefab;
    /// <summary>
    /// Upper bound on kept entries; once the list is full, addLeaderboard evicts the lowest entry.
    /// </summary>
    public int maxCount = 24;
    public string fileName = "leaderboards.xml";
    protected List<ScoreInfo> _scoreInfos = new List<ScoreInfo>();


    public string getFileName() { return Application.persistentDataPath + "/" + fileName; }

    void Awake() {
        if(itemsBar == null) {
            itemsBar = GetComponentInChildren<ItemsBar3d>();
        }
        if(itemsBar == null) {
            throw new Exception();
        }
    }

    /// <summary>
    /// Going through scoreInfos first loads any saved list, so a new entry merges with stored ones
    /// instead of replacing the file.
    /// </summary>
    public void addLeaderboard(ScoreInfo newl) {
        List<ScoreInfo> list = scoreInfos;
        if(list.Count==maxCount) {
            ScoreInfo min = null;
            foreach(ScoreInfo l in list) {
                if(min == null) {
                    min = l;
                }
                else if(l.score < min.score) {
                    min = l;
                }
            }
            // Only strictly lower scores are rejected. With a full list whose minimum is 10, a new
            // 10 evicts the old 10 and a new 9 is dropped.
            if(min.score > newl.score) {
                return;
            }
            else {
                list.Remove(min);
            }
        }
        else if(list.Count>maxCount) {
            throw new Exception("scoreInfos.Count > maxCount");
        }

        list.Add(newl);
        list.Sort(compare);
        saveLeaderboard();

    }
    /// <summary>
    /// Reversed comparison so that higher scores sort first, e.g. 30, 20, 10.
    /// </summary>
    static int compare(ScoreInfo x, ScoreInfo y) {
        if(x.score < y.score) {
            return 1;
        }
        else if(x.score > y.score) {
            return -1;
        }
        return 0;
    }
    public void saveLeaderboard() {
        // An empty list is never written, so an existing file is not overwritten with nothing.
        if(_scoreInfos != null && _scoreInfos.Count>0) {
            FileStream fs = new FileStream(getFileName(), FileMode.Create);
            try {
                XmlSerializer xmlS = new XmlSerializer(_scoreInfos.GetType());
                xmlS.Serialize(fs, _scoreInfos);
            } catch(SerializationException x) {
                print("Failed to serialize. Reason: " + x.Message);
                throw;
            } finally {
                fs.Close();
            }
        }
    }
    public void readLeaderboard() {
        if(File.Exists(getFileName()) == false) {
            return;
        }
        FileStream fs = new FileStream(getFileName(), FileMode.Open);
        try {
            XmlSerializer xmlS = new XmlSerializer(_scoreInfos.GetType());
            _scoreInfos =(List<ScoreInfo>)xmlS.Deserialize(fs);
        }
        catch (SerializationException x) {
            print("Failed to deserialize. Reason: " + x.Message);
            fs.Close();
            File.Delete(getFileName());
            return;
        }
        catch (Exception x) {
            print("Failed to deserialize. Reason: " + x.Message);
            fs.Close();
            File.Delete(getFileName());
        }
        finally {
            fs.Close();
        }

        // Runs after a successful load or a failure other than SerializationException; with the
        // default cap, a file holding 30 entries keeps its top 24.
        _scoreInfos.Sort(compare);
        if(_scoreInfos.Count > maxCount) {
            _scoreInfos.RemoveRange(maxCount, _scoreInfos.Count - maxCount);
        }
    }

    public List<ScoreInfo> scoreInfos {
        get {
            // An empty list also triggers a read, so each access rereads an existing file until an
            // entry is added or loaded.
            if(_scoreInfos==null || _scoreInfos.Count == 0) {
                readLeaderboard();
            }
            return _scoreInfos;
        }
    }
    public ScoreInfo highLeader {
        get {
            if(scoreInfos == null || scoreInfos.Count == 0) {
                return null;
            }
            else {
                return scoreInfos[0];
            }
        }
    }

    public virtual void showLeaderboards() {
        GOUtil.destroyChildren(itemsBar);
        // Invoke with zero delay runs the rebuild on a later update rather than inside this call.
        Invoke("_showLeaderboards", 0);
    }
    void _showLeaderboards() {
        int i = 0;
        foreach(ScoreInfo l in scoreInfos) {
            GameObject go = Instantiate(leaderboardPrefab);
            // Each clone's name gets its rank index appended, starting at 0 for the top entry.
            go.name += i++;
            l.initLeaderboardUI(go);
            itemsBar.addItem(go.transform);
        }
        itemsBar.updateItemsBar();
    }
}
