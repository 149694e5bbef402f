// Stand-ins for the analytics SDK (TalkingData: TalkingDataGA, TDGAAccount, AccountType,
// TDGAVirtualCurrency, TDGAItem), the crash reporter (BuglyAgent) and MiniJSON (handed on to
// Newtonsoft.Json). Each logs what it is asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Debug.Log("[TalkingData] OnStart " + appId + " channel " + channelId);
    }

    public static string GetDeviceId()
    {
        return "device-" + Environment.MachineName;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        var parts = new List<string>();
        if (parameters != null) foreach (var p in parameters) parts.Add(p.Key + "=" + p.Value);
        Debug.Log("[TalkingData] OnEvent " + actionId + " {" + string.Join(", ", parts) + "}");
    }
}

public enum AccountType { ANONYMOUS = 0, REGISTERED = 1 }

public class TDGAAccount
{
    readonly string m_AccountId;
    TDGAAccount(string accountId) { m_AccountId = accountId; }

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("[TalkingData] SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountType(AccountType type) { Debug.Log("[TalkingData] " + m_AccountId + " type " + type); }
    public void SetGameServer(string gameServer) { Debug.Log("[TalkingData] " + m_AccountId + " server " + gameServer); }
    public void SetLevel(int level) { Debug.Log("[TalkingData] " + m_AccountId + " level " + level); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log("[TalkingData] OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnChargeSuccess(string orderId) { Debug.Log("[TalkingData] OnChargeSuccess " + orderId); }
    public static void OnReward(double virtualCurrencyAmount, string reason) { Debug.Log("[TalkingData] OnReward " + virtualCurrencyAmount + " " + reason); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { Debug.Log("[TalkingData] OnPurchase " + item + " x" + itemNumber + " " + priceInVirtualCurrency); }
    public static void OnUse(string item, int itemNumber) { Debug.Log("[TalkingData] OnUse " + item + " x" + itemNumber); }
}

public static class BuglyAgent
{
    static bool s_HandlerOn;

    public static void ConfigDebugMode(bool enable) { Debug.Log("[Bugly] debug mode " + enable); }
    /// <summary>
    /// Only the channel is logged; version, user and delay are dropped, while Bugly's ConfigDefault
    /// applies all four.
    /// </summary>
    public static void ConfigDefault(string channel, string version, string user, long delay) { Debug.Log("[Bugly] channel " + channel); }
    public static void InitWithAppId(string appId) { Debug.Log("[Bugly] Init " + appId); }

    /// <summary>From now on, exceptions logged by the game are reported.</summary>
    public static void EnableExceptionHandler()
    {
        if (s_HandlerOn) return;
        s_HandlerOn = true;
        Application.logMessageReceived += (message, stack, type) =>
        {
            if (type == LogType.Exception) Console.WriteLine("[Bugly] report: " + message);
        };
        Debug.Log("[Bugly] exception handler on");
    }

    public static void PrintLog(LogSeverity level, string format, params object[] args)
    {
        Debug.Log("[Bugly] " + level + " " + string.Format(format, args));
    }
}

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Newtonsoft writes any object's public members as JSON, while MiniJSON writes an object
        /// that is not a dictionary, list, string, number or bool as its ToString() text.
        /// </summary>
        public static string Serialize(object obj) { return Newtonsoft.Json.JsonConvert.SerializeObject(obj); }
    }
}
