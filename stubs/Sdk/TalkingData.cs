// Stand-in for the TalkingData game-analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission,
// TDGAVirtualCurrency). Nothing is sent anywhere: every call is written, readable, to TalkingDataGA.Calls
// and to the log, e.g. "TDGAMission.OnCompleted(1001)" or "TalkingDataGA.OnEvent(Failed_RMB_IAP, ItemName=..., Price=...)".
using System.Collections.Generic;
using System.Linq;

public class TalkingDataGA
{
    /// <summary>The calls made, oldest first.</summary>
    public static List<string> Calls = new List<string>();

    internal static void Record(string call, params object[] args)
    {
        Calls.Add(call + "(" + string.Join(", ", args) + ")");
        UnityEngine.Debug.Log(Calls[Calls.Count - 1]);
    }

    public static void OnStart(string appID, string channelId)
    {
        Record("TalkingDataGA.OnStart", appID, channelId);
    }

    public static void OnEnd()
    {
        Record("TalkingDataGA.OnEnd");
    }

    public static string GetDeviceId()
    {
        return UnityEngine.SystemInfo.deviceUniqueIdentifier;
    }

    public static void OnEvent(string actionId, Dictionary<string, string> parameters)
    {
        Record("TalkingDataGA.OnEvent", new object[] { actionId }.Concat(parameters.Select(p => p.Key + "=" + p.Value)).ToArray());
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type)
    {
        TalkingDataGA.Record("TDGAAccount.SetAccountType", type);
    }
}

public class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Record("TDGAMission.OnBegin", missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Record("TDGAMission.OnCompleted", missionId);
    }

    public static void OnFailed(string missionId, string failedCause)
    {
        TalkingDataGA.Record("TDGAMission.OnFailed", missionId, failedCause);
    }
}

public class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Record("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        TalkingDataGA.Record("TDGAVirtualCurrency.OnChargeSuccess", orderId);
    }
}
