// Stand-in for the i-mobile ad plugin: prints what it is asked; a native ad request hands back one stand-in ad.
using System;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
    public enum AdType { Banner }
    public enum AdAlignPosition { Center }
    public enum AdValignPosition { Top }

    static int viewCount;

    public static void registerInline(string partnerId, string mediaId, string spotId) { }
    public static void registerFullScreen(string partnerId, string mediaId, string spotId) { }
    public static void start(string spotId) { }
    public static void show(string spotId) { Engine.Print("ad", "imobile interstitial " + spotId); }

    public static int show(string spotId, AdType adType, AdAlignPosition align, AdValignPosition valign, bool autoReload)
    {
        Engine.Print("ad", "imobile banner " + spotId);
        return viewCount++;
    }

    public static void setVisibility(int adViewId, bool visible)
    {
        Engine.Print("ad", "imobile banner view " + adViewId + (visible ? " shown" : " hidden"));
    }

    public static void getNativeAdData(string spotId, Action<IMobileNativeAdObject[]> onCompleted, bool isImageGet)
    {
        Engine.Print("ad", "imobile native ad " + spotId);
        onCompleted(new[] { new IMobileNativeAdObject() });
    }
}

public class IMobileNativeAdObject
{
    public string AdTitle = "Stand-in native ad title";
    public string AdDescription = "Stand-in native ad description";
    public string AdSponserd = "Stand-in sponsor";
    public Texture2D AdImage = new Texture2D { name = "stand-in ad image" };

    public void setClickListener(GameObject target) { }
}
