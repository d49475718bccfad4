/*
 * Awake stores the woken instance in a static. RequestInterstitial creates and loads an ad for
 * interstitialAdID, and ShowInterstitial shows it only once it has loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsScript : MonoBehaviour {

	public static GoogleMobileAdsScript Instance;
	public string interstitialAdID;
	InterstitialAd interstitial;

	void Awake () {
		Instance = this;
	}

	public void RequestInterstitial () {
		interstitial = new InterstitialAd (interstitialAdID);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowInterstitial () {
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.Show ();
		}
	}
}
