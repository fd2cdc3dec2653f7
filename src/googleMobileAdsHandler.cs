using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Loads and shows interstitial ads for the scene's scripts through the ad SDK's interstitial client.
/// </summary>
public class googleMobileAdsHandler : MonoBehaviour {

	private IGoogleMobileAdsInterstitialClient interstitial;

	public void RequestInterstitial(string adUnitId) {
		if (interstitial != null) {
			interstitial.DestroyInterstitial();
		}
		interstitial = new InterstitialClient();
		interstitial.CreateInterstitialAd(adUnitId);
		interstitial.LoadAd(new AdRequest());
	}

	public bool isInterstitialAvailable() {
		return interstitial != null && interstitial.IsLoaded();
	}

	public void ShowInterstitial() {
		if (isInterstitialAvailable()) {
			interstitial.ShowInterstitial();
		}
	}
}
