// Stand-in for the TalkingData game analytics SDK: every call writes the event and its values to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum Gender { UNKNOW, MALE, FEMALE }
public enum AccountType { ANONYMOUS }

public static class TalkingDataGA
{
    /// <summary>
    /// Nothing leaves the program: the TalkingData SDK reports each of these calls to its analytics
    /// service, but here they only reach the log.
    /// </summary>
    internal static void Log(string ev, params object[] values) => Debug.Log("TalkingData " + ev + ": " + string.Join(", ", values));

    public static void OnStart(string appId, string channelId) => Log("OnStart", appId, channelId);
    public static string GetDeviceId() => SystemInfo.deviceUniqueIdentifier;
    public static void OnEvent(string actionId, Dictionary<string, object> parameters) =>
        Log("OnEvent", actionId, string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));
    public static void OnEnd() => Log("OnEnd");
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId) { TalkingDataGA.Log("SetAccount", accountId); return new TDGAAccount(); }
    public void SetAccountType(AccountType type) => TalkingDataGA.Log("SetAccountType", type);
    public void SetAccountName(string name) => TalkingDataGA.Log("SetAccountName", name);
    public void SetGender(Gender gender) => TalkingDataGA.Log("SetGender", gender);
    public void SetAge(int age) => TalkingDataGA.Log("SetAge", age);
    public void SetGameServer(string server) => TalkingDataGA.Log("SetGameServer", server);
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType) =>
        TalkingDataGA.Log("OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    public static void OnChargeSuccess(string orderId) => TalkingDataGA.Log("OnChargeSuccess", orderId);
    public static void OnReward(double virtualCurrencyAmount, string reason) => TalkingDataGA.Log("OnReward", virtualCurrencyAmount, reason);
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int number, double price) => TalkingDataGA.Log("OnPurchase", item, number, price);
    public static void OnUse(string item, int number) => TalkingDataGA.Log("OnUse", item, number);
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) => TalkingDataGA.Log("OnBegin", missionId);
    public static void OnFailed(string missionId, string cause) => TalkingDataGA.Log("OnFailed", missionId, cause);
}
