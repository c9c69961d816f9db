// Stand-in for the ad service (UnityEngine.Advertisements): a rewarded video loads a short
// while after Initialize (and after each show) and, when shown, plays for VIDEO_LENGTH seconds
// of game time and is reported watched to the end.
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
		public const float VIDEO_LENGTH = 2f;
		static bool initialized = false;
		static float readyTime = 0;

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
			AdPlayer player = new GameObject("ad-video").AddComponent<AdPlayer>();
			Object.DontDestroyOnLoad(player.gameObject);	// the video outlasts a scene load
			player.result = ShowResult.Failed;
			player.endTime = Time.time;
			player.options = options;
			if (IsReady(placementId)) {
				player.result = ShowResult.Finished;
				player.endTime = Time.time + VIDEO_LENGTH;
				readyTime = player.endTime + LOAD_TIME;
			}
			Debug.Log("ADS show " + placementId + ": " + player.result);
		}
	}

	/// <summary>
	/// The video on screen: when it ends the result is reported and it goes away.
	/// </summary>
	class AdPlayer : MonoBehaviour
	{
		internal ShowResult result;
		internal float endTime;
		internal ShowOptions options;

		void Update()
		{
			if (Time.time < endTime)
				return;
			Destroy(gameObject);
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}
	}
}
