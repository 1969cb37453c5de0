/*
 * Exercises SimpleTweener through closures that get and set a local variable. Each tween is added
 * with a getter, setter, target and duration, then shaped with the fluent Ease, Delay, OnStarted
 * and OnCompleted calls. Time moves forward only through Host.Run and Host.Step, so every value is
 * read at a known point in the tween.
 */
using System;
using System.Collections.Generic;
using ALLATRO.SimpleTween;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class TweenTests : SceneTest
{
    /// <summary>
    /// Each ease is bound by name to a static Easing method. Halfway through, linear gives 0.5, in
    /// gives 0.25 and out gives 0.75. Kick gives 1 halfway and 0 at the end, which shows the end
    /// value is the ease at one, not the target.
    /// </summary>
    [Theory]
    [InlineData("EaseLinear", 0.5f, 1f)]
    [InlineData("EaseIn", 0.25f, 1f)]
    [InlineData("EaseOut", 0.75f, 1f)]
    [InlineData("EaseKick", 1f, 0f)]
    public void An_ease_shapes_the_value_and_the_end_gets_its_value_at_one(string ease, float half, float end)
    {
        var value = 0f;
        SimpleTweener.AddTween(() => 0f, x => value = x, 1f, 1)
            .Ease((Func<float, float>)Delegate.CreateDelegate(typeof(Func<float, float>), typeof(Easing), ease));
        Host.Run(0.5f);
        Assert.Equal(half, value, 3);
        Host.Run(0.6f);
        Assert.Equal(end, value);
    }

    /// <summary>
    /// The value is moved to 4 during the delay. Halfway through the one-second tween that follows,
    /// the value is near 7, the midpoint from 4 to 10.
    /// </summary>
    [Fact]
    public void A_delayed_tween_starts_from_the_value_it_finds_after_its_delay()
    {
        var value = new Vector2(0, 0);
        var started = 0;
        SimpleTweener.AddTween(() => value, x => value = x, new Vector2(10, 0), 1).Delay(1).OnStarted(() => started++);
        Host.Run(0.5f);
        value = new Vector2(4, 0);
        Host.Run(0.4f);
        Assert.Equal((4f, 0), (value.x, started));

        Host.Run(0.6f);
        Assert.Equal(1, started);
        Assert.InRange(value.x, 6.5f, 7.5f);
    }

    [Fact]
    public void A_removed_tween_stops_where_it_is_and_never_completes()
    {
        var value = Vector3.zero;
        var completed = false;
        var tween = SimpleTweener.AddTween(() => value, x => value = x, Vector3.one, 1).OnCompleted(() => completed = true);
        Host.Run(0.5f);
        SimpleTweener.RemoveTween(tween);
        // Removing null is accepted without error.
        SimpleTweener.RemoveTween(null);
        var stopped = value;
        Host.Run(1);

        Assert.Equal(stopped, value);
        Assert.False(completed);
    }

    /// <summary>
    /// The value falls linearly from 4 and is cast to int, so 4 is never seen and the run reads 3,
    /// 2, 1.
    /// </summary>
    [Fact]
    public void An_int_tween_truncates_so_4_to_1_over_3_seconds_reads_3_2_1()
    {
        var seen = new List<int>();
        SimpleTweener.AddTween(() => 4, x => { if (!seen.Contains(x)) seen.Add(x); }, 1, 3);
        Host.Run(3.1f);

        Assert.Equal(new[] { 3, 2, 1 }, seen);
    }

    /// <summary>
    /// Zero duration completes on the first step, not on the AddTween call.
    /// </summary>
    [Fact]
    public void A_zero_duration_tween_completes_on_the_next_frame()
    {
        var value = 0;
        var completed = false;
        SimpleTweener.AddTween(() => 0, x => value = x, 5, 0).OnCompleted(() => completed = true);
        Assert.False(completed);
        Host.Step();

        Assert.Equal((5, true), (value, completed));
    }
}
