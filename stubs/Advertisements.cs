// Stand-in for the Unity Ads service and the AdMob plug-in, which are not here: no ad network;
// a shown ad is printed and, for Unity Ads, reported as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode) => initialized = true;
		public static bool IsReady(string placementId = null) => initialized;
		public static void Show(ShowOptions options) => Show("video", options);

		public static void Show(string placementId = "video", ShowOptions options = null)
		{
			Console.WriteLine("Ad " + placementId + " shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

public static class AdmobPlugin
{
	public static void CreateInterstitial(string adUnitId, bool testMode) => Console.WriteLine("Interstitial loaded");
	public static void ShowInterstitial() => Console.WriteLine("Interstitial shown");
}
