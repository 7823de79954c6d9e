// Stand-in for the community "Advanced C# Messenger" script (the game holds its Callback delegates and MessengerHelper).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger
{
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
	public static List<string> permanentMessages = new List<string>();
	static Component helper;

	public static void MarkAsPermanent(string eventType) { permanentMessages.Add(eventType); }

	public static void Cleanup()
	{
		List<string> remove = new List<string>();
		foreach (string key in eventTable.Keys) if (!permanentMessages.Contains(key)) remove.Add(key);
		foreach (string key in remove) eventTable.Remove(key);
	}

	/// <summary>
	/// AddListener takes any Delegate here, where the community script's overloads take typed
	/// Callback delegates.
	/// </summary>
	public static void AddListener(string eventType, Delegate handler)
	{
		if (helper == null) helper = new GameObject("MessengerHelper").AddComponent("MessengerHelper");
		Delegate d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = Delegate.Combine(d, handler);
	}

	public static void Broadcast(string eventType)
	{
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d) && d != null) d.DynamicInvoke();
	}
}
