/*
 * Creates an AdMob banner at the bottom of the screen with the Android ad id when the object
 * starts, and tracks whether it has loaded so that Hide acts only on a loaded banner. In debug
 * mode the request registers the simulator as a test device.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobBanner : MonoBehaviour
{
    public string iOSAdId;
    public string anAdId;

    private BannerView bannerView;

    private string adId = string.Empty;

    bool isBannerShowing = false;
    void Start()
    {
        adId = anAdId;
        CreateBanner();
    }

    void CreateBanner()
    {
        bannerView = new BannerView(adId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request;
        if (Define.DEBUG_MODE)
        {
            request = new AdRequest.Builder().AddTestDevice ("SIMULATOR").Build ();
        }
        else
        {
            request = new AdRequest.Builder().Build();
        }
        bannerView.LoadAd(request);

        // isBannerShowing becomes true only through this loaded event.
        bannerView.OnAdLoaded += AdShowed;
    }

    private void AdShowed(object sender, System.EventArgs e) {
        isBannerShowing = true;
    }

    public void Show()
    {
    }

    public void Hide()
    {
        if (!isBannerShowing) {
            return;
        }
        bannerView.Hide();
        // Clearing the flag makes repeated Hide calls no-ops until another load event fires.
        isBannerShowing = false;
    }
}
