// Stand-in for the Google Mobile Ads SDK (not the SDK): the request and size types the game's client
// interfaces name, and an interstitial client that shows nothing but a line on standard output.
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }
}

namespace GoogleMobileAds.Common
{
    public class InterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        private string adUnitId;
        private bool loaded;

        public void CreateInterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void ShowInterstitial()
        {
            Console.WriteLine("Interstitial ad shown (" + adUnitId + ")");
            loaded = false;
        }

        public void DestroyInterstitial() { loaded = false; }
    }
}
