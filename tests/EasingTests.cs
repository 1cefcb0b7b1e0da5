/*
 * Checks easing curves by tweening a value from 10 to 20 and recording every update through a
 * Recorder component whose private Record and Done methods are named in the parameters as
 * callbacks. Tween clears the engine, starts the tween and then advances the frames, so each test
 * reads the recorded lists afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using ElleDor.EasyEasing;
using UnityEngine;
using Xunit;

public class EasingTests
{
    class Recorder : MonoBehaviour
    {
        public readonly List<float> values = new List<float>();
        public readonly List<float> completedAt = new List<float>();

        void Record(float value) => values.Add(value);
        /// <summary>
        /// Stores the last recorded value at completion, so a single 20 shows that completion came
        /// once, after the final update.
        /// </summary>
        void Done() => completedAt.Add(values.Last());
    }

    // a value from 10 to 20 in one second, one frame of no time first, then frames of 0.01 s
    static Recorder Tween(string easeType)
    {
        Engine.Clear();
        GameObject target = new GameObject("target");
        Recorder recorder = target.AddComponent<Recorder>();
        easyEasing.ValueTo(target, easyEasing.Params("easeType", easeType, "from", 10f, "to", 20f, "duration", 1f,
            "onUpdate", "Record", "onUpdateTarget", target, "onComplete", "Done", "onCompleteTarget", target));
        Engine.Frame(0f);
        // 120 frames of 0.01 s run 0.2 s past the one-second duration, which leaves room for a
        // second completion to show.
        for (int i = 0; i < 120; i++)
        {
            Engine.Frame(0.01f);
        }
        return recorder;
    }

    [Theory]
    [InlineData("Linear")]
    [InlineData("easeInExpo")]
    [InlineData("easeOutBounce")]
    public void EachCurve_StartsOnItsStartValueAndCompletesOnceAfterItsExactEndValue(string easeType)
    {
        Recorder recorder = Tween(easeType);
        Assert.Equal(10f, recorder.values.First());
        Assert.Equal(20f, recorder.values.Last());
        Assert.Equal(new[] { 20f }, recorder.completedAt);
    }

    [Fact]
    public void EaseOutBounce_RisesToTheEndAndBouncesBelowIt_EaseInExpo_StaysLowUntilLate()
    {
        List<float> bounce = Tween("easeOutBounce").values;
        int top = bounce.FindIndex(v => v > 19.5f);
        // The first value above 19.5 must sit between indexes 30 and 40, and a later value must
        // dip below 18.
        Assert.InRange(top, 30, 40);
        Assert.Contains(bounce.Skip(top), v => v < 18f);
        Assert.All(bounce, v => Assert.InRange(v, 10f, 20f));

        List<float> expo = Tween("easeInExpo").values;
        // Expo stays within 0.5 of the start at index 50 yet passes 14 by index 90.
        Assert.True(expo[50] < 10.5f && expo[90] > 14f);
    }
}
