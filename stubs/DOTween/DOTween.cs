// Stand-in for DOTween: DOLocalMoveY moves localPosition.y linearly over game time, advanced by
// the frame loop; OnComplete runs at the end; KillAll stops every tween.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal float from, to, duration, start;
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // False once the tween is over.
        internal bool Step()
        {
            if (target == null) return false;
            float p = duration > 0 ? Math.Min(1, (Time.time - start) / duration) : 1;
            var position = target.localPosition;
            // Movement here is linear in time, unlike DOTween, whose default ease is OutQuad.
            position.y = from + (to - from) * p;
            target.localPosition = position;
            if (p < 1) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public static class DOTween
    {
        static List<Tweener> tweens = new List<Tweener>();

        public static int KillAll()
        {
            int count = tweens.Count;
            tweens.Clear();
            return count;
        }

        internal static void Add(Tweener tween) => tweens.Add(tween);

        internal static void Update()
        {
            foreach (var tween in tweens.ToList())
                if (!tween.Step()) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            var tween = new Tweener { target = target, from = target.localPosition.y, to = endValue, duration = duration, start = Time.time };
            DOTween.Add(tween);
            return tween;
        }
    }
}
