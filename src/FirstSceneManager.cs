/*
 * Sends the first launch to the "push" scene and every later launch to the "default" scene, using
 * a flag kept in PlayerPrefs.
 */
using UnityEngine;

public class FirstSceneManager : MonoBehaviour {
    private const string INIT_BOOT_SAVE_KEY = "INIT_BOOT_SAVE_KEY";

	// Use this for initialization
	void Start () {
        if (PlayerPrefs.GetInt(INIT_BOOT_SAVE_KEY, 0) == 0)
        {
            //初回起動の場合
            PlayerPrefs.SetInt(INIT_BOOT_SAVE_KEY, 1);
            // Written to disk before the scene change so the flag persists even if the app closes
            // during the next scene.
            PlayerPrefs.Save();
            GoogleAnalytics.Send("Init");
            Application.LoadLevel("push");
        }
        else
        {
            //二回目以降の起動
            Application.LoadLevel("default");
        }
	}
}
