/*
 * Leaves a trail of effects behind the player. Each time the timer runs out it records the
 * player's position; with more than two recorded, a coin flip may replay them in a coroutine that
 * spawns a small effect at each point after random delays, then a large effect at the player's
 * current position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Light4 : MonoBehaviour {
    public GameObject smallEffectPrefab;
    public GameObject largeEffectPrefab;
    public GameObject playerObj;

    private float timer = 0.0f;

    private List<Vector3> posList = new List<Vector3>();

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if(timer < 0)
        {
            posList.Add(playerObj.transform.position);
            // Random.Range with ints excludes the maximum, so this is a 50% chance.
            if(posList.Count > 2 && Random.Range(0,2) == 0)
            {
                // A copy is passed because the list is cleared right after and the coroutine reads
                // it across several frames.
                StartCoroutine(CreateEffects(new List<Vector3>(posList)));
                posList.Clear();
                timer = Random.Range(3.0f,10.0f);
            }
            else
            {
                timer = Random.Range(2.0f, 3.0f);
            }
        }
    }

    private IEnumerator CreateEffects(List<Vector3> tempPosList){
        foreach (Vector3 pos in tempPosList) {
            float interval = Random.Range (0.2f, 0.5f);
            yield return new WaitForSeconds (interval);
            Instantiate (smallEffectPrefab, pos, Quaternion.identity);
        }
        yield return new WaitForSeconds (0.5f);
        Instantiate (largeEffectPrefab, playerObj.transform.position, Quaternion.identity);

    }
}
