/*
 * Loads a nend interstitial with the Android ids through the plugin's shared instance when the
 * object starts; Show asks that same instance to display it.
 */
using UnityEngine;

public class NendInterstitial : MonoBehaviour
{
    public NendAdIds iOSNendIds;
    public NendAdIds AnNendIds;

    void Start()
    {
        // AnNendIds must be assigned or this throws.
        NendAdIds ids = AnNendIds;
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Load(ids.API_KEY, ids.SPOT_ID);
    }

    public void Show()
    {
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Show();
    }
}
