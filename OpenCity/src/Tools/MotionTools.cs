using System;
using System.Collections;
using UnityEngine;

namespace OpenCity.Tools
{
    /// <summary>
    /// Coroutines that hand a value t in 0..1 to an action each frame.
    /// </summary>
    public static class MotionTools
    {
        /// <summary>
        /// t goes 0, 1, 0 once a period until the duration is over, then rests at 0.
        /// </summary>
        public static IEnumerator Pulsate(float period, float duration, Action<float> apply)
        {
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                apply((1f - (float)Math.Cos(2f * Mathf.PI * time / period)) / 2f);
                yield return null;
            }
            apply(0f);
        }

        /// <summary>
        /// Pulsate after a delay.
        /// </summary>
        public static IEnumerator Pulsate(float delay, float period, float duration, Action<float> apply)
        {
            yield return new WaitForSeconds(delay);
            yield return Pulsate(period, duration, apply);
        }

        /// <summary>
        /// t swings up and back ever less over the duration, `swings` times, ending at 0.
        /// </summary>
        public static IEnumerator Wobble(float duration, float swings, Action<float> apply)
        {
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                float left = 1f - time / duration;
                apply(left * Mathf.Abs(Mathf.Sin(Mathf.PI * swings * time / duration)));
                yield return null;
            }
            apply(0f);
        }
    }
}
