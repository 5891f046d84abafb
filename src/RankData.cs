/*
 * Keeps leaderboard rows in static dictionaries for the global and friends boards and tracks how
 * far each has loaded. loadDataStart sends the network request, rows arrive through loadData or
 * loadFirendData keyed by id, and the matching Over method advances the paging state, runs its
 * one-shot callback and frees the loading flag.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class RankData {

    public int id;
    public string name;
    public string score;
    public string headURL;

    public delegate void LoadCallBack(bool bSuccess);
    public static LoadCallBack m_loadCallBack = null;
    // The friends board's own callback, so a reply for one board never runs the other's.
    public static LoadCallBack m_loadFirendCallBack = null;


    /// <summary>
    /// Add throws on a duplicate id, so loading the same row twice into either board throws.
    /// </summary>
    private static Dictionary<int, Rank> m_RankData = new Dictionary<int, Rank>();
    private static Dictionary<int, Rank> m_FirendRankData = new Dictionary<int, Rank>();
    /// <summary>
    /// Count of global pages loaded successfully, capped at maxRankNum / nLoadPageSize, which is
    /// 200 / 20 = 10.
    /// </summary>
    private static int nLoadRankPage = 0;
    public static int loadRankPage { get { return nLoadRankPage; } }
    private static int nLoadPageSize = 20;
    public static int loadPageSize { get { return nLoadPageSize; } }
    private static int nMaxRankNum = 200;
    public static int maxRankNum { get { return nMaxRankNum; } }



    private static bool bLoading = false;
    /// <summary>
    /// Set by the first successful friends load; after it, loadDataStart refuses type 2.
    /// </summary>
    private static bool bLoadFirendDataOver = false;


    /// <summary>
    /// Only one request may be in flight. bLoading is cleared only by loadDataOver or
    /// loadFirendDataOver, which also run when the request is dropped before sign-in. nType 1 asks
    /// for the global board and 2 for friends. Any other type, a busy state or an exhausted source
    /// returns false.
    /// </summary>
    public static bool loadDataStart(int nType)
    {
        if (bLoading)
        {
            return false;
        }

        //全服排名最多加载200条
        if (nType == 1)
        {
            // With the defaults, pages 0 to 9 may still be requested; the page counter itself is
            // advanced only in loadDataOver.
            if (nLoadRankPage < maxRankNum / nLoadPageSize)
            {
                bLoading = true;
                NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_RANKDATA);
                return true;
            }
        }
        //好友排名
        else if (nType == 2)
        {
            if (!bLoadFirendDataOver)
            {
                bLoading = true;
                NetWorkController.singleton.sendNetMessage(NetWorkController.ENNETWORKTYPE.EN_NETWORK_FRIENDDATA);
                return true;
            }
        }
        return false;
    }
    public static void loadData(int nId, string strName, string strScore, string strHeadURL,string strFbID)
    {
        Rank rank = new Rank();
        rank.id = nId;
        rank.name = strName;
        rank.score = strScore;
        rank.headURL = strHeadURL;
        rank.facebookId = strFbID;
        m_RankData.Add(nId, rank);
    }
    public static void loadDataOver(bool bSuccess)
    {
        if (bSuccess)
        {
            // A failed load leaves the page count unchanged, so the next request asks for the same
            // page.
            if (nLoadRankPage < nMaxRankNum / nLoadPageSize)
            {
                nLoadRankPage++;
            }
        }
        if (m_loadCallBack != null)
        {
            m_loadCallBack(bSuccess);
        }
        // Each callback fires at most once; callers must set it again before every request.
        m_loadCallBack = null;
        bLoading = false;
    }
    /// <summary>
    /// Unknown ids give null rather than throwing.
    /// </summary>
    public static Rank getRankData(int nID)
    {
        if (m_RankData.ContainsKey(nID))
            return m_RankData[nID];
        return null;
    }

    public static void loadFirendData(int nId, string strName, string strScore, string strHeadURL, string strFbID)
    {
        Rank rank = new Rank();
        rank.id = nId;
        rank.name = strName;
        rank.score = strScore;
        rank.headURL = strHeadURL;
        rank.facebookId = strFbID;
        m_FirendRankData.Add(nId, rank);
    }
    public static void loadFirendDataOver(bool bSuccess)
    {
        if (bSuccess)
        {
            // A failure leaves this false, so the friends board can be requested again.
            bLoadFirendDataOver = true;
        }
        if (m_loadFirendCallBack != null)
        {
            m_loadFirendCallBack(bSuccess);
        }
        m_loadFirendCallBack = null;
        bLoading = false;
        
    }
    public static int getFirendRankDataCount { get{ return m_FirendRankData.Count; } }
    public static Rank getFirendRankData(int nID)
    {
        if (m_FirendRankData.ContainsKey(nID))
            return m_FirendRankData[nID];
        return null;
    }

}


/// <summary>
/// One row of either board.
/// </summary>
public class Rank
{
    public int id;
    public string name;
    public string score;
    public string headURL;
    public string facebookId;
}
