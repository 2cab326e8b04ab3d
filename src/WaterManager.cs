/*
 * Tracks water quality in PlayerPrefs as a saved value plus the time it was saved, and works out
 * the current value on each read by taking off the elapsed share of seven days. Update polls about
 * once a second outside the waiting, dying and reset states, tints the sprite between the two
 * colours and sets AppManager to DIE at zero. changeWater fades the camera to black, refills to
 * 100, fades back and sets WATER_CHANGE_END. The notice methods give the seconds left until
 * quality reaches 50 or 10.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Water quality 0..100 falls 100 points over 7 days from its last write; the water is tinted from
/// clean to murky as it falls.
/// </summary>
public class WaterManager : MonoBehaviour {
	public SpriteRenderer waterRenderer;
	public Color cleanColor = new Color(0.6f, 0.9f, 1.0f, 1.0f);
	public Color dirtyColor = new Color(0.45f, 0.4f, 0.2f, 1.0f);

	private string lastWaterQualityUpdateDateSaveKey = "lastWaterQualityUpdateDate";
	private string waterQualitySaveKey = "waterQuality";
	private float updateIntervalCount = 0;
	private float UPDATE_INTERVAL_SEC = 1.0f;
	private AppManager appManager;

	void Awake()
	{
		appManager = FindObjectOfType<AppManager>();
	}

	void Update() {
		updateIntervalCount += Time.deltaTime;
		// The counter keeps growing while a blocking state lasts, so the first allowed frame after
		// it updates at once.
		if (updateIntervalCount > UPDATE_INTERVAL_SEC) {
			if (appManager.state == AppManager.STATE.CANT_UPDATE_WAITING || appManager.state == AppManager.STATE.DIE || appManager.state == AppManager.STATE.RESET)
			{
				return;
			}
			updateIntervalCount = 0;
			updateWaterColor();
		}
	}

	public bool isAlive()
	{
		return (_getWaterQuality() > 0);
	}

	public void updateWaterColor()
	{
		int waterQuality = _getWaterQuality();
		waterRenderer.color = Color.Lerp(dirtyColor, cleanColor, waterQuality / 100.0f);
		if (waterQuality <= 0)
		{
			//DIE
			appManager.state = AppManager.STATE.DIE;
		}
	}

	public void SetWaterCleen()
	{
		_setSavedWaterQuality(100);
	}

	public void changeWater()
	{
		StartCoroutine("_execChangeWater");
	}

	private IEnumerator _execChangeWater()
	{
		FindObjectOfType<CameraFade>().StartFade(Color.black, 0.5f);
		yield return new WaitForSeconds(0.5f);
		SetWaterCleen();
		updateWaterColor();
		FindObjectOfType<CameraFade>().StartFade(Color.clear, 1.0f);
		yield return new WaitForSeconds(1.0f);
		appManager.state = AppManager.STATE.WATER_CHANGE_END;
	}

	public double getHalfWaterQualitySeconds()
	{
		return _getWaterQualityNoticeSeconds(50);
	}

	public double getNearDeathWaterQualitySeconds()
	{
		return _getWaterQualityNoticeSeconds(10);
	}

	private double _getWaterQualityNoticeSeconds(int per)
	{
		// Example: at quality 80, the time to 50 is 604800 / 100 * 30 = 181440 seconds, about 2.1
		// days; below the threshold the result is negative.
		return (_getDeathWaterSeconds() / 100.0f) * (_getWaterQuality() - per);
	}

	private int _getWaterQuality()
	{
		int savedWaterQuality = PlayerPrefs.GetInt(waterQualitySaveKey, 100);
		string savedDateString = PlayerPrefs.GetString(lastWaterQualityUpdateDateSaveKey);
		if (string.IsNullOrEmpty(savedDateString))
		{
			_setSavedWaterQuality(savedWaterQuality);
			return savedWaterQuality;
		}

		double passedSec = (DateTime.Now - DateTime.FromBinary(Convert.ToInt64(savedDateString))).TotalSeconds;
		// Example: one day after a save at 100, 86400 / 604800 * 100 = 14.28 is truncated to 14,
		// giving 86.
		int waterQuality = Mathf.Max(savedWaterQuality - (int)((passedSec / _getDeathWaterSeconds()) * 100), 0);
		// Only a change is written, which also moves the timestamp to now.
		if (waterQuality != savedWaterQuality)
		{
			_setSavedWaterQuality(waterQuality);
		}
		return waterQuality;
	}

	private void _setSavedWaterQuality(int num)
	{
		PlayerPrefs.SetInt(waterQualitySaveKey, (int)Mathf.Clamp(num, 0.0f, 100.0f));
		PlayerPrefs.SetString(lastWaterQualityUpdateDateSaveKey, DateTime.Now.ToBinary().ToString());
	}

	private double _getDeathWaterSeconds()
	{
		return 7 * 24.0 * 60.0 * 60.0;
	}
}
