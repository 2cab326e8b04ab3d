/*
 * Waits 0.1 seconds after Start, then loads the scene named "default".
 */
using UnityEngine;
using System.Collections;

public class PushSceneManager : MonoBehaviour {

	void Start () {
        StartCoroutine(delay(()=>
            {
                Application.LoadLevel("default");
            }));
    }

    private IEnumerator delay(System.Action callback)
    {
        yield return new WaitForSeconds(0.1f);

        callback();
    }

}
