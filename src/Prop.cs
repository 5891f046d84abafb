/*
 * Holds the shop's level and price tables as strings, passing each value through GameTool.Encrypt
 * when it is set and GameTool.Decrypt when it is read, so the fields keep only what Encrypt
 * returned. PropData fills one shared instance from its config file and splits most values on '_'
 * into per-level lists.
 */
using LitJson;
using UnityEngine;

public class Prop
{
    public Prop()
    { }
    /// <summary>
    /// Each field is read back only through its getter, which decrypts it on every call.
    /// </summary>
    private string m_attackLevelAdd;
    private string m_attackNeedMoney;
    private string m_doubelLevelAdd;
    private string m_doubleNeedMoney;
    private string m_starLevelAdd;
    private string m_starNeedMoney;
    private string m_closestool;
    /// <summary>
    /// m_money is filled from the config's money.m entry, and m_coin from money.g.
    /// </summary>
    private string m_money;
    private string m_coin;
    public void setAttackLevelAdd(string info)
    {
        m_attackLevelAdd = GameTool.Encrypt(info, false);
    }
    public string getAttackLevelAdd()
    {

        return GameTool.Decrypt(m_attackLevelAdd, false);
    }
    public void setAttackNeedMoney(string info)
    {
        m_attackNeedMoney = GameTool.Encrypt(info, false);
    }
    public string getAttackNeedMoney()
    {

        return GameTool.Decrypt(m_attackNeedMoney, false);
    }
    public void setDoubleLevelAdd(string info)
    {
        m_doubelLevelAdd = GameTool.Encrypt(info, false);
    }
    public string getDoubleLevelAdd()
    {
        return GameTool.Decrypt(m_doubelLevelAdd, false);
    }
    public void setDoubleNeedMoney(string info)
    {
        m_doubleNeedMoney = GameTool.Encrypt(info, false);
    }
    public string getDoubleNeedMoney()
    {
        return GameTool.Decrypt(m_doubleNeedMoney, false);
    }
    public void setStarLevelAdd(string info)
    {
        m_starLevelAdd = GameTool.Encrypt(info, false);
    }
    public string getStarLevelAdd()
    {
        return GameTool.Decrypt(m_starLevelAdd, false);
    }
    public void setStarNeedMoney(string info)
    {
        m_starNeedMoney = GameTool.Encrypt(info, false);
    }
    public string getStarNeedMoney()
    {
        return GameTool.Decrypt(m_starNeedMoney, false);
    }
    public void setClosestool(string info)
    {
        m_closestool = GameTool.Encrypt(info, false);
    }
    public string getClosestool()
    {
        return GameTool.Decrypt(m_closestool, false);
    }
    public void setMoney(string info) {
        m_money = GameTool.Encrypt(info, false);
    }
    public string getMoney() {
        return GameTool.Decrypt(m_money, false);
    }
    public void setCoin(string info) {
        m_coin = GameTool.Encrypt(info, false);
    }
    public string getCoin() {
        return GameTool.Decrypt(m_coin, false);
    }
}
