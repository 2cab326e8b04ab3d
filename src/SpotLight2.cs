/*
 * Animates one Light. The spot angle ping-pongs between 12 and 20 degrees, and a coroutine fades
 * the color to a different palette color over 2 s, then waits 15 s before the next change.
 * isColorChanging keeps a second fade from starting while one runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpotLight2 : MonoBehaviour {
    private Light _light;
    private float MIN_INTENSITY = 3;
    private float MAX_INTENSITY = 6;
    private float intensityDuration = 7;

    private float MIN_ANGLE = 12;
    private float MAX_ANGLE = 20;
    private float angleDuration = 10;

    private Color currentColor = Color.white;
    private List<Color> colorList;
    private float colorDuration = 2f;

    private float colorTimer;
    private float colorInterval = 15;


    private bool isColorChanging;

    /// <summary>
    /// Seven-color palette shared by every change.
    /// </summary>
    public SpotLight2()
    {
        var list = new List<Color>();
        list.Add(Color.yellow);
        list.Add(new Color(0, 1, 0.4f));
        list.Add(new Color(1, 0.625f, 0));
        list.Add(new Color(0.9f, 0.4f, 1));
        list.Add(new Color(255/255f, 50/255f, 50/255f));
        list.Add(new Color(56/255f, 200/255f, 1));
        list.Add(new Color(255/255f, 128/255f, 128/255f));
        colorList = list;
    }

    void Start()
    {
        _light = GetComponent<Light>();
    }

    void Update()
    {

        //角度をPingPongさせる
        float angle = Mathf.PingPong(Time.time, angleDuration) / angleDuration;
        _light.spotAngle = Mathf.Lerp(MIN_ANGLE, MAX_ANGLE, angle);


        // colorTimer starts at 0, not below it, so the first frame only decrements it and the
        // first change starts on the next frame. The timer counts down only between changes.
        if (!isColorChanging && colorTimer < 0)
        {
            StartCoroutine(changeColor());
        }
        else
        {
            if (!isColorChanging)
            {
                colorTimer -= Time.deltaTime;
            }
        }
    }

    private IEnumerator changeColor()
    {
        isColorChanging = true;

        float t = 0;
        Color from = _light.color;
        Color to = _light.color;

        while (true)
        {
            // Redraws until it finds a palette color different from the current one. A current
            // color outside the palette accepts the first draw.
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
            // Lerp clamps t / colorDuration to 1, so the last frame lands exactly on the target
            // color.
            _light.color = Color.Lerp(from, to, t / colorDuration);
            if (t >= colorDuration)
            {
                break;
            }

            yield return null;
        }

        colorTimer = colorInterval;
        isColorChanging = false;
    }
}
