/*
 * Fills one leaderboard row from a Rank: number with " st", name, score as a time string, a
 * highlight when the row's facebookId matches the current user, and a distinct background plus
 * m_guanObj for rank 1. It then starts a coroutine that reads the avatar from a per-fbid file
 * cache or downloads and caches it before setting m_headTex.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class RankItem : MonoBehaviour
{
    public UITexture m_headTex;
    public UILabel m_RankNumLabel;
    public UILabel m_NameLabel;
    public UILabel m_ScoreLabel;
    public GameObject m_mineSelectObj;
    public GameObject m_guanObj;
    public UITexture m_BgTex;
    public Texture m_tex1st;
    public Texture m_texotherst;


    private Texture2D _DownLoadtex2D;

    WWW www;
    public void RankItemInit(int nID,Rank rank)
    {
        // A null rank becomes a blank placeholder numbered nID+1 with score "0" and an empty URL,
        // so loadURL skips the avatar.
        if (rank == null)
        {
            rank = new Rank();
            rank.id = nID+1;
            rank.name = string.Empty;
            rank.score = "0";
            rank.headURL = string.Empty;
            rank.facebookId = "0";
        }

        m_RankNumLabel.text=rank.id.ToString()+" st";
        m_NameLabel.text=rank.name;
        // The score string is parsed and scaled by 0.00001; "150000" reaches getTimerStr as 1.5.
        m_ScoreLabel.text = MyActor.getTimerStr(int.Parse(rank.score) * 0.00001f);
        if (rank.facebookId.Equals(UserData.getUserData().getFBID()))
        {
            m_mineSelectObj.SetActive(true);
        }
        else
        {
            m_mineSelectObj.SetActive(false);
        }

        if (rank.id == 1)
        {
            m_guanObj.SetActive(true);
            m_BgTex.mainTexture = m_tex1st;
        }
        else
        {
            m_guanObj.SetActive(false);
            m_BgTex.mainTexture = m_texotherst;
        }


        loadURL(rank.headURL, rank.facebookId);
    }

    IEnumerator LoadHead(string url, string fbid)
    {
        // If a cached file fails to decode, m_headTex still receives whatever _DownLoadtex2D held
        // before.
        if (File.Exists(GameDataManager.GetUserPath() + "/" + fbid + ".jpg"))
        {
            byte[] bytes = File.ReadAllBytes(GameDataManager.GetUserPath() + "/" + fbid + ".jpg");
            Texture2D tex = new Texture2D(256, 256);
            if (tex.LoadImage(bytes))
            {
                _DownLoadtex2D = tex;
            }
        }
        else
        {
            www = new WWW(url);
            yield return www;
            // A failed download is neither shown nor cached, so the avatar is asked for again next time.
            if (www.error != null)
            {
                www.Dispose();
                yield break;
            }
            _DownLoadtex2D = www.texture;
            www.Dispose();
            // The cached bytes are PNG-encoded; LoadImage on the cache path accepts PNG whatever
            // the file name says.
            byte[] bytes = _DownLoadtex2D.EncodeToPNG();
            File.WriteAllBytes(GameDataManager.GetUserPath() + "/" + fbid + ".jpg", bytes);
        }
        m_headTex.mainTexture = _DownLoadtex2D;
    }

    private void loadURL(string url, string fbid)
    {        
        // A missing URL or fbid leaves the head texture unchanged.
        if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(fbid))
        {            
            return;            
        }        
        StartCoroutine(LoadHead(url, fbid));
    }

}
