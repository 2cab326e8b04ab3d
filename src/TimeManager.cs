/*
 * Stores two timestamps in PlayerPrefs as DateTime.ToBinary numbers written as strings, and
 * reports the seconds elapsed since each. Reading a missing or empty key first stamps it with now,
 * so the first call gives about zero seconds. reset stamps both with now, and
 * forceSetFirstSaveDate writes the caller's string as is, which must parse as such a number or
 * later reads throw.
 */
using UnityEngine;
using System;

/// <summary>
/// Keeps the first and the last save dates; each is stamped now when first read.
/// </summary>
public class TimeManager : MonoBehaviour {
	private string firstSaveDateSaveKey = "firstSaveDate";
	private string lastSaveDateSaveKey = "lastSaveDate";

	public double getPassedSecFromFirstSaveDate()
	{
		return _getPassedSec(firstSaveDateSaveKey);
	}

	public double getPassedSecFromLastSaveDate()
	{
		return _getPassedSec(lastSaveDateSaveKey);
	}

	public void updateLastSaveDateString()
	{
		_updateDateString(lastSaveDateSaveKey);
	}

	public string getFirstSaveDateString()
	{
		return _getDateString(firstSaveDateSaveKey);
	}

	public void forceSetFirstSaveDate(string dateString)
	{
		PlayerPrefs.SetString(firstSaveDateSaveKey, dateString);
	}

	public void reset()
	{
		_updateDateString(firstSaveDateSaveKey);
		_updateDateString(lastSaveDateSaveKey);
	}

	private void _updateDateString(string saveKey)
	{
		PlayerPrefs.SetString(saveKey, DateTime.Now.ToBinary().ToString());
	}

	private string _getDateString(string saveKey)
	{
		if (string.IsNullOrEmpty(PlayerPrefs.GetString(saveKey)))
		{
			_updateDateString(saveKey);
		}
		return PlayerPrefs.GetString(saveKey);
	}

	private double _getPassedSec(string saveKey)
	{
		DateTime saveDate = DateTime.FromBinary(Convert.ToInt64(_getDateString(saveKey)));
		return (DateTime.Now - saveDate).TotalSeconds;
	}
}
