/*
 * Owns the single User profile for the game. loadData fills it once from the encrypted file
 * User.bytes, parsed as JSON with LitJson, and the other methods change money and upgrade levels
 * on it. Money and levels are kept as strings and parsed with int.Parse on every use.
 */
using UnityEngine;

public class UserData {

	public UserData () {
    }
    static User m_User = new User();
    private static int nMAX_UPDATE_LEVEL = 10;
    /// <summary>
    /// Set before reading, so a failed load isn't retried; bLoadUserDataSuccess reports the result.
    /// </summary>
    static bool bLoad = false;
    public static bool bLoadUserDataSuccess = false;

    public static void loadData()
    {
        if (bLoad)
            return;
        bLoad = true;
        
        try
        {
            string strInfo = GameDataManager.ReadDecryptFile(GameDataManager.getFilePathURL(), "User.bytes");
            LitJson.JsonData json = LitJson.JsonMapper.ToObject(strInfo);
            // Expects a top-level User object with every key below; a missing key or bad JSON
            // lands in the catch, and fields set before the failure stay set.
            LitJson.JsonData user = json["User"];
            m_User.setUserID(user["id"].ToString());
            m_User.setSID(user["sid"].ToString());
            m_User.setName(user["name"].ToString());
            m_User.setMoney(user["money"].ToString());
            m_User.setAttack(user["attack"].ToString());
            m_User.setDouble(user["double"].ToString());
            m_User.setStar(user["star"].ToString());
            m_User.setClosestool(user["closestool"].ToString());
            m_User.setScore(user["score"].ToString());
            m_User.setScoreTime(user["scoretime"].ToString());
            m_User.setHeadURL(user["headurl"].ToString());
            m_User.setFBID(user["fbid"].ToString());
            bLoadUserDataSuccess = true;
        }
        catch (System.Exception oError)
        {
            string sErr = oError.ToString();
            bLoadUserDataSuccess = false;
        }
    }
    public static User getUserData()
    {
        return m_User;
    }
    public static bool CastMoneyAndBuy(int nMoney, int nType, int nLevel = 0)
    {
        // A negative balance after the cost refuses the purchase without changing anything.
        int nLeftMoney = int.Parse(getUserData().getMoney()) - nMoney;
        if (nLeftMoney >= 0)
        {
            bool bBuy = false;
            switch (nType)
            {
                // Types 1 to 3 each raise one upgrade by a level while it lies in 0..9: level 9
                // becomes 10, level 10 is refused.
                case 1:
                    int nAttackLevel = int.Parse(getUserData().getAttack());
                    if (nAttackLevel >= nMAX_UPDATE_LEVEL || nAttackLevel < 0)
                    {
                        bBuy = false;
                    }
                    else
                    {
                        bBuy = true;
                        getUserData().setAttack((nAttackLevel + 1).ToString());
                    }
                    break;
                case 2:
                    int nDoubleLevel = int.Parse(getUserData().getDouble());
                    if (nDoubleLevel >= nMAX_UPDATE_LEVEL || nDoubleLevel < 0)
                    {
                        bBuy = false;
                    }
                    else
                    {
                        bBuy = true;
                        getUserData().setDouble((nDoubleLevel + 1).ToString());
                    }
                    break;
                case 3:
                    int nStarLevel = int.Parse(getUserData().getStar());
                    if (nStarLevel >= nMAX_UPDATE_LEVEL || nStarLevel < 0)
                    {
                        bBuy = false;
                    }
                    else
                    {
                        bBuy = true;
                        getUserData().setStar((nStarLevel + 1).ToString());
                    }
                    break;
                case 4:
                    if (nLevel < 1 || nLevel > 2)
                    {
                        bBuy = false;
                    }
                    else
                    {
                        // The value splits on '_' and its second part holds one owned flag per
                        // item, so buying item 2 from 1_10 writes 2_11: the flags gain a 1 and the
                        // first part becomes the item just bought.
                        string[] strGoods = getUserData().getClosestool().Split('_');
                        char[] ownedFlags = strGoods[1].ToCharArray();
                        if (ownedFlags[nLevel - 1].Equals('1'))
                            bBuy = false;
                        else
                        {
                            bBuy = true;
                            ownedFlags[nLevel - 1] = '1';
                            getUserData().setClosestool(nLevel + "_" + new string(ownedFlags));
                        }
                    }
                    break;
                default:
                    bBuy = false;
                    break;
            }
            // Money is deducted only when the purchase is accepted.
            if (bBuy)
            {
                getUserData().setMoney(nLeftMoney.ToString());
            }
            return bBuy;
        }
        return false;
    }
    public static bool addMoneyByBuy(int nId)
    {
        // Valid ids run from 1 to IapData.getIapCodeLength(), and each reads entry nId - 1 of the
        // '_'-separated money list from PropData.
        if (nId <= 0 || nId >= IapData.getIapCodeLength() + 1)
            return false;
        string[] strMoney = PropData.getProp().getMoney().Split('_');
        if (nId >= strMoney.Length + 1)
            return false;
        int nTotalMoney = int.Parse(getUserData().getMoney()) + int.Parse(strMoney[nId - 1]);
        // A total that wraps past int.MaxValue turns negative and is refused, as is a zero total;
        // the stored money is then left unchanged.
        if (nTotalMoney <= 0)
            return false;
        getUserData().setMoney(nTotalMoney.ToString());
        return true;
    }
    public static bool addMoneyByPlay(int nMoney)
    {
        // Only amounts from 1 to 9998 are accepted.
        if (nMoney <= 0 || nMoney >= 9999)
            return false;
        int nTotalMoney = int.Parse(getUserData().getMoney()) + nMoney;
        if(nTotalMoney <= 0)
            return false;
        getUserData().setMoney(nTotalMoney.ToString());
        return true;
    }

    public static string propMaxLevel
    {
        get { return nMAX_UPDATE_LEVEL.ToString(); }
    }
   

}
