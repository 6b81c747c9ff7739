// Stand-in for the Flurry plug-in: keeps the analytics session and events it is sent.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid
{
	// Kind: "session" (Name is the key), "event", "timed" or "end".
	public static readonly List<(string Name, Dictionary<string, string> Data, string Kind)> Events =
		new List<(string Name, Dictionary<string, string> Data, string Kind)>();

	public static void onStartSession(string apiKey) { Add(apiKey, null, "session"); }

	public static void logEvent(string eventName) { Add(eventName, null, "event"); }

	public static void logEvent(string eventName, bool isTimed) { Add(eventName, null, isTimed ? "timed" : "event"); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters) { Add(eventName, parameters, "event"); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Add(eventName, parameters, isTimed ? "timed" : "event");
	}

	public static void endTimedEvent(string eventName) { Add(eventName, null, "end"); }

	/// <summary>
	/// In this stub each call is only copied into Events and printed, where the plug-in sends it on
	/// to the Flurry service.
	/// </summary>
	static void Add(string name, Dictionary<string, string> data, string kind)
	{
		data = data == null ? new Dictionary<string, string>() : new Dictionary<string, string>(data);
		Events.Add((name, data, kind));
		string shown = data.Count == 0 ? "" : " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}";
		Console.WriteLine("[analytics] " + kind + " " + name + shown);
	}

	public static void Reset()
	{
		Events.Clear();
	}
}
