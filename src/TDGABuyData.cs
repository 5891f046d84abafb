/*
 * Holds the data for one in-app charge request, carrying the arguments TDGABuy passes to
 * TalkingData's OnChargeRequest; only orderId is also kept, to match the later success report.
 */
using UnityEngine;

public class TDGABuyData
{
    public string orderId;

    public string iapId;

    public double currencyAmount;

    public string currencyType;

    public double virtualCurrencyAmount;

    public string paymentType;

    //构造函數
    public TDGABuyData()
    {

    }

    //构造函數
    public TDGABuyData(string oId, string iapId, double cAmount, string cType, double vcAmount, string payType)
    {
        this.orderId = oId;
        this.iapId = iapId;
        this.currencyAmount = cAmount;
        this.currencyType = cType;
        this.virtualCurrencyAmount = vcAmount;
        this.paymentType = payType;
    }
}
