/*
 * Runs a shop screen with a prop tab and a gold tab. Each refresh reads the current user record
 * and fills the money and level labels. It then shows or hides the price labels and buttons for
 * three upgradeable props and two toilet skins. Button handlers go through BuySthByMoney, which
 * asks PropData to make the purchase. On success it saves, refreshes, plays an animation and a
 * sound; on failure it shows a dialog for the error code. Owned skins are switched on or off
 * instead of bought, and gold packs start a platform purchase through OtherSDK.
 */
using UnityEngine;

public class ShopUI : MonoBehaviour
{
    public GameObject m_propPanelObj;
    public GameObject m_goldPanelObj;

    public UILabel m_MineMoneyLabel;
    public UILabel m_PropAttackLabel;
    public UILabel m_PropDoubleLabel;
    public UILabel m_PropStarLabel;

    public UITexture m_Closestool_Btn_Tex;
    public UITexture m_Closestool_Btn2_Tex;

    public Texture m_Tex;
    public Texture m_Tex2;
    
    /// <summary>
    /// Indexed by nBuyCode - 1, so slots 0 to 2 belong to attack, double and star.
    /// </summary>
    public UpdateAnimation[] m_animaions;
    /// <summary>
    /// Slots 0 to 2 of m_MoneyLabels and m_MoneyObjs are attack, double and star, and slots 3 and 4
    /// are skins 1 and 2; m_BtnObjs is only used at 0 to 2.
    /// </summary>
    public UILabel[] m_MoneyLabels;
    public GameObject[] m_MoneyObjs;
    public GameObject[] m_BtnObjs;
    

    /// <summary>
    /// Runs each time the shop object is enabled, so the labels match the saved data whenever it
    /// reopens.
    /// </summary>
    void OnEnable()
    {
        updateUIView();
    }

    void updateUIView()
    {
        User user = UserData.getUserData();
        m_MineMoneyLabel.text = user.getMoney();
        m_PropAttackLabel.text = user.getAttack();
        m_PropDoubleLabel.text = user.getDouble();
        m_PropStarLabel.text = user.getStar();

        // The user getters return strings, so int.Parse throws if a level is not numeric; a price
        // of -2 is treated below as max level.
        int nATKNum = PropData.AttackNeedMoney(int.Parse(user.getAttack()));
        int nDBLNum = PropData.DoubleNeedMoney(int.Parse(user.getDouble()));
        int nSTANum = PropData.StarNeedMoney(int.Parse(user.getStar()));
        int nClosestool1Num = PropData.ClosestoolNeedMoney(1);
        int nClosestool2Num = PropData.ClosestoolNeedMoney(2);

        // The skin string is "<selected>_<owned flags>". For example "1_10" means skin 1 is
        // selected, skin 1 is owned and skin 2 is not. The flag part needs at least two
        // characters.
        string[] closest_info = user.getClosestool().Split('_');
        char[] closest_lock_info = closest_info[1].ToCharArray();
        //Button1
        if (closest_lock_info[0].Equals('1'))  //已购买
        {
            // The selected skin shows m_Tex2, and an owned but unselected skin shows m_Tex.
            if (closest_info[0].Equals("1"))
            {
                m_Closestool_Btn_Tex.mainTexture = m_Tex2;
            }
            else
            {
                m_Closestool_Btn_Tex.mainTexture = m_Tex;
            }

            // An owned skin needs no price, so its price label is cleared and hidden.
            m_MoneyLabels[3].text = string.Empty;
            m_MoneyObjs[3].SetActive(false);
        }
        else
        {
            m_MoneyLabels[3].text = nClosestool1Num.ToString();
        }
        //Button2
        if (closest_lock_info[1].Equals('1'))  //已购买
        {
            if (closest_info[0].Equals("2"))
            {
                m_Closestool_Btn2_Tex.mainTexture = m_Tex2;
            }
            else
            {
                m_Closestool_Btn2_Tex.mainTexture = m_Tex;
            }

            m_MoneyLabels[4].text = string.Empty;
            m_MoneyObjs[4].SetActive(false);
        }
        else
        {
            m_MoneyLabels[4].text = nClosestool2Num.ToString();
        }
        //Prop 攻击力
        if (nATKNum != -2)
        {
            m_MoneyLabels[0].text = nATKNum.ToString();
        }
        else
        {
            m_MoneyLabels[0].text = string.Empty;
			m_MoneyObjs[0].SetActive(false);
            m_BtnObjs[0].SetActive(false);
        }

        if (nDBLNum != -2)
        {
            m_MoneyLabels[1].text = nDBLNum.ToString();
        }
        else
        {
            m_MoneyLabels[1].text = string.Empty;
			m_MoneyObjs[1].SetActive(false);
            m_BtnObjs[1].SetActive(false);
        }

        if (nSTANum != -2)
        {
            m_MoneyLabels[2].text = nSTANum.ToString();
        }
        else
        {
            m_MoneyLabels[2].text = string.Empty;
			m_MoneyObjs[2].SetActive(false);
            m_BtnObjs[2].SetActive(false);
        }
    }

    //点击道具选项卡
    void ShopByProp()
    {
        m_propPanelObj.SetActive(true);
        m_goldPanelObj.SetActive(false);
    }
    //点击金币选项卡
    void ShopByGold()
    {
        m_propPanelObj.SetActive(false);
        m_goldPanelObj.SetActive(true);
    }

    //升级攻击力
    void UpdateAttack()
    {
        BuySthByMoney(1);
    }
    //升级双倍暴击
    void UpdateDouble()
    {
        BuySthByMoney(2);
    }
    void UpdateStar()
    {
        BuySthByMoney(3);
    }


    //马桶皮肤1
    void BuyClosestool_1()
    {
        BuyOrUseClosestools(1);
    }
    //马桶皮肤2
    void BuyClosestool_2()
    {
        BuyOrUseClosestools(2);
    }
    //购买或者启用皮肤
    void BuyOrUseClosestools(int nLevel)
    {
        // Reads the same "<selected>_<owned flags>" string that updateUIView reads.
        string[] closest_info = UserData.getUserData().getClosestool().Split('_');
        char[] closest_lock_info = closest_info[1].ToCharArray();
        if (nLevel == 1)
        {
            if (closest_lock_info[0].Equals('1'))  //已购买
            {
                // Tapping the skin that is already selected sets the selection to 0 and keeps the
                // owned flags. For example "1_11" becomes "0_11", while tapping skin 2 from "1_11"
                // gives "2_11".
                if (closest_info[0].Equals("1"))
                {
                    UserData.getUserData().setClosestool("0" + "_" + closest_info[1]);
                }
                else
                {
                    UserData.getUserData().setClosestool(nLevel.ToString() + "_" + closest_info[1]);
                }
                // Saves before refreshing. The return stops an owned skin from reaching the
                // purchase below.
                GameDataManager.SaveDataThread();
                updateUIView();
                return;
            }
        }
        else if (nLevel == 2)
        {
            if (closest_lock_info[1].Equals('1'))  //已购买
            {
                if (closest_info[0].Equals("2"))
                {
                    UserData.getUserData().setClosestool("0" + "_" + closest_info[1]);
                }
                else
                {
                    UserData.getUserData().setClosestool(nLevel.ToString() + "_" + closest_info[1]);
                }
                GameDataManager.SaveDataThread();
                updateUIView();
                return;
            }
        }

        // Only unowned skins reach this line, and they are bought with code 4 and the skin number
        // as the level.
        BuySthByMoney(4,nLevel);
    }


    /// <summary>
    /// nBuyCode 1 to 3 upgrades attack, double or star, and 4 buys skin nLevel. PropData returns 1
    /// for success, -1 for not enough money and -2 for max level; any other value shows "Not
    /// Enable".
    /// </summary>
    void BuySthByMoney(int nBuyCode, int nLevel = 0)
    {
        int nSucCode = PropData.bUpdateOrBuy(nBuyCode,nLevel);
        if (nSucCode == 1)
        {
			GameDataManager.SaveDataThread();
            updateUIView();

            bool bMaxLevel = false;
            if (nBuyCode == 1)
            {
                // Levels are compared as strings against UserData.propMaxLevel, so an upgrade that
                // just reached the cap also shows a notice.
                bMaxLevel = UserData.getUserData().getAttack().Equals(UserData.propMaxLevel);
            }
            else if (nBuyCode == 2)
            {
                bMaxLevel = UserData.getUserData().getDouble().Equals(UserData.propMaxLevel);
            }
            else if (nBuyCode == 3)
            {
                bMaxLevel = UserData.getUserData().getStar().Equals(UserData.propMaxLevel);
            }

            if (bMaxLevel)
            {
                DialogUI.singleton.showDialog("Level Max", 2);
            }


            // Guards the index: a skin purchase (code 4) plays an animation only if a fourth entry
            // exists.
            if ((nBuyCode-1) < m_animaions.Length)
            {
                m_animaions[nBuyCode - 1].playAnimation();
            }

            UIManager.singleton.playSound2d(UIManager.singleton.updateSound);
        }
        else if (nSucCode == -1)
        {
            DialogUI.singleton.showDialog("Money Not Enough", 1);
        }
        else if (nSucCode == -2)
        {
            DialogUI.singleton.showDialog("Level Max", 1);
        }
        else
        {
            DialogUI.singleton.showDialog("Not Enable", 1);
        }
    }

    void BuyMoney_1()
    {
        BuyMoney(1);
    }

    void BuyMoney_2()
    {
        BuyMoney(2);
    }

    void BuyMoney_3()
    {
        BuyMoney(3);
    }

    void BuyMoney_4()
    {
        BuyMoney(4);
    }

    /// <summary>
    /// nBuyCode picks the IAP entry; if getIapCodeById returns null, nothing happens.
    /// </summary>
    void BuyMoney(int nBuyCode)
    {
        IapCode tmpIap = IapData.getIapCodeById(nBuyCode);
        if (tmpIap != null)
        {
            TDGABuyData data = new TDGABuyData();
            data.orderId = GameTool.getOrderID();
            data.iapId = "TrumpCoin_"+PropData.GetTrumpCoinById(nBuyCode);

            // The coin string holds prices separated by underscores, indexed by nBuyCode - 1.
            // Subtracting about 0.01 turns a listed price of "1" into roughly 0.99.
            string[] strProp = PropData.getProp().getCoin().Split('_');
            
            data.currencyAmount = double.Parse(strProp[nBuyCode - 1]) - 0.009999999776482582;
            data.currencyType ="USD";
            data.virtualCurrencyAmount = double.Parse(PropData.GetTrumpCoinById(nBuyCode));
            data.paymentType ="GooglePlay";
            OtherSDK.singleton.TDGABuy(data);

            // Sends "buyGoods" to the Android side with "<code>%<google id>", for example "2%"
            // followed by the pack's id.
            OtherSDK.singleton.CallForAndroid("buyGoods", nBuyCode.ToString() + "%" + tmpIap.getGoogle());
        }
    }
    
    /// <summary>
    /// Public so outside code can refresh the money labels once a purchase completes.
    /// </summary>
    public void BuyOver()
    {
        updateUIView();
        Debug.Log("BuyOver!!!");
    }
}
