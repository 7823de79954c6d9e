// Stand-in for the Google Analytics plugin: records its calls and sends nothing.
using System.Collections.Generic;

public class GoogleAnalytics
{
	public static GoogleAnalytics instance = new GoogleAnalytics();
	public static List<string> Calls = new List<string>();

	public void LogEvent(string category, string action, int value) { Calls.Add("LogEvent " + category + " " + action + " " + value); }
	public void LogScreen(string screen) { Calls.Add("LogScreen " + screen); }
}
