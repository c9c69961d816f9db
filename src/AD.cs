using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video. BALLANCE's adncs weights pick the network; each network is a placement of the
/// ad service.
/// </summary>
public class AD {

	public enum AdNet { UNITY, NET2, NET3 }

	const string GAME_ID = "garden-ads";
	public static float lastCheckAdsTime = 0;
	static AdNet currNet = AdNet.UNITY;

	public static AdNet GetRandomAdNet() {
		return (AdNet)BALLANCE.GetRandomAdNetIndex();
	}

	/// <summary>
	/// Makes the network current and asks it to load a video.
	/// </summary>
	public static void Activate(AdNet net) {
		currNet = net;
		Advertisement.Initialize(GAME_ID, true);
	}

	/// <summary>
	/// Moves on to the next network, round the list.
	/// </summary>
	public static void ActivateNext() {
		int count = Enum.GetValues(typeof(AdNet)).Length;
		Activate((AdNet)(((int)currNet + 1) % count));
	}

	public static AdNet GetCurrAdNet() {
		return currNet;
	}

	public static bool HasRewardedVideo() {
		return Advertisement.IsReady(currNet.ToString());
	}

	/// <summary>
	/// onComplete gets a reward amount between BALLANCE's rates when the video was watched to the
	/// end, and 0 when it was skipped or failed.
	/// </summary>
	public static void ShowRewardedVideo(Action<float> onComplete) {
		ShowOptions options = new ShowOptions();
		options.resultCallback = delegate(ShowResult result) {
			float amount = 0;
			if (result == ShowResult.Finished)
				amount = UnityEngine.Random.Range(BALLANCE.REWARDED_VIDEO_RATE_MIN, BALLANCE.REWARDED_VIDEO_RATE_MAX);
			onComplete(amount);
		};
		Advertisement.Show(currNet.ToString(), options);
	}
}
