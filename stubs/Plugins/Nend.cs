// Stand-in for the nend ad plugin: prints what it is asked.
using UnityEngine;

namespace NendUnityPlugin.AD
{
    public class NendAdBanner : MonoBehaviour
    {
        void Start() { Engine.Print("ad", "nend banner " + name); }
        public void Hide() { Engine.Print("ad", "nend banner " + name + " hidden"); }
        public void Pause() { }
    }

    public class NendAdInterstitial
    {
        public static readonly NendAdInterstitial Instance = new NendAdInterstitial();
        string spotId;

        public void Load(string apiKey, string spotId) { this.spotId = spotId; }
        public void Show() { Engine.Print("ad", "nend interstitial " + spotId); }
    }
}

namespace NendUnityPlugin.Common
{
    public static class NendUtils
    {
        public static NendUnityPlugin.AD.NendAdBanner GetBannerComponent(string name)
        {
            return GameObject.Find(name).GetComponent<NendUnityPlugin.AD.NendAdBanner>();
        }
    }
}
