/*
 * Keeps the chosen background track as an index in PlayerPrefs, where an index equal to the list
 * length means music is off.
 */
using System.Collections.Generic;
using UnityEngine;

public class BgmManager : MonoBehaviour 
{
	private const string CURRENT_BGM_INDEX_SAVE_KEY = "CURRENT_BGM_INDEX_SAVE_KEY";

	public List<string> bgmNameList = new List<string>();

	public void PlayCurrentBgm()
	{
		int currentIndex = GetCurrentBgmIndex();
		
		// An index at or past the list end stops the music; a missing key reads as 0, the first
		// track.
		if(bgmNameList.Count <= currentIndex)
		{
			AudioManager.Instance.StopBgmImmediately();
		}
		else
		{
			AudioManager.Instance.PlayBgm(bgmNameList[currentIndex]);
		}
	}

	private int GetCurrentBgmIndex()
	{
		return PlayerPrefs.GetInt(CURRENT_BGM_INDEX_SAVE_KEY);
	}
	
	public string GetCurrentBgmNoText()
	{
		int currentIndex = GetCurrentBgmIndex();
		
		if(bgmNameList.Count <= currentIndex)
		{
			return "OFF";
		}
		else
		{
			return (currentIndex + 1).ToString();
		}
	}

	public void ProgressCurrentBgmIndex()
	{
		// Cycles through every track plus one off slot: with three names the index runs 0, 1, 2, 3
		// (OFF), then back to 0.
		int nextIndex = GetCurrentBgmIndex() + 1;
		
		if(bgmNameList.Count + 1 <= nextIndex)
		{
			nextIndex = 0;
		}
		
		PlayerPrefs.SetInt(CURRENT_BGM_INDEX_SAVE_KEY, nextIndex);
	}
}
