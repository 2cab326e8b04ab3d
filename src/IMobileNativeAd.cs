/*
 * Fills a UI panel with an i-mobile native ad after a configurable delay. Update counts time until
 * initDelaySec passes, and then Init registers and starts the spot and requests ad data. The
 * callback writes the first ad's title, description, sponsor and image into the UI. It can also
 * run a bounce scale on the image and a letter-by-letter title reveal, and it makes the image
 * clickable. Outside debug mode the background stays hidden until an ad arrives.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using uTools;

public class IMobileNativeAd : MonoBehaviour
{
    public Image bgImage;

    public Text AdTitle;
    public Text AdDescription;
    public Text AdSponcered;
    public RawImage AdImage;

    /// <summary>
    /// Optional; PlayImageUtScale does nothing when this is not assigned.
    /// </summary>
    public uTweenScale adImageUtScale;
    /// <summary>
    /// Titles longer than this are cut to maxTitleLen characters, counting the trailing ellipsis.
    /// </summary>
    public int maxTitleLen = 12;
    public float textEffectLetterInterval = 0.1f;

    public bool isUseImageEffect;
    public bool isUseTextEffect;

    /// <summary>
    /// Seconds after the first Update before Init runs; 0 runs it on the first frame.
    /// </summary>
    public float initDelaySec;

    public IMobileAdIds iOSIMobileAdIds;
    public IMobileAdIds AnIMobileAdIds;

    private bool isInit = false;
    private float initDelayTimer = 0f;

    private IMobileAdIds ids = new IMobileAdIds();

    void Awake()
    {
        if (!Define.DEBUG_MODE) {
            this.bgImage.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Init sets isInit first, so it runs exactly once.
        if (isInit)
        {
            return;
        }

        initDelayTimer+= Time.deltaTime;
        if (initDelayTimer>=initDelaySec)
        {
            Init();
        }
    }

    private void Init()
    {
        isInit = true;

        ids = AnIMobileAdIds;
        IMobileSdkAdsUnityPlugin.registerInline("YOUR_SITE_ID", "YOUR_MEDIA_ID", ids.spotId);

        // Start the SDK
        IMobileSdkAdsUnityPlugin.start(ids.spotId);
        // Only adArray[0] is used; any further ads in the array are ignored.
        Action<IMobileNativeAdObject[]> callback = (IMobileNativeAdObject[] adArray) => {
            IMobileNativeAdObject ad = adArray[0];

            this.bgImage.gameObject.SetActive(true);

            // 広告タイトルが最大文字数以上なら、...を最後につける
            string title = ad.AdTitle;
            // With maxTitleLen 12 and a 20-character title, 11 characters are kept and the
            // ellipsis is added, giving 12.
            if (title.Length>this.maxTitleLen)
            {
                title = title.Substring(0,maxTitleLen-1);
                title+="…";
            }
            this.AdTitle.text = title;
            this.AdDescription.text = ad.AdDescription;
            this.AdSponcered.text = ad.AdSponserd;
            this.AdImage.texture = ad.AdImage;

            if (isUseImageEffect) {
                PlayImageUtScale();
            }

            if (isUseTextEffect) {
                // Started after AdTitle.text is set, so the animation reveals the truncated title.
                StartCoroutine(this.PlayTextAnimaiton());
            }

            // Clicks on the ad image are routed to this ad.
            ad.setClickListener (this.AdImage.gameObject);
        };


        IMobileSdkAdsUnityPlugin.getNativeAdData(ids.spotId, callback, false);
    }

    void PlayImageUtScale()
    {
        if (this.adImageUtScale != null)
        {
            // Reset comes before the parameters change, so a replay starts again from zero scale.
            this.adImageUtScale.Reset();
            this.adImageUtScale.duration = 0.7f;
            this.adImageUtScale.from = new Vector3 (0f, 0f, 0f);
            this.adImageUtScale.to = new Vector3 (1f, 1f, 1f);
            this.adImageUtScale.easeType = uTools.EaseType.easeOutBounce;
            this.adImageUtScale.Play(uTools.PlayDirection.Forward);
        }
    }

    private IEnumerator PlayTextAnimaiton()
    {
        float timer = 0f;
        int textNum = 1;
        string allText = this.AdTitle.text;

        // Cleared first so the title appears to build up from nothing.
        this.AdTitle.text = string.Empty;

        while (true)
        {
            timer+=Time.deltaTime;
            // The comparison is strictly greater, so each letter waits longer than the interval,
            // and resetting timer to zero drops any frame overshoot. For "ABC" at 0.1 s the title
            // shows A, then AB, then ABC, and the loop ends.
            if (timer>this.textEffectLetterInterval)
            {
                this.AdTitle.text = allText.Substring(0,Mathf.Min(textNum,allText.Length));
                timer = 0f;
                textNum++;
                // An empty title sets the text to empty once and then exits here, since textNum 2
                // exceeds length 0.
                if (textNum>allText.Length)
                {
                    break;
                }
            }

            yield return null;
        }

    }
}
