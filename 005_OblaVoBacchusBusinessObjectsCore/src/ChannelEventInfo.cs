/*
 * Holds one channel notification: a channel name, an event name and an optional value.
 * UpdateEventArgs.AddEvent queues these in its event collection.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    public class ChannelEventInfo
    {
        /// <summary>
        /// Leaves the event value null.
        /// </summary>
        public ChannelEventInfo(string channelName, string eventName) : this(channelName, eventName, null) { }

        #region Attributes
        /// <summary>
        /// These empty defaults are always overwritten by the constructor, so a null argument stays
        /// null.
        /// </summary>
        string mChannelName = String.Empty;
        string mEventName = String.Empty;
        object mEventValue;
        #endregion

        #region Constructors and destructors
        public ChannelEventInfo(string channelName, string eventName, object eventValue)
        {
            mChannelName = channelName;
            mEventName = eventName;
            mEventValue = eventValue;
        }
        #endregion

        #region Public API
        public object EventValue
        {
            get { return mEventValue; }
        }
        public string ChannelName
        {
            get { return mChannelName; }
        }
        public string EventName
        {
            get { return mEventName; }
        }
        #endregion
    }
}
