/*
 * Registers and shows an i-mobile inline banner centred at the top of the screen as soon as the
 * object starts, and keeps the view id the SDK returns. Show and Hide toggle that view's
 * visibility, and isBannerShowing makes a second Hide a no-op.
 */
using UnityEngine;

public class IMobileBanner : MonoBehaviour {
    public IMobileAdIds iOSIMobileAdIds;
    public IMobileAdIds AnIMobileAdIds;

    private int adViewId;

    bool isBannerShowing = false;

    private IMobileAdIds ids = new IMobileAdIds();

    void Start()
    {
        // Passed to show, so the SDK does not reload the banner on its own.
        const bool autoReload = false;

        // The Android ids are used, so AnIMobileAdIds must be assigned in the Inspector.
        ids = AnIMobileAdIds;

        IMobileSdkAdsUnityPlugin.registerInline("YOUR_SITE_ID", "YOUR_MEDIA_ID", ids.spotId);


        IMobileSdkAdsUnityPlugin.start(ids.spotId);
        // setVisibility needs this returned id later.
        this.adViewId = IMobileSdkAdsUnityPlugin.show(
            ids.spotId,
            IMobileSdkAdsUnityPlugin.AdType.Banner,
            IMobileSdkAdsUnityPlugin.AdAlignPosition.Center,
            IMobileSdkAdsUnityPlugin.AdValignPosition.Top,
            autoReload);

        isBannerShowing = true;
    }

    bool IsMajorIPhoneDevice()
    {
        // Matches three exact portrait resolutions only; landscape or any other size returns
        // false.
        if (Screen.width == 640 && Screen.height == 1136) {
            return true;
        } else if (Screen.width == 750 && Screen.height == 1334) {
            return true;
        } else if (Screen.width == 1080 && Screen.height == 1920) {
            // iphone6 plus portrait
            return true;
        }
        return false;
    }

    public void Show()
    {
        //デフォルトは、adViewIdが0（0.9.1.0の場合は-1）
        IMobileSdkAdsUnityPlugin.setVisibility(this.adViewId, true);
        isBannerShowing = true;
    }

    public void Hide()
    {
        //setVisibility
        // 第一引数がadViewIdが0（0.9.1.0の場合は-1）、第二引数がboolでvisibiltyを指定。
        if (!isBannerShowing) {
            return;
        }
        IMobileSdkAdsUnityPlugin.setVisibility(this.adViewId, false);
        isBannerShowing = false;
    }
}
