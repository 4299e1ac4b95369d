/*
 * Keeps the most recently awoken instance in a static reference. Shows the rewarded-video
 * placement only when the ad service reports it ready, and does nothing otherwise.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
	static AdsManager _instance;

	void Awake()
	{
		_instance = this;
	}

	public static AdsManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public void ShowRewardedVideoAds()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			Advertisement.Show("rewardedVideo", new ShowOptions());
		}
	}
}
