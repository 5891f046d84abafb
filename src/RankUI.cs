/*
 * Leaderboard panel with a global tab and a friends tab that share one row prefab. Choosing a tab
 * swaps the paired scroll objects, lays out its grid once and sets nSwitchRankType. Loads go
 * through RankData: store a callback, call loadDataStart, and show loading when it returns true.
 * The callback closes loading and stacks one row per entry.
 */
using UnityEngine;

/// <summary>
/// 排行的UI
/// </summary>
public class RankUI : MonoBehaviour
{
	/// <summary>
	/// Index i of both arrays is toggled together, so the local array needs at least as many
	/// entries as the global one. Index 1 is the one searched for a UIScrollBar.
	/// </summary>
	public GameObject[] m_GlobalScroolObjs;
	public GameObject[] m_LocalScroolObjs;

    [SerializeField]
    private RankItem[] m_RankItems = new RankItem[RankData.maxRankNum];

    public UILabel m_MineScoreLabel;

    public UIWidget m_CellWidget;
    public GameObject m_CellObj;

    public GameObject m_CellAddLocalObj;

    public UIGrid m_LocalGrid;
    public UIGrid m_GlobalGrid;

    private bool[] m_BarDown = new bool[10];
    public UIScrollBar m_ScrollBar;
    private float m_BarUpdateTime = 0;

    public GameObject m_FBLoginObj;
    public GameObject m_RankLabelObj;

    public UILabel m_RankLabel;
    public UILabel m_ScoreLabel;

    void OnEnable()
    {
        // A zero score shows a fixed zero time instead of going through getTimerStr.
        int nScore = int.Parse(UserData.getUserData().getScore());
        if (nScore == 0)
        {
            m_MineScoreLabel.text = "00:00:00";
        }
        else
        {
            m_MineScoreLabel.text = MyActor.getTimerStr(nScore * 0.00001f);
        }

        // Delays the first global page check to one second after enabling.
        m_BarUpdateTime = Time.time + 1;

        UpdateMineInfo();
    }


    private void UpdateMineInfo()
    {
        if (OtherSDK.singleton.facebookCheck())
        {
            m_FBLoginObj.SetActive(false);
            m_RankLabelObj.SetActive(true);
            string rankNum = UserData.getUserData().getRankNum();
            if (string.IsNullOrEmpty(rankNum))
            {
                m_RankLabel.text = "NONE";
            }
            else
            {
                m_RankLabel.text = rankNum;
            }            
        }
        else
        {
            m_FBLoginObj.SetActive(true);
            m_RankLabelObj.SetActive(false);
        }


        m_ScoreLabel.text = MyActor.getTimerStr(int.Parse(UserData.getUserData().getScore()) * 0.00001f);

    }

    /// <summary>
    /// 0 until a tab is chosen, 1 for global, 2 for friends; only 1 drives per-frame work.
    /// </summary>
    private int nSwitchRankType = 0;

    void Update()
    {
        if (nSwitchRankType == 1)
        {
            UpdateGlobalRank();
        }
    }

    void UpdateGlobalRank()
    {
        if (m_BarUpdateTime < Time.time)
        {
            m_BarUpdateTime = Time.time + 0.5f;
            // Checked every 0.5 s: scroll value 0.35 gives page 3, so a load starts while
            // RankData.loadRankPage is 3 or less.
            int nPage = (int)(m_ScrollBar.value * 10f);
            if (RankData.loadRankPage <= nPage)
            {
                RankData.m_loadCallBack = loadGlobalRank;
                if (RankData.loadDataStart(1))
                {
                    GameUI.singleton.ShowLoading();
                }
            }
        }
    }
	public void RankByGlobal()
	{
		for (int i = 0; i < m_GlobalScroolObjs.Length; i++)
		{
			m_GlobalScroolObjs[i].SetActive(true);
			m_LocalScroolObjs[i].SetActive(false);
		}
		initGlobalRank();
        nSwitchRankType = 1;
    }

    //初始化,显示选择项
    public void RankByLocal()
    {
		for (int i = 0; i < m_GlobalScroolObjs.Length; i++)
		{
			m_GlobalScroolObjs[i].SetActive(false);
			m_LocalScroolObjs[i].SetActive(true);
		}
		initLocalRank();
        nSwitchRankType = 2;
        UpdateMineInfo();

        RankData.m_loadFirendCallBack = loadLocalRank;
        if (RankData.loadDataStart(2))
        {
            GameUI.singleton.ShowLoading();
        }
    }

    bool bGlobalRankLoaded = false;
    /// <summary>
    /// 加载世界排行榜
    /// </summary>
    private void initGlobalRank()
    {
        // Runs once per component lifetime, so later tab switches keep existing rows and scroll
        // position.
        if (bGlobalRankLoaded)
            return;

        bGlobalRankLoaded = true;
        m_GlobalGrid.cellWidth = m_CellWidget.width;
        m_GlobalGrid.cellHeight = m_CellWidget.height * 1.1f;        	
        m_GlobalGrid.Reposition();
        UIScrollBar sc = m_GlobalScroolObjs[1].GetComponent<UIScrollBar>();
        if (sc != null)
        {
            sc.value = 0;
        }        
    }

    /// <summary>
    /// Next row's local position; each row moves it down by cell height plus 10, so 80-high cells
    /// sit at y 0, -90, -180.
    /// </summary>
    Vector3 GlobalSetVec = Vector3.zero;
    

    void loadGlobalRank(bool bSuccess)
    {
        if (!bSuccess)
        {
            GameUI.singleton.CloseLoading();
            return;
        }

        Vector3 scale = Vector3.one;
        // With page 2 and page size 20, this creates indices 20 to 39, named GlobalCell_21 to
        // GlobalCell_40, filled from getRankData(21) to getRankData(40).
        for (int i = (RankData.loadRankPage - 1) * RankData.loadPageSize; i < RankData.loadRankPage * RankData.loadPageSize; ++i)
        {
            GameObject cell = Instantiate(m_CellObj);
            cell.transform.parent = m_GlobalGrid.transform;
            cell.name = "GlobalCell_" + (i + 1);
            UIWidget wid=cell.GetComponent<UIWidget>();
            wid.width = m_CellWidget.width;
            wid.height = m_CellWidget.height;
            cell.transform.localPosition = GlobalSetVec;
            cell.transform.localScale = scale;
            GlobalSetVec.y -= m_CellWidget.height + 10;
            RankItem ri = cell.GetComponent<RankItem>();
            if (ri != null)
            {
                ri.RankItemInit(i,RankData.getRankData(i+1));
                if (i < m_RankItems.Length)
                {
                    m_RankItems[i] = ri;
                }
            }     
        }
        m_GlobalGrid.Reposition();
        GameUI.singleton.CloseLoading();
    }

    Vector3 LocalSetVec = Vector3.zero;
    bool bLocalRankLoaded = false;
    /// <summary>
    /// 加载本地排行榜(好友排行)
    /// </summary>
    private void initLocalRank()
    {
        if(bLocalRankLoaded)
            return;
        bLocalRankLoaded = true;
        m_LocalGrid.cellWidth = m_CellWidget.width;
        m_LocalGrid.cellHeight = m_CellWidget.height*1.1f;             
        m_LocalGrid.Reposition();
        UIScrollBar sc = m_LocalScroolObjs[1].GetComponent<UIScrollBar>();
        if (sc != null)
        {
            sc.value = 0;
        }        
    }

    void loadLocalRank(bool bSuccess)
    {
        // Loading closes before the success check, so a failed friends load still clears it.
        GameUI.singleton.CloseLoading();
        if (!bSuccess)
            return;

        Vector3 scale = Vector3.one;
        // Rows are appended on each successful load; earlier rows are not removed.
        for (int i = 0; i < RankData.getFirendRankDataCount; ++i)
        {
            GameObject cell = Instantiate(m_CellObj);
            cell.transform.parent = m_LocalGrid.transform;
            cell.name = "LocalCell_" + (i + 1);
            UIWidget wid = cell.GetComponent<UIWidget>();
            wid.width = m_CellWidget.width;
            wid.height = m_CellWidget.height;
            cell.transform.localPosition = LocalSetVec;
            cell.transform.localScale = scale;
            LocalSetVec.y -= m_CellWidget.height + 10;
            RankItem ri = cell.GetComponent<RankItem>();
            if (ri != null)
            {
                ri.RankItemInit(i, RankData.getFirendRankData(i+1));
            }
        }

        // An extra cell from m_CellAddLocalObj ends each successful friends load, at the next free
        // position.
        GameObject localCell = Instantiate(m_CellAddLocalObj);
        localCell.transform.parent = m_LocalGrid.transform;
        localCell.name = "LocalCell_add";
        UIWidget wid2 = localCell.GetComponent<UIWidget>();
        wid2.width = m_CellWidget.width;
        wid2.height = m_CellWidget.height;
        localCell.transform.localPosition = LocalSetVec;
        localCell.transform.localScale = scale;

        m_LocalGrid.Reposition();
    }
    
}
