/*
 * Stores one on/off flag per TYPE in PlayerPrefs under CONFIG_SAVE_KEY plus the type name. Each
 * flag is applied to AudioManager at Start and on every toggle.
 */
using UnityEngine;

public class ConfigManager : MonoBehaviour 
{
	public enum TYPE
	{
		SOUND,
	}

	// Save Keys'
	private const string CONFIG_SAVE_KEY = "CONFIG_SAVE_KEY";

	// Use this for initialization
	void Start () 
	{
		foreach(TYPE type in System.Enum.GetValues(typeof(TYPE)))
		{
			OnConfigFlagChange(type);
		}
	}
	
	public bool GetConfigFlag(TYPE type)
	{
		// A missing key reads as 0, so every flag starts false.
		return PlayerPrefs.GetInt(GetConfigSaveKey(type)) == 1 ? true : false;
	}
	
	public void ToggleConfigFlag(TYPE type)
	{
		int newFlag = GetConfigFlag(type) ? 0 : 1;
		
		PlayerPrefs.SetInt(GetConfigSaveKey(type), newFlag);
		PlayerPrefs.Save();

		OnConfigFlagChange(type);
	}

	private string GetConfigSaveKey(TYPE type)
	{
		return CONFIG_SAVE_KEY + type.ToString();
	}

	private void OnConfigFlagChange(TYPE type)
	{
		switch(type)
		{
		case TYPE.SOUND:
		{
			// A set SOUND flag mutes audio and stops the music at once; clearing it only lifts the
			// mute.
			if(GetConfigFlag(type))
			{
				AudioManager.Instance.MuteMode = true;
				AudioManager.Instance.StopBgmImmediately();
			}
			else
			{
				AudioManager.Instance.MuteMode = false;
			}
		}
			break;
			
		default:
			break;
		}
	}
}
