// Stand-in for the ad service (UnityEngine.Advertisements): a rewarded video loads a short
// while after Initialize (and after each show) and, when shown, is watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// The ad service: one video at a time, ready LOAD_TIME seconds of game time after a request.
	/// </summary>
	public static class Advertisement
	{
		public const float LOAD_TIME = 1f;
		static bool initialized = false;
		static float readyTime = 0;

		public static bool isInitialized { get { return initialized; } }

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
			readyTime = Time.time + LOAD_TIME;
		}

		public static bool IsReady(string placementId)
		{
			return initialized && Time.time >= readyTime;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = ShowResult.Failed;
			if (IsReady(placementId)) {
				result = ShowResult.Finished;
				readyTime = Time.time + LOAD_TIME;
			}
			Debug.Log("ADS show " + placementId + ": " + result);
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
