using System;
using System.Collections.Generic;
using System.Timers;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Helper class to allow specification of interval
    /// </summary>
    /// <remarks>
    /// Allows to specify interval, limits the values to the given sequence
    /// </remarks>
    internal class DynamicIntervalHelper
    {
        private readonly System.Timers.Timer mTimer;
        private double mDefaultInterval;

        private bool mNonDefaults;
        private List<double> mIntervals;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="timer">timer to adjust</param>
        public DynamicIntervalHelper(System.Timers.Timer timer)
        {
            mTimer = timer;
            // The timer's interval at construction becomes the reset target and one of the steps,
            // so a starting value below 30 s steps up to 30 s first.
            mDefaultInterval = timer.Interval;
            InitDefaultIntervals();
        }

        /// <summary>
        /// Inits the list of values to use
        /// </summary>
        private void InitDefaultIntervals()
        {
            mIntervals = new List<double>()
                {
                    mDefaultInterval, // current
                    TimeSpan.FromSeconds(30).TotalMilliseconds,
                    TimeSpan.FromMinutes(1).TotalMilliseconds,
                    TimeSpan.FromMinutes(2).TotalMilliseconds,
                    TimeSpan.FromMinutes(5).TotalMilliseconds,
                };
            // Sorting keeps the list ascending, which IncrementInterval relies on when it takes
            // the first value above the current one.
            mIntervals.Sort();
        }

        /// <summary>
        /// Resets the interval to the default
        /// </summary>
        public void ResetInterval()
        {
            mTimer.Interval = mDefaultInterval;
        }

        /// <summary>
        /// Steps up the the interval
        /// </summary>
        public void IncrementInterval()
        {
            double current = mTimer.Interval;
            double next = current;
            foreach (double valid in mIntervals)
            {
                // Only strictly larger values count, so at the largest value the interval stays
                // unchanged; an interval set outside the list jumps to the next larger entry.
                if (valid > current)
                {
                    // first valid
                    next = valid;
                    break;
                }
            }
            mTimer.Interval = next;
        }
        
        /// <summary>
        /// Adds an interval to the sequence
        /// </summary>
        /// <param name="interval">interval to add</param>
        /// <remarks>
        /// On the first call the list of valid intervals is cleared (removes all defaults) 
        /// and the requested interval is set as default and current
        /// </remarks>
        public void AddInterval(double interval)
        {
            // Only the first call replaces the built-in steps; later calls append, and duplicates
            // are kept.
            if (!mNonDefaults)
            {
                // overwrite defaultss
                mNonDefaults = true;
                mIntervals.Clear();
                mDefaultInterval = interval;
                // The first added value is applied at once and becomes the value ResetInterval
                // returns to.
                mTimer.Interval = mDefaultInterval;
            }
            mIntervals.Add(interval);
            mIntervals.Sort();
        }
    }
}
