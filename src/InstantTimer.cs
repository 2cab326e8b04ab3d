/*
 * Runs a callback after a delay on a singleton made by the first read of Instance and kept across
 * scene loads; Wait starts a coroutine that yields WaitForSeconds, which counts scaled game time,
 * then calls the callback once.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Calls back after a wait in game time.
/// </summary>
public class InstantTimer : MonoBehaviour
{
    private static InstantTimer _instance;
    public static InstantTimer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("InstantTimer").AddComponent<InstantTimer>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void Wait(float seconds, Action callback)
    {
        StartCoroutine(_wait(seconds, callback));
    }

    private IEnumerator _wait(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        callback();
    }
}
