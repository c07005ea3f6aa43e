// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that is not rebuilt: an ad is
// ready once requested; a rewarded video shown raises opening at once, then rewarded and closed on the next
// frame (when the player has watched it); an interstitial is shown and a banner shown or hidden.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs { public string Type { get; set; } public double Amount { get; set; } }
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public int Height { get; }
        AdSize(int height) { Height = height; }
        public static readonly AdSize SmartBanner = new AdSize(50);
    }

    public class AdRequest
    {
        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => request;
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdOpening, OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            UnityEngine.Engine.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
        /// <summary>Stand-in only: a fresh SDK singleton with no handlers.</summary>
        public static void Reset() => Instance = new RewardBasedVideoAd();
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() => loaded;
        public void Show() { loaded = false; }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) { }
        public void Show() { }
        public void Hide() { }
    }
}
