/*
 * Watches whether the player is inside an inclusive world rectangle. On entry, the light waits 1.5
 * s, then fades to a random different palette color over 1.5 s. On exit, it fades toward black
 * over 1.5 s. entryCount numbers each entry so that a delayed change from an earlier entry is
 * dropped, and isInside stops a color fade partway through if the player leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpotLightZone : MonoBehaviour {
    public float xMin;
    public float xMax;
    public float yMin;
    public float yMax;

    private Light _light;
    private Transform playerTransform;
    private List<Color> colorList;
    private float colorChangeDuration = 1.5f;
    private float colorDisableDuration = 1.5f;
    private bool isInside;
    private int entryCount;

    public SpotLightZone()
    {
        var list = new List<Color>();
        list.Add(Color.yellow);
        list.Add(new Color(0, 1, 0.4f));
        list.Add(new Color(1, 0.625f, 0));
        list.Add(new Color(0.9f, 0.4f, 1));
        list.Add(new Color(255 / 255f, 50 / 255f, 50 / 255f));
        list.Add(new Color(56 / 255f, 200 / 255f, 1));
        list.Add(new Color(255 / 255f, 128 / 255f, 128 / 255f));
        colorList = list;
    }

    void Start()
    {
        _light = GetComponent<Light>();

        // Needs a Player in the scene at Start; the rectangle test reads its Transform every
        // frame.
        playerTransform = FindObjectOfType<Player>().GetComponent<Transform>();
    }

    void Update()
    {
        // Only the edge between outside and inside starts a coroutine, not every frame spent
        // inside.
        if (xMin <= playerTransform.position.x && xMax >= playerTransform.position.x && yMin <= playerTransform.position.y && yMax >= playerTransform.position.y)
        {
            if (!isInside)
            {
                isInside = true;
                StartCoroutine(changeColor());
            }
        }
        else
        {
            if (isInside)
            {
                isInside = false;
                StartCoroutine(disableColor());
            }
        }
    }

    private IEnumerator changeColor()
    {
        // Each entry gets its own number. A newer entry raises entryCount, so this one's check
        // after the wait fails.
        int entry = ++entryCount;
        yield return new WaitForSeconds(colorDisableDuration);

        // Drops the change if the fish has already left the zone or entered it again since.
        if (!isInside || entry != entryCount)
        {
            yield break;
        }

        float t = 0;
        Color from = _light.color;
        Color to = _light.color;

        while (true)
        {
            int rand = Random.Range(0, colorList.Count);
            if (colorList[rand] != from)
            {
                to = colorList[rand];
                break;
            }
        }

        while (true)
        {
            // A mid-fade exit leaves the color partway, and disableColor then fades to black from
            // there.
            if (!isInside)
            {
                yield break;
            }

            t += Time.deltaTime;
            _light.color = Color.Lerp(from, to, t / colorChangeDuration);
            if (t >= colorChangeDuration)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// The fade to black takes exactly as long as changeColor's wait before a re-entry fade, so a
    /// quick re-entry finds the fade to black done about when its own fade begins.
    /// </summary>
    private IEnumerator disableColor()
    {
        float t = 0;
        Color from = _light.color;
        Color to = Color.black;

        while (true)
        {
            t += Time.deltaTime;
            _light.color = Color.Lerp(from, to, t / colorDisableDuration);
            if (t >= colorDisableDuration)
            {
                break;
            }

            yield return null;
        }
    }
}
