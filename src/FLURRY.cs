/*
 * Sends analytics events through AnalyticsAgent: open starts the session with the fixed key, and
 * each event goes out as a name with a small dictionary of strings.
 */
using System.Collections.Generic;
using Analytics;

/// <summary>
/// Analytics events: the session and each level's start, completion, failure and abort.
/// </summary>
public class FLURRY {

	const string API_KEY = "garden-analytics-key";

	public static void open() {
		AnalyticsAgent.StartSession(API_KEY);
	}

	public static void levelStart(RecordLevel level) {
		// A null level is reported as the text NULL rather than skipped.
		sendEvent("Level.Start", "level", level != null ? level.id : "NULL");
	}

	public static void levelComplete(string id, int stars, int steps, float time) {
		// The time is cut to whole seconds, so 12.7 is sent as 12.
		AnalyticsAgent.LogEvent("Level.Complete", new Dictionary<string, string> {
			{"level", id}, {"stars", stars.ToString()}, {"steps", steps.ToString()},
			{"time", ((int)time).ToString()}
		});
	}

	public static void levelFailed(string id) {
		sendEvent("Level.Failed", "level", id);
	}

	public static void levelAbort(RecordLevel level) {
		sendEvent("Level.Abort", "level", level != null ? level.id : "NULL");
	}

	/// <summary>
	/// This form files its value under the key "value".
	/// </summary>
	public static void sendEvent(string name, string value) {
		sendEvent(name, "value", value);
	}

	static void sendEvent(string name, string key, string value) {
		AnalyticsAgent.LogEvent(name, new Dictionary<string, string> { {key, value} });
	}
}
