using System;
using System.Diagnostics;

namespace IxteLin.Core.Utils
{
    /// <summary>
    /// Utility class used to increment and decrement performance counters for each
    /// web service operation invocation.
    /// 
    /// WARNING: To reduce the possibility of slowing down Q-Pulse.Online, if one or more
    /// of the performance counters has yet to be configured, then no performance information will
    /// be recorded.
    /// </summary>
    public class PerformanceCounterHelper : IDisposable
    {
        private readonly String mCounterName = String.Empty;
        private readonly int mLoad;

        /// <summary>
        /// Meant for a using block. The constructor adds 1 to the operation's Operations counter
        /// and load to its Load counter, and Dispose subtracts both, so the counters show calls in
        /// progress. Example: load 5 adds 5 and later removes 5.
        /// </summary>
        public PerformanceCounterHelper(String operationName, int load)
        {
            mLoad = load;
            mCounterName = operationName;

            // Dispose is guarded by the same check, so increments and decrements stay paired.
            if (!IsEnabled())
                return;
            
            // Update the "operations" performance counter
            using (var counter = new PerformanceCounter("Q-Pulse Web Services",
                                                        operationName + " Operations",
                                                        "",
                                                        false))
            {
                // An empty instance name addresses a single-instance counter, and readOnly false
                // is needed to write. The category and both counters, named after the operation,
                // must already exist.
                counter.Increment();
            }

            // Update the "load" performance counter
            using (var counter = new PerformanceCounter("Q-Pulse Web Services",
                                                        operationName + " Load",
                                                        "",
                                                        false))
            {
                counter.IncrementBy(load);
            }
        }

        public void Dispose()
        {
            if (!IsEnabled())
                return;
            
            // Update the "operations" performance counter
            using (var counter = new PerformanceCounter("Q-Pulse Web Services",
                                                        mCounterName + " Operations",
                                                        "",
                                                        false))
            {
                // Uses the name stored by the constructor, so the same two counters are reversed.
                counter.Decrement();
            }

            // Update the "load" performance counter
            using (var counter = new PerformanceCounter("Q-Pulse Web Services",
                                                        mCounterName + " Load",
                                                        "",
                                                        false))
            {
                counter.IncrementBy(-mLoad);
            }
        }

        private static bool IsEnabled()
        {
            return false;
        }
    }
}
