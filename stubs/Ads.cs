// Stand-ins for the two ad services, Unity Ads (UnityEngine.Advertisements) and Google Mobile Ads
// (GoogleMobileAds.Api), which can't be had here: only the members that src/ calls. A Google
// interstitial loads on every request; a rewarded video or a Unity Ads placement is never ready
// unless a test's own call (SetReady, SetLoaded) makes it so and chooses what showing it gives.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public const string defaultPlacement = "video";
		static Dictionary<string, ShowResult> ready = new Dictionary<string, ShowResult> ();

		public static void SetReady (string placementId, ShowResult result)
		{
			ready [placementId] = result;
		}

		public static void Reset ()
		{
			ready.Clear ();
		}

		public static bool IsReady (string placementId = defaultPlacement)
		{
			return ready.ContainsKey (placementId);
		}

		public static void Show ()
		{
			Show (defaultPlacement, null);
		}

		public static void Show (string placementId, ShowOptions options)
		{
			ShowResult result = IsReady (placementId) ? ready [placementId] : ShowResult.Failed;
			ready.Remove (placementId);
			if (options != null && options.resultCallback != null)
				options.resultCallback (result);
		}
	}
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class Reward : EventArgs
	{
	}

	public class InterstitialAd
	{
		public static int shown;
		bool loaded;

		public InterstitialAd (string adUnitId)
		{
		}

		public void LoadAd (AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			loaded = false;
			shown++;
			Console.WriteLine ("[Google Mobile Ads] interstitial shown");
		}
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd ();
		public event EventHandler<Reward> OnAdRewarded;
		Reward loadedReward;
		bool loaded;

		public static void Reset ()
		{
			Instance = new RewardBasedVideoAd ();
		}

		// A test's own call: the next video is loaded, and watching it gives reward (null: none).
		public void SetLoaded (Reward reward)
		{
			loaded = true;
			loadedReward = reward;
		}

		public void LoadAd (AdRequest request, string adUnitId)
		{
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			loaded = false;
			if (loadedReward != null && OnAdRewarded != null)
				OnAdRewarded (this, loadedReward);
		}
	}
}
