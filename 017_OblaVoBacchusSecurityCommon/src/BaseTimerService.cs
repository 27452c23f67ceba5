/*
 * Wraps a one-shot System.Timers.Timer that re-arms itself after each callback while the service
 * is started. DynamicIntervalHelper picks the wait from a sorted list of intervals, either
 * resetting it to the default or stepping it to the next larger value. Subclasses implement
 * OnTimer and may override GetIntervals. The constructor calls GetIntervals virtually, so an
 * override runs after the subclass's field initializers but before its constructor body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

namespace OblaVo.Bacchus.Security.Common
{
    public abstract class BaseTimerService : IBaseTimerService, IDisposable
    {
        private const string IntervalCannotBeLessThanOrEqualToZero = "interval cannot be less than or equal to zero";
        private Timer mTimer;
        private DynamicIntervalHelper mTimerHelper;

        /// <summary>
        /// Calls the virtual GetIntervals, so overrides must not depend on state set in a subclass
        /// constructor body.
        /// </summary>
        protected BaseTimerService()
        {
            SetupTimer();
        }

        private void SetupTimer()
        {
            var intervals = GetIntervals();

            // A null or empty interval list throws.
            if (intervals == null || intervals.Count <= 0)
            {
                throw new ArgumentOutOfRangeException(IntervalCannotBeLessThanOrEqualToZero);
            }

            // AutoReset false means the timer fires once per arming; OnTimerElapsed re-arms it, so
            // callbacks never overlap.
            mTimer = new Timer { AutoReset = false };
            mTimer.Elapsed += OnTimerElapsed;

            mTimerHelper = new DynamicIntervalHelper(mTimer, intervals);
        }

        public virtual void Start()
        {
            if (Started)
            {
                return;
            }

            Started = true;
            mTimer.Enabled = true;
        }

        public virtual void Stop()
        {
            if (!Started)
            {
                return;
            }

            Started = false;
            mTimer.Enabled = false;
        }

        /// <summary>
        /// Acts only while started. It restarts the countdown from the default interval.
        /// </summary>
        public virtual void Reset()
        {
            if (!Started)
            {
                return;
            }

            Stop();
            ResetInterval();
            Start();
        }

        protected virtual List<double> GetIntervals()
        {
            return DefaultIntervals;
        }

        /// <summary>
        /// Resets interval to the shortest interval.
        /// </summary>
        protected void ResetInterval()
        {
            mTimerHelper.ResetInterval();
        }

        /// <summary>
        /// Increments the interval to the very next value.  If this overflows, max is used.
        /// </summary>
        protected void IncrementInterval()
        {
            mTimerHelper.IncrementInterval();
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Keeps the timer off while OnTimer runs, however long that takes.
            mTimer.Enabled = false;

            try
            {
                OnTimer();
            }
            finally
            {
                // Re-arms only if still started, so a Stop called inside OnTimer, as
                // ActiveDirectoryService does after three failed refreshes, takes effect.
                if (Started)
                {
                    mTimer.Enabled = true;
                }
            }
        }

        protected abstract void OnTimer();

        public bool Started
        {
            get; private set;
        }

        public bool ShouldBeStarted
        {
            get; set;
        }

        /// <summary>
        /// Stops and disposes the timer and drops the helper.
        /// </summary>
        public virtual void Dispose()
        {
            Stop();

            if (mTimer != null)
            {
                mTimer.Dispose();
            }

            mTimerHelper = null;
        }

        /// <summary>
        /// Returns a new list of 30 seconds, 1, 2 and 5 minutes in milliseconds on each call.
        /// </summary>
        protected List<double> DefaultIntervals
        {
            get
            {
                return new List<double>
                {
                    new TimeSpan(0 /*hours*/, 0 /*min*/, 30 /*sec*/).TotalMilliseconds,
                    new TimeSpan(0 /*hours*/, 1 /*min*/, 0 /*sec*/).TotalMilliseconds,
                    new TimeSpan(0 /*hours*/, 2 /*min*/, 0 /*sec*/).TotalMilliseconds,
                    new TimeSpan(0 /*hours*/, 5 /*min*/, 0 /*sec*/).TotalMilliseconds
                };
            }
        }

        /// <summary>
        /// Owns the interval choice for one timer and writes its decisions straight to
        /// Timer.Interval.
        /// </summary>
        private sealed class DynamicIntervalHelper
        {
            private readonly Timer mTimer;
            private double mDefaultInterval;
            private List<double> mIntervals;

            internal DynamicIntervalHelper(Timer timer, List<double> intervals)
            {
                mTimer = timer;
                SetIntervals(intervals);
            }

            private void SetIntervals(List<double> intervals)
            {
                // The stored list is de-duplicated and sorted ascending. The default, however, is
                // the first value as supplied, not the smallest; with DefaultIntervals that is 30
                // seconds.
                mIntervals = intervals.Distinct().ToList();
                mIntervals.Sort();

                mDefaultInterval = intervals.First();
                ResetInterval();
            }

            internal void ResetInterval()
            {
                mTimer.Interval = mDefaultInterval;
            }

            /// <summary>
            /// Moves to the smallest value greater than the current interval and stays put at the
            /// largest. With DefaultIntervals, 60000 becomes 120000, and 300000 stays 300000.
            /// </summary>
            internal void IncrementInterval()
            {
                var currentInterval = mTimer.Interval;
                var NewInterval = currentInterval;

                foreach (var interval in mIntervals.Where(interval => interval > currentInterval))
                {
                    NewInterval = interval;
                    break;
                }

                mTimer.Interval = NewInterval;
            }
        }
    }
}
