/*
 * Runs repeating callbacks on the frame loop. SetLoopableTimer adds a Timer, and each frame Update
 * adds the frame time to every timer's elapsed time and runs its callback once its interval is
 * reached. ClearTimer removes every timer holding that same delegate.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Timers
{
    public class Timer
    {
        private readonly Action callback;
        public float interval;
        public float elapsed;

        public Timer(float interval, Action callback)
        {
            this.interval = interval;
            this.callback = callback;
        }

        public Action Delegate()
        {
            return callback;
        }
    }

    /// <summary>
    /// Calls each loopable timer's callback every interval on the frame loop until it is cleared.
    /// </summary>
    public class TimersManager : MonoSingleton<TimersManager>
    {
        private readonly List<Timer> timers = new List<Timer>();

        public Timer SetLoopableTimer(object owner, float interval, Action callback)
        {
            Timer timer = new Timer(interval, callback);
            timers.Add(timer);
            return timer;
        }

        public void ClearTimer(Action callback)
        {
            timers.RemoveAll(t => t.Delegate() == callback);
        }

        private void Update()
        {
            // Loops over a copy, so callbacks can add or clear timers during the loop. The
            // Contains check skips a timer that another callback cleared earlier in the same
            // frame.
            foreach (Timer timer in timers.ToArray())
            {
                timer.elapsed += Time.deltaTime;
                if (timer.elapsed >= timer.interval && timers.Contains(timer))
                {
                    // Subtracting keeps the extra time: with interval 1 and elapsed 1.02, the next
                    // count starts at 0.02. The callback runs at most once per frame.
                    timer.elapsed -= timer.interval;
                    timer.Delegate()();
                }
            }
        }
    }
}
