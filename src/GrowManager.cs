/*
 * Derives the player's size from real time since the first save date and applies it as the
 * player's scale, divided by a saved pool level. Every half second, unless AppManager is waiting,
 * it rescales the player, updates the size label, picks whether the pool-change or pool-reset
 * button shows, and refreshes TimeManager's last-save date. updatePlayerSizeAndDispDialog reports
 * growth since that last-save date before refreshing it. Pool changes run as fade coroutines that
 * set AppManager back to NORMAL at the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GrowManager : MonoBehaviour {
    public GameObject player;
    public Text dayText;
    public Text sizeText;
    public Button poolChangeButton;
    public Button poolResetButton;
	private float updateIntervalCount = 0;
    private string poolLvSaveStringKey = "poolLv";
    private float DEFAULT_SIZE = 0.2f;
    private float UPDATE_INTERVAL_SEC = 0.5f;
    AppManager appManager;
    TimeManager timeManager;

    private bool isLangJa;
    /// <summary>
    /// Looked up in Awake so they are set before any Start runs, including this class's Start,
    /// which reads appManager.
    /// </summary>
    void Awake()
    {
        timeManager = FindObjectOfType<TimeManager>();
        appManager = FindObjectOfType<AppManager>();

    }
    void Start()
    {
        isLangJa = appManager.isLangJa;
    }
    // Update is called once per frame
    void Update()
    {
        updateIntervalCount += Time.deltaTime;
        if (updateIntervalCount > UPDATE_INTERVAL_SEC)
        {
            if(appManager.state == AppManager.STATE.CANT_UPDATE_WAITING)
            {
                return;
            }

            updateIntervalCount = 0;
            _updatePlayerSize();
        }
    }

    /// <summary>
    /// The reported growth comes from time since the last-save date, so this must run before the
    /// periodic update refreshes that date; it then refreshes the date itself.
    /// </summary>
    public void updatePlayerSizeAndDispDialog()
    {
        double diffSize = _getPlayerSizeDiffFromLastBoot ();
        string sizeText = _getSizeText(diffSize);
        string playerName = FindObjectOfType<Player>().GetPlayerName();
        string title = isLangJa ? playerName + "长大了！" : "Increased!";
        string message = isLangJa ? "一段时间不见，\n它长大了" + sizeText +"\n！" : playerName +" became bigger by " + sizeText +"!";
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
        DialogManager.Instance.ShowSubmitDialog(title, message, delegate (bool result)
        {
        });

        Debug.Log(message);

        timeManager.updateLastSaveDateString();
        _updatePlayerSize ();
    }

    public void updatePlayerSizeOnly()
    {
        _updatePlayerSize();
    }

    private void _updatePlayerSize()
    {
        double size = _getCurrentPlayerSize ();
		float sizeAsFloat = _getPlayerScale (size);
        float sizeAsFloatBoth = sizeAsFloat;
        // x is negated when the player is flipped, mirroring it while y and z stay positive.
        if(player.GetComponent<Player>().isFlip)
        {
            sizeAsFloatBoth = sizeAsFloatBoth * -1.0f;
        }
		player.transform.localScale = new Vector3( sizeAsFloatBoth, sizeAsFloat, sizeAsFloat); 
        string displayText = _getSizeText(size);
        sizeText.text = displayText;
        // Past a scale of 5.3 the pool-change button shows; below it, the reset button shows only
        // once the pool level is above 0.
        bool isExceedCriticalSize = (sizeAsFloat > 5.3f);
        if(isExceedCriticalSize)
        {
            poolChangeButton.gameObject.SetActive(true);
            poolResetButton.gameObject.SetActive(false);
        }
        else if(_getPoolLv() > 0)
        {
            poolChangeButton.gameObject.SetActive(false);
            poolResetButton.gameObject.SetActive(true);
        }else{
            poolChangeButton.gameObject.SetActive(false);
            poolResetButton.gameObject.SetActive(false);
        }
        timeManager.updateLastSaveDateString();
    }

    public void updateDayText()
    {
        dayText.text = isLangJa ? "第" + _getDay() + "天" : "Day " + _getDay();
    }

    private int _getDay()
    {
        double passedSec = timeManager.getPassedSecFromFirstSaveDate();
        // Days count from 1: under 86400 seconds is day 1, 86400 to 172799 is day 2.
        int day = (int)(passedSec / (60.0f * 60.0f * 24.0f)) + 1;
        return day;
    }

    public int getDay()
    {
        return _getDay();
    }

    private double _getCurrentPlayerSize()
    {
        double passedSec = timeManager.getPassedSecFromFirstSaveDate();
        // Base size 0.2 plus growth since the first save; e.g. after 100 days, 0.2 + 1.4 = 1.6.
        double size = _getSizeFromSec(passedSec) + DEFAULT_SIZE;
        return size;
    }

	private float _getPlayerScale(double size)
	{
		// Each pool level divides the scale further; size 1.6 at level 1 gives 0.8.
		return  (float )( size / ( _getPoolLv() + 1) );
	}

	public float GetPlayerScale()
	{
		return _getPlayerScale (_getCurrentPlayerSize ());
	}

    private double _getPlayerSizeDiffFromLastBoot()
    {
        double passedSec = timeManager.getPassedSecFromLastSaveDate();
        Debug.Log("前回から" + passedSec  + "秒経過");
        double diffSize = _getSizeFromSec(passedSec);
        return diffSize;
    }

    private double _getSizeFromSec(double sec)
    {
        double sizePerDay = 0.014f;
        // Linear growth of 0.014 per 86400 seconds.
        double size = sec * (sizePerDay / (60.0f * 60.0f * 24.0f));
        return size;
    }

    public string getCurrentSizeText()
    {
        double size = _getCurrentPlayerSize ();
        return _getSizeText (size);
    }

    private string _getSizeText(double size)
    {
        // Shown as size × 100 with six decimals in the current culture's number format; e.g. 1.6
        // becomes 160.000000mm.
        return (size * 100.0f).ToString("N6") + "mm";

    }

    private int _getPoolLv()
    {
        return PlayerPrefs.GetInt(poolLvSaveStringKey,0);
    }

    private void _resrtPoolLv()
    {
        PlayerPrefs.SetInt(poolLvSaveStringKey, 0);
    }

    public void incrementPoolLv()
    {
        // Started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("_execIncrementPoolLv");
    }

    private IEnumerator _execIncrementPoolLv()
    {
        // Fades to black over 0.5 s, changes the level while the screen is covered, fades to a
        // near-white tint, then clears over 2 s before setting the state back to NORMAL.
        FindObjectOfType<CameraFade>().StartFade(Color.black, 0.5f);
        yield return new WaitForSeconds(0.5f);
        PlayerPrefs.SetInt(poolLvSaveStringKey, _getPoolLv() + 1);
        Color fadeColor = new Color(0.9f, 1.0f, 1.0f, 1.0f);
        FindObjectOfType<CameraFade>().StartFade(fadeColor, 0.5f);
        yield return new WaitForSeconds(0.4f);
        FindObjectOfType<CameraFade>().StartFade(Color.clear, 2.0f);
        yield return new WaitForSeconds(2.0f);
        appManager.state = AppManager.STATE.NORMAL;
    }

    public void resetPoolLv()
    {
        StartCoroutine("_execResetPoolLv");
    }

    private IEnumerator _execResetPoolLv()
    {
        FindObjectOfType<CameraFade>().StartFade(Color.black, 0.5f);
        yield return new WaitForSeconds(0.5f);
        _resrtPoolLv();
        Color fadeColor = new Color(0.9f, 1.0f, 1.0f, 1.0f);
        FindObjectOfType<CameraFade>().StartFade(fadeColor, 0.5f);
        yield return new WaitForSeconds(0.4f);
        FindObjectOfType<CameraFade>().StartFade(Color.clear, 2.0f);
        yield return new WaitForSeconds(2.0f);
        appManager.state = AppManager.STATE.NORMAL;
    }

    /// <summary>
    /// Restarts TimeManager's dates and clears the pool level at once, with no fade.
    /// </summary>
    public void reset()
    {
        timeManager.reset();
        _resrtPoolLv();
    }
}
