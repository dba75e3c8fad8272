// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): loads succeed a frame later, shown ads are printed.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize Banner = new AdSize(320, 50);
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    /// <summary>What every ad kind shares: a load that completes on the next frame, and events a destroyed ad no longer raises.</summary>
    public abstract class AdBase
    {
        protected bool destroyed, loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
#pragma warning disable CS0067 // loads never fail here
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Every load here succeeds on the next frame and OnAdFailedToLoad is never raised, unlike
        /// Google Mobile Ads, where a load goes over the network and can fail, raising
        /// OnAdFailedToLoad.
        /// </summary>
        protected void StartLoad()
        {
            if (destroyed) return;
            StandIn.Engine.Post(() =>
            {
                if (destroyed) return;
                loaded = true;
                Raise(OnAdLoaded);
            });
        }

        protected void Raise(EventHandler<EventArgs> e)
        {
            if (!destroyed && e != null) e(this, EventArgs.Empty);
        }

        protected void RaiseOpening() { Raise(OnAdOpening); }
        protected void RaiseClosed() { Raise(OnAdClosed); }

        /// <summary>Prints the ad as shown; the next frame it opens, then more (closing) follows.</summary>
        protected bool ShowFullScreen(string kind, Action afterOpening)
        {
            if (destroyed || !loaded) return false;
            loaded = false;
            StandIn.Engine.Print("ad: " + kind + " shown");
            StandIn.Engine.Post(() =>
            {
                RaiseOpening();
                afterOpening();
            });
            return true;
        }
    }

    public class BannerView : AdBase
    {
        public string AdUnitId { get; private set; }
        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = adSize;
            Position = position;
        }

        public void LoadAd(AdRequest request) { StartLoad(); }

        public void Show()
        {
            if (!destroyed) StandIn.Engine.Print("ad: banner shown");
        }

        public void Hide()
        {
            if (!destroyed) StandIn.Engine.Print("ad: banner hidden");
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class InterstitialAd : AdBase
    {
        public string AdUnitId { get; private set; }

        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { StartLoad(); }

        public bool IsLoaded() { return !destroyed && loaded; }

        public void Show()
        {
            ShowFullScreen("interstitial", () => StandIn.Engine.Post(RaiseClosed));
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class RewardBasedVideoAd : AdBase
    {
        static RewardBasedVideoAd instance;

        static RewardBasedVideoAd()
        {
            StandIn.Engine.OnReset += () => { instance = null; };
        }

        RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// Both arguments are ignored here; the real RewardBasedVideoAd loads a video for the given
        /// ad unit ID.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId) { StartLoad(); }

        public bool IsLoaded() { return loaded; }

        /// <summary>Opens and rewards on the next frame, closes on the frame after.</summary>
        public void Show()
        {
            ShowFullScreen("rewarded video", () =>
            {
                StandIn.Engine.Post(RaiseClosed);
                // The reward is fixed at one of type "coins" here; in Google Mobile Ads its type
                // and amount come from the ad unit's reward settings.
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
            });
        }
    }
}
