/*
 * Tweens a position, a scale or a free value. Each MoveTo, ScaleTo or ValueTo call adds a new
 * easyEasing component to the target, carrying the argument table and a closure that writes the
 * eased value. Update then adds Time.deltaTime, eases the time fraction, applies it, sends the
 * value to any onUpdate receiver, and on the last step removes itself and sends onComplete. Start
 * values are taken when the tween begins, so two tweens on one property both write it each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElleDor.EasyEasing
{
    /// <summary>
    /// Tweens of position, scale or a value along an easing curve
    /// Each tween is an easyEasing component of the animated object, advanced every frame
    /// </summary>
    public class easyEasing : MonoBehaviour
    {
        /// <summary>
        /// Keys read: "duration" as a boxed float and "easeType" as a string, plus "position",
        /// "scale" or "from"/"to" for each kind. "onUpdate"/"onUpdateTarget" and
        /// "onComplete"/"onCompleteTarget" are optional.
        /// </summary>
        private Dictionary<string, object> args;
        // sets the value for an eased fraction and returns it
        private Func<float, object> valueAt;
        private float elapsed;

        /// <summary>
        /// pairs each name with the value after it
        /// </summary>
        public static Dictionary<string, object> Params(params object[] args)
        {
            Dictionary<string, object> table = new Dictionary<string, object>();
            // Pairs are read two at a time, so a trailing name without a value is dropped and a
            // repeated name keeps its last value.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                table[(string)args[i]] = args[i + 1];
            }
            return table;
        }

        public static void MoveTo(GameObject target, Dictionary<string, object> args)
        {
            Vector3 from = target.transform.position, to = (Vector3)args["position"];
            // At e == 1 the end value is assigned as given, not computed. Midway, from (0,0,0) to
            // (0,0,2) at e = 0.5 gives (0,0,1).
            Begin(target, args, e => target.transform.position = e == 1f ? to : from + e * (to - from));
        }

        public static void ScaleTo(GameObject target, Dictionary<string, object> args)
        {
            Vector3 from = target.transform.localScale, to = (Vector3)args["scale"];
            Begin(target, args, e => target.transform.localScale = e == 1f ? to : from + e * (to - from));
        }

        public static void ValueTo(GameObject target, Dictionary<string, object> args)
        {
            float from = (float)args["from"], to = (float)args["to"];
            // Nothing is changed here; the value reaches the caller only through the onUpdate
            // message.
            Begin(target, args, e => e == 1f ? to : from + e * (to - from));
        }

        private static void Begin(GameObject target, Dictionary<string, object> args, Func<float, object> valueAt)
        {
            easyEasing tween = target.AddComponent<easyEasing>();
            tween.args = args;
            tween.valueAt = valueAt;
        }

        void Update()
        {
            elapsed += Time.deltaTime;
            float duration = (float)args["duration"];
            // Clamped so that the last frame lands on exactly 1 even when elapsed overshoots; a
            // duration of 0 finishes on the first Update without dividing.
            float t = elapsed >= duration ? 1f : elapsed / duration;
            object value = valueAt(Ease((string)args["easeType"], t));
            if (args.ContainsKey("onUpdate"))
            {
                ((GameObject)args["onUpdateTarget"]).SendMessage((string)args["onUpdate"], value);
            }
            if (t == 1f)
            {
                // Removing the component takes effect later, so onComplete below still runs in
                // this Update.
                Destroy(this);
                if (args.ContainsKey("onComplete"))
                {
                    ((GameObject)args["onCompleteTarget"]).SendMessage((string)args["onComplete"]);
                }
            }
        }

        /// <summary>
        /// eased fraction of time t, 0 at 0 and 1 at 1
        /// </summary>
        private static float Ease(string easeType, float t)
        {
            // Every curve returns exactly 1 at the end, which is what Update's t == 1 and the
            // closures' e == 1 checks rely on.
            if (t >= 1f)
            {
                return 1f;
            }
            switch (easeType)
            {
                case "easeInExpo":
                    // Forced to 0 at the start, where 2^-10 would leave about 0.001; t = 0.5 gives
                    // 2^-5 = 0.03125.
                    return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                // Four parabola pieces. The first rises to 1 at t = 1/2.75, and each later one
                // dips to 0.75, 0.9375, then 0.984375 and returns to 1. At t = 0.5 the second
                // piece gives 7.5625 × 0.0454² + 0.75 ≈ 0.766.
                case "easeOutBounce":
                    if (t < 1 / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2 / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                // Any other or misspelt ease name is linear.
                default:
                    // "Linear"
                    return t;
            }
        }
    }
}
