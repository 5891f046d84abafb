/*
 * Loads the shop prices once from Prop.bytes, read through GameDataManager.ReadDecryptFile, into a
 * shared Prop, then answers price and purchase queries from it. Each price value is an
 * underscore-separated list indexed by level: upgrades use the player's current level, and toilets
 * use the bought level minus one. bUpdateOrBuy routes a type number to a buy method, which checks
 * the money held, spends it through UserData.CastMoneyAndBuy and reports the buy to OtherSDK. The
 * buy methods return 1 for bought, -1 when money is short or spending fails, and -2 for a maxed
 * level or bad input.
 */
using LitJson;
using UnityEngine;

public class PropData
{
    private static Prop m_Prop = new Prop();
    private static bool bLoad = false;
    public static void loadData()
    {
        if (bLoad) return;
        // bLoad is set before parsing, so later calls return at once even if this first parse
        // throws.
        bLoad = true;

        string _jsonInfo = GameDataManager.ReadDecryptFile(GameDataManager.getFilePathURL(), "Prop.bytes");

        JsonData json = JsonMapper.ToObject(_jsonInfo);
        JsonData props = json["prop"];
        JsonData attack = props["attack"];
        m_Prop.setAttackLevelAdd(attack["l"].ToString());
        m_Prop.setAttackNeedMoney(attack["g"].ToString());

        JsonData _double = props["double"];
        m_Prop.setDoubleLevelAdd(_double["l"].ToString());
        m_Prop.setDoubleNeedMoney(_double["g"].ToString());

        JsonData star = props["star"];
        m_Prop.setStarLevelAdd(star["l"].ToString());
        m_Prop.setStarNeedMoney(star["g"].ToString());

        JsonData closestool = props["closestool"];
        // closestool supplies only a price list, and money supplies m for setMoney and g for
        // setCoin.
        m_Prop.setClosestool(closestool["g"].ToString());

        JsonData money = props["money"];
        m_Prop.setMoney(money["m"].ToString());
        m_Prop.setCoin(money["g"].ToString());
    }

    public static Prop getProp()
    {
        return m_Prop;
    }

    /// <summary>
    /// 用钱买东西
    /// </summary>
    public static int bUpdateOrBuy(int nType , int nLevel = 0)
    {
        // nLevel is used only for type 4; unknown types return -2, the same code as a maxed level.
        int nRet = -1;
        switch (nType)
        {
        case 1://攻击力
            nRet = bUpdateAttack();
            break;
        case 2://双倍
            nRet = bUpdateDouble();
            break;
        case 3://幸运星
            nRet = bUpdateStar();
            break;
        case 4://马桶
            nRet = bBuyClosestool(nLevel);
            break;
        default:
            nRet = -2;
            break;
        }
        return nRet;
    }

    /// <summary>
    /// 升级攻击力，成功返回1，失败返回-1，达到最高等级返回-2
    /// </summary>
    /// <returns></returns>
    private static int bUpdateAttack()
    {
        int attack_level = int.Parse(UserData.getUserData().getAttack());
        string[] needMoney = getProp().getAttackNeedMoney().Split('_');
        // The current level indexes the price list: with 100_200_300, level 2 costs 300 and level
        // 3 returns -2.
        if (attack_level >= needMoney.Length)
        {
            return -2;
        }

        // The balance check runs first, and CastMoneyAndBuy must also return true; otherwise the
        // result is -1.
        if (int.Parse(UserData.getUserData().getMoney()) >= int.Parse(needMoney[attack_level])) {
            if (UserData.CastMoneyAndBuy(int.Parse(needMoney[attack_level]), 1, 0))
            {
                OtherSDK.singleton.TDGAPropBuy("AttackUpdate", 1, int.Parse(needMoney[attack_level]));
                return 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// 升级双倍，成功返回1，失败返回-1，达到最高等级返回-2
    /// </summary>
    /// <returns></returns>
    private static int bUpdateDouble()
    {
        int double_level = int.Parse(UserData.getUserData().getDouble());
        string[] needMoney = getProp().getDoubleNeedMoney().Split('_');
        if (double_level >= needMoney.Length)
        {
            return -2;
        }

        if (int.Parse(UserData.getUserData().getMoney()) >= int.Parse(needMoney[double_level]))
        {
            if (UserData.CastMoneyAndBuy(int.Parse(needMoney[double_level]), 2, 0))
            {
                OtherSDK.singleton.TDGAPropBuy("DoubleUpdate", 1, int.Parse(needMoney[double_level]));
                return 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// 升级幸运星，成功返回1，失败返回-1，达到最高等级返回-2
    /// </summary>
    /// <returns></returns>
    private static int bUpdateStar()
    {
        int star_level = int.Parse(UserData.getUserData().getStar());
        string[] needMoney = getProp().getStarNeedMoney().Split('_');
        if (star_level >= needMoney.Length)
        {
            return -2;
        }

        if (int.Parse(UserData.getUserData().getMoney()) >= int.Parse(needMoney[star_level]))
        {
            if (UserData.CastMoneyAndBuy(int.Parse(needMoney[star_level]), 3, 0))
            {
                OtherSDK.singleton.TDGAPropBuy("StarUpdate", 1, int.Parse(needMoney[star_level]));
                return 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// 购买马桶，成功返回1，失败返回-1，达到最高等级返回-2
    /// </summary>
    /// <returns></returns>
    private static int bBuyClosestool(int nLevel)
    {
        // Only levels 1 and 2 can be bought, and level n costs list entry n-1, so with 500_900
        // level 2 costs 900.
        if (nLevel <= 0 || nLevel >= 3)
        {
            return -2;
        }
        string[] needMoney = getProp().getClosestool().Split('_');
        if (nLevel - 1 >= needMoney.Length)
        {
            return -2;
        }

        if (int.Parse(UserData.getUserData().getMoney()) >= int.Parse(needMoney[nLevel - 1]))
        {
            if (UserData.CastMoneyAndBuy(int.Parse(needMoney[nLevel-1]), 4, nLevel))
            {
                OtherSDK.singleton.TDGAPropBuy("BuyClosestool_" + nLevel.ToString(), 1, int.Parse(needMoney[nLevel - 1]));
                return 1;
            }
        }

        return -1;
    }
    
    /// <summary>
    /// 下n级攻击力需要的决定，返回-2为错误
    /// </summary>
    /// <returns></returns>
    public static int AttackNeedMoney(int nl)
    {
        // nl must not be negative; an index at or past the end of the list returns -2.
        string[] needMoney = getProp().getAttackNeedMoney().Split('_');
        if (nl >= needMoney.Length)
        {
            return -2;
        }
        return int.Parse(needMoney[nl]);
    }
    
    /// <summary>
    /// 下n级双倍需要的决定，返回-2为错误
    /// </summary>
    /// <returns></returns>
    public static int DoubleNeedMoney(int nl)
    {
        string[] needMoney = getProp().getDoubleNeedMoney().Split('_');
        if (nl >= needMoney.Length)
        {
            return -2;
        }
        return int.Parse(needMoney[nl]);
    }
    
    /// <summary>
    /// 下n级幸运星需要的决定，返回-2为错误
    /// </summary>
    /// <returns></returns>
    public static int StarNeedMoney(int nl)
    {
        string[] needMoney = getProp().getStarNeedMoney().Split('_');
        if (nl >= needMoney.Length)
        {
            return -2;
        }
        return int.Parse(needMoney[nl]);
    }
    
    /// <summary>
    /// 购买第几级马桶需要的决定，返回-2为错误
    /// </summary>
    /// <returns></returns>
    public static int ClosestoolNeedMoney(int nLevel)
    {
        // Same level range and indexing as bBuyClosestool, so level 1 reads entry 0.
        if (nLevel <= 0 || nLevel >= 3)
        {
            return -2;
        }
        string[] needMoney = getProp().getClosestool().Split('_');
        if (nLevel - 1 >= needMoney.Length)
        {
            return -2;
        }
        return int.Parse(needMoney[nLevel - 1]);
    }
    
    /// <summary>
    /// id:1 声望 2 智慧 3 勇气 4 远见
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public static string GetTrumpCoinById(int nID)
    {
        if(nID <= 0 || nID >= 5)
        {
            return "0";
        }
        // Ids 1 to 4 pick entries 0 to 3 of the money list, and other ids return "0"; the list
        // must hold at least nID entries or the index throws.
        return getProp().getMoney().Split('_')[nID - 1];
    }
}
