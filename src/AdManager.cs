/*
 * Picks which ad network serves banners, interstitials and native ads from a JSON reply fetched at
 * startup, then creates and drives the matching components. Start runs GetJson as a coroutine. Its
 * callback fires with either parsed or default AdTypeData, builds the banner and the interstitial,
 * prunes native ad objects and then sets initEnd. HideBanner and ShowInstCore switch on the same
 * type strings as the init methods, so each uses the component created for that network. ShowInst
 * and ShowDilaogAd gate interstitials, one by call count and the other by chance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class AdManager : MonoBehaviour
{
    public GameObject nendBannerPrefab;

    public GameObject nendInstPrefab;

    public GameObject imobileBannerPrefab;

    public GameObject imobileInstPrefab;

    public GameObject admobBannerPrefab;

    public GameObject admobInstPrefab;

    public GameObject initNativeAdPrefab;

    /// <summary>
    /// Native ad objects are set in the Inspector per network; SetNativeAd deactivates and empties
    /// each list whose network was not chosen.
    /// </summary>
    public List<GameObject> imobileNativeAdObjList = new List<GameObject>();
    public List<GameObject> nendNativeAdObjList = new List<GameObject>();

    /// <summary>
    /// Counts ShowInst calls since the last interstitial; ShowInstCore resets it to zero.
    /// </summary>
    int interstitialShowCount = 0;

    /// <summary>
    /// Set only after the ad type reply has been handled and the components created; HideBanner
    /// does nothing until then.
    /// </summary>
    bool initEnd = false;

    private NendInterstitial nendInst;
    private IMobileInterstitial imobileInst;
    private AdmobInterstitial admobInst;

    NendUnityPlugin.AD.NendAdBanner nendBanner;
    IMobileBanner imobileBanner;
    AdmobBanner admobBanner;

    /// <summary>
    /// Starts as a default instance and is replaced by whatever GetJson hands back.
    /// </summary>
    private AdTypeData adTypeData = new AdTypeData();
    void Start()
    {
        Debug.Log("CheckAdTypeData");
        StartCoroutine(GetJson((AdTypeData _adTypeData) => {
            adTypeData = _adTypeData;
            Debug.Log(adTypeData);

            InitBanner();
            InitInst();
            SetNativeAd();

            initEnd = true;
        }));
    }

    /// <summary>
    /// Creates a banner only if none exists yet for the chosen network; any unrecognised
    /// banner_type falls through to admob.
    /// </summary>
    void InitBanner()
    {
        Debug.Log("InitBanner:" + adTypeData.inst_type);
        GameObject bannerObj = null;
        switch (adTypeData.banner_type)
        {
            case "imobile":
                if (imobileBanner == null)
                {
                    bannerObj = Instantiate(imobileBannerPrefab);
                    imobileBanner = bannerObj.GetComponent<IMobileBanner>();
                }
                break;

            case "nend":
                if (nendBanner == null)
                {
                    bannerObj = Instantiate(nendBannerPrefab);
                    nendBanner = NendUnityPlugin.Common.NendUtils.GetBannerComponent(bannerObj.name);
                }
                break;

            case "admob":
            default:
                if (admobBanner == null)
                {
                    bannerObj = Instantiate(admobBannerPrefab);
                    admobBanner = bannerObj.GetComponent<AdmobBanner>();
                }
                break;
        }

    }

    /// <summary>
    /// Unlike banners, an unknown inst_type falls to nend, and a new prefab instance is created on
    /// each call.
    /// </summary>
    void InitInst()
    {
        Debug.Log("InitInst:" + adTypeData.inst_type);
        switch (adTypeData.inst_type)
        {
            case "imobile":
                var imobpObj = Instantiate(imobileInstPrefab);
                imobileInst = imobpObj.GetComponent<IMobileInterstitial>();
                break;

            case "admob":
                var admobpObj = Instantiate(admobInstPrefab);
                admobInst = admobpObj.GetComponent<AdmobInterstitial>();
                break;

            case "nend":
            default:
                var nendpObj = Instantiate(nendInstPrefab);
                nendInst = nendpObj.GetComponent<NendInterstitial>();
                break;
        }
    }

    /// <summary>
    /// If nativead_type is neither nend nor imobile, both lists are deactivated and cleared.
    /// </summary>
    void SetNativeAd ()
    {
        // nend
        if (adTypeData.nativead_type != "nend") {
            foreach (var nendAdObj in nendNativeAdObjList) {
                nendAdObj.SetActive (false);
            }
            nendNativeAdObjList.Clear();
        }

        // imobile
        if (adTypeData.nativead_type != "imobile") {
            foreach (var imobpAdObj in imobileNativeAdObjList) {
                imobpAdObj.SetActive (false);
            }
            imobileNativeAdObjList.Clear();
        }

    }

    public void ShowBanner()
    {

    }

    public void HideBanner() {
        if (!initEnd) {
            return;
        }

        // nend banners are also paused after hiding; the other networks are only hidden.
        switch (adTypeData.banner_type)
        {
            case "imobile":
                imobileBanner.Hide ();
                break;

            case "nend":
                nendBanner.Hide ();
                nendBanner.Pause();
                break;

            case "admob":
            default:
                admobBanner.Hide ();
                break;
        }

    }

    /// <summary>
    /// Random.Range with ints returns 0 to 99, so per acts as a percentage: 30 shows roughly three
    /// times in ten, 100 every time, 0 never. This path skips the call counter, but ShowInstCore
    /// still resets it.
    /// </summary>
    public void ShowDilaogAd(int per = 100) {
        if (Random.Range(0, 100) < per) {
            ShowInstCore();
        }
    }

    /// <summary>
    /// With perCount 3, the first two calls only count and the third schedules ShowInstCore after
    /// delay seconds; the count resets when that runs, so the cycle repeats.
    /// </summary>
    public void ShowInst(int perCount = 1, float delay = 0f) {
        interstitialShowCount++;
        if (interstitialShowCount >= perCount) {
            Invoke("ShowInstCore", delay);
        }
    }

    /// <summary>
    /// Any network error, a reply that does not parse as an AdTypeData, or an empty array "[]"
    /// yields a default AdTypeData.
    /// </summary>
    private IEnumerator GetJson(System.Action<AdTypeData> callback) {
        WWW www = new WWW (Define.SERVER_ADTYPE_URL);
        yield return www;

        // An empty array reply is treated like a failure and produces the default AdTypeData.
        if(www.error == null
           && IsJson(www.text)
           && www.text != "[]") {
            //jsonにパース
            AdTypeData data;
            try {
                data = JsonMapper.ToObject<AdTypeData> (www.text);
            } catch (System.Exception) {
                data = new AdTypeData ();
            }
            // Both branches invoke the callback, so Start's initialisation runs even when the
            // request fails.
            callback(data);
        } else {
            Debug.Log(www.error);
            var data = new AdTypeData ();
            callback (data);
        }
        www.Dispose();
    }

    /// <summary>
    /// Only checks the outer brackets after trimming; "{x}" passes and then fails in the parser,
    /// which GetJson catches.
    /// </summary>
    bool IsJson(string input)
    {
        input = input.Trim();
        // && binds tighter than ||, so this accepts either a brace pair or a bracket pair.
        return input.StartsWith("{") && input.EndsWith("}") || input.StartsWith("[") && input.EndsWith("]");
    }

    // リワード広告はローテーション
    private void SwapVideoAdType() {
        // maio becomes unityads; any other value, including unityads or null, becomes maio.
        string nextType = adTypeData.videoad_type;
        if (nextType == "maio") {
            nextType = "unityads";
        } else {
            nextType = "maio";
        }
        adTypeData.videoad_type = nextType;
    }

    void ShowInstCore ()
    {
        switch (adTypeData.inst_type)
        {
            case "imobile":
                if (imobileInst!=null)
                {
                    imobileInst.Show();
                }
                break;

            case "admob":
                if (admobInst!=null)
                {
                    admobInst.Show();
                }
                break;

            case "nend":
            default:
                if (nendInst!=null)
                {
                    nendInst.Show();
                }
                break;
        }

        // The counter resets even when the chosen interstitial component is null and nothing was
        // shown.
        interstitialShowCount = 0;
    }
}
