using UnityEngine;
using System.Collections;
using System.IO;
using System;

/// <summary>
/// Captures the screen to a PNG under persistentDataPath and calls back with its path once written.
/// </summary>
public class ScreenShot : MonoBehaviour
{
    private const string FILE_NAME = "screenshot.png";

    private static ScreenShot _instance;
    public static ScreenShot Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ScreenShot").AddComponent<ScreenShot>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void Take(Action<string> callback)
    {
        StartCoroutine(_take(callback));
    }

    private IEnumerator _take(Action<string> callback)
    {
        string imagePath = Path.Combine(Application.persistentDataPath, FILE_NAME);
        File.Delete(imagePath);
        // The capture is written at the end of the frame.
        yield return null;
        Application.CaptureScreenshot(FILE_NAME);
        while (!File.Exists(imagePath))
        {
            yield return null;
        }
        callback(imagePath);
    }
}
