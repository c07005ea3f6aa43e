// Compiled with the game (stubs/WithGame): it uses the game's own AdFailedToLoadEventArgs.
// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that is not rebuilt: an ad is
// ready once requested; a rewarded video shown raises opening at once, then rewarded and closed on the next
// frame (when the player has watched it); an interstitial raises opening and closed.
// The game's own AdFailedToLoadEventArgs is used as it is.
#pragma warning disable CS0067 // events the game subscribes to that this stand-in never raises
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs { public string Type { get; set; } public double Amount { get; set; } }
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdSize
    {
        public int Width { get; } public int Height { get; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize SmartBanner = new AdSize(0, 50);
    }

    public class AdRequest
    {
        public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();
        public class Builder
        {
            readonly AdRequest request = new AdRequest();
            public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public AdRequest Build() => request;
        }
    }

    public static class MobileAds { public static void Initialize(string appId) { } }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication, OnAdCompleted;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        /// <summary>Stand-in only: the requests made, in order.</summary>
        public readonly List<AdRequest> Requests = new List<AdRequest>();
        public void LoadAd(AdRequest request, string adUnitId) { Requests.Add(request); loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            UnityEngine.Engine.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
                OnAdCompleted?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
        /// <summary>Stand-in only: a fresh SDK singleton with no handlers.</summary>
        public static void Reset() => Instance = new RewardBasedVideoAd();
    }

    public class InterstitialAd
    {
        bool loaded;
        public string AdUnitId { get; }
        public bool Shown { get; private set; }
        public bool Destroyed { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            if (!loaded) return;
            loaded = false; Shown = true;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() => Destroyed = true;
    }

    public class BannerView
    {
        public string AdUnitId { get; }
        public bool Visible { get; private set; }
        public bool Loaded { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { AdUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { Loaded = true; Visible = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        public void Show() => Visible = true;
        public void Hide() => Visible = false;
        public void Destroy() => Visible = false;
    }
}
