// Stand-in for analytics (GAHelper over Google Analytics, AppsFlyer): events are recorded, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class GAHelper
{
	/// <summary>Every event asked to be logged, as "category|action|label|value".</summary>
	public static List<string> Events = new List<string> ();
	public static void LogEvent (string category, string action, string label = null, long value = 0) { Events.Add (category + "|" + action + "|" + label + "|" + value); }
	public static void LogRichEvent (string name) { Events.Add (name); }
	public static void LogRichEvent (string name, string[] parameters) { Events.Add (name + "|" + string.Join (",", parameters ?? new string[0])); }
	public static void LogTiming (string category, string interval, string name, long milliseconds, string label) { Events.Add ("timing|" + category + "|" + interval + "|" + name + "|" + milliseconds + "|" + label); }
}

public static class AppsFlyer
{
	public static void createValidateInAppListener (string gameObjectName, string callbackName, string failedCallbackName) { Debug.Log ("[appsflyer] listener " + gameObjectName); }
}
