// Stand-ins for AdMob (GoogleMobileAds) and Aid: no ad network here; they log what they would show.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show() { Debug.Log("AdMob (absent): would show interstitial " + adUnitId); }
    }
}

public static class Aid
{
    public static void showDialog() { Debug.Log("Aid (absent): would show its dialog"); }
}
