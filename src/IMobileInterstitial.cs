/*
 * Registers a full-screen i-mobile spot with the Android ids and starts it when the object starts;
 * Show then displays that spot by id, so Start must have run first.
 */
using UnityEngine;

public class IMobileInterstitial : MonoBehaviour {
    public IMobileAdIds iOSIMobileAdIds;
    public IMobileAdIds AnIMobileAdIds;

    private IMobileAdIds ids = new IMobileAdIds();

    void Start()
    {
        ids = AnIMobileAdIds;

        IMobileSdkAdsUnityPlugin.registerFullScreen("YOUR_SITE_ID", "YOUR_MEDIA_ID", ids.spotId);

        IMobileSdkAdsUnityPlugin.start(ids.spotId);
    }

    public void Show()
    {
        IMobileSdkAdsUnityPlugin.show(ids.spotId);
    }
}
