// Stand-in for Google Mobile Ads (AdMob): prints what it is asked; a banner loads on the next frame and an interstitial closes on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        string adUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Engine.Print("ad", "admob banner " + adUnitId);
            Engine.Later(() => { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
        }

        public void Hide() { Engine.Print("ad", "admob banner " + adUnitId + " hidden"); }
    }

    public class InterstitialAd
    {
        string adUnitId;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        bool loaded;

        /// <summary>
        /// This stub marks the ad loaded at once without any request; in the real SDK IsLoaded
        /// turns true only after an ad has been fetched.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Engine.Print("ad", "admob interstitial " + adUnitId);
            Engine.Later(() => { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }

        public void Destroy() { }
    }
}
