/*
 * Pairs an event's source object with its name, stored per event by UpdateEventArgs.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class SourceEventInfo
    {
        #region properties

        public Object EventSource { get; set; }
        public string EventName { get; set; }

        #endregion

    }
}
