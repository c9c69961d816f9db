// Stand-in for the analytics SDK behind FLURRY: records each session and event and prints it.
using System.Collections.Generic;

namespace Analytics
{
	/// <summary>
	/// The analytics SDK: events are kept in Events (name and parameters) and printed.
	/// </summary>
	public static class AnalyticsAgent
	{
		public class Event
		{
			public string name;
			public Dictionary<string, string> parameters;
		}

		public static readonly List<Event> Events = new List<Event>();

		public static void StartSession(string apiKey)
		{
			LogEvent("SessionStart", new Dictionary<string, string> { { "key", apiKey } });
		}

		public static void LogEvent(string name, Dictionary<string, string> parameters)
		{
			Events.Add(new Event { name = name, parameters = parameters });
			string text = "ANALYTICS " + name;
			foreach (var p in parameters)
				text += " " + p.Key + "=" + p.Value;
			UnityEngine.Debug.Log(text);
		}
	}
}
