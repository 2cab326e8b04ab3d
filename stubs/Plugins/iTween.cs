// Stand-in for the iTween asset: ScaleTo scales an object over game time with an ease.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo, easeOutElastic }

    Vector3 from, to;
    float duration, elapsed;
    EaseType easeType;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = (Vector3)args["scale"];
        tween.duration = (float)args["time"];
        tween.easeType = args.ContainsKey("easeType") ? (EaseType)args["easeType"] : EaseType.easeOutExpo;
        tween.elapsed = 0;
        tween.enabled = true;
        Engine.Print("tween", target.name + " scale to " + tween.to);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Min(1, elapsed / duration);
        float eased = easeType == EaseType.easeOutElastic ? Easing.OutElastic(t) : easeType == EaseType.easeOutExpo ? 1 - Mathf.Pow(2, -10 * t) : t;
        transform.localScale = from + (to - from) * (t >= 1 ? 1 : eased);
        enabled = t < 1;
    }
}

static class Easing
{
    public static float OutElastic(float t)
    {
        return t <= 0 ? 0 : t >= 1 ? 1 : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
    }

    public static float OutBounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }
}
