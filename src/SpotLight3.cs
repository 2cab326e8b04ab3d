/*
 * Each frame, puts this object at the player's x with a fixed y of 21 and z of −5.
 */
using UnityEngine;

public class SpotLight3 : MonoBehaviour {

    public GameObject playerObj;

    void Update()
    {
        transform.position = new Vector3(playerObj.transform.position.x, 21, -5);
    }
}
