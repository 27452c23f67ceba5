using System;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Interface that defines the operations provided by a timer service
    /// </summary>
    public interface IBaseTimerService
    {
        /// <summary>
        /// Boolean property that determines whether the timer should automatically start itself (override service default)
        /// </summary>
        bool ShouldBeStarted { get; set; }

        /// <summary>
        /// Reports the started status of the timer
        /// </summary>
        bool Started { get; }

        /// <summary>
        /// Starts the timer
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the timer
        /// </summary>
        void Stop();

        /// <summary>
        /// Resets the timer
        /// </summary>
        void Reset();
    }
}
