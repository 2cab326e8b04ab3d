/*
 * Tracks a hunger value from 0 to 100 that is saved together with a timestamp and drains with
 * wall-clock time, so it keeps falling while the app is closed. Each read recomputes the value
 * from elapsed seconds and writes it back with a new timestamp when it changed. Eating adds 10,
 * and reaching 0 sets AppManager to DIE. It also spawns food and keeps a list of items still on
 * screen, which Food removes itself from.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class FoodManager : MonoBehaviour {
	public GameObject foodPrefab;
	public Text foodText;

	private string lastHungryParamUpdateDateSaveKey = "lastHungryParamUpdateDate";
	private string hungryParamSaveKey = "hungryParam";
	private float updateIntervalCount = 0;
    private float UPDATE_INTERVAL_SEC = 1.0f;
    private AppManager appManager;
    private List<GameObject> foodObjList = new List<GameObject>();

    void Start()
    {
        appManager = FindObjectOfType<AppManager>();
    }
    // Update is called once per frame
	void Update() {
		updateIntervalCount += Time.deltaTime;
		// Refreshes the label roughly once per second; in the waiting, dead or reset states the
		// timer is not cleared, so the refresh fires on the first frame after leaving them.
		if (updateIntervalCount > UPDATE_INTERVAL_SEC) {
            if (appManager.state == AppManager.STATE.CANT_UPDATE_WAITING || appManager.state == AppManager.STATE.DIE || appManager.state == AppManager.STATE.RESET)
            {
                return;
            }
			updateIntervalCount = 0;
			_updateFoodText ();
		}
	}

	public bool isAlive()
	{
		return (_getHungryParam () > 0);
	}

	public void updateFoodText()
	{
		_updateFoodText ();
	}
	private void _updateFoodText()
	{
		int hungryParam = _getHungryParam ();
		foodText.text = hungryParam.ToString () + "%";
        if(hungryParam <= 0)
        {
            //DIE
            appManager.state = AppManager.STATE.DIE;
        }
	}

    public void PostFood()
    {
        // Spawns at y 5 with a random x between -2.5 and 2.5; Food then moves it down.
        Vector2 pos = new Vector2(UnityEngine.Random.Range(-2.5f,2.5f), 5.0f);
        GameObject food = Instantiate(foodPrefab,pos,this.transform.rotation);
        food.name = "food";
        AddCurrentFood(food);
    }

    /*食べ物管理*/
    /*食べ物の登録*/
    private void AddCurrentFood(GameObject foodObj)
    {
        foodObjList.Add(foodObj);
    }

    /*食べ物の削除*/
    public void MinusCurrentFood(GameObject foodObj)
    {
        foodObjList.Remove(foodObj);
    }

    /*食べ物が見えているか*/
    public bool IsFoodExist()
    {
        bool isExist = foodObjList.Count > 0;

        return isExist;
    }

    /*食べ物のリストを返す*/
    public List<GameObject> GetFoodObjList()
    {
        return foodObjList;
    }
    /*食べ物を食べる*/
    public void EatFood()
    {
        int savedParam = _getHungryParam();
        savedParam = savedParam + 10;
        _setSavedHungryParam(savedParam);
        _updateFoodText();

        FindObjectOfType<Player>().FoodEatEnd();
    }

    private int _getSavedHungryParam()
    {
		return PlayerPrefs.GetInt( hungryParamSaveKey, 70);
	}

	private void _setSavedHungryParam(int num)
	{
		// Clamped to 0–100, so eating at 95 stores 100; every store also restarts the drain
		// timestamp.
		num = (int)Mathf.Clamp(num, 0.0f, 100.0f);
		PlayerPrefs.SetInt ( hungryParamSaveKey, num);
        _updateLastHungryParamUpdateDateString();
	}

	private void _updateLastHungryParamUpdateDateString()
	{
		DateTime now = DateTime.Now;
		// Kept as ToBinary text, which carries the DateTime kind so FromBinary restores the same
		// local time.
		PlayerPrefs.SetString( lastHungryParamUpdateDateSaveKey, now.ToBinary().ToString());
	}

	private double _getPassedSecFromLastHungryParamUpdateDate()
	{
		DateTime now = DateTime.Now;
		string lastUpdateDateString = _getLastHungryParamUpdateDateString();
		DateTime lastUpdateDate = DateTime.FromBinary (Convert.ToInt64 (lastUpdateDateString));
		return  (now - lastUpdateDate).TotalSeconds;
	}

	private string _getLastHungryParamUpdateDateString()
	{
		// With no timestamp saved yet, one is written as now and read back, so the first read sees
		// zero elapsed seconds.
		string lastUpdateDateString = PlayerPrefs.GetString ( lastHungryParamUpdateDateSaveKey);
		if(string.IsNullOrEmpty(lastUpdateDateString))
		{
			_updateLastHungryParamUpdateDateString();
			return _getLastHungryParamUpdateDateString();
		}else{
			return lastUpdateDateString;
		}
	}

	private int _getHungryParam()
	{
		double passedSec = _getPassedSecFromLastHungryParamUpdateDate ();
		int savedHungryParam = _getSavedHungryParam ();

		// 100 points drain over _getDeathHungrySeconds (4 days), truncated to whole points; e.g.
		// saved 70 and one day passed gives 70 - 25 = 45.
		int hungryParam = savedHungryParam - (int)((passedSec / _getDeathHungrySeconds ()) * 100);
		hungryParam = Mathf.Max (hungryParam, 0);

		// With no whole point lost, the timestamp is left alone so elapsed time keeps accumulating
		// toward the next point.
		if(hungryParam != savedHungryParam)
		{
			_setSavedHungryParam(hungryParam);
		}
		return hungryParam;
	}

	private double _getDeathHungrySeconds ()
	{
		double DEATH_HUNGRY_DAY = 4;
        double DEATH_HUNGRY_SEC = DEATH_HUNGRY_DAY * 24.0f * 60.0f * 60.0f;
		return DEATH_HUNGRY_SEC;
	}

	/// <summary>
	/// Seconds until hunger drops from its current value to per percent, at 3456 s per point; e.g.
	/// now 45 and per 20 gives 25 × 3456 = 86400 s. The result is negative when hunger is already
	/// below per.
	/// </summary>
	public double getHungryNoticeSeconds(int per)
	{
		int nowHungryParam = _getHungryParam();
		int diffHungryParam = nowHungryParam - per;

		double noticeSec = (_getDeathHungrySeconds () / 100.0f) * diffHungryParam;
		return noticeSec;
	}

    public void reset()
    {
        // Fills hunger to 100 and restarts the drain clock.
        _setSavedHungryParam(100);
    }
}
