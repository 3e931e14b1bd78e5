// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no network and no real ads. A load
// succeeds at once; Show prints one line for the ad that would appear and uses the ad up.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView
    {
        bool loaded, shown;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public void Show() => Set(loaded);
        public void Hide() => Set(false);

        public void Destroy()
        {
            Set(false);
            Console.WriteLine("[ad] banner destroyed");
        }

        void Set(bool show)
        {
            if (show != shown) Console.WriteLine(show ? "[ad] banner shown" : "[ad] banner hidden");
            shown = show;
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.WriteLine("[ad] interstitial shown");
            loaded = false;
        }
    }

    /// <summary>Shown, the video plays to the end: OnAdRewarded, then OnAdClosed.</summary>
    public class RewardBasedVideoAd
    {
        bool loaded;
        /// <summary>Set by a test: the player closes the video before its end, so only OnAdClosed.</summary>
        public bool ClosedEarly;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Console.WriteLine("[ad] rewarded video shown");
            loaded = false;
            if (!ClosedEarly) OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
