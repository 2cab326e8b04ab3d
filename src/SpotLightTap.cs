/*
 * Fades the light to a random different palette color over 0.75 s, once at Start and again on
 * every press whose world x lies within minTapPosX..maxTapPosX; y is ignored. Nothing stops
 * overlapping fades. A press during a fade starts another one from the color of that moment, and
 * each sets the light color every frame until it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpotLightTap : MonoBehaviour {
    public float minTapPosX;
    public float maxTapPosX;

    private Light _light;
    private List<Color> colorList;
    private float colorDuration = 0.75f;

    public SpotLightTap()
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

        StartCoroutine(changeColor());
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 tapPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The bounds are inclusive at both ends.
            if (minTapPosX <= tapPos.x && tapPos.x <= maxTapPosX)
            {
                StartCoroutine(changeColor());
            }
        }
    }

    private IEnumerator changeColor()
    {
        float t = 0;
        Color from = _light.color;
        Color to = _light.color;

        while (true)
        {
            // Redraws until the pick differs from the color at this fade's start, so each fade
            // changes the color.
            int rand = Random.Range(0, colorList.Count);
            if (colorList[rand] != from)
            {
                to = colorList[rand];
                break;
            }
        }

        while (true)
        {
            t += Time.deltaTime;
            // Lerp clamps the ratio, so the final frame sets exactly the target color.
            _light.color = Color.Lerp(from, to, t / colorDuration);
            if (t >= colorDuration)
            {
                break;
            }

            yield return null;
        }
    }
}
