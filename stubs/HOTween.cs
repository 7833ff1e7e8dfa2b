// Stand-in for HOTween (Holoville.HOTween): a small working tween engine for the Vector3 properties
// the game animates, stepped once a frame by the engine stand-in.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInBounce }

    public enum LoopType { Yoyo }

    public class TweenParms
    {
        internal readonly List<(string name, Vector3 value, bool relative)> props = new List<(string, Vector3, bool)>();
        internal EaseType ease;
        internal int loops = 1;
        internal float delay;

        public TweenParms Prop(string name, Vector3 value, bool relative = false)
        {
            props.Add((name, value, relative));
            return this;
        }

        public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
        /// <summary>
        /// Loops(-1) makes the tween finish, at its end value, on its first running frame, whereas
        /// HOTween treats -1 as looping forever; the LoopType is not stored.
        /// </summary>
        public TweenParms Loops(int count, LoopType type) { loops = count; return this; }
        public TweenParms Delay(float seconds) { delay = seconds; return this; }
    }

    /// <summary>
    /// To returns no Tweener here, unlike HOTween's, which returns one that can control or kill the
    /// tween.
    /// </summary>
    public static class HOTween
    {
        /// <summary>Yoyo loops run forward, then back; the tween ends exactly on its last value.</summary>
        public static void To(object target, float duration, TweenParms parms)
        {
            double start = Engine.Now + parms.delay;
            PropertyInfo[] properties = parms.props.Select(p => target.GetType().GetProperty(p.name)).ToArray();
            Vector3[] from = null;
            Engine.Tweens.Add(() =>
            {
                double t = Engine.Now - start;
                if (t < 0)
                    return true;
                if (from == null)
                    from = properties.Select(p => (Vector3)p.GetValue(target)).ToArray();
                bool done = t >= duration * parms.loops - 1e-4;
                int loop = done ? parms.loops - 1 : (int)(t / duration);
                double f = done ? 1 : t / duration - loop;
                if (loop % 2 == 1)
                    f = 1 - f;
                for (int i = 0; i < from.Length; i++)
                {
                    Vector3 end = parms.props[i].relative ? from[i] + parms.props[i].value : parms.props[i].value;
                    Vector3 value = f == 0 ? from[i] : f == 1 ? end : from[i] + (end - from[i]) * Ease(parms.ease, (float)f);
                    properties[i].SetValue(target, value);
                }
                return !done;
            });
        }

        static float Ease(EaseType ease, float t)
        {
            return ease == EaseType.Linear ? t : 1 - BounceOut(1 - t);
        }

        static float BounceOut(float t)
        {
            if (t < 1 / 2.75f)
                return 7.5625f * t * t;
            if (t < 2 / 2.75f)
                return 7.5625f * (t -= 1.5f / 2.75f) * t + .75f;
            if (t < 2.5f / 2.75f)
                return 7.5625f * (t -= 2.25f / 2.75f) * t + .9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + .984375f;
        }
    }
}
