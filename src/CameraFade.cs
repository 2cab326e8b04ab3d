using UnityEngine;

/// <summary>
/// Moves the screen overlay colour from its current value to another over a duration.
/// </summary>
public class CameraFade : MonoBehaviour
{
    public Color fadeColor = Color.clear;

    private Color fromColor;
    private Color toColor;
    private float fadeDuration;
    private float fadeTimer;

    public void StartFade(Color color, float duration)
    {
        fromColor = fadeColor;
        toColor = color;
        fadeDuration = duration;
        fadeTimer = 0;
    }

    void Update()
    {
        if (fadeTimer < fadeDuration)
        {
            fadeTimer += Time.deltaTime;
            fadeColor = Color.Lerp(fromColor, toColor, fadeTimer / fadeDuration);
        }
    }
}
