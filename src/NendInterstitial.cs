using UnityEngine;

/// <summary>
/// Loads the nend interstitial with the Android keys on Start; Show relies on that load.
/// </summary>
public class NendInterstitial : MonoBehaviour
{
    public NendAdIds iOSNendIds;
    public NendAdIds AnNendIds;

    void Start()
    {
        NendAdIds ids = new NendAdIds();
        // The new object is discarded; AnNendIds must be assigned or this throws.
        ids = AnNendIds;
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Load(ids.API_KEY, ids.SPOT_ID);
    }

    public void Show()
    {
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Show();
    }
}
