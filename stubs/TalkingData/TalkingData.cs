// Stand-in for the TalkingData Game Analytics SDK: records its calls and sends nothing.
using System;
using System.Collections.Generic;

/// <summary>
/// Only the anonymous type exists here, while the SDK's AccountType enum has more members.
/// </summary>
public enum AccountType { ANONYMOUS }

public static class TalkingDataGA
{
	public static List<string> Calls = new List<string>();

	public static void OnStart(string appId, string channelId) { Calls.Add("OnStart " + appId + " " + channelId); }
	public static void OnEnd() { Calls.Add("OnEnd"); }
}

public class TDGAAccount
{
	string id;

	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Calls.Add("SetAccount " + accountId);
		return new TDGAAccount { id = accountId };
	}

	public void SetAccountName(string name) { TalkingDataGA.Calls.Add("SetAccountName " + id + " " + name); }
	public void SetAccountType(AccountType type) { TalkingDataGA.Calls.Add("SetAccountType " + id + " " + type); }
	public void SetLevel(int level) { TalkingDataGA.Calls.Add("SetLevel " + id + " " + level); }
	public void SetGender(Enum gender) { TalkingDataGA.Calls.Add("SetGender " + id + " " + gender); }
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int number, double price) { TalkingDataGA.Calls.Add("TDGAItem.OnPurchase " + item + " " + number + " " + price); }
	public static void OnUse(string item, int number) { TalkingDataGA.Calls.Add("TDGAItem.OnUse " + item + " " + number); }
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { TalkingDataGA.Calls.Add("TDGAMission.OnBegin " + missionId); }
	public static void OnCompleted(string missionId) { TalkingDataGA.Calls.Add("TDGAMission.OnCompleted " + missionId); }
	public static void OnFailed(string missionId, string cause) { TalkingDataGA.Calls.Add("TDGAMission.OnFailed " + missionId + " " + cause); }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		TalkingDataGA.Calls.Add("TDGAVirtualCurrency.OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
	}

	public static void OnChargeSuccess(string orderId) { TalkingDataGA.Calls.Add("TDGAVirtualCurrency.OnChargeSuccess " + orderId); }
	public static void OnReward(double amount, string reason) { TalkingDataGA.Calls.Add("TDGAVirtualCurrency.OnReward " + amount + " " + reason); }
}
