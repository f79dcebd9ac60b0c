// Stand-in for DOTween (DG.Tweening): Image.DOFade with an ease and a completion callback, written from
// the game's calls; the tween runs frame by frame on the engine stand-in's game clock.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InCubic
    }

    public class Tweener
    {
        internal Ease ease;
        internal TweenCallback onComplete;

        public Tweener SetEase(Ease e)
        {
            ease = e;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Moves the image's alpha to endValue over duration seconds, from the next frame on.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            var t = new Tweener();
            UniRx.MainThreadDispatcher.Instance.StartCoroutine(Fade(target, endValue, duration, t));
            return t;
        }

        static IEnumerator Fade(Image target, float end, float duration, Tweener t)
        {
            var start = target.color.a;
            var begin = Time.time;
            float p;
            do
            {
                yield return null;
                p = duration > 0 ? Mathf.Clamp01((Time.time - begin) / duration) : 1;
                var c = target.color;
                c.a = start + (end - start) * (t.ease == Ease.InCubic ? p * p * p : p);
                target.color = c;
            } while (p < 1);
            if (t.onComplete != null) t.onComplete();
        }
    }
}
