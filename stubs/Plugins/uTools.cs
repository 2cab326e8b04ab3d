// Stand-in for the uTools tween asset: alpha and scale tweens that run over game time.
using UnityEngine;
using UnityEngine.UI;

namespace uTools
{
    public enum PlayDirection { Forward, Reverse }

    public enum EaseType { linear, easeOutBounce }

    public abstract class uTweener : MonoBehaviour
    {
        public float duration = 1;
        public EaseType easeType = EaseType.linear;
        float factor;
        bool playing;
        PlayDirection direction;

        public void Play(PlayDirection playDirection)
        {
            direction = playDirection;
            playing = true;
        }

        public void Reset()
        {
            playing = false;
            factor = 0;
            Apply(0);
        }

        void Update()
        {
            if (!playing) return;
            factor = Mathf.Clamp(factor + (direction == PlayDirection.Forward ? 1 : -1) * Time.deltaTime / duration, 0, 1);
            Apply(easeType == EaseType.easeOutBounce ? Easing.OutBounce(factor) : factor);
            playing = factor > 0 && factor < 1;
        }

        protected abstract void Apply(float t);
    }

    public class uTweenAlpha : uTweener
    {
        public float from = 0;
        public float to = 1;

        protected override void Apply(float t)
        {
            foreach (Graphic graphic in gameObject.GetComponentsInChildren<Graphic>()) graphic.color.a = from + (to - from) * t;
        }
    }

    public class uTweenScale : uTweener
    {
        public Vector3 from = Vector3.zero;
        public Vector3 to = Vector3.one;

        protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
    }
}
