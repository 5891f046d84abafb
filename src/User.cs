/*
 * Holds the player's profile in memory. Most values go through GameTool.Encrypt on set and
 * GameTool.Decrypt on get, so those fields hold only the encrypted form; the online count, friend
 * list, rank number and hidden-control flag are kept as given. Some getters send a network request
 * when their value is stale or empty and still return what they hold at that moment.
 */
using UnityEngine;

public class User {
    string m_UserID;
    string m_SID;
    string m_Name;
    string m_Money;      
    string m_attackLevel;
    string m_doubleLevel;
    string m_starLevel;
    string m_closestool;

    string m_score;
    string m_scoreTime;
    string m_headURL;
    string m_facebookID;

    string m_onLineCount;
    /// <summary>
    /// Expiry time for the online count; at 0 the first getOnLineCount sends a request, and it
    /// returns null until setOnLineCount runs.
    /// </summary>
    float m_GetCountTime = 0f;

    string m_friendList;
    string m_rankNum = string.Empty;
    string m_HiddenControl = string.Empty;

    public User()
	{
	}
    /// <summary>
    /// The field is never read directly; only the matching getter decrypts it.
    /// </summary>
    public void setUserID(string info) { m_UserID = GameTool.Encrypt(info,false); }
    public string getUserID() { return GameTool.Decrypt(m_UserID,false); }
    public void setSID(string info) { m_SID = GameTool.Encrypt(info,false); }
    public string getSID() { return GameTool.Decrypt(m_SID,false); }
    public void setName(string info) { m_Name = GameTool.Encrypt(info,false); }
    public string getName() { return GameTool.Decrypt(m_Name,false); }
    public void setMoney(string info) { m_Money = GameTool.Encrypt(info,false); }
    public string getMoney() { return GameTool.Decrypt(m_Money,false); }
    public void setAttack(string info) { m_attackLevel = GameTool.Encrypt(info,false); }
    public string getAttack() { return GameTool.Decrypt(m_attackLevel,false); }
    public void setDouble(string info) { m_doubleLevel = GameTool.Encrypt(info,false); }
    public string getDouble() { return GameTool.Decrypt(m_doubleLevel,false); }
    public void setStar(string info) { m_starLevel = GameTool.Encrypt(info,false); }
    public string getStar() { return GameTool.Decrypt(m_starLevel,false); }
    public void setClosestool(string info) { m_closestool = GameTool.Encrypt(info,false); }
    public string getClosestool() { return GameTool.Decrypt(m_closestool, false); }
    public void setScore(string info) { m_score = GameTool.Encrypt(info, false); }
    public string getScore() { return GameTool.Decrypt(m_score, false); }
    public void setScoreTime(string info) { m_scoreTime = GameTool.Encrypt(info, false); }
    public string getScoreTime() { return GameTool.Decrypt(m_scoreTime, false); }
    public void setHeadURL(string info) { m_headURL = GameTool.Encrypt(info, false); }
    public string getHeadURL() { return GameTool.Decrypt(m_headURL, false); }
    public void setFBID(string info) { m_facebookID = GameTool.Encrypt(info, false); }
    public string getFBID() { return GameTool.Decrypt(m_facebookID, false); }

    //获取在线玩家的人数。
    public void setOnLineCount(string info)
    {
        // The count stays fresh for 300 seconds of Time.time: set at 10, it expires at 310.
        m_GetCountTime = Time.time + 300;
        m_onLineCount = info;
    }
    public string getOnLineCount() {
        // Every call after expiry sends another request until a new count is set.
        if (m_GetCountTime < Time.time)
        {
            NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_PERSONCOUNT);
        }
            
        return m_onLineCount; 
    }

    public void setFriendList(string info) { m_friendList = info; }
    public string getFriendList() { return m_friendList; }

    public void setRankNum(string info) { m_rankNum = info; }
    public string getRankNum()
    {
        // Each call while the value is empty sends a request, so the first call returns the empty
        // string.
        if (string.IsNullOrEmpty(m_rankNum))
            NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_SELFRANK);
        return m_rankNum; 
    }

    public void setHiddenControl(string info) { m_HiddenControl = info; }
    public bool getHiddenControl()
    {
        // Empty sends a request and reports false; only "1" or "2" report true.
        if (string.IsNullOrEmpty(m_HiddenControl))
        {
            NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_HIDDENCONTROL);
            return false;
        }
        else if (m_HiddenControl.Equals("1") || m_HiddenControl.Equals("2"))
            return true;
        else
            return false;        
    }
}
