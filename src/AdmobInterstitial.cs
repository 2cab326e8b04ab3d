/*
 * Keeps one AdMob interstitial loaded with the Android ad id. Start requests the first ad, and
 * Show displays it only once it has loaded. Closing an ad destroys it and immediately requests a
 * replacement, so the next Show has a fresh one.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobInterstitial : MonoBehaviour
{
    public string iOSAdId;
    public string anAdId;

    private string adId;

    private InterstitialAd interstitial;

    void Start()
    {
        adId = anAdId;
        RequestInterstitial();
    }

    public void Show()
    {
        // Nothing to show before Start has requested the ad and it has loaded.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(adId);
        AdRequest request;
        if (Define.DEBUG_MODE)
        {
            request = new AdRequest.Builder().AddTestDevice ("SIMULATOR").Build ();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }
        interstitial.LoadAd(request);
        // Each new InterstitialAd gets its own close handler, which drives the reload cycle.
        interstitial.OnAdClosed += HandleAdClosed;
    }

    private void HandleAdClosed(object sender, System.EventArgs e)
    {
        // Destroy runs before RequestInterstitial reassigns the field, releasing the shown ad
        // before the field points at a new one.
        interstitial.Destroy();
        RequestInterstitial();
    }
}
