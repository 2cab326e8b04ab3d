/*
 * Keeps the light over the player at depth −8.5. At Start it sets the small light's cone from the
 * player scale: per is scale / 5.3, mapped to 10–60 degrees. For example, scale 2.65 gives 35
 * degrees.
 */
using UnityEngine;

public class SpotLight : MonoBehaviour {

    public GameObject playerObj;
    public Light lightBig;
    public Light lightSmall;

    void Start()
    {
        GrowManager growManager = FindObjectOfType<GrowManager>();
        float playerScale = growManager.GetPlayerScale();
        float per = playerScale / 5.3f;

        Debug.Log("per" + per);

        lightSmall.spotAngle = Mathf.Lerp(10, 60, per);
    }

	void Update () {
        transform.position = new Vector3(playerObj.transform.position.x, playerObj.transform.position.y, -8.5f);
    }
}
