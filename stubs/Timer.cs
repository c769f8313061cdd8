// Stand-in for the Timer library (class Timer): Register calls an action once after that many seconds of the
// engine's clock, ticked by a component of its own in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    private static TimerRunner runner;
    private readonly float fireTime;
    private readonly Action onComplete;

    private Timer(float duration, Action onComplete)
    {
        fireTime = Time.time + duration;
        this.onComplete = onComplete;
    }

    public static Timer Register(float duration, Action onComplete)
    {
        if (!runner)
            runner = new GameObject("TimerManager").AddComponent<TimerRunner>();
        var timer = new Timer(duration, onComplete);
        runner.timers.Add(timer);
        return timer;
    }

    private class TimerRunner : MonoBehaviour
    {
        public readonly List<Timer> timers = new List<Timer>();

        void Update()
        {
            foreach (var timer in timers.FindAll(timer => Time.time >= timer.fireTime))
            {
                timers.Remove(timer);
                timer.onComplete();
            }
        }
    }
}
