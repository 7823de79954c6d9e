// Stand-in for Prime31's Etcetera Android plugin: local notifications and TTS are recorded, nothing is shown.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
	public static List<int> Notifications = new List<int>();
	public static List<string> Calls = new List<string>();
	static int lastId;

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode = -1)
	{
		Calls.Add("scheduleNotification " + secondsFromNow + " " + title + " " + subtitle);
		Notifications.Add(++lastId);
		return lastId;
	}

	public static void cancelNotification(int notificationId)
	{
		Calls.Add("cancelNotification " + notificationId);
		Notifications.Remove(notificationId);
	}

	public static void initTTS() { Calls.Add("initTTS"); }
}

public static class EtceteraAndroidManager
{
	/// <summary>
	/// Nothing in this stub raises this event, while the plugin raises it when a notification
	/// arrives.
	/// </summary>
	public static event Action<string> notificationReceivedEvent;
}
